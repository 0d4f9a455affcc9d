/*
 * Declares setResult on a file name plus eight getters that all return string arrays, even for
 * score and the X, Y, W and H values.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_FileToResults
    {
        bool setResult(string sFileName);
        string[] getImageID();
        string[] getImagePath();
        string[] getImageName();
        string[] getImageScore();
        string[] getImageX();
        string[] getImageY();
        string[] getImageW();
        string[] getImageH();
    }
}
