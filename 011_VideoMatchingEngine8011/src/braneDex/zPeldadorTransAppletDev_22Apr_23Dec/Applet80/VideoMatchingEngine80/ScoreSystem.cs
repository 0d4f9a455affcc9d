/*
 * Rates how alike two integer tracks are, as a percentage from 0 to 100. Each getTrackScore
 * variant cuts from the reference track a window aligned with the unknown track at a given shift,
 * then passes both arrays to getLinearScore. That method scores each element pair through
 * linearScore and linearFunction and averages the results. Shifts a variant rejects score 0, and
 * the class keeps no state between calls.
 */
namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    using Peldador.TransApplet80.Helper80;

    /// <summary>
    /// Scores how well an unknown track matches a reference track.
    /// </summary>
    internal class ScoreSystem
    {
        /// <summary>
        /// Score the unknown track against the reference track shifted by iMatch * M.
        /// Values beyond the end of the reference count as zero.
        /// </summary>
        internal int getTrackScoreType0(int iMatch, int[] referenceArray_1_track, int[] unknownArray_1_track, int tolerance, int M)
        {
            int score = 0;
            if (iMatch >= 0)
            {
                // The window is as long as the shorter track, so when the reference is shorter,
                // the tail of the unknown track is never compared.
                int length = System.Math.Min(unknownArray_1_track.Length, referenceArray_1_track.Length);
                int[] referencePart = new int[length];
                int[] unknownPart = new int[length];
                for (int i = 0; i < referencePart.Length && i < referenceArray_1_track.Length; i++)
                {
                    // Zeroed pairs have an average of 0, so getLinearScore scores them 100. For
                    // example, with a reference of 10, an unknown of 6, iMatch 2 and M 3,
                    // positions 0 to 3 read reference[6..9], and positions 4 and 5 each add a full
                    // 100.
                    if (i + iMatch * M < referenceArray_1_track.Length)
                    {
                        referencePart[i] = referenceArray_1_track[i + iMatch * M];
                        unknownPart[i] = unknownArray_1_track[i];
                    }
                    else
                    {
                        referencePart[i] = 0;
                        unknownPart[i] = 0;
                    }
                }
                score = getLinearScore(unknownPart, referencePart, tolerance);
            }
            return score;
        }

        internal int getTrackScoreType0_old(int iMatch, int[] referenceArray_1_track, int[] unknownArray_1_track, int tolerance, int M)
        {
            int score = 0;
            // The shift is counted in steps of M, so M must be non-zero. For a reference of 20, an
            // unknown of 8 and M 4, the bound is 12 / 4 = 3, and iMatch 3 reads reference[12..19].
            // An unknown track longer than the reference makes the bound negative, so the score is
            // 0.
            if (iMatch >= 0 && iMatch <= (referenceArray_1_track.Length - unknownArray_1_track.Length) / M)
            {
                int[] referencePart = new int[unknownArray_1_track.Length];
                for (int i = 0; i < referencePart.Length; i++)
                {
                    referencePart[i] = referenceArray_1_track[i + iMatch * M];
                }
                score = getLinearScore(unknownArray_1_track, referencePart, tolerance);
            }
            return score;
        }

        /// <summary>
        /// Score the unknown track against the reference track shifted by iMatch.
        /// </summary>
        internal int getTrackScoreType1(int iMatch, int[] referenceArray_1_track, int[] unknownArray_1_track, int tolerance)
        {
            int score = 0;
            // The shift is in single elements and must keep the whole window inside the reference.
            // For a reference of 10 and an unknown of 4, iMatch may run from 0 to 6.
            if (iMatch >= 0 && iMatch <= referenceArray_1_track.Length - unknownArray_1_track.Length)
            {
                int[] referencePart = new int[unknownArray_1_track.Length];
                for (int i = 0; i < referencePart.Length; i++)
                {
                    referencePart[i] = referenceArray_1_track[i + iMatch];
                }
                score = getLinearScore(unknownArray_1_track, referencePart, tolerance);
            }
            return score;
        }

        /// <summary>
        /// Average linear score (0..100) of two arrays; relativeScale is the tolerance in percent.
        /// </summary>
        internal int getLinearScore(int[] a, int[] b, int relativeScale)
        {
            // The length check comes before the empty check, so unequal lengths give 100, but two
            // empty arrays give 0.
            if (a.Length != b.Length)
            {
                return 100;
            }
            float total = 0f;
            if (a.Length == 0)
            {
                return 0;
            }
            float score = 0f;
            float allowed = 0f;
            int difference = 0;
            for (int i = 0; i < a.Length; i++)
            {
                // The average uses integer division, and the tolerance scales with it. For 105 and
                // 95 with relativeScale 20, allowed is 20 and the difference is 10, which scores
                // 50. For 110 and 90, the score is 0.
                int average = (a[i] + b[i]) / 2;
                if (average > 0)
                {
                    allowed = (float)average * (float)relativeScale / 100f;
                    difference = System.Math.Abs(a[i] - b[i]);
                    score = linearScore(difference, allowed);
                }
                else
                {
                    score = 100f;
                }
                total += score;
            }
            // The mean is truncated toward zero, not rounded.
            return (int)(total / a.Length);
        }

        /// <summary>
        /// Same as getLinearScore, writing every step to the helper's log.
        /// </summary>
        internal int getLinearScore(int[] a, int[] b, int relativeScale, Helper80 h80)
        {
            if (a.Length != b.Length)
            {
                return 100;
            }
            float total = 0f;
            if (a.Length == 0)
            {
                return 0;
            }
            float score = 0f;
            float allowed = 0f;
            int difference = 0;
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                int average = (a[i] + b[i]) / 2;
                if (average > 0)
                {
                    allowed = (float)average * (float)relativeScale / 100f;
                    difference = System.Math.Abs(a[i] - b[i]);
                    score = linearScore(difference, allowed);
                }
                else
                {
                    score = 100f;
                }
                // difference and allowed are declared outside the loop. For a pair whose average
                // is not positive, the logged values are those of the previous such pair, or zero.
                h80.appendLine("" + i + ". " + difference + " " + allowed + " " + score + "\n");
                total += score;
                h80.appendLine("" + total + "\n");
            }
            h80.appendLine("" + total + " " + (total / a.Length) + "\n");
            return (int)(total / a.Length);
        }

        internal float linearScore(float x, float A)
        {
            return linearFunction(x, A, 100f);
        }

        /// <summary>
        /// B * (1 - x / A), never below zero.
        /// </summary>
        internal float linearFunction(float x, float A, float B)
        {
            // x = 0 gives B, and any x at or above A is clamped to 0. With A 20 and B 100, x 5
            // gives 75.
            float result = B * (1f - x / A);
            if (result < 0f)
            {
                result = 0f;
            }
            return result;
        }

        public ScoreSystem()
        {
        }
    }
}
