/*
 * Puts a PolyApplet70_Layer behind the I_PolyApplet70 interface and sends status text to a
 * RichTextBox through Helper70. Most methods pass their arguments straight to abmLayer and return
 * its answer unchanged. The representation methods, setTranSmallSegment, the neuron-size getters
 * and GetGD instead read or write fields of the layer's gd directly. Both match11 overloads check
 * the layer's trained state first. The constructor creates the text helper before the layer, which
 * is given this object.
 */
using System.Windows.Forms;
using Peldador;
using Peldador.PolyAppletBus;
using Peldador.PolyApplet70;
using Peldador.polyAppletTrain;
using Peldador.PolyAppletMatching;
using Peldador.TransApplet70.Helper70;

namespace Peldador.PolyApplet70
{
    public class PolyApplet70 : I_PolyApplet70
    {
        /// <summary>
        /// Symmetry type codes. Several names share a value, for example SymxTranslation2D,
        /// SymyTranslation2D and SymxyTranslation2D are all 3, so a comparison by value cannot tell
        /// them apart.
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
        /// Writes status messages to the RichTextBox given to the constructor, and is used by
        /// appendText and setText.
        /// </summary>
        internal Helper70 h70;
        /// <summary>
        /// Holds the settings, the symmetry state, the gd data and the training and matching logic
        /// that this class forwards to.
        /// </summary>
        internal PolyApplet70_Layer abmLayer;

        public PolyApplet70(RichTextBox display1)
        {
            // h70 is assigned before the layer is built with a reference to this object, so output
            // through appendText already has a target while the layer is constructed.
            h70 = new Helper70(display1);
            abmLayer = new PolyApplet70_Layer(this);
        }

        public void setNeuralNet(int x)
        {
            abmLayer.setNeuralNet(x);
        }
        public int getNeuralNet()
        {
            return abmLayer.getNeuralNet();
        }
        public bool getNeuralNetStatus()
        {
            return abmLayer.getNeuralNetStatus();
        }
        ///<summary>
        /// 1: 90x90;
        /// 2; 80x80;
        /// 3: 70x70;
        /// 4: 60x60;
        /// 5: 50x50;
        /// 0: 100x100;
        /// </summary>
        public void setRepresentation(int a)
        {
            // Each branch sets neuralW and neuralH together and sets N to their product. For
            // example, a=3 gives 70x70 and N=4900. Any value outside 1 to 5, including 0 and
            // negatives, reaches the final else and selects 100x100. Only these gd fields and the
            // status text change here.
            if(a==1)
            {
                    abmLayer.gd.neuralW = 90;
                    abmLayer.gd.neuralH = 90;
                    abmLayer.gd.N = 8100;
                    appendText("90x90 Representation\n");
                    return;
            }
            else if (a==2)
            {
                abmLayer.gd.neuralW = 80;
                abmLayer.gd.neuralH = 80;
                abmLayer.gd.N = 6400;
                appendText("80x80 Representation\n");
                return;
            }
                
            else if (a==3)
                {
                    abmLayer.gd.neuralW = 70;
                    abmLayer.gd.neuralH = 70;
                    abmLayer.gd.N = 4900;
                    appendText("70x70 Representation\n");
                    return;
                }
            else if (a==4)
                        {
                        abmLayer.gd.neuralW = 60;
                        abmLayer.gd.neuralH = 60;
                        abmLayer.gd.N = 3600;
                        appendText("60x60 Representation\n");
                        return;
                        }
            else if (a==5)
            {
                  abmLayer.gd.neuralW = 50;
                  abmLayer.gd.neuralH = 50;
                  abmLayer.gd.N = 2500;
                  appendText("50x50 Representation\n");
                  return; 
            }
                else 
                {
                     abmLayer.gd.neuralW = 100;
                  abmLayer.gd.neuralH = 100;
                  abmLayer.gd.N = 10000;
                  appendText("100x100 Representation\n");
                    return; 
                }
        }

        /*1: 90x90;
        *2 80x80;
        *3 70x70;
        *4: 60x60;
        *5: 50x50;
        *0: 100x100 */
        public int getRepresentation()
        {
                // Inverts setRepresentation using neuralW alone and does not check neuralH. A
                // width missing from the table, such as 64 written through gd elsewhere, reports
                // 0, the same code as 100x100.
                if(abmLayer.gd.neuralW == 100)
                    return 0; //100x100
                if (abmLayer.gd.neuralW == 90)
                    return 1; //90 x 90
                if (abmLayer.gd.neuralW == 80)
                    return 2; //80 x 80
                if (abmLayer.gd.neuralW == 70)
                    return 3; //70 x 70
                if (abmLayer.gd.neuralW == 60)
                    return 4; // 60x60
                if (abmLayer.gd.neuralW == 50)
                    return 5; //50x50
                
                else return 0;
        }
        public void setRotationType(int x)
        {
          abmLayer.setRotationType(x);
        }
        public int getRotationType()
        {
            return abmLayer.getRotationType();
        }
        public void setTranslationType(int x)
        {
            abmLayer.setTranslationType(x);
        }
        public int getTranslationType()
        {
            return abmLayer.getTranslationType();
        }
        public void setScalingType(int x)
        {
            abmLayer.setScalingType(x);
        }
        public int getScalingType()
        {
            return abmLayer.getScalingType();
        }
        public void setSensitivity(int x)
        {
            abmLayer.setSensitivity(x);

        }
        public int getSensitivity()
        {
            return abmLayer.getSensitivity();
        }
        public void setBlurring(int x)
        {
            abmLayer.setBlurring(x);
        }
        public int getBlurring()
        {
            return abmLayer.getBlurring();
        }
        public void setInternalThreshold(int x)
        {
            abmLayer.setInternalThreshold(x);
        }
        public int getInternalThreshold()
        {
            return abmLayer.getInternalThreshold();
        }
        public void setSegmentSize(int x)
        {
            abmLayer.setSegmentSize(x);
        }
            public void  setTranSmallSegment(int a1, int a2, int a3, int a4, int a5)
        {
            // The arguments map in order to x0, y0, x1, y1 and Xstart of the small translation
            // segment. They are stored as given, with no range or ordering check.
            abmLayer.gd.smallTranSegmentx0 = a1;
    abmLayer.gd.smallTranSegmenty0 = a2;
    abmLayer.gd.smallTranSegmentx1 = a3;
    abmLayer.gd.smallTranSegmenty1 = a4;
    abmLayer.gd.smallTranSegmentXstart = a5;

        }
        public int getSegmentSize()
        {
            return abmLayer.getSegmentSize();
        }
        public void setImageType(int x)
        {
            abmLayer.setImageType(x);
        }
        public int getImageType()
        {
            return abmLayer.getImageType();
        }
        public bool setSymDimension(int symStart, int symEnd, int xDimension, int yDimension)
        {
            // The layer decides whether the range and dimensions are accepted, and its bool is
            // returned unchanged.
            return abmLayer.setSymDimension(symStart, symEnd, xDimension, yDimension);
        }
        public void deleteSymDimension()
        {
            abmLayer.deleteSymDimension();
        }
        public bool setSymmetry(int aSym)
        {
            return abmLayer.setSymmetry(aSym);
        }
        public void deleteSymmetry()
        {
            abmLayer.deleteSymmetry();
        }
        public int getSymmetry()
        {
           return abmLayer.getSymmetry();
        }
        public int getSymmetryStart()
        {
            return abmLayer.getSymmetryStart();
        }
        public int getSymmetryEnd()
        {
            return abmLayer.getSymmetryEnd();
        }
        public int getSymmetryXDimension()
        {
            return abmLayer.getSymmetryXDimension();
        }
        public int getSymmetryYDimension()
        {
            return abmLayer.getSymmetryYDimension();
        }
        public int getSymmetryX()
        {
            return abmLayer.getSymmetryX();
        }
        public int getSymmetryY()
        {
            return abmLayer.getSymmetryY();
        }
        public int getSymmetryW()
        {
            return abmLayer.getSymmetryW();
        }
        public int getSymmetryH()
        {
            return abmLayer.getSymmetryH();
        }
        public void setSymmetryX(int sx)
        {
            abmLayer.setSymmetryX(sx);
        }

        public void setSymmetryY(int sy)
        {
            abmLayer.setSymmetryY(sy);
        }
        public void setSymmetryW(int sw)
        {
            abmLayer.setSymmetryW(sw);
        }
        public void setSymmetryH(int sh)
        {
            abmLayer.setSymmetryH(sh);
        }
        public int getNeuronW()
        {
            // Reports the neuron grid width set by setRepresentation, or otherwise whatever gd
            // currently holds.
            return abmLayer.gd.neuralW;
        }
        public int getNeuronH()
        {
            return abmLayer.gd.neuralH;
        }

        public GlobalData GetGD()
        {
            // Gives callers the layer's gd, the same data that the representation and segment
            // methods write.
            return abmLayer.gd;
        }
        public bool maxRequirement(int x)
        {
           // Forwards to the layer's matchingHigh, so the result depends entirely on that
           // matcher's current state.
           return abmLayer. matchingHigh.maxRequirement(x);
        }
        public bool minRequirement(int x)
        {
            return abmLayer.matchingHigh.minRequirement(x);
        }
        public bool train(int[] trainArray)
        {
           // Training runs without any precondition. It is the step that must come before match11
           // succeeds.
           return abmLayer.train(trainArray);
        }
    public bool retrain(int[] reTrainArray)
        {
            return  abmLayer.retrain(reTrainArray);
        }

    public NNResults match11(int[] matchArray)
    {
        // If the layer reports it is untrained, a prompt is appended to the display and null is
        // returned. Callers must therefore handle a null NNResults.
        if (!abmLayer.isTrained()) { appendText("Please train ABM first\n"); return null; }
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

    public NNResults match11(char[] matchArray)
    {
        // Same guard as the int[] overload: no match is attempted before training, and null is
        // returned.
        if (!abmLayer.isTrained()) { appendText("Please train ABM first\n"); return null; }
        return abmLayer.match11(matchArray);

    }
    internal void appendText(string s)
        {
            // Every status message from this class goes through here to the display helper.
            h70.appendText(s);
        }
        internal void setText(string s)
        {
            // Hands the whole string to the helper, as opposed to appendText, which is called for
            // individual status messages.
            h70.setText(s);
        }
    }
}
