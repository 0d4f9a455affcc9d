/*
 * Checks the segmentation commands, which locate rectangles in drawn images and print
 * tab-separated rows, along with the summed-area and overlap helpers behind them. rows keeps the
 * 8-field lines that are not headers and takes their fields from the fourth on, read as score, x,
 * y, width and height. near accepts a row whose corner is within 12 pixels of the expected one and
 * whose width is within a quarter of the expected size. Each command runs against a RichTextBox
 * that collects its text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldador.TransApplet80.HarrFilter.Feature0;
using Peldador.TransApplet80.ImageLibrary80;
using Xunit;
using static TransApplet80.Tests.ImageFilterTests;

namespace TransApplet80.Tests
{
    public class SegmentTests
    {
        // a grey frame with a white hole (the key) and a black block elsewhere
        private static Bitmap source()
        {
            // The key region (140,80) to (220,160) holds the grey block (150,90) to (210,150) with
            // its white hole.
            return draw(240, 180, Color.White, Color.Black, new Rectangle(20, 20, 50, 40),
                Color.FromArgb(64, 64, 64), new Rectangle(150, 90, 60, 60), Color.White, new Rectangle(165, 105, 30, 30));
        }

        private static Bitmap key()
        {
            // Each call draws a fresh source, so the clone and its source are separate bitmaps.
            return source().Clone(new Rectangle(140, 80, 80, 80), source().PixelFormat);
        }

        private static int[][] rows(string text)
        {
            return text.Split('\n').Where(l => l.Split('\t').Length == 8 && !l.StartsWith("ID"))
                .Select(l => l.Split('\t').Skip(3).Select(int.Parse).ToArray()).ToArray();
        }

        private static string run(params string[] args)
        {
            RichTextBox box = new RichTextBox();
            Assert.Equal(0, Peldador.Program.run(args, box));
            return box.Text;
        }

        private static void near(int[] row, int x, int y, int size)
        {
            Assert.InRange(row[1], x - 12, x + 12);
            Assert.InRange(row[2], y - 12, y + 12);
            // For size 80 the accepted width is 60..100.
            Assert.InRange(row[3], size * 3 / 4, size * 5 / 4);
        }

        // the key is cut with some ground around a shape, so the resize enlarges it up to its border
        [Fact]
        public void HarrsegmentFindsAKeyCutFromItsSourceAndDropsOverlaps()
        {
            // An 81 x 111 rectangle at (40,40) and a circle; the key at (30,30) is 101 x 131, with
            // 10 pixels of white around the rectangle.
            Bitmap source = draw(320, 240, Color.White, Color.Black, new Rectangle(40, 40, 81, 111));
            using (Graphics g = Graphics.FromImage(source)) g.FillEllipse(Brushes.Black, 180, 80, 80, 80);

            int[][] found = rows(run("harrsegment", save(source.Clone(new Rectangle(30, 30, 101, 131), source.PixelFormat)), save(source)));

            // The best-scoring row must sit at the key's place, and no two rows may share more
            // than 80 %.
            near(found.OrderByDescending(r => r[0]).First(), 30, 30, 101);
            for (int i = 0; i < found.Length; i++)
                for (int j = 0; j < i; j++)
                    Assert.True(new Peldador.TransApplet80.HarrSegment.Overlap().getPercentage(found[i][1], found[i][2], found[i][3], found[i][4],
                        found[j][1], found[j][2], found[j][3], found[j][4]) <= 80);
        }

        [Fact]
        public void SamplesegmentRanksTheSamplesPlaceFirst()
        {
            int[][] found = rows(run("samplesegment", save(source()), save(key())));

            near(found.OrderByDescending(r => r[0]).First(), 140, 80, 80);
        }

        [Fact]
        public void SamplesegmentsFindsTheSampleInTheImageThatHoldsIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            source().Save(Path.Combine(dir, "holds.png"));
            draw(240, 180, Color.White, Color.Black, new Rectangle(100, 40, 100, 30)).Save(Path.Combine(dir, "other.png"));

            string text = run("samplesegments", save(key()), dir);

            // The first row naming either image is the top-ranked one.
            string best = text.Split('\n').First(l => l.StartsWith("holds\t") || l.StartsWith("other\t"));
            Assert.StartsWith("holds\tholds.png", best);
            near(best.Split('\t').Skip(3).Select(int.Parse).ToArray(), 140, 80, 80);
        }

        [Fact]
        public void ModelsegmentFindsBothRectangles()
        {
            string f = save(draw(300, 200, Color.White, Color.Black, new Rectangle(20, 30, 100, 100), Color.DarkBlue, new Rectangle(170, 80, 100, 100)));

            int[][] found = rows(run("modelsegment", f));

            // Position within 6 pixels and size within 8 of each 100 x 100 square.
            Assert.Contains(found, r => Math.Abs(r[1] - 20) <= 6 && Math.Abs(r[2] - 30) <= 6 && Math.Abs(r[3] - 100) <= 8);
            Assert.Contains(found, r => Math.Abs(r[1] - 170) <= 6 && Math.Abs(r[2] - 80) <= 6 && Math.Abs(r[3] - 100) <= 8);
        }

        [Fact]
        public void SegmentlibraryWritesTheSegmentsSignaturesAndImages()
        {
            string f = save(draw(300, 200, Color.White, Color.Black, new Rectangle(20, 30, 100, 100), Color.DarkBlue, new Rectangle(170, 80, 100, 100)));
            // The trailing separator lets dir + "lib.txt" form a path by plain concatenation.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);

            Assert.Contains("segment signatures written to " + dir + "lib.txt", run("segmentlibrary", "model", dir + "lib.txt", f));
            run("segmentlibrary", "modelimages", dir, f);

            ImageLibrary lib = new ImageLibrary(new RichTextBox());
            Assert.True(lib.load(dir + "lib.txt"));
            Assert.True(lib.getNumberOfSigutures() >= 2);
            string id = Path.GetFileNameWithoutExtension(f);
            // At least one saved segment image starts with the source's ID and is wider than 90
            // pixels.
            Assert.Contains(Directory.GetFiles(dir, "*.jpg"), j => Path.GetFileName(j).StartsWith(id + "_") && new Bitmap(j).Width > 90);
        }

        [Fact]
        public void SummedAreaCountsTheOnCellsOfAnyRectangle()
        {
            int[] image = new int[6 * 4];
            // Values 49 count as on and 48 as off; the on cells are (0,0), (1,1), (2,1), (3,1),
            // (3,2) and (5,3) on the 6 x 4 grid.
            foreach (int i in new[] { 0, 7, 8, 9, 15, 23 }) image[i] = 49;
            image[1] = 48;
            HaarSumMatrix m = new HaarSumMatrix();
            m.setMatrix(image, 6, 4);

            Assert.Equal(6, m.areaSum(new Rectangle(0, 0, 6, 4)));
            // x 1..3 and y 1..2 hold (1,1), (2,1), (3,1) and (3,2), so the sum is 4.
            Assert.Equal(4, m.areaSum(new Rectangle(1, 1, 3, 2)));
            // A rectangle past the edge is clipped, leaving only (5,3).
            Assert.Equal(1, m.areaSum(new Rectangle(5, 3, 10, 10)));
            // Cell (1,0) holds 48 and counts as off.
            Assert.Equal(0, m.areaSum(new Rectangle(1, 0, 1, 1)));
        }

        [Fact]
        public void OverlapIsTheSharedAreaOverTheLargerBox()
        {
            Peldador.TransApplet80.SmallSegment80.Overlap o = new Peldador.TransApplet80.SmallSegment80.Overlap();

            // The shared area is divided by the larger box: the shifted halves share 10 x 10 = 100
            // of 200 (50), and the inner square covers 100 of 400 (25); string arguments work the
            // same way.
            Assert.Equal(100, o.getPercentage(10, 10, 20, 20, 10, 10, 20, 20));
            Assert.Equal(50, o.getPercentage("0", "0", "20", "10", "10", "0", "20", "10"));
            Assert.Equal(25, o.getPercentage(0, 0, 20, 20, 0, 0, 10, 10));
            Assert.Equal(0, o.getPercentage(0, 0, 10, 10, 20, 20, 10, 10));
        }
    }
}
