/*
 * Provides ImageLibrary1, whose members share their names with I_ImageLibrary, but the class
 * declares no interface. Its signature methods take the concrete ImageSignature80 type instead of
 * I_ImageSignature. Every method passes a fixed text naming a call to the helper's setLine and
 * reads none of its arguments. getLibraryID returns null, and every other method returns true for
 * any input, including null or nonexistent file names.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    using System.Windows.Forms;
    using Peldador.TransApplet80.Helper80;

    public class ImageLibrary1
    {
        internal RichTextBox display;
        private Helper80 f;

        /// <summary>
        /// The box is kept in display and also handed to the new Helper80, which is the only object
        /// the methods call.
        /// </summary>
        public ImageLibrary1(RichTextBox display1)
        {
            display = display1;
            f = new Helper80(display);
        }

        public string getLibraryID()
        {
            f.setLine("getLibraryID ()");
            // Callers must handle null here, because setLibraryID does not keep its argument and
            // no ID is ever stored.
            return null;
        }

        public bool setLibraryID(string x)
        {
            f.setLine("setLibraryID (string x)");
            return true;
        }

        public bool load()
        {
            f.setLine("load ()");
            return true;
        }

        public bool load(string fileName)
        {
            f.setLine("load ( string fileName)");
            return true;
        }

        public bool load(string fileName1, string fileName2)
        {
            f.setLine("load ( string fileName1,  string fileName2)");
            return true;
        }

        public bool clear()
        {
            f.setLine("clear()");
            return true;
        }

        public bool backup()
        {
            f.setLine("backup ()");
            return true;
        }

        public bool backup(string fileName)
        {
            f.setLine("backup (string fileName)");
            return true;
        }

        public bool addSignature(Peldador.TransApplet80.ImageSignature80.ImageSignature80 sig)
        {
            f.setLine("addSignature (I_ImageSignature sig)");
            return true;
        }

        public bool deleteSignature(Peldador.TransApplet80.ImageSignature80.ImageSignature80 sig)
        {
            f.setLine("deleteSignature (Peldador.TransApplet80.ImageSignature80.ImageSignature sig)");
            return true;
        }

        public bool deleteSignature(string ID)
        {
            f.setLine("deleteSignature (string ID)");
            return true;
        }

        public bool replaceSignature(Peldador.TransApplet80.ImageSignature80.ImageSignature80 sig)
        {
            f.setLine("replaceSignature (Peldador.TransApplet80.ImageSignature80.ImageSignature sig)");
            return true;
        }

        public bool mergeLibrary(string libFile1, string libFile2, string outputLib)
        {
            f.setLine("mergeLibrary (string libFile1, string libFile2, string outputLib)");
            return true;
        }
    }
}
