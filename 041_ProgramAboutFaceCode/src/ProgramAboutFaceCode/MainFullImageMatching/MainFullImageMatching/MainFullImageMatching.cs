/*
 * Sets up an image-matching engine and a multi-region live monitor, and gives them a start, stop
 * and end lifecycle, with a warning-light picture box that getResulet reads. Either constructor
 * stores the working folders, creates any that are missing, hooks timer6 to the monitor and calls
 * an init overload. That overload builds the engine, sets its signature type, filter chain and
 * neural-filter values, then creates the monitor. canstart records whether that all worked, and
 * the derived class's start runs the monitor only when it is true. end releases the engine, light
 * and monitor and stops the timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.ImageSignatureFilter80;
namespace MainFullImageMatching
{
    public class MainFullImageMatchingLow
    {
        public int captureTimeInterval = 10000;
        public System.Drawing.Point Parent;
        /// <summary>
        /// start reads AreaNumber from these points to work out the count it passes to the monitor.
        /// </summary>
        public RegionPoints.Points points = new RegionPoints.Points();
        public int dahua2_hikong1 = -1;
        public int playHandle = -1;
        public string roomNumber = "";
        public int YingLiuChannelNumber = -1;
        public int YingLiuUserID = -1;
        public Helper80 h80;
        internal Peldador.TransApplet80.EntryPoint80.EntryPoint80 script;
        internal GetSignature getSignature;
        internal GetMatch getMatch;
        internal LiveMonitor_Multipleregion_4in1 lm_mr_4in1;
        /// <summary>
        /// Set from init's result, and set to false when a constructor catches an exception; start
        /// refuses to run while it is false.
        /// </summary>
        internal bool canstart = true;
        internal string alertDir = null;
        internal string samp1edir1 = null;
        internal string imageOutputFolder = null;
        internal string dataDir = null;
        internal string outputFile = null;
        public PictureBox pictureBoxTest = new PictureBox();
        public PictureBox pictureBoxWarningLight = new PictureBox();
        /// <summary>
        /// All four region folders resolve to the same Region1 folder under the application's
        /// startup path.
        /// </summary>
        internal string Regionsamp1edir1 = Application.StartupPath + "\\Region1\\";
        internal string Regionsamp1edir2 = Application.StartupPath + "\\Region1\\";
        internal string Regionsamp1edir3 = Application.StartupPath + "\\Region1\\";
        internal string Regionsamp1edir4 = Application.StartupPath + "\\Region1\\";
        internal int FormLocationX;
        internal int FormLocationY;

        public RichTextBox richTextBox1 = new RichTextBox();
        public PictureBox pictureBox1 = new PictureBox();
        public bool timer6_Enabled = false;
        /// <summary>
        /// init sets the interval to 1000 ms. Each tick calls lm_mr_4in1.start, so the timer must
        /// not be enabled unless init succeeded, or the tick dereferences a null monitor.
        /// </summary>
        internal Timer timer6 = new Timer();
        /// <summary>
        /// Uses init's built-in tuning values. Any exception is written to r and leaves canstart
        /// false instead of propagating, so callers must check canstart or start's return value.
        /// </summary>
        public MainFullImageMatchingLow(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder, string dataDir,
            string outputFile, System.Drawing.Point Parent, RichTextBox r)
        {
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

                // CreateDirectory also creates missing parent folders. A null or invalid path
                // throws here, which the catch turns into canstart = false.
                bool b = Directory.Exists(alertDir);
                if (!b) Directory.CreateDirectory(alertDir);
                b = Directory.Exists(samp1edir1);
                if (!b) Directory.CreateDirectory(samp1edir1);
                b = Directory.Exists(imageOutputFolder);
                if (!b) Directory.CreateDirectory(imageOutputFolder);
                b = Directory.Exists(dataDir);
                if (!b) Directory.CreateDirectory(dataDir);

                // Makes the warning light transparent before init later sets it green.
                getPictureBox().BackColor = Color.Transparent;
                script = new EntryPoint80(r);
                // The handler is attached now but cannot fire until timer6 is enabled.
                timer6.Tick += new EventHandler(timer6_Tick);
                canstart = init();
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                canstart = false;
            }
        }
        /// <summary>
        /// Takes the tuning values from the caller and uses picBox as pictureBox1. Unlike the other
        /// constructor, it does not make the warning light transparent.
        /// </summary>
        public MainFullImageMatchingLow(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder, string dataDir,
    string outputFile, System.Drawing.Point Parent, RichTextBox r, PictureBox picBox, int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
        {
            // Assigned before the try, so the log helper and any caught exception go to r.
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

                bool b = Directory.Exists(alertDir);
                if (!b) Directory.CreateDirectory(alertDir);
                b = Directory.Exists(samp1edir1);
                if (!b) Directory.CreateDirectory(samp1edir1);
                b = Directory.Exists(imageOutputFolder);
                if (!b) Directory.CreateDirectory(imageOutputFolder);
                b = Directory.Exists(dataDir);
                if (!b) Directory.CreateDirectory(dataDir);

                script = new EntryPoint80(r);
                timer6.Tick += new EventHandler(timer6_Tick);
                canstart = init(FaultTolerancescale, Blurring, Sensitivity, Threshold);
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                canstart = false;
            }
        }
        /// <summary>
        /// Order: engine first, then the signature and match helpers, which receive this object.
        /// Next come signature type 1, the filter chain, and the four caller-supplied neural-filter
        /// values. The monitor is created last. On an exception it returns false, and every field
        /// after the failing step stays unset.
        /// </summary>
        private bool init(int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
        {
            h80 = new Helper80(richTextBox1);
            RichTextBox r = new RichTextBox();
            try
            {
                script = new EntryPoint80(r);
                getSignature = new GetSignature(this);
                getMatch = new GetMatch(this);
                script.setSignatureType(1);
                setting_ImageFinderLite();
                script.neuralFilter.setThreshold(Threshold);
                script.neuralFilter.setNeuralFilterFaultScale(FaultTolerancescale);
                script.neuralFilter.setBlurring(Blurring);
                script.neuralFilter.setSensitivity(Sensitivity);

                pictureBoxWarningLight.BackColor = Color.Green;
                timer6.Interval = 1000;
                lm_mr_4in1 = new LiveMonitor_Multipleregion_4in1(this);
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                return false;
            }
            return true;
        }
        public PictureBox getPictureBox()
        {
            return pictureBoxWarningLight;
        }
        /// <summary>
        /// Hands the engine's four filters to setImageFinderLite and turns on relative scoring.
        /// Only the first call's result is returned, and both init overloads discard it.
        /// </summary>
        public bool setting_ImageFinderLite()
        {
            bool b = script.tranAppletPara.setImageFinderLite(script.imagePreProcessingFilter, script.imageProcessingFilter, script.reductionFilter, script.signatureFilter);
            script.neuralFilter.setUseRelativeScore(1);
            return b;
        }          
        /// <summary>
        /// Uses fixed tuning: stick shift 4, threshold 84, fault scale 2, blurring 3 and
        /// sensitivity 2. It then passes the green warning light to the monitor with a transparent
        /// background.
        /// </summary>
        private bool init()
        {
            h80 = new Helper80(richTextBox1);
            RichTextBox r = new RichTextBox();
            try
            {
                script = new EntryPoint80(r);
                script.imagePreProcessingFilter.setStickShift(4);
                getSignature = new GetSignature(this);
                getMatch = new GetMatch(this);
                script.setSignatureType(1);
                setting_ImageFinderLite();
                script.neuralFilter.setThreshold(84);
                script.neuralFilter.setNeuralFilterFaultScale(2);
                script.neuralFilter.setBlurring(3);
                script.neuralFilter.setSensitivity(2);
                pictureBoxWarningLight.BackColor = Color.Green;
                timer6.Interval = 1000;
                lm_mr_4in1 = new LiveMonitor_Multipleregion_4in1(this);
                lm_mr_4in1.setPictureBoxBackground(Color.Transparent, pictureBoxWarningLight);
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs on the UI thread because timer6 is a Windows Forms timer.
        /// </summary>
        internal void timer6_Tick(object sender, EventArgs e)
        {
            lm_mr_4in1.start();
        }
        /// <summary>
        /// Returns true whatever the monitor state.
        /// </summary>
        public bool getResulet1()
        {
            return true;
        }
        /// <summary>
        /// Trace: a null light gives true, a red light gives false, and any other colour, such as
        /// the green set by init, gives true.
        /// </summary>
        public bool getResulet()
        {
            bool b = getPictureBox() == null;
            if (b) { return true; }
            b = (getPictureBox().BackColor == Color.Red);
            if (b) { return false; }
            else return true;
        }
    }

    /// <summary>
    /// Adds the public lifecycle to the base class, whose constructors do all the setup.
    /// </summary>
    public class MainFullImageMatching : MainFullImageMatchingLow
    {
        public MainFullImageMatching(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder, string dataDir,
        string outputFile, System.Drawing.Point Parent, RichTextBox r)
            : base(panel1, alertDir, samp1edir1, imageOutputFolder, dataDir, outputFile, Parent, r)
        {

        }
        public MainFullImageMatching(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder, string dataDir,
        string outputFile, System.Drawing.Point Parent, RichTextBox r, PictureBox picBox, int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
            : base(panel1, alertDir, samp1edir1, imageOutputFolder, dataDir, outputFile, Parent, r, picBox, FaultTolerancescale, Blurring, Sensitivity, Threshold)
        {
        }
        /// <summary>
        /// The single object parameter lets this overload serve as a one-argument callback, such as
        /// a thread start or thread-pool delegate. The argument is ignored.
        /// </summary>
        public void start(object notUsed)
        {
            start();
        }
        /// <summary>
        /// Returns false without touching the monitor if construction failed. Otherwise it resets
        /// the monitor's j to 0 and calls monitor with AreaNumber plus 6; for example, 4 areas
        /// gives monitor(10).
        /// </summary>
        public bool start()
        {
            if (!canstart)
            {
                return false;
            }
            else
            {
                lm_mr_4in1.j = 0;
                lm_mr_4in1.monitor(points.AreaNumber + 6);
                return true;
            }
        }
        /// <summary>
        /// Only disables timer6 and clears the matching flag; it makes no call into lm_mr_4in1.
        /// </summary>
        public bool stop()
        {
            timer6.Enabled = false;
            timer6_Enabled = false;
            return true;
        }
        /// <summary>
        /// Should be the last call. It nulls the monitor but leaves canstart unchanged, so a later
        /// start would dereference a null lm_mr_4in1.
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
            catch (Exception)
            {
                return false;
            }
            timer6.Enabled = false;
            timer6_Enabled = false;
            // Forces a collection so the objects just released can be reclaimed right away.
            GC.Collect();
            return true;

        }
    }
}
