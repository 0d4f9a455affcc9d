/*
 * Turns a bitmap into a grid of pixel values and then scales, crops or prints that grid. A
 * setImage overload clones the bitmap, preprocesses it to a fixed size, runs edge, threshold and
 * clean-up filtering on it, and passes it to a reduction filter whose array, width and height are
 * kept in fields. Every later getter reads that stored array, using W as the row stride, so
 * setImage must succeed before any of them is called. Cells are treated as set when their value is
 * above 48, and the scaled grids use 49 for on and 48 for off. DoubleSize and IncreaseTo40x40
 * separately resample a plain int array to 200x200 or 40x40 by repeating pixels.
 */
using System;
using System.Linq;
using System.Text;

using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using System.Windows.Forms;
using System.Drawing;

namespace Peldador.TransApplet80.HarrFilter
{
    /// <summary>
    /// Holds the result of the most recent successful setImage call; all getters and print methods
    /// share that state rather than taking an image themselves.
    /// </summary>
    public class GetPixelArrayFromImage
    {
        /// <summary>
        /// The three processing objects are built once in the constructor and reused, so settings
        /// made in one setImage call stay on them until the next call sets them again.
        /// </summary>
        private ImagePreProcessing80.ImagePreProcessing80 ipp = null;
        private ImageProcessing80.ImageProcessing80 ip = null;
        private ReductionFilter80.ReductionFilter80 red = null;
        private Helper80.Helper80 h80;
        /// <summary>
        /// Diagnostic output to the helper's text box is written only while this is true; it starts
        /// false.
        /// </summary>
        private Boolean canPrint = false;

        private Bitmap bImg = null;
        private Bitmap bPro = null;
        /// <summary>
        /// Row-major array from the reduction filter, W cells per row; the only source every
        /// scaling, cropping and binary test reads.
        /// </summary>
        private int[] aImgOriginal = null;
        /// <summary>
        /// Replaced by a new array on each scaling call, so an array returned earlier is not
        /// changed by a later call.
        /// </summary>
        private int[] aImgScaled = null;
        /// <summary>
        /// Updated by setImage from the reduction filter; W is the stride in every index of the
        /// form x + y * W below, so a wrong value makes rows shear or go out of range.
        /// </summary>
        public int W = 0;
        public int H = 0;

        private StringBuilder sb = null;

        /// <summary>
        /// The preprocessor is given the helper's rich text box, so the helper must already have
        /// one when this runs.
        /// </summary>
        public GetPixelArrayFromImage(Helper80.Helper80 h)
        {
            h80 = h;
            ipp = new ImagePreProcessing80.ImagePreProcessing80(h80.getRichTextBox());
            ip = new ImageProcessing80.ImageProcessing80();
            red = new ReductionFilter80.ReductionFilter80();
        }


        /// <summary>
        /// Uses fixed filter settings; on success aImgOriginal, W and H describe the new image and
        /// true is returned.
        /// </summary>
        public Boolean setImage(Bitmap bImg)
        {
            try
            {
                if (canPrint)
                {
                    h80.appendText(" Original W, H  = " + bImg.Width + " " + bImg.Height + "\n");
                }
                bPro = null;
                // Both target dimensions are set to 200 before every preprocessing call.
                ipp.setFixedPixelSizeH(200);
                ipp.setFixedPixelSizeW(200);
                // A clone is passed, so the preprocessor is handed a copy rather than the caller's
                // bitmap.
                bPro = ipp.getPreProcessingImageColor((Bitmap)(bImg.Clone()));


                // Fixed settings for this overload; the other overloads take these three values
                // from the caller instead.
                ip.setEdgeFilter(2);
                ip.setThresholdFilter(1);
                ip.setCleanUpFilter(22);

                if (canPrint)
                {
                    h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
                    h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter() + "\n");
                    h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
                }

                // The processor must be given bPro and run before the same bitmap is handed to the
                // reduction filter below.
                ip.setImage(bPro);
                ip.imageProcess();

                red.setReductionFilter(0);
                red.setImage(bPro);

                // The array and its dimensions are read together here, so W and H always match the
                // array stored in this call.
                aImgOriginal = red.getArray();
                W = red.getArrayWidth();
                H = red.getArrayHeight();

                // Sum is read only for the diagnostic print.
                int Sum = red.getS();

                if (canPrint)
                {
                    h80.appendText(" W, H , Length  = " + W + " " + H + " " + aImgOriginal.Length + "\n");
                    h80.appendText(" Sum = " + Sum + "\n");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is written in full to the helper and reported as false; if it
                // happens before the array is read, aImgOriginal, W and H keep the previous
                // image's values.
                h80.appendText(ex.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Same pipeline as the first overload, with the three filter settings chosen by the
        /// caller.
        /// </summary>
        public Boolean setImage(Bitmap bImg, int edgeFilter, int thresholdFilter, int cleanUpFilter)
        {
            try
            {
                if (canPrint)
                {
                    h80.appendText(" Original W, H  = " + bImg.Width + " " + bImg.Height + "\n");
                }
                bPro = null;
                ipp.setFixedPixelSizeH(200);
                ipp.setFixedPixelSizeW(200);
                bPro = ipp.getPreProcessingImageColor((Bitmap)(bImg.Clone()));


                ip.setEdgeFilter(edgeFilter);
                ip.setThresholdFilter(thresholdFilter);
                ip.setCleanUpFilter(cleanUpFilter);
                if (canPrint)
                {
                    h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
                    h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter() + "\n");
                    h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
                }
                ip.setImage(bPro);
                ip.imageProcess();

                red.setReductionFilter(0);
                red.setImage(bPro);

                aImgOriginal = red.getArray();
                W = red.getArrayWidth();
                H = red.getArrayHeight();

                int Sum = red.getS();

                if (canPrint)
                {
                    h80.appendText(" W, H , Length  = " + W + " " + H + " " + aImgOriginal.Length + "\n");
                    h80.appendText(" Sum = " + Sum + "\n");
                }
                return true;
            }
            catch (Exception ex)
            {
                h80.appendText(ex.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Same pipeline again, also setting nine per-channel values on the processor before it
        /// runs.
        /// </summary>
        public Boolean setImage(Bitmap bImg, int edgeFilter, int thresholdFilter, int cleanUpFilter,
            int R1, int R2, int R3, int G1, int G2, int G3, int B1, int B2, int B3)
        {
            try
            {
                if (canPrint)
                {
                    h80.appendText(" Original W, H  = " + bImg.Width + " " + bImg.Height + "\n");
                }
                bPro = null;
                ipp.setFixedPixelSizeH(200);
                ipp.setFixedPixelSizeW(200);
                bPro = ipp.getPreProcessingImageColor((Bitmap)(bImg.Clone()));

                ip.setEdgeFilter(edgeFilter);
                ip.setThresholdFilter(thresholdFilter);
                ip.setCleanUpFilter(cleanUpFilter);

                // The R, G and B values must be set before ip.imageProcess for this run to use
                // them.
                ip.setR1(R1);
                ip.setR2(R2);
                ip.setR3(R3);

                ip.setG1(G1);
                ip.setG2(G2);
                ip.setG3(G3);
                
                ip.setB1(B1);
                ip.setB2(B2);
                ip.setB3(B3);

                if (canPrint)
                {
                    h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
                    h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter() + "\n");
                    h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
                }
                ip.setImage(bPro);
                ip.imageProcess();

                red.setReductionFilter(0);
                red.setImage(bPro);

                aImgOriginal = red.getArray();
                W = red.getArrayWidth();
                H = red.getArrayHeight();

                int Sum = red.getS();

                if (canPrint)
                {
                    h80.appendText(" W, H , Length  = " + W + " " + H + " " + aImgOriginal.Length + "\n");
                    h80.appendText(" Sum = " + Sum + "\n");
                }
                return true;
            }
            catch (Exception ex)
            {
                h80.appendText(ex.ToString() + "\n");
                return false;
            }
        }

        public int[] getArray()
        {
            // Returns the stored array itself, so changes a caller makes to it affect every later
            // getter.
            return aImgOriginal;
        }


        // This method reduces the image to a square grid of cells that are either 1 or 0.
        public int[] getArray(int scaledW, float threshold)
        {
            // Returns null when no image has been stored yet.
            if (aImgOriginal == null) return null;
            // Any scaledW of 100 or more returns the full stored array, not a scaledW by scaledW
            // grid, so callers must not assume the length is scaledW squared.
            if (scaledW > 100) return aImgOriginal;

            if (scaledW == 100) return aImgOriginal;

            // Source cells per output cell along each axis, measured against a 100-cell edge; for
            // scaledW = 30 it is 3.33, so output columns 0, 1 and 2 cover source columns 0-2, 3-5
            // and 6-9, blocks of 3, 3 and 4.
            float scaleFactor = 100f / scaledW;

            aImgScaled = new int[scaledW * scaledW];

            for (int i = 0; i < scaledW; i++)
            {
                for (int j = 0; j < scaledW; j++)
                {

                    // The output is row-major with scaledW cells per row; i is the output row and
                    // j the column.
                    aImgScaled[j + i * scaledW] = this.getElement(j, i, scaleFactor, threshold);
                }
            }

            return aImgScaled;
        }

        // This method reduces the image to a square grid of cells that are either 1 or 0.
        public int[] getArrayBinary(int scaledW, float threshold)
        {
            if (aImgOriginal == null) return null;
            if (scaledW > 100) return aImgOriginal;

            if (scaledW == 100) return aImgOriginal;

            float scaleFactor = 100f / scaledW;

            // This computes each cell through getElement exactly as getArray does, so the two
            // methods give the same result for the same arguments.
            aImgScaled = new int[scaledW * scaledW];

            for (int i = 0; i < scaledW; i++)
            {
                for (int j = 0; j < scaledW; j++)
                {

                    aImgScaled[j + i * scaledW] = this.getElement(j, i, scaleFactor, threshold);
                }
            }

            return aImgScaled;
        }

        // This method keeps the value in the gray scale (0 - 255). Other is same as getArraybinary.
        public int[] getArrayGray(int scaledW, float threshold)
        {
            if (aImgOriginal == null) return null;
            if (scaledW > 100) return aImgOriginal;

            if (scaledW == 100) return aImgOriginal;

            // Block sizes follow the same truncation as in getArray; only the cell value differs,
            // coming from getElementGray.
            float scaleFactor = 100f / scaledW;

            aImgScaled = new int[scaledW * scaledW];

            for (int i = 0; i < scaledW; i++)
            {
                for (int j = 0; j < scaledW; j++)
                {
                    aImgScaled[j + i * scaledW] = this.getElementGray(j, i, scaleFactor, threshold);
                }
            }

            return aImgScaled;
        }


        /// <summary>
        /// Counts how many source cells in this output cell's block are set and compares the share
        /// with threshold; for scaleFactor 5, x = 3, y = 2 the block is columns 15-19 and rows
        /// 10-14, 25 cells, and 13 set cells give 0.52, which beats a threshold of 0.5 and yields
        /// 49.
        /// </summary>
        private int getElement(int x, int y, float scaleFactor, float threshold)
        {
            int size = 0;
            int yes = 0;
            // The bounds are truncated to int, so neighbouring blocks meet without gaps or overlap
            // even when scaleFactor is fractional.
            int yStart = (int)(y * scaleFactor);
            int yEnd = (int)(y * scaleFactor + scaleFactor);
            int xStart = (int)(x * scaleFactor);
            int xEnd = (int)(x * scaleFactor + scaleFactor);

            for (int yy = yStart; yy < yEnd; yy++)
            {
                for (int xx = xStart; xx < xEnd; xx++)
                {
                    size++;
                    yes += (aImgOriginal[xx + yy * W] > 48) ? 1 : 0;
                }
            }

            // The test is strictly greater, so a share exactly equal to threshold gives 48 here,
            // unlike the two-factor version below.
            if (((float)yes / (float)size) > threshold) return 49;  // 49 means 1
            else return 48;
        }

        /// <summary>
        /// Gives the same result as getElement for the same arguments.
        /// </summary>
        private int getElementBinary(int x, int y, float scaleFactor, float threshold)
        {
            int size = 0;
            int yes = 0;
            int yStart = (int)(y * scaleFactor);
            int yEnd = (int)(y * scaleFactor + scaleFactor);
            int xStart = (int)(x * scaleFactor);
            int xEnd = (int)(x * scaleFactor + scaleFactor);

            for (int yy = yStart; yy < yEnd; yy++)
            {
                for (int xx = xStart; xx < xEnd; xx++)
                {
                    size++;
                    yes += (aImgOriginal[xx + yy * W] > 48) ? 1 : 0;
                }
            }

            if (((float)yes / (float)size) > threshold) return 49;  // 49 means 1
            else return 48;
        }

        /// <summary>
        /// Like getElement, but on a pass it returns the block's mean, with unset cells counted as
        /// zero; cells 200, 100, 30 and 40 give yes = 2, sum = 300, share 0.5, and with threshold
        /// 0.4 the result is 300 / 4 = 75.
        /// </summary>
        private int getElementGray(int x, int y, float scaleFactor, float threshold)
        {
            int size = 0;
            int yes = 0;
            int sum = 0;
            int yStart = (int)(y * scaleFactor);
            int yEnd = (int)(y * scaleFactor + scaleFactor);
            int xStart = (int)(x * scaleFactor);
            int xEnd = (int)(x * scaleFactor + scaleFactor);

            for (int yy = yStart; yy < yEnd; yy++)
            {
                for (int xx = xStart; xx < xEnd; xx++)
                {
                    size++;
                    yes += (aImgOriginal[xx + yy * W] > 48) ? 1 : 0;
                    // Only values above 48 add to sum, so dark cells lower the mean through size
                    // rather than through their own values.
                    sum += (aImgOriginal[xx + yy * W] > 48) ? aImgOriginal[xx + yy * W] : 0;
                }
            }

            // Integer division truncates the mean, and a failing block returns 48, the same value
            // as an unset cell.
            if (((float)yes / (float)size) > threshold) return (sum / size);
            else return 48;
        }

        /// <summary>
        /// Has no null guard, so setImage must have succeeded before a call with both sizes under
        /// 100.
        /// </summary>
        public int[] getArray(int scaledW, int scaledH, float threshold)
        {
            // If either size is 100 or more, the whole stored array comes back, not a scaledW by
            // scaledH grid.
            if (scaledW >= 100) return aImgOriginal;
            if (scaledH >= 100) return aImgOriginal;

            // Width and height get separate factors, so blocks can be rectangular; for 20 by 10
            // they are 5 columns by 10 rows.
            float scaleFactorW = 100f / scaledW;
            float scaleFactorH = 100f / scaledH;

            aImgScaled = new int[scaledW * scaledH];

            for (int i = 0; i < scaledH; i++)
            {
                for (int j = 0; j < scaledW; j++)
                {

                    // Rows are laid out with scaledW cells each, matching the width of the
                    // returned grid.
                    aImgScaled[j + i * scaledW] = this.getElement(j, i,
                                scaleFactorW, scaleFactorH, threshold);
                }
            }

            return aImgScaled;
        }

        public int[] getArrayBinary(int scaledW, int scaledH, float threshold)
        {
            // Unlike getArray and getArrayGray, a size of exactly 100 is not short-circuited: the
            // factor becomes 1, each block is one cell, and the result is that cell turned into 48
            // or 49.
            if (scaledW > 100) return aImgOriginal;
            if (scaledH > 100) return aImgOriginal;

            float scaleFactorW = 100f / scaledW;
            float scaleFactorH = 100f / scaledH;

            aImgScaled = new int[scaledW * scaledH];

            for (int i = 0; i < scaledH; i++)
            {
                for (int j = 0; j < scaledW; j++)
                {

                    // Goes through the same getElement as getArray, so apart from the 100 boundary
                    // the two give identical grids.
                    aImgScaled[j + i * scaledW] = this.getElement(j, i,
                                scaleFactorW, scaleFactorH, threshold);
                }
            }

            return aImgScaled;
        }

        public int[] getArrayGray(int scaledW, int scaledH, float threshold)
        {
            if (scaledW >= 100) return aImgOriginal;
            if (scaledH >= 100) return aImgOriginal;

            float scaleFactorW = 100f / scaledW;
            float scaleFactorH = 100f / scaledH;

            aImgScaled = new int[scaledW * scaledH];

            for (int i = 0; i < scaledH; i++)
            {
                for (int j = 0; j < scaledW; j++)
                {

                    aImgScaled[j + i * scaledW] = this.getElementGray(j, i,
                                scaleFactorW, scaleFactorH, threshold);
                }
            }

            return aImgScaled;
        }

        /// <summary>
        /// Two-factor form of getElement, with block rows from scaleFactorH and block columns from
        /// scaleFactorW.
        /// </summary>
        private int getElement(int x, int y, float scaleFactorW, float scaleFactorH, float threshold)
        {
            int size = 0;
            int yes = 0;
            int yStart = (int)(y * scaleFactorH);
            int yEnd = (int)(y * scaleFactorH + scaleFactorH);
            int xStart = (int)(x * scaleFactorW);
            int xEnd = (int)(x * scaleFactorW + scaleFactorW);

            for (int yy = yStart; yy < yEnd; yy++)
            {
                for (int xx = xStart; xx < xEnd; xx++)
                {
                    size++;
                    yes += (aImgOriginal[xx + yy * W] > 48) ? 1 : 0;
                }
            }

            // Here the test is greater-or-equal, so a share exactly at threshold gives 49; a
            // threshold of 0 makes every cell 49.
            if (((float)yes / (float)size) >= threshold) return 49;  // 49 means 1
            else return 48;
        }

        /// <summary>
        /// Gives the same result as the two-factor getElement for the same arguments.
        /// </summary>
        private int getElementBinary(int x, int y, float scaleFactorW, float scaleFactorH, float threshold)
        {
            int size = 0;
            int yes = 0;
            int yStart = (int)(y * scaleFactorH);
            int yEnd = (int)(y * scaleFactorH + scaleFactorH);
            int xStart = (int)(x * scaleFactorW);
            int xEnd = (int)(x * scaleFactorW + scaleFactorW);

            for (int yy = yStart; yy < yEnd; yy++)
            {
                for (int xx = xStart; xx < xEnd; xx++)
                {
                    size++;
                    yes += (aImgOriginal[xx + yy * W] > 48) ? 1 : 0;
                }
            }

            if (((float)yes / (float)size) >= threshold) return 49;  // 49 means 1
            else return 48;
        }

        private int getElementGray(int x, int y, float scaleFactorW, float scaleFactorH, float threshold)
        {
            int size = 0;
            int yes = 0;
            int sum = 0;
            int yStart = (int)(y * scaleFactorH);
            int yEnd = (int)(y * scaleFactorH + scaleFactorH);
            int xStart = (int)(x * scaleFactorW);
            int xEnd = (int)(x * scaleFactorW + scaleFactorW);

            for (int yy = yStart; yy < yEnd; yy++)
            {
                for (int xx = xStart; xx < xEnd; xx++)
                {
                    size++;
                    yes += (aImgOriginal[xx + yy * W] > 48) ? 1 : 0;
                    sum += (aImgOriginal[xx + yy * W] > 48) ? aImgOriginal[xx + yy * W] : 0;
                }
            }

            // Same mean as the square gray version, but a share equal to threshold passes.
            if (((float)yes / (float)size) >= threshold) return (sum / size);
            else return 48;
        }

        /// <summary>
        /// Copies a rectangle of the stored array row by row into a new array xLength cells wide;
        /// the rectangle must lie inside the stored W by H grid or indexing fails.
        /// </summary>
        public int[] getArray(int xStart, int yStart, int xLength, int yLength)
        {
            int[] iA = new int[xLength * yLength];

            int yEnd = yStart + yLength;
            int xEnd = xStart + xLength;
            int ii = 0;

            for (int i = yStart; i < yEnd; i++)
            {
                for (int j = xStart; j < xEnd; j++)
                {
                    // W from the last setImage is the source stride, so the crop is correct only
                    // for arrays laid out at that width.
                    int this_one = aImgOriginal[j + i * W];
                    iA[ii++] = this_one;
                }
            }


            return iA;
        }

        /// <summary>
        /// Crops a caller-supplied array, but still uses this instance's W as its stride, so input
        /// must be W cells wide.
        /// </summary>
        public int[] getArray(int[] input, int xStart, int yStart, int xLength, int yLength)
        {
            int[] iA = new int[xLength * yLength];

            int yEnd = yStart + yLength;
            int xEnd = xStart + xLength;
            int ii = 0;

            for (int i = yStart; i < yEnd; i++)
            {
                for (int j = xStart; j < xEnd; j++)
                {
                    int this_one = input[j + i * W];
                    iA[ii++] = this_one;
                }
            }
            return iA;
        }


        /// <summary>
        /// Writes one line per row, 1 for a value above 48 and 0 otherwise, then a blank line; the
        /// W and H parameters hide the fields, so any grid size can be printed.
        /// </summary>
        public void printArray(int[] aImg, int W, int H)
        {
            for (int i = 0; i < H; i++)
            {
                for (int j = 0; j < W; j++)
                {
                    int xy = (aImg[j + i * W] > 48) ? 1 : 0;
                    h80.appendText(xy.ToString());
                }
                h80.appendText("\n");
            }
            h80.appendText("\n");
        }

        /// <summary>
        /// Produces the same output as printArray.
        /// </summary>
        public void printArrayBinary(int[] aImg, int W, int H)
        {
            for (int i = 0; i < H; i++)
            {
                for (int j = 0; j < W; j++)
                {
                    int xy = (aImg[j + i * W] > 48) ? 1 : 0;
                    h80.appendText(xy.ToString());
                }
                h80.appendText("\n");
            }
            h80.appendText("\n");
        }


        /// <summary>
        /// Collects the whole grid in a StringBuilder and appends it to the helper in one call
        /// rather than once per cell.
        /// </summary>
        public void printArrayGray(int[] aImg, int W, int H)
        {
            sb = null;
            sb = new StringBuilder();

            for (int i = 0; i < H; i++)
            {
                for (int j = 0; j < W; j++)
                {
                    // Values of 48 or below print as 0; others print as they are, each with a
                    // leading space.
                    int xy = (aImg[j + i * W] > 48) ? aImg[j + i * W] : 0;
                    sb.Append(" " + xy);
                }
                sb.Append("\n");
            }
            sb.Append("\n");
            h80.appendText(sb.ToString());
        }

    }



    /// <summary>
    /// Doubles a 100 by 100 array to 200 by 200 by copying each source cell into a 2 by 2 block.
    /// </summary>
    public class DoubleSize
    {
        private int[] inputPixelArray = null;
        private int[] doubleSizePixelArray = null;

        public int W = 200;
        public int H = 200;

        public Boolean setArray(int[] inputA)
        {
            // Only null and empty input are rejected; the loop reads source indices up to 9999, so
            // the input needs at least 100 by 100 cells.
            if (inputA == null) return false;
            if (inputA.Length == 0) return false;
            inputPixelArray = inputA;
            // The output is a new array on every successful call, so an array returned earlier is
            // not changed.
            doubleSizePixelArray = new int[200 * 200];

            // Steps by 2 over the output, so each iteration fills one 2 by 2 block and every
            // output cell is written once.
            for (int i = 0; i < 200; i += 2)
            {
                for (int j = 0; j < 200; j += 2)
                {
                    int tj, ti;

                    tj = j / 2;
                    ti = i / 2;

                    // Source cell (3, 5) lands on output cells (6, 10), (6, 11), (7, 10) and (7,
                    // 11); W is the output stride and 100 the source stride.
                    doubleSizePixelArray[j + i * W] = inputPixelArray[tj + ti * 100];
                    doubleSizePixelArray[j + (i + 1) * W] = inputPixelArray[tj + ti * 100];
                    doubleSizePixelArray[j + 1 + i * W] = inputPixelArray[tj + ti * 100];
                    doubleSizePixelArray[j + 1 + (i + 1) * W] = inputPixelArray[tj + ti * 100];
                }
            }

            return true;
        }

        public int[] getDoubleArray()
        {
            return doubleSizePixelArray;
        }
    }



    /// <summary>
    /// Resamples a w by h array to 40 by 40 by nearest-neighbour lookup; it works for shrinking as
    /// well as enlarging.
    /// </summary>
    public class IncreaseTo40x40
    {
        private int[] inputPixelArray = null;
        private int[] PixelArray40x40 = null;

        public int W = 40;
        public int H = 40;

        public Boolean setArray(int[] inputA, int w, int h)
        {
            // As in DoubleSize, only null and empty input are rejected; the input must hold at
            // least w times h cells.
            if (inputA == null) return false;
            if (inputA.Length == 0) return false;
            inputPixelArray = inputA;
            PixelArray40x40 = new int[40 * 40];

            for (int i = 0; i < 40; i++)
            {
                for (int j = 0; j < 40; j++)
                {
                    int tj, ti;

                    // Integer division picks the source cell; for w = 20, output columns 0-1 read
                    // column 0 and 2-3 read column 1, and for w = 100 column 39 reads 97.
                    tj = j * w / 40;
                    ti = i * h / 40;

                    // The output stride is W (40) and the source stride is w, so the parameter and
                    // the field must not be swapped.
                    PixelArray40x40[j + i * W] = inputPixelArray[tj + ti * w];
                }
            }

            return true;
        }

        public int[] getArray40x40()
        {
            // Null until setArray has succeeded.
            return PixelArray40x40;
        }
    }
}
