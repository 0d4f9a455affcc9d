/*
 * Builds a per-second fingerprint of one video clip. A video reader walks the clip, and each
 * decoded frame is shown, resized, turned into an integer signature by the owning layer's
 * signature generator, and stored by index in a VideoFingerPrint80. The calls go in this order:
 * initFlvObject, then initVideoFingerPrint, then start. Afterwards reArranging can reorder the
 * stored signature with an index transpose. Progress and errors go to the owning layer's text
 * output, and the init and start methods report failure by returning false. The mySig and
 * bLastGoodImage fields carry state from one step of the frame loop to the next.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Peldador.TransApplet80.FlvInputB80;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.ImagePreProcessing80;

namespace Peldador.TransApplet80.VideoFingerprintGeneratorFFMpeg80
{
    class MyFingerprint
    {
        /// <summary>
        /// Owning layer that supplies the display, signature generator, normalized size, debug flag
        /// and text output used throughout.
        /// </summary>
        VideoFingerprintGeneratorLayer f;

        // Video frame capture
        internal Peldador.TransApplet80.FlvInputB80.FlvInputB80 videoKey;

        /// <summary>
        /// Base folder for the temp directory that initFlvObject hands to the video reader.
        /// </summary>
        internal string softwareDir = Application.StartupPath + System.IO.Path.DirectorySeparatorChar;
        internal string dataDir = Application.StartupPath + "\\data\\";

        internal VideoFingerPrint80 myFingerprint = null;

        // var
        private int[] mySig = null;
        private Bitmap bTempInitial = null;
        private Bitmap bTemp = null;
        /// <summary>
        /// Most recent non-null decoded frame, reused when the reader returns a null image.
        /// </summary>
        private Bitmap bLastGoodImage = null;
        internal Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 ipp80;

        public MyFingerprint(VideoFingerprintGeneratorLayer f1)
        {
            f = f1;
            ipp80 = new Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80(f.a.display);
        }

        /// <summary>
        /// If the reader's constructor throws, videoKey stays null. If setVideoToImagesDir throws,
        /// videoKey is already assigned. Either way the exception text is logged and false is
        /// returned.
        /// </summary>
        public bool initFlvObject(string sFileName)
        {
            try
            {
                videoKey = null;
                videoKey = new Peldador.TransApplet80.FlvInputB80.FlvInputB80(sFileName,f.a.display);
                videoKey.setVideoToImagesDir(softwareDir + "temp" + System.IO.Path.DirectorySeparatorChar);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return true;
        }

        internal bool initVideoFingerPrint()
        {
            myFingerprint = null;
            myFingerprint = new VideoFingerPrint80();
            return true;
        }

        /// <summary>
        /// Each loop pass takes one frame after advance and counts it as one second. A signature is
        /// added only while its index is below totalSec.
        /// </summary>
        internal bool start(int steps_in_milisecond)
        {
            bool status = false;
            try
            {
                if (videoKey.getStatus() == false)
                { f.appendText("Please Select A Key Video Clip!\n"); return false; }

                if (f.canPrint) f.appendText("start\n");

                // time
                int nSec = 0;
                // Truncates the clip length and adds one, so 12.4 seconds gives 13. This value
                // sizes the fingerprint and bounds the stored indexes.
                int totalSec = (int) videoKey.getNumberOfSeconds() + 1;


                // number per sec
                int nPerSec = 0;

                // init
                myFingerprint.init(totalSec, f.a.sigGen.getSignatureFilterSize());

                // reser video before advancing
                videoKey.reset();

                while (!videoKey.endOfList())
                {
                    if (f.canPrint) f.appendText("Loop Begining\n");

                    if (videoKey.getStatus() == false)
                    { f.appendText("Not ready!\n"); return false; }

                    if (f.canPrint)// for debugging only
                        f.appendText(videoKey.currentFrameNumber() + " " + videoKey.getNumberOfFrames() + "\n");

                    f.appendText(nSec + " of " + totalSec + " seconds\n");

                    // Both counters start at 0 and are incremented together, so the status label
                    // updates on the first pass and then every tenth pass.
                    if (nPerSec % 10 == 0)
                    {
                        f.a.h80.setText(nSec + " of " + totalSec + " seconds\n");
                    }


                    if (f.canPrint) f.appendText("advance 24 packet\n");

                    // Moves the reader forward before the frame is read, so the first image taken
                    // is the one after reset.
                    videoKey.advance();


                    if (f.canPrint)
                        f.appendText(videoKey.currentFrameNumber() + " " + videoKey.getNumberOfFrames() + "\n");

                    // status
                    if (videoKey.getStatus() == false)
                    { f.appendText("Not ready!\n"); return false; }


                    if (f.canPrint) f.appendText("take this packet, get image\n");

                    // Counters are incremented before the signature is added, so the first
                    // signature is stored at index 1, not 0.
                    nSec++;
                    nPerSec++;

                    // get frame 24th packet from this loop

                    bTempInitial = null;

                    bTempInitial = videoKey.currentItem();

                    if (f.canPrint)
                        f.appendText(videoKey.currentFrameNumber() + " " + videoKey.getNumberOfFrames() + "\n");

                    // status
                    if (videoKey.getStatus() == false)
                    { f.appendText("Not ready!\n"); return false; }

                    // check picture
                    if (f.canPrint) f.appendText("set last good image\n");

                    // key image 
                    if (bTempInitial == null)
                    {
                        f.appendText("Null image in add_Key! \n");
                        // If the very first frame is null, bLastGoodImage is still null, so the
                        // next check ends the run with false.
                        bTempInitial = bLastGoodImage;
                    }
                    else
                    {
                        bLastGoodImage = null;
                        bLastGoodImage = bTempInitial;
                    }

                    if (bTempInitial == null)
                    {
                        f.appendText("Null image in decoding the current image from video stream! \n");
                        return false;
                    }


                    if (f.canPrint) f.appendText("display image\n");

                    //display 
                    f.a.setPicture(bTempInitial);

                    if (f.canPrint) f.appendText("image processing\n");

                    // get normalized size
                    bTemp = null;
                    // Width and height are both set to normalizedW, so the signature generator
                    // always receives a square image.
                    bTemp = ipp80.getImageInPixelSize(bTempInitial, f.normalizedW, f.normalizedW);

                    if (f.canPrint) f.appendText("get signature\n");

                    // get signature
                    status = getSignature(bTemp);
                    // getSignature has already logged any exception, and on success mySig holds
                    // the new signature.
                    if (!status)
                    {
                        f.appendText("Key Signature Fails!\n");
                        return false;
                    }

                    if (f.canPrint)
                    {
                        for (int i = 0; i < mySig.Length; i++)
                            f.appendText(mySig[i] + " ");
                        f.appendText("\n");
                    }

                    if (f.canPrint) f.appendText("add signature\n");


                    // add signature 
                    if (nPerSec >= totalSec) { }
                    else status = myFingerprint.addElement(nPerSec, mySig);

                    // When nPerSec reaches totalSec, the add is skipped and status keeps the true
                    // from getSignature, so extra frames do not fail the run. With totalSec 13,
                    // only indexes 1 to 12 are added.
                    if (!status)
                    {
                        f.appendText("Adding Signature Fails!\n");
                        return false;
                    }

                    System.Threading.Thread.Sleep(1);

                    if (f.canPrint) f.appendText("end loop: " + videoKey.endOfList() + "\n");
                 
                }

                // The fingerprint's id, folder and file name all come from the reader's video path
                // through the h80 helpers.
                string vid_filename = videoKey.getVideoFile();
                string path = f.a.h80.getDirectory(vid_filename);
                string file = f.a.h80.getFileName(vid_filename);
                string id = f.a.h80.getIDFromFileName(file);
                if (f.canPrint) f.appendText(path + "\n" + id + "\n" + file + "\n");

                myFingerprint.setID(id);
                myFingerprint.setImagePath(path);
                myFingerprint.setImageName(file);

                myFingerprint.videoLengthInSeconds = totalSec;
                // The clip length and frame interval are stored with the fingerprint after all
                // elements are in place.
                myFingerprint.currentIntervalInMilliSeconds = videoKey.getTimeInterval_millisecond();

                // The reader is released only after the loop and the metadata assignments have
                // finished.
                videoKey.free();

                System.Threading.Thread.Sleep(500);
            }
            catch (AccessViolationException ex3)
            {
                // The access violation branch comes first so that only its message is logged.
                // Other exceptions log their full text.
                f.appendText(ex3.Message);
                return false;
            }

            catch (Exception ex2)
            {
                f.appendText(ex2.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills a new N*M array by moving each old position to its transposed position, then
        /// replaces the stored signature. This assumes getSignatureAttributes returns at least N*M
        /// values.
        /// </summary>
        internal bool reArranging()
        {

            int[] sig = new int[myFingerprint.N * myFingerprint.M];
            for (int i = 0; i < sig.Length; i++)
            {
                int j = oldeIndexToNewIndex(i, myFingerprint.N, myFingerprint.M);
                sig[j] = myFingerprint.getSignatureAttributes()[i];
            }
            myFingerprint.setSignature(sig);
            return true;
        }

        private int oldeIndexToNewIndex(int i, int N, int M)
        {
            // old index i
            // N * M size
            // new index j = i % M * N + i / M;
            // proof: we just need to prove this function is 1 to 1
            // set j(i) = j(h) 
            //    i%M*N + i/M  = h%M*N + h/M
            //    h%M = i%M   and  h/M = i/M
            //    => h = i

            int p1 = i / M;
            int p2 = i % M;
            // Example with N=3 and M=4: old index 6 gives p1=1 and p2=2, so the new index is
            // 2*3+1=7.
            int p3 = p2 * N + p1;

            return p3;

        }


        // Insert signatures
        public bool getSignature(Bitmap bTemp)
        {
            // The result is kept in the mySig field rather than returned, so start reads it after
            // this call. A null bitmap, a null signature or an exception all produce false.
            try
            {
                if (bTemp == null)
                {
                    f.appendText("Invalid Images!\n");
                    return false;
                }

                mySig = null;
                // The owning layer's generator does the actual signature computation, so the
                // signature length is whatever it returns.
                mySig = f.a.sigGen.getSignature(bTemp);
                if (mySig == null) return false;
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return true;
        }

    }
}
