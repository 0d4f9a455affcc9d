/*
 * Provides the single-file versions of the four segmentation passes. It also holds the merge
 * routine that every pass, list or single, uses to move a segmenter's output from rTemp into
 * rResults. Each pass loads the file into the picture box, stores one segmenter's result in rTemp
 * and calls postProcessingROI_1N_1; a thrown exception is logged and turned into false. The merge
 * takes the first match of a successful result and then up to nineteen more, tagging each with the
 * file's ID, name and directory obtained from h80.
 */
using System.Threading;


using System;

using System.Drawing;


using System.Windows.Forms;

namespace Peldador.TransApplet80.ModelBasedSegments
{
    class ModelBasedSegmentsLayerLow : ModelBasedSegmentsLayerData
    {
        
        public ModelBasedSegmentsLayerLow(ModelBasedSegments d) : base(d) {}

        internal bool ConnectionSingle_Step20(string sSource) {
            try {

                if (canPrint) appendText("First Set of Image processing Filters! \n");
                
                        // An unreadable file throws here, before the segmenter runs, and the pass
                        // returns false.
                        setPicture((Bitmap)Image.FromFile(sSource));

                        rTemp = null;

                        rTemp = a.conSeg.getConnectionSegment(sSource);
                        
                        postProcessingROI_1N_1(sSource);

            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end ConnectionSingle_Step20()


        internal bool HistogramSingle_Step21(string sSource) {
            try {
                if (canPrint) appendText("First Set of Image processing Filters! \n");
                        a.pictureBox4.Image =  Image.FromFile(sSource);
                        rTemp = null;

                        rTemp = a.hSeg.getHistogramSegment(new Bitmap(sSource));

                        postProcessingROI_1N_1(sSource);

                Thread.Sleep(10);
            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end HistogramSingle_Step21    
    
    
        internal bool Color_Step22(string sSource) {
            try {
                if (canPrint) appendText("First Set of Image processing Filters! \n");
                        a.pictureBox4.Image =  Image.FromFile(sSource);

                        rTemp = null;

                        rTemp = a.colorSeg.getConnectionSegment(sSource);
                        postProcessingROI_1N_1(sSource);

                Thread.Sleep(10);
            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end Color_Step22

        internal bool ColorHSI_Step23(string sSource) {
            try {
                if (canPrint) appendText("First Set of Image processing Filters! \n");
                        a.pictureBox4.Image =  Image.FromFile(sSource);
                        rTemp = null;

                        rTemp = a.colorSegHSI.getConnectionSegment(sSource,0);
                        postProcessingROI_1N_1(sSource);

                Thread.Sleep(10);
            }
            catch (Exception e) {
                appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }	// end ColorHSI_Step23
        





        /// <summary>
        /// Needs rResults to exist, so Step1 or Step1_Single must have created it; sSource is the
        /// full path, which h80 splits into file name, ID and directory for every added row.
        /// </summary>
        protected bool postProcessingROI_1N_1(String sSource) {

            // A null or unsuccessful rTemp adds nothing and returns false; the passes ignore this
            // value, so they still count as successful.
            if (rTemp == null) { appendText("NeuralNet 1:1 Matching fails (GUI)!\n"); return false; }

            if (! rTemp.getStatus()) { appendText("No Match!\n"); return false; }

            String sFile = a.h80.getFileName(sSource );
            
            rResults.addImageID(a.h80.getIDFromFileName(sFile));
            rResults.addImageName(sFile);
            rResults.addImagePath(a.h80.getDirectory(sSource));
            // Index 0 is added with no overlap test, so each successful segmenter call contributes
            // at least one row.
            rResults.addScore(rTemp.getScore(0));
            rResults.addX(rTemp.getX(0));
            rResults.addY(rTemp.getY(0));
            rResults.addW(rTemp.getW(0));
            rResults.addH(rTemp.getH(0));
            
            // Every row gets R and S of "0" and the same literal key strings, both here and for
            // the extra matches below.
            rResults.addR("0");
            rResults.addS("0");

            rResults.addKey0("Key0");
            rResults.addKey1("Key1");
            rResults.addKey2("Key2");
            rResults.addKey3("Key3");
            rResults.addKey4("Key4");
            rResults.addKey5("Key5");
            rResults.addKey6("Key6");
            rResults.addKey7("Key7");
            rResults.addKey8("Key8");
            rResults.addKey9("Key9");

            // verify if segment in overlapping
              for (int i = 1; i < rTemp.getNumberOfMatches() && i < 20; i++) {
                // The loop starts at 1 because index 0 was added above, and it stops before 20, so
                // one call adds at most 20 rows; for example, 25 matches yield rows for indices 0
                // to 19 only.
                bool bAdd = true;
                for (int j = 0; j < rResults.getNumberOfMatches(); j++) {
                    // Compares the candidate box with every row already in rResults, including
                    // rows from other files and earlier passes; a returned value above percentCut
                    // clears bAdd.
                    int perc = ov.getPercentage(
                        rTemp.getX(i), rTemp.getY(i), rTemp.getW(i), rTemp.getH(i),
                        rResults.getX(j), rResults.getY(j), rResults.getW(j), rResults.getH(j));
                    if (perc > percentCut) bAdd = false;
                    // With addAll true, this resets bAdd after every comparison, so overlap never
                    // excludes a match; with addAll false, one comparison above percentCut keeps
                    // the match out.
                    if (addAll) bAdd = true;
                }
                if (bAdd) {
                    rResults.addImageID(a.h80.getIDFromFileName(sFile));
                    rResults.addImageName(sFile);
                    rResults.addImagePath(a.h80.getDirectory(sSource)  );
                    rResults.addScore(rTemp.getScore(i));
                    rResults.addX(rTemp.getX(i));
                    rResults.addY(rTemp.getY(i));
                    rResults.addW(rTemp.getW(i));
                    rResults.addH(rTemp.getH(i));
                    rResults.addR("0");
                    rResults.addS("0");
                    rResults.addKey0("Key0");
                    rResults.addKey1("Key1");
                    rResults.addKey2("Key2");
                    rResults.addKey3("Key3");
                    rResults.addKey4("Key4");
                    rResults.addKey5("Key5");
                    rResults.addKey6("Key6");
                    rResults.addKey7("Key7");
                    rResults.addKey8("Key8");
                    rResults.addKey9("Key9");

                    
                }
            } // end for rTemp
              
              return true;
        } // end postProcessingROI_1N_1       
        
        
        
    }	// end class ModelBasedSegmentsLayerLow


}	// end namespace
