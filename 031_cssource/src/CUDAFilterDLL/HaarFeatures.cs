/*
 * Chooses between two darkness feature extractors and holds the code of the second one,
 * FeatureRectangles. HaarFeatures builds both a FeatureRectangles and a FeatureAllSquares on the
 * same Helper80. Every public call is routed by the selection field, which is fixed at 1 here, so
 * FeatureAllSquares does the work. FeatureRectangles follows the same three-step path as
 * FeatureAllSquares: it loads pixels into a HaarSumMatrix, sums the rectangles a SegmentRectangle
 * lays out, and scales those sums into a 17-entry featureVector that includes contrasts between
 * regions.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Peldador.TransApplet80.HarrFilter.Feature0
{
    /**
     *  HaarFeatures.cs                         03/06/2017
     *  =====================
     *  Main Haar Feature call.
     * 
     */
    class HaarFeatures
    {

        /// <summary>
        /// Both extractors are created in the constructor, so changing selection needs no further
        /// setup.
        /// </summary>
        FeatureRectangles f0;
        FeatureAllSquares f1;
        Peldador.TransApplet80.Helper80.Helper80 h80;

        /// <summary>
        /// 0 routes calls to f0 (FeatureRectangles) and 1 to f1 (FeatureAllSquares); any other
        /// value makes computeFeature and printFeature return false, getFeature return null and
        /// getN return 0.
        /// </summary>
        int selection = 1;  //Choosing different features 1- all squares.

        public HaarFeatures(Peldador.TransApplet80.Helper80.Helper80 h)
        {
            this.h80 = h;

            // Both extractors get the same h, so they write to the same log.
            f0 = new FeatureRectangles(h);
            f1 = new FeatureAllSquares(h);

        }
        /// <summary>
        /// Only success is returned here; after a true result the vector is read with getFeature
        /// and its length with getN.
        /// </summary>
        internal bool computeFeature(int[] imgArray, int W, int H)
        {
    
            bool r = false;
            if (selection == 0)
                r = f0.computeFeature(imgArray, W, H);
            else
                if (selection == 1)
                    r = f1.computeFeature(imgArray, W, H);

            return r;
        }

        /// <summary>
        /// Returns the chosen extractor's buffer field itself, so its contents change on the next
        /// computeFeature.
        /// </summary>
        public int[] getFeature()
        {
            if (selection == 0)
                return f0.featureVector;
            else
                if (selection == 1)
                    return f1.featureVector;

            return null;
        }

        /// <summary>
        /// Count of valid leading entries in getFeature's array: 18 for FeatureAllSquares and 17
        /// for FeatureRectangles after computeFeature, 0 before any call.
        /// </summary>
        public int getN()
        {
            if (selection == 0)
                return f0.featureVectorIndex;
            else
                if (selection == 1)
                    return f1.featureVectorIndex;
            return 0;
        }

        public bool printFeature()
        {
            if (selection == 0)
                return f0.printFeature();
            else
                if (selection == 1)
                    return f1.printFeature();
            return false;

        }

    }

    class FeatureRectangles : I_FeatureRectangles
    {
        Helper80.Helper80 h80;

        HaarSumMatrix aR;

        int Width;
        int Height;

        /// <summary>
        /// Sums filled by getSums, one for each SegmentRectangle rectangle of the same name.
        /// </summary>
        int WholeImage;
        int internalImage;
        int leftHalfSection;
        int rightHalfSection;
        int topHalfSection;
        int bottomHalfSection;
        int leftThirdSection;
        int middleLRThirdSection;
        int rightThirdSection;
        int topThirdSection;
        int middleTDThirdSection;
        int bottomThirdSection;

        bool canPrint = false;

        /// <summary>
        /// 100-slot reused buffer; getFeatures fills the first 17 entries.
        /// </summary>
        public int[] featureVector = new int[100];
        public int featureVectorIndex = 0;

        public FeatureRectangles(Helper80.Helper80 h)
        {
            this.h80 = h;
            aR = new HaarSumMatrix();
        }

        private bool setPixelArray(int[] aImg, int W, int H)
        {
            this.Width = W;
            this.Height = H;
            aR.setMatrix(aImg, W, H);

            if (canPrint)
                printArray2(aR.getMatrix(), W, H);
                    
            return true;
        }

        private bool getSums()
        {
            // Only Width is passed, so every rectangle is laid out on a Width by Width square
            // whatever Height is; Height appears only in the scaling in getFeatures.
            SegmentRectangle s = new SegmentRectangle(Width);

            Rectangle r = s.WholeImage;

            if (canPrint)
                h80.appendText(s.toString() + "\n");

            r = s.WholeImage;
            WholeImage = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" WholeImage = " + WholeImage + "\n");


            r = s.internalImage;
            internalImage = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" internalImage = " + internalImage + "\n");


            r = s.leftHalfSection;
            leftHalfSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" leftHalfSection = " + leftHalfSection + "\n");

            r = s.rightHalfSection;
            rightHalfSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" rightHalfSection = " + rightHalfSection + "\n");

            r = s.topHalfSection;
            topHalfSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" topHalfSection = " + topHalfSection + "\n");

            r = s.bottomHalfSection;
            bottomHalfSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" bottomHalfSection  = " + bottomHalfSection + "\n");


            r = s.leftThirdSection;
            leftThirdSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" leftThirdSection  = " + leftThirdSection + "\n");


            r = s.middleLRThirdSection;
            middleLRThirdSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" middleLRThirdSection  = " + middleLRThirdSection + "\n");


            r = s.rightThirdSection;
            rightThirdSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" rightThirdSection  = " + rightThirdSection + "\n");


            r = s.topThirdSection;
            topThirdSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" topThirdSection  = " + topThirdSection + "\n");


            r = s.middleTDThirdSection;
            middleTDThirdSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" middleTDThirdSection  = " + middleTDThirdSection + "\n");


            r = s.bottomThirdSection;
            bottomThirdSection = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" bottomThirdSection  = " + bottomThirdSection + "\n");


            return true;

        }
        /// <summary>
        /// Scales each sum to sum * 100 / (Width * Height), with no area factor and no cap, and
        /// adds contrast terms. Example with Width = Height = 10: left 30 and right 50 give 30, 50
        /// and (30 - 50) * 100 / 100 = -20.
        /// </summary>
        private bool getFeatures()
        {
            featureVectorIndex = 0;

            featureVector[featureVectorIndex++] = WholeImage * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = internalImage * 100 / (Width * Height);
            // Frame value: the whole sum minus the inner sum, which covers the one-pixel border
            // around internalImage.
            featureVector[featureVectorIndex++] = (WholeImage - internalImage) * 100 / (Width * Height);

            featureVector[featureVectorIndex++] = leftHalfSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = rightHalfSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = (leftHalfSection - rightHalfSection) * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = topHalfSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = bottomHalfSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = (topHalfSection - bottomHalfSection) * 100 / (Width * Height);

            featureVector[featureVectorIndex++] = leftThirdSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = middleLRThirdSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = rightThirdSection * 100 / (Width * Height);
            // Compares the middle band with its neighbours as twice the middle sum minus left and
            // right. Example: middle 40, left 20 and right 30 over 100 pixels give (80 - 50) * 100
            // / 100 = 30.
            featureVector[featureVectorIndex++] = (middleLRThirdSection * 2 - leftThirdSection - rightThirdSection) * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = topThirdSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = middleTDThirdSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = bottomThirdSection * 100 / (Width * Height);
            featureVector[featureVectorIndex++] = (middleTDThirdSection * 2 - topThirdSection - bottomThirdSection) * 100 / (Width * Height);


            return true;
        }

        public bool printFeature()
        {
            for (int i = 0; i < featureVectorIndex; i++)
                h80.appendText(featureVector[i] + " ");
            h80.appendText("\n\n");
            return true;
        }
        /// <summary>
        /// Same order as FeatureAllSquares: pixels, then sums, then features, stopping at the first
        /// false.
        /// </summary>
        public bool computeFeature(int[] imgArray, int W, int H)
        {
            bool r = setPixelArray(imgArray, W, H);
            if (!r) return false;

            r = getSums();
            if (!r) return false;
            r = getFeatures();
            if (!r) return false;
            return r;

        }
        public int[] getFeature()
        {
            return featureVector;
        }
        /// <summary>
        /// Prints the row-major array as H lines of W values, with element (i, j) at j + i * W.
        /// </summary>
        public void printArray2(int[] a, int W, int H)
        {
            for (int i = 0; i < H; i++)
            {
                for (int j = 0; j < W; j++)
                {
                    int k = a[j + (i) * W];
                    h80.appendText(k + " ");
                }
                h80.appendText("\n");
            }
        }

    }
}
