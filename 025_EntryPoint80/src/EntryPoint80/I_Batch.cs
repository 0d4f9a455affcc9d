/*
 * Declares a batch contract with these parts: an int execution code, with arrays of names and
 * values and a bool status; a BatchParameters object that is set and read back; save and open
 * indexed by int; and load, run and notes.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_Batch
    {
        void setExecutionCode(int x);
        int getExecutionCode();
        string[] getExecutionCodeName();
        int[] getExecutionCodeValue();
        bool getExecutionCodeStatus();
        bool setParameters(BatchParameters bp);
        BatchParameters getParameters();
        bool save(int i);
        bool open(int i);
        bool load();
        bool run();
        bool notes(string notesName);
    }
}
