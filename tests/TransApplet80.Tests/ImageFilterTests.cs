/*
 * Covers the segmentation and dark-frame commands plus the ReductionFilter80, ImageProcessing80
 * and Results_1N classes on small images drawn in code. draw and save are shared with the other
 * test classes: draw paints rectangles on a 24-bit background, and save writes it as a temporary
 * PNG. rows picks the tab-separated result lines out of the text a command prints.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.Results_1N80;
using Xunit;

namespace TransApplet80.Tests
{
    public class ImageFilterTests
    {
        internal static Bitmap draw(int w, int h, Color ground, params object[] colourAndRectangle)
        {
            Bitmap b = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(ground);
                // The arguments must alternate colour and rectangle. Any other order fails on the
                // casts.
                for (int i = 0; i < colourAndRectangle.Length; i += 2)
                    g.FillRectangle(new SolidBrush((Color)colourAndRectangle[i]), (Rectangle)colourAndRectangle[i + 1]);
            }
            return b;
        }

        internal static string save(Bitmap b)
        {
            string f = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            b.Save(f, ImageFormat.Png);
            return f;
        }

        private static string[][] rows(string text)
        {
            return text.Split('\n').Where(l => l.Contains("\t")).Select(l => l.Split('\t')).ToArray();
        }

        [Fact]
        public void ColorsegmentFindsEachColouredRectangle()
        {
            string f = save(draw(300, 200, Color.White, Color.FromArgb(200, 0, 0), new Rectangle(20, 30, 100, 100),
                Color.FromArgb(0, 0, 180), new Rectangle(170, 80, 100, 100)));
            RichTextBox box = new RichTextBox();

            Assert.Equal(0, Peldador.Program.run(new[] { "colorsegment", f }, box));

            // Only segment rows have more than 10 columns. Columns 4–7 are x, y, width and height.
            string[][] r = rows(box.Text).Where(c => c.Length > 10).ToArray();
            Assert.Equal(2, r.Length);
            foreach (int[] expected in new[] { new[] { 20, 30 }, new[] { 170, 80 } })
                Assert.Contains(r, c => System.Math.Abs(int.Parse(c[4]) - expected[0]) <= 6 && System.Math.Abs(int.Parse(c[5]) - expected[1]) <= 6
                    && System.Math.Abs(int.Parse(c[6]) - 100) <= 8 && System.Math.Abs(int.Parse(c[7]) - 100) <= 8);
            Assert.Contains("Count = 2", box.Text);
        }

        [Fact]
        public void HistogramsegmentSplitsAtTheGapAndKeepsAShapeAtTheEdge()
        {
            // The second black rectangle runs to x = 300, the right edge of the image.
            string f = save(draw(300, 200, Color.White, Color.Black, new Rectangle(20, 40, 80, 100),
                Color.Black, new Rectangle(200, 40, 100, 100)));
            RichTextBox box = new RichTextBox();

            Assert.Equal(0, Peldador.Program.run(new[] { "histogramsegment", f }, box));

            string[][] r = rows(box.Text);
            Assert.Equal(2, r.Length);
            int[] x = r.Select(c => int.Parse(c[4])).OrderBy(v => v).ToArray();
            int[] right = r.Select(c => int.Parse(c[4]) + int.Parse(c[6])).OrderBy(v => v).ToArray();
            // The left shape ends somewhere in the gap between x = 100 and x = 200.
            Assert.True(x[0] <= 20 && right[0] >= 100 && right[0] <= 200, box.Text);
            // The shape touching the edge still gets its own segment, ending at x = 297 or later.
            Assert.True(x[1] >= 100 && x[1] <= 200 && right[1] >= 297, box.Text);
        }

        [Fact]
        public void IsatypeCallsADarkFrameDarkAndABrightOneNot()
        {
            RichTextBox dark = new RichTextBox(), bright = new RichTextBox();

            Assert.Equal(0, Peldador.Program.run(new[] { "isatype", save(draw(160, 120, Color.FromArgb(12, 12, 12))) }, dark));
            Assert.Equal(0, Peldador.Program.run(new[] { "isatype", save(draw(160, 120, Color.FromArgb(230, 230, 230),
                Color.Black, new Rectangle(40, 30, 40, 40))) }, bright));

            // A uniform grey of 12 counts as 100 percent black at a distance of 40 from black.
            Assert.Contains("Percent of black (40 from black) = 100: dark", dark.Text);
            Assert.Contains(": not dark", bright.Text);
        }

        [Fact]
        public void ReductionGivesAHundredSquareGridWithPercentProjections()
        {
            ReductionFilter80 rd = new ReductionFilter80();
            // The left half is black, so half of the 100 by 100 grid, 5000 cells, is set.
            rd.setImage(draw(200, 200, Color.White, Color.Black, new Rectangle(0, 0, 100, 200)));

            Assert.True(rd.getReductionFilterStatus());
            Assert.Equal(100, rd.getArrayWidth());
            Assert.Equal(100, rd.getArrayHeight());
            Assert.Equal(5000, rd.getS());
            // Each of the 50 left columns is 100 percent set and the rest are 0. Every row is 50
            // percent set.
            Assert.All(rd.getArrayX().Take(50), v => Assert.Equal(100, v));
            Assert.All(rd.getArrayX().Skip(50), v => Assert.Equal(0, v));
            Assert.All(rd.getArrayY(), v => Assert.Equal(50, v));
            // Black becomes 255 in the grid and white becomes 0: cell 0, top left, is black, and
            // cell 99 ends the first row in white.
            Assert.Equal(255, rd.getArray()[0]);
            Assert.Equal(0, rd.getArray()[99]);
        }

        [Fact]
        public void CleanUpRemovesIsolatedPixelsAndKeepsBlocks()
        {
            Bitmap b = draw(50, 50, Color.White, Color.Black, new Rectangle(10, 10, 10, 10), Color.Black, new Rectangle(35, 35, 1, 1));
            ImageProcessing80 ip = new ImageProcessing80();
            ip.setThresholdFilter(5);
            ip.setCleanUpFilter(2);
            ip.setImage(b);

            Assert.True(ip.imageProcess());

            // The lone 1 by 1 pixel is cleaned to white, while the 10 by 10 block stays black.
            Assert.Equal(255, b.GetPixel(35, 35).R);
            Assert.Equal(0, b.GetPixel(15, 15).R);
            ip.setEdgeFilter(12);
            // An edge filter value of 12 makes imageProcess fail with a message that mentions
            // "edge".
            Assert.False(ip.imageProcess());
            Assert.Contains("edge", ip.getMessage());
        }

        [Fact]
        public void ResultsSortByNumericScoreAndByImageThenScore()
        {
            Results_1N r = new Results_1N();
            // An empty result set returns score "0" and a false status.
            Assert.Equal("0", r.getScore(0));
            Assert.False(r.getStatus());
            string[][] rowsIn = { new[] { "b", "9" }, new[] { "a", "10" }, new[] { "b", "80" }, new[] { "a", "5" } };
            foreach (string[] row in rowsIn)
            {
                r.addImageName(row[0]);
                r.addScore(row[1]);
                r.addX(row[1] + "x");
            }

            Results_1N s = r.sort();
            Results_1N k = r.sortWithKeys();

            // sort orders scores as numbers, descending, and the X values move with their rows.
            Assert.Equal(new[] { "80", "10", "9", "5" }, Enumerable.Range(0, 4).Select(s.getScore));
            Assert.Equal(new[] { "80x", "10x", "9x", "5x" }, Enumerable.Range(0, 4).Select(s.getX));
            // sortWithKeys groups by image name and then sorts scores numerically: a10 comes
            // before a5, and b80 before b9.
            Assert.Equal(new[] { "a10", "a5", "b80", "b9" }, Enumerable.Range(0, 4).Select(i => k.getImageName(i) + k.getScore(i)));
        }
    }
}
