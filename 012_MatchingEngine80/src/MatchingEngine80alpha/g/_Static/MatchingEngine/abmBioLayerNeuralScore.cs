/*
 * Scores how closely two image signatures match, attribute by attribute. getScore walks the
 * attributes that both signatures and the bound array share, gets a per-attribute value from
 * compareInt, and weights the first seven positions more heavily before summing. Depending on the
 * layer's relative-score setting, it returns that raw sum or rescales it to 0–100 against a
 * maximum: normally a self-comparison of c1, or the MaxScore field when isTNS is set, in which
 * case the percentage is further reshaped by a three-segment piecewise-linear curve. compareInt
 * picks one of several threshold schemes through a fixed local value; each adds a linear count
 * against bound[k] to a doubling count against the training data's getYMax.
 */
using System;

namespace Peldador.TransApplet80.MatchingEngine80 {
    /// <summary>
    /// Each instance is bound to one MatchingEngineLayer, which getScore reads on every call for
    /// the relative-score switch.
    /// </summary>
    class abmBioLayerNeuralScore {
        private int M;
        MatchingEngineLayer abmbiln;
        /// <summary>
        /// Set from outside the class; when true and relative scoring is on, getScore divides by
        /// the stored MaxScore instead of recomputing it, then passes the percentage through
        /// TNSScore.
        /// </summary>
        internal bool isTNS;

        /// <summary>
        /// Divisor for the isTNS path. It starts at 760057, but every non-TNS relative call
        /// overwrites it with getMaxScore's result, so a later isTNS call on the same instance
        /// divides by whatever value was last computed.
        /// </summary>
        int MaxScore = 760057;
        /// <summary>
        /// Output levels of the TNS curve: an input equal to Threshold_lower_Actual maps to 50 and
        /// one equal to Threshold_upper_Actual maps to 80, while 0 maps to 0 and 100 to 100.
        /// </summary>
        int Threshold_upper_Required= 80;
        int Threshold_lower_required= 50;
        /// <summary>
        /// Input breakpoints of the TNS curve; keep them ordered 0 &lt; lower &lt; upper &lt; 100
        /// so that each segment's slope has a nonzero divisor.
        /// </summary>
        int Threshold_upper_Actual= 35;
        int Threshold_lower_Actual= 14;

        public abmBioLayerNeuralScore(MatchingEngineLayer abmbiln1) {
            abmbiln = abmbiln1;
        }//end constructor


        /// <summary>
        /// Returns the raw weighted sum when the layer's getUseRelativeScore() is not 1, and a
        /// value from 0 to 100 otherwise. l is the smallest of the two attribute counts and
        /// bound.Length, so the loop never reads bound[k] past its end.
        /// </summary>
        internal int getScore(ImageSignature80.ImageSignature80 c1, ImageSignature80.ImageSignature80 c2, int[] bound, MatchingEngineTraining80.DataStructureNF abmtga) {

            int l1 = c1.getNumberOfAttributes();
            int l2 = c2.getNumberOfAttributes();
            int l3 = bound.Length;
            int l = Math.Min(l1, l2);
            l = Math.Min(l, l3);

            int i1, i2, score = 0;
            int t = 0;
            for (int j = 0; j < l; j++) {
                i1 = c1.getSignatureAttributes(j);
                i2 = c2.getSignatureAttributes(j);
                 t = compareInt(i1, i2, j, bound, abmtga);

                // Total weights by position: 0 gets 6t, 3 and 5 get 4t, 1, 2, 4 and 6 get 3t, and
                // each position from 7 on gets t. Example: t = 2071 (identical values under the
                // active scheme with non-negative limits) at j = 0 adds 12426.
                score += t;
                if (j == 0)  score+=5*t;
                else if (j == 3 || j==5)  score += 3 * t;
                else if(j == 1 || j == 2||j == 4||j == 6) score += 2 * t;
            }//end for 
        

            bool useRelative = (abmbiln.getUseRelativeScore() == 1);

            if (!useRelative) {
                return score;
             }//end if

            // The 100L keeps score*100 in long arithmetic, so a large sum cannot overflow int
            // before the division.
            if (isTNS) {//take from smaller set!
                if (MaxScore > 0) {
                    score = (int)( score * 100L / MaxScore );
                }
                // This also covers MaxScore <= 0, where score is left unscaled and so ends up
                // capped at 100.
                if (score > 100)
                    score = 100;

                // Example: score 380028 with MaxScore 760057 becomes 49 after truncation, and
                // TNSScore maps 49 to 84.
                return TNSScore(score);
            }//end if 

            // The self-comparison covers only the first l-2 attributes while score covers l, so
            // the ratio can exceed 100 and is clamped below; with l <= 2 the maximum is 0 and the
            // unscaled sum gets clamped.
            MaxScore = getMaxScore(l, c1, bound, abmtga);// with base value, perfect value = either c1 or c2, doesn't matter

            if (MaxScore > 0) {
                score = (int)( score * 100L / MaxScore );
            }
            if (score > 100)
                score = 100;

            return score;
        }//end getScore 
        
        /// <summary>
        /// Clamps x to 0–100 and then picks a segment: below 14 the low line, 14 to 34 the middle
        /// line, 35 and above the high line. The segments meet at 14→50 and 35→80, so the curve is
        /// continuous and non-decreasing.
        /// </summary>
        private int TNSScore(int x) {
            if (x < 0)
                x = 0;
            if (x > 100)
                x = 100;

            if (x < Threshold_lower_Actual)
                return TNSScore_low(x);
            else if (x < Threshold_upper_Actual)
                return TNSScore_middle(x);
            else
                return TNSScore_high(x);
        }//end 

        /// <summary>
        /// Line from (0,0) to (14,50), truncated toward zero. Example: x = 7 gives 50/14*7 = 25.
        /// </summary>
        private int TNSScore_low(int x) {
            double y = (double) 0 +
            (double) Threshold_lower_required / Threshold_lower_Actual * x;
            return (int)y;
        }//end 

        /// <summary>
        /// Line from (14,50) to (35,80). Example: x = 24 gives 50 + 30/21*10 = 64.28, which is
        /// returned as 64.
        /// </summary>
        private int TNSScore_middle(int x) {
            double y = Threshold_lower_required +
            (double) (Threshold_upper_Required - Threshold_lower_required) / (Threshold_upper_Actual - Threshold_lower_Actual) *
            (x - Threshold_lower_Actual);
            return (int)y;
        }//end 

        /// <summary>
        /// Line from (35,80) to (100,100). Example: x = 49 gives 80 + 20/65*14 = 84.3, which is
        /// returned as 84.
        /// </summary>
        private int TNSScore_high(int x) {
            double y = Threshold_upper_Required +
            (double) (100 - Threshold_upper_Required) / (100 - Threshold_upper_Actual) *
            (x - Threshold_upper_Actual);
            return (int)y;

        }//end 


        /// <summary>
        /// Scores c1 against itself using the same compareInt call and the same position weights as
        /// getScore. The loop bound M-2 limits it to the first M-2 attributes, and for M &lt;= 2
        /// the result is 0.
        /// </summary>
        private int getMaxScore(int M, ImageSignature80.ImageSignature80 c1, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int i1, i2;
            int score = 0;

            int t = 0;
            for (int j = 0; j < M-2; j++) {
                i1 = c1.getSignatureAttributes(j);
                i2 = i1;//for a perfect score is 100%
                t = compareInt(i1, i2, j, bound, abmtga);

                score += t;
                if (j == 0) score += 5 * t;
                else if (j == 3 || j == 5) score += 3 * t;
                else if (j == 1 || j == 2 || j == 4 || j == 6) score += 2 * t;
            }//end for 
            return score;
        }//end getMaxScore 


        private int modify(int sum, int k) {
            return sum;

        }//end 
        private int modify_old1(int sum, int k) {
           
            return (int)Math.Pow(2, sum / 2) / 10;
        }//end 

        


        private int modify_old(int sum, int k) {
               if (k == 0)return sum * 10;
                 else if (k == 1)return sum * 9;
                 else if (k == 2)return sum * 8;
                 else if (k == 3)return sum * 7;
                 else if (k == 4)return sum * 6;
                else if (k == 5)return sum;
                else if (k == 6)return sum;
                else if (k == 7)return sum;
                else if (k == 8)return sum;
                else if (k == 9)return sum;
                else if (k == 10)return sum/2;
            
            return 0;
        }//end 

        /// <summary>
        /// UseTiltRecalibrated is a fixed local set to 40, so every call goes to
        /// compareInt_21111111111. Setting it to 10, 20, 30, 31 or 50 selects another scheme, and
        /// any other value falls through to compareInt_11111111111. Each of the six schemes tests
        /// 11 cut points per part, so each returns between 2 and 23 + 2048 = 2071, which keeps
        /// getScore's totals on one scale whichever scheme is chosen.
        /// </summary>
        private int compareInt(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int v10 = 10;
            int v20 = 20;
            int v30 = 30;
            int v31 = 31;
            int v40 = 40;
            int v50 = 50;
            int UseTiltRecalibrated=v40;
            if (UseTiltRecalibrated == v10)
                return compareInt_65432221111(i1, i2, k, bound, abmtga);
            else if (UseTiltRecalibrated == v20)
                return compareInt_33322211111(i1, i2, k, bound, abmtga);
            else if (UseTiltRecalibrated == v30)
                return compareInt_22222211111(i1, i2, k, bound, abmtga);
            else if (UseTiltRecalibrated == v31)
                return compareInt_22211111111(i1, i2, k, bound, abmtga);
            else if (UseTiltRecalibrated == v40)
                return compareInt_21111111111(i1, i2, k, bound, abmtga);
            else if (UseTiltRecalibrated == v50)
                return compareInt_11111111111(i1, i2, k, bound, abmtga);

            return compareInt_11111111111(i1, i2, k, bound, abmtga);
        }//end compareInt

        /// <summary>
        /// Cut points at 28, 27, 26, 25, 24, 22, 20, 18, 15, 11 and 6 twenty-eighths of each limit,
        /// spaced more finely near the limit than near zero.
        /// </summary>
        private int compareInt_65432221111(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            // Integer average of the two values; it is passed to getYMax together with k to get
            // the second limit.
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 1;
            int two = 2;
            int two2 = 2;
            if (absDiff <= bound[k] * 28 / 28) sum += two2;
            if (absDiff <= bound[k] * 27 / 28) sum += two2;
            if (absDiff <= bound[k] * 26 / 28) sum += two2;
            if (absDiff <= bound[k] * 25 / 28) sum += two2;
            if (absDiff <= bound[k] * 24 / 28) sum += two2;


            if (absDiff <= bound[k] * 22 / 28) sum += two2;
            if (absDiff <= bound[k] * 20 / 28) sum += two2;
            if (absDiff <= bound[k] * 18 / 28) sum += two2;
            if (absDiff <= bound[k] * 15 / 28) sum += two2;
            if (absDiff <= bound[k] * 11 / 28) sum += two2;
            if (absDiff <= bound[k] * 6 / 28) sum += two2;

            int sum2 = 1;
            // Each passed cut point doubles sum2, so close values are dominated by this part (up
            // to 2048), whereas sum grows by only 2 per cut point.
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 28 / 28) sum2 *= two; 
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 27 / 28) sum2 *= two; 
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 26 / 28) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 25 / 28) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 24 / 28) sum2 *= two;
        


            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 22 / 28) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 20 / 28) sum2 *= two; 
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 18 / 28) sum2 *= two; 
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 15 / 28) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 11 / 28) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 6 / 28) sum2 *= two;



            return sum + sum2;
        }//end function 

        /// <summary>
        /// Same structure as the scheme above, with cut points at 20, 19, 18, 17, 16, 15, 13, 11,
        /// 9, 6 and 3 twentieths of each limit.
        /// </summary>
        private int compareInt_33322211111(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 1;
            int two = 2;
            int two2 = 2;
            if (absDiff <= bound[k] * 20 / 20) sum += two2;
            if (absDiff <= bound[k] * 19 / 20) sum += two2;
            if (absDiff <= bound[k] * 18 / 20) sum += two2;
            if (absDiff <= bound[k] * 17 / 20) sum += two2;
            if (absDiff <= bound[k] * 16 / 20) sum += two2;


            if (absDiff <= bound[k] * 15 / 20) sum += two2;
            if (absDiff <= bound[k] * 13 / 20) sum += two2;
            if (absDiff <= bound[k] * 11 / 20) sum += two2;
            if (absDiff <= bound[k] * 9 / 20) sum += two2;
            if (absDiff <= bound[k] * 6 / 20) sum += two2;
            if (absDiff <= bound[k] * 3 / 20) sum += two2;

            int sum2 = 1;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 20 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 19 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 18 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 17 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 16 / 20) sum2 *= two;



            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 15 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 13 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 11 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 9 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 6 / 20) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 3 / 20) sum2 *= two;

            return sum + sum2;
        }//end function 

        /// <summary>
        /// Same structure, with cut points at 17 down to 12, then 10, 8, 6, 4 and 2 seventeenths of
        /// each limit.
        /// </summary>
        private int compareInt_22222211111(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 1;
            int two = 2;
            int two2 = 2;
            if (absDiff <= bound[k] * 17 / 17) sum += two2;
            if (absDiff <= bound[k] * 16 / 17) sum += two2;
            if (absDiff <= bound[k] * 15 / 17) sum += two2;
            if (absDiff <= bound[k] * 14 / 17) sum += two2;
            if (absDiff <= bound[k] * 13 / 17) sum += two2;
            if (absDiff <= bound[k] * 12 / 17) sum += two2;
            if (absDiff <= bound[k] * 10 / 17) sum += two2;
            if (absDiff <= bound[k] * 8 / 17) sum += two2;
            if (absDiff <= bound[k] * 6 / 17) sum += two2;
            if (absDiff <= bound[k] * 4 / 17) sum += two2;
            if (absDiff <= bound[k] * 2 / 17) sum += two2;

            int sum2 = 1;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 17 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 16 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 15 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 14 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 13 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 12 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 10 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 8 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 6 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 4 / 17) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 2 / 17) sum2 *= two;

            return sum + sum2;
        }//end function 

        /// <summary>
        /// Same structure, with cut points at 14 down to 6, then 4 and 2 fourteenths of each limit.
        /// </summary>
        private int compareInt_22211111111(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 1;
            int two = 2;
            int two2 = 2;
            if (absDiff <= bound[k] * 14 / 14) sum += two2;
            if (absDiff <= bound[k] * 13 / 14) sum += two2;
            if (absDiff <= bound[k] * 12 / 14) sum += two2;
            if (absDiff <= bound[k] * 11 / 14) sum += two2;
            if (absDiff <= bound[k] * 10 / 14) sum += two2;
            if (absDiff <= bound[k] * 9 / 14) sum += two2;
            if (absDiff <= bound[k] * 8 / 14) sum += two2;
            if (absDiff <= bound[k] * 7 / 14) sum += two2;
            if (absDiff <= bound[k] * 6 / 14) sum += two2;
            if (absDiff <= bound[k] * 4 / 14) sum += two2;
            if (absDiff <= bound[k] * 2 / 14) sum += two2;

            int sum2 = 1;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 14 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 13 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 12 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 11 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 10 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 9 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 8 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 7 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 6 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 4 / 14) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 2 / 14) sum2 *= two;

            return sum + sum2;
        }//end function 

        private int compareInt_21111111111_old(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 1;
            int two = 2;
            int two2 = 2;
            if (absDiff <= bound[k] * 11 / 11) sum += two2;
            if (absDiff <= bound[k] * 10 / 11) sum += two2;
            if (absDiff <= bound[k] * 9 / 11) sum += two2;
            if (absDiff <= bound[k] * 8 / 11) sum += two2;
            if (absDiff <= bound[k] * 7 / 11) sum += two2;
            if (absDiff <= bound[k] * 6 / 11) sum += two2;
            if (absDiff <= bound[k] * 5 / 11) sum += two2;
            if (absDiff <= bound[k] * 4 / 11) sum += two2;
            if (absDiff <= bound[k] * 3 / 11) sum += two2;
            if (absDiff <= bound[k] * 2 / 11) sum += two2;
            if (absDiff <= bound[k] / 11) sum += two2;

            int sum2 = 1;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 11 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 10 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 9 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 8 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 7 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 6 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 5 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 4 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 3 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) * 2 / 11) sum2 *= two;
            if (absDiff <= abmtga.getYMax(k, sum_i1i2) / 11) sum2 *= two;

            return sum + sum2;
        }//end function

        /// <summary>
        /// The scheme compareInt selects. sum adds 2 for each j from 11 down to 1 where absDiff
        /// &lt;= bound[k]*j/11, giving 1 to 23; sum2 doubles for each such j against getYMax,
        /// giving 1 to 2048. Multiplying before the integer division rounds each cut point down.
        /// Example: bound[k] = 22 and absDiff = 5 give cut points 2j, which pass for j = 3..11, so
        /// sum = 1 + 9*2 = 19.
        /// </summary>
        private int compareInt_21111111111(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 1;
            int two = 2;
            int two2 = 2;
            for (int j = 11; j >= 1; j--)
                if (absDiff <= bound[k] * j / 11) sum += two2;

            int sum2 = 1;
            for (int j = 11; j >= 1; j--)
                if (absDiff <= abmtga.getYMax(k, sum_i1i2) * j / 11) sum2 *= two;

            return sum + sum2;
        }//end function 


        /// <summary>
        /// Like the active scheme, but with cut points at j/10 for j from 10 down to 0. The j = 0
        /// cut point is always 0, so it passes only on an exact match, which then earns one more
        /// step in each part.
        /// </summary>
        private int compareInt_11111111111(int i1, int i2, int k, int[] bound, MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 1;
            int two = 2;
            int two2 = 2;
            for (int j = 10; j >= 0; j--)
                if (absDiff <= bound[k] * j / 10) sum += two2;

            int sum2 = 1;
            for (int j = 10; j >= 0; j--)
                if (absDiff <= abmtga.getYMax(k, sum_i1i2) * j / 10) sum2 *= two;

            return sum + sum2;
        }//end function




        private int compareInt_old(int i1, int i2, int k, int[] bound , MatchingEngineTraining80.DataStructureNF  abmtga) {
            int absDiff = System.Math.Abs(i1 - i2);
            int sum_i1i2 = (i1 + i2) / 2;

            int sum = 0;
            int two = 2;
            int two2 = 1;
            for(int j=10;j>=0;j--)
                if (absDiff <= bound[k]*j/ 10) sum += two2;

            int sum2 = 0;
            for (int j = 10; j >= 0; j--)
                if (absDiff <= abmtga.getYMax(k, sum_i1i2) * j / 10) sum2 += two;
            return modify(sum + sum2, k);

        }//end function

        private void appendText(string s) {
            abmbiln.appendText(s);
        }
        private void setText(string s) {
            abmbiln.setText(s);
        }

    }//end abmBioLayerNeuralScore
}//end namespace
