using System;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Peldador.TransApplet80.ColorSegment;
using EntryPoint80 = Peldador.TransApplet80.EntryPoint80.EntryPoint80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignatureFilterSegment80;
using Peldador.TransApplet80.ModelBasedSegments;
using Peldador.TransApplet80.SampleSegment;
using Peldador.TransApplet80.SampleSegments;
using Peldador.TransApplet80.HarrSegment;
using Peldador.TransApplet80.HistogramSegment;
using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.IsATypeImage;
using Peldador.TransApplet80.MatchingEngineSorted80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.MatchingEngineUS80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.SignatureGenerator80;
using Peldador.TransApplet80.SortinEngine80;
using Peldador.TransApplet80.TrainingPostProcessing;
using Peldador.TransApplet80.UnsupervisedFilter80;
using SortedEngine = Peldador.TransApplet80.MatchingEngineSorted80.MatchingEngine;

namespace Peldador
{
    // The start: as 021's Dos70, each command creates the real classes with a RichTextBox that is
    // never shown, runs one job and writes the box's text to the console.
    public static class Program
    {
        private static readonly string[,] commands =
        {
            { "signature", "signature <image>: the image's signature (EntryPoint80's signature filter)" },
            { "signatures", "signatures <folder> <library.txt>: a signature library of the folder's images" },
            { "match11", "match11 <image1> <image2>: 1:1 match through the neural filter (012)" },
            { "match1n", "match1n <image> <library.txt>: 1:N match against a signature library, best first" },
            { "matchnm", "matchnm <library1.txt> <library2.txt> <output>: N:M match, written to output, .htm and .html" },
            { "tagnm", "tagnm <library1.txt> <library2.txt> <output>: gives each library1 record the key words of its best library2 match" },
            { "diagnosis11", "diagnosis11 <image1> <image2>: 1:1 match with the comparison of each attribute" },
            { "retrain", "retrain <library.txt> <match.txt>: trains the neural filter on the pairs of match.txt" },
            { "us11", "us11 <image1> <image2>: 1:1 match through the unsupervised filter (024 over 032's engine)" },
            { "us1n", "us1n <image> <library.txt>: 1:N match through 032's unsupervised engine, best first" },
            { "usnm", "usnm <library1.txt> <library2.txt> <output>: 032's N:M, written to output, .htm and .html" },
            { "sorted11", "sorted11 <image1> <image2>: 1:1 match through 045's sorted engine" },
            { "sorted1n", "sorted1n <image> <library.txt>: 1:N match through 045's sorted engine (the library sorted on attribute 0 first)" },
            { "sortednm", "sortednm <library1.txt> <library2.txt> <output>: 045's N:M, written to output, .htm and .html" },
            { "sorteddiagnosis", "sorteddiagnosis <image1> <image2>: 045's diagnosis: both signatures and the first attribute out of bounds" },
            { "smooth", "smooth <input> <output> <working folder> [max]: 1-2-1 moving average of a training file's curves (052)" },
            { "autoretrain", "autoretrain <folder>: prepares a folder of class subfolders for retraining (019)" },
            { "harrsegment", "harrsegment <key image> <source image>: where the key appears in the source (015, Haar filter 031)" },
            { "samplesegment", "samplesegment <search image> <sample image>: the areas of the search image that look like the sample (049)" },
            { "samplesegments", "samplesegments <sample image> <folder>: the areas like the sample in each image of the folder (050)" },
            { "modelsegment", "modelsegment <image>...: model-based segments (connection, histogram, colour, hue) of the images (046)" },
            { "segmentlibrary", "segmentlibrary <model|sample|modelimages|sampleimages> <output> [<sample image>] <image>...: segment signature library or segment images (038)" },
            { "colorsegment", "colorsegment <image>: colour segments of an image (004)" },
            { "histogramsegment", "histogramsegment <image>: segments of an image from its projection histograms (036)" },
            { "isatype", "isatype <image>: dark-frame percentage and processed images of an image (040)" },
            { "video2images", "video2images <video> <folder>: writes a JPEG a second of the video into the folder (033)" },
            { "videoframes", "videoframes <video>: reads the video a second at a time and prints each frame's size (013)" },
            { "polyapplet80", "polyapplet80 [-s symmetry 0-6] [-r representation 0-5] <train image> <image>...: trains the ABM (023) on the first image, then matches each image; prints the scores" },
            { "polyappletroi", "polyappletroi [-s symmetry 0-6] [-r representation 0-5] <train image> <image>: trains the ABM (023), then prints the regions of the image like it" },
            { "polyapplet70", "polyapplet70 [-s symmetry 0-6] [-r representation 0-5] <train image> <image>...: polyapplet80 through the older shell (001)" },
        };

        private static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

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
                case "us11":
                case "sorted11":
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    return command == "us11" ? us11(args[1], args[2], display) : sorted11(args[1], args[2], display);
                case "us1n":
                case "sorted1n":
                    if (args.Length != 3 || !File.Exists(args[1])) return usage(command);
                    return command == "us1n" ? us1N(args[1], args[2], display) : sorted1N(args[1], args[2], display);
                case "usnm":
                    if (args.Length != 4) return usage(command);
                    return usNM(args[1], args[2], args[3], display);
                case "sortednm":
                    if (args.Length != 4) return usage(command);
                    return sortedNM(args[1], args[2], args[3], display);
                case "sorteddiagnosis":
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    return sortedDiagnosis(args[1], args[2], display);
                case "smooth":
                    if (!(args.Length == 4 || args.Length == 5 && args[4] == "max") || !File.Exists(args[1]) || !Directory.Exists(args[3])) return usage(command);
                    return smooth(args[1], args[2], args[3], args.Length == 5, display);
                case "autoretrain":
                    if (args.Length != 2) return usage(command);
                    return ok(new TransApplet80.AutoRetrain.AutoRetrain(display).start(args[1]));
                case "harrsegment":
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    return harrSegment(args[1], args[2], display);
                case "samplesegment":
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    return segments(new SampleSegment(display, script(display)).getSampleSegment(new Bitmap(args[1]), new Bitmap(args[2])), display);
                case "samplesegments":
                    if (args.Length != 3 || !File.Exists(args[1]) || !Directory.Exists(args[2])) return usage(command);
                    return segments(new SampleSegments(display, new PictureBox(), script(display)).getSampleSegment(images(args[2]), new Bitmap(args[1])), display);
                case "modelsegment":
                    if (args.Length < 2) return usage(command);
                    return segments(new ModelBasedSegments(display, new PictureBox(), script(display)).getModelSegment(args.Skip(1).ToArray()), display);
                case "segmentlibrary":
                    return segmentLibrary(args, display);
                case "colorsegment":
                    if (args.Length != 2) return usage(command);
                    return colorSegment(args[1], display);
                case "histogramsegment":
                    if (args.Length != 2 || !File.Exists(args[1])) return usage(command);
                    return histogramSegment(args[1], display);
                case "isatype":
                    if (args.Length != 2 || !File.Exists(args[1])) return usage(command);
                    return isAType(args[1], display);
                case "signature":
                    if (args.Length != 2 || !File.Exists(args[1])) return usage(command);
                    return signature(args[1], display);
                case "signatures":
                    if (args.Length != 3 || !Directory.Exists(args[1])) return usage(command);
                    return signatures(args[1], args[2], display);
                case "match11":
                case "diagnosis11":
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    return match11(args[1], args[2], command == "diagnosis11", display);
                case "match1n":
                    if (args.Length != 3 || !File.Exists(args[1])) return usage(command);
                    return match1N(args[1], args[2], display);
                case "matchnm":
                    if (args.Length != 4) return usage(command);
                    return ok(script(display).neuralFilter.findMatchNM(args[1], args[2], args[3]));
                case "tagnm":
                    if (args.Length != 4) return usage(command);
                    return ok(script(display).neuralFilter.findTagNM(args[1], args[2], args[3]));
                case "retrain":
                    if (args.Length != 3) return usage(command);
                    return ok(script(display).neuralFilter.retraining(args[1], args[2]));
                case "video2images":
                    if (args.Length != 3) return usage(command);
                    return ok(video2images(args[1], args[2], display));
                case "videoframes":
                    if (args.Length != 2) return usage(command);
                    return ok(videoframes(args[1], display));
                case "polyapplet80":
                case "polyappletroi":
                case "polyapplet70":
                    return polyApplet(args, display);
                default:
                    Console.Error.WriteLine("unknown command: " + command + " (help lists the commands)");
                    return 2;
            }
        }

        // the filter graph as the live monitors set it up: EntryPoint80 with the ImageFinder Lite preset
        private static EntryPoint80 script(RichTextBox display)
        {
            EntryPoint80 script = new EntryPoint80(display);
            script.tranAppletPara.setImageFinderLite(script.imagePreProcessingFilter, script.imageProcessingFilter, script.reductionFilter, script.signatureFilter);
            return script;
        }

        private static ImageSignature80 signature(EntryPoint80 script, string image)
        {
            return script.signatureFilter.getSignature(image, new Helper80(null).getIDFromFileName(Path.GetFileName(image)), 0, 0, 0, 0);
        }

        private static int signature(string image, RichTextBox display)
        {
            ImageSignature80 s = signature(script(display), image);
            if (s == null) return 1;
            display.AppendText(s.toString() + "\n");
            return 0;
        }

        private static int signatures(string folder, string libraryFile, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageLibrary lib = new ImageLibrary(display);
            foreach (string f in images(folder)) lib.addSignature(signature(script, f));
            if (!lib.backup(libraryFile)) return 1;
            display.AppendText(lib.getNumberOfSigutures() + " signatures written to " + libraryFile + "\n");
            return 0;
        }

        private static int match11(string image1, string image2, bool diagnosis, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageSignature80 s1 = signature(script, image1), s2 = signature(script, image2);
            Results_1N r = diagnosis ? script.neuralFilter.findMatch11_Diagnosis(s1, s2) : script.neuralFilter.findMatch11(s1, s2);
            if (r == null) return 1;
            int score = int.Parse(r.getScore(0));
            display.AppendText("Score = " + score + ", threshold = " + script.neuralFilter.getThreshold()
                + (score > 0 && score >= script.neuralFilter.getThreshold() ? ": match" : ": no match") + "\n");
            return 0;
        }

        private static int match1N(string image, string libraryFile, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            Results_1N r = script.neuralFilter.findMatch1N(signature(script, image), libraryFile);
            if (r == null) return 1;
            display.AppendText(r.getNumberOfMatches() + " matches (ID, name, path, score, x, y, w, h):\n" + r.toStringNN());
            return 0;
        }

        // 015 keeps its key and candidate images in the program's temp folder; the neural filter is set
        // as 044's setting_ImageFinderSeg sets it for segment search
        private static int harrSegment(string key, string source, RichTextBox display)
        {
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "temp"));
            EntryPoint80 script = Program.script(display);
            script.neuralFilter.setThreshold(0);
            script.neuralFilter.setNeuralFilterFaultScale(50);
            script.neuralFilter.setBlurring(40);
            script.neuralFilter.setSensitivity(80);
            HarrSegment hs = new HarrSegment(display);
            hs.setImageSignatureFilter(script.signatureFilter);
            hs.setNeuralFilter(script.neuralFilter);
            Results_1N r = hs.match11(new Bitmap(key), new Bitmap(source), new Helper80(null).getIDFromFileName(Path.GetFileName(source)),
                new Helper80(null).getDirectory(source), Path.GetFileName(source), new PictureBox());
            if (r == null) return 1;
            display.AppendText(r.getNumberOfMatches() + " places (ID, name, path, score, x, y, w, h):\n" + r.toStringNN());
            return 0;
        }

        private static int segments(Results_1N r, RichTextBox display)
        {
            if (r == null) return 1;
            display.AppendText(r.getNumberOfMatches() + " segments (ID, name, path, score, x, y, w, h):\n" + r.toStringNN());
            return 0;
        }

        // 038: the single-image form for one image, the array form for several
        private static int segmentLibrary(string[] args, RichTextBox display)
        {
            string[] jobs = { "model", "sample", "modelimages", "sampleimages" };
            bool sample = args.Length > 1 && args[1].StartsWith("sample");
            int first = sample ? 4 : 3;
            if (args.Length <= first || !jobs.Contains(args[1]) || (sample && !File.Exists(args[3]))) return usage(args[0]);
            ImageSignatureFilterSegment80 s = new ImageSignatureFilterSegment80(display, script(display));
            string output = args[2];
            string[] inputs = args.Skip(first).ToArray();
            bool one = inputs.Length == 1;
            switch (args[1])
            {
                case "model":
                    return ok(one ? s.getSegmentLibrary_Modelbased(inputs[0], output) : s.getSegmentLibrary_Modelbased(inputs, output));
                case "sample":
                    return ok(one ? s.getSegmentLibrary_Samplebased(inputs[0], args[3], output) : s.getSegmentLibrary_Samplebased(inputs, args[3], output));
                case "modelimages":
                    return ok(one ? s.getImageFiles_Modelbased(inputs[0], output) : s.getImageFiles_Modelbased(inputs, output));
                default:
                    return ok(one ? s.getImageFiles_Samplebased(inputs[0], args[3], output) : s.getImageFiles_Samplebased(inputs, args[3], output));
            }
        }

        private static string[] images(string folder)
        {
            string[] files = Directory.GetFiles(folder).Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray();
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        // The unsupervised setting: 047's fault scale (an attribute may differ by 50 %) and threshold (0),
        // scores 0..100, and room for a shifted copy (10 attributes out of tolerance, sensitivity 200).
        private static UnsupervisedFilter unsupervised(UnsupervisedFilter f)
        {
            f.setUnsupervisedFilterFaultScale(50);
            f.setThreshold(0);
            f.setUseRelativeScore(1);
            f.setBlurring(10);
            f.setSensitivity(200);
            return f;
        }

        private static MatchingEngineUS80 unsupervised(RichTextBox display)
        {
            MatchingEngineUS80 me = new MatchingEngineUS80(display);
            me.setUnserpervisedScale(50);
            me.setThreshold(0);
            me.setUseRelativeScore(1);
            me.setBlurring(10);
            me.setSensitivity(200);
            return me;
        }

        private static int us11(string image1, string image2, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageSignature80 s1 = signature(script, image1), s2 = signature(script, image2);
            if (s1 == null || s2 == null) return 1;
            return score11(unsupervised(script.unsupervisedFilter).findMatch11(s1, s2), display);
        }

        // one row with the score when the signatures compare, none when they don't
        private static int score11(Results_1N r, RichTextBox display)
        {
            if (r == null) return 1;
            display.AppendText(r.getNumberOfMatches() == 0 ? "No match\n" : "Score = " + r.getScore(0) + ": match\n");
            return 0;
        }

        private static int us1N(string image, string libraryFile, RichTextBox display)
        {
            ImageSignature80 s = signature(script(display), image);
            ImageLibrary lib = new ImageLibrary(display);
            if (s == null || !lib.load(libraryFile)) return 1;
            MatchingEngineUS80 me = unsupervised(display);
            me.setLibrary(lib);
            Results_1N r = me.findMatch_US(s);
            display.AppendText(r.getNumberOfMatches() + " matches (ID, name, path, score, x, y, w, h):\n" + r.toStringNN());
            return 0;
        }

        private static int usNM(string library1, string library2, string output, RichTextBox display)
        {
            return total(unsupervised(display).findMatchNM(library1, library2, output), output, display);
        }

        // the N:M reports end with the total
        private static int total(bool done, string output, RichTextBox display)
        {
            if (!done) return 1;
            display.AppendText(File.ReadLines(output).Last() + "\n");
            return 0;
        }

        // 045's engine with the neural filter's starting bounds and setting (blurring 3, sensitivity 2,
        // relative scores) and 045's threshold (0)
        private static SortedEngine sorted(int nAttributes, RichTextBox display)
        {
            SortedEngine me = new SortedEngine(display);
            me.setNFTraining(new MatchingEngineTraining80(nAttributes, new MessageWindow(display)));
            me.setBFTraining(new MatchingEngineTrainingBF80(nAttributes));
            me.setBlurring(3);
            me.setSensitivity(2);
            me.setUseRelativeScore(1);
            return me;
        }

        private static int sorted11(string image1, string image2, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageSignature80 s1 = signature(script, image1), s2 = signature(script, image2);
            if (s1 == null || s2 == null) return 1;
            return score11(sorted(s1.getNumberOfAttributes(), display).findMatch11(s1, s2), display);
        }

        private static int sorted1N(string image, string libraryFile, RichTextBox display)
        {
            ImageSignature80 s = signature(script(display), image);
            ImageLibrary lib = new ImageLibrary(display);
            if (s == null || !lib.load(libraryFile) || !new SortingEngine(display).sort(lib)) return 1;
            SortedEngine me = sorted(s.getNumberOfAttributes(), display);
            me.setLibrarySorted(lib);
            Results_1N r = me.findMatch(s);
            display.AppendText(r.getNumberOfMatches() + " matches (ID, name, path, score, x, y, w, h):\n" + r.toStringNN());
            return 0;
        }

        private static int sortedNM(string library1, string library2, string output, RichTextBox display)
        {
            ImageLibrary lib2 = new ImageLibrary(display);
            if (!lib2.load(library2)) return 1;
            return total(sorted(lib2.getList().getM(), display).findMatchNM(library1, lib2, output), output, display);
        }

        private static int sortedDiagnosis(string image1, string image2, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageSignature80 s1 = signature(script, image1);
            if (s1 == null) return 1;
            MatchingEngineSortedLayer layer = new MatchingEngineSortedLayer(sorted(s1.getNumberOfAttributes(), display));
            int result = new MatchingEngineSortedDiagonosis(new SignatureGenerator(script.signatureFilter), layer).runDiagonosis(image1, image2);
            display.AppendText("Diagnosis = " + result + "\n");
            return result < 0 ? 1 : 0;
        }

        private static int smooth(string input, string output, string workingFolder, bool max, RichTextBox display)
        {
            DataStructurePostProcessing p = new DataStructurePostProcessing(display);
            string folder = workingFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return ok(max ? p.p1Toq1Max(input, output, folder) : p.p1Toq1(input, output, folder));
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

        // The ABM shells set up as the options say (the symmetry over the whole grid: the grid as one row for
        // the 1D symmetries 1 and 2), trained on the first image and matched with the others.
        private static int polyApplet(string[] args, RichTextBox display)
        {
            int[] option = { 0, 0 };
            int i = 1;
            for (; i + 1 < args.Length && (args[i] == "-s" || args[i] == "-r"); i += 2)
                if (!int.TryParse(args[i + 1], out option[args[i] == "-s" ? 0 : 1])) return usage(args[0]);
            string[] files = args.Skip(i).ToArray();
            if (files.Length < 2 || args[0] == "polyappletroi" && files.Length != 2 || !files.All(File.Exists)) return usage(args[0]);
            if (args[0] == "polyapplet70")
            {
                PolyApplet70.PolyApplet70 abm70 = new PolyApplet70.PolyApplet70(display);
                abm70.setRepresentation(option[1]);
                if (option[0] != 0 && !(abm70.setSymDimension(0, abm70.getNeuralNet() - 1, option[0] <= 2 ? abm70.getNeuralNet() : abm70.getNeuronW(), option[0] <= 2 ? -1 : abm70.getNeuronH()) && abm70.setSymmetry(option[0]))) return 1;
                return polyApplet(files, abm70.getNeuronW(), abm70.train, (p, f) => abm70.match11(p), false, display);
            }
            PolyApplet80.PolyApplet80 abm = new PolyApplet80.PolyApplet80(display);
            abm.setRepresentation(option[1]);
            if (option[0] != 0 && !(abm.setSymDimension(0, abm.getNeuralNet() - 1, option[0] <= 2 ? abm.getNeuralNet() : abm.getNeuronW(), option[0] <= 2 ? -1 : abm.getNeuronH()) && abm.setSymmetry(option[0]))) return 1;
            if (args[0] == "polyapplet80") return polyApplet(files, abm.getNeuronW(), abm.train, (p, f) => abm.match11(p), false, display);
            return polyApplet(files, abm.getNeuronW(), abm.train, (p, f) => abm.getROI(p, new Helper80(null).getDirectory(f), Path.GetFileName(f),
                new Helper80(null).getIDFromFileName(Path.GetFileName(f))), true, display);
        }

        private static int polyApplet(string[] files, int w, Func<char[], bool> train, Func<char[], string, Results_1N> match, bool roi, RichTextBox display)
        {
            char[] t = pattern(files[0], w, display);
            if (t == null || !train(t)) return 1;
            foreach (string f in files.Skip(1))
            {
                char[] p = pattern(f, w, display);
                Results_1N r = p == null ? null : match(p, f);
                if (r == null) return 1;
                if (roi) display.AppendText(r.getNumberOfMatches() + " regions (ID, name, path, score, x, y, w, h in cells):\n" + r.toStringNN());
                else display.AppendText(Path.GetFileName(f) + ": " + (r.getNumberOfMatches() == 0 ? "score 0, no match" : "score " + r.getScore(0)
                    + ", best draw at " + r.getX(0) + ", " + r.getY(0) + ", " + r.getW(0) + " x " + r.getH(0) + " cells") + "\n");
            }
            return 0;
        }

        // 034's grey grid of the image over the network's w x w cells, as '0' (light) .. '9' (dark)
        private static char[] pattern(string image, int w, RichTextBox display)
        {
            TransApplet80.HarrFilter.GetPixelArrayFromImage g = new TransApplet80.HarrFilter.GetPixelArrayFromImage(new Helper80(display));
            if (!g.setImage(new Bitmap(image), 0, 5, 0)) return null;
            return g.getArrayGray(w, 0.25f).Select(v => v > 48 ? (char)('1' + Math.Min(8, (v - 49) * 9 / 207)) : '0').ToArray();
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
