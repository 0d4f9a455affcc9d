/*
 * Wraps the fingerprint pipeline for a WinForms host. The constructor stores the caller's display
 * and image-processing objects, builds a signature filter and a helper from them, and creates the
 * layer that does the work. getFingerprint and the interval and type accessors all go straight to
 * that layer, which reads those settings when a fingerprint is requested. setPicture lets code on
 * any thread show a bitmap in the picture box.
 */
using System.Windows.Forms;
using System.Drawing;

using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.VideoSignatureFilter80;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.VideoFingerprintGeneratorFFMpeg80
{
    public class VideoFingerprintGenerator80 : I_VideoFingerprintGenerator
    {
        public RichTextBox display;
        internal PictureBox pictureBox1;
        public Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk;
        public Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp;
        internal Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70;
        internal Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70;
        internal Peldador.TransApplet80.VideoSignatureFilter80.VideoSignatureFilter80 sigGen;

        /// <summary>
        /// Application folder with a trailing backslash, so file names can be appended directly.
        /// </summary>
        internal string softwareDir = Application.StartupPath + '\\';


        /// <summary>
        /// Holds per-run state and settings; the accessors below read and write its fields
        /// directly.
        /// </summary>
        private VideoFingerprintGeneratorLayer imgSigLayer;

        internal Peldador.TransApplet80.Helper80.Helper80 h80;

        public VideoFingerprintGenerator80(

            RichTextBox display1,
            PictureBox pictureBox11,
            Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk1,
            Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp1,
            Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70_1,
            Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70_1
            )
        {
            display = display1;
            pictureBox1 = pictureBox11;
            imgpk = imgpk1;
            imgpp = imgpp1;
            ip70 = ip70_1;
            rd70 = rd70_1;

            sigGen = new Peldador.TransApplet80.VideoSignatureFilter80.VideoSignatureFilter80(display1, imgpk1, imgpp1, ip70_1, rd70_1);
            // h80 is assigned only after the layer is built; this works because the layer just
            // stores this reference and reads h80 later, when it logs.
            imgSigLayer = new VideoFingerprintGeneratorLayer(this);

            h80 = new Peldador.TransApplet80.Helper80.Helper80(display);
        }


        public VideoFingerPrint80 getFingerprint(string fileName)
        {
            return imgSigLayer.getFingerprint(fileName);
        }



        private delegate void setPictureDelegate(Bitmap bTmp);
        /// <summary>
        /// Off the UI thread it re-invokes itself synchronously through Invoke, so the image
        /// assignment and Refresh always run on the thread that owns pictureBox1.
        /// </summary>
        internal void setPicture(Bitmap bTmp)
        {
            if (pictureBox1.InvokeRequired)
            {
                setPictureDelegate mydelegate = new setPictureDelegate(setPicture);
                pictureBox1.Invoke(mydelegate, new object[] { bTmp });
            }
            else
            {
                pictureBox1.Image = bTmp;
                pictureBox1.Refresh();
            }
        }

        /// <summary>
        /// The value is handed to the layer's start call on the next getFingerprint; it is 1000
        /// unless changed.
        /// </summary>
        public void setTimeINtervalInMillisecond(int x)
        {
            imgSigLayer.timeINtervalInMillisecond = x;
        }

        public int getTimeINtervalInMillisecond()
        {
            return imgSigLayer.timeINtervalInMillisecond;
        }

        public int FingerprintType
        {
            get { return imgSigLayer.fingerprintType; }
            // Values other than 0 or 1 are ignored and leave the current type in place; for
            // example, setting 2 while the type is 0 keeps 0.
            set { if (value >= 0 && value <= 1) imgSigLayer.fingerprintType = value; }
        }

    }
}
