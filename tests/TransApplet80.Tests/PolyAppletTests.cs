/*
 * Tests the pattern matcher two ways: through the polyapplet commands on drawn images, and
 * directly on 50 x 50 character patterns in which each cell holds a digit weight. The helpers
 * parse command output into (score, x, y) triples, build applets with a chosen symmetry, build
 * patterns from rectangles, and read the trained draws back from the three lists in the applet's
 * global data. A direct test trains an applet and then matches patterns against it. Settings such
 * as sensitivity, blurring, filters and requirements stay on the applet and affect each later
 * match.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldador.PolyApplet80;
using Xunit;
using static TransApplet80.Tests.ImageFilterTests;
using static TransApplet80.Tests.MatchingTests;

namespace TransApplet80.Tests
{
    public class PolyAppletTests
    {
        // a dark block with a stem, its top-left corner at (x, y); "other" is a wide bar and a square
        private static string shape(int x, int y, bool other = false, int x2 = -1, int y2 = -1)
        {
            // The other shape has a wide bar and a square, with no block-and-stem pair.
            if (other)
                return save(draw(200, 200, Color.White, Color.Black, new Rectangle(20, 140, 160, 20), Color.Black, new Rectangle(100, 20, 60, 60)));
            List<object> r = new List<object>();
            foreach (int[] p in x2 < 0 ? new[] { new[] { x, y } } : new[] { new[] { x, y }, new[] { x2, y2 } })
                r.AddRange(new object[] { Color.Black, new Rectangle(p[0], p[1], 60, 40), Color.Black, new Rectangle(p[0] + 10, p[1] + 60, 20, 50) });
            return save(draw(200, 200, Color.White, r.ToArray()));
        }

        // "name: score S, best draw at x, y, ..." lines as (S, x, y)
        private static int[][] scores(string text)
        {
            // Takes the text after ": score " (8 characters), removes " cells" and "best draw at
            // ", and turns " x " into a comma; for example "12, best draw at 5, 6, ..." becomes
            // "12, 5, 6, ..." and then [12, 5, 6], while "no match" lines become [0, -1, -1].
            return text.Split('\n').Where(l => l.Contains(": score ")).Select(l => l.Contains("no match") ? new[] { 0, -1, -1 }
                : l.Substring(l.IndexOf(": score ") + 8).Replace(" cells", "").Replace(" x ", ", ").Replace("best draw at ", "")
                    .Split(',').Take(3).Select(s => int.Parse(s.Trim())).ToArray()).ToArray();
        }

        private static PolyApplet80 abm(int symmetry = 0)
        {
            PolyApplet80 a = new PolyApplet80(new RichTextBox());
            a.setRepresentation(5);
            if (symmetry > 0)
            {
                // Symmetries 1 and 2 use dimensions 2500 and -1, and 3 and 4 use 50 and 50, each
                // over cells 0..2499; the setup asserts that both calls are accepted.
                Assert.True(a.setSymDimension(0, 2499, symmetry <= 2 ? 2500 : 50, symmetry <= 2 ? -1 : 50));
                Assert.True(a.setSymmetry(symmetry));
            }
            return a;
        }

        // a 50 x 50 pattern: weight w in the cells of the w x h rectangles (x, y, w, h, ...)
        private static char[] cells(int weight, params int[] rectangles)
        {
            // Cell (x, y) is index x + 50 * y, and its weight is stored as a digit character; for
            // example cells(7, 10, 10, 3, 2) sets indices 510..512 and 560..562 to '7'.
            char[] p = Enumerable.Repeat('0', 2500).ToArray();
            for (int r = 0; r < rectangles.Length; r += 4)
                for (int y = rectangles[r + 1]; y < rectangles[r + 1] + rectangles[r + 3]; y++)
                    for (int x = rectangles[r]; x < rectangles[r] + rectangles[r + 2]; x++) p[x + 50 * y] = (char)('0' + weight);
            return p;
        }

        private static long score(Peldador.TransApplet80.Results_1N80.Results_1N r)
        {
            // An empty result counts as score 0, so tests can compare numbers whether or not
            // anything matched.
            return r.getNumberOfMatches() == 0 ? 0 : long.Parse(r.getScore(0));
        }

        // each draw as (cell count, aux[5], cells, weights)
        private static List<int[][]> draws(GlobalData gd)
        {
            List<int[][]> d = new List<int[][]>();
            // All three lists are reset first, because reading them moves their positions.
            gd.bm_order.Reset();
            gd.bm_aux.Reset();
            gd.bm_index.Reset();
            // bm_order gives each draw's cell count and ends at 65000; for each draw bm_aux yields
            // five values and bm_index alternates cell and weight, which is why it advances twice
            // per cell.
            for (; gd.bm_order.CurrentItem() != 65000; gd.bm_order.Advance())
            {
                int n = gd.bm_order.CurrentItem();
                int[] aux = new int[5], c = new int[n], w = new int[n];
                for (int i = 0; i < 5; i++, gd.bm_aux.Advance()) aux[i] = gd.bm_aux.CurrentItem();
                for (int i = 0; i < n; i++, gd.bm_index.Advance())
                {
                    c[i] = gd.bm_index.CurrentItem();
                    gd.bm_index.Advance();
                    w[i] = gd.bm_index.CurrentItem();
                }
                d.Add(new[] { new[] { n }, aux, c, w });
            }
            return d;
        }

        [Fact]
        public void Polyapplet80ScoresTheTrainedImageAndWithTranslationFindsTheShiftedCopy()
        {
            string a = shape(30, 40), shifted = shape(90, 70), b = shape(0, 0, true);

            int[][] plain = scores(run("polyapplet80", a, a, shifted, b));
            int[][] translated = scores(run("polyapplet80", "-s", "3", a, a, shifted, b));

            // Without translation only the trained image scores, and the copy moved by (60, 30)
            // scores 0.
            Assert.True(plain[0][0] > 0 && plain[1][0] == 0 && plain[2][0] == 0, string.Join(";", plain.Select(s => s[0])));
            // Translation leaves the trained image's own result unchanged.
            Assert.Equal(plain[0], translated[0]);
            Assert.Equal(translated[0][0], translated[1][0]);
            // The copy moved 60 and 30 pixels, and its best draw is expected 30 and 15 further on,
            // half the pixel shift.
            Assert.Equal(new[] { translated[0][1] + 30, translated[0][2] + 15 }, translated[1].Skip(1));
            Assert.Equal(0, translated[2][0]);
        }

        [Fact]
        public void PolyappletroiGivesARegionForEachCopy()
        {
            string text = run("polyappletroi", "-s", "3", shape(30, 40), shape(10, 10, false, 130, 80));

            // Rows with 8 tab fields are regions; from the fourth field on they hold score, x, y,
            // width and height.
            int[][] r = text.Split('\n').Where(l => l.Split('\t').Length == 8).Select(l => l.Split('\t').Skip(3).Select(int.Parse).ToArray()).ToArray();
            Assert.Equal(2, r.Length);
            Assert.Equal(r[0][0], r[1][0]);
            // The copies at (10,10) and (130,80) give regions at (5,5) and (65,40), half the pixel
            // positions; the 60 x 110 copy likewise gives 30 x 55.
            Assert.Equal(new[] { new[] { 5, 5 }, new[] { 65, 40 } }, r.Select(x => new[] { x[1], x[2] }).OrderBy(x => x[0]));
            Assert.All(r, x => Assert.Equal(new[] { 30, 55 }, x.Skip(3)));
        }

        [Fact]
        public void Polyapplet70MatchesThroughTheOlderShell()
        {
            string a = shape(30, 40), shifted = shape(90, 70), b = shape(0, 0, true);

            int[][] translated = scores(run("polyapplet70", "-s", "3", a, a, shifted, b));
            Assert.True(translated[0][0] > 0 && translated[1][0] == translated[0][0] && translated[2][0] == 0);
            // Without translation the older command also scores the shifted copy 0.
            Assert.Equal(0, scores(run("polyapplet70", a, shifted))[0][0]);
        }

        [Fact]
        public void TranslationRecordsEveryPlaceOfThePatternAndScaling1DRecordsXLengths()
        {
            PolyApplet80 a = abm(3);
            Assert.True(a.train(cells(7, 10, 10, 3, 2)));
            List<int[][]> d = draws(a.GetGD());
            // A 3 x 2 pattern fits at x = 0..47 and y = 0..48, which gives 48 * 49 = 2352
            // placements, each recorded once.
            Assert.Equal(48 * 49, d.Count);
            Assert.All(d, x => Assert.Equal(new[] { 6, 3, 2, 0 }, new[] { x[0][0], x[1][2], x[1][3], x[1][4] }));
            // Each draw lists its six cells row by row from its corner (aux[0], aux[1]), all with
            // the trained weight 7.
            Assert.All(d, x => Assert.Equal(Enumerable.Range(0, 6).Select(i => x[1][0] + i % 3 + 50 * (x[1][1] + i / 3)), x[2]));
            Assert.All(d, x => Assert.All(x[3], w => Assert.Equal(7, w)));
            // x is below 100, so x + 100 * y is a unique key for each placement.
            Assert.Equal(48 * 49, d.Select(x => x[1][0] + 100 * x[1][1]).Distinct().Count());

            a = abm(2);
            // x = 100 wraps to index 100, so this is a 30-cell row starting at cell (0, 2).
            Assert.True(a.train(cells(9, 100, 0, 30, 1)));
            d = draws(a.GetGD());
            Assert.True(d.Count > 2470, "" + d.Count);
            // aux[1] holds the draw's length along x, the span of its cells plus one; the other
            // aux values are 0.
            Assert.All(d, x => Assert.Equal(new[] { 0, x[2].Max() - x[2].Min() + 1, 0, 0 }, x[1].Skip(1)));
            // Some draws hold more than 30 cells, so the row is also scaled up.
            Assert.Contains(d, x => x[0][0] > 30);
            Assert.Equal(-1, a.getSymmetryYDimension());
        }

        [Fact]
        public void Scaling2DPlacesTheScaledDownCopiesAtTheTranslationStepAndShrinksByTheScaleDownFactor()
        {
            PolyApplet80 a = abm(4);
            Assert.True(a.train(cells(9, 5, 5, 20, 20)));
            List<int[][]> smaller = draws(a.GetGD()).Where(x => x[1][2] < 20).ToList();
            Assert.NotEmpty(smaller);
            // Draws narrower than the 20 x 20 trained square sit only at multiples of 5, and one
            // of them sits at the trained x = 5.
            Assert.All(smaller, x => Assert.True(x[1][0] % 5 == 0 && x[1][1] % 5 == 0, x[1][0] + "," + x[1][1]));
            Assert.Contains(smaller, x => x[1][0] == 5);

            a = abm(4);
            a.setScalingType(7);
            Assert.True(a.train(cells(9, 5, 5, 35, 35)));
            // With scaling type 7 the narrowest draw of the 35 x 35 square is 7 cells wide.
            Assert.Equal(7, draws(a.GetGD()).Min(x => x[1][2]));
        }

        [Fact]
        public void WeightFallsWithTheUnexplainedShareAndIsNoneForAFullGridOrBeyondTheSensitivity()
        {
            PolyApplet80 a = abm();
            Assert.True(a.train(cells(9, 10, 10, 10, 10)));
            // Adds a second 10 x 10 block at (30,30), so half the cells are not covered by the
            // trained block.
            char[] half = cells(9, 10, 10, 10, 10, 30, 30, 10, 10);

            long self = score(a.match11(cells(9, 10, 10, 10, 10))), withHalf = score(a.match11(half));
            // The half-explained pattern must score below half of the exact score, with a margin
            // of 100.
            Assert.True(self > 0 && withHalf > 0 && withHalf < self / 2 + 100, self + " " + withHalf);
            // A fully weighted grid scores 0.
            Assert.Equal(0, score(a.match11(cells(9, 0, 0, 50, 50))));
            // Sensitivity 49 now rejects the half-explained pattern, yet the exact pattern keeps
            // its score.
            a.setSensitivity(49);
            Assert.Equal(0, score(a.match11(half)));
            Assert.Equal(self, score(a.match11(cells(9, 10, 10, 10, 10))));
        }

        [Fact]
        public void BlurringForgivesAFewMissingCellsButTheSecondLevelNeedsTheCellsToo()
        {
            PolyApplet80 a = abm();
            a.setBlurring2(50);
            Assert.True(a.train(cells(9, 10, 10, 10, 2)));

            // The trained bar is 10 x 2; one extra cell, or the second row one cell short, still
            // scores.
            Assert.True(score(a.match11(cells(9, 10, 10, 10, 2, 11, 12, 1, 1))) > 0);
            Assert.True(score(a.match11(cells(9, 10, 10, 10, 1, 10, 11, 9, 1))) > 0);
            Assert.Equal(0, score(a.match11(cells(9, 30, 30, 9, 2))));
            // The first row alone with the rest of the second row far away scores 0, so blurring
            // does not replace missing second-row cells.
            Assert.Equal(0, score(a.match11(cells(9, 10, 10, 10, 1, 30, 11, 9, 1))));
        }

        [Fact]
        public void SymmetryZeroEndsTheSymmetryAndTheRequirementsAndFiltersGateTheRow()
        {
            PolyApplet80 a = abm(1);
            Assert.True(a.setSymmetry(0));
            Assert.True(a.train(cells(9, 10, 10, 4, 4)));
            // Symmetry 0 after symmetry 1 leaves only the single trained draw.
            Assert.Single(draws(a.GetGD()));

            char[] self = cells(9, 10, 10, 4, 4), faint = cells(1, 10, 10, 4, 4);
            long s = score(a.match11(self));
            // A weight 1 copy scores the same as weight 9 in the plain match.
            Assert.True(s > 0 && score(a.match11(faint)) == s);
            Assert.Equal(s, score(a.match11_US(self)));
            Assert.Equal(s, score(a.match11_NF(self)));
            Assert.Equal(s, score(a.match11_Bio(self)));
            // Of the three filtered matches, the US one rejects the faint copy, and after
            // setUseNNUSFilter the plain match rejects it as well.
            Assert.Equal(0, score(a.match11_US(faint)));
            a.setUseNNUSFilter(true);
            Assert.Equal(0, score(a.match11(faint)));

            Assert.True(a.minRequirement((int)s + 1));
            Assert.Equal(0, score(a.match11(self)));
            // The minimum requirement is reset to 0 first, because it stays set and would
            // otherwise decide the next match.
            Assert.True(a.minRequirement(0) && a.maxRequirement((int)s - 1));
            Assert.Equal(0, score(a.match11(self)));
            // A negative maximum is refused.
            Assert.False(a.maxRequirement(-1));
        }

        [Fact]
        public void AnUntrainedOrWrongSizedPatternGivesNull()
        {
            PolyApplet80 a = abm();
            // An untrained applet gives null, and training refuses a pattern that is not 2500
            // cells long or has no weighted cell.
            Assert.Null(a.match11(cells(9, 1, 1, 2, 2)));
            Assert.False(a.train(new char[100]));
            Assert.False(a.train(cells(0)));
            Assert.True(a.train(cells(9, 1, 1, 2, 2)));
            Assert.Null(a.match11(new char[100]));
        }
    }
}
