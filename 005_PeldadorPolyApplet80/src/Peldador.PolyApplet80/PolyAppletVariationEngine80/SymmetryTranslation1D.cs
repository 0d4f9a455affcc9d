/*
 * Produces every 1D translation of a pattern inside the symmetry region bm_SymStart to bm_SymEnd
 * and records each placement in GlobalData. The pattern is first shifted so the column given by
 * xmin1D sits at bm_SymStart, while cells outside the region stay in place. Each placement appends
 * sum to bm_order and five values to bm_aux (offset, 0, width, 0, 0). It also appends an index and
 * digit pair to bm_index for every cell above '0', including cells outside the region.
 */
namespace Peldador.PolyApplet80
{
    class SymmetryTranslation1D : SymLow
    {
        PolyAppletVariationEngine80 a;
        internal SymmetryTranslation1D(PolyAppletVariationEngine80 a1)
            : base(a1.h70, a1.gd)
        {
            a = a1;
        }
        internal bool bm_SymxTranslation1D(int sum, char[] position)
        {
            int l, p;
            l = p = 0;
            int x, y;
            int k = 65000;
            char[] c;
            char[] temp = new char[k];
            c = new char[k];
            int yLength;
            for (l = 0; l < gd.N; l++)
            {
                c[l] = temp[l] = '0';
            }
            x = xmin1D(position);
            y = xmax1D(position);
            // Number of placements: with bm_SymxDim 10 and the pattern spanning columns 3 to 5, p
            // is 10 - 5 + 3 = 8, giving offsets 0 to 7.
            p = gd.bm_SymxDim - y + x;
            
            yLength = y - x + 1;

            for (l = 0; l < gd.N; l++)
            {
                c[l] = temp[l] = '0';
                if (l < gd.bm_SymStart)
                {
                    temp[l] = c[l] = position[l];
                }
                else if (l > gd.bm_SymEnd)
                {
                    temp[l] = c[l] = position[l];
                }
                else
                {
                    // Region cells from column x onward move left by x, so the copy in temp starts
                    // at bm_SymStart.
                    if ((l >= gd.bm_SymStart + x))
                    {
                        temp[l - x] = position[l];
                    }
                }
            }
            for (int i = 0; i < p; i++)
            {
                // c's region is cleared before each placement so cells from the previous offset do
                // not remain.
                for (l = gd.bm_SymStart; l <= gd.bm_SymEnd; l++)
                {
                    c[l] = '0';
                }
                gd.bm_order.InsertAfter(sum);
                gd.bm_aux.InsertAfter(i);
                gd.bm_aux.InsertAfter(0);
                gd.bm_aux.InsertAfter(yLength);
                gd.bm_aux.InsertAfter(0);
                gd.bm_aux.InsertAfter(0);
              
                {
                    for (l = gd.bm_SymStart; l <= gd.bm_SymEnd - p + 1; l++)
                    {
                        c[l + i] = temp[l];
                    }
                }
                for (l = 0; l < gd.N; l++)
                {
                    // Each cell is stored as its index followed by its digit value, so '3' at
                    // index 12 adds 12 and then 3.
                    if (c[l] >= '1')
                    {
                        gd.bm_index.InsertAfter(l);
                        gd.bm_index.InsertAfter(c[l] - '0');
                    }
                }
            }
       
            // Returns true whenever it finishes; no case reports false.
            return true;
        }
        /// <summary>
        /// Same as the default overload, but offsets advance by increment: increment 2 with p 8
        /// gives offsets 0, 2, 4 and 6. increment must be positive.
        /// </summary>
        internal bool bm_SymxTranslation1D(int sum, char[] position, int increment)
        {
            int l, p;
            l = p = 0;
            int x, y;
            int k = 65000;
            char[] c;
            char[] temp = new char[k];
            c = new char[k];
            int yLength;
            for (l = 0; l < gd.N; l++)
            {
                c[l] = temp[l] = '0';
            }
            x = xmin1D(position);
            y = xmax1D(position);
            p = a.gd.bm_SymxDim - y + x;

            yLength = y - x + 1;

            for (l = 0; l < gd.N; l++)
            {
                c[l] = temp[l] = '0';
                if (l < gd.bm_SymStart)
                {
                    temp[l] = c[l] = position[l];
                }
                else if (l > gd.bm_SymEnd)
                {
                    temp[l] = c[l] = position[l];
                }
                else
                {
                    if ((l >= gd.bm_SymStart + x))
                    {
                        temp[l - x] = position[l];
                    }
                }
            }
            for (int i = 0; i < p; i += increment)
            {
                for (l = gd.bm_SymStart; l <= gd.bm_SymEnd; l++)
                {
                    c[l] = '0';
                }
                gd.bm_order.InsertAfter(sum);
                gd.bm_aux.InsertAfter(i);
                gd.bm_aux.InsertAfter(0);
                gd.bm_aux.InsertAfter(yLength);
                gd.bm_aux.InsertAfter(0);
                gd.bm_aux.InsertAfter(0);

                {
                    for (l = gd.bm_SymStart; l <= gd.bm_SymEnd - p + 1; l++)
                    {
                        c[l + i] = temp[l];
                    }
                }
                for (l = 0; l < gd.N; l++)
                {
                    if (c[l] >= '1')
                    {
                        gd.bm_index.InsertAfter(l);
                        gd.bm_index.InsertAfter(c[l] - '0');
                    }
                }
            }

            return true;
        }
    }
}
