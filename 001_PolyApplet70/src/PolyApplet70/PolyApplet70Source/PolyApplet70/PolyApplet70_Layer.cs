/*
 * Keeps the settings of one PolyApplet70 owner in a single GlobalData object and passes training
 * and matching on to helper objects that read it. The data class builds that GlobalData and gives
 * the same instance, with the owner's h70, to both the trainer and the matcher, so every setter in
 * the layer class changes what later train, retrain and match11 calls see. Symmetry takes two
 * steps: setSymDimension must succeed first, because it sets symStatus, and only then does
 * setSymmetry accept an option. Status and error text go back to the owner through appendText.
 */
using Peldador;
using Peldador.PolyAppletBus;
using Peldador.PolyApplet70;
using Peldador.polyAppletTrain;
using Peldador.PolyAppletMatching;

namespace Peldador.PolyApplet70
{
    /// <summary>
    /// Holds the state shared by the layer hierarchy: the owner, the shared GlobalData, the
    /// trainer, the matcher and the symmetry gate flag.
    /// </summary>
    class PolyApplet70_Layer_Data
    {

        /// <summary>
        /// Several options share a value: both 1D translations are 1, both 1D scalings are 2, and
        /// all three 2D translations are 3. setSymmetry branches on the number alone, so options
        /// with the same value behave as one.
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
        private const int SecurityTrain = 1276494311;
        private const int SecurityRetrain = 1389652323;
        private const int Security1N1CAll = 1998290543;
        private const int Security1N1CONE = 1857954332;
        private const int SecurityUserOne = 1986073161;
        private const int SecurityUserAll = 1226086423;
        private const int SecurityRetrieval = 1347428097;
        private const int SecurityLocal = 1579864443;

        internal PolyApplet70 a;
        internal GlobalData gd;
        internal polyAppletTrain70 trnh;
        internal PolyAppletMatching70 matchingHigh;
        /// <summary>
        /// True only after a successful setSymDimension. It is cleared by a failed setSymDimension,
        /// by deleteSymDimension and by a successful 2D setSymmetry, so each 2D selection needs the
        /// dimensions set again first.
        /// </summary>
        internal bool symStatus;

        internal PolyApplet70_Layer_Data(PolyApplet70 a1)
        {
            a = a1;

            // The trainer and matcher below get this same instance, so they see each other's
            // settings and any later setter call.
            gd = new GlobalData();
                trnh = new polyAppletTrain70(a.h70, gd);
                matchingHigh = new PolyAppletMatching70(a.h70, gd);
        }
    }


    /// <summary>
    /// Adds nothing and only passes the owner up to the data constructor.
    /// </summary>
    class PolyApplet70_Layer_Low : PolyApplet70_Layer_Data
    {
        internal PolyApplet70_Layer_Low(PolyApplet70 a1)
            : base(a1)
        {
        }

    }


    class PolyApplet70_Layer : PolyApplet70_Layer_Low
    {

        internal PolyApplet70_Layer(PolyApplet70 a1)
            : base(a1)
        {
        }
        internal void setNeuralNet(int x)
        {
            // The network selector is stored in gd.N without a range check.
            gd.N = x;
        }
        internal int getNeuralNet()
        {
            return gd.N;
        }
        /// <summary>
        /// Returns true in every state, whatever N has been set to.
        /// </summary>
        internal bool getNeuralNetStatus()
        {
            return true;
        }

        public void setRotationType(int a)
        {
            gd.rotationType = a;
        }
        public int getRotationType()
        {
            return gd.rotationType;
        }
        public void setTranslationType(int a)
        {
            gd.translationType = a;
        }
        public int getTranslationType()
        {
            return gd.translationType;
        }

        public void setScalingType(int a)
        {
            gd.scalingType = a;
        }
        public int getScalingType()
        {
            return gd.scalingType;
        }
        public void setSensitivity(int a)
        {
            // Clamps to the range 0..100 after storing, so setSensitivity(150) leaves 100 and
            // setSensitivity(-5) leaves 0.
            gd.sensitivity = a;
            if (gd.sensitivity < 0)
            {
                gd.sensitivity = 0;
            }
            if (gd.sensitivity > 100)
            {
                gd.sensitivity = 100;
            }
        }
        public int getSensitivity()
        {
            return gd.sensitivity;
        }
        public void setBlurring(int a)
        {
            gd.blurring = a;
        }
        public int getBlurring()
        {
            return gd.blurring;
        }
        internal void setInternalThreshold(int x)
        {
            // The internal threshold is the same value as gd.weightCut.
            gd.weightCut = x;
        }

        internal int getInternalThreshold()
        {
            return gd.weightCut;
        }
        public void setSegmentSize(int a)
        {
            gd.segmentSize = a;
        }
        public void setTranSmallSegment(int a1, int a2, int a3, int a4, int a5)
        {
            // Arguments map in order to x0, y0, x1, y1 and Xstart of the small translation
            // segment. No ordering between the corners is enforced.
            gd.smallTranSegmentx0 = a1;
gd.smallTranSegmenty0 = a2;
gd.smallTranSegmentx1 = a3;
gd.smallTranSegmenty1 = a4;
gd.smallTranSegmentXstart = a5;
        }
        public int getSegmentSize()
        {
            return gd.segmentSize;
        }
        internal void setImageType(int x)
        {
            gd.type = x;
        }

        internal int getImageType()
        {
            return gd.type;
        }
        public bool setSymmetry(int aSym)
        {
            // Refuses any option, including 0, until setSymDimension has succeeded. Even so, it
            // clears the active symmetry index.
            if (symStatus == false)
            {
                a.appendText("Set symmetry dimension first!  ");
                gd.SetOfSymmetryIndex = 0; // no symmetry
                return false;
            }
            // Accepts only 0 through 6, the distinct values of the constants above. Anything else
            // is rejected, and the index is reset to 0.
            bool b = (aSym == 0) || (aSym == SymxTranslation1D) || (aSym == SymyTranslation1D) || (aSym == SymxScaling1D)
                || (aSym == SymyScaling1D) || (aSym == SymxTranslation2D) || (aSym == SymyTranslation2D) || (aSym == SymxyTranslation2D)
                || (aSym == SymxyScaling2D) || (aSym == SymzRotate2D) || (aSym == SymzRotatexyScaling2D);
            if (b == false)
            {
                a.appendText("Invalid symmetry option!  ");
                gd.SetOfSymmetryIndex = 0; // no symmetry
                return false;
            }
            if (aSym == 0)
            {
                a.appendText("No symmetry! \n  ");
                gd.SetOfSymmetryIndex = 0;
                return true;
            }
            else if (aSym == SymxTranslation1D) // x-translation
            {
                // For 1D x-translation, the range length is checked only when a positive
                // y-dimension is stored. For example, start 0 and end 9 give a length of 10, so
                // xDim must be 10.
                if (gd.bm_SymyDim > 0)
                {
                    if (gd.bm_SymxDim != gd.bm_SymEnd - gd.bm_SymStart + 1)
                    {
                        a.appendText("Symmetry parameters are inconsistent with 1D x-translation!  ");
                        gd.SetOfSymmetryIndex = 0; // no symmetry
                        return false;
                    }
                }
                gd.SetOfSymmetryIndex = aSym;
                a.appendText("1D x-translation symmetry!  ");
                return true;
            }
            else if (aSym == SymxScaling1D) // x-scaling
            {
                // For 1D x-scaling, the length check runs only when the stored y-dimension is
                // negative, the case where the x-dimension alone must span the range.
                if (gd.bm_SymyDim < 0)
                {
                    if (gd.bm_SymxDim != gd.bm_SymEnd - gd.bm_SymStart + 1)
                    {
                        a.appendText("Symmetry parameters are inconsistent with 1D x-scaling!  ");
                        gd.SetOfSymmetryIndex = 0; // no symmetry
                        return false;
                    }
                }
                gd.SetOfSymmetryIndex = aSym;
                a.appendText("1D x-scale symmetry!  ");
                return true;
            }
            else if ((aSym == SymxTranslation2D) || (aSym == SymxTranslation2D) || (aSym == SymxTranslation2D)
                || (aSym == SymxyScaling2D) || (aSym == SymzRotate2D) || (aSym == SymzRotatexyScaling2D))
            {
                // Values 3 to 6 land here. The check fails if the x-dimension is negative, or if
                // the y-dimension is negative and x*y does not equal end - start + 1.
                if (gd.bm_SymxDim < 0
                    || (gd.bm_SymyDim < 0 && gd.bm_SymxDim * gd.bm_SymyDim != gd.bm_SymEnd - gd.bm_SymStart + 1))
                {
                    a.appendText("Parameters are inconsistent with 2D symmetry!  ");
                    gd.SetOfSymmetryIndex = 0; // no symmetry
                    return false;
                }
                gd.SetOfSymmetryIndex = aSym;
                // 2D x- and y-translation
                if (aSym == SymxTranslation2D)
                {
                    a.appendText("2D x- and y-translation symmetry! \n ");
                }
                // 2D scale (x-y)
                else if (aSym == SymxyScaling2D)
                {
                    a.appendText("2D scale symmetry!\n  ");
                }
                // 2D z-rotation
                else if (aSym == SymzRotate2D)
                {
                    a.appendText("2D rotation symmetry!\n  ");
                }
                // 2D scale (x-y) and z-rotation
                else if (aSym == SymzRotatexyScaling2D)
                {
                    a.appendText("2D scale and rotation symmetry!\n  ");
                }
                // Only the 2D branch clears the gate, so a 1D option can be set again without
                // redefining dimensions.
                symStatus = false;
                return true;
            }
            return true;
        }

        /* Set the start poistion, end position, and the x- and y- dimensions
         * of the symemtric subset. 
         */
        public bool setSymDimension(int symStart, int symEnd, int xDimension, int yDimension)
        {
            // Each failure below resets all four bounds to -1, clears symStatus and sets the
            // symmetry index to 0. A rejected call therefore also removes any previously valid
            // setup.
            if (symStart < 0)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
                a.appendText("No Symmetry!  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }
            // A range needs at least two positions, so start must be strictly less than end.
            if (symStart >= symEnd)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
                a.appendText(" Invalid Parameters: Start Position >= End Position  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }
            if (xDimension < 0 && yDimension < 0)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
                a.appendText(" Please Enter x-Dimension  ");
                gd.SetOfSymmetryIndex = 0;
                symStatus = false;
                return false;
            }
            // With the y-dimension negative, the x-dimension alone must cover the range. Start 5
            // and end 14 give 10, so xDimension must be 10.
            if (yDimension < 0 && xDimension != symEnd - symStart + 1)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
                a.appendText(" Parameters are inconsistent ");
                a.appendText(" x-Dimension <> Start Position - End Position + 1  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }
            if (xDimension < 0 && yDimension != symEnd - symStart + 1)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
                a.appendText(" Parameters are inconsistent ");
                a.appendText(" y-Dimension <> Start Position - End Position + 1  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }
            // The product check runs only when both dimensions are positive. Start 10 and end 33
            // give 24, so 6x4 passes and 5x4 fails. A zero in either dimension passes every check.
            if (xDimension > 0 && yDimension > 0
                && xDimension * yDimension != symEnd - symStart + 1)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
                a.appendText(" Parameters are inconsistent ");
                a.appendText(" (x-Dim)*(y-Dim ) <> Start Position - End Position + 1  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }
            // On success the bounds are stored exactly as given and echoed back to the owner.
            gd.bm_SymStart = symStart;
            gd.bm_SymEnd = symEnd;
            gd.bm_SymxDim = xDimension;
            gd.bm_SymyDim = yDimension;
            a.appendText("Symmetry Parameters: ");
            a.appendText(" \nSymmetry starts at: " + gd.bm_SymStart);
            a.appendText(" \nSymmetry ends at: " + gd.bm_SymEnd);
            a.appendText(" \nx-Dimension is: " + gd.bm_SymxDim);
            a.appendText(" \ny-Dimension is: " + gd.bm_SymyDim + "\n");
            symStatus = true;
            return true;
        }
        /// <summary>
        /// Clears the bounds and the gate but leaves SetOfSymmetryIndex unchanged, so getSymmetry
        /// can still report the previous option.
        /// </summary>
        public void deleteSymDimension()
        {
            gd.bm_SymStart = -1;
            gd.bm_SymEnd = -1;
            gd.bm_SymxDim = -1;
            gd.bm_SymyDim = -1;
            symStatus = false;
        }
        public int getSymmetry()
        {
            return gd.SetOfSymmetryIndex;
        }
        public int getSymmetryStart()
        {
            return gd.bm_SymStart;
        }
        public int getSymmetryEnd()
        {
            return gd.bm_SymEnd;
        }
        public int getSymmetryXDimension()
        {
            return gd.bm_SymxDim;
        }
        public int getSymmetryYDimension()
        {
            return gd.bm_SymyDim;
        }
        /// <summary>
        /// Clears only the option index. The stored dimensions and symStatus remain, so setSymmetry
        /// can be called again directly.
        /// </summary>
        public void deleteSymmetry()
        {
            gd.SetOfSymmetryIndex = 0;
            a.appendText("No symmetry!  ");
        }
        //----------- symmetry parameters ------------
        internal int getSymmetryX()
        {
            // The ROI values are stored and returned as given. Nothing here validates them against
            // the symmetry range.
            return gd.bm_SymROI_X;
        }
        internal int getSymmetryY()
        {
            return gd.bm_SymROI_Y;
        }
        internal int getSymmetryW()
        {
            return gd.bm_SymROI_W;
        }
        internal int getSymmetryH()
        {
            return gd.bm_SymROI_H;
        }
        internal void setSymmetryX(int sx)
        {
            gd.bm_SymROI_X = sx;
           
        }

        internal void setSymmetryY(int sy)
        {
            gd.bm_SymROI_Y = sy;
        }
        internal void setSymmetryW(int sw)
        {
            gd.bm_SymROI_W = sw;
        }
        internal void setSymmetryH(int sh)
        {
            gd.bm_SymROI_H = sh;
        }

        internal bool train(int[] trainArray)
        {
            // Training and retraining are delegated to the trainer, which reads its parameters
            // from the shared gd, so settings must be made before these calls.
            return trnh.train(trainArray);
        }
        internal bool retrain(int[] reTrainArray)
        {
            return trnh.retrain(reTrainArray);
        }


     /// <summary>
     /// Trained state is owned by the trainer, not by this layer.
     /// </summary>
     public bool isTrained()
    {
        return trnh.isTrained();
    }
    internal NNResults match11(int[] matchArray)
    {
        // Matching is refused before training: the message is reported and null is returned, so
        // callers must handle a null result.
        if (!isTrained()) { a.appendText("Please train ABM first"); return null; }
        return matchingHigh.match11(matchArray);
      
    }
    /// <summary>
    /// The char[] overloads follow the same path as the int[] ones, through the same trainer and
    /// matcher.
    /// </summary>
    internal bool train(char[] trainArray)
    {
        return trnh.train(trainArray);
    }
    internal bool retrain(char[] reTrainArray)
    {
        return trnh.retrain(reTrainArray);
    }

    internal NNResults match11(char[] matchArray)
    {
        // Same guard as the int[] overload: null is returned with a message when untrained.
        if (!isTrained()) { a.appendText("Please train ABM first"); return null; }
        return matchingHigh.match11(matchArray);
      
    }
    }
}
