using System;
using System.Drawing;

namespace Peldador.TransApplet80.HarrFilter.Feature0
{
    // Summed-area table of the "on" cells (value > 48) of a W x H pixel array:
    // entry (x, y) is the number of on cells in [0..x] x [0..y].
    public class HaarSumMatrix
    {
        private int[] sums;
        private int W, H;

        public void setMatrix(int[] image, int W1, int H1)
        {
            W = W1;
            H = H1;
            sums = new int[W * H];
            for (int y = 0; y < H; y++)
                for (int x = 0; x < W; x++)
                    sums[x + y * W] = (image[x + y * W] > 48 ? 1 : 0) + at(x - 1, y) + at(x, y - 1) - at(x - 1, y - 1);
        }

        public int[] getMatrix()
        {
            return sums;
        }

        // the number of on cells inside r, clipped to the array
        public int areaSum(Rectangle r)
        {
            int x0 = Math.Max(r.Left, 0), y0 = Math.Max(r.Top, 0);
            int x1 = Math.Min(r.Right, W) - 1, y1 = Math.Min(r.Bottom, H) - 1;
            if (x1 < x0 || y1 < y0) return 0;
            return at(x1, y1) - at(x0 - 1, y1) - at(x1, y0 - 1) + at(x0 - 1, y0 - 1);
        }

        private int at(int x, int y)
        {
            return x < 0 || y < 0 ? 0 : sums[x + y * W];
        }
    }
}
