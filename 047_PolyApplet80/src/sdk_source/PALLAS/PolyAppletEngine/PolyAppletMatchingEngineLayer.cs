/*
 * Matches one input grid, a char array in which cells at or above '1' count as set, against a list
 * of stored patterns. The patterns are read through the shared cursors gd.bm_order, gd.bm_aux and
 * gd.bm_index, and init must reset them before each pass. A pattern whose points are found, with a
 * limited number of misses allowed, is scored, and the score feeds running totals that
 * gd.imagetype chooses among. match11 returns that total. getROI also records qualifying pattern
 * boxes as regions, removes overlapping ones and trims the list.
 */
using System;

using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.SmallSegment80;
using Peldador.TransApplet80.NNSignatureGenerator80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.PolyApplet80
{
    internal class PolyAppletMatchingEngineLayer : PolyAppletMatchingEngineLayerLow
    {
        /// <summary>
        /// Maximum number of regions getROI returns. When more than this remain after overlap
        /// removal, preProcessROI keeps only the first ROI_LIMIT of them.
        /// </summary>
        protected int ROI_LIMIT = 10; 
        protected int ROI_LIMIT_OnTheRun = 200;

        private long signatureSum = 0;  // This is the sum of signature
        private long signatureSum1 = 0;  // This is the sum of signature

        /// <summary>
        /// Total reported by match11 and getROI, chosen by processingCurrentSum from the six
        /// running totals below. It carries across patterns within one call and is reset by init.
        /// </summary>
        private long sum = 0;    // sum
        
        /// <summary>
        /// Point count of the current pattern, read from gd.bm_order. The pattern also occupies
        /// this many position/value pairs in gd.bm_index.
        /// </summary>
        private int temp_low = 0;
        /// <summary>
        /// Grid position of the point being checked, read from gd.bm_index and used as an index
        /// into possibility.
        /// </summary>
        private int temp_high = 0;
        /// <summary>
        /// Number of pairs consumed so far for the current pattern. The gap up to temp_low is
        /// skipped afterwards so bm_index stays aligned with the next pattern.
        /// </summary>
        private int temp_loop; 

        /// <summary>
        /// Largest positive score, total of positive scores, and the midpoint of the two. sum_avg
        /// is (max + total) / 2, not a mean: scores 10 and 30 give (30 + 40) / 2 = 35.
        /// </summary>
        private long sum_max = 0;
        private long sum_sum = 0;    
        private long sum_avg = 0;
           
        /// <summary>
        /// The same three totals, built from PolyContribution results instead of raw scores.
        /// </summary>
        private long sum_max_poly = 0;
        private long sum_sum_poly = 0;
        private long sum_avg_poly = 0;

        /// <summary>
        /// Point count left after the blurring penalties and the internal cut. It is passed as the
        /// second argument to wt.weight and wt.getSensitivity.
        /// </summary>
        private int temp_low1;  // the value low after blurring effect
        
        /// <summary>
        /// Copy of gd.sensitivity taken in init and passed to every weighting call.
        /// </summary>
        private int sign = 0;

        private long sum2_old = 0;

        /// <summary>
        /// Geometry of the current pattern, read from gd.bm_aux in the order x, y, width, height,
        /// angle. It is copied to gd when the pattern sets a new maximum, and written into each
        /// region getROI records.
        /// </summary>
        private int xSegStart = 0;
        private int ySegStart = 0;
        private int xSegLength = 0;
        private int ySegLength = 0;
        private int segAngle = 0;
        /// <summary>
        /// Per-point buffers for the current pattern. A holds each matched point's stored value as
        /// a digit character (value + 48), and B holds the grid character found at that point.
        /// Slots for missed points stay '0'.
        /// </summary>
        private char[] A = null;
        private char[] B = null;
        /// <summary>
        /// Write index into A and B. It advances once per pair consumed, whether or not the point
        /// matched.
        /// </summary>
        private int ABi = 0;

        /// <summary>
        /// Is 1 while the current pattern still qualifies and 0 once it is rejected. It ends the
        /// point loop and decides whether the pattern gets scored.
        /// </summary>
        int prod = 1;   // is a prduct for the result from PC

        /// <summary>
        /// Miss allowances, each taken as a percentage of ones. blurring_limit caps misses inside
        /// both pattern walks, and blurring2_limit is how far a pattern's point count may exceed
        /// ones and still be tried. For example, ones = 200 and gd.blurring = 5 give 200 * 5 / 100
        /// = 10 allowed misses.
        /// </summary>
        private int blurring_limit = 0;  // parameter of blurring
        private int blurring2_limit = 0;  // parameter of blurring
        /// <summary>
        /// Misses counted for the current pattern. It drives the blurring penalty, the internal
        /// cut, the advisor minimums and, in getROI, the score divisor.
        /// </summary>
        private int errori = 0;
        /// <summary>
        /// Cell count of the search window in the segmented scoring path. For example, a window 20
        /// wide and 10 high gives 200.
        /// </summary>
        private int effective_N = 0; //new for below and above effect

        private int test_go = 1;
        /// <summary>
        /// Smallest miss count, scaled miss count and sensitivity seen during one call. The
        /// starting values 10000 and 100 mean nothing has been seen yet, and postAdvisor reports a
        /// minimum only once it has dropped below them.
        /// </summary>
        private int advisorBlurringMin = 10000;
        private int advisorIntWeightMin = 10000;
        private int advisorSensitivityMin = 100;

        /// <summary>
        /// Number of regions recorded in the current getROI call. As it grows,
        /// processingCurrentSumROI raises the score needed to record another one.
        /// </summary>
        private int countROI = 0;

        /// <summary>
        /// Region list built by getROI. getRideOffOverlap replaces it, preProcessROI may replace it
        /// again, and getROI returns this field.
        /// </summary>
        Results_1N out80 = null;

        Results_1N out80_temp = null;
        Results_1N tempSort = null;

        /// <summary>
        /// Smallest grid position matched in the current pattern, where 65000 means no match yet.
        /// The segmented scoring path turns it into the window's top-left corner.
        /// </summary>
        int UpLeft = 65000;
        
        public PolyAppletMatchingEngineLayer(Helper80 h80a, GlobalData gd)
            : base(h80a,gd)
        {
        }
        /// <summary>
        /// Resets all per-call state before a pass over the patterns. Every pattern is read by
        /// advancing the three cursors, so without the resets a second call would start where the
        /// previous one ended. A and B are allocated again on each call.
        /// </summary>
        private void init(int ones)
        {
            signatureSum = 0;
            sign = gd.sensitivity;
            blurring_limit = ones * gd.blurring / 100;
            blurring2_limit = ones * gd.blurring2 / 100;

            A = new char[65000];
            B = new char[65000];

            gd.bm_order.Reset();
            gd.bm_index.Reset();
            gd.bm_aux.Reset();

            sum = 0;
            sum2_old = 0;

            sum_max = sum_sum = sum_avg = 0;
            sum_max_poly = sum_sum_poly = sum_avg_poly = 0;
            countROI = 0;
            advisorBlurringMin = advisorIntWeightMin = 10000;
            advisorSensitivityMin = 100;
        }
        /// <summary>
        /// Reads the next pattern's header: the point count from bm_order and five geometry values
        /// from bm_aux. Both loops call it once per iteration, so bm_order and bm_aux stay in step
        /// with bm_index.
        /// </summary>
        private void loopInit_getCurrentItem()
        {
            prod = 1;
            temp_low = gd.bm_order.CurrentItem();
            gd.bm_order.Advance();
            sum2_old = 0;
            xSegStart = gd.bm_aux.CurrentItem();
            gd.bm_aux.Advance();
            ySegStart = gd.bm_aux.CurrentItem();
            gd.bm_aux.Advance();
            xSegLength = gd.bm_aux.CurrentItem();
            gd.bm_aux.Advance();
            ySegLength = gd.bm_aux.CurrentItem();
            gd.bm_aux.Advance();
            segAngle = gd.bm_aux.CurrentItem();
            gd.bm_aux.Advance();
        }
        /// <summary>
        /// Sets the first temp_low slots of A and B to '0' so that a missed point leaves '0'
        /// instead of a value from an earlier, longer pattern. It then resets the write index.
        /// </summary>
        private void looInit_Array()
        {
            ABi = 0;
            while (ABi < temp_low)
            {
                A[ABi] = '0';
                B[ABi] = '0';
                ABi++;
            }
            ABi = 0;
        }

        /// <summary>
        /// Walks the current pattern's position/value pairs in bm_index and returns 1 if the
        /// pattern qualifies, 0 if not. An in-range position whose cell is '1' or above is a match
        /// and fills A and B. Any other in-range position is a miss, allowed until errori reaches
        /// blurring_limit. With a limit of 2, the third miss sets prod to 0 and stops the walk.
        /// Positions at or past possibility.Length are neither matched nor counted as misses.
        /// </summary>
        private int findAGoodPattern( char[] possibility)
        {
            try
            {
                prod = 1;
                temp_loop = 0;
                errori = 0;
                UpLeft = 65000;
                while (temp_loop < temp_low && prod == 1)
                {
                    // being loop to create array: A and B
                    temp_high = gd.bm_index.CurrentItem();
                    gd.bm_index.Advance();

                    if (temp_high < possibility.Length)
                    {
                        if (possibility[temp_high] >= '1')
                        {                        
                            if (ABi < A.Length)
                            {
                                // Stores the pair's value half, which is the cursor's current item
                                // before the advance below, as a character offset from '0'.
                                A[ABi] = (char)(gd.bm_index.CurrentItem() + 48);
                            }
                            if (ABi < B.Length && temp_high < possibility.Length)
                            {
                                B[ABi] = possibility[temp_high];
                            }
                            prod = 1;
                            // Keeps the lowest matched position for the segmented scoring path.
                            if (UpLeft > temp_high)
                            {
                                UpLeft = temp_high;
                            }
                        }
                        // blurring
                        else if (errori < blurring_limit)
                        {
                            errori++;
                        }
                        else
                        {
                            prod = 0;
                        }
                    }
                    // Steps past the value half of the pair. Every path through the loop body
                    // consumes exactly two items per point.
                    gd.bm_index.Advance();
                    temp_loop++;
                    ABi++;
                }
                // When the walk stops early, skips the remaining pairs so bm_index starts at the
                // next pattern. For example, a temp_low of 8 stopped after 5 points skips (8 - 5)
                // * 2 = 6 items.
                gd.bm_index.AdvanceN((temp_low - temp_loop) * 2);
                return prod;
            }
            catch
            {
                // An exception during the walk rejects the pattern with 0.
                return 0;
            }
        }
        /// <summary>
        /// Same walk as findAGoodPattern, used when ones falls short of temp_low by no more than
        /// blurring2_limit. It indexes possibility, A and B directly, so every position must be
        /// below possibility.Length and the point count must fit in A and B, otherwise the index
        /// exception reaches the caller.
        /// </summary>
        private int findAGoodPattern2(char[] possibility)
        {
            prod = 1;
            temp_loop = 0;
            errori = 0;
            UpLeft = 65000;
            while (temp_loop < temp_low && prod == 1)
            {
                // being loop to create array: A and B
                temp_high = gd.bm_index.CurrentItem();
                gd.bm_index.Advance();
                char ch = possibility[temp_high];
                if (ch >= '1')
                {
                    A[ABi] = (char)(gd.bm_index.CurrentItem() + 48);
                    B[ABi] = possibility[temp_high];
                    prod = 1;
                    if (UpLeft > temp_high)
                    {
                        UpLeft = temp_high;
                    }
                }
                    // blurring
                else if (errori < blurring_limit)
                {
                    errori++;
                }
                else
                {
                    prod = 0;
                }
                gd.bm_index.Advance();
                temp_loop++;
                ABi++;
            }
            gd.bm_index.AdvanceN((temp_low - temp_loop) * 2);
            return prod;
        }


        /// <summary>
        /// When canPrint is set, writes the current pattern's A and B entries as numbers by
        /// subtracting 48, so '3' prints as 3.
        /// </summary>
        private void printArray_A_B()
        {
            if (canPrint)
            {
                appendText("\n************* " + temp_low + " ***********\n");
                for (int i = 0; i < temp_low; i++)
                {
                    appendText("" + (A[i] - (char)48) + " ");
                }
                appendText("\n\n");

                for (int i = 0; i < temp_low; i++)
                {
                    appendText("" + (B[i] - (char)48) + " ");
                }
                appendText("\n\n");

            }
        }
        /// <summary>
        /// Tracks the smallest miss count, and the same count scaled by 800 over the grid area.
        /// With a 100 by 100 grid, 25 misses scale to 25 * 800 / 10000 = 2.
        /// </summary>
        private void advisor_Blurring()
        {
            if (advisorBlurringMin > errori)
            {
                advisorBlurringMin = errori;
            }
            int internalWidth = (int)(gd.internalweightCut * gd.neuralH * gd.neuralW / 800);
            int advisorIntWeight = (int)(errori * 800 / (gd.neuralH * gd.neuralW));
            if (advisorIntWeightMin > advisorIntWeight)
            {
                advisorIntWeightMin = advisorIntWeight;
            }
        }
        /// <summary>
        /// Reduces the point count by the misses times a factor set by gd.blurringType: 0 for type
        /// 0, 1 to 4 for types 1 to 4, and 5 for any other value. The result is floored at 0. For
        /// example, temp_low 40 with errori 3 and type 2 gives 40 - 6 = 34.
        /// </summary>
        private void blurringEffectType()
        {
            // effect of blurring type
            if (gd.blurringType == 0)
            {
                // xxxxxxxxxx, no firction
                temp_low1 = temp_low;
            }
            else if (gd.blurringType == 1)
            {
                temp_low1 = temp_low - errori;
            }
            else if (gd.blurringType == 2)
            {
                temp_low1 = temp_low - errori * 2;
            }
            else if (gd.blurringType == 3)
            {
                temp_low1 = temp_low - errori * 3;
            }
            else if (gd.blurringType == 4)
            {
                temp_low1 = temp_low - errori * 4;
            }
            else
            {
                temp_low1 = temp_low - errori * 5;
            }
            if (temp_low1 < 0)
            {
                temp_low1 = 0;
            }
        }
        /// <summary>
        /// Same scheme, keyed by gd.blurring2Type and using the given weight in place of errori. It
        /// recomputes temp_low1 from temp_low, so when called after blurringEffectType its result
        /// replaces that one. The callers pass 1, so with type 2 a temp_low of 40 becomes 38.
        /// </summary>
        private void blurring2EffectType(int weight_above_image)
        {
            // effect of blurring type
            if (gd.blurring2Type == 0)
            {
                // xxxxxxxxxx, no firction
                temp_low1 = temp_low;
            }
            else if (gd.blurring2Type == 1)
            {
                temp_low1 = temp_low - weight_above_image;
            }
            else if (gd.blurring2Type == 2)
            {
                temp_low1 = temp_low - weight_above_image * 2;
            }
            else if (gd.blurring2Type == 3)
            {
                temp_low1 = temp_low - weight_above_image * 3;
            }
            else if (gd.blurring2Type == 4)
            {
                temp_low1 = temp_low - weight_above_image * 4;
            }
            else
            {
                temp_low1 = temp_low - weight_above_image * 5;
            }
            if( temp_low1 < 0 )
            {
                temp_low1 = 0;
            }
        }
        /// <summary>
        /// Zeroes the point count when gd.internalweightCut is below 100 and the misses exceed
        /// internalweightCut * neuralH * neuralW / 800. On a 100 by 100 grid with internalweightCut
        /// 8 that allowance is 100, so 101 misses zero temp_low1.
        /// </summary>
        private void internalCut()
        {
            int internalWidth = (int)(gd.internalweightCut * gd.neuralH * gd.neuralW / 800);
            if (gd.internalweightCut < 100 && errori > internalWidth)
            {
                temp_low1 = 0;
            }

            if (temp_low1 < 0)
            {
                temp_low1 = 0;
            }
        }
        /// <summary>
        /// Scores the accepted pattern with wt.weight. For a positive score it also keeps the
        /// lowest wt.getSensitivity result for postAdvisor. With gd.segmentSize 0 it passes ones
        /// and gd.N. Otherwise it counts set cells only inside a window anchored at UpLeft.
        /// </summary>
        private long getCurrentSum(int ones, char[] possibility)
        {
            long tempS = 0;
            if (gd.segmentSize == 0)
            {
                tempS = wt.weight(ones, temp_low1, sign,
                                            gd.N);

                if (tempS > 0)
                {
                    int advisorSensitivity = wt.getSensitivity(ones, temp_low1, sign, gd.N);
                    if (advisorSensitivityMin > advisorSensitivity)
                    {
                        advisorSensitivityMin = advisorSensitivity;
                    }
                }
            }
            else
            {
                // Window corner from UpLeft. With neuralW 100, UpLeft 1234 gives column 34 and row
                // 12, and a smallTranSegmentXstart of 4 moves the left edge to 30.
                int x0 = UpLeft % gd.neuralW;
                int y0 = UpLeft / gd.neuralW;
                x0 = x0 - gd.smallTranSegmentXstart;
                // The window keeps the configured segment size, with its far edges clamped to 99.
                // A segment 19 wide and 9 high gives x1 = 49, y1 = 21 and effective_N = 20 * 10 =
                // 200.
                int x1 = x0 + (gd.smallTranSegmentx1 - gd.smallTranSegmentx0);
                int y1 = y0 + (gd.smallTranSegmenty1 - gd.smallTranSegmenty0);
                if (x1 > 99) { x1 = 99; }
                if (y1 > 99) { y1 = 99; }
                effective_N = ((x1 - x0) + 1) * ((y1 - y0) + 1);

                int ones_new = 0;
                // Scans row-major only up to the window's last cell and counts set cells inside
                // the window. In the example above MaxEnd is 100 * 21 + 49 = 2149.
                int MaxEnd = gd.neuralW * y1 + x1;
                for (int i = 0; i <= MaxEnd; i++)
                {
                    if (possibility[i] >= '1')
                    {
                        int x = i % gd.neuralW;
                        int y = i / gd.neuralW;
                        // O(n), O(n) just touch it once
                        if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                        {
                            ones_new++;
                        }
                    }
                }
                // The window count takes the place of ones and three times the window area takes
                // the place of gd.N, and the resulting score is doubled.
                tempS = 2 * wt.weight(ones_new, temp_low1, sign, effective_N * 3);

                if (tempS > 0)
                {
                    int advisorSensitivity = wt.getSensitivity(ones_new, temp_low1, sign, effective_N * 3);
                    if (advisorSensitivityMin > advisorSensitivity)
                    {
                        advisorSensitivityMin = advisorSensitivity;
                    }
                }
            }
            return tempS;
        }
        /// <summary>
        /// Same scoring as getCurrentSum, plus a canPrint trace of the whole-grid arguments. getROI
        /// uses this version.
        /// </summary>
        private long getCurrentSumROI(int ones, char[] possibility)
        {
            long tempS = 0;
            if (gd.segmentSize == 0)
            {
                tempS = wt.weight(ones, temp_low1, sign,
                                            gd.N);
                if(canPrint)  appendText("ones, temp_low1, sign, gd.N " + ones + " " + temp_low1 + " " + sign + " " + gd.N + "\n");

                if (tempS > 0)
                {
                    int advisorSensitivity = wt.getSensitivity(ones, temp_low1, sign, gd.N);
                    if (advisorSensitivityMin > advisorSensitivity)
                    {
                        advisorSensitivityMin = advisorSensitivity;
                    }
                }
            }
            else
            {
                int x0 = UpLeft % gd.neuralW;
                int y0 = UpLeft / gd.neuralW;
                x0 = x0 - gd.smallTranSegmentXstart;
                int x1 = x0 + (gd.smallTranSegmentx1 - gd.smallTranSegmentx0);

                int y1 = y0 + (gd.smallTranSegmenty1 - gd.smallTranSegmenty0);
                if (x1 > 99) { x1 = 99; }
                if (y1 > 99) { y1 = 99; }
                effective_N = ((x1 - x0) + 1) * ((y1 - y0) + 1);

                int ones_new = 0;
                int MaxEnd = gd.neuralW * y1 + x1;
                for (int i = 0; i <= MaxEnd; i++)
                {
                    if (possibility[i] >= '1')
                    {
                        int x = i % gd.neuralW;
                        int y = i / gd.neuralW;
                        // O(n), O(n) just touch it once
                        if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                        {
                            ones_new++;
                        }
                    }
                }
                tempS = 2 * wt.weight(ones_new, temp_low1, sign, effective_N * 3);

                if (tempS > 0)
                {
                    int advisorSensitivity = wt.getSensitivity(ones_new, temp_low1, sign, effective_N * 3);
                    if (advisorSensitivityMin > advisorSensitivity)
                    {
                        advisorSensitivityMin = advisorSensitivity;
                    }
                }
            }
            return tempS;
        }
        private void processingCurrentSignatutre()
        {
        }
        /// <summary>
        /// Folds one positive score into the running totals and chooses the reported sum; zero or
        /// negative scores change nothing. A new maximum also copies the pattern's geometry into
        /// gd, so afterwards gd holds the box of the best-scoring pattern so far.
        /// </summary>
        private void processingCurrentSum(long sum1)
        {
            if (sum1 <= 0)
            {
                return;
            }
            else
            {
                sum_sum = sum_sum + sum1;
                if (sum1 > sum_max)
                {
                    sum_max = sum1;
                    if (canPrint)
                    {
                        appendText(" sum, sum1 = " + sum + " " + sum1 + "\n");
                        appendText(" sum, (x,y,w,h)  " + sum1 + " " + xSegStart + " " + ySegStart + " " + xSegLength + " " + ySegLength + "\n");
                    }

                    gd.xSegStart = xSegStart;
                    gd.ySegStart = ySegStart;
                    gd.xSegLength = xSegLength;
                    gd.ySegLength = ySegLength;
                    gd.segAngle = segAngle;

                    printArray_A_B();

                    processingCurrentSignatutre();
                }

                sum_avg = (sum_max + sum_sum) / 2;
 
                // PolyContribution gets the first temp_low entries of A and B built for this
                // pattern. It must therefore run before the next pattern refills them.
                long tempS_poly = PolyContribution(A, B, temp_low, sum1);
                sum_sum_poly = sum_sum_poly + tempS_poly;
                
                if (tempS_poly > sum_max_poly)
                {
                    sum_max_poly = tempS_poly;
                }

             
                sum_avg_poly = (sum_sum_poly + sum_max_poly) / 2;
                // gd.imagetype picks the reported total: 0 is the sum, 1 the maximum, 2 the
                // midpoint, 3 to 5 the same three from the polygon totals, and any other value the
                // maximum.
                int scopeOfSearch = gd.imagetype;
                if (scopeOfSearch == 0)
                {
                    sum = sum_sum;
                }
                else if (scopeOfSearch == 1)
                {
                    sum = sum_max;
                }
                else if (scopeOfSearch == 2)
                {
                    sum = sum_avg;
                }
                    // polygon
                else if (scopeOfSearch == 3)
                {
                    sum = sum_sum_poly;
                }
                else if (scopeOfSearch == 4)
                {
                    sum = sum_max_poly;
                }
                else if (scopeOfSearch == 5)
                {
                    sum = sum_avg_poly;
                }
                else
                {
                    sum = sum_max;
                }
                // A total above 2,100,000,000 is pulled back to 1,500,000,000, keeping it well
                // under the int maximum of 2,147,483,647.
                if (sum > 2100000000)
                {
                    sum = 1500000000;
                }
            }
        }
        /// <summary>
        /// After a pass, adds this call's minimums to gd's advisor counters and sums, skipping any
        /// minimum still at its starting value. The miss minimum is reported as a percentage of
        /// ones with integer division, so 3 misses over 200 ones gives 300 / 200 = 1. The scaled
        /// minimum is divided by neuralH * neuralW / 800, which is 12 for a 100 by 100 grid.
        /// </summary>
        private void postAdvisor(int ones)
        {
            int status = -1;
            if (advisorBlurringMin < ones)  // 10,000 so far :)
            {
                status = (int)(advisorBlurringMin * 100L / ones); // rounding: if it is int!
                gd.advisorBlurringCount++;
                gd.advisorBlurringSum += status;
            }
            if (advisorIntWeightMin < 10000)
            {
                int internalWidth1 = (int)(gd.neuralH * gd.neuralW / 800);
                advisorIntWeightMin = advisorIntWeightMin / internalWidth1;
                gd.advisorIntWeightCount++;
                gd.advisorIntWeightSum += advisorIntWeightMin;

            }
            if (advisorSensitivityMin < 100)
            {
                gd.advisorSensitivityCount++;
                gd.advisorSensitivitySum += advisorSensitivityMin;
            }
        }
        /// <summary>
        /// Scores the grid against every stored pattern and returns the reported total. Each
        /// pattern is routed by comparing ones with its point count. If ones covers it,
        /// findAGoodPattern runs. A shortfall within blurring2_limit uses findAGoodPattern2 plus
        /// the extra penalty. A larger shortfall skips the pattern's index items unread. Accepted
        /// patterns go through the penalty, the internal cut and scoring before
        /// processingCurrentSum.
        /// </summary>
        public long match11(int ones, char[] possibility)
        {
            init(ones);
            // A value of 65000 in bm_order marks the end of the pattern list.
            while (gd.bm_order.CurrentItem() != 65000)
            {
                loopInit_getCurrentItem();
                looInit_Array();
                temp_loop = 0;

                // change blurring to 2nd level blurring
                int blurring2CheckMode = 0;
                // For example, with ones 30 and blurring2_limit 5: a 30-point pattern uses the
                // first walk, a 34-point pattern uses the second, and a 36-point pattern is
                // skipped.
                if (ones >= temp_low)
                {
                    prod = findAGoodPattern(possibility);
                }
                else if (ones + blurring2_limit >= temp_low)
                {
                    prod = findAGoodPattern2(possibility);
                    blurring2CheckMode = 1; // to report this hit is 2nd level blurring
                }
                else
                {
                    prod = 0;
                    // Skips this pattern's temp_low pairs so bm_index reaches the next pattern.
                    gd.bm_index.AdvanceN(temp_low * 2);
                }
                // end of temp_loop

                
                long tempS = 0;
                
                if (prod != 0)
                { 
                //found a good combination
                    if (sum > 2100000000)
                    {
                        sum = 1500000000;
                    }

                    // ----------------------------------------------------
                    // ----------------  2nd Level Filters-----------------
                    // ----------------------------------------------------            
                    // 1st Filter: Blurring
                    advisor_Blurring();
                    blurringEffectType();
                    if (blurring2CheckMode > 0)
                    {
                        // blurring2CheckMode is 1 here, so the type factor is applied once and
                        // replaces the miss-based reduction.
                        blurring2EffectType(blurring2CheckMode);
                    }

                    // 2nd Filter: X_Segment Internal
                    internalCut();
                    // Calculate the sum of weight for current draw
                    tempS = getCurrentSum(ones, possibility);

                    // 3rd Step: process latest circle
                    processingCurrentSum( tempS);
                    // Final clamp so the returned total never exceeds 2,100,000,000.
                    if (sum > 2100000000)
                    {
                        sum = 2100000000;
                    }
                } // accepted draw
            }    // endo of loop, for each draw, 
            postAdvisor(ones);
            return sum;
        }

        /// <summary>
        /// Runs the same pass as match11 but also records regions. Each scored pattern is divided
        /// by one plus its misses, offered to processingCurrentSumROI, and then folded into the
        /// totals. Afterwards, overlapping regions of the same image are removed. If more than
        /// ROI_LIMIT remain, the list is cut to the first ROI_LIMIT.
        /// </summary>
        public Results_1N getROI(int ones, char[] possibility, string matchingDir, string matchingFileName, string matchingID)
        {
            out80 = null;
            out80 = new Results_1N();

            init(ones);
            if (canPrint) appendText("7.2 Neural Computing start!\n");
            while (gd.bm_order.CurrentItem() != 65000)
            {
                loopInit_getCurrentItem();
                looInit_Array();
                temp_loop = 0;

                // change blurring to 2nd level blurring
                int blurring2CheckMode = 0;
                if (ones >= temp_low)
                {
                    prod = findAGoodPattern(possibility);
                }
                else if (ones + blurring2_limit >= temp_low)
                {
                    prod = findAGoodPattern2(possibility);
                    blurring2CheckMode = 1; // to report this hit is 2nd level blurring
                }
                else
                {
                    prod = 0;
                    gd.bm_index.AdvanceN(temp_low * 2);
                }
                // end of temp_loop


                long tempS = 0;

                if (prod != 0)
                {
                    //found a good combination
                    if (sum > 2100000000)
                    {
                        sum = 1500000000;
                    }

                    // ----------------------------------------------------
                    // ----------------  2nd Level Filters-----------------
                    // ----------------------------------------------------            
                    // 1st Filter: Blurring
                    advisor_Blurring();
                    blurringEffectType();
                    if (blurring2CheckMode > 0)
                    {
                        blurring2EffectType(blurring2CheckMode);
                    }

                    // 2nd Filter: X_Segment Internal
                    internalCut();

                    
                    if (canPrint) appendText("blurring = " + errori + "\n");
                    // Calculate the sum of weight for current draw
                    tempS = getCurrentSumROI(ones, possibility) / (1 + errori);

                    // The score here is already divided by 1 + errori, so 900 with 2 misses
                    // becomes 300. Recording runs before processingCurrentSum, so the bar is
                    // measured against the maximum from earlier patterns only. The first positive
                    // score is always recorded because sum_max starts at 0.
                    processingCurrentSumROI(tempS, out80, matchingDir, matchingFileName, matchingID);

                    // 3rd Step: process latest circle
                    processingCurrentSum(tempS);
                    if (sum > 2100000000)
                    {
                        sum = 2100000000;
                    }
                } // accepted draw
            }    // endo of loop, for each draw, 

            postAdvisor(ones);

            // getRideOffOverlap tests the field out80, which is the same list passed in, and
            // returns a new list that replaces it. preProcessROI then works on the field, so this
            // assignment must come first.
            out80 = getRideOffOverlap(out80);

            if (out80.getNumberOfMatches() > ROI_LIMIT)
            {
                preProcessROI();
            }
            return out80;
        }

        /// <summary>
        /// Sorts the regions with sortWithKeys and keeps them greedily in that order. The first
        /// entry is always kept. Each later entry is dropped if ov.getPercentage for its box and
        /// any kept box with the same image name exceeds percentCut. The input is returned
        /// unchanged when the field out80 is null or empty.
        /// </summary>
        public Results_1N getRideOffOverlap(Results_1N results_1N)
        {
            if (out80 == null)
            {
                return results_1N;
            }

            if (out80.getNumberOfMatches() == 0)
            {
                return results_1N;
            }
            tempSort = null;
            tempSort = results_1N.sortWithKeys();
            results_1N = null;
            results_1N = new Results_1N();

            // Copies every column of the first sorted entry, including the ten keys. A kept entry
            // is copied the same way below.
            results_1N.addScore(tempSort.getScore(0));
            results_1N.addX(tempSort.getX(0));
            results_1N.addY(tempSort.getY(0));
            results_1N.addW(tempSort.getW(0));
            results_1N.addH(tempSort.getH(0));
            results_1N.addImageID(tempSort.getImageID(0));
            results_1N.addImagePath(tempSort.getImagePath(0));
            results_1N.addImageName(tempSort.getImageName(0));
            results_1N.addR(tempSort.getR(0));

            results_1N.addKey0(tempSort.getKey0(0));
            results_1N.addKey1(tempSort.getKey1(0));
            results_1N.addKey2(tempSort.getKey2(0));
            results_1N.addKey3(tempSort.getKey3(0));
            results_1N.addKey4(tempSort.getKey4(0));
            results_1N.addKey5(tempSort.getKey5(0));
            results_1N.addKey6(tempSort.getKey6(0));
            results_1N.addKey7(tempSort.getKey7(0));
            results_1N.addKey8(tempSort.getKey8(0));
            results_1N.addKey9(tempSort.getKey9(0));

            // Later entries are compared only with entries already kept, so a dropped entry never
            // removes anything else.
            for (int i = 1; i < tempSort.getNumberOfMatches(); i++)
            {
                bool check = true;
                //if removed, x,y,w,h, and flag is set false, can't be added
                for (int j = 0; j < results_1N.getNumberOfMatches(); j++)
                {
                    if(canPrint) appendText("" + tempSort.getImageName(i) + " " + results_1N.getImageName(j) + " " + tempSort.getImageName(i).Equals(results_1N.getImageName(j)) + " \n");
                    // Only regions with the same image name are compared, so boxes from different
                    // images never remove each other.
                    if (tempSort.getImageName(i).Equals(results_1N.getImageName(j)))
                    {
                        int percentage = ov.getPercentage(tempSort.getX(i), tempSort.getY(i), tempSort.getW(i), tempSort.getH(i), results_1N.getX(j), results_1N.getY(j), results_1N.getW(j), results_1N.getH(j));
                        if (percentage > percentCut)
                        {
                            check = false;
                        }
                        if (canPrint) appendText("" + tempSort.getX(i) + " " + tempSort.getY(i) + " " + tempSort.getW(i) + " " + tempSort.getH(i) + " " +
                            results_1N.getX(j) + " " + results_1N.getY(j) + " " + results_1N.getW(j) + " " + results_1N.getH(j) + " " + 
                            check + " " + percentage + "\n");
                    }
                }
                if (check)
                {
                    results_1N.addScore(tempSort.getScore(i));
                    results_1N.addX(tempSort.getX(i));
                    results_1N.addY(tempSort.getY(i));
                    results_1N.addW(tempSort.getW(i));
                    results_1N.addH(tempSort.getH(i));
                    results_1N.addImageID(tempSort.getImageID(i));
                    results_1N.addImagePath(tempSort.getImagePath(i));
                    results_1N.addImageName(tempSort.getImageName(i));
                    results_1N.addR(tempSort.getR(i));
                    results_1N.addKey0(tempSort.getKey0(i));
                    results_1N.addKey1(tempSort.getKey1(i));
                    results_1N.addKey2(tempSort.getKey2(i));
                    results_1N.addKey3(tempSort.getKey3(i));
                    results_1N.addKey4(tempSort.getKey4(i));
                    results_1N.addKey5(tempSort.getKey5(i));
                    results_1N.addKey6(tempSort.getKey6(i));
                    results_1N.addKey7(tempSort.getKey7(i));
                    results_1N.addKey8(tempSort.getKey8(i));
                    results_1N.addKey9(tempSort.getKey9(i));
                }
            }
            return results_1N;
        }
        /// <summary>
        /// Forwards the first five arguments to the other getROI overload.
        /// </summary>
        public Results_1N getROI(int ones, char[] possibility, string matchingDir, string matchingFileName, string matchingID, int fCode)
        {
            return getROI(ones, possibility, matchingDir, matchingFileName, matchingID);
        }
        protected void processingCurrentSumROI_old(long sum1,Results_1N out80, string matchingDir, string matchingFileName, string matchingID)
        {
            if (sum1 <= 0)
            {
                return;
            }
            else
            {
                if (sum1 > sum_max / 2)
                {
                    countROI++;
                    outputRecord(out80, matchingDir, matchingFileName, matchingID, sum1,
                        "" + xSegStart, "" + ySegStart, "" + xSegLength, "" + ySegLength, "" + segAngle);
                }
            }
        }
        /// <summary>
        /// Records the current pattern's box as a region when its positive score clears a bar that
        /// rises with countROI. The score must exceed a third of sum_max for the first 50 regions,
        /// then 60, 70, 80 and 90 percent up to 100, 200, 400 and 800 regions, and must reach
        /// sum_max after that. For example, sum_max 900 with 120 regions recorded needs more than
        /// 630.
        /// </summary>
        protected void processingCurrentSumROI(long sum1, Results_1N out80, string matchingDir, string matchingFileName, string matchingID)
        {
            if (sum1 <= 0)
            {
                return;
            }
            else
            {
                if (canPrint) appendText(" " + sum1 + " " + xSegStart + " " + ySegStart + " " + xSegLength + " " + ySegLength + "\n");
                if (countROI < 50)
                {
                    if(sum1 > sum_max / 3 )
                    {
                        countROI++;
                        // The geometry is passed as strings in the order x, y, width, height,
                        // angle.
                        outputRecord(out80, matchingDir, matchingFileName, matchingID, sum1,
                            "" + xSegStart, "" + ySegStart, "" + xSegLength, "" + ySegLength, "" + segAngle);
                    }
                }
                else if (countROI < 100)
                {
                    if(sum1 > sum_max * 6 / 10 )
                    {
                        countROI++;
                        outputRecord(out80, matchingDir, matchingFileName, matchingID, sum1,
                            "" + xSegStart, "" + ySegStart, "" + xSegLength, "" + ySegLength, "" + segAngle);

                    }
                }
                else if (countROI < 200)
                {
                    if(sum1 > sum_max * 7 / 10 )
                    {
                        countROI++;
                        outputRecord(out80, matchingDir, matchingFileName, matchingID, sum1,
                            "" + xSegStart, "" + ySegStart, "" + xSegLength, "" + ySegLength, "" + segAngle);
                    }
                }
                else if (countROI < 400)
                {
                    if (sum1 > sum_max * 8 / 10)
                    {
                        countROI++;
                        outputRecord(out80, matchingDir, matchingFileName, matchingID, sum1,
                            "" + xSegStart, "" + ySegStart, "" + xSegLength, "" + ySegLength, "" + segAngle);
                    }
                }
                else if (countROI < 800)
                {
                    if (sum1 > sum_max * 9 / 10)
                    {
                        countROI++;
                        outputRecord(out80, matchingDir, matchingFileName, matchingID, sum1,
                            "" + xSegStart, "" + ySegStart, "" + xSegLength, "" + ySegLength, "" + segAngle);
                    }
                }
                else
                {
                    if (sum1 >= sum_max)
                    {
                        countROI++;
                        outputRecord(out80, matchingDir, matchingFileName, matchingID, sum1,
                            "" + xSegStart, "" + ySegStart, "" + xSegLength, "" + ySegLength, "" + segAngle);
                    }
                }
            }

        }

        private bool preProcessROI_OnTheRun(int ROI_Count)
        {
            if (out80.getNumberOfMatches() <= ROI_LIMIT_OnTheRun)
            {
                return true;
            }

            out80_temp = null;
            out80_temp = new Results_1N();

            long tempMax = getMax();
            long tempMin = getMin();
            long tempCut = (tempMax + tempMin) / 2;

            if (ROI_Count > ROI_LIMIT_OnTheRun * 5)
            {
                tempCut = tempMax;
            }
            for (int i = 0; i < out80.getNumberOfMatches(); i++)
            {
                long tempScore = Int64.Parse(out80.getScore(i));
                if (tempScore >= tempCut)
                {
                    outputRecord(out80_temp, out80.getImagePath(i), out80.getImageName(i), out80.getImageID(i), tempScore,
                        out80.getX(i), out80.getY(i), out80.getW(i), out80.getH(i), out80.getR(i));
                }
            }

            out80 = null;
            out80 = new Results_1N();

            System.GC.Collect();

            for (int i = 0; i < out80_temp.getNumberOfMatches(); i++)
            {
                long tempScore = Int64.Parse(out80_temp.getScore(i));
                if (tempScore > tempCut)
                {
                    outputRecord(out80, out80_temp.getImagePath(i), out80_temp.getImageName(i), out80_temp.getImageID(i), tempScore,
                        out80_temp.getX(i), out80_temp.getY(i), out80_temp.getW(i), out80_temp.getH(i), out80_temp.getR(i));
                }
            }
            return true;
        }

        // keeps only the first ROI_LIMIT results
        private bool preProcessROI()
        {
            try
            {
                if (out80.getNumberOfMatches() <= ROI_LIMIT)
                {
                    return true;
                }

                // Copies the first ROI_LIMIT entries into out80_temp and then rebuilds the field
                // out80 from that copy. The caller of getROI therefore sees at most ROI_LIMIT
                // regions, in the order getRideOffOverlap left them. Scores are parsed back from
                // strings with Int64.Parse.
                out80_temp = null;
                out80_temp = new Results_1N();

                for (int i = 0; i < ROI_LIMIT; i++)
                {
                    outputRecord(out80_temp, out80.getImagePath(i), out80.getImageName(i), out80.getImageID(i), Int64.Parse(out80.getScore(i)),
                        out80.getX(i), out80.getY(i), out80.getW(i), out80.getH(i), out80.getR(i));
                }

                out80 = null;
                out80 = new Results_1N();

                System.GC.Collect();

                for (int i = 0; i < out80_temp.getNumberOfMatches(); i++)
                {
                    outputRecord(out80, out80_temp.getImagePath(i), out80_temp.getImageName(i), out80_temp.getImageID(i), Int64.Parse(out80_temp.getScore(i)),
                        out80_temp.getX(i), out80_temp.getY(i), out80_temp.getW(i), out80_temp.getH(i), out80_temp.getR(i));
                }
                
                return true;
            }
            catch (Exception e)
            {
                // Any exception is written out with appendText, and the method returns false.
                appendText(e.ToString() + "\n");
                return false;
            }
        }
        private bool preProcessROI_MoreThan10()
        {
            if (out80.getNumberOfMatches() <= ROI_LIMIT)
            {
                return true;
            }

            out80_temp = null;
            out80_temp = new Results_1N();
            long tempMax = getMax();
            long tempMin = getMin();
            long tempCut = (tempMax + tempMin) / 2;
            int tempCount = out80.getNumberOfMatches();

            if (tempCount > ROI_LIMIT * 5)
            {
                tempCut = tempMax;
            }

            if (tempCount > ROI_LIMIT * 4)
            {
                tempCut = (tempMax - tempMin) * 9 / 10 + tempMin;
            }
            else if (tempCount > ROI_LIMIT * 2)
            {
                tempCut = (tempMax - tempMin) * 8 / 10 + tempMin;
            }
            else if (tempCount > ROI_LIMIT)
            {
                tempCut = (tempMax - tempMin) * 7 / 10 + tempMin;
            }

            if (getMaxCount(tempMax) > 50)
            {
                tempCut = tempMax;
            }

            for (int i = 0; i < out80.getNumberOfMatches(); i++)
            {
                long tempScore = Int64.Parse(out80.getScore(i));
                if (tempScore >= tempCut)
                {
                    outputRecord(out80_temp, out80.getImagePath(i), out80.getImageName(i), out80.getImageID(i), tempScore,
                        out80.getX(i), out80.getY(i), out80.getW(i), out80.getH(i), out80.getR(i));
                }
            }

            out80 = null;
            out80 = new Results_1N();

            System.GC.Collect();

            for (int i = 0; i < out80_temp.getNumberOfMatches(); i++)
            {
                long tempScore = Int64.Parse(out80_temp.getScore(i));
                if (tempScore > tempCut)
                {
                    outputRecord(out80, out80_temp.getImagePath(i), out80_temp.getImageName(i), out80_temp.getImageID(i), tempScore,
                        out80_temp.getX(i), out80_temp.getY(i), out80_temp.getW(i), out80_temp.getH(i), out80_temp.getR(i));
                }
            }
            return true;
        }

        /// <summary>
        /// Largest score in out80, parsed from its string form, starting from 0.
        /// </summary>
        private long getMax()
        {
            long max = 0;
            for (int i = 0; i < out80.getNumberOfMatches(); i++)
            {
                long tempScore = Int64.Parse(out80.getScore(i));
                max = Math.Max(max, tempScore);
            }
            return max;
        }
        /// <summary>
        /// Number of entries in out80 whose parsed score equals max.
        /// </summary>
        private int getMaxCount(long max)
        {
            int counter = 0;
            for (int i = 0; i < out80.getNumberOfMatches(); i++)
            {
                long tempScore = Int64.Parse(out80.getScore(i));
                if (max == tempScore)
                {
                    counter++;
                }
            }
            return counter;
        }
        private long getMin()
        {
            long max = 0;
            for (int i = 0; i < out80.getNumberOfMatches(); i++)
            {
                long tempScore = Int64.Parse(out80.getScore(i));
                max = Math.Min(max, tempScore);
            }
            return max;
        }
    }
}
