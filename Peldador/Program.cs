using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Peldador
{
    // The start: as 021's Dos70, each command creates the real classes with a RichTextBox that is
    // never shown, runs one job and writes the box's text to the console.
    public static class Program
    {
        private static readonly string[,] commands =
        {
            { "autoretrain", "autoretrain <folder>: prepares a folder of class subfolders for retraining (019)" },
            { "video2images", "video2images <video> <folder>: writes a JPEG a second of the video into the folder (033)" },
            { "videoframes", "videoframes <video>: reads the video a second at a time and prints each frame's size (013)" },
        };

        [STAThread]
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            RichTextBox display = new RichTextBox();
            int rc = run(args, display);
            Console.Write(display.Text);
            return rc;
        }

        // 0 when the job succeeds, 1 when it fails, 2 for a wrong or missing argument
        public static int run(string[] args, RichTextBox display)
        {
            string command = args.Length == 0 ? "help" : args[0];
            switch (command)
            {
                case "help":
                    for (int i = 0; i < commands.GetLength(0); i++) Console.WriteLine(commands[i, 1]);
                    return 0;
                case "autoretrain":
                    if (args.Length != 2) return usage(command);
                    return ok(new TransApplet80.AutoRetrain.AutoRetrain(display).start(args[1]));
                case "video2images":
                    if (args.Length != 3) return usage(command);
                    return ok(video2images(args[1], args[2], display));
                case "videoframes":
                    if (args.Length != 2) return usage(command);
                    return ok(videoframes(args[1], display));
                default:
                    Console.Error.WriteLine("unknown command: " + command + " (help lists the commands)");
                    return 2;
            }
        }

        // 033's export into its images folder, Start/End/Step as 033 defaults them
        private static bool video2images(string video, string folder, RichTextBox display)
        {
            TransApplet80.FlvInputA80.VideoInput80 input = new TransApplet80.FlvInputA80.VideoInput80(Path.GetFullPath(folder));
            if (!input.setVideoFile(video))
            {
                display.AppendText("Cannot open the video: " + video + "\n");
                return false;
            }
            string dir = input.getVideoToImagesDir();
            if (!input.videoToImages())
            {
                display.AppendText(input.getMessage());
                return false;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileNameWithoutExtension(video) + ".*.jpg");
            Array.Sort(files, StringComparer.Ordinal);
            display.AppendText(input.getNumberOfSeconds() + " seconds, " + files.Length + " images in " + dir + "\n");
            foreach (string f in files) display.AppendText(Path.GetFileName(f) + "\n");
            return true;
        }

        // 013 as 030 reads it: reset, then advance 24 frames and take the next, to the end of the list
        private static bool videoframes(string video, RichTextBox display)
        {
            TransApplet80.FlvInputB80.FlvInputB80 input = new TransApplet80.FlvInputB80.FlvInputB80(video, display);
            if (!input.getStatus())
            {
                display.AppendText("Cannot open the video: " + video + "\n");
                return false;
            }
            display.AppendText(input.getNumberOfFrames() + " frames, " + input.getNumberOfSeconds() + " seconds\n");
            input.reset();
            while (!input.endOfList())
            {
                input.advance();
                Bitmap b = input.currentItem();
                display.AppendText("frame " + input.currentFrameNumber() + ": " + (b == null ? "none" : b.Width + "x" + b.Height) + "\n");
            }
            input.free();
            return true;
        }

        private static int ok(bool b)
        {
            return b ? 0 : 1;
        }

        private static int usage(string command)
        {
            for (int i = 0; i < commands.GetLength(0); i++)
                if (commands[i, 0] == command) Console.Error.WriteLine("usage: " + commands[i, 1]);
            return 2;
        }
    }
}
