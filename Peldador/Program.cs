using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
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
            { "livevideo", "livevideo <frames folder>: 017's live camera on the folder; prints each frame that reaches the PictureBox" },
            { "monitorpc", "monitorpc <frames folder> <alert folder>: 042's full-image monitor on the folder's frames; prints its log and the warning light" },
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
                case "livevideo":
                    if (args.Length != 2 || !Directory.Exists(args[1])) return usage(command);
                    return liveVideo(args[1], display);
                case "monitorpc":
                    if (args.Length != 3 || !Directory.Exists(args[1])) return usage(command);
                    return monitorPC(args[1], args[2], display);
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

        // 017 as a host window joins it: the folder is the only camera (the DirectX.Capture stand-in)
        private static int liveVideo(string folder, RichTextBox display)
        {
            int n = images(folder).Length;
            if (n == 0)
            {
                display.AppendText("No images in " + folder + "\n");
                return 1;
            }
            Environment.SetEnvironmentVariable("PELDADOR_CAMERA_DIR", Path.GetFullPath(folder));
            FramePictureBox pictureBox = new FramePictureBox();
            TransApplet80.LiveVideoInput80.LiveVideoInput80 live = new TransApplet80.LiveVideoInput80.LiveVideoInput80(pictureBox, new Panel());
            if (!live.initialization() || !live.attach()) return 1;
            for (int t = 0; t < 1000 && pictureBox.frames.Count < n; t++) Thread.Sleep(10);
            live.detach();
            string[] frames;
            lock (pictureBox.frames) frames = pictureBox.frames.ToArray();
            display.AppendText(frames.Length + " frames reached the PictureBox\n");
            for (int i = 0; i < frames.Length; i++) display.AppendText("frame " + (i + 1) + ": " + frames[i] + "\n");
            return frames.Length >= n ? 0 : 1;
        }

        // a host's PictureBox: 017 refreshes it after each frame it shows
        private class FramePictureBox : PictureBox
        {
            internal List<string> frames = new List<string>();

            public override void Refresh()
            {
                lock (frames) frames.Add(Image.Width + "x" + Image.Height);
                base.Refresh();
            }
        }

        // 042 as a host window drives it: start() runs the monitor on a worker thread until stop(). Each
        // step's log begins with "Step :<n>" alone; then the next frame goes into pictureBox1, and with
        // the last one the monitor is stopped. Each step replaces the log, so the command keeps it.
        private static int monitorPC(string folder, string alertDir, RichTextBox display)
        {
            string[] files = images(folder);
            if (files.Length == 0)
            {
                display.AppendText("No images in " + folder + "\n");
                return 1;
            }
            string work = Path.Combine(Application.StartupPath, "temp", "monitorpc");
            PictureBox pictureBox1 = new PictureBox();
            MainFullImageMatchingPC.MainFullImageMatchingPC pc = new MainFullImageMatchingPC.MainFullImageMatchingPC(new Panel(), alertDir,
                Path.Combine(work, "sample"), Path.Combine(work, "output"), Path.Combine(work, "data"), Path.Combine(work, "output.txt"),
                new Point(0, 0), display, pictureBox1, 2, 3, 2, 84);
            pc.captureTimeInterval = 100;
            StringBuilder log = new StringBuilder();
            string last = display.Text;
            int fed = 0;
            display.TextChanged += (o, e) =>
            {
                string text = display.Text;
                if (!text.StartsWith(last)) log.Append(last);
                last = text;
                if (!text.StartsWith("Step :") || text.IndexOf('\n') < text.Length - 1 || fed == files.Length) return;
                string file = files[fed++];
                if (fed == files.Length) pc.stop();
                pictureBox1.Image = new Bitmap(file);
            };
            bool started = false;
            Thread monitor = new Thread(() => started = pc.start());
            monitor.Start();
            monitor.Join();
            display.Text = log + display.Text + fed + " frames, warning light " + pc.getPictureBox().BackColor.Name
                + ", getResulet = " + pc.getResulet() + "\n";
            return started ? 0 : 1;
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
