/*
 * Public entry point of the video matcher. The constructor wraps the RichTextBox in the output
 * helper and builds the layer, and every search is forwarded to that layer. The two batch methods
 * walk a library of unknown fingerprints and search each one against the loaded library. They
 * gather the text for the screen and for a file and merge the results into one VideoResult. The
 * eight properties accept values from 0 to 100 and write them into the layer's shared Parameters
 * object.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.VideoResult;
using Peldador.TransApplet80.VideoLibrary80;


namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    public class VideoMatchingEngine80 : I_VideoMatchingEngine
    {
        private RichTextBox richTextBox1;
        private VideoMatchingEngineLayer vLayer;
        internal Helper80.Helper80 h80;

        /// <summary>
        /// Per-call working fields for the batch methods. They are reset at the start of each call
        /// and shared by both batch methods.
        /// </summary>
        VideoFingerPrint80 vfMN;
        VideoResult.VideoResult vrMN;
        VideoResult.VideoResult vrMN_return;

        /// <summary>
        /// sb holds the screen text with "\n" line ends, and sbFile holds the file text with "\r\n"
        /// line ends.
        /// </summary>
        StringBuilder sb;
        StringBuilder sbFile;

        public VideoMatchingEngine80(RichTextBox r1 )
        {

            richTextBox1 = r1;
            // h80 must be set before the layer is built, because the layer's base constructor
            // reads a.h80 to create its matching objects.
            h80 = new Helper80.Helper80(r1);
            vLayer = new VideoMatchingEngineLayer(this);
        }

        /// <summary>
        /// Returns false, and stores nothing, when lib is null.
        /// </summary>
        public bool setLibrary(VideoLibrary80.VideoLibrary80 lib)
        {
            return vLayer.setLibrary(lib);
        }

        /// <summary>
        /// Compares two fingerprints with the matcher chosen by Parameter.videoType.
        /// </summary>
        public VideoResult.VideoResult findMatch11(VideoFingerPrint80 sig1, VideoFingerPrint80 sig2)
        {
            return vLayer.findMatch11(sig1, sig2);
        }
        /// <summary>
        /// Always uses the type 0 matcher, starting the comparison at the given offset in seconds.
        /// </summary>
        public VideoResult.VideoResult findMatch11(VideoFingerPrint80 unknown, VideoFingerPrint80 reference, float startTimeInseconds)
        {

            return vLayer.findMatch11(unknown, reference, startTimeInseconds);

        }
        /// <summary>
        /// Collects repeated hits of the unknown clip across the reference.
        /// </summary>
        public VideoResult.VideoResult findMatch11_MultipleInstance(VideoFingerPrint80 unknown, VideoFingerPrint80 reference)
        {
            return vLayer.findMatch11_MultipleInstance(unknown, reference);
        }

        public VideoResult.VideoResult findMatch(VideoFingerPrint80 sig)
        {
            return vLayer.findMatch(sig);
        }

        public VideoResult.VideoResult findMatch_MultipleInstance(VideoFingerPrint80 sig)
        {
            return vLayer.findMatch_MultipleInstance(sig);
        }

     

        /// <summary>
        /// Each of the four guards writes a message and returns null, so no file is written when
        /// the library or key folder is missing. Otherwise every unknown is matched against the
        /// whole loaded library. The method returns the merged result, which may be empty, and
        /// writes the text file named by b1_txt.
        /// </summary>
        public VideoResult.VideoResult findMatchMN(VideoLibrary80.VideoLibrary80 libUnknown, string b1_txt)
        {
            if (vLayer.imgLib == null)
            {
                h80.appendText("Please load a library first!\n");
                return null;
            }
            if (vLayer.imgLib.getList() == null)
            {
                h80.appendText("Please load a library first!\n");
                return null;
            }

            if (libUnknown == null)
            {
                h80.appendText("Please select a key folder!\n");
                return null;
            }
            if (libUnknown.getList() == null)
            {
                h80.appendText("Please select a key folder!\n");
                return null;
            }
            // Moves the list cursor back to the start, because an earlier walk can leave it at the
            // end.
            libUnknown.getList().Reset();

            sb = null;
            sb = new StringBuilder();

            sbFile = null;
            sbFile = new StringBuilder();

            vrMN_return = null;
            vrMN_return = new VideoResult.VideoResult();

            int index = 0;
            while (!libUnknown.getList().EndOfList())
            {
                vfMN = null;
                vfMN = libUnknown.getList().CurrentItem();

                vrMN = null;


                vrMN = vLayer.findMatch(vfMN);
                // A null result, such as one from a failed compatibility check, leaves the unknown
                // out of both texts and the merged result.
                if (vrMN != null)
                {
                    sb.Append(vfMN.getImageName() + "\n");
                    sb.Append(vrMN.toString() + "\n");


                    sbFile.Append(vfMN.getImageName() + '\r' + '\n');
                    sbFile.Append(vrMN.toStringTextFile() + '\r' + '\n');

                    vrMN_return.add(vrMN);
                }

                index++;
                // Clears the display after the 9th, 19th, 29th and later items, so the text box
                // does not keep growing during a long batch.
                if (index % 10 == 9)
                {
                    h80.setText("");
                }
                libUnknown.getList().Advance();

            }
            // Replaces the screen text with the full collected report once the loop ends.
            h80.setText(sb.ToString());
            createFileNN1(sbFile.ToString(), b1_txt);
            return vrMN_return;
        }



        /// <summary>
        /// Works like findMatchMN, but each unknown goes through the multiple-instance search, so
        /// one unknown can add several hits for the same reference.
        /// </summary>
        public VideoResult.VideoResult findMatchMN_MultipleInstance(VideoLibrary80.VideoLibrary80 libUnknown, string b1_txt)
        {
            if (vLayer.imgLib == null)
            {
                h80.appendText("Please load a library first!\n");
                return null;
            }
            if (vLayer.imgLib.getList() == null)
            {
                h80.appendText("Please load a library first!\n");
                return null;
            }

            if (libUnknown == null)
            {
                h80.appendText("Please select a key folder!\n");
                return null;
            }
            if (libUnknown.getList() == null)
            {
                h80.appendText("Please select a key folder!\n");
                return null;
            }
            libUnknown.getList().Reset();

            sb = null;
            sb = new StringBuilder();

            sbFile = null;
            sbFile = new StringBuilder();

            vrMN_return = null;
            vrMN_return = new VideoResult.VideoResult();

            int index = 0;
            while (!libUnknown.getList().EndOfList())
            {
                vfMN = null;
                vfMN = libUnknown.getList().CurrentItem();

                vrMN = null;


                vrMN = vLayer.findMatch_MultipleInstance(vfMN);
                if (vrMN != null)
                {
                    sb.Append(vfMN.getImageName() + "\n");
                    sb.Append(vrMN.toString() + "\n");


                    sbFile.Append(vfMN.getImageName() + '\r' + '\n');
                    sbFile.Append(vrMN.toStringTextFile() + '\r' + '\n');

                    vrMN_return.add(vrMN);
                }

                index++;
                if (index % 10 == 9)
                {
                    h80.setText("");
                }
                libUnknown.getList().Advance();

            }
            h80.setText(sb.ToString());
            createFileNN1(sbFile.ToString(), b1_txt);
            return vrMN_return;


        }

      
        /// <summary>
        /// Returns false, after writing a message, when the save reports failure or throws. On
        /// success it also asks the helper to open the new file.
        /// </summary>
        internal Boolean createFileNN1(string sContents, string b1File)
        {
            bool b = false;
            try
            {
                b = h80.saveFile(b1File, sContents);
                if (!b)
                {
                    h80.appendText(b1File + " creation fails!\n");
                    return false;
                }
                else
                {
                    h80.appendText(b1File + " has been created!\n");
                    h80.openFile(b1File);
                }

            }
            catch (Exception e)
            {
                h80.appendText(e.ToString() + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A value outside 0 to 100 is ignored without notice. For example, setting 150 keeps the
        /// earlier value.
        /// </summary>
        public int Blurring
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.blurring = value;
                }
            }
            get
            {
                return (vLayer.Parameter.blurring);
            }
        }
        public int Sensitivity
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.sensitivity = value;
                }
            }
            get
            {
                return (vLayer.Parameter.sensitivity);
            }
        }
        /// <summary>
        /// Maps to streamTolerance, not to singelFrameTolerance.
        /// </summary>
        public int Tolerance
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.streamTolerance = value;
                }
            }
            get
            {
                return (vLayer.Parameter.streamTolerance);
            }
        }

       


        /// <summary>
        /// Maps to streamThreshold.
        /// </summary>
        public int Threshold
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.streamThreshold = value;
                }
            }
            get
            {
                return (vLayer.Parameter.streamThreshold);
            }
        }

        #region Blur_Sen_Tol_BioImage
        /// <summary>
        /// These four properties map to the single-frame settings, with the same rule that values
        /// outside 0 to 100 are ignored.
        /// </summary>
        public int Blurring_BioImageFilter
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.singelFrameBlurring = value;
                }
            }
            get
            {
                return (vLayer.Parameter.singelFrameBlurring);
            }
        }
        public int Sensitivity_BioImageFilter
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.singleFrameSensitivity = value;
                }
            }
            get
            {
                return (vLayer.Parameter.singleFrameSensitivity);
            }
        }
        public int Tolerance_BioImageFilter
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.singelFrameTolerance = value;
                }
            }
            get
            {
                return (vLayer.Parameter.singelFrameTolerance);
            }
        }

        public int Threshold_BioImageFilter
        {
            set
            {
                if (value >= 0 && value <= 100)
                {
                    vLayer.Parameter.singleFrameThreshold = value;
                }
            }
            get
            {
                return (vLayer.Parameter.singleFrameThreshold);
            }
        }
        #endregion
    }
}
