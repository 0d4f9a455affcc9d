/*
 * Repeatedly grabs a frame from a live video handle, crops it to up to four six-point regions,
 * trims empty space, and compares its image signature with the signatures of recent frames,
 * raising an alert when none of them match. startTimer6 loops on f.timer6_Enabled and calls start
 * once per step, and start runs init, createImageFile, getSignature and, after a warm-up,
 * videoLiveMatching2 in that order. The frame travels through the bTemp1 field and its signature
 * through imageSigature1 into the lastGoodSignature ring buffer, whose write slot is
 * lastGoodSignatureIndex. On a mismatch, start passes the path saved in f.getImage.sAbsPath to
 * soundPostProcessing, which copies that file into f.alertDir.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Peldador.TransApplet80.ImagePreProcessing80;
using HiKongImageCapture;
using DorriRia;
using HiKongSmallImageCapture;
using InsidePolygon;
using ImageCroppingSixPoints;
using System.IO;
using System.Drawing;

using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80;
using Peldador.TransApplet80.TransAppletParameters;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.Results_1N80;

namespace MainRegionImageMatching
{
    internal class LiveMonitor_Multipleregion_4in1
    {
        
        internal MainRegionImageMatchingLow f;

        /// <summary>
        /// Ring buffer of recent frame signatures. Each completed step overwrites the slot at
        /// lastGoodSignatureIndex, so after the warm-up it holds the signatures of the last
        /// NumberOfSignatures frames, and every new frame is compared against all of them.
        /// </summary>
        ImageSignature80[] lastGoodSignature;
        
        ImagePreProcessing80 ipp;

        /// <summary>
        /// Step counter that start advances only after a frame has been captured and signed, so a
        /// failed capture repeats the same step number.
        /// </summary>
        internal int i = 0;
        /// <summary>
        /// Warm-up counter, read and advanced only in getSignature. While its old value is below
        /// NumberOfSignatures, a frame is accepted without matching.
        /// </summary>
        internal int j = 0;
        HiKongImageCapture.HiKongImageCapture hk = new HiKongImageCapture.HiKongImageCapture();
        DorriRia.DorriRia dh = new DorriRia.DorriRia();
        HiKongSmallImageCapture.HiKongSmallImageCapture hks = new HiKongSmallImageCapture.HiKongSmallImageCapture();

        internal Bitmap bTemp = null;
        internal Bitmap bTemp1 = null;
        /// <summary>
        /// Signature of the current frame. getSignature writes it, and start stores it in the ring
        /// buffer after every completed step.
        /// </summary>
        private ImageSignature80 imageSigature1 = null;
        private ImageSignature80 imageSigature2 = null;
        private ImageSignature80 imageSigature3 = null;
        private ImageSignature80 imageSigature4 = null;
        /// <summary>
        /// Next ring-buffer slot to overwrite. The modulus in updateLastGoodSignatureIndex keeps it
        /// in the range 0 to NumberOfSignatures-1.
        /// </summary>
        private int lastGoodSignatureIndex = 0;
        /// <summary>
        /// Sets both the length of the ring buffer built by monitor and the length of the warm-up
        /// in getSignature.
        /// </summary>
        private int NumberOfSignatures = 5;

        internal InsidePolygon.InsidePolygon iCrop = new InsidePolygon.InsidePolygon();
        internal ImageCroppingSixPoints.ImageCroppingSixPoints iCrop6P = new ImageCroppingSixPoints.ImageCroppingSixPoints();
        /// <summary>
        /// Cropped frame before empty-space trimming. It is the uncropped frame itself when
        /// AreaNumber is outside 1 to 4.
        /// </summary>
        private System.Drawing.Bitmap bTmp = null;

        /// <summary>
        /// Both monitor methods store this value, but only monitor_old reads it, to size the
        /// buffer.
        /// </summary>
        private int regionCode = 0;


        /// <summary>
        /// Stores the caller and passes f.playHandle to dh when f.dahua2_hikong1 is 2, or to hk and
        /// hks for any other value. It then builds the preprocessor with empty-space skipping set
        /// to type 1. Any exception is logged, and the fields after the failing step are left
        /// unset.
        /// </summary>
        public LiveMonitor_Multipleregion_4in1(MainRegionImageMatchingLow f1)
        {
            try
            {
                f = f1;

                // Sized for four regions here; monitor replaces this array before the first step.
                lastGoodSignature = new ImageSignature80[4 * NumberOfSignatures];

                if (f.dahua2_hikong1 == 2)
                    dh.setPlayHandle(f.playHandle);
                else
                {

                    hk.setPlayHandle(f.playHandle);

                    hks.setPlayHandle(f.playHandle);
                }


                ipp = new ImagePreProcessing80(f.richTextBox1);
                ipp.setSkipEmptySpaceType(1);

            }
            catch (Exception e1)
            {
                f.h80.appendText(e1.ToString() + "\n");
            }

        }

        /// <summary>
        /// Resets the buffer and starts the capture loop. The method returns false when the output
        /// folder is missing or setup throws.
        /// </summary>
        public bool monitor(int regionCode1)
        {

            regionCode = regionCode1;

            // The new array's length equals NumberOfSignatures, the same modulus
            // updateLastGoodSignatureIndex uses, so every slot is reachable. Every slot starts as
            // null.
            lastGoodSignature = new ImageSignature80[NumberOfSignatures];

            f.h80.setText("Multiple Region ...\n");
            
            // Does not return until the loop in startTimer6 ends, so the caller waits for the
            // whole monitoring run.
            bool r = startTimer6(f.captureTimeInterval, f.imageOutputFolder);

            if (r == false) return false;
            return true;
        }

        /// <summary>
        /// Sizes the buffer by region code: 8, 9 and 10 give two, three and four times
        /// NumberOfSignatures slots (10, 15 and 20 with the default 5), and any other code gives
        /// one times. It then only enables f.timer6 through startTimer6_old and does not run any
        /// step itself.
        /// </summary>
        public bool monitor_old(int regionCode1)
        {


            regionCode = regionCode1;


            #region Image Signatures

            if (regionCode == 8)
            {
                lastGoodSignature = new ImageSignature80[2 * NumberOfSignatures];

       
            }
            else if (regionCode == 9)
            {
                lastGoodSignature = new ImageSignature80[3 * NumberOfSignatures];


            }
            else if (regionCode == 10)
            {
                lastGoodSignature = new ImageSignature80[4 * NumberOfSignatures];

            }
            else
            {
                lastGoodSignature = new ImageSignature80[NumberOfSignatures];
              
            }

            #endregion

            f.h80.setText("Multiple Region ...\n");

            bool r;
            r = startTimer6_old(f.captureTimeInterval, f.imageOutputFolder);

            if (r == false) return false;
            return true;

        }

  
        /// <summary>
        /// Fails with a message when the output folder is missing; the folder is never created
        /// here.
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

        internal bool startTimer6(int captureTimeInterval, string getVideoToImagesDir)
        {


            if (initCheck(captureTimeInterval, getVideoToImagesDir) == false)
                return false;

            try
            {

                f.timer6.Interval = captureTimeInterval;
                // Ring-buffer writes begin again at slot 0.
                lastGoodSignatureIndex = 0;
                f.timer6_Enabled = true;

                // Each pass sleeps captureTimeInterval milliseconds and then runs one step. The
                // loop ends only when f.timer6_Enabled becomes false. start catches its own
                // exceptions, so a failing step does not stop the loop.
                while (f.timer6_Enabled)
                {
                    System.Threading.Thread.Sleep(f.captureTimeInterval);
                    start();
                }
                
                return true;
            }
            catch (Exception e)
            {
                // Reached only by errors outside start. It disables f.timer6 and reports failure
                // to monitor.
                f.h80.setText(e.ToString() + "\n");
                f.timer6.Enabled = false;
                return false;
            }


        }


        /// <summary>
        /// Checks the folder, sets the interval, resets the write slot and enables f.timer6, then
        /// returns at once.
        /// </summary>
        internal bool startTimer6_old(int captureTimeInterval, string getVideoToImagesDir)
        {


            if (initCheck(captureTimeInterval, getVideoToImagesDir) == false)
                return false;


            try
            {

                f.timer6.Interval = captureTimeInterval;
                lastGoodSignatureIndex = 0;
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
        /// Parameterless form, called by the loop in startTimer6.
        /// </summary>
        public void start()
        {
            start(new object());
        }




        /// <summary>
        /// Runs one monitoring step; the argument is ignored. Any exit after a failed init or
        /// capture skips insertion, so the ring buffer only receives signatures of frames that were
        /// captured, trimmed and saved.
        /// </summary>
        public void start(object oNotUsed)
        {

            try
            {

                f.h80.setText("Step :" + i + "\n");

                bool r0 = init(i);
                if (r0 == false)
                {
                    f.h80.appendText("Initialization Error!\n");
                    return;
                }


                r0 = createImageFile(i);

                if (r0 == false)
                {
                    f.h80.appendText("Creating Image error!\n");
                    return;
                }

              

                // During the warm-up this returns true, and the frame goes straight into the
                // buffer without matching.
                bool r1 = getSignature(i);

                i++;
                if (r1 == true)
                {


                    //do replacement
                    insertLastGoodSignatureIndex();
                    updateLastGoodSignatureIndex();

                    return;
                }

                f.h80.appendText("Matching:\n");
                bool r2 = true;
                // Scans the whole buffer from slot 0. A false result means no stored signature
                // scored above the cutoff, or matching threw.
                r2 = videoLiveMatching2(i, 0);

                if (r2 == false)
                {
                    // The alert uses the file createImageFile saved for this step.
                    soundPostProcessing(f.getImage.sAbsPath);
                }

                //do replacement
                insertLastGoodSignatureIndex();
                // The signature is stored even after a mismatch, so if the following frames
                // resemble this one, they match it and do not alert again.
                updateLastGoodSignatureIndex();
            }
            catch (Exception e)
            {
                f.h80.appendText(e.ToString());
            }
        }



        /// <summary>
        /// Builds a name such as Alert_Y_M_D_h_m_s_cc.jpg from the current time, without zero
        /// padding: 9:05 gives "9_5". Millisecond / 10 keeps hundredths, so 437 ms becomes 43.
        /// </summary>
        internal string getAlertName()
        {

            string startTimeString1, startTimeString2;

            startTimeString1 = "" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_"
                + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Millisecond / 10;

            startTimeString2 = "Alert_" + startTimeString1 + ".jpg";
    
          
            return startTimeString2;


        }

        

        /// <summary>
        /// Plays the system exclamation sound twice, turns the warning light red and copies the
        /// frame into f.alertDir under a timestamped name. File.Copy overwrites a file with the
        /// same name. f.alertDir is joined by plain concatenation, so it needs its trailing
        /// separator. The method always returns true when it does not throw.
        /// </summary>
        internal bool soundPostProcessing(string thefile)
        {
            System.Media.SystemSounds.Exclamation.Play();
            System.Media.SystemSounds.Exclamation.Play();

            setPictureBoxBackground(Color.Red, f.pictureBoxWarningLight);

            string alertName = getAlertName();
            File.Copy(thefile, f.alertDir + alertName, true);
            f.h80.appendText("Copy\n\t" + thefile + "\nto\n\t" + f.alertDir + alertName + "\n");
            

            return true;

        }

        internal bool init(int step)
        {

            // Clears the log on steps 0, 10, 20 and so on, which keeps it short; the method always
            // returns true.
            if (step % 10 == 0)
            {
                f.h80.setText("");
            }

            return true;


        }

        /// <summary>
        /// Shows the frame, computes its signature into imageSigature1, and returns true only
        /// during the warm-up. After that it always returns false, which leaves the decision to
        /// videoLiveMatching2.
        /// </summary>
        internal bool getSignature(int step)
        {
            setPicture(bTemp1, f.pictureBoxTest);

            imageSigature1 = f.script.signatureFilter.getSignature(bTemp1);

            bool componentEqual;
            

            // The comparison uses j's old value: with NumberOfSignatures at 5, the calls made with
            // j at 0 through 4 return true, and the sixth and later calls return false.
            if (j++ < NumberOfSignatures)
                componentEqual = true;
            else
                componentEqual = false;


            if (componentEqual == true)
            {
                // Clears a red light left by an earlier alert.
                setPictureBoxBackground(Color.Transparent, f.pictureBoxWarningLight);
                return true;
            }


            return componentEqual;


        }



        /// <summary>
        /// Captures through hks into file s using f.YingLiuUserID and f.YingLiuChannelNumber, then
        /// loads the file back. It returns null when the capture reports failure or the file is
        /// absent after the pause.
        /// </summary>
        public Bitmap getHikongSmallImage(int PlayHandle, string s)
        {
            hks.setPlayHandle(PlayHandle);

            bool r0 = hks.CaptureSmallPicture(f.YingLiuUserID, f.YingLiuChannelNumber, s);
            if (r0 == false) return null;

            System.Threading.Thread.Sleep(25);
            // Copying into a new Bitmap lets the using block dispose the file-backed Image, which
            // releases the lock on the file, so the same temp path can be written again two steps
            // later.
            if (File.Exists(s))
                using (Image img = Image.FromFile(s))
                    return new Bitmap(img);

            f.h80.appendLine("Create Image fails!");
            return null;


        }

        /// <summary>
        /// Same flow as getHikongSmallImage, but through hk.CapturePicture with the path only.
        /// </summary>
        public Bitmap getHikongImage(int PlayHandle, string s)
        {
            hk.setPlayHandle(PlayHandle);
            bool r0 = hk.CapturePicture(s);
            if (r0 == false) return null;

            System.Threading.Thread.Sleep(25);
            if (File.Exists(s))
                using (Image img = Image.FromFile(s))
                    return new Bitmap(img);

            f.h80.appendLine("Create Image fails!");
            return null;


        }

        /// <summary>
        /// Same flow, through dh.DHCapturePicture, with a longer pause before the file check.
        /// </summary>
        public Bitmap getDahuaImage(int PlayHandle, string s)
        {
            dh.setPlayHandle(PlayHandle);
            bool r0 = dh.DHCapturePicture(s);
            if (r0 == false) return null;

            System.Threading.Thread.Sleep(50);
            if (File.Exists(s))
                using (Image img = Image.FromFile(s))
                    return new Bitmap(img);

            f.h80.appendLine("Create Image fails!");
            return null;


        }

        /// <summary>
        /// Keeps only digits and dots: "Room 12.5B" becomes "12.5". An input with neither gives an
        /// empty string, and the temp folder is then ./temp/ itself.
        /// </summary>
        public string getNewRoomNumber(string s)
        {
            StringBuilder sb = new StringBuilder();
            char[] arr = s.ToCharArray();

            int i = 0;
            while (i < arr.Length)
            {


                if (char.IsDigit(arr[i])) sb.Append(arr[i]);
                else
                {
                    if (arr[i] == '.') sb.Append(arr[i]);

                }

                i++;
            }
            return sb.ToString();

        }

        /// <summary>
        /// Alternates between a.jpg and b.jpg in a per-room temp folder, creating the folder when
        /// needed. iTempImage 0 returns a.jpg and flips to 1, so the next call returns b.jpg. The
        /// previous capture's file is therefore never the one being written.
        /// </summary>
        private string getCurrentString()
        {
            string tmpDir = Path.Combine(".", "temp", getNewRoomNumber(f.roomNumber)) + Path.DirectorySeparatorChar;
            if (!Directory.Exists(tmpDir))
            {
                Directory.CreateDirectory(tmpDir);
            }
            string tmpPath = tmpDir + "a.jpg";
            string tmpPath2 = tmpDir + "b.jpg";

            string currentString =  tmpPath;
            if (iTempImage == 0)
            {
                iTempImage = 1;
                currentString = tmpPath;
            }
            else
            {
                iTempImage = 0;
                currentString = tmpPath2;
            }
            return currentString;
        }
        private int iTempImage = 0;

        internal bool createImageFile(int step)
        {

            try
            {

                // Cleared first, so a failed capture never leaves the previous frame in bTemp1.
                bTemp1 = null;

                if (f.playHandle == -1)
                {
                    f.h80.appendLine("No video handle!");
                    return false;
                }
                string s = getCurrentString();

                if (f.dahua2_hikong1 == 2)
                {


                    bTemp1 = getDahuaImage(f.playHandle, s);
                }

                else
                {

                    bTemp1 = getHikongSmallImage(f.playHandle, s);

                }

                if (bTemp1 == null)
                {
                    f.h80.appendLine(" Null Image!");
                    return false;
                }

                bTmp = null;
                // AreaNumber 1 to 4 selects how many six-point polygons are cut from the frame.
                // Any other value keeps the full frame.
                if (f.points.AreaNumber == 1)
                {
                    bTmp = iCrop6P.getFastImage_6PInside(bTemp1, f.points.p1, f.points.p2, f.points.p3, f.points.p4, f.points.p5, f.points.p6);
                }
                else if (f.points.AreaNumber == 2)
                {
                    bTmp = iCrop6P.getFastImage2R_6PInside(bTemp1, f.points.p1, f.points.p2, f.points.p3, f.points.p4, f.points.p5, f.points.p6,
                     f.points.p21, f.points.p22, f.points.p23, f.points.p24, f.points.p25, f.points.p26);
                }
                else if (f.points.AreaNumber == 3)
                {
                    bTmp = iCrop6P.getFastImage3R_6PInside(bTemp1, f.points.p1, f.points.p2, f.points.p3, f.points.p4, f.points.p5, f.points.p6,
                     f.points.p21, f.points.p22, f.points.p23, f.points.p24, f.points.p25, f.points.p26,
                      f.points.p31, f.points.p32, f.points.p33, f.points.p34, f.points.p35, f.points.p36);
                }
                else if (f.points.AreaNumber == 4)
                {

                    bTmp = iCrop6P.getFastImage4R_6PInside(bTemp1, f.points.p1, f.points.p2, f.points.p3, f.points.p4, f.points.p5, f.points.p6,
                    f.points.p21, f.points.p22, f.points.p23, f.points.p24, f.points.p25, f.points.p26,
                     f.points.p31, f.points.p32, f.points.p33, f.points.p34, f.points.p35, f.points.p36,
                     f.points.p41, f.points.p42, f.points.p43, f.points.p44, f.points.p45, f.points.p46);
                }
                else
                    bTmp = bTemp1;


                bTemp1 = ipp.getSkipEmptySpaceImage(bTmp);

                // A null result means nothing was left after trimming. Both paths are blanked, and
                // the step ends before signing.
                if (bTemp1 == null)
                {
                    f.getImage.sAbsPath = "";
                    f.getImage.sAbsPath1 = "";
                    return false;
                }

                string folder = f.imageOutputFolder;
                string startTimeString1, startTimeString;
                startTimeString1 = "" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_"
                    + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Millisecond / 10;

                // The saved name cycles through 0.jpg to 19.jpg: step 47 gives 7.jpg, which
                // overwrites the file from step 27.
                string tmp1 = step % 20 + "";
                string tmp2 = tmp1 + ".jpg";
                string createdImage = startTimeString1 + ".jpg";


                // Joined by plain concatenation, so f.imageOutputFolder needs a trailing
                // separator. sAbsPath1 gets a timestamped name, but nothing is saved under it
                // here.
                f.getImage.sAbsPath = folder + tmp2;
                f.getImage.sAbsPath1 = folder + createdImage;


                f.h80.appendText(step + ". Save to : " + tmp2 +"\n");
                try
                {
                    // A failed save is ignored, and the step continues as if it had succeeded.
                    bTemp1.Save(f.getImage.sAbsPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                catch (System.Exception e) { }

                GC.Collect();

                return true;

            }
            catch (Exception e)
            {
                f.h80.appendText(e.ToString());
                // Unlike a null frame, an exception here also disables f.timer6.
                f.timer6.Enabled = false;
                return false;


            }



        }



        /// <summary>
        /// Compares the selected signature with each buffer slot from start to the end and returns
        /// true at the first score above the cutoff. In that case it also clears the warning light.
        /// </summary>
        internal bool videoLiveMatching2(int step, int start)
        {


            int iii = start;
            while (iii < lastGoodSignature.Length)
            {
                bool isFound = false;

                #region select imageSignature
                // The signature is chosen by start, not by iii. start() passes 0, which selects
                // imageSigature1, the current frame.
                if (start == 0)
                    f.script.imageSignature = imageSigature1;
                else if (start == 1)
                    f.script.imageSignature = imageSigature2;
                else if (start == 2)
                    f.script.imageSignature = imageSigature3;
                else if (start == 3)
                    f.script.imageSignature = imageSigature4;

                #endregion
                try
                {
                        f.h80.appendText(iii + ". ");

                    if (lastGoodSignature[iii] == null) isFound = false;
                    else
                        f.script.results_1N = null;

                    f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[iii]);

                    if (f.script.results_1N == null)
                    {
                        isFound = false;
                    }
                    else if (f.script.results_1N.getNumberOfMatches() > 0)
                    {
                        // The score arrives as a string and is parsed. It must be strictly greater
                        // than neuralFilter_CutOff, so a score equal to the cutoff counts as no
                        // match. A non-numeric score throws and lands in the catch below.
                        if (int.Parse(f.script.results_1N.getScore(0)) > f.script.tranAppletPara.neuralFilter_CutOff)
                        {

                            f.h80.appendText(f.script.results_1N.getScore(0) + "\n");
                            setPictureBoxBackground(Color.Transparent, f.pictureBoxWarningLight);
                            return true;
                        }
                        f.h80.appendText("No Match!\n");
                    }
                    else
                        f.h80.appendText("No Match!\n");






                }
                catch (Exception e)
                {
                    f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + e.ToString() + "\n");
                    // Any exception stops the scan and reports no match, which start turns into an
                    // alert.
                    return false;
                }
                iii++;
            }


            return false;


        }

        private void updateLastGoodSignatureIndex()
        {
            // With 5 signatures the index runs 0, 1, 2, 3, 4, 0, so the oldest slot is always the
            // next one overwritten.
            lastGoodSignatureIndex = (lastGoodSignatureIndex + 1) % (NumberOfSignatures);
        }

        private void insertLastGoodSignatureIndex()
        {

          
            f.h80.appendText("Insert " + lastGoodSignatureIndex + "\n");

            // Overwrites the oldest slot with the current frame's signature.
            lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;

        }


        private delegate void setPictureDelegate(Bitmap bTmp, PictureBox pictureBox1);
        private delegate void setPictureBoxBackgroundDelegate(Color bTmp, PictureBox pictureBox1);

        /// <summary>
        /// When called off the UI thread, this calls itself through Invoke, which waits until the
        /// call has run on the control's thread, where InvokeRequired is false and the bitmap is
        /// shown.
        /// </summary>
        public void setPicture(System.Drawing.Bitmap bTmp, PictureBox pictureBox1)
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

        /// <summary>
        /// Same marshalling as setPicture, but for the background colour used as the warning light.
        /// </summary>
        public void setPictureBoxBackground(Color bTmp, PictureBox pictureBox1)
        {
            if (pictureBox1.InvokeRequired)
            {

                setPictureBoxBackgroundDelegate d = new setPictureBoxBackgroundDelegate(setPictureBoxBackground);
                pictureBox1.Invoke(d, new object[]{ bTmp, pictureBox1 });
            }
            else
            {


                pictureBox1.BackColor = bTmp;
                pictureBox1.Refresh();


            }


        }

    }



}
