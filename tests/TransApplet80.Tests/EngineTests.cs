/*
 * Checks the unsupervised (us*) and sorted matching engines, both through Peldador.Program.run
 * commands and by calling the engine classes directly. It also covers BinarySearchtable and the
 * smooth command on a hand-written training file. library writes a signature file and loads it
 * into an ImageLibrary. scene, save, folder, script and run come from ImageFilterTests and
 * MatchingTests.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.MatchingEngineSorted80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.SortinEngine80;
using Xunit;
using static TransApplet80.Tests.ImageFilterTests;
using static TransApplet80.Tests.MatchingTests;

namespace TransApplet80.Tests
{
    public class EngineTests
    {
        private static string[][] rows(string text)
        {
            // Only lines containing a tab are result rows. They come back split into columns.
            return text.Split('\n').Where(l => l.Contains("\t")).Select(l => l.Split('\t')).ToArray();
        }

        // a signature library of records r0, r1, … with the given attributes
        private static ImageLibrary library(params int[][] records)
        {
            string file = Path.GetTempFileName();
            // The first line is the record count. Each record has ID r<i>, path "/", name
            // r<i>.png, four zero fields, ten placeholder keys, the attribute count, and then the
            // attributes.
            File.WriteAllLines(file, new[] { "" + records.Length }.Concat(records.Select((a, i) => "r" + i + "\t/\tr" + i
                + ".png\t0\t0\t0\t0\tk0\tk1\tk2\tk3\tk4\tk5\tk6\tk7\tk8\tk9\t" + a.Length + "\t" + string.Join("\t", a))));
            ImageLibrary lib = new ImageLibrary(new RichTextBox());
            // The helper asserts the load succeeds, so a malformed file fails here rather than
            // later in the test.
            Assert.True(lib.load(file));
            return lib;
        }

        [Fact]
        public void Us11PassesTheImageAndAShiftedCopyAndNotAnotherImage()
        {
            // Identical images score 100. The copy shifted by 2 pixels still matches, and the
            // other image gives no match.
            Assert.Contains("Score = 100: match", run("us11", save(scene(0)), save(scene(0))));
            Assert.EndsWith(": match\n", run("us11", save(scene(0)), save(scene(2))));
            Assert.Equal("No match\n", run("us11", save(scene(0)), save(scene(0, true))));
        }

        [Fact]
        public void Us1nRanksTheImageThenItsCopy()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt");
            run("signatures", dir, lib);

            string[][] r = rows(run("us1n", Path.Combine(dir, "a.png"), lib));

            // Column 0 holds IDs and column 3 holds scores: a first at 100, then a2. b is not
            // returned.
            Assert.Equal(new[] { "a", "a2" }, r.Select(x => x[0]));
            Assert.Equal("100", r[0][3]);
        }

        [Fact]
        public void UsnmWritesTheTextAndHtmlReports()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt"), output = Path.Combine(dir, "out.txt");
            run("signatures", dir, lib);

            // With 3 signatures against themselves the total is 5 matches.
            Assert.EndsWith("Total Number of Matches = 5\n", run("usnm", lib, lib, output));

            // The text report starts with the key path, the matched path and the score.
            Assert.Equal(new[] { Path.Combine(dir, "a.png"), Path.Combine(dir, "a.png"), "100" }, File.ReadLines(output).Take(3));
            // out.html and out.htm are written beside out.txt, taking the output name without its
            // extension.
            Assert.Contains("<img  src=\"" + Path.Combine(dir, "a2.png") + "\"  >", File.ReadAllText(Path.Combine(dir, "out.html")));
            Assert.StartsWith("<html>\n<body>\n<P><A HREF= \"" + Path.Combine(dir, "a.png"), File.ReadAllText(Path.Combine(dir, "out.htm")));
        }

        [Fact]
        public void TheFaultScaleBlurringAndSensitivityDecideAnUnsupervisedMatch()
        {
            var s = script();
            var a = s.signatureFilter.getSignature(scene(0));
            var a2 = s.signatureFilter.getSignature(scene(2));
            var f = s.unsupervisedFilter;
            // From settings where a2 matches a (fault scale 50, blurring 10, sensitivity 200),
            // lowering any one of them loses the match.
            f.setUnsupervisedFilterFaultScale(50);
            f.setBlurring(10);
            f.setSensitivity(200);
            Assert.Equal(1, f.findMatch11(a, a2).getNumberOfMatches());

            f.setUnsupervisedFilterFaultScale(20);
            Assert.Equal(0, f.findMatch11(a, a2).getNumberOfMatches());
            f.setUnsupervisedFilterFaultScale(50);
            f.setBlurring(7);
            Assert.Equal(0, f.findMatch11(a, a2).getNumberOfMatches());
            f.setBlurring(10);
            f.setSensitivity(150);
            Assert.Equal(0, f.findMatch11(a, a2).getNumberOfMatches());
            // A missing second signature gives no match.
            Assert.Equal(0, f.findMatch11(a, null).getNumberOfMatches());
        }

        [Fact]
        public void AnUnsupervisedScoreGivesElevenPointsAnAttributeAndZeroBelowTheThreshold()
        {
            var s = script();
            var a = s.signatureFilter.getSignature(scene(0));
            var f = s.unsupervisedFilter;

            // By default the score is an absolute number, 1111 for an image against itself. The
            // relative score gives 100.
            Assert.Equal("1111", f.findMatch11(a, a).getScore(0));
            f.setUseRelativeScore(1);
            Assert.Equal("100", f.findMatch11(a, a).getScore(0));
            // A threshold of 101 is above the top relative score of 100, so the score is reported
            // as "0".
            f.setThreshold(101);
            Assert.Equal("0", f.findMatch11(a, a).getScore(0));
        }

        [Fact]
        public void Sorted11PassesTheImageAndAShiftedCopyAndNotAnotherImage()
        {
            // The sorted engine scores an identical image 75, not 100.
            Assert.Contains("Score = 75: match", run("sorted11", save(scene(0)), save(scene(0))));
            Assert.EndsWith(": match\n", run("sorted11", save(scene(0)), save(scene(2))));
            Assert.EndsWith("No match\n", run("sorted11", save(scene(0)), save(scene(0, true))));
        }

        [Fact]
        public void Sorted1nSortsTheLibraryAndRanksTheImageThenItsCopy()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt");
            run("signatures", dir, lib);

            string text = run("sorted1n", Path.Combine(dir, "a2.png"), lib);

            // The command sorts the library on attribute 0 first. It then ranks the query a2 ahead
            // of a.
            Assert.Contains("3 signatures sorted on attribute 0.", text);
            Assert.Equal(new[] { "a2", "a" }, rows(text).Select(x => x[0]));
        }

        [Fact]
        public void SortednmWritesTheReportsBesideAnOutputWithoutExtension()
        {
            // The folder name "x.y" has a dot while the output "out" has no extension. The reports
            // must become out.htm and out.html beside it, and the dot in the folder name must not
            // count as an extension.
            string dir = Path.Combine(folder(), "x.y"), lib = Path.Combine(dir, "lib.txt"), output = Path.Combine(dir, "out");
            Directory.CreateDirectory(dir);
            // The images sit in the parent of x.y, so the signatures are taken from there.
            run("signatures", Path.GetDirectoryName(dir), lib);

            Assert.EndsWith("Total Number of Matches = 5\n", run("sortednm", lib, lib, output));

            Assert.Equal("Total Number of Matches = 5", File.ReadLines(output).Last());
            Assert.True(File.Exists(output + ".htm") && File.Exists(output + ".html"));
        }

        [Fact]
        public void SorteddiagnosisNamesTheFirstAttributeOutOfBounds()
        {
            Assert.DoesNotContain("index = ", run("sorteddiagnosis", save(scene(0)), save(scene(2))));
            // Against the other image, the diagnosis names attribute 7 as the first one out of
            // bounds, along with the scale it used. Against the shifted copy, it names no index.
            Assert.Contains("index = 7\nBioFilter scale = 50\n", run("sorteddiagnosis", save(scene(0)), save(scene(0, true))));
        }

        [Fact]
        public void TheSortedEngineSearchesOnlyASortedLibraryAndDropsAFailedQuerysResults()
        {
            RichTextBox box = new RichTextBox();
            // The first attributes 300, 100, 200 are not in order. After Reset, CurrentItem gives
            // the first record (300) as the query.
            ImageLibrary lib = library(new[] { 300, 1, 1 }, new[] { 100, 1, 1 }, new[] { 200, 1, 1 });
            lib.getList().Reset();
            var query = lib.getList().CurrentItem();
            MatchingEngine me = new MatchingEngine(box);
            me.setNFTraining(new MatchingEngineTraining80(3, new MessageWindow(box)));
            me.setBFTraining(new MatchingEngineTrainingBF80(3));
            me.setLibrarySorted(lib);

            // Searching an unsorted library returns no matches and prints "Library Not Sorted".
            Assert.Equal(0, me.findMatch(query).getNumberOfMatches());
            Assert.Contains("Library Not Sorted", box.Text);

            SortingEngine se = new SortingEngine(box);
            Assert.False(se.isSorted(lib));
            Assert.True(se.sort(lib) && se.isSorted(lib));
            // After sorting, the query matches all 3 records.
            Assert.Equal(3, me.findMatch(query).getNumberOfMatches());
            ImageLibrary other = library(new[] { 300, 1, 1, 1 });
            other.getList().Reset();
            // A record with 4 attributes against a library of 3-attribute records returns 0
            // matches, not the 3 left from the previous query.
            Assert.Equal(0, me.findMatch(other.getList().CurrentItem()).getNumberOfMatches());
        }

        [Fact]
        public void TheSortedIndexGivesTheWindowOfSums()
        {
            BinarySearchtable t = new BinarySearchtable();
            // setLibrary refuses a library whose first attributes are not ascending.
            Assert.False(t.setLibrary(library(new[] { 200, 1 }, new[] { 100, 1 })));
            Assert.True(t.setLibrary(library(new[] { 100, 1 }, new[] { 200, 1 }, new[] { 200, 2 }, new[] { 300, 1 }, new[] { 500, 1 })));

            // For the sorted sums 100, 200, 200, 300, 500, the window for 200 runs from index 1 to
            // 3. For 250 it runs from 1 to 4, and 200 at 40 percent gives 0 to 4.
            Assert.Equal(new long[] { 1, 3 }, new[] { t.getTheStart(200), t.getTheEnd(200) });
            Assert.Equal(new long[] { 1, 4 }, new[] { t.getTheStart(250), t.getTheEnd(250) });
            Assert.Equal(new long[] { 0, 4 }, new[] { t.getTheStartXPercent(200, 40), t.getTheEndXPercent(200, 40) });
        }

        // a training file of two attributes, five points a curve: max y 10 40 10 40 10, min y 0 8 0 8 0
        private static string pFile(bool truncated = false)
        {
            string x = "0\n2500\n5000\n7500\n10000\n", curves = x + "10\n40\n10\n40\n10\n" + x + "0\n8\n0\n8\n0\n";
            string text = "2\n5\n2\n7\n0\n10000\n0\n10000\n" + curves + curves;
            string file = Path.GetTempFileName();
            // Cutting the last 4 characters removes the final two values of the second attribute's
            // min curve.
            File.WriteAllText(file, truncated ? text.Substring(0, text.Length - 4) : text);
            return file;
        }

        [Fact]
        public void SmoothAveragesEachCurveOneTwoOne()
        {
            string dir = folder(), output = Path.Combine(dir, "q1.txt");

            run("smooth", pFile(), output, dir);
            string[] q = File.ReadAllLines(output);
            // Inner points become (prev + 2·self + next)/4, and the end points are kept. For
            // example (10 + 80 + 10)/4 = 25 and (0 + 16 + 0)/4 = 4.
            Assert.Equal(new[] { "10", "25", "25", "25", "10" }, q.Skip(13).Take(5));
            Assert.Equal(new[] { "0", "4", "4", "4", "0" }, q.Skip(23).Take(5));
            // The header and x values pass through unchanged.
            Assert.Equal(File.ReadAllLines(pFile()).Take(13), q.Take(13));

            run("smooth", pFile(), output, dir, "max");
            q = File.ReadAllLines(output);
            // With "max", the max curve keeps the larger of the original and smoothed values (40
            // over 25). The min curve keeps the smaller (0 over 4).
            Assert.Equal(new[] { "10", "40", "25", "40", "10" }, q.Skip(13).Take(5));
            Assert.Equal(new[] { "0", "4", "0", "4", "0" }, q.Skip(23).Take(5));
        }

        [Fact]
        public void SmoothFailsOnATruncatedFile()
        {
            string dir = folder(), output = Path.Combine(dir, "q1.txt");

            // A truncated file returns 1 and writes no output file.
            Assert.Equal(1, Peldador.Program.run(new[] { "smooth", pFile(true), output, dir }, new RichTextBox()));
            Assert.False(File.Exists(output));
        }
    }
}
