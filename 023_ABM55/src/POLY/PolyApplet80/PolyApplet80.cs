/*
 * Wraps a training and matching engine behind one facade. PolyApplet80 builds a PolyApplet80_Layer
 * and forwards nearly every call to it. Calls go to the layer itself, to the layer's gd data for
 * grid size and segment values, or to the layer's matchingHigh part for filter settings and filter
 * objects. Status text goes to a RichTextBox through Helper80. Training must come before matching:
 * each match and ROI entry point first asks the layer whether it is trained, and if not it writes
 * a prompt and returns null.
 */
using System.Windows.Forms;
using Peldador.TransApplet80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.NNSignatureGenerator80;
using Peldador.TransApplet80.UnsupervisedFilter80;
using Peldador.TransApplet80.BioFilter80;
using Peldador.TransApplet80.NeuralFilter80;

namespace Peldador.PolyApplet80
{
    /// <summary>
    /// Contract for callers of the engine. It lists the settings getters and setters, training and
    /// retraining on int or char arrays, one-to-one matching with or without a filter, ROI
    /// matching, and the tuning of the unsupervised filter. Members such as setRepresentation,
    /// setBlurring2 and the filter installers are not part of it, so callers can reach them only
    /// through the concrete class.
    /// </summary>
    public interface I_PolyApplet80
    {
        bool getNeuralNetStatus();
        void setNeuralNetOpen(int x);
        int getNeuralNetOpen();

        void setSensitivity(int x);
        int getSensitivity();
        void setBlurring(int x);
        int getBlurring();
        void setBlurringType(int x);
        int getBlurringType();
        void setInternalThreshold(int x);
        int getInternalThreshold();
        void setImageType(int x);
        int getImageType();
        void setSegmentSize(int x);
        int getSegmentSize();
        bool setSymmetry(int aSym);
        void deleteSymmetry();
        int getSymmetry();

        void setRotationType(int x);
        int getRotationType();
        void setTranslationType(int x);
        int getTranslationType();
        void setScalingType(int x);
        int getScalingType();
        bool setSymDimension(int symStart, int symEnd, int xDimension, int yDimension);
        void deleteSymDimension();
        int getSymmetryStart();
        int getSymmetryEnd();
        int getSymmetryXDimension();
        int getSymmetryYDimension();
        int getSymmetryX();
        int getSymmetryY();
        int getSymmetryW();
        int getSymmetryH();
        void setSymmetryX(int sx);
        void setSymmetryY(int sy);
        void setSymmetryW(int sw);
        void setSymmetryH(int sh);

        //train & match operations
        bool train(int[] trainArray);
        bool retrain(int[] reTrainArray);
        Results_1N match11(int[] matchArray);

        bool train(char[] trainArray);
        bool retrain(char[] reTrainArray);
        Results_1N match11(char[] matchArray);

        //Matching with ROI
        Results_1N getROI(char[] matchArray, string matchingDir, string matchingFileName, string matchingID);

        //filter tuning parameters
        void setUseNNUSFilter(bool b);
        bool getUseNNUSFilter();
        void setNNUSFilterFaultScale(int x);
        int getBioFilterFaultScale();
        void setNNUSFilterThreshold(int x);
        int getNNUSFilterThreshold();
        void setNNUSFilterSensitivity(int x);
        int getNNUSFilterSensitivity();
        void setNNUSFilterBlurring(int x);
        int getNNUSFilterBlurring();
        void setNNUSFilterUseRelativeScore(int x);
        int getNNUSFilterUseRelativeScore();
        void setNNUSFilterShowFile(int x);
        int getNNUSFilterShowFile();
        void setNNUSFilterShowScore(int x);
        int getNNUSFilterShowScore();
        int getNNUSFilterLowCut();
        void setNNUSFilterLowCut(int x);
        int getNNUSFilterHighCut();
        void setNNUSFilterHighCut(int x);

        Results_1N match11_US(char[] matchArray);
        Results_1N match11_Bio(char[] matchArray);
        Results_1N match11_NF(char[] matchArray);
        Results_1N match11(char[] matchArray, int fCode);
    }//End Interface

    /// <summary>
    /// Implements I_PolyApplet80 as a thin delegate. It holds no settings of its own: every value
    /// it returns is read back from abmLayer, its gd or its matchingHigh. The class adds only the
    /// trained-state guards, the filter-code dispatch and the representation table.
    /// </summary>
    public class PolyApplet80 : I_PolyApplet80
    {
        /// <summary>
        /// Symmetry codes. The x and y forms share a value, so SymxTranslation1D and
        /// SymyTranslation1D are both 1. All three 2D translation names equal 3, so a code alone
        /// cannot tell which axis was meant.
        /// </summary>
        public const int SymxTranslation1D = 1;
        public const int SymyTranslation1D = 1;
        public const int SymxScaling1D = 2;
        public const int SymyScaling1D = 2;
        public const int SymxTranslation2D = 3;
        public const int SymyTranslation2D = 3;
        public const int SymxyTranslation2D = 3;
        public const int SymxyScaling2D = 4;
        public const int SymzRotate2D = 5;
        public const int SymzRotatexyScaling2D = 6;

        /// <summary>
        /// Writes messages to the RichTextBox passed to the constructor; appendText and setText
        /// below route through it.
        /// </summary>
        internal Helper80 h70;
        /// <summary>
        /// The engine layer that owns the state, including gd and matchingHigh; every forwarding
        /// method depends on it being non-null.
        /// </summary>
        internal PolyApplet80_Layer abmLayer;

        public PolyApplet80(RichTextBox display1)
        {
            // The helper is created before the layer, so it already exists when the layer is
            // constructed with a reference to this facade.
            h70 = new Helper80(display1);
            abmLayer = new PolyApplet80_Layer(this);
        }

        /// <summary>
        /// The "Open" pair further down forwards to these same two methods, so both names change
        /// one layer value.
        /// </summary>
        public void setNeuralNet(int x) { abmLayer.setNeuralNet(x); }
        public int getNeuralNet() { return abmLayer.getNeuralNet(); }
        public bool getNeuralNetStatus()
        {
            return abmLayer.getNeuralNetStatus();
        }

        /// <summary>
        /// Chooses the square grid size by writing neuralW, neuralH and N straight into gd, where N
        /// is width times height. Codes 1 to 5 step down from 90 to 50 in tens. Any other value,
        /// including 0 or a negative number, gives 100x100. For example, a=3 sets 70, 70 and 4900.
        /// The layer is not called, so the new size is picked up only where the layer reads gd.
        /// </summary>
        public void setRepresentation(int a)
        {
            if (a == 1)
            {
                abmLayer.gd.neuralW = 90;
                abmLayer.gd.neuralH = 90;
                abmLayer.gd.N = 8100;
                appendText("90x90 Representation\n");
            }
            else if (a == 2)
            {
                abmLayer.gd.neuralW = 80;
                abmLayer.gd.neuralH = 80;
                abmLayer.gd.N = 6400;
                appendText("80x80 Representation\n");
            }
            else if (a == 3)
            {
                abmLayer.gd.neuralW = 70;
                abmLayer.gd.neuralH = 70;
                abmLayer.gd.N = 4900;
                appendText("70x70 Representation\n");
            }
            else if (a == 4)
            {
                abmLayer.gd.neuralW = 60;
                abmLayer.gd.neuralH = 60;
                abmLayer.gd.N = 3600;
                appendText("60x60 Representation\n");
            }
            else if (a == 5)
            {
                abmLayer.gd.neuralW = 50;
                abmLayer.gd.neuralH = 50;
                abmLayer.gd.N = 2500;
                appendText("50x50 Representation\n");
            }
            else
            {
                abmLayer.gd.neuralW = 100;
                abmLayer.gd.neuralH = 100;
                abmLayer.gd.N = 10000;
                appendText("100x100 Representation\n");
            }
        }

        /// <summary>
        /// Reverses setRepresentation by looking at neuralW alone. A width of 100, or any width the
        /// table does not list, returns 0. So setRepresentation(9) followed by this call returns 0,
        /// not 9.
        /// </summary>
        public int getRepresentation()
        {
            if (abmLayer.gd.neuralW == 100)
            {
                return 0;
            }
            else if (abmLayer.gd.neuralW == 90)
            {
                return 1;
            }
            else if (abmLayer.gd.neuralW == 80)
            {
                return 2;
            }
            else if (abmLayer.gd.neuralW == 70)
            {
                return 3;
            }
            else if (abmLayer.gd.neuralW == 60)
            {
                return 4;
            }
            else if (abmLayer.gd.neuralW == 50)
            {
                return 5;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Rotation, translation and scaling types are stored only in the layer; these pass the
        /// codes through without checking them.
        /// </summary>
        public void setRotationType(int x) { abmLayer.setRotationType(x); }
        public int getRotationType() { return abmLayer.getRotationType(); }

        public void setTranslationType(int x) 
        { abmLayer.setTranslationType(x); }
        public int getTranslationType() { return abmLayer.getTranslationType(); }

        public void setScalingType(int x) { abmLayer.setScalingType(x); }
        public int getScalingType() { return abmLayer.getScalingType(); }
        public void setSensitivity(int x) { abmLayer.setSensitivity(x); }
        public int getSensitivity() { return abmLayer.getSensitivity(); }
        public void setBlurring(int x) { abmLayer.setBlurring(x); }
        public int getBlurring() { return abmLayer.getBlurring(); }
        public void setBlurringType(int x) { abmLayer.setBlurringType(x); }
        public int getBlurringType() { return abmLayer.getBlurringType(); }
        /// <summary>
        /// A second blurring setting and its type, separate from the first pair; neither belongs to
        /// the interface.
        /// </summary>
        public void setBlurring2(int x) { abmLayer.setBlurring2(x); }
        public int getBlurring2() { return abmLayer.getBlurring2(); }
        public void setBlurring2Type(int x) { abmLayer.setBlurring2Type(x); }
        public int getBlurring2Type() { return abmLayer.getBlurring2Type(); }

        public void setInternalThreshold(int x) { abmLayer.setInternalThreshold(x); }
        public int getInternalThreshold() { return abmLayer.getInternalThreshold(); }
        public void setSegmentSize(int x) { abmLayer.setSegmentSize(x); }

        /// <summary>
        /// Writes the five small-segment values into gd in argument order: a1 and a2 are x0 and y0,
        /// a3 and a4 are x1 and y1, and a5 is Xstart. No range or ordering check is done here, so
        /// x0 greater than x1 is stored as given.
        /// </summary>
        public void setTranSmallSegment(int a1, int a2, int a3, int a4, int a5)
        {
            abmLayer.gd.smallTranSegmentx0 = a1;
            abmLayer.gd.smallTranSegmenty0 = a2;
            abmLayer.gd.smallTranSegmentx1 = a3;
            abmLayer.gd.smallTranSegmenty1 = a4;
            abmLayer.gd.smallTranSegmentXstart = a5;
        }
        public int getSegmentSize() { return abmLayer.getSegmentSize(); }

        public void setImageType(int x) { abmLayer.setImageType(x); }
        public int getImageType() { return abmLayer.getImageType(); }

        // sym options
        public bool setSymDimension(int symStart, int symEnd, int xDimension, int yDimension)
        {
            return abmLayer.setSymDimension(symStart, symEnd, xDimension, yDimension);
        }
        public void deleteSymDimension() { abmLayer.deleteSymDimension(); }
        /// <summary>
        /// The bool from the layer reports whether the symmetry code was accepted.
        /// </summary>
        public bool setSymmetry(int aSym)
        {
            return abmLayer.setSymmetry(aSym);
        }
        public void deleteSymmetry() { abmLayer.deleteSymmetry(); }
        public int getSymmetry() { return abmLayer.getSymmetry(); }
        public int getSymmetryStart() { return abmLayer.getSymmetryStart(); }
        public int getSymmetryEnd() { return abmLayer.getSymmetryEnd(); }
        public int getSymmetryXDimension() { return abmLayer.getSymmetryXDimension(); }
        public int getSymmetryYDimension() { return abmLayer.getSymmetryYDimension(); }
        public int getSymmetryX() { return abmLayer.getSymmetryX(); }
        public int getSymmetryY() { return abmLayer.getSymmetryY(); }
        public int getSymmetryW() { return abmLayer.getSymmetryW(); }
        public int getSymmetryH() { return abmLayer.getSymmetryH(); }
        public void setSymmetryX(int sx) { abmLayer.setSymmetryX(sx); }
        public void setSymmetryY(int sy) { abmLayer.setSymmetryY(sy); }
        public void setSymmetryW(int sw) { abmLayer.setSymmetryW(sw); }
        public void setSymmetryH(int sh) { abmLayer.setSymmetryH(sh); }
        /// <summary>
        /// Grid sides are read from gd, so after setRepresentation(4) both return 60.
        /// </summary>
        public int getNeuronW() { return abmLayer.gd.neuralW; }
        public int getNeuronH() { return abmLayer.gd.neuralH; }

        /// <summary>
        /// Gives callers the layer's gd, the same data that setRepresentation and
        /// setTranSmallSegment write to.
        /// </summary>
        public GlobalData GetGD()
        {
            return abmLayer.gd;
        }

        /// <summary>
        /// Both requirement checks are answered by matchingHigh; this class adds nothing to the
        /// result.
        /// </summary>
        public bool maxRequirement(int x)
        {
            return abmLayer.matchingHigh.maxRequirement(x);
        }
        public bool minRequirement(int x)
        {
            return abmLayer.matchingHigh.minRequirement(x);
        }
        /// <summary>
        /// Training has no trained-state guard; the layer's bool reports success.
        /// </summary>
        public bool train(int[] trainArray)
        {
            return abmLayer.train(trainArray);
        }
        public bool retrain(int[] reTrainArray)
        {
            return abmLayer.retrain(reTrainArray);
        }
        /// <summary>
        /// Returns null, not an empty result, when nothing has been trained yet, so callers must
        /// check for null before reading the result.
        /// </summary>
        public Results_1N match11(int[] matchArray)
        {
            if (!abmLayer.isTrained())
            {
                appendText("Please train ABM first\n");
                return null;
            }
            return abmLayer.match11(matchArray);
        }
        public bool train(char[] trainArray)
        {
            return abmLayer.train(trainArray);
        }
        public bool retrain(char[] reTrainArray)
        {
            return abmLayer.retrain(reTrainArray);
        }
        public Results_1N match11(char[] matchArray)
        {
            if (!abmLayer.isTrained())
            {
                appendText("Please train ABM first\n");
                return null;
            }
            return abmLayer.match11(matchArray);
        }

        /// <summary>
        /// Same guard as match11, then matching through the unsupervised filter held by
        /// matchingHigh.
        /// </summary>
        public Results_1N match11_US(char[] matchArray)
        {
            if (!abmLayer.isTrained())
            {
                appendText("Please train ABM first\n");
                return null;
            }
            return abmLayer.match11_US(matchArray);
        }

        /// <summary>
        /// Guarded match that goes through the bio filter.
        /// </summary>
        public Results_1N match11_Bio(char[] matchArray)
        {
            if (!abmLayer.isTrained())
            {
                appendText("Please train ABM first\n");
                return null;
            }
            return abmLayer.match11_Bio(matchArray);
        }

        /// <summary>
        /// Guarded match that goes through the neural filter.
        /// </summary>
        public Results_1N match11_NF(char[] matchArray)
        {
            if (!abmLayer.isTrained())
            {
                appendText("Please train ABM first\n");
                return null;
            }
            return abmLayer.match11_NF(matchArray);
        }

        /// <summary>
        /// Picks a match path by filter code: 0 for none, 1 for unsupervised, 2 for bio, 3 for
        /// neural. Any other code falls back to plain matching, so fCode 7 behaves like 0. Each
        /// branch calls a guarded method, so an untrained engine still gives null.
        /// </summary>
        public Results_1N match11(char[] matchArray, int fCode)
        {
            if (fCode == 0)//No Filter
            {
                return match11(matchArray);
            }
            else if (fCode == 1)
            {
                return match11_US(matchArray);
            }
            else if (fCode == 2)
            {
                return match11_Bio(matchArray);
            }
            else if (fCode == 3)
            {
                return match11_NF(matchArray);
            }
            else
            {
                return match11(matchArray);
            }
        }

        /// <summary>
        /// Internal so that code in the same assembly, such as the layer given this facade, can log
        /// through the shared helper.
        /// </summary>
        internal void appendText(string s)
        {
            h70.appendText(s);
        }
        internal void setText(string s)
        {
            h70.setText(s);
        }
        /// <summary>
        /// Interface names for the neural-net setting; they reuse setNeuralNet and getNeuralNet.
        /// </summary>
        public void setNeuralNetOpen(int x) { setNeuralNet(x); }
        public int getNeuralNetOpen() { return getNeuralNet(); }

        /// <summary>
        /// Filter settings live in matchingHigh; every getter and setter from here to the high cut
        /// forwards there without validation.
        /// </summary>
        public void setUseNNUSFilter(bool b)
        {
            abmLayer.matchingHigh.setUseNNUSFilter(b);
        }
        public bool getUseNNUSFilter()
        {
            return abmLayer.matchingHigh.getUseNNUSFilter();
        }

        public void setNNUSFilterFaultScale(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterFaultScale(x);
        }
        /// <summary>
        /// The read side of the fault scale set above calls matchingHigh's getBioFilterFaultScale,
        /// the name the interface declares.
        /// </summary>
        public int getBioFilterFaultScale()
        {
            return abmLayer.matchingHigh.getBioFilterFaultScale();
        }
        public void setNNUSFilterThreshold(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterThreshold(x);
        }
        public int getNNUSFilterThreshold()
        {
            return abmLayer.matchingHigh.getNNUSFilterThreshold();
        }

        public void setNNUSFilterSensitivity(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterSensitivity(x);
        }
        public int getNNUSFilterSensitivity()
        {
            return abmLayer.matchingHigh.getNNUSFilterSensitivity();
        }

        public void setNNUSFilterBlurring(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterBlurring(x);
        }
        public int getNNUSFilterBlurring()
        {
            return abmLayer.matchingHigh.getNNUSFilterBlurring();
        }

        public void setNNUSFilterUseRelativeScore(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterUseRelativeScore(x);
        }
        public int getNNUSFilterUseRelativeScore()
        {
            return abmLayer.matchingHigh.getNNUSFilterUseRelativeScore();
        }

        public void setNNUSFilterShowFile(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterShowFile(x);
        }
        public int getNNUSFilterShowFile()
        {
            return abmLayer.matchingHigh.getNNUSFilterShowFile();
        }
        public void setNNUSFilterShowScore(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterShowScore(x);
        }
        public int getNNUSFilterShowScore()
        {
            return abmLayer.matchingHigh.getNNUSFilterShowScore();
        }
        /// <summary>
        /// The low cut and the high cut are stored one at a time; no check here keeps the low cut
        /// below the high cut.
        /// </summary>
        public void setNNUSFilterLowCut(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterLowCut(x);
        }
        public int getNNUSFilterLowCut()
        {
            return abmLayer.matchingHigh.getNNUSFilterLowCut();
        }
        public void setNNUSFilterHighCut(int x)
        {
            abmLayer.matchingHigh.setNNUSFilterHighCut(x);
        }
        public int getNNUSFilterHighCut()
        {
            return abmLayer.matchingHigh.getNNUSFilterHighCut();
        }

        /// <summary>
        /// Installs a signature generator in matchingHigh; the bool from matchingHigh is returned
        /// as is.
        /// </summary>
        public bool setSignatureFilter2(NNSignatureGenerator80 sig80_2)
        {
            return abmLayer.matchingHigh.setSignatureFilter2(sig80_2);
        }
        /// <summary>
        /// The unsupervised filter object used by the unsupervised match path is installed through
        /// here.
        /// </summary>
        public bool setUnsupervisedFilter2(UnsupervisedFilter uf80_2)
        {
            return abmLayer.matchingHigh.setUnsupervisedFilter2(uf80_2);
        }

        /// <summary>
        /// Installs the bio filter used by match11_Bio and filter code 2.
        /// </summary>
        public bool setBioFilter2(BioFilter bf80_2a)
        {
            return abmLayer.matchingHigh.setBioFilter2(bf80_2a);
        }

        /// <summary>
        /// Installs the neural filter used by match11_NF and filter code 3.
        /// </summary>
        public bool setNeuralFilter2(NeuralFilter nf80_2a)
        {
            return abmLayer.matchingHigh.setNeuralFilter2(nf80_2a);
        }

        /// <summary>
        /// ROI matching for one input. The directory, file name and ID are handed to the layer
        /// unchanged after the same trained-state guard.
        /// </summary>
        public Results_1N getROI(char[] matchArray, string matchingDir, string matchingFileName, string matchingID)
        {
            if (!abmLayer.isTrained())
            {
                appendText("Please train ABM first\n");
                return null;
            }
            return abmLayer.getROI(matchArray, matchingDir, matchingFileName, matchingID);
        }

        /// <summary>
        /// Unlike the match11 overload with a code, this one does not dispatch by fCode itself; it
        /// passes the code to the layer, so unknown codes are handled there.
        /// </summary>
        public Results_1N getROI(char[] matchArray, string matchingDir, string matchingFileName, string matchingID, int fCode)
        {
            if (!abmLayer.isTrained())
            {
                appendText("Please train ABM first\n");
                return null;
            }

            return abmLayer.getROI(matchArray, matchingDir, matchingFileName, matchingID, fCode);
        }
    }//End Class
}//End Namespace
