/*
 * Front object for video fingerprinting: it keeps the caller's display, picture box and
 * image-processing objects, and builds a fingerprint generator from them. Single-video calls and
 * the snapshot interval go straight to that generator. Batch library builds go through a
 * VideoFingerprintFilterLayer, which reaches back into this object for the generator and for the
 * Helper80 message sink. All three helpers are created in the constructor, so nothing here works
 * until it has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.VideoFingerprintGenerator80;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.VideoFingerprintFilter80
{
    public class VideoFingerprintFilter80 : I_VideoFingerprintFilter
    {
        /// <summary>
        /// Application folder with a trailing backslash, so a file name can be appended directly.
        /// </summary>
        internal string softwareDir = Application.StartupPath + "\\";
        public RichTextBox display;
        internal PictureBox pictureBox1;
        public Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk;
        public Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp;
        internal Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70;
        internal Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70;
        internal Peldador.TransApplet80.VideoFingerprintGenerator80.VideoFingerprintGenerator80 finGen;

        private VideoFingerprintFilterLayer imgSigLayer;
        internal Peldador.TransApplet80.Helper80.Helper80 h80;
        public VideoFingerprintFilter80(RichTextBox display1, PictureBox pictureBox11, Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk1, Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp1,
            Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70_1, Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70_1)
        {
            this.display = display1;
            this.pictureBox1 = pictureBox11;
            this.imgpk = imgpk1;
            this.imgpp = imgpp1;
            this.ip70 = ip70_1;
            this.rd70 = rd70_1;
            // The generator receives the same display, picture box and processing objects, so its
            // progress output lands in the caller's controls.
            finGen = new Peldador.TransApplet80.VideoFingerprintGenerator80.VideoFingerprintGenerator80(display1, pictureBox1, imgpk1, imgpp1, ip70_1, rd70_1);
            h80 = new Peldador.TransApplet80.Helper80.Helper80(display);
            // Created last because the layer's base constructor hands a.h80 to its file writer;
            // building the layer before h80 would give that writer a null helper.
            imgSigLayer = new VideoFingerprintFilterLayer(this);
        }
        /// <summary>
        /// Get video fingerprint
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns> A fingerprint </returns>
        public VideoFingerPrint80 getFingerprint(string fileName)
        {
            return finGen.getFingerprint(fileName);
        }
        /// <summary>
        /// Get video key/fingeprint. It will save the fingerprint of the video file to a text file.
        ///     
        /// </summary>
        /// <param name="inputVideoName">Video filename </param>
        /// <param name="outputFileName">key filename </param>
        /// <returns></returns>
        public bool getVideoKey(string inputVideoName, string outputFileName)
        {
            // Any failure, whether opening the file, fingerprinting or writing, is reported
            // through the layer's message sink and returns false. A null fingerprint also ends
            // here, because toString is then called on null and throws.
            try
            {
                // Overwrites an existing key file rather than appending to it.
                StreamWriter file = new StreamWriter(outputFileName);
                file.Write(finGen.getFingerprint(inputVideoName).toString());
                // Adds one line break after the fingerprint text so the key file ends with a
                // newline.
                file.WriteLine("");
                file.Close();
            }
            catch (Exception e)
            {
                imgSigLayer.appendText(e.ToString() + "\n");
                return false;
            }

            return true;
        }
        public bool getVideoLibrary(string[] videoPath, string fileName)
        {
            // Errors are caught and reported inside the layer, so this returns false rather than
            // throwing.
            return imgSigLayer.getVideoLibrary(videoPath, fileName);
        }
        private delegate void setPictureDelegate(Bitmap bTmp);
        /// <summary>
        /// Safe to call from a worker thread: off the UI thread it re-invokes itself through
        /// Invoke, which waits until the UI thread has set and repainted the image.
        /// </summary>
        internal void setPicture(Bitmap bTmp)
        {
            if (this.pictureBox1.InvokeRequired)
            {
                setPictureDelegate d = new setPictureDelegate(setPicture);
                this.pictureBox1.Invoke(d, new object[] { bTmp });
            }
            else
            {
                this.pictureBox1.Image = bTmp;
                this.pictureBox1.Refresh();
            }
        }
        /// <summary>
        /// Set the interval between taking snapshot of a video.
        /// </summary>
        /// <param name="x"></param>
        public void setTimeINtervalInMillisecond(int x)
        {
            // The interval is stored only in the generator; this object keeps no copy.
            finGen.setTimeINtervalInMillisecond(x);
        }
        /// <summary>
        /// Get the interval (in milliseconds) between taking snapshot of a video.
        /// </summary>
        /// <returns></returns>
        public int getTimeINtervalInMillisecond()
        {
            return finGen.getTimeINtervalInMillisecond();
        }
    }
}
