/*
 * Watches one to four cropped regions of a captured panel image and raises an alert when the
 * current frame stops resembling recent ones. monitor sizes a ring buffer of signatures by region
 * count and then blocks in startTimer6. startTimer6 repeatedly calls the owner's tick handler and
 * sleeps until the owner's timer6_Enabled flag turns false. start performs one monitoring pass:
 * createImageFile captures and crops a frame, videoLiveMatching1 builds one signature per region,
 * and videoLiveMatching2 compares each against that region's stored slots. If any region finds no
 * match, soundPostProcessing plays a sound, turns the warning light red and copies the frame to
 * the alert folder. The first five captured frames only fill the buffer; after that, each pass
 * also overwrites the oldest group of slots.
 */
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.TransAppletParameters;
using PanelToImage;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Media;
using System.Threading;
using ImageCroppingSixPoints;
using InsidePolygon;

namespace MainRegionImageMatching
{
    /// <summary>
    /// All state lives in fields, so consecutive calls to start build on each other. The owner f
    /// supplies the engine, picture boxes, polygon points, folders and log.
    /// </summary>
    internal class LiveMonitor_Multipleregion_4in4
    {
        /// <summary>
        /// Owner object, set once by the constructor and dereferenced on every step for capture,
        /// cropping points, the TransApplet engine in f.script, folders and the h80 log.
        /// </summary>
        internal MainRegionImageMatchingLow f;
        /// <summary>
        /// Incremented after every capture attempt in start. createImageFile names the saved frame
        /// step % 20, and init clears the log whenever step is a multiple of 10.
        /// </summary>
        internal int i = 0; // number of step
        //8-loopRegion
        //9-ccRegion
        //10-4in4
        private Peldador.TransApplet80.ImageSignature80.ImageSignature80[] lastGoodSignature;
        /// <summary>
        /// Start slot of the group the next insert writes. A group holds one signature per region,
        /// so the buffer is laid out frame by frame. For region code 10 the buffer has 20 slots,
        /// groups start at 0, 4, 8, 12 and 16, and slot 4k+r holds region r of frame k.
        /// </summary>
        int lastGoodSignatureIndex = 0;
        /// <summary>
        /// Frames kept per region. It sets the buffer size (regions × 5), the warm-up length
        /// compared with j, and the divisor that gives the stride in videoLiveMatching2.
        /// </summary>
        int NumberOfSignatures = 5;
        /// <summary>
        /// Counts successful captures in videoLiveMatching1 and is not reset by this class, so only
        /// the first five successful captures skip matching.
        /// </summary>
        internal int j = 0; // number of Signature Matchng Success 
        internal Bitmap bTemp = null;
        /// <summary>
        /// Holds the cropped frame only between cropping and saving in createImageFile, and is
        /// cleared afterwards.
        /// </summary>
        internal Bitmap bTemp1 = null;

        /// <summary>
        /// Signatures of the current frame, one per region from B1 to B4. videoLiveMatching1
        /// overwrites only as many as the region code uses; the others keep earlier values.
        /// </summary>
        Peldador.TransApplet80.ImageSignature80.ImageSignature80 imageSigature1 = null;
        Peldador.TransApplet80.ImageSignature80.ImageSignature80 imageSigature2 = null;
        Peldador.TransApplet80.ImageSignature80.ImageSignature80 imageSigature3 = null;
        Peldador.TransApplet80.ImageSignature80.ImageSignature80 imageSigature4 = null;
        /// <summary>
        /// Cropper for region codes 1 to 6, which cut a single area from the frame.
        /// </summary>
        internal InsidePolygon.InsidePolygon iCrop = new InsidePolygon.InsidePolygon();
        /// <summary>
        /// Cropper for codes 7 to 10. After a multi-region crop, videoLiveMatching1 reads the
        /// per-region bitmaps from this same instance through getB1 to getB4.
        /// </summary>
        internal ImageCroppingSixPoints.ImageCroppingSixPoints iCrop6P = new ImageCroppingSixPoints.ImageCroppingSixPoints();
        private Bitmap bTmp = null;
        /// <summary>
        /// Selects the crop shape, buffer size, number of signatures and stride. monitor or
        /// monitor_old sets it before any pass runs.
        /// </summary>
        int regionCode = 0;
        /// <summary>
        /// Allocates a four-region buffer up front; monitor and monitor_old replace it with one
        /// sized for the chosen code.
        /// </summary>
        public LiveMonitor_Multipleregion_4in4(MainRegionImageMatchingLow f1)
        {
            try
            {
                f = f1;
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[4 * NumberOfSignatures];
            }
            catch(Exception e)
            {
                f.h80.appendText(e.ToString()+"\n");
            }
        }
        /// <summary>
        /// Resets the buffer for the region count, which drops signatures from an earlier run: code
        /// 8 gets 10 slots, 9 gets 15, 10 gets 20 and any other code gets 5. It then blocks in
        /// startTimer6 until monitoring stops. It returns false only when the output folder is
        /// missing or the loop throws.
        /// </summary>
        public bool monitor(int regionCode1)
        {
            regionCode = regionCode1;
            if (regionCode == 8)
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[2 * NumberOfSignatures];
            }
            else if (regionCode == 9)
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[3 * NumberOfSignatures];
            }
            else if (regionCode == 10)
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[4 * NumberOfSignatures];
            }
            else
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[NumberOfSignatures];
            }
            f.h80.setText("Multiple Region ...\n");
            bool b = startTimer6(f.captureTimeInterval, f.imageOutputFolder);
            if (!b)
                return false;
            return true;
        }

        /// <summary>
        /// Sets up the buffer the same way as monitor, but enables the owner's Forms timer and
        /// returns at once. Ticks then arrive on the UI thread through the handler wired in the
        /// owner's constructor.
        /// </summary>
        public bool monitor_old(int regionCode1)
        {
            regionCode = regionCode1;
            if (regionCode == 8)
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[2 * NumberOfSignatures];
            }
            else if (regionCode == 9)
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[3 * NumberOfSignatures];
            } else if (regionCode == 10)
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[4 * NumberOfSignatures];
            }
            else
            {
                lastGoodSignature = new Peldador.TransApplet80.ImageSignature80.ImageSignature80[NumberOfSignatures];
            }
            f.h80.setText("Multiple Region ...\n");
            bool b = startTimer6_old(f.captureTimeInterval, f.imageOutputFolder);
            if (!b)
                return false;
            return true;
        }
        /// <summary>
        /// Only checks that the output folder exists; captureTimeInterval is not examined.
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
        /// Runs the capture loop on the calling thread. Each pass calls the owner's tick handler
        /// directly and then sleeps f.captureTimeInterval milliseconds, so one cycle takes the
        /// handler's time plus the interval. It returns true only after something else clears
        /// f.timer6_Enabled.
        /// </summary>
        internal bool startTimer6(int captureTimeInterval, string getVideoToImagesDir)
        {
            if (!initCheck(captureTimeInterval, getVideoToImagesDir))
                return false;
            try
            {
                f.timer6.Interval = captureTimeInterval;
                // Restarts insertion at slot 0 so the first frame group begins at the start of the
                // buffer.
                lastGoodSignatureIndex = 0;
                f.timer6_Enabled = true;
                while (f.timer6_Enabled)
                {
                    // The owner's handler runs its lm_mr_4in1 monitor.
                    f.timer6_Tick(null, null);
                    System.Threading.Thread.Sleep(f.captureTimeInterval);
                }
                return true;
            }
            catch (Exception e)
            {
                f.h80.setText(e.ToString() + "\n");
                // On an exception only the Forms timer is disabled; timer6_Enabled keeps its
                // value.
                f.timer6.Enabled = false;
                return false;
            }
        }
        internal bool startTimer6_old(int captureTimeInterval, string getVideoToImagesDir)
        {
            if (!initCheck(captureTimeInterval, getVideoToImagesDir))
            {
                return false;
            }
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
        /// Convenience overload; the other overload ignores its object argument.
        /// </summary>
        public void start()
        {
            start(new object());
        }
        /// <summary>
        /// While videoLiveMatching1 reports warm-up, the new signatures are stored without
        /// comparison. After warm-up each region is matched on its own, and all of them must
        /// succeed; a single failing region triggers the alert. Both paths insert the current
        /// signatures and advance the index, so the buffer always follows the latest frames,
        /// including frames that raised an alert.
        /// </summary>
        public void start(object oNotUsed)
        {
            try
            {
                f.h80.setText("Region:\n");
                bool matchresult = videoLiveMatching1(i);
                // Incremented before matching, so videoLiveMatching2 receives the step after the
                // one just captured.
                i++;
                if (matchresult)
                {
                    insertLastGoodSignatureIndex();
                    updateLastGoodSignatureIndex();
                    return;
                }
                /*************以下代码是进行签名匹配***********/
                //初始化设为真。若与不进行匹配的区域对应起来则判匹配成功
                f.h80.appendText("Matching:\n");
                bool bResult1 = true;
                bool bResult2 = true;
                bool bResult3 = true;
                bool bResult4 = true;
                bool bResult5 = true;
                if (regionCode == 8)
                {
                    //环区域，环1与环2比较
                    bResult1 = videoLiveMatching2(i, 0);
                    bResult2 = videoLiveMatching2(i, 1);
                    bResult5 = bResult1 && bResult2;
                }
                else if (regionCode == 9)
                {
                    bResult1 = videoLiveMatching2(i, 0);
                    bResult2 = videoLiveMatching2(i, 1);
                    bResult3 = videoLiveMatching2(i, 2);
                    bResult5 = bResult1 && bResult2 && bResult3;
                }
                else if (regionCode == 10)
                {
                    //4in4模式
                    bResult1 = videoLiveMatching2(i, 0);
                    bResult2 = videoLiveMatching2(i, 1);
                    bResult3 = videoLiveMatching2(i, 2);
                    bResult4 = videoLiveMatching2(i, 3);
                    bResult5 = bResult1 && bResult2 && bResult3 && bResult4;
                }
                else
                {
                    bResult1 = videoLiveMatching2(i, 0);
                    bResult5 = bResult1;
                }
                if (!bResult5)
                {
                    // Alerts with the rotating step-numbered JPEG that createImageFile just wrote,
                    // not with the timestamped sAbsPath1.
                    soundPostProcessing(f.getImage.sAbsPath);
                }
                // Runs after any alert, so a frame that failed still becomes a reference for later
                // passes.
                insertLastGoodSignatureIndex();
                updateLastGoodSignatureIndex();
            }
            catch (Exception e)
            {
                f.h80.appendText(e.ToString());
            }
        }

        /// <summary>
        /// Builds a name from the local clock without zero padding. The last field is hundredths of
        /// a second, so 348 ms gives 34. Two calls within the same hundredth return the same name.
        /// </summary>
        internal string getAlertName()
        {
            string year = DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" +
                DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Millisecond / 10;
            string aAlertName = "Alert_" + year + ".jpg";
            return aAlertName;
        }

        /// <summary>
        /// Plays the exclamation sound twice, sets the light red and copies the frame into
        /// alertDir, overwriting any file of the same name. alertDir is joined to the name by plain
        /// concatenation, so it must end with a separator. Exceptions from File.Copy reach the
        /// catch in start.
        /// </summary>
        internal bool soundPostProcessing(string thefile)
        {
            SystemSounds.Exclamation.Play();
            SystemSounds.Exclamation.Play();
            f.pictureBoxWarningLight.BackColor = System.Drawing.Color.Red;
            File.Copy(thefile, f.alertDir + getAlertName(), true);
            f.h80.appendText("Copy\n\t" + thefile + "\nto\n\t" + f.alertDir + getAlertName() + "\n");


            return true;
        }

        /// <summary>
        /// Clears the log at steps 0, 10, 20 and so on, so it does not grow without bound. It
        /// always returns true.
        /// </summary>
        internal bool init(int step)
        {
            if (step % 10 == 0)
            {
                f.h80.setText("");
            }
            return true;
        }
        /// <summary>
        /// createImageFile must run first, because the signatures are built from the bitmaps
        /// iCrop6P holds after that crop. Returns false when capture fails. Otherwise it returns
        /// true only for the first five successful frames, j from 0 to 4, and turns the light
        /// green. With code 10 those five frames fill slots 0 to 19 exactly.
        /// </summary>
        internal bool videoLiveMatching1(int step)
        {
            if (!init(step))
                return false;
            bool stillLive = createImageFile(step);
            if (!stillLive)
                return false;
            //建立当前图象的签名
            //将区域转换称签名
            if (regionCode == 8)
            {
                imageSigature1 = f.script.signatureFilter.getSignature(iCrop6P.getB1());
                imageSigature2 = f.script.signatureFilter.getSignature(iCrop6P.getB2());
            }
            else if (regionCode == 9)
            {
                imageSigature1 = f.script.signatureFilter.getSignature(iCrop6P.getB1());
                imageSigature2 = f.script.signatureFilter.getSignature(iCrop6P.getB2());
                imageSigature3 = f.script.signatureFilter.getSignature(iCrop6P.getB3());
            }
            else if (regionCode == 10)
            {
                imageSigature1 = f.script.signatureFilter.getSignature(iCrop6P.getB1());
                imageSigature2 = f.script.signatureFilter.getSignature(iCrop6P.getB2());
                imageSigature3 = f.script.signatureFilter.getSignature(iCrop6P.getB3());
                imageSigature4 = f.script.signatureFilter.getSignature(iCrop6P.getB4());
            }
            if (regionCode == 7)
            {
                imageSigature1 = f.script.signatureFilter.getSignature(iCrop6P.getB1());
            }

            // Compared before the increment: j = 4 still yields true, and j = 5 ends warm-up.
            stillLive = j < NumberOfSignatures;
            j++;//签名个数！！不是机器人走到区域的次数
            if (stillLive)
            {
                f.pictureBoxWarningLight.BackColor = System.Drawing.Color.Green;
                return true;
            }
            return stillLive;
        }
        /// <summary>
        /// Grabs the panel picture through lv63, crops it by regionCode and writes the result as
        /// JPEG under the name step % 20, so at most 20 rotating files exist; step 47 writes 7.jpg.
        /// A null crop clears both paths and returns false. A failed save is ignored and still
        /// returns true.
        /// </summary>
        internal bool createImageFile(int step)
        {
            string dir, n1, fileName;
            try
            {
                bTemp1 = null;
                bTemp1 = (Bitmap)(f.lv63.getPicture(f.Parent));
                f.pictureBoxTest.Image = (Bitmap)f.lv63.getPicture(f.Parent);
                #region 六点 六四内监管机器人
                bTmp = null;

                // Codes 1 to 6 cut a single area with iCrop. Codes 7 to 10 use iCrop6P with one to
                // four six-point polygons (p1–p6, p21–p26, p31–p36, p41–p46). Any other code keeps
                // the whole picture.
                if (regionCode == 1)
                    bTmp = iCrop.getFastImage_4PInside((Bitmap)(f.pictureBoxTest.Image), f.points.p1, f.points.p2, f.points.p3, f.points.p4);
                else if (regionCode == 2)
                    bTmp = iCrop.getFastImage_2PWest((Bitmap)(f.pictureBoxTest.Image), f.points.p1, f.points.p4);
                else if (regionCode == 3)
                    bTmp = iCrop.getFastImage_2PEast((Bitmap)(f.pictureBoxTest.Image), f.points.p2, f.points.p3);
                else if (regionCode == 4)
                    bTmp = iCrop.getFastImage_2PNorth((Bitmap)(f.pictureBoxTest.Image), f.points.p3, f.points.p4);
                else if (regionCode == 5)
                    bTmp = iCrop.getFastImage_2PSouth((Bitmap)(f.pictureBoxTest.Image), f.points.p3, f.points.p4);
                else if (regionCode == 6)
                    bTmp = iCrop.getFastImage_4PCentralSouth((Bitmap)(f.pictureBoxTest.Image), f.points.p1, f.points.p2, f.points.p3, f.points.p4);
                else if (regionCode == 7)
                {
                    bTmp = iCrop6P.getFastImage_6PInside((Bitmap)(f.pictureBoxTest.Image),
                        f.points.p1, f.points.p2,
                        f.points.p3, f.points.p4,
                        f.points.p5, f.points.p6);
                }
                else if (regionCode == 8)
                {
                    bTmp = iCrop6P.getFastImage2R_6PInside((Bitmap)(f.pictureBoxTest.Image),
                     f.points.p1, f.points.p2,
                     f.points.p3, f.points.p4,
                     f.points.p5, f.points.p6,
                     f.points.p21, f.points.p22,
                     f.points.p23, f.points.p24,
                     f.points.p25, f.points.p26);
                }
                else if (regionCode == 9)
                {
                    bTmp = iCrop6P.getFastImage3R_6PInside((Bitmap)(f.pictureBoxTest.Image),
                     f.points.p1, f.points.p2,
                     f.points.p3, f.points.p4,
                     f.points.p5, f.points.p6,
                     f.points.p21, f.points.p22,
                     f.points.p23, f.points.p24,
                     f.points.p25, f.points.p26,
                     f.points.p31, f.points.p32,
                     f.points.p33, f.points.p34,
                     f.points.p35, f.points.p36);
                }
                else if (regionCode == 10)
                {
                    bTmp = iCrop6P.getFastImage4R_6PInside((Bitmap)(f.pictureBoxTest.Image),
                     f.points.p1, f.points.p2,
                     f.points.p3, f.points.p4,
                     f.points.p5, f.points.p6,
                     f.points.p21, f.points.p22,
                     f.points.p23, f.points.p24,
                     f.points.p25, f.points.p26,
                     f.points.p31, f.points.p32,
                     f.points.p33, f.points.p34,
                     f.points.p35, f.points.p36,
                     f.points.p41, f.points.p42,
                     f.points.p43, f.points.p44,
                     f.points.p45, f.points.p46);
                }
                else
                {
                    bTmp = (Bitmap)(f.pictureBoxTest.Image);
                }
                #endregion
                bTemp1 = bTmp;

                f.pictureBoxTest.Image = (Bitmap)bTmp;

                if (bTemp1 == null)
                {
                    f.getImage.sAbsPath = "";
                    f.getImage.sAbsPath1 = "";
                    return false;
                }
                f.pictureBoxTest.Image = (Bitmap)bTemp1;

                dir = f.imageOutputFolder;
                // sAbsPath1 receives a timestamped name, but nothing is saved to it in this
                // method.
                string year = DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" +
                    DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Millisecond / 10;
                n1 = step % 20 + "";
                fileName = n1 + ".jpg";
                string fileName1 = year + ".jpg";
                f.getImage.sAbsPath = dir + fileName;
                f.getImage.sAbsPath1 = dir + fileName1;
                f.h80.appendText(step + ". Save to : " + fileName + "\n");
                try
                {
                    bTemp1.Save(f.getImage.sAbsPath, ImageFormat.Jpeg);
                }
                catch (Exception e)
                {

                }
                bTemp1 = null;
                System.GC.Collect();
                return true;
            }
            catch (Exception e)
            {
                f.h80.appendText(e.ToString());
                // Stops the Forms timer and returns false, so videoLiveMatching1 reports no live
                // frame.
                f.timer6.Enabled = false;
                return false;
            }
        }
        // 用于匹配核心
        // 返回值：匹配成功与否
        internal bool videoLiveMatching2(int step, int start)
        {
            // 开始匹配
            int cacheLen = lastGoodSignature.Length;
            //choose start as the type of the current imageSignature
            if (start == 0)
                f.script.imageSignature = imageSigature1;
            else if (start == 1)
                f.script.imageSignature = imageSigature2;
            else if (start == 2)
                f.script.imageSignature = imageSigature3;
            else if (start == 3)
                f.script.imageSignature = imageSigature4;
            // Walks only this region's slots. The stride cacheLen / NumberOfSignatures equals the
            // region count, so with code 9 (15 slots, stride 3) region 1 checks slots 1, 4, 7, 10
            // and 13. It returns true at the first stored signature whose top findMatch11 score
            // exceeds neuralFilter_CutOff. The current signature is compared through
            // f.script.imageSignature, which is shared engine state.
            for (int index = start; index < cacheLen; index += cacheLen / NumberOfSignatures)
            {
                bool isMatched = false;
                try
                {
                    f.h80.appendText(index + ". ");
                    if (lastGoodSignature[index] == null)
                        isMatched = false;
                    f.script.results_1N = null;
                    f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[index]);
                    if (f.script.results_1N == null)
                    {
                        isMatched = false;
                    }
                    else
                    {
                        if (f.script.results_1N.getNumberOfMatches() > 0)
                        {
                            // The score comes back as a string. A value Int32.Parse cannot read
                            // throws, and the catch below turns that into a no-match for the whole
                            // region.
                            if (Int32.Parse(f.script.results_1N.getScore(0)) > f.script.tranAppletPara.neuralFilter_CutOff)
                            {
                                f.h80.appendText(f.script.results_1N.getScore(0) + "\n");
                                // A transparent light marks a matched region; a later region in
                                // the same pass can still fail and set it red.
                                f.pictureBoxWarningLight.BackColor = System.Drawing.Color.Transparent;
                                return true;
                            }
                            else
                            {
                                f.h80.appendText("No Match!\n");
                            }
                        }
                        else
                            f.h80.appendText("No Match!\n");

                    }
                }
                catch (Exception ee)
                {
                    f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + ee.ToString() + "\n");
                    // Any exception ends the search for this region with false, so the remaining
                    // slots are not tried.
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Advances by one frame group and wraps at the buffer size; code 10 goes 0, 4, 8, 12, 16,
        /// 0. For codes outside 7 to 10 the index stays put.
        /// </summary>
        private void updateLastGoodSignatureIndex()
        {
            if (regionCode == 10)
                lastGoodSignatureIndex = (lastGoodSignatureIndex + 4) % (4 * NumberOfSignatures);
            else if (regionCode == 9)
                lastGoodSignatureIndex = (lastGoodSignatureIndex + 3) % (3 * NumberOfSignatures);
            else if (regionCode == 8)
                lastGoodSignatureIndex = (lastGoodSignatureIndex + 2) % (2 * NumberOfSignatures);
            else if (regionCode == 7)
            {
                lastGoodSignatureIndex = (lastGoodSignatureIndex + 1) % NumberOfSignatures;
            }

        }
        /// <summary>
        /// Writes the current region signatures into the group at lastGoodSignatureIndex, replacing
        /// the oldest frame once the buffer is full. It must run before
        /// updateLastGoodSignatureIndex, as start does. Codes outside 7 to 10 store nothing.
        /// </summary>
        private void insertLastGoodSignatureIndex()
        {
            f.h80.appendText("Insert " + lastGoodSignatureIndex + "\n");
            if (regionCode == 10)
            {
                lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;
                lastGoodSignature[lastGoodSignatureIndex + 1] = imageSigature2;
                lastGoodSignature[lastGoodSignatureIndex + 2] = imageSigature3;
                lastGoodSignature[lastGoodSignatureIndex + 3] = imageSigature4;
            }
            else if (regionCode == 9)
            {
                lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;
                lastGoodSignature[lastGoodSignatureIndex + 1] = imageSigature2;
                lastGoodSignature[lastGoodSignatureIndex + 2] = imageSigature3;
            }
            else if (regionCode == 8)
            {
                lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;
                lastGoodSignature[lastGoodSignatureIndex + 1] = imageSigature2;
            }
            else if (regionCode == 7)
            {
                lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;
            }

        }
    }

}
