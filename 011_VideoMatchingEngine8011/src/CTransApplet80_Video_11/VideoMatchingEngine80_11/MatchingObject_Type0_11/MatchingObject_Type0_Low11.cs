/*
 * Compares two frame signatures element by element and turns their differences into a score from 0
 * to 100. getOneFrame cuts one frame of M values out of a flat array of consecutive frames.
 * match_one_frame walks two frames and charges a blurring budget and a sensitivity budget for each
 * element whose relative difference exceeds the tolerance. getScore then maps what was spent to
 * the score. A result of -1 means the lengths differ, a budget ran out before the last element, or
 * an exception was caught.
 */
using System;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    class MatchingObject_Type0_Low11
    {
        internal bool canPrint = false;
        /// <summary>
        /// Trace output is written only for frame numbers in the half-open range [canPrintStart,
        /// canPrintEnd) and only while canPrint is true.
        /// </summary>
        internal int canPrintStart = 0;
        internal int canPrintEnd = 1000;
        internal Helper80.Helper80 h80;
        internal Parameters Parameter;

        /// <summary>
        /// Divides the sensitivity charge: with tolerance 0.1 and factor 2, a 50% difference costs
        /// (int)(0.5 / 0.2) = 2.
        /// </summary>
        internal int SingleFrameSensitivityFactor = 2;
        internal int StreamSensitivityFactor = 8;

        internal ScoreSystem ss = new ScoreSystem();
        internal MatchingObject_Type0_Low11(Helper80.Helper80 h801, Parameters Parameter1)
        {
            this.h80 = h801;
            Parameter = Parameter1;
        }
        /// <summary>
        /// Frame k occupies elements k*M to k*M+M-1, so frameIndex 2 with M 4 copies elements 8 to
        /// 11. An out-of-range slice returns null.
        /// </summary>
        internal int[] getOneFrame(int[] inputArray, int frameIndex, int M)
        {
            try
            {
                int[] aOneFrame = new int[M];
                for (int i = 0; i < M; i++)
                {
                    aOneFrame[i] = inputArray[frameIndex * M + i];
                }
                return aOneFrame;
            }
            catch (Exception)
            {
                return null;
            }
        }
        protected bool printArray(int[] a, Helper80.Helper80 h80)
        {
            if (a == null)
            {
                return false;
            }
            // Prints at most the first 100 values.
            for (int i = 0; i < a.Length && i < 100; i++)
            {
                h80.appendText("" + a[i] + " ");
            }
            h80.appendText("\n");
            return true;
        }

        internal int match_one_frame(int[] A, int[] B, int originalSenstivity, int originalBlurring, float originalTolerance, int i)
        {
            try
            {
                if (A.Length != B.Length)
                {
                    h80.appendText("Frame Signature Miss Match!\n");
                    return -1;
                }

                int s = originalSenstivity;
                int blur = originalBlurring;
                float tolerance = originalTolerance;

                int index = 0;
                // Both budgets are checked before each element, so exhausting one before the end
                // leaves index short of A.Length and yields -1.
                for (index = 0; index < A.Length && blur > 0 && s > 0; index++)
                {

                    int deviation = System.Math.Abs(A[index] - B[index]);
                    float halfOfSum = (A[index] + B[index]) / 2f;
                    // When both values are 0 this is 0/0, which gives NaN; NaN never compares
                    // greater than tolerance, so the pair counts as matching.
                    float percentage = deviation / halfOfSum;

                    if (percentage > tolerance)
                    {
                        blur--;
                        // The cast truncates, so an excess below twice the tolerance costs
                        // blurring but no sensitivity.
                        s -= (int)(percentage / (SingleFrameSensitivityFactor * tolerance));

                    }
                }
                if (canPrint)
                {
                    if (i >= canPrintStart && i<canPrintEnd)
                    {
                    h80.appendText("Ending:  Blurring, Sensitivity, tolerance = " + blur + " " + s + " " + tolerance + "\n");
                    h80.appendText("Ending: Stop position, Array length = " + index + " " + A.Length + "\n\n");
                    }

                }


                if (index == A.Length)
                {
                    return getScore(s, blur, originalSenstivity, originalBlurring);
                }
            }
            catch (Exception e)
            {
                h80.appendText(e + "\n");
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// If sensitivity was 10 and fell to 4, it scores 100*(1-6/10)=40. If blurring was 5 and
        /// fell to 3, it scores 60. The result is (40+60)/2 = 50.
        /// </summary>
        internal int getScore(int currentSenstivity, int currentBlurring, int originalSenstivity, int originalBlurring)
        {
            int dS = originalSenstivity - currentSenstivity;
            if (dS < 0)
            {
                dS = 0;
            }
            float scoreForSenstivity = linearScore(dS, originalSenstivity);

            int db = originalBlurring - currentBlurring;
            if (db < 0)
            {
                db = 0;
            }
            float scoreForBlurring = linearScore(db, originalBlurring);

            float oneFrameMatching = (scoreForSenstivity + scoreForBlurring) / 2;

            int finalScore = (int)oneFrameMatching;

            return finalScore;
        }
        internal float  linearScore(float x, float A)
        {
         return   linearFunction(x, A, 100.0f);
        
        }
        /// <summary>
        /// Falls linearly from B at x=0 to 0 at x=A and is clamped at 0 beyond A, so overspent
        /// budgets score 0.
        /// </summary>
        internal float linearFunction(float x, float A, float B)
        {
            float result = B * (1f - x / A);
           
            if (result < 0f)
            {
                result = 0f;
            }
            return result;
        }

    }
}
