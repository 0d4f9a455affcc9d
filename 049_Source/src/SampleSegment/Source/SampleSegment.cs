/*
 * Finds regions of a search bitmap that match a training sample. It runs the script's neural net
 * filter twice, each time with different fixed image-processing filter settings, and merges the
 * hits. SampleSegmentLayer.getSampleSegment creates a Thread_SmallSegment1, which calls
 * Tagging_1_to_1ROI_start; that saves the filter settings, runs Step1 and restores them. Step1
 * chains Step20 and Step21, each appending hits to rTemp through addResult, then postProcessingROI
 * rebuilds script.results_1N from rTemp while dropping heavily overlapping boxes. State passes
 * through the shared fields rTemp0 and rTemp and through parent.script, so these calls depend on
 * running in this order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldador.TransApplet80.SmallSegment80;
using Peldador.TransApplet80.Results_1N80;
using Results_1N = Peldador.TransApplet80.Results_1N80.Results_1N;
using Peldador.TransApplet80.NeuralNet80;
using Peldador.TransApplet80.NeuralNetInterface80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.EntryPoint80;

namespace Peldador.TransApplet80.SampleSegment
{
    internal class Locker
    {
        public Locker()
        {
        }
    }

    /// <summary>
    /// Holds the state shared by the layer classes: the owning SampleSegment, the working result
    /// sets and the overlap cutoff, plus text output forwarded to the owner.
    /// </summary>
    internal class SampleSegmentLayerData
    {
        internal SampleSegment parent;
        /// <summary>
        /// Overlap cutoff for postProcessingROI: a candidate whose getPercentage against any kept
        /// result is above 96 is dropped, while a value of exactly 96 still passes.
        /// </summary>
        internal int percentCut = 96;
        internal bool canPrint;
        internal Thread_SmallSegment1 ssThread;
        /// <summary>
        /// Latest result set returned by getAOI11 in Step20 or Step21; each step overwrites it
        /// before addResult copies it into rTemp.
        /// </summary>
        internal Results_1N rTemp0;
        /// <summary>
        /// Collects the matches of both passes; Step1 creates it anew so results of an earlier call
        /// do not carry over.
        /// </summary>
        internal Results_1N rTemp;
        internal Overlap ov = new Overlap();

        public SampleSegmentLayerData(SampleSegment d)
        {
            parent = d;
        }

        /// <summary>
        /// Forwards to the owner's Helper80, which the SampleSegment constructor builds around the
        /// RichTextBox it receives.
        /// </summary>
        internal void appendText(string s)
        {
            parent.h80.appendText(s);
        }

        internal void setText(string s)
        {
            parent.h80.setText(s);
        }
    }

    internal class SampleSegmentLayerLow : SampleSegmentLayerData
    {
        public SampleSegmentLayerLow(SampleSegment d)
            : base(d)
        {
        }
    }

    internal class SampleSegmentLayer : SampleSegmentLayerLow
    {
        /// <summary>
        /// Starts unsignalled and is set by Thread_SmallSegment1.start11_ROI once a run has
        /// finished.
        /// </summary>
        internal System.Threading.ManualResetEvent eventX = new System.Threading.ManualResetEvent(false);

        public SampleSegmentLayer(SampleSegment d)
            : base(d)
        {
        }

        /// <summary>
        /// Runs the whole search on the calling thread: start11_ROI returns only after tagging
        /// finishes, and then parent.script.results_1N is returned. If Step 2.0 or 2.1 fails,
        /// results_1N is not replaced, so the value returned is whatever an earlier call left
        /// there.
        /// </summary>
        internal Results_1N getSampleSegment(Bitmap bSearch, Bitmap bTrain)
        {
            ssThread = null;
            // A new Thread_SmallSegment1 per call means its completed flag starts true, so its
            // busy check does not refuse this call.
            ssThread = new Thread_SmallSegment1(parent);
            if (ssThread == null)
            {
                appendText("Creating Small Segment Thread fails!\n");
                return null;
            }
            ssThread.bTrain = bTrain;
            ssThread.bSearch = bSearch;
            ssThread.start11_ROI(new object());
            return parent.script.results_1N;
        }

        /// <summary>
        /// Saves the edge, threshold and clean-up filter values before Step1 and puts them back
        /// afterwards, because Step20 and Step21 overwrite them with fixed values. Step1 catches
        /// its own exceptions and returns false, so the restore also runs after a failed search.
        /// </summary>
        internal bool Tagging_1_to_1ROI_start(Bitmap bTrain, Bitmap bSearch)
        {
            appendText("Step 1" + "\n");
            int tempE = parent.script.imageProcessingFilter.getEdgeFilter();
            int tempT = parent.script.imageProcessingFilter.getThresholdFilter();
            int tempC = parent.script.imageProcessingFilter.getCleanUpFilter();
            bool k = Tagging_1_to_1ROI_Step1(bTrain, bSearch);
            parent.script.imageProcessingFilter.setEdgeFilter(tempE);
            parent.script.imageProcessingFilter.setThresholdFilter(tempT);
            parent.script.imageProcessingFilter.setCleanUpFilter(tempC);
            return k;
        }

        /// <summary>
        /// Resets rTemp, then runs Step20 and Step21 in turn, and either one returning false stops
        /// the chain. Only when both succeed is script.results_1N replaced with an empty Results_1N
        /// for postProcessingROI to fill.
        /// </summary>
        internal bool Tagging_1_to_1ROI_Step1(Bitmap bTrain, Bitmap bSearch)
        {
            try
            {
                rTemp = new Results_1N();
                appendText("Step 2.0" + "\n");
                bool a1 = Tagging_1_to_1ROI_Step20(bTrain, bSearch);
                if (!a1)
                {
                    return false;
                }
                appendText("Step 2.1" + "\n");
                a1 = Tagging_1_to_1ROI_Step21(bTrain, bSearch);
                if (!a1)
                {
                    return false;
                }
                parent.script.results_1N = null;
                parent.script.results_1N = new Results_1N();

                a1 = postProcessingROI();
                return a1;
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// First pass with edge 2, threshold 1 and clean-up 22: trains the neural net on bTrain,
        /// turns off use-max and use-min, searches bSearch with getAOI11 and appends any hits to
        /// rTemp. A null or empty search result still returns true; only a failed train or an
        /// exception returns false.
        /// </summary>
        internal bool Tagging_1_to_1ROI_Step20(Bitmap bTrain, Bitmap bSearch)
        {
            int tempe = 2;
            int tempt = 1;
            int tempc = 22;
            parent.script.imageProcessingFilter.setEdgeFilter(tempe);
            parent.script.imageProcessingFilter.setThresholdFilter(tempt);
            parent.script.imageProcessingFilter.setCleanUpFilter(tempc);
            try
            {
                appendText("Step 2.0 start" + "\n");
                bool m = parent.script.neuralNetFilter.train(bTrain);
                if (!m)
                {
                    return false;
                }
                parent.script.neuralNetFilter.getInterface().setUseMax(false);
                parent.script.neuralNetFilter.getInterface().setUseMin(false);
                rTemp0 = null;
                rTemp0 = parent.script.neuralNetFilter.getAOI11(bSearch);
                if (rTemp0 != null && rTemp0.getNumberOfMatches() > 0)
                {
                    addResult();
                }
            }
            catch (Exception e)
            {
                parent.abmSeg.appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Second pass, same sequence as Step20 but with edge 0, threshold 5 and clean-up 22; its
        /// hits are appended after those of the first pass in rTemp.
        /// </summary>
        internal bool Tagging_1_to_1ROI_Step21(Bitmap bTrain, Bitmap bSearch)
        {
            int tempe = 0;
            int tempt = 5;
            int tempc = 22;
            parent.script.imageProcessingFilter.setEdgeFilter(tempe);
            parent.script.imageProcessingFilter.setThresholdFilter(tempt);
            parent.script.imageProcessingFilter.setCleanUpFilter(tempc);
            try
            {
                parent.abmSeg.appendText("1:N Tagging ");
                bool m = parent.script.neuralNetFilter.train(bTrain);
                if (!m)
                {
                    return false;
                }
                parent.script.neuralNetFilter.getInterface().setUseMax(false);
                parent.script.neuralNetFilter.getInterface().setUseMin(false);
                rTemp0 = null;
                rTemp0 = parent.script.neuralNetFilter.getAOI11(bSearch);
                if (rTemp0 != null && rTemp0.getNumberOfMatches() > 0)
                {
                    addResult();
                }
            }
            catch (Exception e)
            {
                parent.abmSeg.appendText("1:1 Matching fails:\n" + e.ToString() + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds script.results_1N from rTemp and returns false with a message when rTemp is
        /// null or its status is false. Once the status check passes, the first match in rTemp is
        /// kept unconditionally. Each later match is kept only if getPercentage against every match
        /// kept so far stays at or below percentCut.
        /// </summary>
        internal bool postProcessingROI()
        {
            if (rTemp == null)
            {
                parent.abmSeg.appendText("NeuralNet 1:1 Matching fails (GUI)!\n");
                return false;
            }
            if (!rTemp.getStatus())
            {
                parent.abmSeg.appendText("No Match!\n");
                return false;
            }
            parent.script.results_1N.addImageID(rTemp.getImageID(0));
            parent.script.results_1N.addImageName(rTemp.getImageName(0));
            parent.script.results_1N.addImagePath(rTemp.getImagePath(0));
            parent.script.results_1N.addScore(rTemp.getScore(0));
            parent.script.results_1N.addX(rTemp.getX(0));
            parent.script.results_1N.addY(rTemp.getY(0));
            parent.script.results_1N.addW(rTemp.getW(0));
            parent.script.results_1N.addH(rTemp.getH(0));
            // Each kept entry gets R "0" and the fixed placeholders Key0 to Key9, the same values
            // addResult writes.
            parent.script.results_1N.addR("0");            
            parent.script.results_1N.addKey0("Key0");
            parent.script.results_1N.addKey1("Key1");
            parent.script.results_1N.addKey2("Key2");
            parent.script.results_1N.addKey3("Key3");
            parent.script.results_1N.addKey4("Key4");
            parent.script.results_1N.addKey5("Key5");
            parent.script.results_1N.addKey6("Key6");
            parent.script.results_1N.addKey7("Key7");
            parent.script.results_1N.addKey8("Key8");
            parent.script.results_1N.addKey9("Key9");
            
            // Example: rTemp holds boxes A, B and C. A is copied first; B is compared with A and
            // dropped if the value exceeds 96; C is then compared with A and, if B was kept, with
            // B as well.
            for(int i=1 ; i < rTemp.getNumberOfMatches() ; i++)
            {
                bool add = true;
                for (int j = 0; j < parent.script.results_1N.getNumberOfMatches(); j++)
                {
                    int k = ov.getPercentage(rTemp.getX(i), rTemp.getY(i), rTemp.getW(i), rTemp.getH(i), parent.script.results_1N.getX(j), parent.script.results_1N.getY(j), parent.script.results_1N.getW(j), parent.script.results_1N.getH(j));
                    // The inner loop keeps scanning after a rejection; a single value above the
                    // cutoff is enough to leave add false.
                    if (k > percentCut)
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    parent.script.results_1N.addImageID(rTemp.getImageID(i));
                    parent.script.results_1N.addImageName(rTemp.getImageName(i));
                    parent.script.results_1N.addImagePath(rTemp.getImagePath(i));
                    parent.script.results_1N.addScore(rTemp.getScore(i));
                    parent.script.results_1N.addX(rTemp.getX(i));
                    parent.script.results_1N.addY(rTemp.getY(i));
                    parent.script.results_1N.addW(rTemp.getW(i));
                    parent.script.results_1N.addH(rTemp.getH(i));
                    parent.script.results_1N.addR("0");
                    parent.script.results_1N.addKey0("Key0");
                    parent.script.results_1N.addKey1("Key1");
                    parent.script.results_1N.addKey2("Key2");
                    parent.script.results_1N.addKey3("Key3");
                    parent.script.results_1N.addKey4("Key4");
                    parent.script.results_1N.addKey5("Key5");
                    parent.script.results_1N.addKey6("Key6");
                    parent.script.results_1N.addKey7("Key7");
                    parent.script.results_1N.addKey8("Key8");
                    parent.script.results_1N.addKey9("Key9");
                }
            }
            // Prints the merged list and its count to the owner's text output.
            parent.abmSeg.appendText(parent.script.results_1N.toStringNN() + "\n");
            parent.abmSeg.appendText("" + parent.script.results_1N.getNumberOfMatches() + " matches!\n");
            return true;
        }

        /// <summary>
        /// Copies every match of rTemp0 into rTemp field by field, with R "0" and placeholder keys,
        /// so both passes end up in one list. Returns false with a message if either set is null;
        /// its callers already skip it when rTemp0 is null or empty.
        /// </summary>
        private bool addResult()
        {
            if (rTemp == null)
            {
                parent.abmSeg.appendText("Objected not initiated!\n");
                return false;
            }
            if (rTemp0 == null)
            {
                parent.abmSeg.appendText("No results!\n");
                return false;
            }
            int matches = rTemp0.getNumberOfMatches();
            for (int i = 0; i < matches; i++)
            {
                rTemp.addImageID(rTemp0.getImageID(i));
                rTemp.addImageName(rTemp0.getImageName(i));
                rTemp.addImagePath(rTemp0.getImagePath(i));
                rTemp.addScore(rTemp0.getScore(i));
                rTemp.addX(rTemp0.getX(i));
                rTemp.addY(rTemp0.getY(i));
                rTemp.addW(rTemp0.getW(i));
                rTemp.addH(rTemp0.getH(i));
                rTemp.addR("0");
                rTemp.addKey0("Key0");
                rTemp.addKey1("Key1");
                rTemp.addKey2("Key2");
                rTemp.addKey3("Key3");
                rTemp.addKey4("Key4");
                rTemp.addKey5("Key5");
                rTemp.addKey6("Key6");
                rTemp.addKey7("Key7");
                rTemp.addKey8("Key8");
                rTemp.addKey9("Key9");
            }
            return true;
        }
    }
}
