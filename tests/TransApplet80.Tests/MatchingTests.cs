/*
 * Checks the command-line matching commands and the signature and neural filters behind them, on
 * synthetic two-rectangle scenes drawn in memory. The helpers write a temp folder of three images
 * (a scene, the same scene shifted by 2 pixels, and an unrelated scene) and run a command whose
 * text output is collected from a RichTextBox. The library tests first run "signatures" over that
 * folder, so that match1n, matchnm, tagnm and retrain have a library file to read. The last two
 * tests drive one script object directly, and its neural filter keeps each threshold, blurring,
 * sensitivity and training setting for every later call.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.ImageLibrary80;
using Xunit;
using static TransApplet80.Tests.ImageFilterTests;

namespace TransApplet80.Tests
{
    public class MatchingTests
    {
        // two dark rectangles on white, moved by shift pixels; "other" puts them elsewhere
        internal static Bitmap scene(int shift, bool other = false, bool extraSquare = false)
        {
            Color grey = Color.FromArgb(48, 48, 48);
            // With the defaults the black rectangle covers (20,30) to (100,90) and the grey one
            // covers (110,110) to (170,180); shift 2 moves both by 2 pixels on each axis, while
            // the third rectangle stays at (155,15) and is 30 x 30 only when extraSquare is set,
            // otherwise 0 x 0.
            if (other)
                return draw(200, 200, Color.White, Color.Black, new Rectangle(100, 10, 90, 50), grey, new Rectangle(10, 100, 50, 90));
            return draw(200, 200, Color.White, Color.Black, new Rectangle(20 + shift, 30 + shift, 80, 60),
                grey, new Rectangle(110 + shift, 110 + shift, 60, 70), Color.Black, new Rectangle(155, 15, extraSquare ? 30 : 0, extraSquare ? 30 : 0));
        }

        internal static string folder()
        {
            // The random name gives each test its own folder, so tests do not read each other's
            // libraries or reports.
            string f = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(f);
            // The file names become the record IDs a, a2 and b, as the library test below checks
            // for "a".
            scene(0).Save(Path.Combine(f, "a.png"));
            scene(2).Save(Path.Combine(f, "a2.png"));
            scene(0, true).Save(Path.Combine(f, "b.png"));
            return f;
        }

        internal static string run(params string[] args)
        {
            RichTextBox box = new RichTextBox();
            // The exit code is asserted here, so a failing command fails at this point rather than
            // in a later check on its text.
            Assert.Equal(0, Peldador.Program.run(args, box));
            return box.Text;
        }

        internal static EntryPoint80 script()
        {
            EntryPoint80 s = new EntryPoint80(new RichTextBox());
            // Hands the object's own pre-processing, processing, reduction and signature filters
            // to tranAppletPara, so signatures and matches in these tests come from one configured
            // instance.
            s.tranAppletPara.setImageFinderLite(s.imagePreProcessingFilter, s.imageProcessingFilter, s.reductionFilter, s.signatureFilter);
            return s;
        }

        [Fact]
        public void SignaturePrintsOneLibraryRecordOfTheImage()
        {
            string[] f = run("signature", save(scene(0))).Trim().Split('\t');

            // The record has 18 leading fields, and f[17] holds the count 101, which is followed
            // by exactly that many values; the first of those values must fall in 2000..2600.
            Assert.Equal(18 + 101, f.Length);
            Assert.Equal("101", f[17]);
            Assert.InRange(int.Parse(f[18]), 2000, 2600);
        }

        [Fact]
        public void SignaturesWritesALibraryThatLoadsBack()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt");
            // A file with an image extension that holds text: the command must report it and still
            // write the 3 readable images.
            File.WriteAllText(Path.Combine(dir, "bad.jpg"), "not an image");

            string text = run("signatures", dir, lib);

            Assert.Contains("Cannot read image: " + Path.Combine(dir, "bad.jpg") + "\n3 signatures written", text);

            ImageLibrary l = new ImageLibrary(new RichTextBox());
            Assert.True(l.load(lib));
            Assert.Equal(3, l.getNumberOfSigutures());
            string[] lines = File.ReadAllLines(lib);
            var list = l.getList();
            list.Reset();
            Assert.Equal("a", list.CurrentItem().getID());
            Assert.Equal(dir + Path.DirectorySeparatorChar, list.CurrentItem().getImagePath());
            for (int i = 1; !list.EndOfList(); list.Advance(), i++) Assert.Equal(lines[i], list.CurrentItem().toString());
        }

        [Fact]
        public void Match11PassesTheImageAndAShiftedCopyAndNotAnotherImage()
        {
            // Identical images score 100 against the threshold of 84; for the shifted copy only
            // the verdict is pinned, not the score, and the other scene scores 0.
            Assert.Contains("Score = 100, threshold = 84: match", run("match11", save(scene(0)), save(scene(0))));
            Assert.EndsWith(": match\n", run("match11", save(scene(0)), save(scene(2))));
            Assert.Contains("Score = 0, threshold = 84: no match", run("match11", save(scene(0)), save(scene(0, true))));
        }

        [Fact]
        public void Match1NRanksTheImageThenItsCopy()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt");
            run("signatures", dir, lib);

            // Only tab-separated lines are ranked results, with the ID in the first column and the
            // score in the fourth.
            string[] rows = run("match1n", Path.Combine(dir, "a.png"), lib).Split('\n').Where(l => l.Contains("\t")).ToArray();

            // Exactly two rows, so the unrelated image b is not returned at all.
            Assert.Equal(new[] { "a", "a2" }, rows.Select(r => r.Split('\t')[0]));
            Assert.Equal("100", rows[0].Split('\t')[3]);
        }

        [Fact]
        public void MatchnmWritesTheTextAndHtmlReports()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt"), output = Path.Combine(dir, "out.txt");
            run("signatures", dir, lib);

            // The library is matched against itself, giving 5 matches among its 3 x 3 pairs; the
            // HTML reports are expected beside the text output, with the same base name.
            Assert.Contains("Total Number of Matches = 5", run("matchnm", lib, lib, output));

            string[] text = File.ReadAllLines(output);
            Assert.Equal(Path.Combine(dir, "a.png"), text[0]);
            Assert.Equal("Total Number of Matches = 5", text.Last());
            Assert.Contains("<img  src=\"" + Path.Combine(dir, "a2.png") + "\"  >", File.ReadAllText(Path.Combine(dir, "out.html")));
            Assert.Contains("<A HREF= \"" + Path.Combine(dir, "b.png") + "\">", File.ReadAllText(Path.Combine(dir, "out.htm")));
        }

        [Fact]
        public void TagnmGivesEachRecordItsBestMatch()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt"), output = Path.Combine(dir, "tag.txt");
            run("signatures", dir, lib);

            Assert.Contains("Total Number of Matches = 3", run("tagnm", lib, lib, output));

            string[] text = File.ReadAllLines(output);
            // Each record's best match is itself, so the report opens with the query path and then
            // its match, both a.png, followed by a row that starts with score 100.
            Assert.Equal(new[] { Path.Combine(dir, "a.png"), Path.Combine(dir, "a.png") }, text.Take(2));
            Assert.StartsWith("100\tkey0\tkey1", text[2]);
        }

        [Fact]
        public void Diagnosis11PrintsEachAttributeAndTheScore()
        {
            string text = run("diagnosis11", save(scene(0)), save(scene(2)));

            // Expects at least one attribute line containing " 100 --- ", a score line and a final
            // positive verdict for the 2-pixel shift.
            Assert.Contains(" 100 --- ", text);
            Assert.Contains("Score = ", text);
            Assert.EndsWith(": match\n", text);
        }

        [Fact]
        public void RetrainTrainsOnThePairsOfTheMatchFile()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt"), match = Path.Combine(dir, "match.txt");
            run("signatures", dir, lib);
            // The first line gives the pair count, and each row holds an index and two IDs; the
            // third pair names an ID that is not in the library, so it is reported and only 2
            // pairs are trained.
            File.WriteAllText(match, "3\n0\ta\ta2\t\n1\tb\tb\t\n2\ta2\tmissing\t\n");

            string text = run("retrain", lib, match);

            Assert.Contains("Pair: a - a2", text);
            Assert.Contains("Not in the library: 2\ta2\tmissing", text);
            Assert.Contains("Trained on 2 pairs of 101 attributes.", text);
        }

        [Fact]
        public void TrainingOnCloserPairsTightensTheBounds()
        {
            string dir = folder(), lib = Path.Combine(dir, "lib.txt"), match = Path.Combine(dir, "match.txt");
            // Written before "signatures" runs, so the library holds a1 and the training pair a -
            // a1 differs by only 1 pixel.
            scene(1).Save(Path.Combine(dir, "a1.png"));
            run("signatures", dir, lib);
            File.WriteAllText(match, "1\n0\ta\ta1\t\n");
            EntryPoint80 s = script();
            var a = s.signatureFilter.getSignature(Path.Combine(dir, "a.png"), "a", 0, 0, 0, 0);
            var a2 = s.signatureFilter.getSignature(Path.Combine(dir, "a2.png"), "a2", 0, 0, 0, 0);
            // Before training, the 2-pixel shift is accepted as a match.
            Assert.Equal(1, s.neuralFilter.findMatch11(a, a2).getNumberOfMatches());

            Assert.True(s.neuralFilter.retraining(lib, match));

            // After training on the 1-pixel pair alone, the 2-pixel shift no longer passes, while
            // an image against itself still scores 100.
            Assert.Equal(0, s.neuralFilter.findMatch11(a, a2).getNumberOfMatches());
            Assert.Equal("100", s.neuralFilter.findMatch11(a, a).getScore(0));
        }

        [Fact]
        public void ThresholdBlurringAndSensitivityDecideA11Match()
        {
            EntryPoint80 s = script();
            var a = s.signatureFilter.getSignature(scene(0));
            var extra = s.signatureFilter.getSignature(scene(0, false, true));
            int score = int.Parse(s.neuralFilter.findMatch11(a, extra).getScore(0));
            // The two scenes differ only by the small extra square, and the score must reach the
            // threshold of 84 that the command output shows.
            Assert.True(score >= 84);

            s.neuralFilter.setThreshold(score + 1);
            // One above the score, the comparison reports score "0".
            Assert.Equal("0", s.neuralFilter.findMatch11(a, extra).getScore(0));
            s.neuralFilter.setThreshold(84);
            // Each setter stays in effect, so every step here changes one setting on top of the
            // earlier ones: blurring 0 rejects, blurring 3 with sensitivity 0 still rejects, and
            // sensitivity 2 accepts again.
            s.neuralFilter.setBlurring(0);
            Assert.Equal(0, s.neuralFilter.findMatch11(a, extra).getNumberOfMatches());
            s.neuralFilter.setBlurring(3);
            s.neuralFilter.setSensitivity(0);
            Assert.Equal(0, s.neuralFilter.findMatch11(a, extra).getNumberOfMatches());
            s.neuralFilter.setSensitivity(2);
            Assert.Equal(1, s.neuralFilter.findMatch11(a, extra).getNumberOfMatches());
            // A null signature gives a null result instead of an exception.
            Assert.Null(s.neuralFilter.findMatch11(a, null));
        }
    }
}
