/*
 * Runs the monitoring commands over folders of synthetic frames and checks their printed log, the
 * alert snapshots they save and the masked images they write. The frames reach the monitor either
 * through the PELDADOR_CAMERA_DIR environment variable or as a folder argument, and each command
 * prints into a RichTextBox whose text is then matched. The last frame of each folder is a
 * different scene, so a monitor that compares frames sees one change at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using static TransApplet80.Tests.ImageFilterTests;

namespace TransApplet80.Tests
{
    public class MonitorTests
    {
        private static string run(params string[] args)
        {
            RichTextBox box = new RichTextBox();
            Assert.Equal(0, Peldador.Program.run(args, box));
            return box.Text;
        }

        private static string temp()
        {
            // Only a path is made here; callers create the folder, or leave that to the command
            // under test.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        // a scene whose block moves a little from frame to frame; the last frame is another scene
        private static string frames(int n)
        {
            string dir = temp();
            Directory.CreateDirectory(dir);
            // Frames 0..n-1 move the black block 1 pixel to the right each time, and frame n is a
            // different scene, so n + 1 files are written.
            for (int i = 0; i < n; i++)
                draw(200, 150, Color.FromArgb(208, 208, 208), Color.Black, new Rectangle(20 + i, 40, 50, 50),
                    Color.FromArgb(64, 64, 64), new Rectangle(120, 60, 40, 60)).Save(Path.Combine(dir, "f" + i + ".png"));
            draw(200, 150, Color.FromArgb(208, 208, 208), Color.Black, new Rectangle(10, 10, 180, 60)).Save(Path.Combine(dir, "f" + n + ".png"));
            return dir;
        }

        // over the HiKong camera (the default) and the Dahua one
        [Fact]
        public void MonitorregionRaisesTheAlarmWhenTheSceneChanges()
        {
            // The variable is set for the whole process and stays set after this test.
            Environment.SetEnvironmentVariable("PELDADOR_CAMERA_DIR", frames(7));
            // Runs once with no camera argument and once with the other camera's argument.
            foreach (string[] camera in new[] { new string[0], new[] { "dahua" } })
            {
                string alert = temp();

                // The six-point region is passed as one space-separated argument, followed by the
                // alert folder.
                string text = run(new[] { "monitorregion" }.Concat(camera).Concat(new[] { "5,5 95,5 95,50 95,95 5,95 5,50", alert }).ToArray());

                // Frame 6 is the last similar frame and still matches; frame 7 fails against all
                // five stored entries and is copied as an alert, and there is no step 8 because
                // the frames run out.
                Assert.Contains("Step :6\n6. Save to : 6.jpg\nMatching:\n0. 9", text);
                Assert.Contains("Step :7\n7. Save to : 7.jpg\nMatching:\n0. No Match!\n1. No Match!\n2. No Match!\n3. No Match!\n4. No Match!\nCopy", text);
                Assert.DoesNotContain("Step :8", text);
                Assert.Contains("Warning light: Red\ngetResulet: False", text);
                Assert.Single(Directory.GetFiles(alert, "Alert_*.jpg"));
            }
        }

        [Fact]
        public void MonitorfullAndMonitorsegmentStopAtTheExpiryCheck()
        {
            string f = frames(2);

            Assert.Contains("2.2 Test version expired!", run("monitorfull", f, temp()));
            Assert.Contains("2.2 Test version expired!", run("monitorsegment", Path.Combine(f, "f0.png"), f, temp()));
            // an alert folder that can't be made: the monitor does not start, nor fail on its worker thread
            string file = temp();
            File.WriteAllText(file, "");
            object failed = null;
            // The AppDomain handler sees exceptions that are unhandled on any thread, including
            // the monitor's worker thread.
            UnhandledExceptionEventHandler onFailure = (o, e) => failed = e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += onFailure;
            Assert.EndsWith("0 frames\nWarning light: Control\ngetResulet: True\n", run("monitorfull", f, Path.Combine(file, "alert") + "/"));
            // Removed before the assert, so that the handler does not stay attached for other
            // tests.
            AppDomain.CurrentDomain.UnhandledException -= onFailure;
            Assert.Null(failed);
        }

        [Fact]
        public void Take5SavesFiveSnapshotsAndNoneFromAnEmptyFolder()
        {
            string alert = temp(), empty = temp();
            Directory.CreateDirectory(empty);
            RichTextBox box = new RichTextBox();

            // frames(3) writes 4 images, and five snapshots are still expected.
            run("take5", frames(3), alert);

            Assert.Equal(5, Directory.GetFiles(alert, "Alert_*.jpg").Length);
            // Called directly, because the run helper asserts exit code 0 and this case must
            // return 1.
            Assert.Equal(1, Peldador.Program.run(new[] { "take5", empty, temp() }, box));
            Assert.Equal("No images in " + empty + "\n", box.Text);
        }

        [Fact]
        public void RetrainmonitorTrainsOnTheRenamedPairs()
        {
            string dir = temp();
            foreach (string c in new[] { "cat", "dog" })
            {
                // Files c0, c1 and d0, d1 sit in their class folders, and the expected IDs join
                // folder and file, as in cat_c0.
                Directory.CreateDirectory(Path.Combine(dir, c));
                for (int i = 0; i < 2; i++)
                    draw(200, 150, Color.White, Color.Black, c == "cat" ? new Rectangle(20 + i, 20, 60, 60) : new Rectangle(100, 70 + i, 80, 40))
                        .Save(Path.Combine(dir, c, c[0] + "" + i + ".jpg"));
            }

            string text = run("retrainmonitor", dir);

            Assert.Contains("4 signatures written to", text);
            Assert.Contains("Pair: cat_c0 - cat_c1", text);
            Assert.Contains("Trained on 4 pairs of 101 attributes.\nRetraining end!", text);
        }

        [Fact]
        public void Crop6AndPolygonmaskWhitenAllOutsideTheRegion()
        {
            // A black 200 x 100 image; the hexagon touches all four edges and the square lies 10
            // pixels in from its corners.
            string image = save(draw(200, 100, Color.Black)), six = temp() + ".png", four = temp() + ".png";

            run("crop6", image, "25,0", "75,0", "100,50", "75,100", "25,100", "0,50", six);
            run("polygonmask", image, "10,10", "90,10", "90,90", "10,90", four);

            using (Bitmap b = new Bitmap(six))
            {
                // (2,2) lies outside the hexagon's top-left edge and must turn white, while the
                // centre (100,50) and (30,50) inside stay black.
                Assert.Equal(255, b.GetPixel(2, 2).R);
                Assert.Equal(0, b.GetPixel(100, 50).R);
                Assert.Equal(0, b.GetPixel(30, 50).R);
            }
            using (Bitmap b = new Bitmap(four))
            {
                // (5,50) lies left of the square's edge at x = 10.
                Assert.Equal(255, b.GetPixel(5, 50).R);
                Assert.Equal(0, b.GetPixel(100, 50).R);
            }
        }

        [Fact]
        public void MotioncleanupMeasuresTheMovingArea()
        {
            string text = run("motioncleanup", save(draw(320, 240, Color.Black, Color.Red, new Rectangle(100, 60, 40, 40))));

            // The 40-pixel block gives 40 / 320 = 12.5 %, printed as 13 %, and 40 / 240 = 16.7 %,
            // printed as 17 %.
            Assert.Contains("X spread = 13 %, Y spread = 17 %", text);
            Assert.InRange(int.Parse(Regex.Match(text, "white pixels = (\\d+) of 10000").Groups[1].Value), 150, 300);
        }
    }
}
