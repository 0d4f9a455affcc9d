/*
 * Writes text files, opens a file through Process.Start, and opens and closes a StreamReader for
 * reading. Every public method catches any exception, passes a message to msg.appendText and
 * returns false rather than throwing, so callers must check the bool result. A reader obtained
 * from setup is meant to be released with cleanup.
 */
using System.Text;
using System.IO;
using System.Diagnostics;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.VideoFingerprintFilter80{
class abmBioLayerBioFile
    {
        internal Peldador.TransApplet80.Helper80.Helper80 msg;
        public abmBioLayerBioFile(Peldador.TransApplet80.Helper80.Helper80 msg1)
        {
            this.msg = msg1;
        }
        public bool save(string s, int i1, StringBuilder sb)
        // Save number to beginning of file named s
        {
            try
            {
                // The false argument overwrites any existing file instead of appending to it.
                StreamWriter file = new StreamWriter(s, false);
                char lineEnding = '\r';
                // The number gets its own line ending in "\r\n" ahead of the builder's text, so i1
                // = 5 with sb holding "abc" writes "5\r\nabc".
                string tmp = "" + i1 + lineEnding + "\n";
                file.Write(tmp + sb.ToString());
                file.Close();
            }
            catch
            {
                appendText("Cannot write to file: " + s + "\n");
                return false;
            }
            return true;
        }
        public bool save(string sFile, string sOutput)
        {
            // Write sOutput to the file named sFile
            try
            {
                StreamWriter file = new StreamWriter(sFile, false);
                file.Write(sOutput);
                file.Close();
            }
            catch
            {
                appendText("Cannot write to file: " + sFile + "\n");
                return false;
            }
            return true;
        }
        public bool openFile(string s)
        {
            // Any failure to start s is reported and turns into false rather than an exception.
            try { Process.Start(s); }
            catch { appendText("Open file fails!\n "); return false; }
            return true;
        }
        public bool setup(ref StreamReader input, string sFileName)
        // Open a text file for reading.
        // Return false on any error.
        {
            try
            {
                FileInfo fi = new FileInfo(sFileName);
                // input is passed by ref so the caller gets the opened reader; on failure it keeps
                // whatever value it had before.
                input = fi.OpenText();
            }
            catch
            {
                appendText("Cannot Open File: " + sFileName + "\n");
                return false;
            }
            return true;
        }

        public bool cleanup(StreamReader input)
        // Close the text file opened in setup().
        // Return false on any error.
        {
            // A null input throws here, is caught, and gives false.
            try { input.Close(); }
            catch
            {

                appendText("File not closed properly\n");
                return false;
            }
            return true;
        }
        internal void appendText(string s)
        {
            msg.appendText(s);
        }
        internal void setText(string s)
        {
            msg.setText(s);
        }
    }
}
