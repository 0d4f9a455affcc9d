/*
 * Writes a video fingerprint list to a text file: a first line holding the record count, then the
 * text of every page of the list, with progress and failures reported through a Helper80 message
 * sink. The public VideoLibraryBackup80 hands each call to a chain of layered classes. The data
 * layer holds the shared writer, error buffer and flags. The low layer supplies the open, write
 * and close steps and the page loop, and the top layer runs them in order. abmFile wraps a
 * StreamWriter for line and raw writes and also offers whole-file read, save and copy helpers.
 */
using System;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.VideoFingerPrintList;
using System.Text;
using System.IO;

namespace Peldador.TransApplet80.VideoLibrary80
{
    //----------------------------------------------
    public interface I_VideoLibraryBackup
    {
        //---------------------------------
        bool backup(String fileName, VideoFingerPrintList.VideoFingerPrintList y);
    }

    //----------------------------------------------
    class VideoLibraryBackupLayerData
    {
        protected Helper80.Helper80 msg;
        internal VideoFingerPrint.VideoFingerPrint80 x;
        /// <summary>
        /// Created fresh by each backup call. It collects exception text from the page loop only
        /// when checkError is true.
        /// </summary>
        internal StringBuilder errorMsg;
        /// <summary>
        /// Assigned only in step1_openOutput, so every write and close step depends on that step
        /// having run first.
        /// </summary>
        internal abmFile output;
        internal int bk_N1;
        internal bool checkError = true;
        internal Boolean isWindowsVersion;

        public VideoLibraryBackupLayerData(Helper80.Helper80 msg1)
        {
            msg = msg1;
            isWindowsVersion = true;
            
            return;
        }

        internal void appendText(String s)
        {
            msg.appendText(s);
        }

        internal void setText(String s)
        {
            msg.setText(s);
        }
    } // End of class VideoLibraryBackupLayerData
    
    //----------------------------------------------
    class VideoLibraryBackupLayerLow : VideoLibraryBackupLayerData
    {
        public VideoLibraryBackupLayerLow(Helper80.Helper80 msg1)
            :
            base(msg1)
        {
            return;
        }

        //========================================================================
        // 1. open output file and output to intermediate location.
        protected bool step1_openOutput(String fnb, int N)
        {
            // Each open makes a new abmFile, so a writer left over from an earlier backup is never
            // reused.
            output = new abmFile(msg);
            Boolean ret = false;
            
            // A thrown exception and a false return both end the backup with false; open reports
            // its own failure message through its catch.
            try
            {
                ret=output.open(fnb);  // fnb: file name and location
            }
            catch (Exception)
            {
                appendText("Library Backup Fail!\n");
                return false;
            }
            if (ret != true)
            {
                return false;
            }
            
            // With zero records the file is still written as a single line "0" and closed here,
            // but false is returned so the caller stops before writing a header or pages.
            if (N == 0)
            {
                output.print("0");
                    output.outputClose();
                appendText("No data!\n");
                return false;
            }
            return true;
        }

        protected bool step2_output(String s)
        {
            // print uses WriteLine, so the record count ends up on its own line ahead of the page
            // data.
            bool ret = output.print(s);
            return ret;
        }

        //========================================================================
        internal bool backupLibrary_main(VideoFingerPrintList.VideoFingerPrintList y)
        {
            setText("----- Backup lib -----\n");

            int N_page=y.page_num();
            string data="";
            int page=0;
            
            try 
            {
                // Pages are written with printAll, which adds no separator, so the body of the
                // file is the page strings joined end to end in page order.
                for(page=0; page < N_page; page++)
                {
                    data=y.toPageString(page);
                    output.printAll(data);
                }
            }
            catch (Exception e)
            {
                // page is declared outside the try, so it still holds the index of the page whose
                // conversion or write failed, e.g. "at page 3".
                appendText("Library Backup Fail at page " + page + "!\n");
                if (checkError)
                {
                    // Each recorded exception ends with CR LF; backup later appends this buffer to
                    // the output file.
                    errorMsg.Append(e.ToString());
                    errorMsg.Append('\r');
                    errorMsg.Append('\n');
                }
                return false;
            }

            appendText("Number of Records: "+ y.getNUsed() + "\n");
            return true;
        }

        protected bool step3_closeOutput()
        {
            return output.outputClose();
        }
    } // End of class VideoLibraryBackupLayerLow

    //----------------------------------------------
    class VideoLibraryBackupLayer : VideoLibraryBackupLayerLow
    {
        public VideoLibraryBackupLayer(Helper80.Helper80 msg1)
            :
            base(msg1)
        {
            return;
        }

        //====================================================================
        internal bool backup(String fileName, VideoFingerPrintList.VideoFingerPrintList y)
        {
            if (y == null)
            {
                appendText("Library is not loaded!\n");
                return false;
            }

            // Resetting here keeps exception text from an earlier failed call out of this call's
            // output.
            errorMsg = new StringBuilder();
            bool ret;
            // For example, 25 used records pass the zero check and produce "25" as the first line
            // of the file.
            ret = step1_openOutput(fileName, (int)y.getNUsed());
            if (ret == false)
            {
                return false;
            }

            ret = step2_output("" + y.getNUsed());
            if (ret == false)
            {
                // At this point only the header has been attempted, so errorMsg is still empty;
                // the call mainly closes the writer before returning.
                output.printAll(errorMsg.ToString());
                output.outputClose();
                return false;
            }

            // Reset is called on the list before paging begins, and backupLibrary_main then reads
            // pages 0 to page_num()-1.
            y.Reset();
            ret = backupLibrary_main(y);
            if (ret == false)
            {
                // Exception text is written after whatever pages already succeeded, so a failed
                // backup file ends with the error trace.
                output.printAll(errorMsg.ToString());
                step3_closeOutput();
                return false;
            }

            // The close result decides overall success, because buffered text is flushed only when
            // the writer closes.
            ret = step3_closeOutput();
            if (ret == false)
            {
                return false;
            }

            return true;
        }
    } // End of class VideoLibraryBackupLayer

    //======================================================================
    public class VideoLibraryBackup80 : I_VideoLibraryBackup
    {
        /// <summary>
        /// Holds the shared writer and error state for all backup calls made through this instance.
        /// </summary>
        internal VideoLibraryBackupLayer vblayer;

        public VideoLibraryBackup80(Helper80.Helper80 msg1)
        {
            vblayer = new VideoLibraryBackupLayer(msg1);
            return;
        }

        //---------------------------------
        public Boolean backup(String fileName, VideoFingerPrintList.VideoFingerPrintList y)
        {
            return vblayer.backup(fileName, y);
        }
    } // End of Class VideoLibraryBackup80

    //----------------------------------------------
    class abmFile
    {
        private Helper80.Helper80 msg;
        public StringBuilder sb;
        /// <summary>
        /// Holds the full text of the last successful load; copy passes it to Com_recSave.
        /// </summary>
        public String sbFile;
        private StreamReader fos;
        private StreamWriter pfos;

        public abmFile(Helper80.Helper80 msg1)
        {
            msg = msg1;
        }

        //----------------------------------------
        public bool copy(String sFrom, String sTo)
        {
            bool ret;

            // The whole source file is read into memory first, so a read failure leaves the
            // destination untouched.
            ret = Com_recLoad1(sFrom);
            if (ret == false)
            {
                return false;
            }

            return Com_recSave(sbFile, sTo);
        }

        //----------------------------------------
        public bool Com_recLoad1(String sFileName)
        {
            string sb;

            try
            {
                // Opening and reading are both inside the try, so a missing file is reported as a
                // read failure.
                FileInfo Fs = new FileInfo(sFileName);
                StreamReader SR = Fs.OpenText();
                sb = SR.ReadToEnd();
                SR.Close();
                Fs = null;
            }
            catch
            {
                appendText("Cannot read from file: " + sFileName + "\n");
                return false;
            }
            sbFile = sb;
            return true;
        }

        //----------------------------------------
        public bool Com_recLoad(String sFileName)
        {
            // Existence is checked first because the open below sits outside the try; the catch
            // covers only the read and close.
            if (!File.Exists(sFileName))
            {
                appendText("Cannot find file: " + sFileName + "\n");
                return false;
            }

            FileInfo Fs = new FileInfo(sFileName);
            StreamReader SR = Fs.OpenText();
            string sb;

            try
            {
                sb = SR.ReadToEnd();
                SR.Close();
                Fs = null;
            }
            catch
            {
                appendText("Cannot read from file: " + sFileName + "\n");
                return false;
            }
            sbFile = sb;
            return true;
        }

        //----------------------------------------
        public bool Com_recSave(String sSave, String sFile)
        {
            try
            {
                // Passing false as the append flag makes the save overwrite any existing file
                // instead of adding to it.
                StreamWriter file = new StreamWriter(sFile, false);
                file.Write(sSave);
                file.Close();
            }
            catch
            {
                appendText("Cannot write to file: " + sFile + "\n");
                return false;
            }
            return true;
        }

        //----------------------------------------
        public bool open(String sFile)
        {
            try
            {
                // This StreamWriter constructor creates the file or truncates an existing one.
                pfos = new StreamWriter(sFile);
            }
            catch
            {
                appendText("Cannot write to file: " + sFile + "\n");
                return false;
            }
            return true;
        }

        //---------------------------------------
        public bool outputClose()
        {
            try
            {
                // Closing flushes buffered output, so a write error can first appear here rather
                // than in print or printAll.
                pfos.Close();
            }
            catch
            {
                appendText("Close File Error! \n");
                return false;
            }
            return true;
        }

        //---------------------------------------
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

        public bool print(String sSave)
        {
            try
            {
                pfos.WriteLine(sSave);
            }
            catch
            {
                // The message includes the whole string that failed to write, which can be long
                // for page data.
                appendText("File Writeline Error: " + sSave +"\n");
                return false;
            }
            return true;
        }

        public bool printAll(String sSave)
        {
            try
            {
                // Unlike print, this adds no line terminator, so callers control all line breaks.
                pfos.Write(sSave);
            }
            catch
            {
                appendText("File Writeline Error: " + sSave +"\n");
                return false;
            }
            return true;
        }

        internal void appendText(String s)
        {
            msg.appendText(s);
        }

        internal void setText(String s)
        {
            msg.setText(s);
        }
    } // End of clas abmFile
} // End of Namespace
