/*
 * Reduces the image given to setImage lazily: every getter calls reduce, which does the work once
 * and caches it until the next setImage. Pixels are read as 24-bit BGR, summed into their grid
 * cell, averaged per cell and turned into darkness. In the same pass it counts the "on" cells into
 * S and into per-column and per-row counts, which are then converted to percentages.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Peldador.TransApplet80.ReductionFilter80
{
    // Reduces an image to a grid of at most 100 x 100 cells. A cell of getArray is the darkness of its
    // block of pixels (0 white .. 255 black); a cell above 48 is "on". getArrayX/Y are the column and
    // row projections: the percentage of "on" cells. getArrayR/G/B are the blocks' mean colours.
    public class ReductionFilter80
    {
        private const int GRID = 100;
        private const int ON = 48;
        private Bitmap image;
        private int reductionFilter = 0;
        private bool status = false;
        private int W, H, S;
        private int[] array, arrayX, arrayY, arrayR, arrayG, arrayB;

        public void setReductionFilter(int mode) { reductionFilter = mode; }
        public int getReductionFilter() { return reductionFilter; }

        public void setImage(Bitmap b)
        {
            image = b;
            // Clearing the status makes the next getter recompute for the new image.
            status = false;
        }

        /// <summary>
        /// False only when no image has been set.
        /// </summary>
        public bool getReductionFilterStatus() { return reduce(); }

        public int[] getArray() { reduce(); return array; }
        public int[] getArrayX() { reduce(); return arrayX; }
        public int[] getArrayY() { reduce(); return arrayY; }
        public int[] getArrayR() { reduce(); return arrayR; }
        public int[] getArrayG() { reduce(); return arrayG; }
        public int[] getArrayB() { reduce(); return arrayB; }
        public int getArrayWidth() { reduce(); return W; }
        public int getArrayHeight() { reduce(); return H; }
        public int getS() { reduce(); return S; }

        // computed once per image, when a result is first asked for
        private bool reduce()
        {
            if (status) return true;
            if (image == null) return false;
            int w = image.Width, h = image.Height;
            W = Math.Min(GRID, w);
            H = Math.Min(GRID, h);
            // Other pixel formats are converted to a 24-bit copy so that the byte offsets below
            // hold; a 24-bit image is read in place.
            Bitmap c = image.PixelFormat == PixelFormat.Format24bppRgb ? image
                : image.Clone(new Rectangle(0, 0, w, h), PixelFormat.Format24bppRgb);
            BitmapData d = c.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            // The stride can include row padding, so the buffer holds Stride * h bytes and pixel
            // offsets step by the stride.
            byte[] px = new byte[d.Stride * h];
            Marshal.Copy(d.Scan0, px, 0, px.Length);
            c.UnlockBits(d);

            long[] sumB = new long[W * H], sumG = new long[W * H], sumR = new long[W * H];
            int[] n = new int[W * H];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    // Because W and H never exceed the image size, every cell receives at least
                    // one pixel, so n is never 0 below. Example: with w = 250 and W = 100, x =
                    // 0..2 map to column 0 and x = 3 maps to column 1.
                    int cell = x * W / w + (y * H / h) * W;
                    int p = y * d.Stride + 3 * x;
                    sumB[cell] += px[p]; sumG[cell] += px[p + 1]; sumR[cell] += px[p + 2];
                    n[cell]++;
                }

            array = new int[W * H]; arrayR = new int[W * H]; arrayG = new int[W * H]; arrayB = new int[W * H];
            arrayX = new int[W]; arrayY = new int[H];
            S = 0;
            for (int i = 0; i < W * H; i++)
            {
                arrayB[i] = (int)(sumB[i] / n[i]);
                arrayG[i] = (int)(sumG[i] / n[i]);
                arrayR[i] = (int)(sumR[i] / n[i]);
                // Luma weights of 0.299 R, 0.587 G and 0.114 B in thousandths, inverted: white
                // gives 0 and black gives 255.
                array[i] = 255 - (arrayB[i] * 114 + arrayG[i] * 587 + arrayR[i] * 299) / 1000;
                if (array[i] > ON)
                {
                    S++;
                    arrayX[i % W]++;
                    arrayY[i / W]++;
                }
            }
            // A column's count of "on" cells out of H rows becomes a percentage: with H = 50, 10
            // cells give 20.
            for (int i = 0; i < W; i++) arrayX[i] = arrayX[i] * 100 / H;
            for (int j = 0; j < H; j++) arrayY[j] = arrayY[j] * 100 / W;
            status = true;
            return true;
        }
    }
}
