/*
 * Declares I_AdvancedSignatureGenerator70, eight bool methods that each pair an input with a
 * second string. Only getLibraryLiveInput takes a PictureBox instead of a string input, and that
 * is why System.Windows.Forms is imported.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    using System.Windows.Forms;

    public interface I_AdvancedSignatureGenerator70
    {
        bool getLibraryDirInput(string dir, string fileName);
        bool getLibrarySubDirInput(string dir, string fileName);
        bool getLibraryFileInput(string inputFile, string outputFile);
        bool getSegmentedLibraryFileInput(string inputFile, string outputFile);
        bool getLibraryAccessInput(string inputFile, string outputFile);
        bool getSegmentedLibraryAccessInput(string inputFile, string outputFile);
        bool getLibraryAviInput(string inputFile, string outputFile);
        bool getLibraryLiveInput(PictureBox p, string outputFile);
    }
}
