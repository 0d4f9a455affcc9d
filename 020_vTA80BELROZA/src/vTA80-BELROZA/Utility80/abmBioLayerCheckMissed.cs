// Detects missed cases by comparing input and output

using System;
using System.Windows.Forms;
using System.IO;
using Peldador.TransApplet80.Helper80;
using System.Text;

namespace Peldador.TransApplet80.Utility80
{
    /// <summary>
    /// Compares a result file with an answer file. The result file is split into blocks separated
    /// by blank lines; in each block the first line is a query image path and the remaining lines
    /// alternate between a candidate path and its score. Each answer record pairs a query name
    /// (field 1) with an expected match name (field 2). Candidates that are expected are stored as
    /// matches, and the scores of unexpected candidates give a per-block max and min. The final
    /// report lists matches, missed pairs and two thresholds.
    /// </summary>
    class abmBioLayerCheckMissed
        {
        /// <summary>
        /// Every message goes through this CheckMatch, which owns the display.
        /// </summary>
        private CheckMatch a = null; // display and control object
        private bool paging  = true;
        /// <summary>
        /// Turns on the diagnostic dumps (file text, lines, blocks, comparisons); while it is
        /// false, only the summary lines are printed.
        /// </summary>
        private bool canPrint = false; // for debug
        private bool canPrintDistribution = true;

        /// <summary>
        /// Sets the row count of matchedList and of each block's matchIndex. Matches beyond this
        /// many are still counted in totalFileSum but are not stored or reported.
        /// </summary>
        private int matchListMaxLength = 10000;
        private int matchedListMaxLength = 10000;

        /// <summary>
        /// Incremented for every accepted candidate match, including those past the storage cap, so
        /// it can exceed matchListIndex.
        /// </summary>
        private int totalFileSum = 0; //sum of files matched

        public abmBioLayerCheckMissed(CheckMatch a1)
        {
             a = a1;
            // The answer list reader writes to the same text box as this class.
            abmml = new abmBioLayerBioMatchList(a.msg.getRichTextBox());
        } // end of constructor 

        // get input image from text file
        private bool canSearch = false;
        private string inputFile = null;
        public void setInputFile(string s)
        {
            inputFile = s;
            canSearch = true;
            appendText(s + "\n");
        } // end of method set input file

        private string trainFile = null;
        private string[] searchList = null;
        private string[,] matchedList = null;
        private string[,] missedList = null;
        private int matchListIndex = 0;

        /// <summary>
        /// fileType is ignored; loading is always plain text.
        /// </summary>
        public bool Com_recLoad(string sFileName, int fileType)
        {
            return Com_recLoadFile(sFileName);
        } // end of method ComrecLoad

        /// <summary>
        /// On success, the whole file text replaces sbFile. If the read fails, sbFile keeps its
        /// previous value and false is returned.
        /// </summary>
        public bool Com_recLoadFile(string sFileName)
        {

            if (!System.IO.File.Exists(sFileName))
            {
                appendText("Cannot find file: "+ sFileName + "\n");
                return false;
            }

            FileInfo finfo = new FileInfo(sFileName);
            StreamReader reader = finfo.OpenText();

            String sbTemp ;
            try
            {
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

        private void printFile() { 
            appendText(sbFile +"\n");
        }


        private string sbFile;
        /// <summary>
        /// Counts '\n' characters and adds one for a last line with no newline after it, so "a\nb"
        /// gives 2, "a\nb\n" gives 2 and "" gives 0. Blank lines count too.
        /// </summary>
        private int countLine()
        {
            int ii=0;
            int total = sbFile.Length;
            for(int i=0; i<total;i++) { 
                if(sbFile[i] == '\n')
                    ii++;
            }
            if(total > 0 && sbFile[total-1] != '\n')
                ii++;
            if(canPrint)
            {
                appendText("Character = "+ total + "\n");
                appendText("Lines = " + ii + "\n");
            }
            return ii;
        }

        private int NLines; // for debug
        private string[] lines;
        /// <summary>
        /// Splits sbFile into NumOfLine strings and removes a trailing '\r' so that CRLF and LF
        /// files give the same lines; "a\r\nb" becomes "a" and "b". cTemp holds one line, so a line
        /// longer than 10000 characters ends in the catch and returns false. sbFile is cleared at
        /// the end, which leaves the text only in lines.
        /// </summary>
        private bool assignLine(int NumOfLine)
        {
            int i=0, ii=0, j=0;
            char[] cTemp;
            try
            {
                lines = null;
                lines = new string[NumOfLine];
                cTemp = new char[10000];
                i = 0;
                ii=0;
                j = 0;
                for (; ii < sbFile.Length && j<NumOfLine;ii ++)
                {
                    if(sbFile[ii] != '\n')
                        cTemp[i++] = sbFile[ii];
                    else
                    {
                        lines[j] = new String(cTemp,0,i>0 && cTemp[i-1]=='\r' ? i-1 : i);
                        j ++;
                        i = 0;
                    } // else 
                } // for ii
                // Handles a last line that has no '\n' after it. When the text ends with '\n', j
                // already equals NumOfLine and this step is skipped.
                if (j < NumOfLine)
                    lines[j] = new String(cTemp,0,i>0 && cTemp[i-1]=='\r' ? i-1 : i);
                cTemp = null;
                sbFile = null;
            } // try
            catch
            {
                appendText("abmFileExe.assignLine: Array Index Out Of Bounds\n j = " 
                    + j + " i = "+ i + "\n"); 
                return false;
            }
            return true;
        } // end of method assignLine

        private void printLine()
        {
            for (int ii = 0; ii < lines.Length; ii++)
                {
                   appendText(lines[ii] + "  " + isBlank(lines[ii]) +"\n");
                }
        } //end of method printLine

        // check empty line
        private bool isBlank(string s)
        {
            if(s==null) return true;
            s = s.Trim();
            if(s.CompareTo("")==0) return true;
            if(s.Length==0) return true;
            return false;

        }

        /// <summary>
        /// Counts blocks, meaning runs of non-blank lines separated by any number of blank lines.
        /// flag 0 means "at the start or after a blank line", and a block is counted at its first
        /// line, so "a","b","","","c" gives 2.
        /// </summary>
        private int readN() // Block type?
        {
            int flag = 0; // not blank
            int i = 0; //blocks
            try
            {

                for (int j = 0; j < lines.Length; j++)
                {
                    switch (flag)
                    {
                        case 0:
                            if (isBlank(lines[j]))
                            {
                                flag = 0;
                                continue;
                            }
                            else
                            {
                                i++;
                                flag = 1;
                            }
                            break;
                        case 1:
                            if (isBlank(lines[j]))
                            {
                                flag = 0;
                            }
                            else
                            {
                                flag = 1;
                            }
                            break;
                    } // switch
                } // for j
                appendText("Blocks = "+ i + "\n");
            } // try
            catch
            {
                appendText ("abmFileExe, Read N: Array Index Out Of Bounds\n");
                return 0;
            }
            return i;
        } // end of method read N


        private int[] blockCount;
        /// <summary>
        /// Fills blockCount, sized to N from readN, with the length of each block. A block is
        /// recorded at the first blank line after it, and a file that ends inside a block has its
        /// last block recorded after the loop; the lines above give [2,1]. The catch turns an index
        /// error into false.
        /// </summary>
        private bool getBlockCount()
        {
            int flag = 1; // blank
            int count=0;
            int j=0;
            try
            {
                blockCount = new int[N];
                for(int i=0; i<lines.Length; i++)
                {
                    if(!isBlank(lines[i]))
                    {
                        count++;
                        flag = 0;
                    }
                    else
                    {
                        if(flag==0)
                        {
                            flag=1;                       
                            blockCount[j] = count;
                            if(canPrint)
                            {
                                appendText(j + ". "+ blockCount[j] + "\n");
                            }
                            j++;
                            count = 0;
                        }
                    }
                } // for i
                // Records the final block when the file does not end with a blank line.
                if(lines.Length>0 && flag == 0)
                {
                    blockCount[j] = count;
                    if(canPrint)
                    {
                        appendText(j + ". "+ blockCount[j] + "\n");
                    }
                }
                

            } // try
            catch
            {
                appendText("abmFileExe, count blocks: Array Index Out Of Bounds");
                return false;
            }
            return true;
        } // end of method getBlockCount

        private string[][] blocks;
        /// <summary>
        /// Allocates each block at its counted length and copies non-blank lines into it in order.
        /// Each entry of lines is nulled as it is passed, so afterwards the text lives only in
        /// blocks. k counts the block again and writes the same length back into blockCount.
        /// </summary>
        private bool getBlock()
        {
            if(N ==0) return false;
            // A single block of length zero is treated as having no data.
            if(N == 1 && blockCount[0] == 0) return false;
            int flag = 1; // blank
            int count=0;
            int j=0, k=0;
            try
            {
                blocks = new string[N][];
                for(int i=0; i<N;i++)
                {
                    blocks[i] = new string[blockCount[i]];
                }
                j=0;
                k=0;
                count=0;
                for(int i=0; i<lines.Length; i++)
                {
                    if(!isBlank(lines[i]))
                    {

                        blocks[j][count] = lines[i];
                        count++;
                        k++;
                        flag = 0;
                    }
                    else
                    {
                        if(flag==0)
                        {
                            flag=1;       
                            blockCount[j] = k;
                            count =0;
                            if(canPrint)
                            {
                                appendText(j + ". "+ blockCount[j] + "\n");
                            }
                            j++;
                            k=0;
                        }
                    }
                    lines[i] = null;
                } // for i
                if(canPrint)
                {
                    appendText("N = " + N + "\n");
                }
            } // try
            catch
            {
                appendText("abmFileExe, read blocks: Array Index Out Of Bounds");
                return false;
            }
            return true;
        } // end of method getBlock

        /// <summary>
        /// Only runCode 0 does anything; any other code returns with no output.
        /// </summary>
        public void run(int runCode, string sFile, string sFileGood, int fileType)
        {
            if(runCode==0) 
                run0(runCode, sFile, sFileGood,fileType);
        }

        // print the blocks of document
        private void print()
        {
            int total = 0;
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append("Number of blocks = " + N + "\n");
                for (int j = 0; j < N; j++)
                {
                    sb.Append("Block " + j + ". Length = "+ blockCount[j] + "\n");
                    for (int k = 0; k < blockCount[j]; k++)
                    {
                        if(canPrint)
                            sb.Append(blocks[j][k] + "\n");
                    }
                    if(canPrint)
                        sb.Append("\n");
                    total += blockCount[j];
                }
                sb.Append("Number of lines = " + total + "\n");

                appendText(sb.ToString());
            } // try
            catch
            {
                appendText("abmFileExe, print: Array Index Out Of Bounds\n");
            }
        }

            /// <summary>
            /// Builds the data in a fixed order where each step uses the state the previous one
            /// left: sbFile, then line count, then lines, then N, then blockCount, then blocks. The
            /// first failing step stops the chain with false.
            /// </summary>
            private bool getData(string sFile, int fileType)
        {
            bool flag = true;

            flag = Com_recLoad(sFile, fileType);
            if(!flag)
            {
                appendText("Cannot open file: " + sFile + "\n");
                return false;
            }

            if(canPrint) printFile();

            int NL1 = countLine();
            if(NL1 == 0) 
            {
                appendText("Number of lines is 0!\n");
                return false;
            }

            flag = assignLine(NL1);
            if(!flag) 
                return false;


            if(canPrint) printLine();



            N = readN();
            // N is 0 when every line is blank.
            if(N == 0) return false;

            flag = getBlockCount();
            if(!flag) 
                return false;

            flag = getBlock();
            if(!flag) 
                return false;

            if(canPrint) print();

            return flag;
        } // end of method getData

        private string[] getBlock(int i)
        {
            return blocks[i];
        } // end of method getBlock

        private void printBlock(string[] sList, int position)
        {
            appendText ("Block " +position + ":\n");
            for (int i = 0; i < sList.Length; i++)
                appendText(sList[i] + "\n");
        } // end of method printBlock
        /// <summary>
        /// abmml reads the answer file; y1 holds its records and N1 their count. N is the number of
        /// result blocks, and x1 is a scratch record reused by several loops.
        /// </summary>
        public abmBioLayerBioMatchList abmml;
        private abmBioLayerBioMatchRecord x1;
        private abmBioLayerBioMatchRecordArray y1;
        private int N;
        private int N1;
        /// <summary>
        /// If getSWStart reports failure, false is returned before y1 and N1 are set.
        /// </summary>
        private bool getMatchList(string sFileGood)
        {  
            bool flag1 = abmml.getSWStart(sFileGood);
            if(!flag1) return flag1;
            y1 = abmml.getArray ();
            N1 = y1.getN();

            if(canPrint) printMatchArray ();
            return true;
        }
        private void printMatchRecord(int M)
        {
            for(int i=0; i < M; i++)
            {
                appendText("\t" + x1.get(i));
            }
            appendText("\n");        
        } // end of method match print
        private void printMatchArray()
        {
            int M;
            int i;
            for (i = 0; i < N1; i++)
            {
                x1 = y1.get (i);
                M = x1.getM();
                appendText(i + ">");
                printMatchRecord (M);
            }
        }  // end of method print match array

        /// <summary>
        /// Compares names ignoring case by upper-casing both, so "A1.JPG" and "a1.jpg" are equal.
        /// </summary>
        private bool match(string currentName, string nextName)
        {
            string sTemp1 = currentName.ToUpper();
            string sTemp2 = nextName.ToUpper();
            if(canPrint)
                appendText("****"+ sTemp1 + "\t" + sTemp2+"\t"+sTemp1.Equals(sTemp2) + "\n");
            return sTemp1.Equals(sTemp2);
        }

        /// <summary>
        /// Scans all N1 answer records and keeps field 2 of each record whose field 1 matches
        /// currentName, then copies the hits into an array of exact length. With records
        /// (q.jpg,a.jpg), (Q.JPG,b.jpg) and (r.jpg,c.jpg), "q.jpg" gives [a.jpg, b.jpg]; when
        /// nothing matches, the array is empty.
        /// </summary>
        private string[] getCandidateList(string currentName)
        {
            int i,k;
            string s;
            string[] matchList = new string[N1];
            i=0; k=0;
            for(;i<N1;i++)
            {
                x1 = y1.get(i);
                s = x1.get(1);
                if(match(currentName, s))
                {
                    matchList[k++] = x1.get(2);
                }
            } // for i
            string[] matchListOut = new string[k];
            i=0;
            for(;i<k;i++)
            {
                matchListOut[i] = matchList[i];
            }
            return matchListOut;
        } // end of method getCandidateList

        private void PrintMatchList(string[] sList, string sKey)
        {
            appendText ("Match List " + sKey + ":\n");
            for (int i = 0; i < sList.Length; i++)
                appendText(sList[i] + "\n");
        } // end of method printBlock

        /// <summary>
        /// For each (path, score) pair after x[0], compares the file name part with every expected
        /// name, ignoring a candidate that is the query itself. Each hit adds a row (query,
        /// expected, score) and remembers its index. Candidates with no hit feed maxScore and
        /// minScore, which are then written into every row added for this block. A score that is
        /// not a number returns false, and that stops the whole check.
        /// </summary>
        private bool blockmatch(string[] x, string[] currentList)
        {
            string sTemp1 = "";
            string sTemp2 = "";
            string sTemp3 = "";
            string currentName = getFileName(x[0]);
            int i, j;
            string sTemp4;
            long maxScore = 0;
            long minScore = 10000000;
            long sTempScore = 0;
            int[] matchIndex = new int[matchListMaxLength];
            int matchSum = 0;
            minScore = 10000000;

            bool findFlag = false;
            for (i = 1; i < x.Length; i += 2)
            {
                findFlag = false;
                sTemp1 = x[i];
                sTemp4 = x[i + 1].Trim();
                try
                {
                    sTempScore = long.Parse(sTemp4);
                }
                catch
                {
                    appendText("expecting a score, not " + sTemp4 + "!\n");
                    return false;
                }
                // minScore starts at the first candidate's score even when that candidate is a
                // match, and later it can only go down. For x = [q.jpg, a.jpg, 90, z.jpg, 40,
                // y.jpg, 30] with expected [a.jpg], the row is (q.jpg, a.jpg, 90) and it gets Max
                // 40 and Min 30.
                if(i ==1) minScore = sTempScore; 
                sTemp2 = getFileName(sTemp1);
                for (j = 0; j < currentList.Length; j++)
                {
                    sTemp3 = currentList[j];
                    // The self-match test uses exact, case-sensitive Equals, while match ignores
                    // case.
                    if (match(sTemp2, sTemp3))
                        if(!currentName.Equals(sTemp2))
                        {
                            totalFileSum ++;
                        // Past the cap, the match is counted and findFlag is set, so the candidate
                        // stays out of the max/min range, but no row is stored.
                        if(matchListIndex < matchListMaxLength)
                        {
                            matchedList[matchListIndex, 0] = getFileName(x[0]);
                            matchedList[matchListIndex, 1] = sTemp3;
                            matchedList[matchListIndex, 2] = sTemp4;
                            matchIndex[matchSum++] = matchListIndex;
                            matchListIndex ++;

                        }
                        findFlag = true;
                        } // !currentName.Equals(sTemp2)
                } // for j

                if (!findFlag && !currentName.Equals(sTemp2))
                {

                    if(maxScore < sTempScore) maxScore = sTempScore;
                    if(minScore > sTempScore) minScore = sTempScore;
                }


            } // for i

            // When every candidate matched, Max stays 0 and Min stays the first candidate's score.
            for (i = 0; i < matchSum; i++)
            {
                            matchedList[matchIndex[i],3] = "" +maxScore;
                            matchedList[matchIndex[i],4] = "" +minScore;
            }

            return true;



        }
        
        /// <summary>
        /// Drops the loaded text, lines, blocks and answer records once a run is done. blocks is
        /// replaced by a one-entry placeholder. abmml is set to null, so this instance has no
        /// answer reader for a second run; getThreshold creates a new instance for each call.
        /// </summary>
        public void cleanRAM()
        {
            inputFile = null;
            trainFile = null;
            searchList = null;
            sbFile = null; 
            if(lines != null && lines.Length > 0)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    lines[i] = null;
                }
            }
            lines = null;
            for(int i=0; i<blocks.Length; i++)
            {
                for(int j=0; j< blocks[i].Length; j++)
                {
                    blocks[i][j] = null;
                }
            }
            blocks = new string[1][];
            blocks[0] = new string[1];
            blocks[0][0] = "";
            blockCount = null;
            x1 = null;
            y1 = null;

            abmml = null;

        }
        /// <summary>
        /// The steps must run in this order, because match uses the blocks from getData and the
        /// records from getMatchList. cleanRAM is reached only when all steps succeed.
        /// </summary>
        private bool run0(int runCode, string sFile, string sFileGood, int fileType)
        {


                    appendText("Get "+ sFile + " ... \n");
                    bool flag1 =  getData(sFile, fileType);
                    if(!flag1) return false;
                    
                    appendText("Get "+ sFileGood + "... \n");
                    flag1 = getMatchList(sFileGood);
                    if(!flag1) return false;


                    appendText("Check... \n");
                    flag1 = match();
                    if(!flag1) return false;

                    appendText("Total matches = " + totalFileSum+ "\n");
                    printResults();
            
                        
                    cleanRAM();
                    return true;
                }


                /// <summary>
                /// Possible Threshold is the lowest stored match score (column 2), and Absolute
                /// Threshold is the highest per-block Max (column 3). The single-block example
                /// above gives 90 and 40. With no stored rows, parsing the empty first row fails,
                /// the catch prints its message and both thresholds print as 0.
                /// </summary>
                private void printResults()
                {
                    int i = 0;
                    int j = 0;
                    long minScore = 0;
                    long maxScore = 0;
                    long sTempScore = 0;
                    try
                    {
                        minScore = long.Parse(matchedList[0, 2]);

                        for (i = 1; i < matchListIndex; i++)
                        {
                            sTempScore = long.Parse(matchedList[i, 2]);

                            if (minScore > sTempScore) 
                                minScore = sTempScore;
                        }
                        maxScore = 0;
                        for (i = 0; i < matchListIndex; i++)
                        {
                            sTempScore = long.Parse(matchedList[i, 3]);
                            if (maxScore < sTempScore) 
                                maxScore = sTempScore;
                        }
                    } // try
                    catch
                    {
                        appendText("b1.txt error!\n");
                    }
                    StringBuilder sb = new StringBuilder();
                    sb.Append( " ***** Matching List ***** \n");
                    sb.Append("ID\tInput\t\tMatch\t\tScore\tMax\tMin\n");
                    for (i = 0; i < matchListIndex; i++)
                    {
                            sb.Append(i + "\t" + matchedList[i, 0] + "\t" + matchedList[i, 1] + "\t" + 
                                matchedList[i, 2] + "\t" + matchedList[i, 3] + "\t" + matchedList[i, 4] + "\n");
                    }
                    sb.Append(" ***** Missing List ***** \n");
                    j = 0;
                    string s1;
                    string s2;
                    // Lists each answer pair that has no stored row, numbered from 0 in
                    // answer-file order.
                    for(i=0; i< N1; i++)
                    {
                        x1 = y1.get(i);
                        s1 = x1.get(1);
                        s2 = x1.get(2);
                        if(!inMatchList(s1,s2)) {
                            sb.Append(j + "\t" + s1 + "\t" + s2 + "\n");                       
                            j++;
                        }
                    }
                    appendText(sb.ToString());
                    appendText("Possible Threshold = "+minScore+"\n");
                    appendText("Absolute Threshold = "+maxScore+"\n");

                    
                }
        
        /// <summary>
        /// The query name is compared ignoring case, while the expected name must match exactly;
        /// that works because column 1 is copied verbatim from answer field 2.
        /// </summary>
        private bool inMatchList(string s1, string s2)
        {
            for(int i=0; i<matchListIndex; i++)
            {
                if(matchedList[i,0].Equals(s1, StringComparison.OrdinalIgnoreCase) && 
                    matchedList[i,1].Equals(s2))
                    return true;
            }
            return false;
        } // end of method

        /// <summary>
        /// Allocates matchedList with five columns (query, expected, score, max, min), resets the
        /// row index and processes blocks in file order, stopping at the first block whose scores
        /// fail to parse.
        /// </summary>
        private bool match()
        {
            string[] x;
            int i;
            string[] currentList;
            string currentName, currentFullName;
            int M = 5;

            matchedList = new string[matchListMaxLength,M];
            matchListIndex = 0;
            bool flag = true;
            for (i = 0; i < N; i++)
            {
                x = getBlock (i);
                if(canPrint)
                {
                    printBlock(x, i);
                    appendText("\n");
                }
                currentFullName = x[0];
                currentName     = getFileName(currentFullName);
                currentList     = getCandidateList(currentName);

                if(canPrint)
                {
                    PrintMatchList(currentList, currentName);
                    appendText("\n");
                }


                flag = blockmatch(x, currentList);
                if (!flag) return false;
            }




                    return true;
        } // end of method match

        /// <summary>
        /// Returns the text after the last '\' or '/', so "d:\img/a.jpg" gives "a.jpg". With no
        /// separator, LastIndexOfAny returns -1 and Substring(0) keeps the whole string.
        /// </summary>
        private string getFileName(string currentFullName)
        {
            int i = currentFullName.LastIndexOfAny(new char[] { '\\', '/' });
            string sReturn = currentFullName.Substring(i+1);
            return sReturn;
        }

        /// <summary>
        /// Messages go through CheckMatch to its Helper80.
        /// </summary>
        private void appendText(string s)
        {
            a.appendText(s);
        }
        private void setText(string s)
        {
            a.setText(s);
        }

    } // end of class definition
} // end of package
