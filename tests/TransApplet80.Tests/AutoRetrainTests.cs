/*
 * Runs the autoretrain command through Peldador.Program.run on new temporary folders of
 * placeholder files. It then checks what the command leaves behind: renamed files, the match.txt
 * pair list, a.txt inside each folder, and a status file beside each folder. makeFolder builds
 * each case from relative paths, so one call can spread files over several subfolders.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

// Windows Forms and libgdiplus under Mono are not safe to drive from several test threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TransApplet80.Tests
{
    public class AutoRetrainTests
    {
        private static string makeFolder(params string[] files)
        {
            // A random name under the temp path gives each test its own root folder, so runs never
            // see one another's files.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            foreach (string f in files)
            {
                // Each path may name a subfolder ("cat/c1.jpg"), so that folder is created before
                // the file is written.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, f)));
                // The content is just "x", not image data.
                File.WriteAllText(Path.Combine(folder, f), "x");
            }
            return folder;
        }

        [Fact]
        public void AutoretrainRenamesPairsAndMarksEachFolderDone()
        {
            string folder = makeFolder("cat/c1.jpg", "cat/c2.jpg", "cat/c3.jpg");
            RichTextBox box = new RichTextBox();

            // A return of 0 is the success code.
            Assert.Equal(0, Peldador.Program.run(new[] { "autoretrain", folder }, box));

            string[] files = Directory.GetFiles(Path.Combine(folder, "cat"), "*.jpg");
            Assert.Equal(3, files.Length);
            Assert.All(files, f => Assert.StartsWith("cat_", Path.GetFileName(f)));
            // The first line of match.txt is the row count. Each row after it is tab-separated:
            // index, first name, second name.
            string[] match = File.ReadAllLines(Path.Combine(folder, "match.txt"));
            Assert.Equal("3", match[0]);
            for (int i = 0; i < 3; i++)
            {
                string[] cols = match[1 + i].Split('\t');
                // Row i is set against row 2 - i. With 3 rows, row 0's first name must equal row
                // 2's second name, and the middle row is checked against itself.
                string[] mirror = match[3 - i].Split('\t');
                Assert.Equal(i.ToString(), cols[0]);
                Assert.Equal(cols[1], mirror[2]);
            }
            // The a.txt inside the folder repeats match.txt's first row.
            Assert.Equal(match[1], File.ReadAllLines(Path.Combine(folder, "cat", "a.txt"))[0]);
            // "1" in cat.txt is the done mark that the next test relies on.
            Assert.Equal("1", File.ReadAllText(Path.Combine(folder, "cat.txt")));
            Assert.Contains("3  matched.", box.Text);
        }

        // a file without an extension keeps its whole name in match.txt
        [Fact]
        public void AutoretrainSkipsAFolderWhoseStatusIsDone()
        {
            string folder = makeFolder("cat/c1.jpg", "dog/d1.jpg", "dog/d2.jpg", "dog/d3");
            // Writing "1" first marks cat as done. Its c1.jpg must therefore keep its name, and
            // the count of 3 comes from dog's three files alone.
            File.WriteAllText(Path.Combine(folder, "cat.txt"), "1");

            Assert.Equal(0, Peldador.Program.run(new[] { "autoretrain", folder }, new RichTextBox()));

            Assert.True(File.Exists(Path.Combine(folder, "cat", "c1.jpg")));
            string[] match = File.ReadAllLines(Path.Combine(folder, "match.txt"));
            Assert.Equal("3", match[0]);
            Assert.Contains(match, line => line.Contains("\tdog_d3\t"));
        }
    }
}
