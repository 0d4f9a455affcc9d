using Peldador.TransApplet80.Helper80;

namespace Peldador.PolyApplet80
{
    // Trains the ABM: the pattern ('0'..'9' a cell over gd.N cells; int[] holds 0..9) and the
    // variations its symmetry asks for (005's variation engine) become draws in GlobalData's tables.
    // train starts the tables afresh, retrain adds to them.
    public class polyAppletTrain80
    {
        private Helper80 h80;
        private GlobalData gd;
        private bool trained;

        public polyAppletTrain80(Helper80 h80a, GlobalData gd1)
        {
            h80 = h80a;
            gd = gd1;
        }

        public bool train(int[] trainArray)
        {
            return train(toChars(trainArray));
        }

        public bool retrain(int[] reTrainArray)
        {
            return retrain(toChars(reTrainArray));
        }

        public bool train(char[] trainArray)
        {
            // Fresh lists and a cleared flag come first, so a failed train leaves empty tables and
            // isTrained false.
            gd.bm_order = new IntList();
            gd.bm_aux = new IntList();
            gd.bm_index = new IntList();
            trained = false;
            return retrain(trainArray);
        }

        public bool retrain(char[] reTrainArray)
        {
            if (reTrainArray == null || reTrainArray.Length < gd.N)
            {
                h80.appendText("The training pattern needs " + gd.N + " cells!\n");
                return false;
            }
            // the variation engine works on (and overwrites) its own copy, as long as its work arrays
            char[] p = new char[System.Math.Max(gd.N, IntList.End)];
            int sum = 0;
            for (int i = 0; i < p.Length; i++)
            {
                // Anything outside '1' to '9' becomes '0', so sum counts exactly the non-zero
                // cells.
                p[i] = i < gd.N && reTrainArray[i] >= '1' && reTrainArray[i] <= '9' ? reTrainArray[i] : '0';
                if (p[i] >= '1') sum++;
            }
            if (sum == 0)
            {
                h80.appendText("The training pattern is empty!\n");
                return false;
            }
            PolyAppletVariationEngine80 v = new PolyAppletVariationEngine80(h80, gd);
            bool b;
            // Index 0 and any index not listed fall through to a single plain record of the
            // pattern.
            switch (gd.SetOfSymmetryIndex)
            {
                case 1: b = v.translation1D(sum, p); break;
                case 2: b = v.scaling1D(sum, p); break;
                case 3: b = v.Translation2D(sum, p); break;
                case 4: b = v.scaling2D(sum, p); break;
                case 5: b = v.zRotate2D(sum, p); break;
                case 6: b = v.scalingZRotation2D(sum, p); break;
                default: b = record(sum, p); break;
            }
            // A failed retrain leaves the trained flag as it was, including true from an earlier
            // success.
            if (!b)
            {
                h80.appendText("Training failed!\n");
                return false;
            }
            trained = true;
            int draws = 0;
            // Counting moves bm_order's cursor to the end. Readers reset it before use.
            for (gd.bm_order.Reset(); gd.bm_order.CurrentItem() != IntList.End; gd.bm_order.Advance()) draws++;
            h80.appendText("ABM trained: " + draws + " draws\n");
            return true;
        }

        public bool isTrained()
        {
            return trained;
        }

        // no symmetry: the pattern itself, with its bounding box on the grid
        private bool record(int sum, char[] p)
        {
            // The starting bounds lie beyond any real cell, and sum > 0 means at least one cell
            // replaces them. For example, cells 205 and 310 on a 100-wide grid give x0 5, y0 2,
            // width 6 and height 2.
            int x0 = gd.neuralW, y0 = gd.N, x1 = -1, y1 = -1;
            for (int i = 0; i < gd.N; i++)
            {
                if (p[i] < '1') continue;
                x0 = System.Math.Min(x0, i % gd.neuralW);
                x1 = System.Math.Max(x1, i % gd.neuralW);
                y0 = System.Math.Min(y0, i / gd.neuralW);
                y1 = System.Math.Max(y1, i / gd.neuralW);
            }
            gd.bm_order.InsertAfter(sum);
            gd.bm_aux.InsertAfter(x0);
            gd.bm_aux.InsertAfter(y0);
            gd.bm_aux.InsertAfter(x1 - x0 + 1);
            gd.bm_aux.InsertAfter(y1 - y0 + 1);
            gd.bm_aux.InsertAfter(0);
            // Pairs are written in cell order with the same test as sum, so the draw has exactly
            // sum pairs.
            for (int i = 0; i < gd.N; i++)
            {
                if (p[i] < '1') continue;
                gd.bm_index.InsertAfter(i);
                gd.bm_index.InsertAfter(p[i] - '0');
            }
            return true;
        }

        internal static char[] toChars(int[] a)
        {
            if (a == null) return null;
            char[] c = new char[a.Length];
            // Each value is clamped before being turned into a digit: -3 gives '0', 12 gives '9',
            // 7 gives '7'. A null array stays null and is refused by retrain.
            for (int i = 0; i < a.Length; i++) c[i] = (char)('0' + System.Math.Max(0, System.Math.Min(9, a[i])));
            return c;
        }
    }
}
