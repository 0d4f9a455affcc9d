/*
 * Builds a fingerprint of a video by sampling one frame per time step, turning each frame into an
 * integer signature and storing the signatures as rows of a VideoFingerPrint80.
 * VideoFingerprintGenerator80 holds the shared image-processing objects and passes getFingerprint
 * to a chain of layer classes, which share one video reader, file name, interval and fingerprint
 * type. The layer checks the file extension and opens the video through Button_Key, then has
 * MyFingerprint create the fingerprint, fill it frame by frame in start, and optionally transpose
 * it. Progress and errors go to a text display through h80, and each sampled frame is shown in a
 * picture box on the UI thread.
 */
using System;

namespace Peldador.TransApplet80.VideoFingerprintGenerator80 {
  /// <summary>
  /// Base of the layer chain that holds the state every layer and MyFingerprint reads: the owning
  /// generator, the current video reader and the sampling settings.
  /// </summary>
  internal class VideoFingerprintGeneratorLayerData {
    internal VideoFingerprintGenerator80 a;
    internal Peldador.TransApplet80.VideoInput80.VideoInput80 videoKey;
    internal int fingerprintType;
    internal MyFingerprint myFingerprint;

    internal string sFileName;

    internal int normalizedW = 200;

    internal int normalizedH = 200;

    internal VideoFileFormats vfc = new VideoFileFormats();

    internal int timeINtervalInMillisecond = 1000; // Be Good not to change.

    internal VideoFingerprintGeneratorLayerData(VideoFingerprintGenerator80 a1) {
      a = a1;
      videoKey = new Peldador.TransApplet80.VideoInput80.VideoInput80();
      // softwareDir already ends with a directory separator, so this yields a "temp" subfolder of
      // the startup directory, also ending with a separator.
      videoKey.setVideoToImagesDir(a.softwareDir + "temp" + System.IO.Path.DirectorySeparatorChar);
    }

    internal void appendText(string s) {
      a.h80.appendText(s);
    }
  }

  internal class VideoFingerprintGeneratorLayerLow : VideoFingerprintGeneratorLayerData {
    internal VideoFingerprintGeneratorLayerLow(VideoFingerprintGenerator80 a1) : base(a1) {
    }

    /// <summary>
    /// Replaces the video reader with a new instance that keeps start, end, step and images
    /// directory but not the video file, so every caller must call setVideoFile afterwards, as
    /// Button_Key and the periodic reopen in MyFingerprint.start do.
    /// </summary>
    internal void freshVideoKey() {
      float s = videoKey.getSeconds_Start();
      float e = videoKey.getSeconds_End();
      float t = videoKey.getSeconds_Step();
      string d = videoKey.getVideoToImagesDir();
      videoKey = null;
      // The old reader's reference is dropped before collecting so it can be reclaimed before the
      // new reader is created.
      System.GC.Collect();
      videoKey = new Peldador.TransApplet80.VideoInput80.VideoInput80();
      videoKey.setSeconds_Start(s);
      videoKey.setSeconds_End(e);
      videoKey.setSeconds_Step(t);
      videoKey.setVideoToImagesDir(d);
    }

    /// <summary>
    /// Returns true only when the extension is accepted and the newly created reader reports that
    /// the file opened; any exception is written to the display and gives false.
    /// </summary>
    public bool Button_Key(string sFileName) {
      try {
        bool acceptedFile = vfc.checkVideoFormats(sFileName);
        if (!acceptedFile) {
          appendText("Not accepted video file\n");
          return false;
        }
        freshVideoKey();
        videoKey.setVideoFile(sFileName);
        if (!videoKey.getVideoFileStatus()) {
          appendText("Video Selection Fail!\n" + videoKey.getMessage());
          return false;
        }
        appendText(sFileName + "\n");
      }
      catch (System.Exception e) {
        appendText("" + e + "\n");
        return false;
      }
      return true;
    }
  
  }

  public class VideoFileFormats {
    public VideoFileFormats() {
    }

    public bool checkVideoFormats(string sFile) {
      if (isAVIFile(sFile)) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// The match is case-insensitive because of ToUpper: "clip.mov" becomes "CLIP.MOV" and is
    /// accepted. Only the name's ending is checked, never the content. A null name throws here, and
    /// Button_Key turns that into false.
    /// </summary>
    private bool isAVIFile(string sFile) {
      string s = sFile.ToUpper();
      if (s.EndsWith(".AVI") || s.EndsWith(".MPG") || s.EndsWith(".WMA") || s.EndsWith(".MOV") || s.EndsWith(".MPEG") || s.EndsWith(".WMV")) {
        return true;
      }
      return false;
    }
  }

  internal class VideoFingerprintGeneratorLayer : VideoFingerprintGeneratorLayerLow {
    internal VideoFingerprintGeneratorLayer(VideoFingerprintGenerator80 a1) : base(a1) {
    }

    /// <summary>
    /// Each failed step returns null after writing a message. The order matters: the file is opened
    /// first, a fresh fingerprint is created, and then frames are sampled.
    /// </summary>
    public Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80 getFingerprint(string fileName) {
      try {
        if (null == fileName) {
          appendText("Invalid File: " + fileName + " !\n");
          return null;
        }
        bool t = Button_Key(fileName);
        if (!t) {
          appendText("Invalid File: " + fileName + " !\n");
          return null;
        }
        t = myFingerprint.init();
        if (!t) {
          appendText("Initialization Fails!\n");
          return null;
        }
        // Stored before start runs, because start reopens the video by this name every hundred
        // frames.
        sFileName = fileName;
        t = myFingerprint.start(timeINtervalInMillisecond);
        if (!t) {
          appendText("Computation Fail Fails!\n");
          return null;
        }
        // Type 0 keeps one row per frame; type 1 transposes the result so that each signature
        // attribute's values over time are stored together.
        if (fingerprintType == 1) {
          t = myFingerprint.reArranging();
          if (!t) {
            appendText("Computation Fail Fails!\n");
            return null;
          }
        }
        return myFingerprint.myFingerprint;
      }
      catch (System.Exception e) {
        appendText("" + e + "\n");
      }
      return null;
    }
  }

  public class VideoFingerprintGenerator80 : I_VideoFingerprintGenerator {
    public System.Windows.Forms.RichTextBox display;
    internal System.Windows.Forms.PictureBox pictureBox1;
    public Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk;
    public Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp;
    internal Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70;
    internal Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70;
    internal Peldador.TransApplet80.VideoSignatureFilter80.VideoSignatureFilter80 sigGen;
    private VideoFingerprintGeneratorLayer imgSigLayer;
    internal Peldador.TransApplet80.Helper80.Helper80 h80;
    internal string softwareDir = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar;

    public VideoFingerprintGenerator80(System.Windows.Forms.RichTextBox display1, System.Windows.Forms.PictureBox pictureBox11, Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk1, Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp1, Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70_1, Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70_1) {
      display = display1;
      pictureBox1 = pictureBox11;
      imgpk = imgpk1;
      // ImagePacket80.  
      imgpp = imgpp1;
      // ImagePreProcessing80.
      ip70 = ip70_1;
      // ImageProcessing80.
      rd70 = rd70_1;
      // ReductionFilter80.
      sigGen = new Peldador.TransApplet80.VideoSignatureFilter80.VideoSignatureFilter80(display1, (Peldador.TransApplet80.ImagePacket80.ImagePacket80)imgpk, (Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80)imgpp, (Peldador.TransApplet80.ImageProcessing80.ImageProcessing80)ip70_1, (Peldador.TransApplet80.ReductionFilter80.ReductionFilter80)rd70_1);
      // The fingerprint helper is attached after the layer exists, because its constructor reads
      // the display through the layer's owner.
      imgSigLayer = new VideoFingerprintGeneratorLayer(this);
      h80 = new Peldador.TransApplet80.Helper80.Helper80(display);
      imgSigLayer.myFingerprint = new MyFingerprint(imgSigLayer);
    }

    public Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80 getFingerprint(string fileName) {
      return imgSigLayer.getFingerprint(fileName);
    }
    /// <summary>
    /// When called from a worker thread, the method calls itself again on the picture box's UI
    /// thread through the synchronous Invoke, then returns so the image is not set twice.
    /// </summary>
    internal void setPicture(System.Drawing.Bitmap bTmp) {
      if (pictureBox1.InvokeRequired) {
        setPictureDelegate ut = new setPictureDelegate(setPicture);
        object[] arg = new object[] { bTmp };
        pictureBox1.Invoke(ut, arg);
        return;
      }
      pictureBox1.Image = bTmp;
      pictureBox1.Refresh();
    }

    public void setTimeINtervalInMillisecond(int x) {
      imgSigLayer.timeINtervalInMillisecond = x;
    }

    public int getTimeINtervalInMillisecond() {
      return imgSigLayer.timeINtervalInMillisecond;
    }

    public int FingerprintType {
      get {
        return imgSigLayer.fingerprintType;
      }
      set {
        // Values outside 0 and 1 are ignored, and the previous type stays in effect.
        if (value >= 0 && value <= 1) {
          imgSigLayer.fingerprintType = value;
        }
      }
    }

private delegate void setPictureDelegate(System.Drawing.Bitmap bTmp);
  }

  /// <summary>
  /// Runs the per-frame sampling loop and keeps the most recent signature and frames in fields
  /// between its steps.
  /// </summary>
  internal class MyFingerprint {
    private VideoFingerprintGeneratorLayer f;
    internal Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80 myFingerprint;
    private int[] mySig;
    internal Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 ipp80;
    private bool canPrint = false;
    private System.Drawing.Bitmap bTempInitial;
    private System.Drawing.Bitmap bTemp;
    private System.Drawing.Bitmap bLastGoodImage;

    public MyFingerprint(VideoFingerprintGeneratorLayer f1) {
      f = f1;
      ipp80 = new Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80(f.a.display);
    }

    /// <summary>
    /// Always returns true; each call replaces any earlier fingerprint object.
    /// </summary>
    internal bool init() {
      bool error = true;
      myFingerprint = new Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80();
      return error;
    }

    /// <summary>
    /// Calls init again itself, so start does not depend on an earlier init call. An interval of 0
    /// becomes 100 ms.
    /// </summary>
    internal bool start(int steps_in_milisecond) {
      bool error = init();
      if (!error) {
        f.appendText("Creating fingerprint fails!\n");
        return false;
      }
      if (steps_in_milisecond == 0) {
        steps_in_milisecond = 100;
      }
      try {
        if (!f.videoKey.getVideoFileStatus()) {
          f.appendText("Please Select A Key Video Clip!\n");
          return false;
        }
        float start_time = f.videoKey.getSeconds_Start();
        float steps_in_seconds = steps_in_milisecond / 1000F;
        float end_time = f.videoKey.getNumberOfSeconds();
        // Number of rows N. For a 10.5 s video at 1000 ms this is (int)(10.5 / 1.0) + 1 = 11,
        // which matches frames at 0 through 10 s when start is 0. M is the signature length of the
        // filter.
        int length_key = (int)(f.videoKey.getNumberOfSeconds() / steps_in_seconds) + 1;
        f.appendText("N, M: " + length_key + " " + (f.a.sigGen.getSignatureFilterSize()) + "!\n");
        myFingerprint.init(length_key, f.a.sigGen.getSignatureFilterSize());
        int nth = 0;
        int count = 0;
        // The time is a float that accumulates one step per frame, and the end time itself is
        // never sampled.
        for (float nth_time = start_time; nth_time < end_time; nth_time += steps_in_seconds) {
          bTempInitial = null;
          bTemp = null;
          // call_garbage_collector_at_intervals

          System.GC.Collect();
          // The reader is rebuilt and the file reopened when count is 99, 199 and so on, which is
          // before the 100th, 200th and later frames.
          if (count % 100 == 99) {
            // Require repeated initializing
            f.freshVideoKey();
            f.videoKey.setVideoFile(f.sFileName);
          }
          count++;
          f.appendText("Time " + nth_time + " of " + end_time + " seconds,  Step " + nth + "\n");
          if (nth % 10 == 0) {
            // The status line is updated only every tenth step, while the log gets every step.
            f.a.h80.setText("Time " + nth_time + " of " + end_time + " seconds,  Step " + nth + "\n");
          }
          bTempInitial = f.videoKey.getBitmap_Noleak(nth_time);
          // A frame that fails to decode is replaced by the last good frame. Only when no good
          // frame exists yet does the loop stop with false.
          if (null == bTempInitial) {
            f.appendText("Null image in add_Key! \n");
            bTempInitial = bLastGoodImage;
          } else {
            bLastGoodImage = bTempInitial;
          }
          if (null == bTempInitial) {
            f.appendText("Null image in decoding the current image from video stream! \n");
            return false;
          }
          // The downscaled copy is what gets signed, while the full decoded frame is what is
          // displayed.
          bTemp = ipp80.getImageInPixelSize(bTempInitial, f.normalizedW, f.normalizedW);
          f.a.setPicture(bTempInitial);
          error = getSignature(bTemp);
          if (!error) {
            f.appendText("Key Signature Fails!\n");
            return false;
          }
          if (canPrint) {
            for (int count1 = 0; count1 < mySig.Length; count1++) {
              f.appendText("" + mySig[count1] + " ");
            }
            f.appendText("\n");
          }
          // Generate and Save Fingerprint
          error = myFingerprint.addElement(nth, mySig);
          if (!error) {
            f.appendText("Adding Signature Fails!\n");
            return false;
          }
          System.Threading.Thread.Sleep(1);
          nth++;
        }
        // General Data
        string sFileName = f.videoKey.getVideoFile();
        string sFileDir = f.a.h80.getDirectory(sFileName);
        string sShortName = f.a.h80.getFileName(sFileName);
        string sID = f.a.h80.getIDFromFileName(sShortName);
        if (canPrint) {
          f.appendText(sFileDir + "\n" + sID + "\n" + sShortName + "\n");
        }
        myFingerprint.setID(sID);
        myFingerprint.setImagePath(sFileDir);
        myFingerprint.setImageName(sShortName);
        // Stored together so the fingerprint records its length and how rows map to time. The
        // interval is the value after the 0-to-100 substitution.
        myFingerprint.videoLengthInSeconds = end_time;
        myFingerprint.currentIntervalInMilliSeconds = steps_in_milisecond;
      }
      catch (System.Exception e) {
        f.appendText("" + e + "\n");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Transposes the N-by-M row-major signature array into M-by-N. Only the transposed array is
    /// kept.
    /// </summary>
    internal bool reArranging() {
      int[] arranged = new int[myFingerprint.N * myFingerprint.M];
      for (int k = 0; k < arranged.Length; k++) {
        int j = oldeIndexToNewIndex(k, myFingerprint.N, myFingerprint.M);
        arranged[j] = myFingerprint.getSignatureAttributes()[k];
      }
      myFingerprint.setSignature(arranged);
      return true;
    }

    /// <summary>
    /// Maps a row-major index to its transposed position. With N = 3 and M = 4, index 5 is row 1,
    /// column 1, which gives 1 * 3 + 1 = 4, and index 3 is row 0, column 3, which gives 9.
    /// </summary>
    private int oldeIndexToNewIndex(int i, int N, int M) {
      int row = i / M;
      int column = i % M;
      int newindex = column * N + row;
      return newindex;
    }

    /// <summary>
    /// The result goes into the mySig field, where start reads it. A null bitmap, a null signature
    /// or an exception gives false.
    /// </summary>
    public bool getSignature(System.Drawing.Bitmap bTemp) {
      try {
        if (null == bTemp) {
          f.appendText("Invalid Images!\n");
          return false;
        }
        mySig = null;
        mySig = f.a.sigGen.getSignature(bTemp);
        if (null == mySig) {
          return false;
        }
      }
      catch (System.Exception e) {
        f.appendText("" + e + "\n");
        return false;
      }
      return true;
    }
  }

  /// <summary>
  /// The only operation the public generator exposes: it returns the fingerprint for a file, or
  /// null on any failure.
  /// </summary>
  public interface I_VideoFingerprintGenerator {
    Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80 getFingerprint(string fileName);
  }
}
