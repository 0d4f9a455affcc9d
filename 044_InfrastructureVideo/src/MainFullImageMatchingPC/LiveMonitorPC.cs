/*
 * Runs a live monitoring loop that repeatedly takes the frame currently shown in f.pictureBox1,
 * matches it against f.inputKeyImage, and drives an alarm counter that colours
 * f.pictureBoxWarningLight. monitor starts the blocking loop in startTimer6, which calls start and
 * then sleeps, until f.timer6_Enabled becomes false. Each start call copies the frame reference
 * into bTemp1 through createImageFile, drops dark frames in isBlackImage, and runs
 * videoLiveMatching2_2015. A match there plays two exclamation sounds and saves the frame to
 * f.alertDir. The class also keeps direct capture helpers that write a frame to disk and reload
 * it, and an older signature-ring matcher whose scores can be lowered by motion-based correction.
 */
using System;
using System.Text;
using System.Threading;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.InputList80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using CleanUpMotionDetection;
using System.Drawing.Imaging;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.IsATypeImage;
using Peldador.TransApplet80.NeuralFilter80;
using System.Drawing.Drawing2D;
using RegionPoints;
using HiKongImageCapture;
using DorriRia;
using HiKongSmallImageCapture;
using MotionDetector;
namespace MainFullImageMatchingPC
{
    /// <summary>
    /// Every member works through the form object f passed to the constructor, so that object must
    /// expose the pictures, timers, script filters and folders used here.
    /// </summary>
    internal class LiveMonitorPC
    {
        /// <summary>
        /// Static, so every LiveMonitorPC shares this object; the large-image capture helper locks
        /// on it before it changes the play handle and captures.
        /// </summary>
        internal static HiKongImageCapture.HiKongImageCapture hk = new HiKongImageCapture.HiKongImageCapture();
        
        internal static DorriRia.DorriRia dh = new DorriRia.DorriRia();
        
        /// <summary>
        /// Static and shared like hk; the small-image capture helper locks on it before setting the
        /// play handle and capturing.
        /// </summary>
        internal static HiKongSmallImageCapture.HiKongSmallImageCapture hks = new HiKongSmallImageCapture.HiKongSmallImageCapture();

        internal MainSegmentImageMatchingPCLow f;
        /// <summary>
        /// Holds stored signatures for videoLiveMatching2. The constructor sizes it for 20 slots,
        /// and monitor replaces it with NumberOfSignatures (5) empty slots before the loop starts.
        /// </summary>
        private ImageSignature80[] lastGoodSignature;
        private ImagePreProcessing80 ipp;
        private CleanUpMotionDetection.CleanUpMotionDetection cleanUp;
        private IsATypeOfImage isAType;

        /// <summary>
        /// Alarm level used by printColor. videoLiveMatching2_2015 keeps it between 0 and 6, and
        /// getSignature resets it to 0.
        /// </summary>
        private int alarmCount = 0;
        /// <summary>
        /// Consecutive-match counter for videoLiveMatching2; once it passes 5 it lowers alarmCount
        /// by one and is reset.
        /// </summary>
        private int peaceCount = 0;
        /// <summary>
        /// Matcher used by videoLiveMatching2_2015; its small segment is given the script's
        /// signature and neural filters at construction.
        /// </summary>
        ImageFinderSegInterface imageFinderSegInterface;

        /// <summary>
        /// Keeps the form reference and binds the shared capture objects to f.playHandle. It then
        /// builds the preprocessing, clean-up, image-type and matching helpers, each bound to
        /// f.richTextBox1. Any exception is written to f.h80 instead of propagating, which leaves
        /// later fields null.
        /// </summary>
        public LiveMonitorPC(MainSegmentImageMatchingPCLow f1)
        {
            try
            {
                f = f1;
                // Field initializers run before this body, so NumberOfSignatures is already 5 and
                // this allocates 4*5 = 20 slots.
                lastGoodSignature = new ImageSignature80[4*NumberOfSignatures];

                // A value of 2 selects dh; any other value binds both hk and hks to the same play
                // handle.
                if (f.dahua2_hikong1 == 2)
                    dh.setPlayHandle(f.playHandle);
                else
                {
                    hk.setPlayHandle(f.playHandle);
                    hks.setPlayHandle(f.playHandle);
                }
                ipp = new ImagePreProcessing80(f.richTextBox1);
                ipp.setSkipEmptySpaceType(1);
                cleanUp = new CleanUpMotionDetection.CleanUpMotionDetection(f.richTextBox1);

                isAType = new IsATypeOfImage(f.richTextBox1);
                //Match 11 interface
                imageFinderSegInterface = new ImageFinderSegInterface(f.richTextBox1);
                // The matcher reuses the script's filter objects instead of creating its own, so
                // threshold and filter settings come from f.script.
                imageFinderSegInterface.smallSegment.setImageSignatureFilter(f.script.signatureFilter);
                imageFinderSegInterface.smallSegment.setNeuralFilter((NeuralFilter)f.script.neuralFilter);
            }
            catch (System.Exception er)
            {
                f.h80.appendText(er.ToString() + "\n");
            }
        }

        

        /// <summary>
        /// Frame counter shown in the log; start increments it before use, so the first frame is
        /// step 1.
        /// </summary>
        internal int iStep = 0;
        /// <summary>
        /// Counts calls to getSignature and getSignature_2015, and start passes it as the step
        /// number for alert file names.
        /// </summary>
        internal int j = 0;
        internal Bitmap bTemp = null;
       
        
        internal Bitmap bTemp1 = null;
        
        internal Bitmap bTempMotionDetector = null;

        

        internal InsidePolygon.InsidePolygon iCrop = new InsidePolygon.InsidePolygon();
        internal ImageCroppingSixPoints.ImageCroppingSixPoints iCrop6P = new ImageCroppingSixPoints.ImageCroppingSixPoints();
        private Bitmap bTmp = null;
        int regionCode = 0; //zero means small region

        /// <summary>
        /// Supplies MotionLevelInThousands, HasMotionLevel and the red motion image read by the
        /// motion-correction methods.
        /// </summary>
        MotionDetector.IMotionDetector detector = new MotionDetector.MotionDetector1();

        /// <summary>
        /// Sets the region code and a fresh five-slot signature array, then enters startTimer6.
        /// Because that method loops, this returns only after f.timer6_Enabled is cleared (true) or
        /// after an error or a missing output folder (false).
        /// </summary>
        public bool monitor(int regionCode1)
        {
            regionCode = regionCode1;
            lastGoodSignature = new ImageSignature80[NumberOfSignatures];
            f.h80.setText("Multiple Region ...\n");
            // Passes f.captureTimeInterval and f.imageOutputFolder, so both must be set on the
            // form before monitoring begins.
            bool b = startTimer6(f.captureTimeInterval, f.imageOutputFolder);
            if (!b) return false;
            return true;
        }

        /// <summary>
        /// Checks only that the output folder exists; the interval argument is not examined.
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
        private int iTempImage = 0;
        /// <summary>
        /// Blocks the calling thread in a polling loop instead of relying on timer ticks. The
        /// f.timer6.Interval value is stored, but each pause between frames comes from
        /// f.captureTimeInterval. Any exception thrown outside start ends the loop, is reported,
        /// disables f.timer6 and returns false.
        /// </summary>
        internal bool startTimer6(int captureTimeInterval, string getVideoToImagesDir)
        {
            bool b = initCheck(captureTimeInterval, getVideoToImagesDir);
            if (!b) return false;
            try
            {
                f.timer6.Interval = captureTimeInterval;
                lastGoodSignatureIndex = 0;

                
                // The loop runs until some other code sets f.timer6_Enabled to false; start
                // catches its own exceptions, so a failed frame does not end the loop.
                f.timer6_Enabled = true;
                while (f.timer6_Enabled)
                {
                    start();
                    Thread.Sleep(f.captureTimeInterval);
                }
            }
            catch (System.Exception eee)
            {
                f.h80.setText(eee.ToString() + "\n");
                f.timer6.Enabled = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike startTimer6, this does not loop. It checks the folder, sets the interval, resets
        /// the ring index, enables f.timer6 and returns at once.
        /// </summary>
        internal bool startTimer6_old(int captureTimeInterval, string getVideoToImagesDir)
        {
            if (!initCheck(captureTimeInterval, getVideoToImagesDir)) return false;
            try
            {
                f.timer6.Interval = captureTimeInterval;
                lastGoodSignatureIndex = 0;
                f.timer6.Enabled = true;
                
            }
            catch (System.Exception eee)
            {
                f.h80.setText(eee.ToString() + "\n");
                f.timer6.Enabled = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives bTemp1 to the image-type checker and asks for a blackness score with a size factor
        /// of 40. A score of 76 or more counts as black, so start skips the frame.
        /// </summary>
        private bool isBlackImage()
        {
            isAType.setImage(bTemp1);
            int size = 40; //40 percent factor
            int b = isAType.isBlack(size);
            if (b >= 76) return true;
            return false;
        }

        /// <summary>
        /// Compares the current year with a fixed cutoff; once it is reached, start skips matching
        /// for every frame.
        /// </summary>
        private bool isExpired()
        {
            return (System.DateTime.Now.Year >= 2020);
        }
        /// <summary>
        /// Parameterless overload that forwards a dummy object, so the loop can call the handler
        /// without an argument.
        /// </summary>
        public void start()
        {
            start(new object());
        }
        /// <summary>
        /// Processes one frame in a fixed order: capture, black check, cutoff check, match, alert.
        /// Each failed gate logs a message and returns early. Exceptions are logged here, so the
        /// polling loop keeps running.
        /// </summary>
        public void start(object oNotUsed)
        {
            try
            {
                f.h80.setText("Step :" + iStep++ + "\n");

                // Passes the already-incremented iStep, so the first processed frame is step 1.
                bool b = createImageFile(iStep);
                if (!b)
                {

                    f.h80.appendText("Creating Image error!\n");
                    return;
                }

                b = isBlackImage();
                if (b)
                {
                    f.h80.appendText("2.1 Everning Images skipped!\n");
                    return;
                }

                b = isExpired();
                if (b)
                {
                    f.h80.appendText("2.2 Test version expired!\n");
                    return;
                }

                f.h80.appendText("Matching:\n");


                bool isLoggedOn = true;

                // Only videoLiveMatching2_2015 decides the alert; its true result means the score
                // reached the neural filter threshold.
                isLoggedOn = videoLiveMatching2_2015(iStep, 0);
                if (isLoggedOn)
                {
                    // Uses j rather than iStep as the step in the alert file name, so names can
                    // repeat the same step value and are told apart by their time parts.
                    soundPostProcessing(j);
                }
            }
            catch (System.Exception er)
            {
                f.h80.appendText(er.ToString());
            }
        }

        /// <summary>
        /// Builds a name from the separate parts of DateTime.Now plus the step, without zero
        /// padding. For step 7 this gives
        /// Alert_&lt;year&gt;_&lt;month&gt;_&lt;day&gt;_&lt;hour&gt;_&lt;minute&gt;_&lt;second&gt;_&lt;ms&gt;_7.jpg.
        /// Each part is read from its own DateTime.Now call.
        /// </summary>
        internal string getAlertName(int step)
        {
            string k = System.DateTime.Now.Year + "_"
                            + System.DateTime.Now.Month + "_"
                            + System.DateTime.Now.Day + "_"
                            + System.DateTime.Now.Hour + "_"
                            + System.DateTime.Now.Minute + "_"
                            + System.DateTime.Now.Second + "_"
                            + System.DateTime.Now.Millisecond + "_" + step;
            string alert = "Alert_" + k + ".jpg";
            return alert;
        }
        /// <summary>
        /// Plays the exclamation sound twice, then copies an existing file into f.alertDir under a
        /// timestamped alert name, overwriting any file of that name; it locks on this while
        /// copying.
        /// </summary>
        internal bool soundPostProcessing(string thefile, int step)
        {

            System.Media.SystemSounds.Exclamation.Play();

            System.Media.SystemSounds.Exclamation.Play();

            lock (this)
            {
                f.h80.appendText("Copy\n\t" + thefile + "\nto\n\t"
                    + f.alertDir + Path.DirectorySeparatorChar
                            + getAlertName(step) + "\n");
                File.Copy(thefile, f.alertDir + Path.DirectorySeparatorChar
                            + getAlertName(step), true);
            }

            return true;
        }

        /// <summary>
        /// Plays two exclamation sounds and saves the image now shown in f.pictureBox1 as a JPEG in
        /// f.alertDir. It locks on the picture box, the same lock createImageFile uses when it
        /// reads that image.
        /// </summary>
        internal bool soundPostProcessing(int step)
        {

            System.Media.SystemSounds.Exclamation.Play();

            System.Media.SystemSounds.Exclamation.Play();

            lock (f.pictureBox1)
            {
                
                f.pictureBox1.Image.Save(f.alertDir + Path.DirectorySeparatorChar
                            + getAlertName(step), System.Drawing.Imaging.ImageFormat.Jpeg);

            }

            return true;
        }


        /// <summary>
        /// Clears the log on steps divisible by 10 (0, 10, 20 and so on) so it does not keep
        /// growing; it always returns true.
        /// </summary>
        internal bool init(int step)
        {
            if (step % 10 == 0)
            {
                f.h80.setText("");    //clean up error message
            }
            return true;
        }

        /// <summary>
        /// Saves five snapshots of f.pictureBox1 one second apart, named with steps 0 to 4, then
        /// asks f.h80 to open the alert folder. The call blocks for about five seconds.
        /// </summary>
        public bool take5Pictures()
        {
            for (int i = 0; i < 5; i++)
            {
                f.h80.appendLine("" + i);
                lock (f.pictureBox1)
                {

                    f.pictureBox1.Image.Save(f.alertDir + Path.DirectorySeparatorChar
                                + getAlertName(i), System.Drawing.Imaging.ImageFormat.Jpeg);

                }
                Thread.Sleep(1000);
            }
            f.h80.openFile(f.alertDir);
            return true;
        }
        private ImageSignature80 imageSigature1 = null;
        int lastGoodSignatureIndex = 0;
        /// <summary>
        /// Ring size used by monitor, updateLastGoodSignatureIndex and the warm-up check in
        /// getSignature.
        /// </summary>
        int NumberOfSignatures = 5;
        /// <summary>
        /// Shows bTemp1 in the test picture box and computes its signature into imageSigature1. The
        /// first five calls (j from 0 to 4) return true and reset the light to transparent and both
        /// counters to zero; later calls return false. j is incremented either way.
        /// </summary>
        internal bool getSignature()
        {
            setPicture(bTemp1, f.pictureBoxTest);
            imageSigature1 = f.script.signatureFilter.getSignature(bTemp1);

            if (j++ < NumberOfSignatures)
            {
                setPictureBoxBackground(Color.Transparent, f.pictureBoxWarningLight);
                alarmCount = 0;
                peaceCount = 0;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Same warm-up counting as getSignature, but it computes no signature, so imageSigature1
        /// is left unchanged.
        /// </summary>
        internal bool getSignature_2015()
        {
            setPicture(bTemp1, f.pictureBoxTest);

            if (j++ < NumberOfSignatures)
            {
                setPictureBoxBackground(Color.Transparent, f.pictureBoxWarningLight);
                alarmCount = 0;
                peaceCount = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits 10 ms, then locks this and hks, sets the play handle and asks the capture object
        /// to write a small picture to path s with the form's user and channel numbers. After a 25
        /// ms wait it loads the file if it exists. The image is copied into a new Bitmap inside a
        /// using block so the file handle is released and the path can be deleted or overwritten
        /// later. It returns null on capture failure or a missing file.
        /// </summary>
        public Bitmap getHikongSmallImage(int PlayHandle, String s)
        {

            Thread.Sleep(10);

            lock (this)
            {
                lock (hks)
                {
                    hks.setPlayHandle(PlayHandle);
                    bool b = hks.CaptureSmallPicture(f.YingLiuUserID, f.YingLiuChannelNumber, s);
                    if (!b)
                    {
                        f.h80.appendLine("Hikong Small Image handle = " + f.YingLiuUserID + "  "
                                        + f.YingLiuChannelNumber + "  " + s);
                        return null;
                    }
                }
            }
            //
            Thread.Sleep(25);   //wait for the system to write the image to disk
            //
            if (File.Exists(s))
                using (Image img = Image.FromFile(s))
                    return new Bitmap(img);
            else
            {
                f.h80.appendLine("Create Image fails!");
                return null;
            }
        }
        /// <summary>
        /// Same pattern as the small-image helper, using hk.CapturePicture; it locks this first and
        /// then hk, so concurrent callers are serialised on both.
        /// </summary>
        public Bitmap getHikongImage(int PlayHandle, String s)
        {

            Thread.Sleep(10);
            //capture picture
            lock (this)
            {
                lock (hk)
                {
                    hk.setPlayHandle(PlayHandle);
                    bool b = hk.CapturePicture(s);
                    if (!b)
                    {
                        f.h80.appendLine("Hikong Large Image handle = " + PlayHandle);
                        return null;
                    }
                }
            }
            //
            Thread.Sleep(25);   //wait for the system to write the image to disk
            //
            if (File.Exists(s))
                using (Image img = Image.FromFile(s))
                    return new Bitmap(img);
            else
            {
                f.h80.appendLine("Create Image fails!");
                return null;
            }
        }

        /// <summary>
        /// Same capture, wait, reload pattern through dh.DHCapturePicture; it returns null when
        /// that call fails or when the file is not present after the wait.
        /// </summary>
        public Bitmap getDahuaImage(int PlayHandle, String s)
        {

            Thread.Sleep(10);
            //capture picture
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
            //
            Thread.Sleep(25);   //wait for the system to write the image to disk
            //
            if (File.Exists(s))
                using (Image img = Image.FromFile(s))
                    return new Bitmap(img);
            f.h80.appendLine("Create Image fails!");
            return null;
        }

        /// <summary>
        /// Keeps only digits and dots from the input, in order; for example "Room 12.5A" becomes
        /// "12.5" and a string with neither gives an empty result.
        /// </summary>
        public string getNewRoomNumber(String s)
        {
            StringBuilder sb = new StringBuilder();
            char[] ca = s.ToCharArray();
            for (int i = 0; i < ca.Length; i++)
            {
                if (Char.IsDigit(ca[i]))
                    sb.Append(ca[i]);
                else if (ca[i] == '.')
                    sb.Append(ca[i]);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns a file path under ./temp/&lt;filtered room number&gt;/ and creates that folder
        /// when needed. iTempImage rotates 0, 1, 2 to give a.jpg, b.jpg, c.jpg and then back to
        /// a.jpg. The chosen file is deleted first, with a 10 ms pause afterwards.
        /// </summary>
        private string getCurrentString()
        {
            String newRoom = getNewRoomNumber(f.roomNumber);

            String dir = Path.Combine(".", "temp", newRoom) + Path.DirectorySeparatorChar;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            String aFile = dir + "a.jpg";
            String bFile = dir + "b.jpg";
            String cFile = dir + "c.jpg";
            if (iTempImage == 0)
            {
                iTempImage = 1;
                if (File.Exists(aFile)) File.Delete(aFile);
                Thread.Sleep(10);
                return aFile;
            }
            else if (iTempImage == 1)
            {
                iTempImage = 2;
                if (File.Exists(bFile)) File.Delete(bFile);
                Thread.Sleep(10);
                return bFile;
            }
            else if (iTempImage == 2)
            {
                iTempImage = 0;
                if (File.Exists(cFile)) File.Delete(cFile);
                Thread.Sleep(10);
                return cFile;
            }
            else
            {
                // Any unexpected iTempImage value restarts the rotation at a.jpg.
                iTempImage = 0;
                if (File.Exists(aFile)) File.Delete(aFile);
                Thread.Sleep(10);
                return aFile;
            }
        }
        /// <summary>
        /// Takes the frame reference from f.pictureBox1 under the same lock the alert savers use,
        /// so bTemp1 shares the displayed Bitmap and is not a copy. On an exception it reports the
        /// error, sets f.timer6.Enabled to false and returns false, so start skips the frame.
        /// </summary>
        internal bool createImageFile(int step)
        {
            try
            {
                // Cleared first so a failure later in the method cannot leave the previous frame
                // in place for the checks that follow.
                bTemp1 = null; // null means the capture command fails for some reason

                String strTemp = getCurrentString();

                lock (f.pictureBox1)
                {

                    bTemp1 = (Bitmap)f.pictureBox1.Image;

                }
                
                if (bTemp1== null)
                {
                    f.h80.appendLine(" Null Image!");
                    return false;
                }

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

        /// <summary>
        /// Lowers scores below 92 by a share of the motion level that grows as the score drops,
        /// using integer division. For example, a score of 90 with a level of 30 gives 90 - 30/5 =
        /// 84; results below zero are clamped to 0.
        /// </summary>
        private int getMotionCorrection_1(int inputScore)
        {
            int outputScore = 0;

            if (inputScore >= 92)
            {
                outputScore = inputScore;
            }
            else if (inputScore >= 91)
            {
                outputScore = inputScore - detector.MotionLevelInThousands / 10;
            }
            else if (inputScore >= 90)
            {
                outputScore = inputScore - detector.MotionLevelInThousands / 5;
            }
            else if (inputScore >= 89)
            {
                outputScore = inputScore - detector.MotionLevelInThousands / 4;
            }
            else if (inputScore >= 88)
            {
                outputScore = inputScore - detector.MotionLevelInThousands / 3;
            }
            else
            {
                outputScore = inputScore - detector.MotionLevelInThousands / 2;
            }
            //
            if (outputScore < 0) outputScore = 0;
            return outputScore;
        }

        /// <summary>
        /// One-tier version: scores of 92 or more pass unchanged; others lose
        /// MotionLevelInThousands/10, clamped at 0.
        /// </summary>
        private int getMotionCorrection_1a(int inputScore)
        {
            int outputScore = 0;

            if (inputScore >= 92)
            {
                outputScore = inputScore;
            }
            else 
            {
                outputScore = inputScore - detector.MotionLevelInThousands / 10;
            }
            //
            if (outputScore < 0) outputScore = 0;
            return outputScore;
        }

        /// <summary>
        /// Leaves the score unchanged when it is 92 or more, or when the motion level is above 50.
        /// Otherwise it subtracts the level divided by 10 to 14, with larger divisors for lower
        /// scores. For example, a score of 89 with a level of 48 loses 48/12 = 4, giving 85.
        /// </summary>
        private int getMotionCorrection_2(int inputScore)
        {
            if (inputScore >= 92)
            {
                //good person picture, do not need motion correction
                return inputScore;
            }

            if (detector.MotionLevelInThousands > 50)
                return inputScore;

            //check motion level !
            int outputScore = 0;
            int denominator = 0;
            //
            if (inputScore >= 91)
            {
                denominator = detector.MotionLevelInThousands / 10;
            }
            else if (inputScore >= 90)
            {
                denominator = detector.MotionLevelInThousands / 11;
            }
            else if (inputScore >= 89)
            {
                denominator = detector.MotionLevelInThousands / 12;
            }
            else if (inputScore >= 88)
            {
                denominator = detector.MotionLevelInThousands / 13;
            }
            else
            {
                denominator = detector.MotionLevelInThousands / 14;
            }
            //
            outputScore = inputScore - denominator;
            if (outputScore < 0) outputScore = 0;
            //
            return outputScore;
        }

        /// <summary>
        /// Subtracts two small penalties from scores below 92. One is a motion factor of 1 when the
        /// level is in 5..50 and 0 otherwise. The other is a red penalty from the cleaned motion
        /// image. For example, a score of 88 with a level of 10 (factor 1) and 100 white pixels
        /// (red 3), where X is 35% (red minus 1 gives 2) and Y is 10%, gives 88 - 1 - 2 = 85.
        /// </summary>
        private int getMotionCorrection_3(int inputScore)
        {
            if (inputScore >= 92)
            {
                //good person picture, do not need motion correction
                return inputScore;
            }

            //check motion level !
            int outputScore = 0;

            int factor = 0;
            if (detector.MotionLevelInThousands > 50)
                factor = 0;
            else if (detector.MotionLevelInThousands > 4)
                factor = 1;
            else
                factor = 0;

            int red = 0;

            //now, look at red image
            cleanUp.red = null;
            // The detector's red image is handed to cleanUp and processed by start before white
            // pixels and the X/Y percentages are read.
            cleanUp.red = detector.getRedImage();
            cleanUp.start();
            int num = 0;
            if (cleanUp.red != null)
            {
                num = cleanUp.CalculateWhitePixels(cleanUp.red);
                // More white pixels give a larger penalty in doubling bands: up to 40 gives 1, up
                // to 80 gives 2, and so on up to 1000 gives 6. Above 1000 the penalty is 0.
                if (num <= 40)
                    red = 1;
                else if (num <= 80)
                    red = 2;
                else if (num <= 160)
                    red = 3;
                else if (num <= 320)
                    red = 4;
                else if (num <= 640)
                    red = 5;
                else if (num <= 1000)
                    red = 6;
                else red = 0;
            }
            //now, consider the position of those red regions
            if (cleanUp.getXPercent() >= 40)
                red = 0;      //it has motion 
            else if (cleanUp.getXPercent() >= 30)
                red--;
            // Y uses the same rule as X: 40% or more cancels the penalty and 30% or more lowers it
            // by one. The X and Y reductions add up.
            if (cleanUp.getYPercent() >= 40)
                red = 0;
            else if (cleanUp.getYPercent() >= 30)
                red--;
            // Needed because the two one-step reductions can push a penalty of 0 or 1 below zero,
            // which would otherwise raise the score.
            if (red < 0) red = 0;
            //

            outputScore = inputScore - factor - red;
            if (outputScore < 0) outputScore = 0;
            //
            return outputScore;
        }

        /// <summary>
        /// The single switch point for motion correction; only videoLiveMatching2 calls it, and
        /// only when detector.HasMotionLevel is true.
        /// </summary>
        private int getMotionCorrection(int inputScore)
        {
            return getMotionCorrection_3(inputScore);
        }



        /// <summary>
        /// Compares imageSigature1 with each stored signature from index start onward and returns
        /// true at the first score strictly above the neural filter threshold. Each match adds to
        /// peaceCount, and every sixth one lowers alarmCount by one. It returns false when nothing
        /// matches or matching throws.
        /// </summary>
        internal bool videoLiveMatching2(int step, int start)
        {
            try
            {
                for (int i = start;
                        i < lastGoodSignature.Length; i += 1)
                {
                    bool hasAlert = false;
                    

                    f.script.imageSignature = imageSigature1;
                    f.h80.appendText(i + ". ");
                    //
                    if (lastGoodSignature[i] == null) hasAlert = false;
                    //
                    //Results_1N
                    else f.script.results_1N = null;
                    f.script.results_1N = f.script.neuralFilter.findMatch11(
                            imageSigature1, lastGoodSignature[i]);
                    //
                    if (this.f.script.results_1N == null)
                    {
                        hasAlert = false;
                    }
                    else if (this.f.script.results_1N.getNumberOfMatches() > 0)
                    {
                        // The top result's score is stored as a string and parsed here; a
                        // non-numeric score throws and is reported by the catch below as a
                        // matching failure.
                        int score = int.Parse(
                                        this.f.script.results_1N.getScore(0));
                        
                        // Correction runs before the threshold test, so it can only turn a match
                        // into a miss; none of the correction methods returns more than its input.
                        if (detector.HasMotionLevel)
                            score = getMotionCorrection(score);
                        if (score
                            > this.f.script.neuralFilter.getThreshold())
                        {

                            this.f.h80.appendText(score + "\n");
                            this.f.h80.appendText(this.f.getResulet() + "\n");
                            peaceCount++;
                            if (alarmCount == 0)
                                setPictureBoxBackground(Color.Green
                                                , f.pictureBoxWarningLight);
                            if (alarmCount == 1)
                                setPictureBoxBackground(Color.Yellow
                                                , f.pictureBoxWarningLight); 
                            if (peaceCount > 5)
                            {
                                if (alarmCount > 0) alarmCount--;
                                peaceCount = 0;
                            }

                            return true;
                        }
                        else
                            this.f.h80.appendText("No Match!\n");
                    }
                    else this.f.h80.appendText("No Match!\n");
                }
                
            }
            catch (Exception e)
            {
                f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            //
            return false;
        }


        /// <summary>
        /// Matches the key image against the current frame through imageFinderSegInterface and
        /// updates alarmCount. A top score at or above the threshold raises it, up to 6. A missing
        /// result, an empty result or a lower score lowers it, down to 0. printColor runs on every
        /// path except an exception.
        /// </summary>
        internal bool videoLiveMatching2_2015(int step, int start)
        {
            try
            {
                bool hasAlert;
                hasAlert = false;
                
                // The name, path and ID arguments are fixed literals, and f.pictureBox1 is passed
                // along with the two images.
                f.script.results_1N
                    = imageFinderSegInterface.match11(f.inputKeyImage,
                            bTemp1,
                            "name", "Path", "ID" ,
                            f.pictureBox1);

                
                if (this.f.script.results_1N == null)
                {
                    if (alarmCount > 0) alarmCount--;
                    f.h80.appendText("No  Match!  " + alarmCount + "\n");
                    printColor();
                    return false;
                }
                else if (this.f.script.results_1N.getNumberOfMatches() > 0)
                {
                    int score = int.Parse(
                                    this.f.script.results_1N.getScore(0));

                    
                    this.f.h80.appendText(score + " >= " 
                            + this.f.script.neuralFilter.getThreshold()
                            + "    " + alarmCount + "\n");
                    
                    if (score
                        >= this.f.script.neuralFilter.getThreshold())
                    {
                        // Stops at 6, since only values up to 5 are incremented. For example, 5
                        // goes to 6, and a later match leaves it at 6, so two misses are needed
                        // before the light can leave red.
                        if (alarmCount <= 5)
                            alarmCount++;
                        printColor();
                        return true;
                    }
                    else
                    {
                        // Each miss lowers the level by one. From 6, three misses give 3 and turn
                        // the light from red to yellow.
                        if (alarmCount > 0) alarmCount--;
                        f.h80.appendText("No Match!!  " + alarmCount + "\n");
                        printColor();
                        return false;
                    }
                }
                else
                {
                    if (alarmCount > 0) alarmCount--;
                    f.h80.appendText("No Match!!!  " + alarmCount + "\n");
                    printColor();
                    return false;

                }
                
            }
            catch (Exception e)
            {
                f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            
        }

        /// <summary>
        /// Maps the alarm level to the warning light: 0 is green, 1 to 3 are yellow and more than 3
        /// is red. A negative value matches no branch and leaves the colour as it is.
        /// </summary>
        private void printColor()
        {
            if (alarmCount == 0)
                setPictureBoxBackground(Color.Green
                                , f.pictureBoxWarningLight);
            if (alarmCount == 1)
                setPictureBoxBackground(Color.Yellow
                                , f.pictureBoxWarningLight);
            if (alarmCount == 2)
                setPictureBoxBackground(Color.Yellow
                                , f.pictureBoxWarningLight);
            if (alarmCount == 3)
                setPictureBoxBackground(Color.Yellow
                                , f.pictureBoxWarningLight);
            if (alarmCount > 3)
                setPictureBoxBackground(Color.Red
                                , f.pictureBoxWarningLight);
        }

        /// <summary>
        /// Advances the ring position with wrap-around; with five slots, 4 becomes 0.
        /// </summary>
        private void updateLastGoodSignatureIndex()
        {
            lastGoodSignatureIndex = (lastGoodSignatureIndex + 1) % NumberOfSignatures;
        }

        /// <summary>
        /// Stores imageSigature1 at the current ring position without advancing it, so
        /// updateLastGoodSignatureIndex must be called between inserts to avoid overwriting the
        /// same slot.
        /// </summary>
        private void insertLastGoodSignatureIndex()
        {
            f.h80.appendText("Insert " + lastGoodSignatureIndex + "\n");
            lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;
        }


        /// <summary>
        /// various ways for GUI concerns
        /// </summary>
        /// <param name="bTmp"></param>
        /// <param name="pictureBox1"></param>
        private delegate void setPictureDelegate(Bitmap bTmp, PictureBox pictureBox1);
        /// <summary>
        /// Marshals the call onto the control's thread with a synchronous Invoke when needed,
        /// because WinForms controls may only be changed from the thread that created them. It then
        /// assigns the image and forces a repaint.
        /// </summary>
        public void setPicture(Bitmap bTmp, PictureBox pictureBox1)
        {
            if (pictureBox1.InvokeRequired)
            {

                setPictureDelegate d = new setPictureDelegate(setPicture);
                pictureBox1.Invoke(d, new object[] { bTmp, pictureBox1 });
            }
            else
            {
                pictureBox1.Image = bTmp;
                pictureBox1.Refresh();
            }
        }

        private delegate void setPictureBoxBackgroundDelegate(Color bTmp, PictureBox pictureBox1);
        /// <summary>
        /// Same thread marshalling as setPicture, applied to the background colour that printColor
        /// and the warm-up checks use as the warning light.
        /// </summary>
        public void setPictureBoxBackground(Color bTmp, PictureBox pictureBox1)
        {
            if (pictureBox1.InvokeRequired)
            {

                setPictureBoxBackgroundDelegate d = new setPictureBoxBackgroundDelegate(setPictureBoxBackground);
                pictureBox1.Invoke(d, new object[] { bTmp, pictureBox1 });
            }
            else
            {
                pictureBox1.BackColor = bTmp;
                pictureBox1.Refresh();
            }
        }
    }

}
