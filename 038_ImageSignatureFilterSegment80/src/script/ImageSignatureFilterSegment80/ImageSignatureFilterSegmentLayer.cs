/*
 * Chains a phase-1 segmentation with a phase-2 output step and reports one success flag.
 * Model-based overloads start with modelbasedSeg. Sample-based overloads start with abmSeg for one
 * image and abmSegN for an image array. These fields are reached through the base class. If phase
 * 1 returns false, that false is passed back and phase 2 is skipped. In phase 2, library calls use
 * Tagging_1_to_1_Layer2_start for one image and Tagging_1_to_N_Layer2_start for an array. Every
 * image-file call uses Image_1_to_1_Layer2_start, and each phase-2 step gets fileName.
 */
using System;
using System.Windows.Forms;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ModelBasedSegments;
using Peldador.TransApplet80.SampleSegment;

namespace Peldador.TransApplet80.ImageSignatureFilterSegment80
{
    internal class ImageSignatureFilterSegmentLayer : ImageSignatureFilterSegmentLayerLow
    {
        internal ImageSignatureFilterSegmentLayer(ImageSignatureFilterSegment80 a1)
            : base(a1)
        {
        }

        /// <summary>
        /// startSingle_AsPhase1 takes only the path, so fileName reaches only the tagging step.
        /// </summary>
        public bool getSegmentLibrary_Modelbased(String imageAbsolutePath, String fileName)
        {
            bool r = modelbasedSeg.startSingle_AsPhase1(imageAbsolutePath);
            if (!r)
                return r;
            r = Tagging_1_to_1_Layer2_start(fileName);
            return r;
        }

        /// <summary>
        /// Here fileName is passed to both phase 1 and the 1-to-N tagging.
        /// </summary>
        public bool getSegmentLibrary_Modelbased(String[] imageAbsolutePath, String fileName)
        {
            bool r = modelbasedSeg.start_AsPhase1(imageAbsolutePath, fileName);
            if (!r)
                return r;
            r = Tagging_1_to_N_Layer2_start(fileName);
            return r;
        }

        public bool getSegmentLibrary(String[] imageAbsolutePath, String[] IDs, String[] xs, String[] ys, String[] ws, String[] hs, String fileName, int theIndex)
        {
            return true;
        }

        public bool getSegmentLibrary(String[] imageAbsolutePath, String[] IDs, String[] xs, String[] ys, String[] ws, String[] hs, String fileName)
        {
            return true;
        }

        /// <summary>
        /// abmSeg treats imageAbsolutePath as the source and sampleImageAbsolutePath as the key, so
        /// a missing key file prints a prompt and returns false before tagging.
        /// </summary>
        public bool getSegmentLibrary_Samplebased(String imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            bool r = abmSeg.start_As_Phase1(imageAbsolutePath, sampleImageAbsolutePath);
            if (!r)
                return r;
            r = Tagging_1_to_1_Layer2_start(fileName);
            return r;
        }

        /// <summary>
        /// Every image in the array is segmented against the one sample image, and the result goes
        /// to 1-to-N tagging.
        /// </summary>
        public bool getSegmentLibrary_Samplebased(String[] imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            bool r = abmSegN.start_As_Phase1(imageAbsolutePath, sampleImageAbsolutePath);
            if (!r)
                return r;
            r = Tagging_1_to_N_Layer2_start(fileName);
            return r;
        }

        public bool getImageFiles_Modelbased(String imageAbsolutePath, String fileName)
        {
            bool r = modelbasedSeg.startSingle_AsPhase1(imageAbsolutePath);
            if (!r)
                return r;
            r = Image_1_to_1_Layer2_start(fileName);
            return r;
        }

        public bool getImageFiles_Samplebased(String imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            bool r = abmSeg.start_As_Phase1(imageAbsolutePath, sampleImageAbsolutePath);
            if (!r)
                return r;
            r = Image_1_to_1_Layer2_start(fileName);
            return r;
        }

        /// <summary>
        /// Phase 1 matches the array library variant, but phase 2 uses the 1-to-1 image step
        /// instead of 1-to-N tagging.
        /// </summary>
        public bool getImageFiles_Modelbased(String[] imageAbsolutePath, String fileName)
        {
            bool r = modelbasedSeg.start_AsPhase1(imageAbsolutePath, fileName);
            if (!r)
                return r;
            r = Image_1_to_1_Layer2_start(fileName);
            return r;
        }

        /// <summary>
        /// Phase 1 matches the array sample-based library variant, and phase 2 again uses the
        /// 1-to-1 image step.
        /// </summary>
        public bool getImageFiles_Samplebased(String[] imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            bool r = abmSegN.start_As_Phase1(imageAbsolutePath, sampleImageAbsolutePath);
            if (!r)
                return r;
            r = Image_1_to_1_Layer2_start(fileName);
            return r;
        }

    }
}
