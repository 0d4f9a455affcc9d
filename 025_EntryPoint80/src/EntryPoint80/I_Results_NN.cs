/*
 * Declares a bool status, a record count, and access to I_Results_1N records by int index.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_Results_NN
    {
        bool getStatus();
        int getNumberOfRecords();
        I_Results_1N getRecord(int i);
    }
}
