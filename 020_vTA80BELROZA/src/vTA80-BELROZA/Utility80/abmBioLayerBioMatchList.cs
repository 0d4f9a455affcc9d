/*
 * Loads a tab-separated list of match records from a text file into a record array, and reports
 * problems through a message window bound to a RichTextBox. getSWStart sets the file name and runs
 * getSWRead. getSWRead opens the file, reads a header line holding the record count N, then reads
 * N lines of M fields each through the shared scratch record x into array y, and finally closes
 * the file. A step that fails makes getSWRead return false at once. Callers fetch the result
 * afterwards with getArray.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.Utility80
{
    class abmBioLayerBioMatchList
        {
        /// <summary>
        /// Number of tab-separated fields per line, so readRecord expects M-1 tabs on each line.
        /// </summary>
        private int M = 3; // default match record size
        private char c ='\r';
        StreamReader input;
		MessageWindow  msg;
		abmFile abmf;
		/// <summary>
		/// Off by default; when true, the steps echo progress and the parsed array to the message
		/// window.
		/// </summary>
		bool canPrint = false;
        string sFileName;
        /// <summary>
        /// Record count from the header line; it sizes y and bounds readArray.
        /// </summary>
        int N;
        /// <summary>
        /// Scratch record that each readRecord call refills before readArray stores it into y.
        /// </summary>
        abmBioLayerBioMatchRecord x;
        abmBioLayerBioMatchRecordArray y;

        public abmBioLayerBioMatchList(RichTextBox dis)
        {
            msg = new MessageWindow(dis);
            sFileName = "aout.txt"; // default file name
			abmf = new abmFile(msg);
        } // end of constructor

        // Set input file
        public bool setup()
        {
            try
            {          
                // An open failure, such as a missing file, is caught, reported and returned as
                // false, leaving input unset.
                FileInfo finfo = new FileInfo(sFileName);
                input = finfo.OpenText();
            } // try
            catch
            {
                appendText("Cannot open file: " + sFileName + "\n");
                return false;
            }
            return true;
        } // end of method setup

        public bool cleanup()
        {
            try
            {
                input.Close();
            }
            catch(IOException)
            {
                appendText("File not closed properly\n");
                return false;
            }
            return true;
        } // end of method cleanup

        // Read the first record for title
        public bool readHeader()
        {
            string sTemp = "";
            string sTemp0 = "";

            try
            {
                sTemp = input.ReadLine();

                if (sTemp == null)
                {
                    appendText("Empty file!\n");
                    return false;
                }

                if (sTemp == "")
                {
                    appendText("Empty file!\n");
                    return false;
                }
                sTemp0 = sTemp.Trim();
                // The header must be an integer after trimming, so " 12 " gives N = 12; a parse
                // failure falls into the catch below and returns false.
                N = int.Parse(sTemp0);
                // initiate two arrays
                x = new abmBioLayerBioMatchRecord(M);
                y = new abmBioLayerBioMatchRecordArray(N, M);
            }
            catch
            {
                appendText("Error during read from file\n");
                return false;
            }
            return true;
        } // end of method readHeader

        public bool readRecord()
        {
            //read record into x            
            string sTemp = "";

            try
            {
                sTemp = input.ReadLine();
            }
            catch
            {
                appendText("Error during read from file\n");
                return false;
            }

            string sTemp1;
            string sTemp2;
            // When no fields or no records are expected, the line is read but not parsed.
            if(M >0 && N >0)
            {
                try
                {
                    int i1 =0;
                    int i2=0;
                    int j = 0;
                    // Peels off the first M-1 fields; i1 stays 0 because sTemp is cut just past
                    // each tab. Field 0 is kept as it is and later fields get .jpg, so "A\tB\tC "
                    // with M = 3 stores A, then B.jpg, then C.jpg below.
                    for(; j< M-1; j++)
                    {
                        i2 = sTemp.IndexOf("\t");
                        sTemp1 = sTemp.Substring(i1, i2-i1);
                        sTemp = sTemp.Substring(i2+1);
                        if(j>0)
                            sTemp2 = sTemp1 + ".jpg";
                        else
                            sTemp2 = sTemp1;
                        x.set(sTemp2,j);
                    }
                    // The remainder is the last field, and only it is trimmed, so spaces around
                    // earlier fields survive.
                    sTemp1 = sTemp;
                    if(canPrint) appendText("s1 = " + sTemp1 + "\n");
                    sTemp1 = checkString(sTemp1);
                    sTemp2 = sTemp1 + ".jpg";
                    x.set(sTemp2,j);

                } // try
                catch
                {
                    appendText("abmTemplateTest:  array index out of bound!\n");
                    return false;
                }	// catch	

            } // if(M >0 && N >0)
            return true;
        } // end of method readRecord

        private string checkString(string sTmp) {
            return sTmp.Trim();
        } 

        private bool readArray()
        {
            bool flag = true;
            // Stops after the first record that fails to parse and returns that record's flag.
            for (int i = 0; i < N && flag != false; i++)
            {
                flag = readRecord();
                y.set(x, i);
            } // for i
            return flag;
        } // end of method readMatrix

        private void printRecord()
        {
            for (int i = 0; i < M; i++)
            {
                appendText("\t" + x.get(i));
            }
            appendText("\n");        
        } // end of method match print

        private void printArray()
        {
            for (int i = 0; i < N; i++)
            {
                // Reuses x as the cursor, so after printing x holds the last record of y.
                x = y.get (i);
                appendText(i + ">");
                printRecord ();
            }
        }  // end of method print match array

        public bool getSWRead()
        {
            bool flag = setup();
            if(canPrint) appendText("File opend.\n");
            if (!flag)
            {
                return flag;
            }

            flag = readHeader();
            if(canPrint) appendText("\nN= " + N +"\n");
            if (!flag)
            {
                return flag;
            }

            flag = readArray();
            if(!flag) return flag;

            if(canPrint) printArray();

            flag = cleanup();
            if(!flag) return flag;
            if(canPrint) appendText("File closed.\n");

            return true;
        } // end of method getFileArray

        public bool getSWCompare()
        {
            return getSWRead();
        }

        public bool getSWStart(string fn)
        {
            bool flag = false;
            if(canPrint) appendText("abmMatchList \n");
            sFileName = fn;
            flag = getSWCompare();
            // A newline is written whatever the outcome.
            appendText("\n");
            return flag;
        } // end of getSWStart

        public abmBioLayerBioMatchRecordArray getArray()
        {
            // Null until readHeader has succeeded.
            return y;
        }

        internal void appendText(String s)
        {
            msg.appendText(s);
        }      
    } // end of class definition
} // end of package
