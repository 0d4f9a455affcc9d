/*
 * Writes text lines to one file: open creates the writer, print writes one line to it, and
 * outputClose closes it, so calls go in that order; each step returns false and logs to the
 * MessageWindow when it throws.
 */
using System;
using System.IO;

namespace Peldador.TransApplet80.Helper80
{
    // Text-file writer: 016's VideoLibrary80.abmFile, taking a MessageWindow.
    public class abmFile
    {
        private MessageWindow msg;
        private StreamWriter pfos;

        public abmFile(MessageWindow msg1)
        {
            msg = msg1;
        }

        public bool open(String sFile)
        {
            try
            {
                // StreamWriter creates the file, or overwrites one that already exists.
                pfos = new StreamWriter(sFile);
            }
            catch
            {
                msg.appendText("Cannot write to file: " + sFile + "\n");
                return false;
            }
            return true;
        }

        public bool print(String sSave)
        {
            try
            {
                // Before open has succeeded, pfos is null, so the write throws and ends up in this
                // catch.
                pfos.WriteLine(sSave);
            }
            catch
            {
                msg.appendText("File Writeline Error: " + sSave + "\n");
                return false;
            }
            return true;
        }

        public bool outputClose()
        {
            try
            {
                pfos.Close();
            }
            catch
            {
                msg.appendText("Close File Error! \n");
                return false;
            }
            return true;
        }
    }
}
