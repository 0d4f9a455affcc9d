/*
 * Runs four segmentation passes (connection, histogram, RGB color, then HSI color) in that fixed
 * order, over either a list of image files or one file. It gathers every accepted segment into one
 * shared result set. Each pass loads each image, shows it in the picture box, asks one segmenter
 * for matches in rTemp and merges them into rResults through postProcessingROI_1N_1. The first
 * pass that throws stops the run, so later passes never execute and the caller gets null. After
 * the passes, rResults is sorted into script.results_1N, which is also what the public entry
 * points return.
 */
using System.Threading;


using System;

using System.Drawing;



using System.Windows.Forms;

namespace Peldador.TransApplet80.ModelBasedSegments
{	
    class ModelBasedSegmentsLayer : ModelBasedSegmentsLayerLow
    {
           
        public ModelBasedSegmentsLayer (ModelBasedSegments d) : base(d) { }

	
        /*******************************************/
	
        internal Peldador.TransApplet80.Results_1N80.Results_1N getSampleSegment(string[] sInput) {
            // start and the list-based passes read inputImageList, so it has to be set before
            // start runs; a null array makes the first pass throw on Length, which is caught and
            // ends the run with null.
            inputImageList = sInput;

            bool bSuccess = start();
            if (!bSuccess) return null;
            // Returns the result stored on the script, so the next run on this object overwrites
            // what this call handed out.
            return a.script.results_1N;
        }	// end getSampleSegment
        /*******************************************/

        public Peldador.TransApplet80.Results_1N80.Results_1N getSampleSegment(string singleInput) {
            bool bSuccess = startSingle(singleInput);
            if (!bSuccess) return null;
            return a.script.results_1N;
        }	// end getSampleSegment    

        /*******************************************/

        // Step1 Start
        internal bool start() {
            bool bSuccess = Step1();
            // start reports false both for a failed pass and for an empty result, and logs the
            // same message in either case.
            if (!bSuccess) { appendText("No subimage Segments found!\n");  return false;}

            return bSuccess;
        }	// end start()
        
        
        internal bool Step1() {
            try {
                // Fresh result sets for each run: rResults collects across all four passes and all
                // images, while rTemp holds only the latest segmenter output.
                rResults = null;
                rResults = new Peldador.TransApplet80.Results_1N80.Results_1N();
                rTemp = new Peldador.TransApplet80.Results_1N80.Results_1N();

                // ** Connection Segmentation **
                bool bSuccess = Connection_Step20();
                if (!bSuccess) { return false; }
                // ** Histogram Segmentation **
                bSuccess = Histogram_Step21();
                if (!bSuccess) { return false; }
                // ** Color, RGB Segmentation **
                bSuccess = Color_Step22();
                if (!bSuccess) { return false; }
                // ** Color, HSI Segmentation **
                bSuccess = ColorHSI_Step23();
                if (!bSuccess) { return false; }



                if (rResults == null) return false;

                // An empty rResults, for example when every segmenter reports no match, counts as
                // failure, so start logs that no segments were found and the caller gets null.
                if (rResults.getNumberOfMatches() == 0) return false;

                // Example: two images where each segmenter returns three matches give 2 × 4 × 3 =
                // 24 rows here, because addAll keeps every extra match; sort orders them and the
                // result is published on the script.
                a.script.results_1N = rResults.sort();

                if (a.script.results_1N.getNumberOfMatches() > 0) {
                    // Only the summary logging follows; the sorted results are already stored on
                    // the script at this point.
                    postProcessingROI_1N_2Layers();
                } else appendText("Model Based Segment: No Match!\n");

                return bSuccess;
            }
            catch (Exception e) {
                appendText(e.ToString());
                return false;
            }
        }	// end Step1()


        // --------------------

        // ** Connection Segment method **
        internal bool Connection_Step20() {
            try {

                if (canPrint) appendText("First Set of Image processing Filters! \n");
                // One file that fails to load or segment throws out of the whole loop, so the pass
                // returns false even if earlier files succeeded; rows already merged stay in
                // rResults.
                for (int counter = 0; counter < inputImageList.Length; counter++) {
                        String sSource = inputImageList[counter];

			appendText("" +counter + ". " +sSource + "\n");

                        // Goes through setPicture, which switches to the picture box's thread when
                        // called from another one.
                        setPicture((Bitmap)Image.FromFile(sSource));
                        rTemp = null;
                        rTemp = a.conSeg.getConnectionSegment(sSource);

                        // The return value is ignored: a null or no-match result only logs a
                        // message, and the loop moves on to the next file.
                        postProcessingROI_1N_1(sSource);
                    } // end for

                Thread.Sleep(10);
            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end Connection_Step20()

        // ** Histogram Segmentation **
        internal bool Histogram_Step21() {
            try {
                if (canPrint) appendText("First Set of Image processing Filters! \n");
                for (int counter = 0; counter < inputImageList.Length; counter++) {
                    String sSource = inputImageList[counter];

		    appendText("" +counter + ". " +sSource + "\n");

                    a.pictureBox4.Image = Image.FromFile(sSource);
                    rTemp = null;

                    // The histogram segmenter takes a Bitmap built from the file, whereas the
                    // other three segmenters take the path.
                    rTemp = a.hSeg.getHistogramSegment(new Bitmap(sSource));

                    postProcessingROI_1N_1(sSource);
                }

                Thread.Sleep(10);
            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end Histogram_Step21

        // ** Color, RGB Segmentation **
        internal bool Color_Step22() {
            try {
                if (canPrint) appendText("First Set of Image processing Filters! \n");
                for (int counter = 0; counter < inputImageList.Length; counter++) {
                    String sSource = inputImageList[counter];
                    appendText("" +counter + ". " +sSource + "\n");

                    a.pictureBox4.Image = Image.FromFile(sSource);
                    rTemp = null;

                    rTemp = a.colorSeg.getConnectionSegment(sSource);

                    postProcessingROI_1N_1(sSource);
                }

                Thread.Sleep(10);
            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end Color_Step22

        // ** Color, HSI Segmentation **
        internal bool ColorHSI_Step23() {
            try {
                if (canPrint) appendText("First Set of Image processing Filters! \n");
                for (int counter = 0; counter < inputImageList.Length; counter++) {
                    String sSource = inputImageList[counter];
                    appendText("" +counter + ". " +sSource + "\n");
                    a.pictureBox4.Image = Image.FromFile(sSource);
                    rTemp = null;

                    // The HSG segmenter gets a second argument of 0 in both the list and the
                    // single-file paths.
                    rTemp = a.colorSegHSI.getConnectionSegment(sSource,0);

                    postProcessingROI_1N_1(sSource);
                }
                Thread.Sleep(10);
            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end ColorHSI_Step23



        // ****************************************** //
        protected bool postProcessingROI_1N_2() {
              return false;
        } // end postProcessingROI_1N_2       
        
        /******************************/
        
        internal bool startSingle(string singleInput) {
            bool bSuccess = Step1_Single(singleInput);
            // Any failing pass in the single-file path is reported with this one generic message
            // after the pass's own exception text.
            if (!bSuccess) {appendText("Layer 1 fails\n"); return false; }

            return bSuccess;
        }	// end startSingle()
        
        /// <summary>
        /// Same pass order as Step1 but on one file; it neither checks for an empty rResults nor
        /// prints the match summary, so an image with no segments still returns true.
        /// </summary>
        internal bool Step1_Single(string singleInput) {
            try {
                rResults = null;
                rResults = new Peldador.TransApplet80.Results_1N80.Results_1N();
                rTemp = new Peldador.TransApplet80.Results_1N80.Results_1N();

                // ** Connection Segmentation **
                bool bSuccess = ConnectionSingle_Step20(singleInput);
                if (!bSuccess) { return false; }
                // ** Histogram Segmentation **
                bSuccess = HistogramSingle_Step21(singleInput);
                if (!bSuccess) { return false; }
                // ** Color, RGB Segmentation **
                bSuccess = Color_Step22(singleInput);
                if (!bSuccess) { return false; }
                // ** Color, HSI Segmentation **
                bSuccess = ColorHSI_Step23(singleInput);
                if (!bSuccess) { return false; }

                a.script.results_1N = rResults.sort();

                
                return bSuccess;
            }
            catch (Exception e) {
                appendText(e.ToString());
                return false;
            }
        }	// end Step1_Single        
        
        /// <summary>
        /// Logs the sorted results and their count; Step1 calls it only when at least one match
        /// remains after sorting.
        /// </summary>
        protected bool postProcessingROI_1N_2Layers() {
            appendText(a.script.results_1N.toStringNN() + "\n");
            appendText("" + a.script.results_1N.getNumberOfMatches() + " matches!\n");
            return true;
        }	// end postProcessingROI_1N_2Layers       
        
        
    }	// end class ModelBasedSegmentsLayer		


}	// end namespace
