using System;

namespace Peldador.PolyApplet80
{
    // The weight of a trained draw found in a pattern. "ones" is the number of the pattern's non-zero
    // cells, "matched" the draw's cells found there (less the blurring penalty), N the cells of the grid.
    internal class WeightClass
    {
        // the sensitivity (0..100) the draw needs: the share (%) of the pattern's cells it leaves
        // unexplained, at most the sensitivity given
        internal int getSensitivity(int ones, int matched, int sensitivity, int N)
        {
            int need = ones <= 0 || matched <= 0 ? 100 : (int)(100L * Math.Max(0, ones - matched) / ones);
            return Math.Min(need, sensitivity);
        }

        // 0 when the draw needs more sensitivity than given, or when the pattern fills the grid (it
        // then holds every draw and tells nothing); else the matched cells, scaled by the share of the
        // grid the pattern leaves empty and by the share (%) of the pattern the draw explains
        internal long weight(int ones, int matched, int sensitivity, int N)
        {
            if (ones <= 0 || matched <= 0 || ones >= N) return 0;
            int need = (int)(100L * Math.Max(0, ones - matched) / ones);
            if (need > sensitivity) return 0;
            return (long)matched * (N - ones) * (100 - need) / N;
        }
    }
}
