/*
 * Exposes start, capture, stop, retrain and shutdown calls over state kept in the
 * MainSegmentImageMatchingPCLow base. Three helper classes share that state through the instance
 * they are given. GetSignature stores an image file's signature in f.script.imageSignature.
 * GetMatch then compares that stored signature with earlier ones, so GetSignature has to run
 * first. AutoRetrain writes signatures to f.dataDir + "a1.txt" and retrains the neural filter with
 * that file and the folder's match.txt.
 */
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.GUI;
using Peldador.TransApplet80.Helper80;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MainFullImageMatchingPC
{
    public class MainSegmentImageMatchingPC : MainSegmentImageMatchingPCLow
    {
        public MainSegmentImageMatchingPC(Panel panel1,
            string alertDir, string samp1edir1, string imageOutputFolder, string dataDir, string outputFile, Point Parent, RichTextBox r)
            : base(panel1, alertDir, samp1edir1, imageOutputFolder, dataDir, outputFile, Parent, r)
        {
        }
        public MainSegmentImageMatchingPC(Panel panel1,
            string alertDir, string samp1edir1, string imageOutputFolder, string dataDir, string outputFile, Point Parent, RichTextBox r, PictureBox picBox, int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
            : base(panel1, alertDir, samp1edir1, imageOutputFolder, dataDir, outputFile, Parent, r, picBox, FaultTolerancescale, Blurring, Sensitivity, Threshold)
        {
        }
        /// <summary>
        /// The ignored object parameter lets this overload be passed where a delegate taking one
        /// object, such as WaitCallback, is expected. The bool from start() is dropped.
        /// </summary>
        public void start(Object notUsed)
        {
            this.start();
        }
        /// <summary>
        /// Returns false only when canstart is false. If an exception is thrown, it is shown in a
        /// message box and true is still returned, so true does not prove that monitoring began.
        /// </summary>
        public bool start()
        {
            try
            {
                if (!canstart)
                {
                    return false;
                }
                // lm_mr_4in1.j is reset to 0 before monitor is called with points.AreaNumber + 6,
                // so an AreaNumber of 4 passes 10.
                lm_mr_4in1.j = 0;
                lm_mr_4in1.monitor(points.AreaNumber + 6);
            }
            catch (System.Exception ea)
            {
                MessageBox.Show(ea.ToString());
            }

            return true;

        }

        /// <summary>
        /// Uses the same canstart gate and exception handling as start(), so an exception here also
        /// still returns true.
        /// </summary>
        public bool take5Pictures()
        {
            try
            {
                if (!canstart)
                {
                    return false;
                }

                lm_mr_4in1.take5Pictures();
            }
            catch (System.Exception ea)
            {
                MessageBox.Show(ea.ToString());
            }

            return true;

        }

        /// <summary>
        /// Clears both timer6.Enabled and the timer6_Enabled flag so the two stay in step. It
        /// always returns true.
        /// </summary>
        public bool stop()
        {
            this.timer6.Enabled = false;
            this.timer6_Enabled = false;
            return true;
        }
        /// <summary>
        /// Stops first and then retrains. It returns true even when
        /// neuralFilter_Train_AutoRetrainAndSave reports failure, because that result is not
        /// checked.
        /// </summary>
        public bool retrain(string retrainDir)
        {
            this.stop();

            autoRetrain.neuralFilter_Train_AutoRetrainAndSave(retrainDir);

            return true;
        }
        /// <summary>
        /// Drops the references and disables timer6 before forcing a collection. If the catch runs,
        /// false is returned before timer6 is disabled.
        /// </summary>
        public bool end()
        {
            h80 = null;
            try
            {
                script = null;
                pictureBoxWarningLight = null;
                lm_mr_4in1 = null;
            }
            catch (System.Exception)
            {
                return false;
            }
            this.timer6.Enabled = false;
            this.timer6_Enabled = false;
            GC.Collect();
            return true;
        }
    }
    internal class GetSignature
    {
        /// <summary>
        /// Holds the shared instance whose script and h80 members every call here uses.
        /// </summary>
        private MainSegmentImageMatchingPCLow f;

        public GetSignature(MainSegmentImageMatchingPCLow f1)
        {
            f = f1;
        }

        public bool signature_Key_Signature(String key)
        {
            // The key path is checked first so getSignature is never called for a missing file.
            bool exist = File.Exists(key);
            if (!exist)
            {
                f.h80.appendText("Please enter a valid Key!\n");
                return false;
            }
            int left = 0, top = 0, right = 0, bottom = 0;

            // All four bounds are passed as zero, together with the "1of1N" string.
            f.script.imageSignature = f.script.signatureFilter.getSignature(key, "1of1N", left, top, right, bottom);
            // A null result counts as failure, and f.script.imageSignature is then left null.
            exist = (f.script.imageSignature!=null);
            if (!exist)
            {
                return false;//Signature Error!
            }
            return true;
        }

    }
    internal class GetMatch
    {
        private MainSegmentImageMatchingPCLow f;
        public GetMatch(MainSegmentImageMatchingPCLow f1)
        {
            f = f1;
        }
        /// <summary>
        /// Walks the array in order and returns true at the first element whose score passes the
        /// cutoff. It returns false when no element passes, when the array is empty, or after any
        /// exception, which is written out first.
        /// </summary>
        internal bool videoLiveMatching2_matching(int step, Peldador.TransApplet80.ImageSignature80.ImageSignature80[] lastGoodSignature)
        {
            try
            {
                for (int i = 0; i < lastGoodSignature.Length; i++)
                {
                    f.h80.appendText(i + ". ");
                    if (lastGoodSignature[i] != null)
                        f.script.results_1N = null;

                    // Each pass overwrites f.script.results_1N. When true is returned, it holds
                    // the matching result; otherwise it holds the last element's result.
                    f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[i]);

                    // A null result moves on to the next element without writing "No Match!".
                    bool exist = (f.script.results_1N != null);
                    if (!exist)
                    {
                        continue;
                    }

                    exist = (f.script.results_1N.getNumberOfMatches() > 0);
                    if (exist)
                    {
                        // Only the score at index 0 is parsed as an int. A score at or below
                        // neuralFilter_CutOff is no match, so with a cutoff of 50, 50 fails and 51
                        // returns true. A score that does not parse throws, which ends the whole
                        // loop with false.
                        exist = (int.Parse(f.script.results_1N.getScore(0)) <= f.script.tranAppletPara.neuralFilter_CutOff);
                        if (exist)
                        {
                            f.h80.appendText("No Match!\n");
                            continue;
                        }
                        return true;
                    }
                    else
                    {
                        f.h80.appendText("No Match!\n");
                        continue;
                    }
                }
            }
            catch (System.Exception ea)
            {
                f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + ea.ToString() + "\n");
                return false;
            }
            return false;
        }
    }
    internal class AutoRetrain
    {
        internal MainSegmentImageMatchingPCLow f;
        internal Peldador.TransApplet80.InputModule80.InputModule inputModuleSource;
        internal GUI_Key guiSource;
        /// <summary>
        /// If construction throws, inputModuleSource or guiSource may stay null. Later calls then
        /// fail inside their own try blocks and return false.
        /// </summary>
        public AutoRetrain(MainSegmentImageMatchingPCLow f1)
        {
            try
            {
                f = f1;
                inputModuleSource = new Peldador.TransApplet80.InputModule80.InputModule(f.richTextBox1);
                PictureBox pictureBox1 = new PictureBox();
                guiSource = new GUI_Key(pictureBox1, f.h80);
            }
            catch (System.Exception ea)
            {
                f.h80.appendText(ea + "\n");
            }
        }
        /// <summary>
        /// Lists the subdirectories of cDir and feeds that list to guiSource. If guiSource reports
        /// a good status, its lists are filled, and the result is whatever Button_First(false)
        /// returns.
        /// </summary>
        private bool searachSource2(string cDir)
        {
            try
            {
                inputModuleSource.setSubDirList(cDir);

                guiSource.setInput(inputModuleSource.getList());

                bool status = guiSource.getStatus();
                if (!status)
                {
                    f.h80.appendText("Data Source fails!\n");
                    return false;
                }
                guiSource.setLists();
            }
            catch (System.Exception ea)
            {
                f.h80.appendText(ea + "\n");
                return false;
            }
            return guiSource.Button_First(false);
        }
        internal bool button_Source(string cDir)
        {
            try
            {
                return searachSource2(cDir);
            }
            catch (System.Exception ea)
            {
                f.h80.appendText(ea + "\n");
                return false;
            }
        }        
        /// <summary>
        /// Runs four steps in a fixed order: the library AutoRetrain on the folder, the source
        /// lists, the signature file, and then neural filter retraining. A failed step writes a
        /// message and returns false, so each later step runs only after the earlier ones succeed.
        /// </summary>
        public bool neuralFilter_Train_AutoRetrainAndSave(string foldername)
        {
            Peldador.TransApplet80.AutoRetrain.AutoRetrain auto = new Peldador.TransApplet80.AutoRetrain.AutoRetrain(f.richTextBox1);
            bool s = auto.start(foldername);
            if (!s)
            {
                f.h80.appendText("AutoRetraining Fails!\n");
                return false;
            }

            s = button_Source(foldername);
            if (!s)
            {
                f.h80.appendText("AutoRetraining Fails!\n");
                return false;
            }//already made source lists object s

            bool exist;
            try
            {
                if (guiSource.libraryList == null)
                {
                    f.h80.appendText("No Unknown source\n");
                    return false;
                }
                if (guiSource.libraryList.imageAbsoultePath == null)
                {
                    f.h80.appendText("No search source\n");
                    return false;
                }
                // The path is built by plain concatenation, so dataDir must end with a separator.
                // For example, "C:\data\" gives "C:\data\a1.txt", while "C:\data" gives
                // "C:\dataa1.txt".
                string signatureFile = f.dataDir + "a1.txt";
                // Only the directory is checked here. The file itself is written by
                // Thread_Signature.
                exist = Directory.Exists(f.dataDir);
                if (!exist)
                {
                    f.h80.appendText("Create File, "+signatureFile+" Fails!\n");
                    return false;
                }
                if (guiSource.libraryList.key0 == null)
                {
                    f.h80.appendText("No Unknown source\n");
                    return false;
                }

                Thread_Signature gf4 = new Thread_Signature(f);
                if (gf4 == null)
                {
                    f.h80.appendText("No Unknown source\n");
                }
                gf4.outputFile = signatureFile;
                // searchLimit and outputFile are set before signatureThreadStartWithLimit is
                // called with a new Object() argument.
                gf4.searchLimit = 10000;
                gf4.signatureThreadStartWithLimit(new Object());
            }
            catch (System.Exception ea1)
            {
                f.h80.appendText(ea1.ToString() + "\n");
                return false;
            }

            string signatureFile1 = f.dataDir + "a1.txt";
            // foldername also needs a trailing separator for this path to land inside the folder.
            string matchFile = foldername+"match.txt";
            f.h80.appendText(signatureFile1 + "\n");
            f.h80.appendText(matchFile + "\n");
            // Both files must exist before retraining. a1.txt comes from the signature step above;
            // match.txt is not created anywhere in this method.
            exist = File.Exists(signatureFile1);
            if (!exist)
            {
                f.h80.appendText("File, " + signatureFile1 + " Fails!\n");
                return false;
            }
            exist = File.Exists(matchFile);
            if (!exist)
            {
                f.h80.appendText("File, " + matchFile + " Fails!\n");
                return false;
            }
            // The retraining result is returned as it is. A true result also writes "Retraining
            // end!".
            s = f.script.neuralFilter.retraining(signatureFile1, matchFile);
            if (!s)
            {
                f.h80.appendText("Retraining Fails!\n");
                return false;
            }
            else
            {
                f.h80.appendText("Retraining end!\n");
                return s;
            }
        }
    }
}
