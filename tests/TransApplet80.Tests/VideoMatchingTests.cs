/*
 * Tests fingerprinting, video library files and matching, mostly through Peldador.Program.run and
 * the same text a user sees. The Lazy field builds the shared videos and two libraries once, on
 * first use through v, and later tests reuse those files. Each test writes its own outputs into a
 * separate folder made by newFile. The helpers parse printed fingerprint rows, result tables and
 * library files, so the tests can compare IDs, start seconds and matched lengths. The last three
 * tests call the library, backup and matching classes directly with hand-built fingerprints.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.VideoLibrary80;
using Peldador.TransApplet80.VideoMatchingEngine80;
using Xunit;
using static TransApplet80.Tests.VideoInputTests;
using VideoFingerPrintList = Peldador.TransApplet80.VideoFingerPrintList.VideoFingerPrintList;
using VideoResult = Peldador.TransApplet80.VideoResult.VideoResult;

namespace TransApplet80.Tests
{
    public class VideoMatchingTests
    {
        // a.avi (10 s) shows a new pattern of dark bars, one a 32 x 24 block, every second; b.avi (6 s)
        // another series; clip.avi is a from 3 s for 4 s; aa.avi is a twice. lib.txt holds a and b,
        // keys.txt clip and b.
        private static readonly Lazy<string> videos = new Lazy<string>(() =>
        {
            string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(d);
            // {0} sets the duration and {1} an offset inside the sine argument, so a and b get
            // different bar series. floor(T) keeps each pattern fixed for a whole second and
            // changes it at every second boundary, and floor(X/32) and floor(Y/24) give each 32 x
            // 24 block one value. Commas are escaped for the lavfi parser.
            string pattern = "nullsrc=s=320x240:r=25:d={0},format=gray,geq=lum='255*gte(mod(X\\,32)\\,32*mod(abs(sin(floor(T)*12.9898+{1}"
                + "+floor(X/32)*78.233+floor(Y/24)*37.719)*43758.5453)\\,1))'";
            ffmpeg("-f lavfi -i \"" + string.Format(pattern, 10, 0) + "\" -c:v mpeg4 -q:v 3 " + Path.Combine(d, "a.avi"));
            ffmpeg("-f lavfi -i \"" + string.Format(pattern, 6, 5.5) + "\" -c:v mpeg4 -q:v 3 " + Path.Combine(d, "b.avi"));
            // -ss 3 before -i with -t 4 cuts seconds 3 to 7 of a, which the matching tests expect
            // as start 3, length 4.
            ffmpeg("-ss 3 -i " + Path.Combine(d, "a.avi") + " -t 4 -c:v mpeg4 -q:v 3 " + Path.Combine(d, "clip.avi"));
            // aa holds a twice, so any clip of a appears in it twice, 10 s apart.
            ffmpeg("-i " + Path.Combine(d, "a.avi") + " -i " + Path.Combine(d, "a.avi") + " -filter_complex concat=n=2 -c:v mpeg4 -q:v 3 " + Path.Combine(d, "aa.avi"));
            // The libraries are built by the program itself, so a failing videolibrary job makes
            // every test that calls v fail.
            run("videolibrary", Path.Combine(d, "lib.txt"), Path.Combine(d, "a.avi"), Path.Combine(d, "b.avi"));
            run("videolibrary", Path.Combine(d, "keys.txt"), Path.Combine(d, "clip.avi"), Path.Combine(d, "b.avi"));
            return d;
        });

        private static string v(string name)
        {
            return Path.Combine(videos.Value, name);
        }

        private static string run(params string[] args)
        {
            RichTextBox box = new RichTextBox();
            // Every job run through this helper must succeed; failing cases call Program.run
            // directly and check for exit code 1.
            Assert.Equal(0, Peldador.Program.run(args, box));
            return box.Text;
        }

        private static string newFile(string name)
        {
            string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(d);
            return Path.Combine(d, name);
        }

        // the rows of the fingerprint command: "i:" then M values
        private static int[][] fingerprintRows(string text)
        {
            // Keeps lines such as "3:\t10\t20" and returns the numbers after the first tab as one
            // int array per row. The header line does not start with a digit and is dropped.
            return text.Split('\n').Where(l => l.Length > 0 && char.IsDigit(l[0]) && l.Contains(":\t"))
                .Select(l => l.Substring(l.IndexOf('\t') + 1).Split('\t').Select(int.Parse).ToArray()).ToArray();
        }

        // the rows under the last header of a VideoResult table: ID, name, path, length, score, start, length
        private static string[][] table(string text)
        {
            // Carriage returns are removed first so that the exact header comparison works with
            // either line ending.
            string[] lines = text.Replace("\r", "").Split('\n');
            // LastIndexOf takes the final table when a job prints several.
            int h = Array.LastIndexOf(lines, "ID\tName\tPath\tLength\tScore\tStart\tLength");
            Assert.True(h >= 0, text);
            // Rows end at the first line without a tab.
            return lines.Skip(h + 1).TakeWhile(l => l.Contains("\t")).Select(l => l.Split('\t')).ToArray();
        }

        private static string[] idStartLength(string[] row)
        {
            // Columns 0, 5 and 6 are the ID, the start and the matched length.
            return new[] { row[0], row[5], row[6] };
        }

        private static string[] libraryIDs(string file)
        {
            // The first line of a library file is the record count, and each following line starts
            // with the ID.
            return File.ReadAllLines(file).Skip(1).Select(l => l.Split('\t')[0]).ToArray();
        }

        [Fact]
        public void FingerprintsHoldARowASecondAndTheClipsRowsAreTheVideosFromItsStart()
        {
            string full = run("fingerprint", v("a.avi")), clip = run("fingerprint", v("clip.avi")), ffmpegClip = run("fingerprintffmpeg", v("clip.avi"));

            // clip is 4 s at a 1000 ms interval yet has 5 rows, one more than its seconds.
            Assert.Contains("ID: clip, path: " + videos.Value + Path.DirectorySeparatorChar + ", name: clip.avi, length: 4 s, interval: 1000 ms, N = 5 rows of M = 10 attributes", clip);
            int[][] a = fingerprintRows(full), c = fingerprintRows(clip), f = fingerprintRows(ffmpegClip);
            // a's 10 s gives 11 rows.
            Assert.Equal(11, a.Length);
            // The clip's rows 0 to 3 equal a's rows 3 to 6, since the clip starts at a's third
            // second.
            Assert.Equal(a.Skip(3).Take(4), c.Take(4));
            // Rows 2 and 3 of a differ, so the cut point is checked against a real pattern change.
            Assert.NotEqual(a[2], a[3]);
            // The clip's fifth row is all zeros.
            Assert.Equal(new int[10], c[4]);
            // The ffmpeg variant starts with a zero row and then repeats the clip's first four
            // rows, one row later.
            Assert.Equal(new int[10], f[0]);
            Assert.Equal(c.Take(4), f.Skip(1));
        }

        [Fact]
        public void VideoKeyWritesTheFingerprintAsOneRecord()
        {
            string key = newFile("key.txt");

            run("videokey", v("clip.avi"), key);

            string[] lines = File.ReadAllLines(key);
            Assert.Single(lines);
            string[] f = lines[0].Split('\t');
            // The record holds the ID, the path with its trailing separator, the name, length,
            // interval, N and M, then the N x M = 5 x 10 values: 57 fields in all.
            Assert.Equal(new[] { "clip", videos.Value + Path.DirectorySeparatorChar, "clip.avi", "4", "1000", "5", "10" }, f.Take(7));
            Assert.Equal(7 + 50, f.Length);
        }

        [Fact]
        public void VideoLibrariesHoldTheVideosThatGaveAFingerprint()
        {
            string lib = newFile("lib.txt"), libf = Path.Combine(Path.GetDirectoryName(lib), "libf.txt"), notes = Path.Combine(Path.GetDirectoryName(lib), "notes.txt");
            File.WriteAllText(notes, "not a video");

            // notes.txt gives no fingerprint and is left out, so the count line reads 2.
            run("videolibrary", lib, v("a.avi"), notes, v("clip.avi"));
            run("videolibraryffmpeg", libf, v("clip.avi"), v("b.avi"));

            Assert.Equal("2", File.ReadAllLines(lib)[0]);
            Assert.Equal(new[] { "a", "clip" }, libraryIDs(lib));
            Assert.Equal(new[] { "clip", "b" }, libraryIDs(libf));
            // A library path inside what is actually a file cannot be created, so the job returns
            // 1.
            Assert.Equal(1, Peldador.Program.run(new[] { "videolibrary", Path.Combine(lib, "no", "lib.txt"), v("a.avi") }, new RichTextBox()));
        }

        [Fact]
        public void VideoFrameLibraryHasASignatureEachSecond()
        {
            string text = run("videoframelibrary", v("clip.avi"));

            // The 4 s clip gives 4 frame signatures, with IDs made of the video ID and a six-digit
            // index counting from 0.
            Assert.Contains("4 frame signatures:\n", text);
            string[] ids = text.Split('\n').Where(l => l.Contains("\tkey0\t")).Select(l => l.Split('\t')[0]).ToArray();
            Assert.Equal(new[] { "clip_000000", "clip_000001", "clip_000002", "clip_000003" }, ids);
        }

        [Fact]
        public void VideoLibJobsPrintMergeAddDeleteAndBackUp()
        {
            string dir = Path.GetDirectoryName(newFile("x")), key = Path.Combine(dir, "key.txt");
            Func<string, string> f = n => Path.Combine(dir, n);
            run("videokey", v("clip.avi"), key);

            // print lists the index, ID, name, N and M of each record; a's 11 rows and b's 7
            // follow from its 10 s and 6 s.
            Assert.Contains("0\ta\ta.avi\t11\t10\n1\tb\tb.avi\t7\t10\n", run("videolib", "print", v("lib.txt")));
            // With the extra argument 2, the row for b is not printed.
            Assert.DoesNotContain("1\tb", run("videolib", "print", v("lib.txt"), "2"));
            run("videolib", "merge", v("lib.txt"), v("keys.txt"), f("m.txt"));
            // merge puts the second library's records after the first's and keeps the duplicate b.
            Assert.Equal(new[] { "a", "b", "clip", "b" }, libraryIDs(f("m.txt")));
            run("videolib", "add", v("lib.txt"), key, f("added.txt"));
            Assert.Equal(new[] { "a", "b", "clip" }, libraryIDs(f("added.txt")));
            // Deleting b from three records leaves 2 in use, and the written file holds count 2
            // and the records a and clip.
            Assert.Contains("Number Of Signatures in Use: 2", run("videolib", "delete", f("added.txt"), "b", f("deleted.txt")));
            Assert.Equal(new[] { "2", "a", "clip" }, File.ReadAllLines(f("deleted.txt")).Select(l => l.Split('\t')[0]));
            // b is already gone, so a second delete fails with exit code 1.
            Assert.Equal(1, Peldador.Program.run(new[] { "videolib", "delete", f("deleted.txt"), "b", f("again.txt") }, new RichTextBox()));
            run("videolib", "backup", f("deleted.txt"), f("copy.txt"));
            Assert.Equal(File.ReadAllLines(f("deleted.txt")), File.ReadAllLines(f("copy.txt")));
        }

        [Fact]
        public void VideoMatch11PlacesAClipInItsVideoAndRejectsAnotherVideo()
        {
            string[] self = table(run("videomatch11", v("a.avi"), v("a.avi")))[0];
            // a matched against itself gives score 100, start 0 and length 10.
            Assert.Equal(new[] { "a", "100", "0", "10" }, new[] { self[0], self[4], self[5], self[6] });
            Assert.Equal(new[] { "a", "3", "4" }, idStartLength(table(run("videomatch11", v("clip.avi"), v("a.avi")))[0]));
            // With the arguments swapped, the clip is still placed at 3 s in a.
            Assert.Equal("3", table(run("videomatch11", v("a.avi"), v("clip.avi")))[0][5]);
            // The ffmpeg fingerprints give start 3 but a matched length of 5 instead of 4.
            Assert.Equal(new[] { "a", "3", "5" }, idStartLength(table(run("videomatch11ffmpeg", v("clip.avi"), v("a.avi")))[0]));
            // A video from the other series prints No match.
            Assert.EndsWith("No match\n", run("videomatch11", v("b.avi"), v("a.avi")));
            Assert.EndsWith("No match\n", run("videomatch11ffmpeg", v("clip.avi"), v("b.avi")));
        }

        [Fact]
        public void VideoMatch1NFindsTheVideosThatHoldTheClipAndEveryPlaceWithMulti()
        {
            string libaa = newFile("libaa.txt");
            run("videolibrary", libaa, v("b.avi"), v("aa.avi"));

            // videomatch1n reports only a for the clip, not b.
            Assert.Equal(new[] { new[] { "a", "3", "4" } }, table(run("videomatch1n", v("clip.avi"), v("lib.txt"))).Select(idStartLength));
            // The multi job reports both places in aa, 3 s and 13 s, since aa's second copy of a
            // starts at 10 s.
            Assert.Equal(new[] { new[] { "aa", "3", "4" }, new[] { "aa", "13", "4" } },
                table(run("videomatch1nmulti", v("clip.avi"), libaa)).Select(idStartLength));
            Assert.Equal(1, Peldador.Program.run(new[] { "videomatch1n", v("clip.avi"), v("missing.txt") }, new RichTextBox()));
        }

        [Fact]
        public void VideoMatchNMWritesEachKeysMatches()
        {
            string output = newFile("out.txt");

            string text = run("videomatchnm", v("keys.txt"), v("lib.txt"), output);

            // Each key gets its library match: clip at 3 s for 4 s in a, and b against itself from
            // 0 for 6 s.
            Assert.Equal(new[] { new[] { "a", "3", "4" }, new[] { "b", "0", "6" } }, table(text).Select(idStartLength));
            string[] lines = File.ReadAllLines(output);
            // The output file starts with the key's name, and the matched record's line comes two
            // lines below it.
            Assert.Equal("clip.avi", lines[0]);
            Assert.StartsWith("a\ta.avi\t", lines[2]);
            Assert.StartsWith("b\tb.avi\t", lines[Array.IndexOf(lines, "b.avi") + 2]);
            Assert.Equal(new[] { new[] { "a", "3", "4" }, new[] { "b", "0", "6" } },
                table(run("videomatchnmmulti", v("keys.txt"), v("lib.txt"), output)).Select(idStartLength));
        }

        [Fact]
        public void VideoBrowseGoesThroughTheFoldersVideosAndTheFirstOnesMatches()
        {
            string dir = Path.GetDirectoryName(newFile("x"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.Copy(v("a.avi"), Path.Combine(dir, "a.avi"));
            // The clip with an upper-case extension in a sub-folder is still browsed, while
            // notes.txt never appears.
            File.Copy(v("clip.avi"), Path.Combine(dir, "sub", "clip.AVI"));
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "");

            string text = run("videobrowse", dir, v("lib.txt"));

            string sep = Path.DirectorySeparatorChar.ToString();
            // First, Next and Previous step from a to clip in the sub-folder and back to a.
            Assert.Contains("First:\nID: a\nName: a.avi\nPath: " + dir + sep + "\nNext:\nID: clip\nName: clip.AVI\nPath: " + dir + sep + "sub" + sep
                + "\nPrevious:\nID: a\n", text);
            // The first video's matches against lib.txt list a with score 100, under an empty
            // keyword.
            Assert.Contains("First:\nKeywords: \nSample images under this keyword:\n\tID: a\n\tName: a.avi\n\tPath: " + videos.Value + sep + "\n\tScore: 100\n", text);
            // A missing folder makes the job return 1.
            Assert.Equal(1, Peldador.Program.run(new[] { "videobrowse", Path.Combine(dir, "missing") }, new RichTextBox()));
        }

        [Fact]
        public void LibraryRecordsReadAndWriteBackInAnyCultureAndBadRecordsAreLeftOut()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma, yet the record must still show 2.48
            // with a point, and loading must read it back.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                VideoFingerPrint80 fp = new VideoFingerPrint80();
                fp.init(2, 3);
                fp.addElement(0, new[] { 1, 2, 3 });
                fp.addElement(1, new[] { 4, 5, 6 });
                fp.setID("v1"); fp.setImagePath("/x/"); fp.setImageName("v1.avi");
                fp.videoLengthInSeconds = 2.48f;
                fp.currentIntervalInMilliSeconds = 500;
                string record = fp.toString();
                // The field order is ID, path, name, length, interval, N and M, then the N x M
                // values row by row.
                Assert.Equal("v1\t/x/\tv1.avi\t2.48\t500\t2\t3\t1\t2\t3\t4\t5\t6", record);
                string lib = newFile("lib.txt"), copy = Path.Combine(Path.GetDirectoryName(lib), "copy.txt");
                File.WriteAllText(lib, "2\r\n" + record + "\r\nv2\t/x/\tv2.avi\t1\t500\t2\t3\t1\t2\r\n");
                RichTextBox box = new RichTextBox();
                VideoLibrary80 vl = new VideoLibrary80(box);

                Assert.True(vl.load(lib));
                Assert.Equal(1, vl.getNumberOfSigutures());
                Assert.Contains("line 3 skipped", box.Text);
                Assert.True(vl.backup(copy));
                // The backup rewrites the count as 1 and the good record unchanged.
                Assert.Equal(new[] { "1", record }, File.ReadAllLines(copy));
            }
            finally
            {
                // Restoring the culture keeps later tests on this thread unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void BackupsLeaveOutDeletedRecordsOnEveryPageAndKeepAllOthers()
        {
            VideoFingerPrintList list = new VideoFingerPrintList();
            VideoFingerPrint80 fp = new VideoFingerPrint80();
            fp.init(1, 1);
            // 10002 records. The same fp object is reused for every insert with a new ID and a
            // signature value from i % 3 - 1, and the backup still lists distinct IDs.
            for (int i = 0; i < 10002; i++)
            {
                fp.setID("r" + i);
                fp.setSignature_Element_Index(i % 3 - 1, 0);
                Assert.True(list.InsertAfter(fp));
            }

            Assert.True(list.delete("r5"));
            Assert.True(list.delete("r10001"));
            // A second delete of the same ID returns false.
            Assert.False(list.delete("r5"));
            string file = newFile("lib.txt");
            Assert.True(new VideoLibraryBackup80(new Peldador.TransApplet80.Helper80.Helper80(new RichTextBox())).backup(file, list));

            string[] lines = File.ReadAllLines(file);
            // getN still counts the deleted records, 10002, while the backup writes only the 10000
            // others.
            Assert.Equal(10002, list.getN());
            Assert.Equal("10000", lines[0]);
            string[] ids = lines.Skip(1).Select(l => l.Split('\t')[0]).ToArray();
            Assert.Equal(10000, ids.Length);
            Assert.DoesNotContain("r5", ids);
            Assert.DoesNotContain("r10001", ids);
            // r0 and r10000 check that the first record and the last surviving one are kept.
            Assert.Contains("r0", ids);
            Assert.Contains("r10000", ids);
        }

        private static VideoFingerPrint80 fingerprint(string id, int[][] rows, int interval)
        {
            VideoFingerPrint80 fp = new VideoFingerPrint80();
            fp.init(rows.Length, rows[0].Length);
            for (int i = 0; i < rows.Length; i++) fp.addElement(i, rows[i]);
            fp.setID(id);
            // The length in seconds is rows times interval: 12 rows at 500 ms give 6 s, and 5 rows
            // give 2.5 s.
            fp.videoLengthInSeconds = rows.Length * interval / 1000f;
            fp.currentIntervalInMilliSeconds = interval;
            return fp;
        }

        [Fact]
        public void Match11ScoresAndPlacesTheShorterVideoWhicheverIsTheUnknown()
        {
            // The fixed seed gives the same values on every run: multiples of 10 from 10 to 100.
            Random r = new Random(8);
            int[][] rows = Enumerable.Range(0, 12).Select(i => Enumerable.Range(0, 10).Select(j => 10 * r.Next(1, 11)).ToArray()).ToArray();
            // part is rows 4 to 8 of full.
            VideoFingerPrint80 full = fingerprint("full", rows, 500), part = fingerprint("part", rows.Skip(4).Take(5).ToArray(), 500);
            VideoFingerPrint80 other = fingerprint("other", Enumerable.Range(0, 5).Select(i => Enumerable.Range(0, 10).Select(j => 10 * r.Next(1, 11)).ToArray()).ToArray(), 500);
            VideoMatchingEngine80 engine = new VideoMatchingEngine80(new RichTextBox());

            VideoResult r1 = engine.findMatch11(part, full), r2 = engine.findMatch11(full, part);

            // Start and length count rows: part sits at row 4 of full for 5 rows, with score 100.
            Assert.Equal(new[] { "full", "100", "4", "5" }, new[] { r1.getVideoID(0), r1.getVideoScore(0), r1.getVideoStartInFrameNumber(0), r1.getVideoMatchedLengthInFrameNumber(0) });
            // Swapping the arguments still places part at row 4 of full.
            Assert.Equal(new[] { "100", "4" }, new[] { r2.getVideoScore(0), r2.getVideoStartInFrameNumber(0) });
            // An unrelated fingerprint gives null in either direction.
            Assert.Null(engine.findMatch11(other, full));
            Assert.Null(engine.findMatch11(full, other));
        }
    }
}
