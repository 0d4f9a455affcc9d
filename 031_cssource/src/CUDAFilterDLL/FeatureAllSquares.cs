/*
 * Turns a pixel array into an 18-value darkness feature vector built from region sums.
 * computeFeature drives the steps in order. setPixelArray loads the pixels into the HaarSumMatrix
 * aR and records Width and Height. getSums asks SegmentAllSquares for the regions and stores the
 * sum aR.areaSum returns for each one in the f_ fields. getFeatures scales those sums into
 * percentages in featureVector, and because the steps share these fields each new computeFeature
 * call overwrites the previous vector in place.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Peldador.TransApplet80.HarrFilter.Feature0
{
    /**
	 *  FeatureAllSquares.cs                   03/06/2017
	 *  =====================
	 *  Determine darkness value of all different region of the images.
	 *  
	 * 
	 */
    class FeatureAllSquares : I_FeatureAllSquares
    {
        /// <summary>
        /// Log sink used by the print methods and, when canPrint is true, by the debug output in
        /// setPixelArray and getSums.
        /// </summary>
        Helper80.Helper80 h80;

        /// <summary>
        /// Holds the pixels given to setPixelArray; every region sum taken in getSums is read from
        /// it.
        /// </summary>
        HaarSumMatrix aR;

        int Width;
        int Height;

        /// <summary>
        /// Region sums filled by getSums: f_1_0 for the s_1_0 region, f_2_0 to f_2_3 for the four
        /// s_2_ regions and f_3_0 to f_3_8 for the nine s_3_ regions.
        /// </summary>
        int f_1_0;
        int f_2_0; int f_2_1; int f_2_2; int f_2_3;
        int f_3_0; int f_3_1; int f_3_2; int f_3_3; int f_3_4; int f_3_5; int f_3_6; int f_3_7; int f_3_8;

        bool canPrint = false;

        /// <summary>
        /// Fixed 100-slot buffer of which only the first featureVectorIndex entries (18 after
        /// computeFeature) are written; the same array is reused, so anyone holding it sees later
        /// results.
        /// </summary>
        public int[] featureVector = new int[100];
        public int featureVectorIndex = 0;

        public FeatureAllSquares(Helper80.Helper80 h)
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
            // The region layout is rebuilt from the current Width and Height on every call, so it
            // always matches the last setPixelArray.
            SegmentAllSquares s = new SegmentAllSquares(Width, Height);

            Rectangle r = s.s_1_0;

            if (canPrint)
                h80.appendText(s.toString() + "\n");

            r = s.s_1_0;
            f_1_0 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" WholeImage = " + f_1_0 + "\n");

            r = s.s_2_0;
            f_2_0 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" 1st quarter = " + f_2_0 + "\n");

            r = s.s_2_1;
            f_2_1 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" 2nd quarter = " + f_2_1 + "\n");

            r = s.s_2_2;
            f_2_2 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" 3rd quarter= " + f_2_2 + "\n");

            r = s.s_2_3;
            f_2_3 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" 4th quarter= " + f_2_3 + "\n");

            r = s.s_3_0;
            f_3_0 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" 1th 1/9  = " + f_3_0 + "\n");

            r = s.s_3_1;
            f_3_1 = aR.areaSum(r);
            if (canPrint)
                h80.appendText("  f_3_1   = " + f_3_1 + "\n");

            r = s.s_3_2;
            f_3_2 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" f_3_2  = " + f_3_2 + "\n");

            r = s.s_3_3;
            f_3_3 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" f_3_3   = " + f_3_3 + "\n");


            r = s.s_3_4;
            f_3_4 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" f_3_4   = " + f_3_4 + "\n");

            r = s.s_3_5;
            f_3_5 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" f_3_5  = " + f_3_5 + "\n");

            r = s.s_3_6;
            f_3_6 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" f_3_6  = " + f_3_6 + "\n");

            r = s.s_3_7;
            f_3_7 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" f_3_7  = " + f_3_7 + "\n");

            r = s.s_3_8;
            f_3_8 = aR.areaSum(r);
            if (canPrint)
                h80.appendText(" f_3_8  = " + f_3_8 + "\n");
            return true;

        }
        /// <summary>
        /// Each value is sum * 100 * k / (Width * Height), with k = 1 for the whole-image sum, 4
        /// for the two-level sums and their pairs, and 9 for the three-level sums. A zero Width or
        /// Height makes the integer division throw DivideByZeroException.
        /// </summary>
        private bool getFeatures()
        {
            featureVectorIndex = 0;



            // Example: a sum of 45 on a 10 by 10 image gives 45 * 100 / 100 = 45.
            featureVector[featureVectorIndex++] = f_1_0 * 100 / (Width * Height);

            // Example: f_2_0 = 20 on a 10 by 10 image gives 20 * 100 * 4 / 100 = 80.
            featureVector[featureVectorIndex++] = f_2_0 * 100 * 4 / (Width * Height);
            featureVector[featureVectorIndex++] = f_2_1 * 100 * 4 / (Width * Height);
            featureVector[featureVectorIndex++] = f_2_2 * 100 * 4 / (Width * Height);
            featureVector[featureVectorIndex++] = f_2_3 * 100 * 4 / (Width * Height);
            // Pair sums 2_0+2_1 and 2_2+2_3, then 2_0+2_2 and 2_1+2_3, still scaled by 4 only.
            featureVector[featureVectorIndex++] = (f_2_0 + f_2_1) * 100 * 4 / (Width * Height);
            featureVector[featureVectorIndex++] = (f_2_2 + f_2_3) * 100 * 4 / (Width * Height);
            featureVector[featureVectorIndex++] = (f_2_0 + f_2_2) * 100 * 4 / (Width * Height);
            featureVector[featureVectorIndex++] = (f_2_1 + f_2_3) * 100 * 4 / (Width * Height);

            // Example: f_3_0 = 5 on a 10 by 10 image gives 5 * 100 * 9 / 100 = 45.
            featureVector[featureVectorIndex++] = f_3_0 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_1 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_2 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_3 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_4 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_5 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_6 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_7 * 100 * 9 / (Width * Height);
            featureVector[featureVectorIndex++] = f_3_8 * 100 * 9 / (Width * Height);

            // Caps every written entry at 100, so 130 becomes 100; values below 100, negative ones
            // included, are kept as they are.
            for (int i = 0; i < featureVectorIndex; i++)
                if (featureVector[i] >= 100) featureVector[i] = 100;
            return true;
        }

        public bool printFeature()
        {
            for (int i = 0; i < featureVectorIndex; i++)
                h80.appendText(featureVector[i] + " ");
            h80.appendText("\n");
            return true;
        }
        /// <summary>
        /// Runs the three steps in order and returns false at the first step that reports false;
        /// the result is then read through getFeature or featureVector.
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
        /// Prints a row-major array as H lines of W values, with row i, column j at index j + i *
        /// W.
        /// </summary>
        public void printArray2(int[] a, int W, int H)
        {
            //Note the order, H and then W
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
