/*
 * Builds four per-video fingerprint filters and one unsupervised filter, and gives callers one
 * entry point for fingerprinting, building and loading libraries, and matching. The filters come
 * in key and reference pairs, one pair for each of two extraction pipelines (the plain filter and
 * the FFMpeg filter). They all share one set of image packet, pre-processing, processing and
 * reduction objects. The unsupervised filter is handed all four filters, and library work and 1:N
 * or M:N searches go straight to it. Every method except the three fingerprint getters catches
 * exceptions, writes them to the rich text box through the helper, and returns false or null
 * instead.
 */
using System;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.ImagePacket80;

using Peldador.TransApplet80.ImagePreProcessing80;

using Peldador.TransApplet80.VideoFingerPrint;

using Peldador.TransApplet80.ImageProcessing80;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.VideoUnSupervisedFilter80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.VideoFingerprintFilter80;



using Peldador.TransApplet80.VideoResult;
using Peldador.TransApplet80.VideoFingerprintFilterFFMPeg80;



namespace Peldador.TransApplet80.VideoEntryPoint80
{
    /// <summary>
    /// The contract offers findMatch11 and findMatch1N with either file paths or already extracted
    /// fingerprints, so callers can reuse a fingerprint across several searches instead of
    /// extracting it again.
    /// </summary>
    public interface I_VideoEntryPoint
    {
        VideoFingerPrint80 getKeyFingerprint(String unknownVideo);
        bool createFingerprintLibrary(String[] imageAbsoultePath, String a1_txt);
        bool loadLibrary(String libFile);
        bool loadAdditionalLibrary(String libFile);
        bool loadAdditionalLibraries(String[] libFiles);
        bool loadLibraries(String[] libFiles);
        VideoResult.VideoResult findMatch11(String unknown, String reference);
        VideoResult.VideoResult findMatch1N(String unknown);
        VideoResult.VideoResult findMatch11(VideoFingerPrint80 unknown, VideoFingerPrint80 reference);
        VideoResult.VideoResult findMatch1N(VideoFingerPrint80 unknown);
    }

    /// <summary>
    /// Besides the interface, the class exposes the FFMpeg variants, the single-string library
    /// loaders and the M:N and multiple-instance searches.
    /// </summary>
    public class VideoEntryPoint80 : I_VideoEntryPoint
    {


        /// <summary>
        /// These image helper objects are passed by reference to every filter built in the
        /// constructors, so any state they keep is shared by the key, reference and unsupervised
        /// filters alike.
        /// </summary>
        public ImagePacket80.ImagePacket80 imgpk;
        public ImagePreProcessing80.ImagePreProcessing80 imgpp;
        public ImageProcessing80.ImageProcessing80 ip70;

        public ReductionFilter80.ReductionFilter80 rd70;

        /// <summary>
        /// The key picture box goes only to the key filters; the search picture box goes to the
        /// reference filters and the unsupervised filter.
        /// </summary>
        RichTextBox richText1;
        PictureBox pictureBoxKey1;
        PictureBox pictureBoxSearch1;
        /// <summary>
        /// Every catch block writes its exception text through this helper, which targets the same
        /// rich text box as the filters.
        /// </summary>
        internal Helper80.Helper80 h80;

        /// <summary>
        /// Both filters have the same type and the same shared helpers; they differ only in the
        /// picture box they are given. Unknown videos go through the key filter and reference
        /// videos through the reference filter.
        /// </summary>
        public VideoFingerprintFilter80.VideoFingerprintFilter80 vFinFilterKey;
        public VideoFingerprintFilter80.VideoFingerprintFilter80 vFinFilterRef;
        /// <summary>
        /// Does the library building, library loading and matching; the constructors attach the
        /// four per-video filters to it.
        /// </summary>
        public VideoUnSupervisedFilter80.VideoUnSupervisedFilter80 filterUn;
        public VideoFingerPrint80 videoFingerPrint;

        public VideoResult.VideoResult videoResult;
        /// <summary>
        /// Same key and reference split as above, but taken from the FFMpeg filter namespace.
        /// </summary>
        public VideoFingerprintFilterFFMPeg80.VideoFingerprintFilter80 vFinFilterKeyFFMpeg;
        public VideoFingerprintFilterFFMPeg80.VideoFingerprintFilter80 vFinFilterFFMPegRef;



        /// <summary>
        /// Creates its own image helpers, so this instance does not share them with any other
        /// object.
        /// </summary>
        public VideoEntryPoint80(RichTextBox display1, PictureBox pictureBoxKey11, PictureBox pictureBoxSearch11)
        {
            this.richText1 = display1;
            this.pictureBoxKey1 = pictureBoxKey11;
            this.pictureBoxSearch1 = pictureBoxSearch11;

            imgpk = new ImagePacket80.ImagePacket80();
            imgpp = new ImagePreProcessing80.ImagePreProcessing80(this.richText1);
            ip70 = new ImageProcessing80.ImageProcessing80();
            rd70 = new ReductionFilter80.ReductionFilter80();


            h80 = new Helper80.Helper80(display1);

            vFinFilterKey = new VideoFingerprintFilter80.VideoFingerprintFilter80(this.richText1, pictureBoxKey11, imgpk, imgpp, ip70, rd70);
            vFinFilterRef = new VideoFingerprintFilter80.VideoFingerprintFilter80(this.richText1, pictureBoxSearch11, imgpk, imgpp, ip70, rd70);


            filterUn = new VideoUnSupervisedFilter80.VideoUnSupervisedFilter80(this.richText1, pictureBoxSearch11, imgpk, imgpp, ip70, rd70);


            vFinFilterKeyFFMpeg = new VideoFingerprintFilterFFMPeg80.VideoFingerprintFilter80(this.richText1, pictureBoxKey11, imgpk, imgpp, ip70, rd70);
            vFinFilterFFMPegRef = new VideoFingerprintFilterFFMPeg80.VideoFingerprintFilter80(this.richText1, pictureBoxSearch11, imgpk, imgpp, ip70, rd70);


            // Attaching the filters has to come after they are constructed; until these
            // assignments run, the unsupervised filter does not hold the same key and reference
            // instances this class uses.
            filterUn.vFinFilterKeyExternal = null;
            filterUn.vFinFilterKeyExternal = vFinFilterKey;
            filterUn.vFinFilterRefExternal = null;
            filterUn.vFinFilterRefExternal = vFinFilterRef;

            filterUn.vFinFilterKeyExternalFFMpeg = null;
            filterUn.vFinFilterKeyExternalFFMpeg = vFinFilterKeyFFMpeg;
            filterUn.vFinFilterRefExternalFFMpeg = null;
            filterUn.vFinFilterRefExternalFFMpeg = vFinFilterFFMPegRef;

        }


     

        /// <summary>
        /// Uses helper objects supplied by the caller, so their state is shared with whatever else
        /// the caller passed them to.
        /// </summary>
        public VideoEntryPoint80(RichTextBox display1, PictureBox pictureBoxKey11, PictureBox pictureBoxSearch11,
            ImagePacket80.ImagePacket80 imgpk1, ImagePreProcessing80.ImagePreProcessing80 imgpp1, ImageProcessing80.ImageProcessing80 ip70_1, ReductionFilter80.ReductionFilter80 rd70_1)
        {
            this.richText1 = display1;
            this.pictureBoxKey1 = pictureBoxKey11;
            this.pictureBoxSearch1 = pictureBoxSearch11;

            imgpk = imgpk1;
            imgpp = imgpp1;
            ip70 = ip70_1;
            rd70 = rd70_1;



            h80 = new Helper80.Helper80(display1);

            vFinFilterKey = new VideoFingerprintFilter80.VideoFingerprintFilter80(this.richText1, pictureBoxKey11, imgpk, imgpp, ip70, rd70);
            vFinFilterRef = new VideoFingerprintFilter80.VideoFingerprintFilter80(this.richText1, pictureBoxSearch11, imgpk, imgpp, ip70, rd70);


            // Gets the caller's parameters directly; these are the same references that were just
            // stored in the fields, so the result is the same as in the other constructor.
            filterUn = new VideoUnSupervisedFilter80.VideoUnSupervisedFilter80(this.richText1, pictureBoxSearch11, imgpk1, imgpp1, ip70_1, rd70_1);

            vFinFilterKeyFFMpeg = new VideoFingerprintFilterFFMPeg80.VideoFingerprintFilter80(this.richText1, pictureBoxKey11, imgpk, imgpp, ip70, rd70);
            vFinFilterFFMPegRef = new VideoFingerprintFilterFFMPeg80.VideoFingerprintFilter80(this.richText1, pictureBoxSearch11, imgpk, imgpp, ip70, rd70);

            // Wires the unsupervised filter to the four filters just created, as the first
            // constructor does.
            filterUn.vFinFilterKeyExternal = vFinFilterKey;
            filterUn.vFinFilterRefExternal = vFinFilterRef;
            filterUn.vFinFilterKeyExternalFFMpeg = vFinFilterKeyFFMpeg;
            filterUn.vFinFilterRefExternalFFMpeg = vFinFilterFFMPegRef;

        }


        ////////////////////////////////////////////////////////////////////////////////////////////////////////        
        public VideoFingerPrint80 getKeyFingerprint(String unknownVideo)
        {


            // Has no try/catch, so an exception from extraction reaches the caller instead of
            // being logged.
            return this.vFinFilterKey.getFingerprint(unknownVideo);

        }

        /// <summary>
        /// Uses the reference filter, so any display goes to the search picture box rather than the
        /// key box.
        /// </summary>
        public VideoFingerPrint80 getRefrenceFingerprint(String unknownVideo)
        {


            return this.vFinFilterRef.getFingerprint(unknownVideo);

        }

        /// <summary>
        /// Key-side FFMpeg extraction; no public getter here returns a reference-side FFMpeg
        /// fingerprint.
        /// </summary>
        public VideoFingerPrint80 getKeyFingerprintFFMpeg(String unknownVideo)
        {


            return this.vFinFilterKeyFFMpeg.getFingerprint(unknownVideo);

        }


         

        /// <summary>
        /// A null path array logs "Invalid File!" and returns false. A null unsupervised filter
        /// returns false without a message. Otherwise the filter's own result is returned, and any
        /// exception is logged and turned into false.
        /// </summary>
        public bool createFingerprintLibrary(String[] imageAbsoultePath, String a1_txt)
        {

            try
            {
                if (imageAbsoultePath == null)
                {

                    h80.appendText("Invalid File!\n");
                    return false;

                }
                if (filterUn == null)
                    return false;

                return filterUn.createFingerprintLibrary(imageAbsoultePath, a1_txt);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }

        /// <summary>
        /// Same checks as createFingerprintLibrary, but the library is built through the
        /// unsupervised filter's FFMpeg method.
        /// </summary>
        public bool createFingerprintLibraryFFMpeg(String[] imageAbsoultePath, String a1_txt)
        {

            try
            {
                if (imageAbsoultePath == null)
                {

                    h80.appendText("Invalid File!\n");
                    return false;

                }
                if (filterUn == null)
                    return false;

                return filterUn.createFingerprintLibraryFFMpeg(imageAbsoultePath, a1_txt);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }

        /// <summary>
        /// The only loader that passes on the unsupervised filter's own success value.
        /// </summary>
        public bool loadLibrary(String libFile)
        {
            try
            {
                return filterUn.loadLibrary(libFile);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }

        /// <summary>
        /// The filter's result is not checked, so this returns true whenever no exception is
        /// thrown.
        /// </summary>
        public bool loadAdditionalLibrary(String libFile)
        {
            try
            {
                filterUn.loadAdditionalLibrary(libFile);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }

        /// <summary>
        /// Array form of the additional loader; any exception from any file gives false, and
        /// otherwise the result is always true.
        /// </summary>
        public bool loadAdditionalLibraries(String[] libFiles)
        {
            try
            {
                filterUn.loadAdditionalLibraries(libFiles);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }


        /// <summary>
        /// Array counterpart of loadLibrary, but it returns true whenever no exception escapes
        /// rather than the filter's result.
        /// </summary>
        public bool loadLibraries(String[] libFiles)
        {
            try
            {
                filterUn.loadLibraries(libFiles);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }

        /// <summary>
        /// Single-string overload, outside the interface, that forwards the string unchanged to the
        /// filter's loadAdditionalLibraries.
        /// </summary>
        public bool loadAdditionalLibraries(String libFiles)
        {
            try
            {
                filterUn.loadAdditionalLibraries(libFiles);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }


        /// <summary>
        /// Single-string overload of loadLibraries, outside the interface; it returns true unless
        /// an exception is thrown.
        /// </summary>
        public bool loadLibraries(String libFiles)
        {
            try
            {
                filterUn.loadLibraries(libFiles);
            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return false;

            }

            return true;

        }

        /// <summary>
        /// The unknown path is fingerprinted with the key filter and the reference path with the
        /// reference filter, then both are compared 1:1. Any failure, including one during
        /// extraction, returns null, so callers must check for null.
        /// </summary>
        public VideoResult.VideoResult findMatch11(String unknown, String reference)
        {

            try
            {
                VideoFingerPrint80 finPrntKey;

                VideoFingerPrint80 finPrntS;



                finPrntKey = vFinFilterKey.getFingerprint(unknown);

                finPrntS = vFinFilterRef.getFingerprint(reference);

                VideoResult.VideoResult r = filterUn.findMatch11(finPrntKey, finPrntS);



                return r;

            }
            catch (Exception e)
            {
                h80.appendText(e.ToString() + "\n");
                return null;


            }


        }

        /// <summary>
        /// Only extraction uses the FFMpeg filters; the comparison still goes through the same
        /// findMatch11 of the unsupervised filter.
        /// </summary>
        public VideoResult.VideoResult findMatch11FFMpeg(String unknown, String reference)
        {

            try
            {
                VideoFingerPrint80 finPrntKey;

                VideoFingerPrint80 finPrntS;



                finPrntKey = vFinFilterKeyFFMpeg.getFingerprint(unknown);

                finPrntS = vFinFilterFFMPegRef.getFingerprint(reference);

                VideoResult.VideoResult r = filterUn.findMatch11(finPrntKey, finPrntS);



                return r;

            }
            catch (Exception e)
            {
                h80.appendText(e.ToString() + "\n");
                return null;


            }


        }

        /// <summary>
        /// Skips extraction entirely, so fingerprints can come from either pipeline's getters.
        /// </summary>
        public VideoResult.VideoResult findMatch11(VideoFingerPrint80 unknown, VideoFingerPrint80 reference)
        {

            try
            {
               VideoResult.VideoResult r = filterUn.findMatch11(unknown, reference);



                return r;

            }
            catch (Exception e)
            {
                h80.appendText(e.ToString() + "\n");
                return null;


            }


        }

        /// <summary>
        /// Passes the path itself, so extraction for the 1:N search happens inside the unsupervised
        /// filter rather than through the key filter here.
        /// </summary>
        public VideoResult.VideoResult findMatch1N(String unknown)
        {

            try
            {

                VideoResult.VideoResult r = filterUn.findMatch1N(unknown);
                return r;

            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return null;

            }


        }

        /// <summary>
        /// Searches with a fingerprint the caller already holds, for example one returned by
        /// getKeyFingerprint.
        /// </summary>
        public VideoResult.VideoResult findMatch1N(VideoFingerPrint80 unknown)
        {

            try
            {

                VideoResult.VideoResult r = filterUn.findMatch1N(unknown);
                return r;

            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return null;

            }


        }

        /// <summary>
        /// Forwards to the unsupervised filter's findMatch_MultipleInstance; like the other
        /// searches, an exception gives null.
        /// </summary>
        public VideoResult.VideoResult findMatch1N_MultipleInstance(VideoFingerPrint80 unknown)
        {

            try
            {

                VideoResult.VideoResult r = filterUn.findMatch_MultipleInstance(unknown);
                return r;

            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return null;

            }


        }


        /// <summary>
        /// Both strings pass unchanged to the unsupervised filter's M:N search, which receives the
        /// output file path as well.
        /// </summary>
        public VideoResult.VideoResult findMatchMN(String a2_txt, String outputFile)
        {

            try
            {
                VideoResult.VideoResult r = filterUn.findMatchMN(a2_txt, outputFile);

                return r;


            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return null;

            }


        }

        /// <summary>
        /// Multiple-instance form of findMatchMN with the same arguments; an exception is logged
        /// and gives null.
        /// </summary>
        public VideoResult.VideoResult findMatchMN_MultipleInstance(String a2_txt, String outputFile)
        {

            try
            {
                VideoResult.VideoResult r = filterUn.findMatchMN_MultipleInstance(a2_txt, outputFile);

                return r;


            }
            catch (Exception e)
            {

                h80.appendText(e.ToString() + "\n");
                return null;

            }


        }

 



    }
}
