using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Peldador.TransApplet80.ColorSegment;
using Peldador.TransApplet80.HistogramSegment;
using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.IsATypeImage;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador
{
    // The start: as 021's Dos70, each command creates the real classes with a RichTextBox that is
    // never shown, runs one job and writes the box's text to the console.
    public static class Program
    {
        private static readonly string[,] commands =
        {
            { "autoretrain", "autoretrain <folder>: prepares a folder of class subfolders for retraining (019)" },
            { "colorsegment", "colorsegment <image>: colour segments of an image (004)" },
            { "histogramsegment", "histogramsegment <image>: segments of an image from its projection histograms (036)" },
            { "isatype", "isatype <image>: dark-frame percentage and processed images of an image (040)" },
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
                case "colorsegment":
                    if (args.Length != 2) return usage(command);
                    return colorSegment(args[1], display);
                case "histogramsegment":
                    if (args.Length != 2 || !File.Exists(args[1])) return usage(command);
                    return histogramSegment(args[1], display);
                case "isatype":
                    if (args.Length != 2 || !File.Exists(args[1])) return usage(command);
                    return isAType(args[1], display);
                default:
                    Console.Error.WriteLine("unknown command: " + command + " (help lists the commands)");
                    return 2;
            }
        }

        private static int colorSegment(string image, RichTextBox display)
        {
            ColorSegment cs = new ColorSegment(display, new ImagePreProcessing80(display), new ImageProcessing80(), new ReductionFilter80());
            Results_1N r = cs.getConnectionSegment(image);
            if (r == null) return 1;
            display.AppendText(r.getNumberOfMatches() + " segments (ID, name, path, score, x, y, w, h, r, s, keys):\n" + r.toString() + cs.toString());
            return 0;
        }

        private static int histogramSegment(string image, RichTextBox display)
        {
            HistogramSegment hs = new HistogramSegment(display, new ImagePacket80(), new ImagePreProcessing80(display), new ImageProcessing80(), new ReductionFilter80());
            Results_1N r = hs.getHistogramSegment(new Bitmap(image));
            if (r == null) return 1;
            display.AppendText(r.getNumberOfMatches() + " segments (ID, name, path, score, x, y, w, h):\n" + r.toStringNN());
            return 0;
        }

        private static int isAType(string image, RichTextBox display)
        {
            IsATypeOfImage t = new IsATypeOfImage(display);
            t.setImage(new Bitmap(image));
            int black = t.isBlack(40);
            display.AppendText("Percent of black (40 from black) = " + black + (black >= 76 ? ": dark" : ": not dark") + "\n");
            string[] names = { "212", "052", "212_052" };
            Func<Bitmap>[] processing = { t.getProcessedImage212, t.getProcessedImage052, t.getProcessedImage212_052 };
            for (int i = 0; i < names.Length; i++)
            {
                Bitmap b = processing[i]();
                int on = 0;
                foreach (int v in t.getArray()) if (v > 48) on++;
                display.AppendText("Processed image " + names[i] + ": " + b.Width + " x " + b.Height
                    + ", reduced to " + t.getW() + " x " + t.getH() + " with " + on + " cells on\n");
            }
            return 0;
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
