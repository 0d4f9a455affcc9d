/*
 * Runs training data files through a fixed open, split, modify and combine pipeline, reporting
 * each step in a shared RichTextBox. init_AdvBatch and loadSingledataStructure fill
 * dsSaveOpen.abmtga, split writes that data into the working folder, modify or modifyMax rewrites
 * the files there, and combine joins them into the output file. The four-file methods run the
 * single-file pipeline on each pair in turn and stop at the first failure. The Top variants then
 * copy each output that exists back over its input, and every public method catches exceptions,
 * logs them and returns false.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Peldador.TransApplet80;
using Peldador.TransApplet80.TrainingPostProcessing;




namespace Peldador.TransApplet80.TrainingPostProcessing
{
    /// <summary>
    /// Contract for the batch entry points; each method returns true only if every step succeeded,
    /// and failures are reported through the return value rather than by throwing.
    /// </summary>
    public interface I_TrainingPostProcess
    {
        bool p1Toq1(string inputFile, string outputFile, string workingfolder);
        bool p1p2p3p4Toq1q2q3q4(string inputFile1, string inputFile2, string inputFile3, string inputFile4, string outputFile1, string outputFile2, string outputFile3, string outputFile4, string workingfolder);
        /// <summary>
        /// Unlike p1p2p3p4Toq1q2q3q4, this overwrites the input files with the results once all
        /// four pipelines succeed.
        /// </summary>
        bool p1p2p3p4Top1p2p3p4(string inputFile1, string inputFile2, string inputFile3, string inputFile4, string outputFile1, string outputFile2, string outputFile3, string outputFile4, string workingfolder);
        bool p1p2p3p4Top1p2p3p4Max(string inputFile1, string inputFile2, string inputFile3, string inputFile4, string outputFile1, string outputFile2, string outputFile3, string outputFile4, string workingfolder);
    }


    public class DataStructurePostProcessing : I_TrainingPostProcess
    {
        /// <summary>
        /// One control shared with both helpers, so their messages and this class's messages all
        /// appear in the same log.
        /// </summary>
        RichTextBox richTextBox1;
        DataStructureSaveOpen dsSaveOpen;
        DataStructureModification dsModify;
        /// <summary>
        /// Gates only the numbered step headers; the failure and exception messages are written
        /// whatever its value.
        /// </summary>
        private bool canPrint = true;   //print step info 

        /// <summary>
        /// Both helpers are built on the same text box passed in here, so r must not be null by the
        /// time any step writes to it.
        /// </summary>
        public DataStructurePostProcessing(RichTextBox r)
        {
            richTextBox1 = r;

            dsSaveOpen = new DataStructureSaveOpen(richTextBox1);
            dsModify = new DataStructureModification(richTextBox1);
        }


        /// <summary>
        /// Single-file pipeline. Each step returns false on failure, and the method stops there, so
        /// later steps never see a half-finished working folder from this call.
        /// </summary>
        public bool p1Toq1(string inputFile, string outputFile, string workingfolder)
        {
            try
            {
                if (canPrint)
                { appendText("1. Open " + inputFile + "\n"); }

                //open p1.txt
                bool t = dsSaveOpen.init_AdvBatch(inputFile);
                // A failed init skips the load and writes the same message a failed load does, so
                // the log does not show which of the two failed.
                if(!t)
                {
                    appendText("Open " + inputFile + " fails!\n");
                    return false;
                }

                // Loads into abmtga, the object split reads next, so init, load and split must run
                // in this order.
                t = dsSaveOpen.loadSingledataStructure(dsSaveOpen.abmtga, inputFile);
                if (!t)
                {
                    appendText("Open " + inputFile + " fails!\n");
                    return false;
                }

                // Assigning Text replaces everything shown so far, including the step 1 header
                // appended just above and any "n. start!" line from a batch method.
                richTextBox1.Text = "1. Open " + inputFile + " completed!\n";

                if (canPrint)
                { appendText("2. Split " + inputFile + "\n"); }

                //split p1.txt
                t = dsSaveOpen.split(dsSaveOpen.abmtga, workingfolder);
                if (t) { richTextBox1.AppendText("Splited!\n"); }
                else {   richTextBox1.AppendText("Split fails!\n"); return false; }

                // Step 3 works on the files that split wrote into workingfolder, not on abmtga,
                // and passes Constant_3_121 through unchanged.
                if (canPrint)
                { appendText("3. Modify files in " + workingfolder + "\n"); }

                //modify p1
                t = dsModify.modify(workingfolder, DataStructureModification.Constant_3_121);
                if (t) { richTextBox1.AppendText("Modified!\n"); }
                else { richTextBox1.AppendText("Modify fails!\n"); return false; }


                if(canPrint)
                { appendText("4. Combine files in " + workingfolder + "\n"); }

                // Reads the modified files from workingfolder and writes the single combined
                // result to outputFile.
                t = dsSaveOpen.combine(workingfolder, outputFile);
                if (t) { richTextBox1.AppendText("Comnined!\n"); }
                else { richTextBox1.AppendText("Combine fails!\n"); return false; }


                return true;

            }
            catch (Exception e)
            {
                // Catches an exception thrown by any step or by the text box; ToString adds the
                // stack trace to the log.
                appendText(e.ToString());
                return false;
            }



        }

        /// <summary>
        /// Same pipeline as p1Toq1 except that step 3 calls modifyMax instead of modify. It is not
        /// part of I_TrainingPostProcess and is used by p1p2p3p4Top1p2p3p4Max.
        /// </summary>
        public bool p1Toq1Max(string inputFile, string outputFile, string workingfolder)
        {
            try
            {
                if (canPrint)
                { appendText("1. Open " + inputFile + "\n"); }

                //open p1.txt
                bool t = dsSaveOpen.init_AdvBatch(inputFile);
                if (!t)
                {
                    appendText("Open " + inputFile + " fails!\n");
                    return false;
                }

                t = dsSaveOpen.loadSingledataStructure(dsSaveOpen.abmtga, inputFile);
                if (!t)
                {
                    appendText("Open " + inputFile + " fails!\n");
                    return false;
                }

                richTextBox1.Text = "1. Open " + inputFile + " completed!\n";

                if (canPrint)
                { appendText("2. Split " + inputFile + "\n"); }

                //split p1.txt
                t = dsSaveOpen.split(dsSaveOpen.abmtga, workingfolder);
                if (t) { richTextBox1.AppendText("Splited!\n"); }
                else { richTextBox1.AppendText("Split fails!\n"); return false; }

                if (canPrint)
                { appendText("3. Modify files in " + workingfolder + "\n"); }

                //modify p1
                t = dsModify.modifyMax(workingfolder, DataStructureModification.Constant_3_121);
                if (t) { richTextBox1.AppendText("Modified!\n"); }
                else { richTextBox1.AppendText("Modify fails!\n"); return false; }


                if (canPrint)
                { appendText("4. Combine files in " + workingfolder + "\n"); }

                t = dsSaveOpen.combine(workingfolder, outputFile);
                if (t) { richTextBox1.AppendText("Comnined!\n"); }
                else { richTextBox1.AppendText("Combine fails!\n"); return false; }


                return true;

            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }



        }


        /// <summary>
        /// Runs p1Toq1 on the four input and output pairs in order, all with the same
        /// workingfolder. If file n fails, outputs 1 to n-1 are already written and the remaining
        /// files are skipped.
        /// </summary>
        public bool p1p2p3p4Toq1q2q3q4(string inputFile1, string inputFile2, string inputFile3, string inputFile4, 
            string outputFile1, string outputFile2, string outputFile3, string outputFile4, string workingfolder)
        {
            try
            {
                appendText("1. start!\n");
                //p1Toq1
                bool t = p1Toq1(inputFile1, outputFile1, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile1, outputFile1, workingfolder) fails!\n");
                    return false;
                }

                // setText clears the previous file's messages, so after a run only the current
                // file's log stays visible.
                setText("2. start!\n");
                //p2Toq2
                t = p1Toq1(inputFile2, outputFile2, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile2, outputFile2, workingfolder) fails!\n");
                    return false;
                }

                setText("3. start!\n");
                //p3Toq3
                t = p1Toq1(inputFile3, outputFile3, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile3, outputFile3, workingfolder) fails!\n");
                    return false;
                }

                setText("4. start!\n");
                //p4Toq4
                t = p1Toq1(inputFile4, outputFile4, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile4, outputFile4, workingfolder) fails!\n");
                    return false;
                }

                return true;

            }
            catch (Exception e)
            {
                appendText(e.ToString()); 
                return false;
            }



        }
        
        /// <summary>
        /// Same four runs as p1p2p3p4Toq1q2q3q4, followed by step 5, which copies results back over
        /// the inputs.
        /// </summary>
        public bool p1p2p3p4Top1p2p3p4(string inputFile1, string inputFile2, string inputFile3, string inputFile4, 
            string outputFile1, string outputFile2, string outputFile3, string outputFile4, string workingfolder)
        {
            try
            {
                appendText("1. start!\n");
                //p1Toq1
                bool t = p1Toq1(inputFile1, outputFile1, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile1, outputFile1, workingfolder) fails!\n");
                    return false;
                }

                setText("2. start!\n");
                //p2Toq2
                t = p1Toq1(inputFile2, outputFile2, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile2, outputFile2, workingfolder) fails!\n");
                    return false;
                }

                setText("3. start!\n");
                //p3Toq3
                t = p1Toq1(inputFile3, outputFile3, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile3, outputFile3, workingfolder) fails!\n");
                    return false;
                }

                setText("4. start!\n");
                //p4Toq4
                t = p1Toq1(inputFile4, outputFile4, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile4, outputFile4, workingfolder) fails!\n");
                    return false;
                }


                // Copying starts only after all four pipelines succeed, so a failure in any run
                // leaves every input file unchanged.
                setText("5. Copy files!\n");

                appendText("1\n");
                // A missing output is skipped without an error; an existing one overwrites its
                // input because the overwrite flag is true. If a copy throws, the catch returns
                // false, and inputs already copied stay overwritten.
                if (File.Exists(outputFile1)) 
                { File.Copy(outputFile1, inputFile1, true); }

                appendText("2\n");
                if (File.Exists(outputFile2)) 
                { File.Copy(outputFile2, inputFile2, true); }

                appendText("3\n");
                if (File.Exists(outputFile3)) 
                { File.Copy(outputFile3, inputFile3, true); }

                appendText("4\n");
                if (File.Exists(outputFile4)) 
                { File.Copy(outputFile4, inputFile4, true); }


                appendText("5. End!\n");

                return true;

            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }



        }

        /// <summary>
        /// Max counterpart of p1p2p3p4Top1p2p3p4: each file goes through p1Toq1Max, then the same
        /// copy-back step runs.
        /// </summary>
        public bool p1p2p3p4Top1p2p3p4Max(string inputFile1, string inputFile2, string inputFile3, string inputFile4,
            string outputFile1, string outputFile2, string outputFile3, string outputFile4, string workingfolder)
        {
            try
            {
                appendText("1. start!\n");
                //p1Toq1
                bool t = p1Toq1Max(inputFile1, outputFile1, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile1, outputFile1, workingfolder) fails!\n");
                    return false;
                }

                setText("2. start!\n");
                //p2Toq2
                t = p1Toq1Max(inputFile2, outputFile2, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile2, outputFile2, workingfolder) fails!\n");
                    return false;
                }

                setText("3. start!\n");
                //p3Toq3
                t = p1Toq1Max(inputFile3, outputFile3, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile3, outputFile3, workingfolder) fails!\n");
                    return false;
                }

                setText("4. start!\n");
                //p4Toq4
                t = p1Toq1Max(inputFile4, outputFile4, workingfolder);
                if (!t)
                {
                    appendText("start(inputFile4, outputFile4, workingfolder) fails!\n");
                    return false;
                }


                // This copy-back follows the same rules as in p1p2p3p4Top1p2p3p4: it runs only
                // after all four succeed, skips missing outputs and overwrites inputs.
                setText("5. Copy files!\n");

                appendText("1\n");
                if (File.Exists(outputFile1))
                { File.Copy(outputFile1, inputFile1, true); }

                appendText("2\n");
                if (File.Exists(outputFile2))
                { File.Copy(outputFile2, inputFile2, true); }

                appendText("3\n");
                if (File.Exists(outputFile3))
                { File.Copy(outputFile3, inputFile3, true); }

                appendText("4\n");
                if (File.Exists(outputFile4))
                { File.Copy(outputFile4, inputFile4, true); }


                appendText("5. End!\n");

                return true;

            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }



        }










        /// <summary>
        /// Adds to the existing log; the step headers go through this helper while canPrint is
        /// true.
        /// </summary>
        private void appendText(string s)
        {
            richTextBox1.AppendText(s);
        }
        /// <summary>
        /// Replaces the whole log instead of adding to it; the batch methods use it to start each
        /// file's section.
        /// </summary>
        private void setText(string s)
        {
            richTextBox1.Text = s;
        }



    }


}
