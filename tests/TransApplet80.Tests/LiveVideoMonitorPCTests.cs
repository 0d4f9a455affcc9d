/*
 * Runs the livevideo and monitorpc commands on a folder of PNG frames named 0.png, 1.png and so
 * on. The tests check the per-frame lines each command prints. Frames are drawn with
 * ImageFilterTests.draw: a white frame with a blue centre, or an all-black one.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TransApplet80.Tests
{
    public class LiveVideoMonitorPCTests
    {
        // a new folder with the images, named 0.png, 1.png, …
        private static string folder(params Bitmap[] images)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            for (int i = 0; i < images.Length; i++) images[i].Save(Path.Combine(dir, i + ".png"), ImageFormat.Png);
            return dir;
        }

        private static Bitmap bright(int w, int h)
        {
            return ImageFilterTests.draw(w, h, Color.White, Color.Blue, new Rectangle(w / 4, h / 4, w / 2, h / 2));
        }

        [Fact]
        public void LivevideoReportsEachFrameOfTheCameraFolder()
        {
            string dir = folder(bright(40, 30), bright(50, 40), bright(60, 50));
            RichTextBox box = new RichTextBox();

            Assert.Equal(0, Peldador.Program.run(new[] { "livevideo", dir }, box));

            // Frame lines read "frame <n> <width>x<height>", so the third word is the size.
            // Distinct lets a frame be reported more than once.
            string[] frames = box.Text.Split('\n').Where(l => l.StartsWith("frame ")).Select(l => l.Split(' ')[2]).ToArray();
            Assert.Equal(new[] { "40x30", "50x40", "60x50" }, frames.Distinct().OrderBy(s => s));
        }

        [Fact]
        public void MonitorpcRunsEachFrameUpToTheExpiryCheck()
        {
            // The middle frame is all black and the other two are bright.
            string dir = folder(bright(64, 48), ImageFilterTests.draw(64, 48, Color.Black), bright(64, 48));
            RichTextBox box = new RichTextBox();

            Assert.Equal(0, Peldador.Program.run(new[] { "monitorpc", dir, Path.Combine(dir, "alert") }, box));

            string[] steps = box.Text.Split('\n').Where(l => l.StartsWith("2.")).ToArray();
            // The black frame stops at step 2.1, and both bright frames reach the 2.2 expiry step.
            // The steps are listed in the order the frames were read.
            Assert.Equal(new[] { "2.2 Test version expired!", "2.1 Everning Images skipped!", "2.2 Test version expired!" }, steps);
            // All 3 frames are counted, and the warning light ends on Control.
            Assert.Contains("3 frames\nWarning light: Control", box.Text);
        }
    }
}
