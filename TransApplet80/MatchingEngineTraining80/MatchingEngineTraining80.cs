using System;
using System.Collections.Generic;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.MatchingEngineTraining80
{
    // The neural filter's training: abmtga holds how far the attributes of two matching signatures may
    // differ (absolute), abmtga1 how far relatively (|a - b| * 200 / (a + b)), each as curves over the
    // signature sum. Until it is trained from matching pairs it holds flat default curves.
    public class MatchingEngineTraining80
    {
        internal const int N_QUANTIZATION = 11;
        internal const int DEFAULT_SUM = 1500, DEFAULT_ATTRIBUTE = 50, DEFAULT_RELATIVE = 200;
        private DataStructureNF abmtga, abmtga1;

        public MatchingEngineTraining80(int nAttributes, MessageWindow msg)
        {
            abmtga = new DataStructureNF(nAttributes, N_QUANTIZATION, msg);
            abmtga1 = new DataStructureNF(nAttributes, N_QUANTIZATION, msg);
            for (int k = 0; k < nAttributes; k++)
            {
                fill(abmtga.getGap(k).getMax().getDataY(), k == 0 ? DEFAULT_SUM : DEFAULT_ATTRIBUTE);
                fill(abmtga1.getGap(k).getMax().getDataY(), DEFAULT_RELATIVE);
            }
        }

        public bool isTrained() { return abmtga != null && abmtga1 != null; }
        public int check() { return isTrained() ? 0 : -1; }
        public DataStructureNF getAbmtga() { return abmtga; }
        public DataStructureNF getAbmtga1() { return abmtga1; }

        // each pair is two signatures of one object; a curve point is the largest difference seen
        // near that sum (plus one), and a point that saw no pair takes the attribute's largest
        internal void train(List<ImageSignature80.ImageSignature80[]> pairs)
        {
            for (int k = 0; k < abmtga.getN(); k++)
            {
                train(abmtga, k, pairs, false);
                train(abmtga1, k, pairs, true);
            }
        }

        private static void train(DataStructureNF t, int k, List<ImageSignature80.ImageSignature80[]> pairs, bool relative)
        {
            int[] x = t.getGap(k).getMax().getDataX();
            int[] max = new int[x.Length], min = new int[x.Length];
            fill(max, -1);
            fill(min, int.MaxValue);
            int all = 0, xMin = int.MaxValue, xMax = 0;
            foreach (ImageSignature80.ImageSignature80[] p in pairs)
            {
                int a = p[0].getSignatureAttributes(k), b = p[1].getSignatureAttributes(k);
                int sum = (p[0].getSignatureAttributes(0) + p[1].getSignatureAttributes(0)) / 2;
                int d = Math.Abs(a - b);
                if (relative) d = a + b == 0 ? 0 : d * 200 / (a + b);
                int j = nearest(x, sum);
                max[j] = Math.Max(max[j], d);
                min[j] = Math.Min(min[j], d);
                all = Math.Max(all, d);
                xMin = Math.Min(xMin, sum);
                xMax = Math.Max(xMax, sum);
            }
            for (int j = 0; j < x.Length; j++)
            {
                max[j] = (max[j] < 0 ? all : max[j]) + 1;
                min[j] = min[j] == int.MaxValue ? 0 : min[j];
            }
            t.getGap(k).getMax().setDataY(max);
            t.getGap(k).getMin().setDataY(min);
            t.setXMin(k, xMin);
            t.setXMax(k, xMax);
            t.setSize(pairs.Count);
        }

        private static int nearest(int[] x, int v)
        {
            int best = 0;
            for (int j = 1; j < x.Length; j++)
                if (Math.Abs(x[j] - v) < Math.Abs(x[best] - v)) best = j;
            return best;
        }

        private static void fill(int[] a, int v)
        {
            for (int i = 0; i < a.Length; i++) a[i] = v;
        }
    }
}
