/*
 * Sets up an image-matching monitor. Each constructor creates the alert, sample, output and data
 * folders, builds an EntryPoint80 script, empties the application's temp folder and wires timer6
 * to LiveMonitorPC.start. It then calls init, whose boolean result is stored in canstart. init
 * builds a fresh EntryPoint80 into script, creates GetSignature, GetMatch and LiveMonitorPC
 * objects that are handed this instance, and sets neural-filter values that are either fixed or
 * supplied by the caller. Any exception during construction is logged to the rich text box and
 * leaves canstart false. getResulet reports the alarm state from the warning-light picture box
 * colour.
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
    public class MainSegmentImageMatchingPCLow
    {
        public Bitmap inputKeyImage = null;
        /// <summary>
        /// 10 * 10 * 10 * 10 evaluates to 10000.
        /// </summary>
        public int captureTimeInterval = 10 * 10 * 10 * 10;
        public Point Parent;
        public RegionPoints.Points points = new RegionPoints.Points();
        public Peldador.TransApplet80.Helper80.Helper80 h80;

        public int dahua2_hikong1 = -1, playHandle = -1;
        public string roomNumber = "";
        public int YingLiuChannelNumber = -1, YingLiuUserID = -1;
        internal Peldador.TransApplet80.EntryPoint80.EntryPoint80 script;

        internal GetSignature getSignature;
        internal GetMatch getMatch;

        internal LiveMonitorPC lm_mr_4in1;
        internal AutoRetrain autoRetrain;

        /// <summary>
        /// Starts true and ends up holding init's result, or false if the constructor throws.
        /// </summary>
        internal bool canstart = true;

        public string alertDir = null;
        internal string samp1edir1 = null;
        internal string imageOutputFolder = null;
        public string dataDir = null;
        internal string outputFile = null;

        public PictureBox pictureBoxTest = new PictureBox();
        public PictureBox pictureBoxWarningLight = new PictureBox();
        
        /// <summary>
        /// All four region paths resolve to the same Region1 folder under the startup path.
        /// </summary>
        internal string Regionsamp1edir1 = Application.StartupPath + @"\Region1\";
        internal string Regionsamp1edir2 = Application.StartupPath + @"\Region1\";
        internal string Regionsamp1edir3 = Application.StartupPath + @"\Region1\";
        internal string Regionsamp1edir4 = Application.StartupPath + @"\Region1\";

        internal int FormLocationX, FormLocationY;

        public RichTextBox richTextBox1 = new RichTextBox();
        public PictureBox pictureBox1 = new PictureBox();
        
        public MainSegmentImageMatchingPCLow(Panel panel1,
            string alertDir, string samp1edir1, string imageOutputFolder, string dataDir, string outputFile, Point Parent, RichTextBox r)
        {
            // Built before the try block so the catch can log through it, then rebuilt once
            // richTextBox1 holds the same box.
            h80 = new Helper80(r);
            h80.appendText("Initialization!\n");
            try
            {
                canstart = true;
                
                this.alertDir = alertDir;
                this.samp1edir1 = samp1edir1;
                this.imageOutputFolder = imageOutputFolder;
                this.dataDir = dataDir;
                this.outputFile = outputFile;
                this.Parent = Parent;
                
                richTextBox1 = r;
                h80 = new Helper80(richTextBox1);

                // A null folder argument makes Directory.CreateDirectory throw, which the catch
                // turns into canstart false. outputFile is only stored, and no folder is created
                // for it.
                bool exist = Directory.Exists(alertDir);
                if (!exist) Directory.CreateDirectory(alertDir);
                exist = Directory.Exists(samp1edir1);
                if (!exist) Directory.CreateDirectory(samp1edir1);
                exist = Directory.Exists(imageOutputFolder);
                if (!exist) Directory.CreateDirectory(imageOutputFolder);
                exist = Directory.Exists(dataDir);
                if (!exist) Directory.CreateDirectory(dataDir);

                // setting_ImageFinderSeg configures this instance, but init later assigns a new
                // EntryPoint80 to script. The filter values that stay in effect on script are
                // therefore the ones init sets.
                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(r);
                script.setSignatureType(1);

                setting_ImageFinderSeg();
                cleanTemp();
                // The handler is attached once per construction. init sets the interval, but
                // nothing here enables the timer.
                timer6.Tick += new EventHandler(timer6_Tick);
                canstart = init();
            }
            catch (System.Exception ep)
            {
                h80.appendText(ep.ToString());
                canstart = false;
            }
        }
        public MainSegmentImageMatchingPCLow(Panel panel1,
            string alertDir, string samp1edir1, string imageOutputFolder, string dataDir, string outputFile, Point Parent,
            RichTextBox r, PictureBox picBox, int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
        {
            richTextBox1 = r;
            h80 = new Helper80(r);
            h80.appendText("Initialization!\n");
            pictureBox1 = picBox;
            try
            {
                canstart = true;

                this.alertDir = alertDir;
                this.samp1edir1 = samp1edir1;
                this.imageOutputFolder = imageOutputFolder;
                this.dataDir = dataDir;
                this.outputFile = outputFile;
                this.Parent = Parent;

                bool exist = Directory.Exists(alertDir);
                if (!exist) Directory.CreateDirectory(alertDir);
                exist = Directory.Exists(samp1edir1);
                if (!exist) Directory.CreateDirectory(samp1edir1);
                exist = Directory.Exists(imageOutputFolder);
                if (!exist) Directory.CreateDirectory(imageOutputFolder);
                exist = Directory.Exists(dataDir);
                if (!exist) Directory.CreateDirectory(dataDir);

                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(r);
                script.setSignatureType(1);

                setting_ImageFinderSeg();
                cleanTemp();
                timer6.Tick += new EventHandler(timer6_Tick);
                // Only this constructor passes caller values through to init, and only that init
                // overload creates autoRetrain.
                canstart = init(FaultTolerancescale, Blurring, Sensitivity, Threshold);
            }
            catch (System.Exception ep)
            {
                h80.appendText(ep.ToString());
                canstart = false;
            }
        }

        /// <summary>
        /// Returns the result of setImageFinderLite, or false after logging if any call throws.
        /// </summary>
        public bool setting_ImageFinderSeg()
        {
            try
            {
                bool b1 = script.tranAppletPara.setImageFinderLite(script.imagePreProcessingFilter,
                       script.imageProcessingFilter,
                       script.reductionFilter,
                       script.signatureFilter);
                script.neuralFilter.setUseRelativeScore(1);
                script.neuralFilter.setThreshold(0);
                script.neuralFilter.setNeuralFilterFaultScale(50);
                script.neuralFilter.setBlurring(40);
                script.neuralFilter.setSensitivity(80);
                return b1;
            }
            catch (System.Exception e)
            {
                h80.appendText(e.ToString() + "\n");
                return false;
            }
        }
        /// <summary>
        /// Deletes only top-level files, so subfolders under temp remain. For example, a temp
        /// folder holding a.jpg and Thumbs.db keeps only Thumbs.db. A failed delete throws into the
        /// constructor's catch.
        /// </summary>
        void cleanTemp()
        {
            String fileName;
            FileInfo f;
            bool exist = Directory.Exists(Path.Combine(Application.StartupPath, "temp"));
            if (!exist) return;
            string[] fileEntries = Directory.GetFiles(Path.Combine(Application.StartupPath, "temp"));
            foreach (string fileName1 in fileEntries)
            {
                fileName = fileName1; 
                // The comparison is case-sensitive, so a file named thumbs.db would still be
                // deleted.
                if (!Path.GetFileName(fileName).Equals("Thumbs.db")) 
                {
                    f = new FileInfo(fileName);
                    f.Delete();
                }
            }
        }
        /// <summary>
        /// The four values are applied to the neuralFilter of the new script instance, after
        /// setting_ImageFinderLite has run on it.
        /// </summary>
        bool init(int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
        {
            h80 = new Helper80(richTextBox1);
            try
            {
                
                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(richTextBox1);
                getSignature = new GetSignature(this);
                getMatch = new GetMatch(this);

                script.setSignatureType(1);
                // init's return depends only on whether an exception occurs. The boolean from
                // setting_ImageFinderLite does not affect it.
                setting_ImageFinderLite();
                script.neuralFilter.setThreshold(Threshold);
                script.neuralFilter.setNeuralFilterFaultScale(FaultTolerancescale);
                script.neuralFilter.setBlurring(Blurring);
                script.neuralFilter.setSensitivity(Sensitivity);
                // One tick per second once the timer is enabled.
                timer6.Interval = 1000;

                // LiveMonitorPC and AutoRetrain receive this instance, so they share its script,
                // folders and picture boxes.
                lm_mr_4in1 = new LiveMonitorPC(this);
                autoRetrain = new AutoRetrain(this);
            }
            catch (System.Exception ep)
            {
                h80.appendText(ep.ToString());
                return false;
            }
            return true;
        }
        public PictureBox getPictureBox()
        {
            return this.pictureBoxWarningLight;
        }

        /// <summary>
        /// Unlike setting_ImageFinderSeg, this has no try/catch, so an exception propagates into
        /// init's catch and makes init return false.
        /// </summary>
        public bool setting_ImageFinderLite()
        {
            bool b1 = script.tranAppletPara.setImageFinderLite(script.imagePreProcessingFilter,
                   script.imageProcessingFilter,
                   script.reductionFilter,
                   script.signatureFilter);
            script.neuralFilter.setUseRelativeScore(1);
            
            return b1;
        }
        /// <summary>
        /// Uses fixed filter values of threshold 84, fault scale 2, blurring 3 and sensitivity 2.
        /// It creates no AutoRetrain, so autoRetrain stays null on this path.
        /// </summary>
        bool init()
        {
            h80 = new Helper80(richTextBox1);
            try
            {

                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(richTextBox1);
                getSignature = new GetSignature(this);
                getMatch = new GetMatch(this);

                script.setSignatureType(1);
                setting_ImageFinderLite();
                script.neuralFilter.setThreshold(84);
                script.neuralFilter.setNeuralFilterFaultScale(2);
                script.neuralFilter.setBlurring(3);
                script.neuralFilter.setSensitivity(2);
                timer6.Interval = 1000;

                lm_mr_4in1 = new LiveMonitorPC(this);
            }
            catch (System.Exception ep)
            {
                h80.appendText(ep.ToString());
                return false;
            }
            return true;
        }
        internal System.Windows.Forms.Timer timer6 = new System.Windows.Forms.Timer();
        public bool timer6_Enabled = false;
        /// <summary>
        /// Each tick calls start on the LiveMonitorPC that init assigned.
        /// </summary>
        internal void timer6_Tick(Object sender, EventArgs e)
        {
            lm_mr_4in1.start();
        }

        /// <summary>
        /// Returns true unconditionally, whatever the monitor state.
        /// </summary>
        public bool getResulet1()
        {
            return true;
        }
        /// <summary>
        /// pictureBoxWarningLight is non-null unless it is reassigned, in which case the null check
        /// returns true. A Red background returns false, and any other colour returns true.
        /// </summary>
        public bool getResulet()
        {
            if (getPictureBox() == null)
            {
                return true;
            }
            if (getPictureBox().BackColor == Color.Red)
            {
                return false;
            }
            return true;
        }

    }
}
