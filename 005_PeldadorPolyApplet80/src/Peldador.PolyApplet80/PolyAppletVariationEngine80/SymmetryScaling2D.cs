/*
 * Generates 2D scaling variations of a pattern. bm_SymxyScaling2D first records the pattern's
 * plain 2D translations. step1_Upperleft then writes the pattern into temp along with its lengths,
 * and that result is snapshotted. Steps 2 and 3 produce segment lengths and a smallest pattern in
 * b, which is handed to trainSingleArray. step4_Scalingxy then grows b using the small scale and
 * the caller's translation increment, and grows the snapshot using the original increments. The
 * buffers and lengths are instance fields reset on every call, so overlapping calls on one
 * instance would share them.
 */
namespace Peldador.PolyApplet80
{
    class SymmetryScaling2D : SymmetryScaling2DLow
    {
        int lengthx;
        int lengthy;
        int xout;
        int yout;
        int segx;
        int segy;
        int neuron_L = 65000;
        char[] b;
        char[] temp;

        internal SymmetryScaling2D(PolyAppletVariationEngine80 a1)
            : base(a1)
        {

        }
        /// <summary>
        /// Allocates fresh 65000-char buffers on every call and fills the first gd.N cells with
        /// '0'. A gd.N above 65000 throws, and the caller's catch turns that into false.
        /// </summary>
        private bool init()
        {
            b = new char[neuron_L];
            temp = new char[neuron_L];
            for (int i = 0; i < gd.N; i++)
            {
                b[i] = (char)(char)'0';
                temp[i] = b[i];
            }
            return true;
        }
        /// <summary>
        /// Each pass handles one size. i and j start at the segment lengths and both grow by
        /// scaleIncrement until neither is below its dimension. With lengths 2, increment 3 and
        /// dimensions 8 by 5, passes run at 2,2 and at 5,5, and the loop stops at 8,8.
        /// </summary>
        private int step4_Scalingxy(char[] b, char[] c, int seglengthx, int seglengthy, int scaleIncrement, int translationIncreament)
        {
            int l, p;
            l = p = 0;
            int i, j;
            if (seglengthx == -1 || seglengthx == -1)
            {
                return -1;
            }
            int scaleY = scaleIncrement;
            int scaleX = scaleIncrement;
            i = seglengthx;
            j = seglengthy;
            while (i < gd.bm_SymxDim || j < gd.bm_SymyDim)
            {
                step4_Scalingxy_1pattern(b, c, seglengthx, seglengthy, i, j, l, p);
                translationTrain(c, translationIncreament);
                initc(c);
                i += scaleX;
                j += scaleY;
            }
            return 0;
        }

        public bool bm_SymxyScaling2D(int sum, char[] position)
        {
            int increment = gd.scalingType_TranslationIncrement_Small;
            return bm_SymxyScaling2D(sum, position, increment);
        }
        public bool bm_SymxyScaling2D(int sum, char[] position, int increment)
        {

            try
            {
                bool b33 = true;

                init();
                a.Translation2D(sum, position);
                int[] tm = new int[3];
                step1_Upperleft(position, temp, tm);

                lengthx = tm[0];
                lengthy = tm[1];

                // The snapshot is needed because temp is zeroed before each step4 pass; the second
                // pass works from this copy and from the lengths saved alongside it.
                char[] temp_saved = new char[temp.Length];
                int savedLengthX = lengthx;
                int savedLengthY = lengthy;
                int ii;
                for (ii = 0; ii < temp_saved.Length; ii++)
                {
                    temp_saved[ii] = temp[ii];
                }
                int[] t = new int[3];

                b33 = step2_SmallestSegmentLength(temp, lengthx, lengthy, t);
                xout = t[0];
                yout = t[1];

                if (!b33)
                {
                    a.appendText("Scaling Symmetry: step 2 fails!\n");
                    return false;

                }

                // Decompose into patterns
                //step3
                tm[0] = lengthx;
                tm[1] = lengthy;
                b33 = step3_DmallestPattern(temp, b, tm);
                if (!b33)
                {
                    a.appendText("Scaling Symmetry: step 3 fails!\n");
                    return false;
                }
                lengthx = tm[0];
                lengthy = tm[1];
                // END OF V STEP 3

                trainSingleArray(b);

                int ii1;
                for (ii1 = 0; ii1 < gd.N; ii1++)
                {
                    temp[ii1] = '0';
                }
                step4_Scalingxy(b, temp, lengthx, lengthy, gd.scalingType_ScaleIncrement_Small, increment);
                int ii2;
                for (ii2 = 0; ii2 < gd.N; ii2++)
                {
                    temp[ii2] = '0';
                }

                step4_Scalingxy(temp_saved, temp, savedLengthX, savedLengthY,
                    gd.scalingType_ScaleIncrement_Original,
                    gd.scalingType_TranslationIncrement_Original);


            }
            catch (System.Exception e)
            {
                a.appendText(e.ToString() + "\n");
                return false;
            }
            return true;
        }

    }
}
