/*
 * Declares a signature library. It has an ID getter and setter, load from none, one or two files,
 * clear, backup with or without a file, add, delete by object or by ID, replace, and a three-file
 * merge.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_ImageLibrary
    {
        string getLibraryID();
        bool setLibraryID(string x);
        bool load();
        bool load(string fileName);
        bool load(string fileName1, string fileName2);
        bool clear();
        bool backup();
        bool backup(string fileName);
        bool addSignature(I_ImageSignature sig);
        bool deleteSignature(I_ImageSignature sig);
        bool deleteSignature(string ID);
        bool replaceSignature(I_ImageSignature sig);
        bool mergeLibrary(string libFile1, string libFile2, string outputLib);
    }
}
