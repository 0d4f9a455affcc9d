/*
 * Tests the program's video reading end to end. Each test has the ffmpeg command line build a
 * small AVI in a fresh temp folder. It then runs the program's video2images or videoframes job, or
 * drives the two input classes directly. It checks the file names, the printed text and which
 * frame came back. A counting video stores each frame's index in its colour, so frameIndex can
 * tell which frame a call returned. ffmpeg must be on the PATH.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.FlvInputB80;
using Xunit;

namespace TransApplet80.Tests
{
    public class VideoInputTests
    {
        internal static void ffmpeg(string arguments)
        {
            // -nostdin stops ffmpeg waiting on console input and -y lets it overwrite, so the call
            // cannot block; any nonzero exit fails the test.
            ProcessStartInfo si = new ProcessStartInfo("ffmpeg", "-v error -nostdin -y " + arguments);
            si.UseShellExecute = false;
            Process p = Process.Start(si);
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        // v.avi in a new folder, made by ffmpeg from a lavfi source
        private static string makeVideo(string source, string codec)
        {
            // The random subfolder keeps each test's video and output apart from the others.
            string video = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "v.avi");
            Directory.CreateDirectory(Path.GetDirectoryName(video));
            ffmpeg("-f lavfi -i \"" + source + "\" -c:v " + codec + " " + video);
            return video;
        }

        // 62 frames (2.48 s); frame n is the colour (3n, 100, 255-3n), stored losslessly
        private static string makeCountingVideo()
        {
            // 2.48 s at 25 fps gives 62 frames, and R reaches only 3*61 = 183, so no channel
            // wraps; ffv1 and gbrp keep the colours exact.
            return makeVideo("nullsrc=s=90x50:r=25:d=2.48,format=gbrp,geq=r='3*N':g=100:b='255-3*N'", "ffv1");
        }

        private static int frameIndex(Bitmap b)
        {
            // This is the centre pixel of a 90x50 frame. G and B confirm it is a counting frame,
            // and R/3 gives n, e.g. R=75 means frame 25.
            Color c = b.GetPixel(45, 25);
            Assert.Equal(100, c.G);
            Assert.Equal(255 - c.R, c.B);
            return c.R / 3;
        }

        [Fact]
        public void Video2imagesWritesAJpegASecondShowingThatSecond()
        {
            string video = makeVideo("testsrc=size=90x50:rate=25:duration=3", "mpeg4");
            string dir = Path.Combine(Path.GetDirectoryName(video), "images");

            Assert.Equal(0, Peldador.Program.run(new[] { "video2images", video, dir }, new RichTextBox()));

            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            // A 3 s video gives one image per second, named by second times 100 in seven digits,
            // so an ordinal sort puts them in time order.
            Assert.Equal(new[] { "v.0000100.jpg", "v.0000200.jpg", "v.0000300.jpg" }, Array.ConvertAll(files, Path.GetFileName));
            string reference = Path.Combine(dir, "ref.png");
            // select picks frame 25, the one at 1 s, as the reference for the second image; the
            // comma is escaped for the filter syntax.
            ffmpeg("-i " + video + " -vf \"select=eq(n\\,25)\" -frames:v 1 " + reference);
            using (Bitmap b = new Bitmap(files[1]))
            using (Bitmap r = new Bitmap(reference))
            {
                Assert.Equal(r.Size, b.Size);
                long diff = 0;
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color p = b.GetPixel(x, y), q = r.GetPixel(x, y);
                        diff += Math.Abs(p.R - q.R) + Math.Abs(p.G - q.G) + Math.Abs(p.B - q.B);
                    }
                // JPEG is lossy, so only the mean per-channel difference is bounded, at 12 out of
                // 255.
                Assert.InRange(diff / (3.0 * b.Width * b.Height), 0, 12);
            }

            // with a picture box, the second 0 image stays shown
            PictureBox box = new PictureBox();
            Peldador.TransApplet80.FlvInputA80.VideoInput80 input = new Peldador.TransApplet80.FlvInputA80.VideoInput80(dir);
            Assert.True(input.setVideoFile(video));
            Assert.True(input.videoToImages(box));
            Assert.Equal(90, box.Image.Width);
        }

        [Fact]
        public void VideoframesPrintsTheCountTheSecondsAndAFrameASecond()
        {
            string video = makeVideo("testsrc=size=90x50:rate=25:duration=2", "mpeg4");
            RichTextBox box = new RichTextBox();

            Assert.Equal(0, Peldador.Program.run(new[] { "videoframes", video }, box));

            // 50 frames at 25 fps is 2 s, and one line is printed for each of frames 25 and 50.
            Assert.Equal("50 frames, 2 seconds\nframe 25: 90x50\nframe 50: 90x50\n", box.Text);
        }

        [Fact]
        public void SecondsPickFrameSecondsTimes25AndGoingBackReopens()
        {
            string video = makeCountingVideo();
            Peldador.TransApplet80.FlvInputA80.VideoInput80 input = new Peldador.TransApplet80.FlvInputA80.VideoInput80(Path.GetDirectoryName(video));
            Assert.True(input.setVideoFile(video));

            // Times map to frame t*25: 1 gives 25, 1.2 gives 30, 2.44 gives 61, and 2.48 is past
            // the last frame, so it gives null.
            Assert.Equal(2.48f, input.getNumberOfSeconds());
            Bitmap first = input.getBitmap(1);
            Assert.Equal(25, frameIndex(first));
            Assert.Equal(30, frameIndex(input.getBitmap(1.2f)));
            // Going back to an earlier time reopens the file.
            Assert.Equal(0, frameIndex(input.getBitmap(0)));
            Assert.Equal(61, frameIndex(input.getBitmap(2.44f)));
            // A bitmap already returned is not changed by later reads.
            Assert.Equal(25, frameIndex(first));
            Assert.Null(input.getBitmap(2.48f));

            // a second video on the same input is counted anew
            Assert.True(input.setVideoFile(makeVideo("testsrc=size=90x50:rate=25:duration=3", "mpeg4")));
            // The count is 3 s here, not the 2.48 left from the first video.
            Assert.Equal(3f, input.getNumberOfSeconds());
        }

        [Fact]
        public void AdvanceTakesASecondToTheEndOfTheListAndResetStartsOver()
        {
            FlvInputB80 input = new FlvInputB80(makeCountingVideo(), new RichTextBox());
            Assert.Equal(62, input.getNumberOfFrames());

            Assert.True(input.reset());
            input.advance();
            // After reset, one advance lands on the 25th frame, which is index 24.
            Assert.Equal(24, frameIndex(input.currentItem()));
            Assert.True(input.reset());
            List<int> seen = new List<int>();
            while (!input.endOfList())
            {
                input.advance();
                seen.Add(frameIndex(input.currentItem()));
            }
            // Each step moves 25 frames (24, then 49), and the third stops at the last frame, 61,
            // instead of 74.
            Assert.Equal(new[] { 24, 49, 61 }, seen);
            // The frame number here counts from 1, so the last frame reads 62.
            Assert.Equal(62, input.currentFrameNumber());
        }

        [Fact]
        public void AMissingVideoFailsBothJobs()
        {
            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".avi");

            // Each job returns 1 when the file cannot be opened.
            Assert.Equal(1, Peldador.Program.run(new[] { "video2images", missing, Path.GetTempPath() }, new RichTextBox()));
            Assert.Equal(1, Peldador.Program.run(new[] { "videoframes", missing }, new RichTextBox()));
        }
    }
}
