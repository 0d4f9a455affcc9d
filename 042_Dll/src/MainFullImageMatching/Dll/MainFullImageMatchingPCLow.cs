/*
 * Watches a video picture box for changes by turning each frame into an image signature and
 * comparing it with a small ring of recent signatures. MainFullImageMatchingPCLow holds the
 * folders, the EntryPoint80 engine, the status controls and timer6. LiveMonitorPC runs the
 * capture, dark-frame skip, motion detection, matching and alarm cycle. GetMatch offers a plainer
 * 1:1 matching pass that reads the same engine state. Build MainFullImageMatchingPCLow first,
 * because its init creates the LiveMonitorPC; then call monitor, which blocks in a loop until
 * timer6_Enabled is cleared.
 */
using System;
using System.Text;
using System.Windows.Forms;

using System.Drawing;

// Bringing them together
using Peldador.TransApplet80.EntryPoint80;

// helper class for external call
using Peldador.TransApplet80.Helper80;

using System.Threading;

using System.IO;

using InsidePolygon;

using Peldador.TransApplet80.ImagePreProcessing80;

using CleanUpMotionDetection;

using ImageCroppingSixPoints;

using System.Drawing.Imaging;

using MotionDetector;

namespace MainFullImageMatchingPC
{
  /// <summary>
  /// Matches the engine's current imageSignature against a set of stored signatures and compares
  /// the raw score with the engine's configured cut-off, with no motion correction.
  /// </summary>
  class GetMatch
  {
    /// <summary>
    /// Owner whose script supplies the matching engine, the current signature and the results
    /// holder, and whose h80 receives the log text.
    /// </summary>
    MainFullImageMatchingPCLow f;

    public GetMatch(MainFullImageMatchingPCLow f1)
    {
      f = f1;
    }

    // 2009-07-08
    internal bool videoLiveMatching2_matching(int step, Peldador.TransApplet80.ImageSignature80.ImageSignature80[] lastGoodSignature)
    {
      // Walks the stored signatures in index order and stops at the first score above
      // neuralFilter_CutOff, so later entries are not tried once one matches.
      for (int a = 0; a < lastGoodSignature.Length; a++)
      {
        try
        {
          f.h80.appendText(a + ". ");

          // Empty ring slots are skipped, so a ring that is only partly filled still works.
          if (lastGoodSignature[a] == null) continue;
          f.script.results_1N = null;

          // The result goes into the shared script.results_1N field, so any other reader of that
          // field sees the most recent comparison.
          f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[a]);

          if (f.script.results_1N == null) continue;


          if (f.script.results_1N.getNumberOfMatches() > 0)
          {
            // getScore returns text, so int.Parse converts it; a score equal to the cut-off does
            // not count as a match.
            if (int.Parse(f.script.results_1N.getScore(0)) > f.script.tranAppletPara.neuralFilter_CutOff)
            {
              return true;
            }
            else
            {
              f.h80.appendText("No Match!\n");
            }
          }
          else
          {
            f.h80.appendText("No Match!\n");
          }
        }
        catch (Exception e1)
        {
          // Any exception ends the whole pass with false, which the caller cannot tell apart from
          // "no stored signature matched".
          f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + e1.ToString() + "\n");
          return false;
        }
      }
      return false;
    }
  }

  /// <summary>
  /// Owns the configuration and the shared objects that LiveMonitorPC and GetMatch read through
  /// their back reference.
  /// </summary>
  public class MainFullImageMatchingPCLow
  {
    public System.Drawing.Point Parent;
    public Peldador.TransApplet80.Helper80.Helper80 h80;
    internal Peldador.TransApplet80.EntryPoint80.EntryPoint80 script;

    internal GetSignature getSignature;
    internal GetMatch getMatch;
    internal LiveMonitorPC lm_mr_4in1;
    internal AutoRetrain autoRetrain;

    public RegionPoints.Points points = new RegionPoints.Points();
    internal int FormLocationX; // For config et
    internal int FormLocationY;
    /// <summary>
    /// Milliseconds to wait between captures; 10000 gives one frame every 10 seconds in
    /// startTimer6.
    /// </summary>
    public int captureTimeInterval = 10000; // Scanning interval
    /// <summary>
    /// A value of 2 selects dh for the play handle in the LiveMonitorPC constructor; any other
    /// value selects hk and hks.
    /// </summary>
    public int dahua2_hikong1 = -1;
    public int playHandle = -1;
    public string roomNumber = "";
    public int YingLiuChannelNumber = -1;
    public int YingLiuUserID = -1;
    /// <summary>
    /// Set to the result of init, or to false when construction throws; a caller can read it to
    /// decide whether monitoring may start.
    /// </summary>
    internal bool canstart = true;

    // Working folders
    public string alertDir = null;
    internal string samp1edir1 = null;
    internal string imageOutputFolder = null;
    public string dataDir = null;
    internal string outputFile = null;

    // 2011-04-23
    public PictureBox pictureBoxTest = new PictureBox();
    public PictureBox pictureBoxWarningLight = new PictureBox();
    // 2012-03-20
    internal string Regionsamp1edir1 = Application.StartupPath + "\\Region1\\";
    internal string Regionsamp1edir2 = Application.StartupPath + "\\Region1\\";
    internal string Regionsamp1edir3 = Application.StartupPath + "\\Region1\\";
    internal string Regionsamp1edir4 = Application.StartupPath + "\\Region1\\";
    // 2012-08-05
    public RichTextBox richTextBox1 = new RichTextBox();
    public PictureBox pictureBox1 = new PictureBox();

    /// <summary>
    /// Loop flag polled by LiveMonitorPC.startTimer6; clearing it ends the capture loop after the
    /// current sleep.
    /// </summary>
    public bool timer6_Enabled = false;
    /// <summary>
    /// Tick runs lm_mr_4in1.start once per interval, but only while the timer is enabled, which
    /// startTimer6_old does.
    /// </summary>
    internal System.Windows.Forms.Timer timer6 = new System.Windows.Forms.Timer();

    /// <summary>
    /// Creates any missing working folder, then runs the parameterless init with fixed filter
    /// settings; on failure the exception is logged and canstart becomes false.
    /// </summary>
    public MainFullImageMatchingPCLow(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder, string dataDir, string outputFile, System.Drawing.Point Parent, RichTextBox r)
    {
      h80 = new Helper80(r);
      h80.appendText("Initialization!\n");

      try
      {

        // 2013-03-20
        canstart = true;

        this.alertDir = alertDir;
        this.samp1edir1 = samp1edir1;
        // 2010-05-09
        this.imageOutputFolder = imageOutputFolder;
        this.dataDir = dataDir;
        this.outputFile = outputFile;
        this.Parent = Parent;

        // pictureBox1 is not assigned by this constructor, so it keeps the blank box from its
        // field initializer until a caller replaces it.
        richTextBox1 = r;
        h80 = new Helper80(richTextBox1);

        // Create folder to store the processed file

        bool b = System.IO.Directory.Exists(alertDir);
        // Directory.CreateDirectory also creates missing parent folders, so a nested path works on
        // a first run.
        if (!b) System.IO.Directory.CreateDirectory(alertDir);

        b = System.IO.Directory.Exists(samp1edir1);
        if (!b) System.IO.Directory.CreateDirectory(samp1edir1);

        // 2010-05-09
        b = System.IO.Directory.Exists(imageOutputFolder);
        if (!b) System.IO.Directory.CreateDirectory(imageOutputFolder);

        b = System.IO.Directory.Exists(dataDir);
        if (!b) System.IO.Directory.CreateDirectory(dataDir);


        // init creates its own EntryPoint80 and replaces this one, so settings made on this
        // instance before init would be lost.
        script = new EntryPoint80(r);

        // 2012-03-20
        timer6.Tick += new EventHandler(timer6_Tick);

        // Subscribing before init matters: init builds lm_mr_4in1, which the Tick handler needs,
        // and the handler only fires once the timer is enabled.
        canstart = init();

      }
      catch (Exception e)
      {
        h80.appendText(e.ToString());
        canstart = false;
      }
    }


    // 2012-05-09
    public MainFullImageMatchingPCLow(Panel panel1,
      string alertDir,
      string samp1edir1,
      string imageOutputFolder,
      string dataDir,
      string outputFile,
      System.Drawing.Point Parent, RichTextBox r, PictureBox picBox,
      int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
    {
      // Takes the caller's text box and picture box, so log output and the frames that
      // LiveMonitorPC reads both come from the caller's form.
      richTextBox1 = r;
      h80 = new Helper80(r);
      h80.appendText("Initialization!\n");
      pictureBox1 = picBox;

      try
      {

        // 2013-03-20
        canstart = true;

        this.alertDir = alertDir;
        this.samp1edir1 = samp1edir1;
        // 2010-05-09
        this.imageOutputFolder = imageOutputFolder;
        this.dataDir = dataDir;
        this.outputFile = outputFile;
        this.Parent = Parent;


        // Create folder to store the processed file

        bool b = System.IO.Directory.Exists(alertDir);
        if (!b) System.IO.Directory.CreateDirectory(alertDir);

        b = System.IO.Directory.Exists(samp1edir1);
        if (!b) System.IO.Directory.CreateDirectory(samp1edir1);

        // 2010-05-09
        b = System.IO.Directory.Exists(imageOutputFolder);
        if (!b) System.IO.Directory.CreateDirectory(imageOutputFolder);

        b = System.IO.Directory.Exists(dataDir);
        if (!b) System.IO.Directory.CreateDirectory(dataDir);


        script = new EntryPoint80(r);

        // The four extra arguments are passed to init and reach the neural filter in place of the
        // fixed defaults.
        timer6.Tick += new EventHandler(timer6_Tick);

        // 2013-03-20
        canstart = init(FaultTolerancescale, Blurring, Sensitivity, Threshold);

      }
      catch (Exception e)
      {
        h80.appendText(e.ToString());
        canstart = false;
      }
    }

    /// <summary>
    /// Builds the engine, the helper objects and the monitor from caller-supplied neural filter
    /// settings, returning false after logging any exception.
    /// </summary>
    private bool init(int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
    {
      h80 = new Helper80(richTextBox1);

      try
      {
        // Creating GetSignature and GetMatch after the engine lets them see the new script through
        // their back reference.
        script = new EntryPoint80(richTextBox1);
        getSignature = new GetSignature(this);
        getMatch = new GetMatch(this);


        // Signature type and the ImageFinderLite filter chain must be set before the neural filter
        // values, which apply to the configured engine.
        script.setSignatureType(1);


        setting_ImageFinderLite();



        // 2012-05-09
        script.neuralFilter.setThreshold(Threshold);
        script.neuralFilter.setNeuralFilterFaultScale(FaultTolerancescale);
        script.neuralFilter.setBlurring(Blurring);
        script.neuralFilter.setSensitivity(Sensitivity);


        // This is only a starting value; startTimer6 and startTimer6_old overwrite it with
        // captureTimeInterval.
        timer6.Interval = 1000;

        // 2009-07-08
        // 2009-07-16
        lm_mr_4in1 = new LiveMonitorPC(this);
        // Only this overload creates autoRetrain; after the parameterless init it stays null.
        autoRetrain = new AutoRetrain(this);
      }
      catch (Exception e)
      {
        h80.appendText(e.ToString());
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns the warning-light box whose back colour LiveMonitorPC sets to transparent, green,
    /// yellow or red.
    /// </summary>
    public PictureBox getPictureBox()
    {
      return pictureBoxWarningLight;
    }


    /// <summary>
    /// Wires the preprocessing, processing, reduction and signature filters into the
    /// ImageFinderLite setup, switches the neural filter to relative scores and returns the setup
    /// result.
    /// </summary>
    public bool setting_ImageFinderLite()
    {
      bool b = script.tranAppletPara.setImageFinderLite(script.imagePreProcessingFilter, script.imageProcessingFilter,
        script.reductionFilter, script.signatureFilter);

      // 2009-06-17
      script.neuralFilter.setUseRelativeScore(1);

      return b;
    }

    /// <summary>
    /// Same sequence as the other init but with fixed settings: threshold 84, fault scale 2,
    /// blurring 3, sensitivity 2, plus a preprocessing setStickShift(4) call.
    /// </summary>
    private bool init()
    {
      h80 = new Helper80(richTextBox1);

      try
      {
        script = new EntryPoint80(richTextBox1);
        // 2009-11-10
        script.imagePreProcessingFilter.setStickShift(4);
        getSignature = new GetSignature(this);
        getMatch = new GetMatch(this);


        script.setSignatureType(1);


        setting_ImageFinderLite();



        // 2012-05-09
        script.neuralFilter.setThreshold(84);
        script.neuralFilter.setNeuralFilterFaultScale(2);
        script.neuralFilter.setBlurring(3);
        script.neuralFilter.setSensitivity(2);


        timer6.Interval = 1000;

        // 2009-07-08
        // 2009-07-16
        lm_mr_4in1 = new LiveMonitorPC(this);
      }
      catch (Exception e)
      {
        h80.appendText(e.ToString());
        return false;
      }
      return true;
    }

    // 2012-05-09
    internal void timer6_Tick(object sender, EventArgs e)
    {
      // Runs one capture-and-match cycle on the UI thread for each timer tick.
      lm_mr_4in1.start();
    }

    public bool getResulet1()
    {
      return true;
    }

    /// <summary>
    /// Reports false only while the warning light is red, that is after at least two alarms have
    /// not yet been cleared by enough matches.
    /// </summary>
    public bool getResulet()
    {
      if (getPictureBox() == null)
      {
        return true;
      }
      if (getPictureBox().BackColor == System.Drawing.Color.Red)
      {
        return false;
      }

      return true;
    }
  }

  // 2009-07-08
  class LiveMonitorPC
  {
    /// <summary>
    /// Back reference through which every step reads the engine, the folders, the picture boxes and
    /// the logger.
    /// </summary>
    internal MainFullImageMatchingPCLow f;

    /// <summary>
    /// Ring of recent reference signatures; monitor replaces the 20-slot array made by the
    /// constructor with one of NumberOfSignatures slots.
    /// </summary>
    private Peldador.TransApplet80.ImageSignature80.ImageSignature80[] lastGoodSignature;

    // 2009-10-15
    private Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 ipp;

    private CleanUpMotionDetection.CleanUpMotionDetection cleanUp;

    private Peldador.TransApplet80.IsATypeImage.IsATypeOfImage isAType;

    /// <summary>
    /// alarmCount rises with each alarm and falls by one after every sixth match in a row;
    /// peaceCount counts the matches toward that drop.
    /// </summary>
    private int alarmCount = 0;
    private int peaceCount = 0;

    /// <summary>
    /// The capture objects are static, so every monitor instance shares them; their locks serialise
    /// captures across instances.
    /// </summary>
    internal static HiKongImageCapture.HiKongImageCapture hk = new HiKongImageCapture.HiKongImageCapture();
    internal static DorriRia.DorriRia dh = new DorriRia.DorriRia();
    internal static HiKongSmallImageCapture.HiKongSmallImageCapture hks = new HiKongSmallImageCapture.HiKongSmallImageCapture();

    /// <summary>
    /// Counts frames that passed the capture, dark-frame and expiry checks; it is only used in log
    /// text and as the step argument.
    /// </summary>
    internal int iStep = 0;
    public LiveMonitorPC(MainFullImageMatchingPCLow f1)
    {
      try
      {
        f = f1;

        // Field initializers run before this body, so NumberOfSignatures is already 5 here and the
        // array has 20 slots.
        lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[4 * NumberOfSignatures];
        if (f.dahua2_hikong1 == 2)
          dh.setPlayHandle(f.playHandle);
        else
        {
          hk.setPlayHandle(f.playHandle);
          hks.setPlayHandle(f.playHandle);
        }

        // Setting skip-empty-space type 1 configures this preprocessing instance for background
        // images.
        ipp = new Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80(f.richTextBox1);
        // 2009-10-16
        // for background only
        ipp.setSkipEmptySpaceType(1);

        // cleanUp later receives the detector's red image in getMotionCorrection_3.
        cleanUp = new CleanUpMotionDetection.CleanUpMotionDetection(f.richTextBox1);

        isAType = new Peldador.TransApplet80.IsATypeImage.IsATypeOfImage(f.richTextBox1);

      }
      catch (Exception e1)
      {
        f.h80.appendText(e1.ToString() + "\n");
      }
    }


    /// <summary>
    /// Number of getSignature calls so far; the first NumberOfSignatures frames are taken as
    /// references without matching.
    /// </summary>
    internal int j = 0;
    // 2009-07-08
    internal Bitmap bTemp = null;
    internal Bitmap bTemp1 = null;
    internal Bitmap bTempMotionDetector = null;
    Peldador.TransApplet80.ImageSignature80.ImageSignature80 imageSigature1 = null;
    int lastGoodSignatureIndex = 0;
    /// <summary>
    /// Both the warm-up frame count and the ring size; the ring index wraps modulo this value.
    /// </summary>
    int NumberOfSignatures = 5;
    internal InsidePolygon.InsidePolygon iCrop = new InsidePolygon.InsidePolygon();
    // 2009-09-01
    internal ImageCroppingSixPoints.ImageCroppingSixPoints iCrop6P = new ImageCroppingSixPoints.ImageCroppingSixPoints();

    private int regionCode = 0;

    Bitmap bTmp = null;

    // 2011-02-11
    private MotionDetector.IMotionDetector detector = new MotionDetector.MotionDetector1();

    public bool monitor(int regionCode1)
    {
      regionCode = regionCode1;

      // 2009-07-08
      lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[NumberOfSignatures];

      // With the ring reset and the log cleared, the call blocks inside startTimer6 until
      // timer6_Enabled is set to false.
      f.h80.setText("Multiple Region ...\n");

      bool b = startTimer6(f.captureTimeInterval, f.imageOutputFolder);
      if (!b) return false;
      return true;
    }

    /// <summary>
    /// Fails when the output folder is missing; the interval argument is not checked.
    /// </summary>
    private bool initCheck(int captureTimeInterval, string getVideoToImagesDir)
    {
      if (!Directory.Exists(getVideoToImagesDir))
      {
        f.h80.setText("Please Create folder, " + getVideoToImagesDir + "!\n");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Runs start in a loop on the calling thread, sleeping captureTimeInterval between cycles, so
    /// it returns true only after timer6_Enabled is cleared.
    /// </summary>
    internal bool startTimer6(int captureTimeInterval, string getVideoToImagesDir)
    {
      bool b = initCheck(captureTimeInterval, getVideoToImagesDir);
      if (!b) return false;
      try
      {
        // The interval is set for consistency with the timer, but this loop paces itself with
        // Thread.Sleep.
        f.timer6.Interval = captureTimeInterval;

        // 2009-07-06
        // Fix errors in declarations
        lastGoodSignatureIndex = 0;
        // 2012-05-09
        f.timer6_Enabled = true;
        // An exception from start is caught inside start itself, so the loop continues after a
        // failed cycle.
        while (f.timer6_Enabled)
        {
          start();
          System.Threading.Thread.Sleep(f.captureTimeInterval);
        }
        return true;
      }
      catch (Exception e)
      {
        f.h80.setText(e.ToString() + "\n");
        f.timer6.Enabled = false;
        return false;
      }
    }

    // 2012-05-09
    internal bool startTimer6_old(int captureTimeInterval, string getVideoToImagesDir)
    {

      if (!initCheck(captureTimeInterval, getVideoToImagesDir)) return false;

      try
      {
        // Unlike startTimer6, this returns at once and lets timer6 call start on each tick through
        // timer6_Tick.
        f.timer6.Interval = captureTimeInterval;

        // 2009-07-06
        // Fix errors in declarations
        lastGoodSignatureIndex = 0;

        // 2012-05-09
        f.timer6.Enabled = true;

        return true;

      }
      catch (Exception e)
      {
        f.h80.setText(e.ToString() + "\n");
        f.timer6.Enabled = false;
        return false;
      }
    }

    /// <summary>
    /// Loads the current frame into isAType and treats a result of 76 or more from isBlack(40) as a
    /// frame too dark to use.
    /// </summary>
    private bool isBlackImage()
    {
      // 2009-10-19
      // Detection of Extreme Dark, or Evening and Very Early Morning Images
      isAType.setImage(bTemp1);
      int x = 40;
      int colorValue = isAType.isBlack(x);
      if (colorValue >= 76) return true;
      return false;
    }


    /// <summary>
    /// Expiration codes
    /// </summary>
    /// <returns></returns>
    private bool isExpired()
    {
      // Returns true once the current year reaches a fixed limit, after which start stops before
      // taking a signature.
      if (DateTime.Now.Year >= 2020) return true;
      return false;
    }

    /// <summary>
    /// ImageFinderLite (Bitmap bTemp), April 15, 2009
    /// </summary>
    //2009-07-08
    public void start()
    {
      // Overload without arguments for timer and loop callers; the object argument of the other
      // overload is ignored.
      start(new object());
    }
    public void start(object oNotUsed)
    {
      try
      {
        // One cycle runs in this order: take the frame, skip dark frames, check expiry, make a
        // signature, update motion detection, match against the ring unless still warming up,
        // raise an alarm on no match, then store the new signature.
        f.h80.setText("Step :" + iStep + "\n");

        // Preprocessing here
        // 2010-05-09

        bool b = true;
        if (!b)
        {
          f.h80.appendText("Initialization Error!\n");
          return;
        }

        // Preprocessing here
        b = createImageFile(iStep);

        // A failed capture, a dark frame or expiry returns before iStep, j or the ring change, so
        // skipped frames do not count toward warm-up.
        if (!b)
        {
          f.h80.appendText("Creating Image error!\n");
          return;
        }

        if (isBlackImage())
        {
          f.h80.appendText("2.1 Everning Images skipped!\n");
          return;
        }

        if (isExpired())
        {
          f.h80.appendText("2.2 Test version expired!\n");
          return;
        }

        // Each step grab a picture every k seconds
        b = getSignature();

        // iStep only rises for frames that reach signature extraction.
        iStep++;

        //****** 2011-02-14 Motion Detector ********************

        {
          // 2009-10-16 Other additional verification, such as motion of the image
          bTempMotionDetector = null;
          // The detector works on a clone, so bTemp1, which is the picture box's own image, is
          // left untouched.
          bTempMotionDetector = (Bitmap)(bTemp1.Clone());
          detector.ProcessFrame(ref bTempMotionDetector);
        }

        //********************************************

        if (b)
        {
          // During warm-up the signature fills the next ring slot without matching; with 5 slots,
          // frames 1 to 5 fill indices 0 to 4.
          insertLastGoodSignatureIndex();
          updateLastGoodSignatureIndex();
          return;
        }

        f.h80.appendText("Matching:\n");

        // 2013-05-16
        b = true;
        // Matching always starts at ring index 0, and the motion level used for correction comes
        // from the frame just processed.
        b = videoLiveMatching2(iStep, 0);

        // On no match j is passed as the step, so the alert file name ends with the signature
        // count rather than iStep.
        if (!b)
        {
          soundPostProcessing(j);
        }


        // 2013-05-16

        insertLastGoodSignatureIndex();
        // The new signature overwrites the oldest slot whether or not it matched, so the ring
        // always holds the last 5 processed frames.
        updateLastGoodSignatureIndex();
      }
      catch (Exception e)
      {
        f.h80.appendText(e.ToString());
      }
    }

    internal string getAlertName(int step)
    {
      // Parts are not zero-padded and end with the step value, so names are unique per millisecond
      // and step but do not sort by time as plain text.
      string s =
        DateTime.Now.Year + "_" +
        DateTime.Now.Month + "_" +
        DateTime.Now.Day + "_" +
        DateTime.Now.Hour + "_" +
        DateTime.Now.Minute + "_" +
        DateTime.Now.Second + "_" +
        DateTime.Now.Millisecond + "_" + step;

      string theFile = "Alert_" + s + ".jpg";
      return theFile;
    }

    /// <summary>
    /// Copies an existing image file into alertDir under a fresh alert name, overwriting any file
    /// with that name.
    /// </summary>
    internal bool soundPostProcessing(string thefile, int step)
    {
      // 2013-07-09
      System.Media.SystemSounds.Exclamation.Play();
      System.Media.SystemSounds.Exclamation.Play();

      // The light turns red only when an alarm was already counted, so a single mismatch leaves it
      // unchanged and the second one in a row turns it red.
      if (alarmCount > 0) setPictureBoxBackground(System.Drawing.Color.Red, f.pictureBoxWarningLight);
      alarmCount++;

      // The file copy is done under a lock on this monitor, the same lock the capture methods
      // take.
      lock (this)
      {
        f.h80.appendText("Copy\n\t" + thefile + "\nto\n\t" + f.alertDir + "\\" + this.getAlertName(step) + "\n");
        File.Copy(thefile, f.alertDir + "\\" + this.getAlertName(step), true);
      }
      return true;
    }

    /// <summary>
    /// Saves the picture box's current frame as a JPEG alert in alertDir, locking the box as
    /// createImageFile does while it reads the image.
    /// </summary>
    internal bool soundPostProcessing(int step)
    {
      // 2013-07-09
      System.Media.SystemSounds.Exclamation.Play();
      System.Media.SystemSounds.Exclamation.Play();

      // Same two-step rule as the other overload: alarmCount 0 becomes 1 with no colour change,
      // and 1 becomes 2 with red.
      if (alarmCount > 0) setPictureBoxBackground(System.Drawing.Color.Red, f.pictureBoxWarningLight);
      alarmCount++;

      lock (f.pictureBox1)
      {
        f.pictureBox1.Image.Save(Path.Combine(f.alertDir, this.getAlertName(step)), System.Drawing.Imaging.ImageFormat.Jpeg);
      }

      return true;
    }

    internal bool init(int step)
    {
      // Clears the log on every tenth step, for example steps 0, 10 and 20, and always returns
      // true.
      if (step % 10 == 0)
      {
        f.h80.setText("");
      }
      return true;
    }

    /// <summary>
    /// Computes the frame's signature into imageSigature1 and returns true while still in warm-up,
    /// which also resets the light and both counters.
    /// </summary>
    internal bool getSignature()
    {
      setPicture(bTemp1, f.pictureBoxTest);
      // The signature is kept in a field because videoLiveMatching2 and
      // insertLastGoodSignatureIndex both read it later in the same cycle.
      imageSigature1 = f.script.signatureFilter.getSignature(bTemp1);
      bool b;
      //2011-02-11
      if (j++ < NumberOfSignatures)
      {
        // j is compared before the increment, so calls with j from 0 to 4 are warm-up and the
        // sixth call onward returns false.
        b = true;
      }
      else
      {
        b = false;
      }

      if (b)
      {
        // 2011-04-24
        setPictureBoxBackground(System.Drawing.Color.Transparent, f.pictureBoxWarningLight);
        alarmCount = 0;
        peaceCount = 0;
        return true;
      }

      return b;
    }

    /// <summary>
    /// Captures a frame to file s through hks under two locks, waits briefly for the file, then
    /// loads it; returns null if the capture or the file is missing.
    /// </summary>
    public System.Drawing.Bitmap getHikongSmallImage(int PlayHandle, string s)
    {
      // Short sleeps before and after the capture give the device and the file system time; the
      // file is read only after the second one.
      System.Threading.Thread.Sleep(10);
      lock (this)
      {
        lock (hks)
        {
          hks.setPlayHandle(PlayHandle);
          if (!hks.CaptureSmallPicture(f.YingLiuUserID, f.YingLiuChannelNumber, s))
          {
            f.h80.appendLine("Hikong Small Image handle = " + f.YingLiuUserID + "  " + f.YingLiuChannelNumber + "  " + s);
            return null;
          }
        }
      }
      // Copying into a new Bitmap inside using lets the loaded image be disposed, so the file at s
      // is released and can be deleted by getCurrentString.
      System.Threading.Thread.Sleep(25);
      // 2011-08-11
      // Always read the image from the same hard drive file, is it bottle neck?
      if (File.Exists(s))
        using (Image img = Image.FromFile(s))
          return new Bitmap(img);
      else
      {
        // Switch Watch
        f.h80.appendLine("Create Image fails!");
        return null;
      }
    }

    /// <summary>
    /// Same sequence as getHikongImage's small variant but through hk and CapturePicture, with no
    /// user or channel arguments.
    /// </summary>
    public System.Drawing.Bitmap getHikongImage(int PlayHandle, string s)
    {
      System.Threading.Thread.Sleep(10);
      lock (this)
      {
        lock (hk)
        {
          hk.setPlayHandle(PlayHandle);
          if (!hk.CapturePicture(s))
          {
            f.h80.appendLine("Hikong Large Image handle = " + PlayHandle);
            return null;
          }
        }
      }
      System.Threading.Thread.Sleep(25);
      // 2011-08-11
      // Always read the image from the same hard drive file, is it bottle neck?
      if (File.Exists(s))
        using (Image img = Image.FromFile(s))
          return new Bitmap(img);
      else
      {
        // Switch Watch
        f.h80.appendLine("Create Image fails!");
        return null;
      }
    }


    // 2011-08-24, Six digits case
    public System.Drawing.Bitmap getDahuaImage(int PlayHandle, string s)
    {
      // Same capture, wait and load sequence, using dh and DHCapturePicture.
      System.Threading.Thread.Sleep(10);
      lock (this)
      {
        lock (dh)
        {
          dh.setPlayHandle(PlayHandle);
          if (!dh.DHCapturePicture(s))
          {
            f.h80.appendLine("Dahua Large Image handle = " + PlayHandle);
            return null;
          }
        }
      }
      System.Threading.Thread.Sleep(25);

      // 2011-08-11
      // Always read the image from the same hard drive file, is it bottle neck?
      if (File.Exists(s))
        using (Image img = Image.FromFile(s))
          return new Bitmap(img);
      else
      {
        // Switch Watch
        f.h80.appendLine("Create Image fails!");
        return null;
      }
    }

    /// <summary>
    /// Keeps only digits and dots, so "Room 3.12A" gives "3.12"; it is used as a folder name below
    /// temp.
    /// </summary>
    public string getNewRoomNumber(string s)
    {
      StringBuilder build = new StringBuilder("");
      char[] c = s.ToCharArray();
      for (int a = 0; a < c.Length; a++)
      {
        if (char.IsDigit(c[a]))
          build.Append(c[a]);
        else if (c[a] == '.')
          build.Append(c[a]);
      }

      return build.ToString();
    }

    private string getCurrentString()
    {
      // Each room gets its own temp folder beside the working directory, created on first use.
      string tempDir = Path.Combine(".", "temp", getNewRoomNumber(f.roomNumber)) + Path.DirectorySeparatorChar;

      if (!Directory.Exists(tempDir))
      {
        Directory.CreateDirectory(tempDir);
      }

      string s, a, b, c;
      a = tempDir + "a.jpg";
      b = tempDir + "b.jpg";
      c = tempDir + "c.jpg";

      // iTempImage cycles 0 to 1 to 2 and back to 0, giving a.jpg, b.jpg, c.jpg in turn; any other
      // value restarts at a.jpg.
      if (iTempImage == 0)
      {
        iTempImage = 1;
        s = a;
      }
      else if (iTempImage == 1)
      {
        iTempImage = 2;
        s = b;
      }
      else if (iTempImage == 2)
      {
        iTempImage = 0;
        s = c;
      }
      else
      {
        iTempImage = 0;
        s = a;
      }

      // Deleting the old file first means a later File.Exists check only succeeds if a new capture
      // wrote it.
      if (File.Exists(s))
        File.Delete(s);

      System.Threading.Thread.Sleep(10);

      return s;
    }

    /// <summary>
    /// Rotation position for getCurrentString, shared by every call on this monitor.
    /// </summary>
    int iTempImage = 0;

    //2011-02-24
    internal bool createImageFile(int step)
    {
      // Takes the current frame by reference from pictureBox1 into bTemp1; returns false with a
      // log line when the box holds no image.
      try
      {
        bTemp1 = null;

        string s = getCurrentString();

        lock (f.pictureBox1)
        {
          // The lock matches the one soundPostProcessing takes, so the frame is not read while an
          // alert is being saved from the same box.
          bTemp1 = (Bitmap)f.pictureBox1.Image;
        }

        if (bTemp1 == null)
        {
          f.h80.appendLine(" Null Image!");
          return false;
        }

        string bname = f.imageOutputFolder;
        // step1 and c give a name that cycles over 20 values, for example step 47 gives "7.jpg".
        string step1 = "" + (step % 20);
        string c = step1 + ".jpg";

        // Forces a collection each cycle, which clears previous frame clones and bitmaps between
        // captures.
        GC.Collect();

        return true;
      }
      catch (Exception e)
      {
        f.h80.appendText(e.ToString());
        f.timer6.Enabled = false;
        return false;
      }
    }

    // 2013-07-09
    // From 100 to 52
    private int getMotionCorrection_1(int inputScore)
    {
      // Scores at 92 or above pass unchanged; lower scores lose a share of the motion level that
      // grows as the score drops, for example 89 with motion 40 gives 89 - 40/4 = 79.
      const int pass_score = 92;

      int correctscore = 0;
      if (inputScore >= pass_score) correctscore = inputScore;
      else if (inputScore >= 91) correctscore = inputScore - detector.MotionLevelInThousands / 10;
      else if (inputScore >= 90) correctscore = inputScore - detector.MotionLevelInThousands / 5;
      else if (inputScore >= 89) correctscore = inputScore - detector.MotionLevelInThousands / 4;            
      else if (inputScore >= 88) correctscore = inputScore - detector.MotionLevelInThousands / 3;
      else correctscore = inputScore - detector.MotionLevelInThousands / 2;

      // Large motion levels can push the result below zero, so it is clamped at 0.
      if (correctscore < 0) correctscore = 0;


      return correctscore;
    }

    // From 52% to 50%
    private int getMotionCorrection_1a(int inputScore)
    {
      // Single-step variant: scores below 92 lose a tenth of the motion level, so 80 with motion
      // 30 gives 77.
      int correctscore = 0;

      const int pass_score = 92;

      if (inputScore >= pass_score) correctscore = inputScore;
      else correctscore = inputScore - detector.MotionLevelInThousands / 10;

      if (correctscore < 0) correctscore = 0;

      return correctscore;
    }

    // From 100 to 52 v2
    private int getMotionCorrection_2(int inputScore)
    {

      // Scores of 92 or more and frames with motion above 50 pass unchanged; otherwise the divisor
      // grows as the score drops, for example 90 with motion 22 gives 90 - 2 = 88.
      const int pass_score = 92;

      if (inputScore >= pass_score) return inputScore;
      if (detector.MotionLevelInThousands > 50) return inputScore;

      int correctscore = 0;

      int reduce1 = 0;

      if (inputScore >= 91) reduce1 = detector.MotionLevelInThousands / 10;
      else if (inputScore >= 90) reduce1 = detector.MotionLevelInThousands / 11;
      else if (inputScore >= 89) reduce1 = detector.MotionLevelInThousands / 12;
      else if (inputScore >= 88) reduce1 = detector.MotionLevelInThousands / 13;
      else reduce1 = detector.MotionLevelInThousands / 14;

      correctscore = inputScore - reduce1;


      if (correctscore < 0) correctscore = 0;

      return correctscore;
    }

    // From 100 to 52% v3
    private int getMotionCorrection_3(int inputScore)
    {
      // Scores of 92 or more pass unchanged; lower scores lose up to 1 point for moderate motion
      // and up to 6 points depending on how many white pixels the cleaned motion image holds.
      const int pass_score = 92;

      if (inputScore >= pass_score) return inputScore;


      int reduce1 = 0; int reduce2 = 0; int reduce3 = 0; int white = 0;

      // Only motion levels from 5 to 50 cost a point; both quiet and very busy frames cost none.
      if (detector.MotionLevelInThousands > 50) reduce1 = 0;
      else if (detector.MotionLevelInThousands > 4) reduce1 = 1;
      else reduce1 = 0;

      // 2013-07-09
      cleanUp.red = null;
      // The detector's red motion image is handed to cleanUp and processed before it is measured;
      // if no image comes back, the pixel reduction stays 0.
      cleanUp.red = detector.getRedImage();

      cleanUp.start();

      if (cleanUp.red != null)
      {
        white = cleanUp.CalculateWhitePixels(cleanUp.red);
        // Fewer white pixels give a smaller reduction: 40 or less costs 1, 641 to 1000 costs 6,
        // and more than 1000 costs nothing.
        if (white <= 40) reduce3 = 1;
        else if (white <= 80) reduce3 = 2;
        else if (white <= 160) reduce3 = 3;
        else if (white <= 320) reduce3 = 4;
        else if (white <= 640) reduce3 = 5;
        else if (white <= 1000) reduce3 = 6;
        else reduce3 = 0;
      }

      // A wide spread of motion along either axis cancels the pixel reduction at 40 percent or
      // more and lowers it by one from 30 percent; it is then clamped at 0.
      if (cleanUp.getXPercent() >= 40) reduce3 = 0;
      else if (cleanUp.getXPercent() >= 30) reduce3--;

      if (cleanUp.getYPercent() >= 40) reduce3 = 0;
      else if (cleanUp.getYPercent() >= 30) reduce3--;

      if (reduce3 < 0) reduce3 = 0;

      int correctscore = 0;

      // Example: score 90, motion 10 gives reduce1 = 1; 100 white pixels give 3, an X spread of 35
      // percent lowers that to 2, so the result is 90 - 1 - 2 = 87.
      correctscore = inputScore - reduce1 - reduce3;

      if (correctscore < 0) correctscore = 0;

      return correctscore;
    }

    /// <summary>
    /// Single point that selects which correction videoLiveMatching2 applies.
    /// </summary>
    private int getMotionCorrection(int inputScore)
    {
      return getMotionCorrection_3(inputScore);
    }
    // 2009-07-08
    internal bool videoLiveMatching2(int step, int start)
    {
      // Matches the newest signature against ring slots from start onward; the first slot whose
      // corrected score beats the neural filter threshold counts as a match.
      for (int a = start; a < lastGoodSignature.Length; a++)
      {
        try
        {
          // 2013-07-10
          f.script.imageSignature = imageSigature1;

          f.h80.appendText(a + ". ");

          // Empty slots are skipped; with at least one stored signature a mismatch means every
          // filled slot failed.
          if (lastGoodSignature[a] == null) continue;
          f.script.results_1N = null;

          f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[a]);

          if (f.script.results_1N == null) continue;

          if (f.script.results_1N.getNumberOfMatches() > 0)
          {
            // The motion correction applies only after the detector reports a motion level, so the
            // raw score is used until then.
            int score = int.Parse(f.script.results_1N.getScore(0));

            // 2013-07-09
            if (detector.HasMotionLevel) score = this.getMotionCorrection(score);            

            // The score must exceed the threshold; with the default 84, the corrected 87 from the
            // earlier example matches and 84 does not.
            if (score > f.script.neuralFilter.getThreshold())
            {
              f.h80.appendText(score + "\n");
              f.h80.appendText(f.getResulet() + "\n");

              // Restore stability
              //2011-04-24
              peaceCount++;

              // The light shows green with no pending alarms and yellow with one; with two or more
              // it stays red until alarmCount drops.
              if (alarmCount == 0) setPictureBoxBackground(Color.Green, f.pictureBoxWarningLight);
              if (alarmCount == 1) setPictureBoxBackground(Color.Yellow, f.pictureBoxWarningLight);
              // After six matches in a row one alarm is cleared, so going from red at alarmCount 2
              // back to green takes twelve matches plus one more to repaint.
              if (peaceCount > 5)
              {
                if (alarmCount > 0) alarmCount--;
                peaceCount = 0;
              }
              return true;
            }
            else
            {
              f.h80.appendText("No Match!\n");
            }
          }
          else
          {
            f.h80.appendText("No Match!\n");
          }
        }
        catch (Exception e1)
        {
          // An exception stops the pass and returns false, which start treats as no match and
          // raises an alarm.
          f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + e1.ToString() + "\n");
          return false;
        }
      }
      return false;
    }

    private void updateLastGoodSignatureIndex()
    {
      // Moves to the next slot and wraps, so with 5 slots the index goes 4 to 0 and the oldest
      // signature is replaced next.
      lastGoodSignatureIndex = (lastGoodSignatureIndex + 1) % NumberOfSignatures;
    }
    private void insertLastGoodSignatureIndex()
    {
      f.h80.appendText("Insert " + lastGoodSignatureIndex + "\n");
      // Stores the signature from the current cycle at the current index;
      // updateLastGoodSignatureIndex must follow so the next frame does not overwrite it.
      lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;
    }

    delegate void setPictureDelegate(Bitmap bTmp, PictureBox pictureBox1);
    public void setPicture(Bitmap bTmp, PictureBox pictureBox1)
    {
      // Calls from a worker thread are sent to the box's UI thread with a blocking Invoke, because
      // Windows Forms controls may only be changed on the thread that created them.
      if (pictureBox1.InvokeRequired) // 2011-08-24
      {
        setPictureDelegate setPictureDelegate1 = new setPictureDelegate(setPicture);
        pictureBox1.Invoke(setPictureDelegate1, new object[] { bTmp, pictureBox1 });
      }
      else
      {
        pictureBox1.Image = bTmp;
        pictureBox1.Refresh();
      }
    }

    delegate void setPictureBoxBackgroundDelegate(System.Drawing.Color bTmp, PictureBox pictureBox1);
    public void setPictureBoxBackground(System.Drawing.Color bTmp, PictureBox pictureBox1)
    {
      // Uses the same Invoke pattern as setPicture, so the light colour can be set from the
      // capture loop or a timer thread.
      if (pictureBox1.InvokeRequired) // 2011-08-24
      {
        setPictureBoxBackgroundDelegate setPictureDelegate1 = new setPictureBoxBackgroundDelegate(setPictureBoxBackground);
        pictureBox1.Invoke(setPictureDelegate1, new object[] { bTmp, pictureBox1 });
      }
      else
      {
        pictureBox1.BackColor = bTmp;
        pictureBox1.Refresh();
      }
    }
  }

}
