/*
 * Declares openFile on one file name, and check, report and getThreshold on the same pair of
 * strings; Analysis implements it.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_Analysis
    {
        bool openFile(string sFileName);
        bool check(string b1_txt, string matchFile);
        bool report(string b1_txt, string matchFile);
        int getThreshold(string b1_txt, string matchFile);
    }
}
