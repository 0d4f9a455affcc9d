/*
 * Segments one source image against a key image and turns the result into the layer's shared
 * result set. start_As_Phase1 checks that both files exist and loads them as bitmaps. It stores
 * the segmentation result in f.script.results_1N, then hands the source path to f.postP, which
 * fills rTemp. That rTemp is copied onto the layer, results_1N is replaced by an empty Results_1N,
 * and postP rebuilds the results from rTemp. A false from any step, or a caught exception, ends
 * the call with false.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.SampleSegment;

namespace Peldador.TransApplet80.ImageSignatureFilterSegment80
{
    internal class ABMBasedSegment
    {
        /// <summary>
        /// Built once in the constructor from the layer's a.d and script, then reused by every
        /// call.
        /// </summary>
        private Peldador.TransApplet80.SampleSegment.SampleSegment abmSeg;
        internal ImageSignatureFilterSegmentLayer f;

        public ABMBasedSegment(ImageSignatureFilterSegmentLayer f1)
        {
            f = f1;
            abmSeg = new Peldador.TransApplet80.SampleSegment.SampleSegment(f1.a.d, f1.script); 
        }

        /// <summary>
        /// The key file is checked before the source, so when both are missing only the key prompt
        /// appears; these prompts ignore canPrint.
        /// </summary>
        public bool start_As_Phase1(String sSource, String sKey)
        {
            if (!File.Exists(sKey))
            {
                f.appendText("Enter Tagging Keys!\n");
                return false;
            }
            if (!File.Exists(sSource))
            {
                f.appendText("Enter Source Images!\n");
                return false;
            }
            try
            {
                if (f.canPrint)
                    f.appendText("Start Segmentation!\n");

                f.script.results_1N = abmSeg.getSampleSegment((Bitmap)Bitmap.FromFile(sSource), (Bitmap)Bitmap.FromFile(sKey));

                if (f.canPrint)
                    f.appendText("Step 1, Segmentation, End!\n");

                // The first postP step runs only when segmentation produced a non-null result.
                if (f.script.results_1N == null)
                    return false;
                
                bool fr = f.postP.Segment_From_Results_to_rTemp(sSource);
                if (!fr) 
                    return false;

                f.rTemp = f.postP.rTemp;

                // The results are emptied before the second postP step so that it rebuilds them
                // from rTemp alone.
                f.script.results_1N = null;
                f.script.results_1N = new Results_1N();

                return f.postP.Segment_NoGenerateTwoFiles_From_rTemp_to_Results(sSource);

            }
            catch (Exception e)
            {
                f.appendText(e.ToString() + "\n");
                return false;
            }
        }
    }

}
