using Peldador.TransApplet80.BioFilter80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.NNSignatureGenerator80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.UnsupervisedFilter80;

namespace Peldador.PolyApplet80
{
    // The ABM's matcher above 047's engine. match11 gives one row (score, and x, y, w, h, R of the
    // best draw) when the score is within the requirements (at least 1 unless minRequirement says
    // otherwise), none when not. The _US, _Bio and _NF forms (and match11 after setUseNNUSFilter(true))
    // also ask a filter to compare the best draw with the pattern's values at its cells: the
    // unsupervised filter, a neural filter over the bio filter, or the neural filter, each as set or
    // handed in.
    public class PolyAppletMatching80
    {
        private Helper80 h80;
        private GlobalData gd;
        private PolyAppletMatchingEngine80 engine;
        /// <summary>
        /// With these defaults a score of 0 is rejected and there is no upper limit.
        /// </summary>
        private long minScore = 1, maxScore = long.MaxValue;
        private bool useNNUSFilter;
        private NNSignatureGenerator80 sig;
        private UnsupervisedFilter nnus;
        private NeuralFilter bioNeural, nf;

        public PolyAppletMatching80(Helper80 h80a, GlobalData gd1)
        {
            h80 = h80a;
            gd = gd1;
            engine = new PolyAppletMatchingEngine80(h80a, gd1);
            sig = new NNSignatureGenerator80(h80.getRichTextBox());
            // as 047's SignatureWeight sets its unsupervised filter
            nnus = new UnsupervisedFilter(h80.getRichTextBox());
            // The unsupervised filter starts with threshold 0 and fault scale 50.
            nnus.setThreshold(0);
            nnus.setUnsupervisedFilterFaultScale(50);
            // Each neural filter wraps its own new bio filter, so changing one does not change the
            // other.
            bioNeural = new NeuralFilter(new BioFilter(h80.getRichTextBox()), h80.getRichTextBox());
            nf = new NeuralFilter(new BioFilter(h80.getRichTextBox()), h80.getRichTextBox());
        }

        public bool maxRequirement(int x)
        {
            // A negative limit is refused and the previous one kept. Nothing checks min against
            // max, so a minimum above the maximum lets no score through.
            if (x < 0)
            {
                h80.appendText("The maximum score must be at least 0!\n");
                return false;
            }
            maxScore = x;
            return true;
        }

        public bool minRequirement(int x)
        {
            if (x < 0)
            {
                h80.appendText("The minimum score must be at least 0!\n");
                return false;
            }
            minScore = x;
            return true;
        }

        public void setUseNNUSFilter(bool b) { useNNUSFilter = b; }
        public bool getUseNNUSFilter() { return useNNUSFilter; }
        public void setNNUSFilterFaultScale(int x) { nnus.setUnsupervisedFilterFaultScale(x); }
        /// <summary>
        /// This reads the unsupervised filter's fault scale, the one that setNNUSFilterFaultScale
        /// sets.
        /// </summary>
        public int getBioFilterFaultScale() { return nnus.getUnsupervisedFilterFaultScale(); }
        public void setNNUSFilterThreshold(int x) { nnus.setThreshold(x); }
        public int getNNUSFilterThreshold() { return nnus.getThreshold(); }
        public void setNNUSFilterSensitivity(int x) { nnus.setSensitivity(x); }
        public int getNNUSFilterSensitivity() { return nnus.getSensitivity(); }
        public void setNNUSFilterBlurring(int x) { nnus.setBlurring(x); }
        public int getNNUSFilterBlurring() { return nnus.getBlurring(); }
        public void setNNUSFilterUseRelativeScore(int x) { nnus.setUseRelativeScore(x); }
        public int getNNUSFilterUseRelativeScore() { return nnus.getUseRelativeScore(); }
        public void setNNUSFilterShowFile(int x) { nnus.setUnsupervisedFilterShowFile(x); }
        public int getNNUSFilterShowFile() { return nnus.getUnsupervisedFilterShowFile(); }
        public void setNNUSFilterShowScore(int x) { nnus.setUnsupervisedFilterShowScore(x); }
        public int getNNUSFilterShowScore() { return nnus.getUnsupervisedFilterShowScore(); }
        public void setNNUSFilterLowCut(int x) { nnus.nfLayer.me.setLowCut(x); }
        public int getNNUSFilterLowCut() { return nnus.nfLayer.me.getLowCut(); }
        public void setNNUSFilterHighCut(int x) { nnus.nfLayer.me.setHighCut(x); }
        public int getNNUSFilterHighCut() { return nnus.nfLayer.me.getLHighCut(); }

        public bool setSignatureFilter2(NNSignatureGenerator80 s)
        {
            // A null argument keeps the current filter; given reports it and returns false.
            if (s != null) sig = s;
            return given(s);
        }

        public bool setUnsupervisedFilter2(UnsupervisedFilter f)
        {
            if (f != null) nnus = f;
            return given(f);
        }

        public bool setBioFilter2(BioFilter f)
        {
            // The bio filter given is wrapped in a fresh neural filter, replacing the earlier
            // wrapper.
            if (f != null) bioNeural = new NeuralFilter(f, h80.getRichTextBox());
            return given(f);
        }

        public bool setNeuralFilter2(NeuralFilter f)
        {
            if (f != null) nf = f;
            return given(f);
        }

        /// <summary>
        /// The int form goes through toChars, which clamps each value to 0..9.
        /// </summary>
        public Results_1N match11(int[] matchArray) { return match11(polyAppletTrain80.toChars(matchArray)); }
        public Results_1N match11(char[] matchArray) { return match11(matchArray, new Results_1N()); }
        public Results_1N match11_US(char[] matchArray) { return match(matchArray, new Results_1N(), 1); }
        public Results_1N match11_Bio(char[] matchArray) { return match(matchArray, new Results_1N(), 2); }
        public Results_1N match11_NF(char[] matchArray) { return match(matchArray, new Results_1N(), 3); }

        internal Results_1N match11(char[] matchArray, Results_1N r)
        {
            // Filter codes: 0 none, 1 unsupervised, 2 neural over bio, 3 neural. Callers passing
            // their own r can gather several rows in one result.
            return match(matchArray, r, useNNUSFilter ? 1 : 0);
        }

        public Results_1N getROI(char[] matchArray, string matchingDir, string matchingFileName, string matchingID)
        {
            int ones = count(matchArray);
            return ones < 0 ? null : engine.getROI(ones, matchArray, matchingDir, matchingFileName, matchingID);
        }

        public Results_1N getROI(char[] matchArray, string matchingDir, string matchingFileName, string matchingID, int fCode)
        {
            int ones = count(matchArray);
            return ones < 0 ? null : engine.getROI(ones, matchArray, matchingDir, matchingFileName, matchingID, fCode);
        }

        private Results_1N match(char[] p, Results_1N r, int filter)
        {
            int ones = count(p);
            if (ones < 0) return null;
            // The engine writes the best draw's place into gd, and the row and passes read it from
            // there. So passes must come after this call.
            long score = engine.match11(ones, p);
            // The range is inclusive at both ends. The filter runs only for a score inside it.
            if (score < minScore || score > maxScore || (filter > 0 && !passes(p, filter))) return r;
            r.addScore("" + score);
            r.addX("" + gd.xSegStart);
            r.addY("" + gd.ySegStart);
            r.addW("" + gd.xSegLength);
            r.addH("" + gd.ySegLength);
            r.addR("" + gd.segAngle);
            return r;
        }

        // the pattern's non-zero cells, -1 for a pattern shorter than the grid
        private int count(char[] p)
        {
            if (p == null || p.Length < gd.N)
            {
                h80.appendText("The pattern needs " + gd.N + " cells!\n");
                return -1;
            }
            int ones = 0;
            // Only the first gd.N cells are read, so longer arrays are accepted. Any char at or
            // above '1' counts.
            for (int i = 0; i < gd.N; i++) if (p[i] >= '1') ones++;
            return ones;
        }

        // The best draw of the last match (of the draws at its place, the one with the most cells on in
        // the pattern) against the pattern's values at its cells, through the filter. Both go in the image
        // signature's layout, which the neural filters' template asks for: the number of cells, then the
        // sums of the values in each of 10 x 10 blocks of the grid.
        private bool passes(char[] p, int filter)
        {
            int[] a = null, b = null;
            int n = 0, best = -1;
            // The three lists are read in step from their starts. Each draw takes one bm_order
            // entry, five bm_aux entries and two bm_index entries per cell.
            gd.bm_order.Reset();
            gd.bm_aux.Reset();
            gd.bm_index.Reset();
            for (; gd.bm_order.CurrentItem() != IntList.End; gd.bm_order.Advance())
            {
                int cells = gd.bm_order.CurrentItem();
                bool here = true;
                foreach (int v in new[] { gd.xSegStart, gd.ySegStart, gd.xSegLength, gd.ySegLength, gd.segAngle })
                {
                    // Advance runs on all five values even after a mismatch, because only the
                    // comparison is skipped by &&. This keeps bm_aux aligned with the next draw.
                    here = here && gd.bm_aux.CurrentItem() == v;
                    gd.bm_aux.Advance();
                }
                if (!here)
                {
                    // A draw at another place still has its cell and weight pairs skipped, so
                    // bm_index lines up with the next draw.
                    gd.bm_index.AdvanceN(2 * cells);
                    continue;
                }
                int[] da = new int[100], db = new int[100];
                int hits = 0;
                for (int k = 0; k < cells; k++)
                {
                    int cell = gd.bm_index.CurrentItem();
                    gd.bm_index.Advance();
                    // Column and row are each scaled to 0..9 and capped at 9. For example, on a
                    // 100 x 100 grid cell 2345 is x 45, y 23, giving column 4, row 2 and block 24.
                    int block = System.Math.Min(9, cell % gd.neuralW * 10 / gd.neuralW) + 10 * System.Math.Min(9, cell / gd.neuralW * 10 / gd.neuralH);
                    // da sums the trained weights of every cell of the draw. db only gets the
                    // pattern's digits at cells where the pattern has 1 to 9.
                    da[block] += gd.bm_index.CurrentItem();
                    gd.bm_index.Advance();
                    if (p[cell] < '1' || p[cell] > '9') continue;
                    db[block] += p[cell] - '0';
                    hits++;
                }
                // With best starting at -1, even a draw with no hits can be chosen. Strict
                // comparison keeps the first draw among ties.
                if (hits > best)
                {
                    a = da;
                    b = db;
                    n = cells;
                    best = hits;
                }
            }
            if (a == null) return false;
            // The trained side is sized by the draw's cells and the pattern side by its hits.
            ImageSignature80 sa = sig.getSignature(a, 100, n), sb = sig.getSignature(b, 100, best);
            Results_1N r = filter == 1 ? nnus.findMatch11(sa, sb) : (filter == 2 ? bioNeural : nf).findMatch11(sa, sb);
            // It passes only with at least one row whose first score is above 0.
            return r != null && r.getNumberOfMatches() > 0 && long.Parse(r.getScore(0)) > 0;
        }

        private bool given(object filter)
        {
            if (filter == null) h80.appendText("No filter given!\n");
            return filter != null;
        }
    }
}
