/*
 * Reads and writes whole text files and reports failures as text appended to a RichTextBox. copy
 * loads the source into sbFile with Com_recLoad1 and then writes it with Com_recSave, overwriting
 * the target. open, print and outputClose share the pfos writer, and open must succeed before the
 * other two are called.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;


namespace Peldador.TransApplet80.Utility80
{
    class abmFile_delete
        {
         RichTextBox display3;
        public StringBuilder sb;
        public string sbFile;
        StreamReader fos;
        StreamWriter pfos;
        public abmFile_delete(RichTextBox d)
        {
            display3 = d;
        }

        public bool copy(string sFrom, string sTo)
        {
            bool flag = Com_recLoad1 (sFrom);
            if (!flag)
            {
                return false;
            }

            return Com_recSave(sbFile, sTo);
        }
        /// <summary>
        /// Unlike Com_recLoad, it does not check that the file exists first; a missing file is
        /// caught and reported. sbFile keeps its old value on failure.
        /// </summary>
        public bool Com_recLoad1(String sFileName)
        {
            String sbTemp;
            try
            {
                FileInfo finfo = new FileInfo(sFileName);
                StreamReader reader = finfo.OpenText();
                sbTemp = reader.ReadToEnd();
                reader.Close();
                finfo = null;
            }
            catch
            {
                appendText("Cannot read from file: " + sFileName + "\n");
                return false;
            }
            sbFile = sbTemp;
            return true;
        }

        public bool Com_recLoad(string sFileName)
        {

            if (!System.IO.File.Exists(sFileName))
            {
                appendText("Cannot find file: "+ sFileName + "\n");
                return false;
            }

            FileInfo finfo = new FileInfo(sFileName);
            StreamReader reader = finfo.OpenText();

            String sbTemp ;
            try {
                sbTemp = reader.ReadToEnd();
                reader.Close();
                finfo = null;
            }
            catch
            {
                appendText("Cannot read from file: " + sFileName + "\n");
                return false;
            }
            sbFile = sbTemp;
            return true;
        }

        /// <summary>
        /// With append set to false, the writer creates the file or truncates an existing one, and
        /// it writes in StreamWriter's default UTF-8 encoding.
        /// </summary>
        public bool Com_recSave(String sSave, String sFile)
        {
            try
            {
                StreamWriter myPrint = new StreamWriter(sFile, false);
                myPrint.Write(sSave);
                myPrint.Close();
            }
            catch
            {
                appendText("Cannot write to file: " + sFile + "\n");
                return false;
            }
            return true; 
        }
		
        /// <summary>
        /// Only an existing file is accepted, and it is then truncated, so open never creates a new
        /// file.
        /// </summary>
        public bool open(string sFile)
        {
            if (!System.IO.File.Exists(sFile))
            {
                appendText("Cannot find file: "+ sFile + "\n");
                return false;
            }
            try
            {
                pfos = new StreamWriter(sFile, false);
            }
            catch
            {
                appendText("Cannot write to file: " + sFile + "\n");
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
                appendText("Close File Error! \n");
                return false;
            }
            return true;
        }

        public bool intputClose()
        {
            try
            {
                fos.Close();
            }
            catch
            {
                appendText("Close File Error! \n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called before a successful open, pfos is still null and this call throws.
        /// </summary>
        public void print(string sSave)
        {
            pfos.WriteLine(sSave);
        }

        /// <summary>
        /// Writes directly to the control, without the Invoke marshalling used by CheckMatch.
        /// </summary>
        void appendText(String s)
        {
            display3.AppendText(s);
        }
      
        void setText(String s)
        {
            display3.Text = s;
        }

    } // end of class definition
} // end of package
