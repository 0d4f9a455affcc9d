/*
 * Generates rotated and scaled variants of a pattern. bm_SymzRotatexyScaling2D records the
 * pattern's 2D translations, centres the pattern with D2rotatepreprocessing, and overwrites the
 * caller's position array with the centred copy. It then rotates that copy about the grid centre
 * to 18 angles with D2rotate. Each rotated pattern goes through the engine's scaling2D with its
 * occupied-cell count as sum and a translation increment of 6. gd.SetOfSymmetryIndex is 3 during
 * the work and 5 afterwards.
 */
namespace Peldador.PolyApplet80
{
    class SymmetryScaling2DZRotation2D : SymLow
    {
        PolyAppletVariationEngine80 a;
        private int xStarteldefen;
        private int yStarteldefen;
        private int xLengtheldefen;
        private int yLengtheldefen;
        private int zAngleeldefen;

        internal SymmetryScaling2DZRotation2D(PolyAppletVariationEngine80 a1)
            : base(a1.h70, a1.gd)
        {
            a = a1;
        }

        /// <summary>
        /// Returns -1 without writing when the grid has zero size or the region holds no occupied
        /// cell. Otherwise it shifts the pattern by half the difference between its right and left
        /// margins, and does the same vertically. For example, in a 10-wide grid with the pattern
        /// on columns 1 to 3, the margins are 1 and 6, the shift is 2, and the pattern lands on
        /// columns 3 to 5. Only cells above '0' are copied, and shifted cells that land outside the
        /// region are dropped.
        /// </summary>
        private int D2rotatepreprocessing(char[] position, char[] temp)
        {
            int i = 0;
            int x;

            if (gd.bm_SymxDim * gd.bm_SymyDim == 0)
            {
                return -1;
            }
            for (x = gd.bm_SymStart; x <= gd.bm_SymEnd; x++)
            {
                if (position[x] >= '1')
                {
                    i++;
                }
            }
            if (i == 0)
            {
                return -1;
            }
            int p = xmin2D(position);
            int s = xmax2D(position);
            int l, j, w, t, u, v;

            int srcL = p;
            int srcR = gd.bm_SymxDim - 1 - s;
            u = ymin2D(position);
            v = ymax2D(position);
            int srcU = u;
            int srcD = gd.bm_SymyDim - 1 - v;

            // Integer division truncates, so when the difference is odd, the side that had the
            // larger margin keeps one extra column or row.
            int i1 = (srcR - srcL) / 2;
            int i2 = (srcD - srcU) / 2;
            xStarteldefen = p + i1;
            yStarteldefen = u + i2;
            xLengtheldefen = s - p + 1;
            yLengtheldefen = v - u + 1;
            zAngleeldefen = 0;

            for (l = 0; l < gd.N; l++)
            {
                if (position[l] >= '1')
                {
                    if (l < gd.bm_SymStart)
                    {
                        temp[l] = position[l];
                    }
                    else if (l > gd.bm_SymEnd)
                    {
                        temp[l] = position[l];
                    }
                    else
                    {
                        if ((l >= gd.bm_SymStart + p + u * gd.bm_SymxDim))
                        {
                            j = ptox(l);
                            w = ptoy(l);
                            j += i1;
                            w += i2;
                            t = xytop(j, w);

                            if (t >= gd.bm_SymStart && t <= gd.bm_SymEnd)
                            {
                                temp[t] = position[l];
                            }
                        }
                    }
                }
            }

            return 1;

        }

        /// <summary>
        /// Returns -1 when the grid is empty or temp holds no occupied region cell. Each occupied
        /// region cell is rotated by theta radians about the point ((bm_SymxDim - 2) / 2,
        /// (bm_SymyDim - 2) / 2), with rows flipped so y grows upward, and then mapped back to an
        /// index. Results outside the region are dropped, and when two cells land on one index the
        /// later one wins. Occupied cells outside the region are copied unchanged.
        /// </summary>
        private int D2rotate(char[] temp, char[] b, double theta)
        {
            int i = 0;
            int x, l, j, w, t;

            if (gd.bm_SymxDim * gd.bm_SymyDim == 0)
            {
                return -1;
            }
            for (x = gd.bm_SymStart; x <= gd.bm_SymEnd; x++)
            {
                if (temp[x] >= '1')
                {
                    i++;
                }
            }
            if (i == 0)
            {
                return -1;
            }
            for (l = 0; l < gd.N; l++)
            {
                if (temp[l] >= '1')
                {
                    if (l < gd.bm_SymStart)
                    {
                        b[l] = temp[l];
                    }
                    else if (l > gd.bm_SymEnd)
                    {
                        b[l] = temp[l];
                    }
                    else
                    {
                        j = ptox(l);
                        w = ptoy(l);
                        double xbar, ybar;
                        xbar = (double)(j - (gd.bm_SymxDim - 2.0) / 2.0);
                        ybar = (double)((gd.bm_SymyDim - 2.0) / 2.0 - w);
                        double z1 = xbar * System.Math.Cos(theta) - ybar * System.Math.Sin(theta);
                        double z2 = xbar * System.Math.Sin(theta) + ybar * System.Math.Cos(theta);


                        // At theta 0 with bm_SymxDim 10, column 6 gives xbar 2 and z1 2, so j =
                        // (int)6.5 = 6.
                        j = (int)(z1 + (gd.bm_SymxDim - 2.0) / 2.0 + 0.5);
                        w = (int)((gd.bm_SymyDim - 2.0) / 2.0 - z2 - 0.5);
                        t = xytop(j, w);

                        if (t >= gd.bm_SymStart && t <= gd.bm_SymEnd)
                        {
                            b[t] = temp[l];
                        }
                    }
                }
            }
            return 1;
        }

        public bool bm_SymzRotatexyScaling2D(int sum, char[] position)
        {
            int i, y;
            int k = 65000;

            char[] temp = new char[k];
            for (y = 0; y < gd.N; y++)
            {
                temp[y] = '0';
            }
            gd.SetOfSymmetryIndex = 3;

            a.Translation2D(sum, position);
            // The return value is not checked; when the region is empty, temp stays all '0', and
            // so does position after the copy below.
            D2rotatepreprocessing(position, temp);

            for (int ii1 = 0; ii1 < gd.N; ii1++)
            { position[ii1] = '0'; }

            for (int ii2 = 0; ii2 < gd.N; ii2++)
            {
                position[ii2] = temp[ii2];
            }

            for (int ii3 = 0; ii3 < gd.N; ii3++)
            { temp[ii3] = '0'; }

            gd.SetOfSymmetryIndex = 3;

            // y takes the odd values 1 to 35, and 0.1745329 radians is about 10 degrees, so theta
            // runs through 10, 30, ..., 350 degrees. Each angle yields one scaling2D call.
            for (y = 1; y < 36; y += 2)
            {

                D2rotate(position, temp, 0.1745329 * y);

                i = 0;
                for (int z = 0; z < gd.N; z++)
                {
                    if (temp[z] >= '1')
                    {
                        i++;
                    }
                }
                a.scaling2D(i, temp, 6); //scaling2D

                for (int ii4 = 0; ii4 < gd.N; ii4++)
                {
                    temp[ii4] = '0';
                }

            }
            gd.SetOfSymmetryIndex = 5;
            return true;

        }
    }
}
