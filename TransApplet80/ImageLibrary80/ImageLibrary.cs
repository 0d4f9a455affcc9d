/*
 * Keeps signatures in an ImageSignatureList and moves them to and from a text file. addSignature
 * and addFirstSignature put only signatures with a positive status into the list. backup writes
 * the count and then one line per record, and load clears the list and rebuilds it from such a
 * file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignaturList80;

namespace Peldador.TransApplet80.ImageLibrary80
{
    // An in-memory signature library. Its file: the number of records on the first line, then one
    // ImageSignature80.toString() line per record.
    public class ImageLibrary
    {
        private Helper80.Helper80 h80;
        private ImageSignatureList list = new ImageSignatureList();
        private int signatureType = 0;

        public ImageLibrary(RichTextBox display)
        {
            h80 = new Helper80.Helper80(display);
        }

        public ImageSignatureList getList() { return list; }
        public long getNumberOfSigutures() { return list.getN(); }

        // 0 without key words, 1 with; the record format holds both
        public void setSignatureType(int x) { signatureType = x; }

        public void clear() { list.clear(); }

        public bool addFirstSignature(ImageSignature80.ImageSignature80 s)
        {
            clear();
            return addSignature(s);
        }

        public bool addSignature(ImageSignature80.ImageSignature80 s)
        {
            // A status above zero marks a finished signature: ImageSignatureFilter sets it to 1
            // when a signature is complete.
            if (s == null || s.getStatus() <= 0) return false;
            list.InsertAfter(s);
            return true;
        }

        public bool load(string fileName)
        {
            if (!File.Exists(fileName))
            {
                h80.appendText("Cannot find file: " + fileName + "\n");
                return false;
            }
            clear();
            string[] lines = File.ReadAllLines(fileName);
            // Starts at index 1, so the record count on the first line is skipped and never
            // checked; blank lines are passed over.
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                ImageSignature80.ImageSignature80 s = new ImageSignature80.ImageSignature80();
                if (!s.fromString(lines[i].TrimEnd('\r')))
                {
                    h80.appendText(fileName + ", line " + (i + 1) + " is not a signature!\n");
                    return false;
                }
                list.InsertAfter(s);
            }
            return true;
        }

        public bool backup(string fileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.WriteLine(list.getN());
                    // Walks the list's own cursor, so afterwards that cursor stands at the end.
                    for (list.Reset(); !list.EndOfList(); list.Advance()) sw.WriteLine(list.CurrentItem().toString());
                }
            }
            catch (Exception e)
            {
                h80.appendText("Cannot write to file: " + fileName + " " + e.Message + "\n");
                return false;
            }
            return true;
        }
    }
}
