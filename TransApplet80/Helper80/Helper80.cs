using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Peldador.TransApplet80.Helper80
{
    // Log sink over a RichTextBox, and the file-name helpers of 010's ImagePacket70.
    // Callers run on worker threads too, so a box with a handle is written through Invoke, and a
    // hidden box under a lock on it (a reader takes the same lock).
    public class Helper80
    {
        private RichTextBox display;

        public Helper80(RichTextBox display1)
        {
            display = display1;
        }

        public RichTextBox getRichTextBox()
        {
            return display;
        }

        public void appendText(string s)
        {
            write(s, false);
        }

        public void appendLine(string s)
        {
            write(s + "\n", false);
        }

        public void setText(string s)
        {
            write(s, true);
        }

        public void setLine(string s)
        {
            write(s + "\n", true);
        }

        private void write(string s, bool replace)
        {
            if (display == null) return;
            if (display.InvokeRequired)
            {
                display.Invoke(new Action<string, bool>(write), s, replace);
                return;
            }
            lock (display)
            {
                if (replace) display.Text = s;
                else display.AppendText(s);
            }
        }

        // directory with its trailing separator, "" if the file does not exist
        public string getDirectory(string s)
        {
            if (!File.Exists(s)) return "";
            return new FileInfo(s).DirectoryName + Path.DirectorySeparatorChar;
        }

        // name with extension, after the last '/' or '\'
        public string getFileName(string s)
        {
            if (s == null) return "";
            return s.Substring(s.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }

        // name without extension, "NA" for null or empty
        public string getIDFromFileName(string fn)
        {
            if (fn == null) return "NA";
            int dp = fn.LastIndexOf('.');
            string a = dp > 0 ? fn.Substring(0, dp) : fn;
            return a.Length == 0 ? "NA" : a;
        }

        public bool saveFile(string file, string text)
        {
            try
            {
                File.WriteAllText(file, text);
            }
            catch (Exception e)
            {
                appendText("Cannot write to file: " + file + " " + e.Message + "\n");
                return false;
            }
            return true;
        }

        // shell-opens a file or folder; false where there is no desktop to open it
        public bool openFile(string fileOrFolder)
        {
            try
            {
                Process.Start(fileOrFolder);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
