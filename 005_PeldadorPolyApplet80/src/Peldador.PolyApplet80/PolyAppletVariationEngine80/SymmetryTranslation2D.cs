/*
 * Produces the 2D translations of a pattern in the bm_SymxDim by bm_SymyDim grid inside the
 * symmetry region and records each placement in GlobalData. The record layout matches the 1D
 * version, but both offsets and both lengths are filled in. The pattern is first moved so its
 * bounding box starts at the grid origin, then copied to every offset pair on a grid with the
 * given step. Any exception ends the work and yields false, and records already inserted are left
 * in place.
 */
namespace Peldador.PolyApplet80
{
    class SymmetryTranslation2D : SymLow
    {
        PolyAppletVariationEngine80 a;
        internal SymmetryTranslation2D(PolyAppletVariationEngine80 a1)
            : base(a1.h70, a1.gd)
        {
            a = a1;
        }
        internal bool bm_Symxytranslation2D(int sum, char[] position)
        {
            // translationType 0 or 1 gives step 1, 2 gives step 2, and every other value,
            // including negatives, gives step 3.
            int increment = 1;
            if (gd.translationType == 0)
            {
                increment = 1;
            }
            else if (gd.translationType == 1)
            {
                increment = 1;
            }
            else if (gd.translationType == 2)
            {
                increment = 2;
            }
            else
            {
                increment = 3;
            }


            return bm_Symxytranslation2D(sum, position, increment);
        }
        internal bool bm_Symxytranslation2D(int sum, char[] position, int increment)
        {

            int x, y, p, i, j, l, t, u, v, s, w, neuronSum, z;

            char[] m, temp;
            int k;
            bool returnValue;

            try
            {

                k = 65000;
                temp = new char[k];
                m = new char[k];

                for (i = 0; i < gd.N; i++)
                {
                    temp[i] = m[i] = '0';
                }
                x = xmin2D(position);
                y = xmax2D(position);
                // z and s count placements per axis: with bm_SymxDim 10 and columns 2 to 4, z is
                // 10 - 4 + 2 = 8.
                z = a.gd.bm_SymxDim - y + x;

                t = ymin2D(position);
                u = ymax2D(position);

                s = a.gd.bm_SymyDim - u + t;

                int xLength = y - x + 1;
                int yLength1 = u - t + 1;

                for (i = 0; i < gd.N; i++)
                {
                    temp[i] = m[i] = '0';
                    if (i < gd.bm_SymStart)
                    {
                        temp[i] = m[i] = position[i];
                    }
                    else if (i > gd.bm_SymEnd)
                    {
                        temp[i] = m[i] = position[i];
                    }
                    else
                    {
                        // Each region cell is converted to column and row, shifted by -x and -t,
                        // and written back to temp only when the new index stays inside the array.
                        if ((i >= gd.bm_SymStart + x + t * gd.bm_SymxDim))
                        {
                            l = ptox(i);
                            p = ptoy(i);
                            l -= x;
                            p -= t;
                            v = xytop(l, p);
                            if (v >= 0 && v < temp.Length)
                                temp[v] = position[i];
                        }
                    }
                }
                // Both axes share one increment: step 2 with z 8 and s 5 gives x offsets 0, 2, 4
                // and 6 against y offsets 0, 2 and 4, for twelve records.
                for (i = 0; i < z; i += increment)
                {
                    for (j = 0; j < s; j += increment)
                    {
                        for (l = gd.bm_SymStart; l <= gd.bm_SymEnd; l++)
                        {
                            m[l] = '0';
                        }
                        gd.bm_order.InsertAfter(sum);
                        gd.bm_aux.InsertAfter(i);
                        gd.bm_aux.InsertAfter(j);
                        gd.bm_aux.InsertAfter(xLength);
                        gd.bm_aux.InsertAfter(yLength1);
                        gd.bm_aux.InsertAfter(0);
                        // bm_SymxDim - z equals y - x, so w covers exactly the pattern width: for
                        // columns 2 to 4, w runs from 0 to 2. v likewise covers the pattern
                        // height.
                        for (w = 0; w <= a.gd.bm_SymxDim - z; w++)
                        {
                            for (v = 0; v <= a.gd.bm_SymyDim - s; v++)
                            {
                                p = w + i;
                                l = v + j;
                                int token1 = xytop(p, l);
                                int token2 = xytop(w, v);

                                // Writes that would fall outside either array are skipped rather
                                // than thrown.
                                if (token1 >= 0 && token1 < m.Length && token2 >= 0 && token2 < temp.Length)
                                    m[xytop(p, l)] = temp[xytop(w, v)];
                            }
                        }
                        for (neuronSum = 0; neuronSum < a.gd.N && neuronSum < m.Length; neuronSum++)
                        {
                            if (m[neuronSum] >= '1')
                            {
                                gd.bm_index.InsertAfter(neuronSum);
                                gd.bm_index.InsertAfter(m[neuronSum] - '0');
                            }
                        }
                    }
                }
                returnValue = true;
            }
            catch (System.Exception)
            {
                returnValue = false;
            }
            return returnValue;
        }
    }
}
