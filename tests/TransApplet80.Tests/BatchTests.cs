/*
 * Exercises the batch-file runner Dos70, the dos command, CheckMatch and the threshold command on
 * small folders of real JPEG images. The images come from MatchingTests.scene: a.jpg, a copy
 * shifted by 2 pixels, and a different b.jpg. Batch files are written inline as numbered "[n]"
 * sets of key=value lines. Each test then checks the console text, the files the set names, or
 * both.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.Dos80;
using Peldador.TransApplet80.Utility80;
using Xunit;
using static TransApplet80.Tests.MatchingTests;

namespace TransApplet80.Tests
{
    public class BatchTests
    {
        // a.jpg, a2.jpg (a shifted by 2 pixels) and b.jpg (another image): 020 names images <ID>.jpg
        private static string jpgFolder()
        {
            // A random folder under the temp path keeps each test's images and outputs apart.
            string f = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(f);
            scene(0).Save(Path.Combine(f, "a.jpg"), ImageFormat.Jpeg);
            scene(2).Save(Path.Combine(f, "a2.jpg"), ImageFormat.Jpeg);
            scene(0, true).Save(Path.Combine(f, "b.jpg"), ImageFormat.Jpeg);
            return f;
        }

        [Fact]
        public void DosRunsTheNumberedSetOfTheBatchFileInTheWorkingFolder()
        {
            // The working folder is saved because the dos command finds batch80.txt in the current
            // directory. The finally block restores it so later tests do not run inside this temp
            // folder.
            string dir = jpgFolder(), output = Path.Combine(dir, "out", "b1.txt"), cwd = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            // Set 1 holds only a code. Set 2 runs N:M on the folder against itself and writes
            // b1.txt into the out subfolder created above.
            File.WriteAllText(Path.Combine(dir, "batch80.txt"), "[1]\ncode=1:1\n\n[2]\ncode=N:M\nkey=" + dir + "\nsearch=" + dir + "\noutput=" + output + "\n");
            string text;
            try
            {
                Directory.SetCurrentDirectory(dir);
                // The second argument picks set 2 of the file.
                text = run("dos", "2");
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // The chosen set is echoed with LF line ends. A threshold the set does not give shows
            // its default of 84.
            Assert.Contains("Parameter set 2 of batch80.txt:\ncode=N:M\nkey=" + dir, text);
            Assert.Contains("threshold=84\n", text);
            Assert.EndsWith("Total Number of Matches = 5\n", text);
            // The match total ends both the console text and the output file.
            Assert.Equal("Total Number of Matches = 5", File.ReadAllLines(output)[File.ReadAllLines(output).Length - 1]);
            // The run also leaves a1.txt beside b1.txt, and its first line is 3.
            Assert.Equal("3", File.ReadAllLines(Path.Combine(dir, "out", "a1.txt"))[0]);
        }

        [Fact]
        public void SaveWritesTheOpenedSetUnderItsNumberAndKeepsTheOthers()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(file, "[1]\r\ncode=1:1\r\n[2]\r\ncode=1:N\r\nthreshold = 50\r\n");
            Dos70 dos = new Dos70(new RichTextBox());
            Assert.True(dos.setFilePath(file));

            Assert.True(dos.open(2));
            // Opening set 2 and saving as 5 adds a set and leaves sets 1 and 2 in the file.
            Assert.True(dos.save(5));

            // Splitting on '[' gives an empty piece followed by sets 1, 2 and 5.
            string[] sets = File.ReadAllText(file).Split('[');
            // Set 1 is written back in full with every default filled in: empty key and search,
            // output b1.txt, threshold 84, faultScale 2, blurring 3, sensitivity 2.
            Assert.Equal("1]\ncode=1:1\nkey=\nsearch=\noutput=b1.txt\nthreshold=84\nfaultScale=2\nblurring=3\nsensitivity=2\n", sets[1]);
            // Substring(1) drops the one-digit set number, so the saved set 5 must match set 2
            // line for line.
            Assert.Equal(sets[2].Substring(1), sets[3].Substring(1));
            Assert.Contains("threshold=50\n", sets[3]);
        }

        [Fact]
        public void AMissingSetABadLineOrABadNumberStopsTheBatch()
        {
            // The file is not created yet, so the first open has nothing to read.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            RichTextBox box = new RichTextBox();
            Dos70 dos = new Dos70(box);
            dos.setFilePath(file);

            Assert.False(dos.open(1));
            Assert.Contains("Cannot find the batch file", box.Text);
            // Set 1 has a threshold that is not a number and set 2 has an unknown code. Each
            // failure returns false and adds its own message to the box.
            File.WriteAllText(file, "[1]\nthreshold=8x\n[2]\ncode=all\n");
            Assert.False(dos.ImageFinderForDos(3));
            Assert.Contains("No parameter set 3", box.Text);
            Assert.False(dos.ImageFinderForDos(1));
            Assert.Contains("threshold is not a number: 8x", box.Text);
            Assert.False(dos.ImageFinderForDos(2));
            Assert.Contains("Unknown code: all", box.Text);
            File.WriteAllText(file, "[1]\nthreshold=8\nlimit=3\n");
            Assert.False(dos.open(1));
            Assert.Contains(", line 3 is not a parameter: limit=3", box.Text);
        }

        [Fact]
        public void EachCodeWritesItsResultsWhereTheSetSays()
        {
            string dir = jpgFolder(), a = Path.Combine(dir, "a.jpg"), file = Path.Combine(dir, "batch.txt");
            // Set 3 searches the lib.txt that set 1 writes, so the sets must run in order 1, 2, 3.
            File.WriteAllText(file, "[1]\ncode=signatures\nkey=" + dir + "\noutput=" + dir + "/lib.txt\n"
                + "[2]\ncode=1:1\nkey=" + a + "\nsearch=" + dir + "/b.jpg\noutput=" + dir + "/r11.txt\n"
                + "[3]\ncode=1:N\nkey=" + a + "\nsearch=" + dir + "/lib.txt\noutput=" + dir + "/r1n.txt\n");
            Dos70 dos = new Dos70(new RichTextBox());
            dos.setFilePath(file);

            Assert.True(dos.ImageFinderForDos(1));
            Assert.True(dos.ImageFinderForDos(2));
            Assert.True(dos.ImageFinderForDos(3));

            // The library's first line is its signature count, here the folder's 3 images.
            Assert.Equal("3", File.ReadAllLines(Path.Combine(dir, "lib.txt"))[0]);
            // A 1:1 result is one tab-separated line: key, search, score 0, "no match".
            Assert.Equal(a + "\t" + dir + "/b.jpg\t0\tno match\n", File.ReadAllText(Path.Combine(dir, "r11.txt")));
            string[] rows = File.ReadAllLines(Path.Combine(dir, "r1n.txt"));
            // A 1:N report starts with a header naming its columns. a is listed first at score
            // 100, then its shifted copy, and b is absent.
            Assert.Equal("2 matches (ID, name, path, score, x, y, w, h):", rows[0]);
            Assert.StartsWith("a\ta.jpg\t" + dir + "/\t100\t", rows[1]);
            Assert.StartsWith("a2\ta2.jpg\t", rows[2]);
            Assert.False(File.Exists(Path.Combine(dir, "a2.txt")));
        }

        // as the checkmatch command joins it; the last pair shown stays in the boxes
        [Fact]
        public void CheckmatchShowsEachPairAndListsTheMissingImages()
        {
            string dir = jpgFolder(), match = Path.Combine(dir, "match.txt");
            // The row with index 1 names c, which has no image in the folder.
            File.WriteAllText(match, "3\n0\ta\ta2\t\n1\tc\tb\t\n2\tb\ta\t\n");
            RichTextBox box = new RichTextBox();
            PictureBox p1 = new PictureBox(), p2 = new PictureBox();
            CheckMatch c = new CheckMatch(box, p1, p2, dir, match);
            c.DelayTime = 0;

            Assert.True(c.matchDotTextCheck());

            // The pairs are shown in the order 2, 0, 1, each name with ".jpg" added. The missing
            // image is reported with its full path.
            Assert.Equal("2\tb.jpg\ta.jpg\n0\ta.jpg\ta2.jpg\n1\t1st Image Not Exist:\t" + Path.Combine(dir, "c.jpg") + "\n", box.Text);
            // The picture boxes hold 200 by 200 images.
            Assert.Equal(new Size(200, 200), p1.Image.Size);
            Assert.True(((Bitmap)p1.Image).GetPixel(30, 40).R > 200);
            Assert.True(((Bitmap)p2.Image).GetPixel(30, 40).R < 60);
        }

        [Fact]
        public void ThresholdComparesTheNMOutputWithTheAnswerFile()
        {
            string dir = jpgFolder(), lib = Path.Combine(dir, "lib.txt"), output = Path.Combine(dir, "b1.txt"), answer = Path.Combine(dir, "match.txt");
            run("signatures", dir, lib);
            run("matchnm", lib, lib, output);
            // The answer file lists a→a2 as a true pair and b→a as one the output should not
            // contain.
            File.WriteAllText(answer, "2\n0\ta\ta2\t\n1\tb\ta\t\n");
            // The fifth line of the N:M output holds the a→a2 score, so the expected text is built
            // from whatever score the run gave.
            string score = File.ReadAllLines(output)[4];

            string text = run("threshold", output, answer);

            // The a→a2 pair lands in the matching list with that score. b→a lands in the missing
            // list.
            Assert.Contains("Matching List ***** \nID\tInput\t\tMatch\t\tScore\tMax\tMin\n0\ta.jpg\ta2.jpg\t" + score + "\t0\t100\n ***** Missing List ***** \n0\tb.jpg\ta.jpg\n", text);
            Assert.EndsWith("Possible Threshold = " + score + "\nAbsolute Threshold = 0\n", text);
        }

        // the output's lines end in CR LF or LF, its paths are Windows or Linux ones, its names differ
        // in case from the answer file's: the same lists
        [Fact]
        public void ThresholdReadsLinesPathsAndNamesAlike()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string answer = Path.Combine(dir, "match.txt"), lf = Path.Combine(dir, "lf.txt"), crlf = Path.Combine(dir, "crlf.txt");
            File.WriteAllText(answer, "2\r\n0\ta\tb\t\r\n1\tc\ta\t\r\n");
            // Two blocks are separated by a blank line. The first uses Linux paths and an
            // upper-case name, with b at 90 and c at 70. The second uses Windows paths, with c and
            // b at 80.
            string blocks = "/x/A.JPG\n/x/A.JPG\n100\n/x/b.jpg\n90\n/x/c.jpg\n70\n\nC:\\x\\c.jpg\nC:\\x\\c.jpg\n100\nC:\\x\\b.jpg\n80\n";
            File.WriteAllText(lf, blocks);
            File.WriteAllText(crlf, blocks.Replace("\n", "\r\n"));

            string text = run("threshold", lf, answer);

            Assert.Contains("Total matches = 1\n", text);
            // Only A.JPG→b.jpg matches an answer row, despite the difference in case. c→a goes to
            // the missing list, giving a possible threshold of 90 and an absolute threshold of 70.
            Assert.Contains("0\tA.JPG\tb.jpg\t90\t70\t70\n ***** Missing List ***** \n0\tc.jpg\ta.jpg\nPossible Threshold = 90\nAbsolute Threshold = 70\n", text);
            // Once the output path in the text is swapped, the CR LF copy must give exactly the
            // same report.
            Assert.Equal(text.Replace(lf, crlf), run("threshold", crlf, answer));
            // a blank line first and no line end after the last line
            string bare = Path.Combine(dir, "bare.txt");
            // TrimEnd removes the final line end and a blank line is put before the blocks. The
            // report must still be the same.
            File.WriteAllText(bare, "\n" + blocks.TrimEnd('\n'));
            Assert.Equal(text.Replace(lf, bare), run("threshold", bare, answer));
        }
    }
}
