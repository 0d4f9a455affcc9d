using System;
using System.Linq;
using System.Text;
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
using Peldador.TransApplet80.HistogramSegment;
using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.IsATypeImage;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.VideoGUI;
using Peldador.TransApplet80.VideoLibrary80;
using VideoEntryPoint80 = Peldador.TransApplet80.VideoEntryPoint80.VideoEntryPoint80;
using VideoResult = Peldador.TransApplet80.VideoResult.VideoResult;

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
            { "autoretrain", "autoretrain <folder>: prepares a folder of class subfolders for retraining (019)" },
            { "colorsegment", "colorsegment <image>: colour segments of an image (004)" },
            { "histogramsegment", "histogramsegment <image>: segments of an image from its projection histograms (036)" },
            { "isatype", "isatype <image>: dark-frame percentage and processed images of an image (040)" },
            { "video2images", "video2images <video> <folder>: writes a JPEG a second of the video into the folder (033)" },
            { "videoframes", "videoframes <video>: reads the video a second at a time and prints each frame's size (013)" },
            { "fingerprint", "fingerprint <video>: the video's fingerprint, a row a second (007, 018)" },
            { "fingerprintffmpeg", "fingerprintffmpeg <video>: the video's fingerprint through 013's reader (030); .flv too" },
            { "videokey", "videokey <video> <key.txt>: writes the video's fingerprint to a key file (007)" },
            { "videolibrary", "videolibrary <library.txt> <video>...: writes a fingerprint library of the videos (053, 007)" },
            { "videolibraryffmpeg", "videolibraryffmpeg <library.txt> <video>...: the same with the fingerprints of 030" },
            { "videoframelibrary", "videoframelibrary <video>: an image-signature library of the video, a frame a second (027)" },
            { "videolib", "videolib print <library.txt> [step] | merge <lib1.txt> <lib2.txt> <output> | add <library.txt> <key.txt> <output> | delete <library.txt> <ID> <output> | backup <library.txt> <output>: 055's library jobs" },
            { "videomatch11", "videomatch11 <video1> <video2>: 1:1 video match (053, 011): where video1 lies in video2 or video2 in video1" },
            { "videomatch11ffmpeg", "videomatch11ffmpeg <video1> <video2>: the same with the fingerprints of 030" },
            { "videomatch1n", "videomatch1n <video> <library.txt>: 1:N video match against a fingerprint library" },
            { "videomatch1nmulti", "videomatch1nmulti <video> <library.txt>: 1:N, every place where a library video holds the video" },
            { "videomatchnm", "videomatchnm <keys.txt> <library.txt> <output>: N:M video match of two fingerprint libraries, written to output" },
            { "videomatchnmmulti", "videomatchnmmulti <keys.txt> <library.txt> <output>: N:M, every place" },
            { "videobrowse", "videobrowse <folder> [library.txt]: the folder's videos (028) browsed first, next, previous (029); with a library, the 1:N results of the first video browsed too" },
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
                case "fingerprint":
                case "fingerprintffmpeg":
                    if (args.Length != 2) return usage(command);
                    return fingerprint(args[1], command == "fingerprintffmpeg", display);
                case "videokey":
                    if (args.Length != 3) return usage(command);
                    return ok(videoEntryPoint(display).vFinFilterKey.getVideoKey(args[1], args[2]));
                case "videolibrary":
                case "videolibraryffmpeg":
                    if (args.Length < 3) return usage(command);
                    return ok(command == "videolibrary" ? videoEntryPoint(display).createFingerprintLibrary(args.Skip(2).ToArray(), args[1])
                        : videoEntryPoint(display).createFingerprintLibraryFFMpeg(args.Skip(2).ToArray(), args[1]));
                case "videoframelibrary":
                    if (args.Length != 2) return usage(command);
                    return videoFrameLibrary(args[1], display);
                case "videolib":
                    return videoLib(args, display);
                case "videomatch11":
                case "videomatch11ffmpeg":
                    if (args.Length != 3) return usage(command);
                    return videoMatch11(args[1], args[2], command == "videomatch11ffmpeg", display);
                case "videomatch1n":
                case "videomatch1nmulti":
                    if (args.Length != 3) return usage(command);
                    return videoMatch1N(args[1], args[2], command == "videomatch1nmulti", display);
                case "videomatchnm":
                case "videomatchnmmulti":
                    if (args.Length != 4) return usage(command);
                    return videoMatchNM(args[1], args[2], args[3], command == "videomatchnmmulti", display);
                case "videobrowse":
                    if (args.Length != 2 && args.Length != 3) return usage(command);
                    return videoBrowse(args[1], args.Length == 3 ? args[2] : null, display);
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
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (!imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())) continue;
                lib.addSignature(signature(script, f));
            }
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

        // 053's facade as a video program joins it, with hidden picture boxes
        private static VideoEntryPoint80 videoEntryPoint(RichTextBox display)
        {
            return new VideoEntryPoint80(display, new PictureBox(), new PictureBox());
        }

        private static int fingerprint(string video, bool ffmpeg, RichTextBox display)
        {
            VideoEntryPoint80 ep = videoEntryPoint(display);
            VideoFingerPrint80 f = ffmpeg ? ep.getKeyFingerprintFFMpeg(video) : ep.getKeyFingerprint(video);
            if (f == null) return 1;
            display.AppendText("ID: " + f.getID() + ", path: " + f.getImagePath() + ", name: " + f.getImageName() + ", length: " + f.videoLengthInSeconds
                + " s, interval: " + f.currentIntervalInMilliSeconds + " ms, N = " + f.N + " rows of M = " + f.M + " attributes\n");
            for (int i = 0; i < f.N; i++)
                display.AppendText(i + ":\t" + string.Join("\t", f.getSignatureAttributes().Skip(i * f.M).Take(f.M)) + "\n");
            return 0;
        }

        private static int videoFrameLibrary(string video, RichTextBox display)
        {
            TransApplet80.VideoFrameSignatureLibrary.VideoFrameSignatureLibrary v =
                new TransApplet80.VideoFrameSignatureLibrary.VideoFrameSignatureLibrary(display, new PictureBox(), script(display).signatureFilter);
            ImageLibrary lib = v.getVideoFrameSignatureLibrary(video);
            if (lib == null) return 1;
            display.AppendText(lib.getNumberOfSigutures() + " frame signatures:\n");
            for (lib.getList().Reset(); !lib.getList().EndOfList(); lib.getList().Advance())
                display.AppendText(lib.getList().CurrentItem().toString() + "\n");
            return 0;
        }

        // 055's jobs on library files; each ends with the library's counts
        private static int videoLib(string[] args, RichTextBox display)
        {
            string job = args.Length > 1 ? args[1] : "";
            int step = 1;
            bool argsOk = job == "print" ? args.Length == 3 || (args.Length == 4 && int.TryParse(args[3], out step))
                : job == "backup" ? args.Length == 4 : (job == "merge" || job == "add" || job == "delete") && args.Length == 5;
            if (!argsOk) return usage("videolib");
            VideoLibrary80 lib = new VideoLibrary80(display);
            bool done;
            switch (job)
            {
                case "print":
                    done = lib.load(args[2]) && (args.Length == 4 ? lib.print(step) : lib.print());
                    break;
                case "merge":
                    done = lib.mergeLibrary(args[2], args[3], args[4]);
                    break;
                case "add":
                    VideoLibrary80 key = new VideoLibrary80(display);
                    done = lib.load(args[2]) && key.loadOneLine(args[3]) && key.getNumberOfSigutures() > 0;
                    if (done)
                    {
                        key.getList().Reset();
                        done = lib.addSignature(key.getList().CurrentItem()) && lib.backup(args[4]);
                    }
                    break;
                case "delete":
                    done = lib.load(args[2]);
                    if (done && !lib.deleteSignature(args[3]))
                    {
                        display.AppendText("No record with ID " + args[3] + "\n");
                        done = false;
                    }
                    done = done && lib.backup(args[4]);
                    break;
                default:
                    done = lib.load(args[2]) && lib.backup(args[3]);
                    break;
            }
            if (done) lib.quickPrint();
            return ok(done);
        }

        private static int videoMatch11(string video1, string video2, bool ffmpeg, RichTextBox display)
        {
            VideoEntryPoint80 ep = videoEntryPoint(display);
            VideoFingerPrint80 f1 = ffmpeg ? ep.getKeyFingerprintFFMpeg(video1) : ep.getKeyFingerprint(video1);
            VideoFingerPrint80 f2 = ffmpeg ? ep.vFinFilterFFMPegRef.getFingerprint(video2) : ep.getRefrenceFingerprint(video2);
            if (f1 == null || f2 == null) return 1;
            return videoResult(ep.findMatch11(f1, f2), display);
        }

        private static int videoMatch1N(string video, string libraryFile, bool multiple, RichTextBox display)
        {
            VideoEntryPoint80 ep = videoEntryPoint(display);
            if (!ep.loadLibrary(libraryFile)) return 1;
            VideoFingerPrint80 f = ep.getKeyFingerprint(video);
            if (f == null) return 1;
            VideoResult r = multiple ? ep.findMatch1N_MultipleInstance(f) : ep.findMatch1N(f);
            return r == null ? 1 : videoResult(r, display);
        }

        private static int videoMatchNM(string keysFile, string libraryFile, string output, bool multiple, RichTextBox display)
        {
            VideoEntryPoint80 ep = videoEntryPoint(display);
            if (!ep.loadLibrary(libraryFile)) return 1;
            VideoResult r = multiple ? ep.findMatchMN_MultipleInstance(keysFile, output) : ep.findMatchMN(keysFile, output);
            return r == null ? 1 : videoResult(r, display);
        }

        // the VideoResult table: start and length in seconds; null is no match
        private static int videoResult(VideoResult r, RichTextBox display)
        {
            int n = r == null ? 0 : r.getNumberOfMatches();
            display.AppendText(n == 0 ? "No match\n" : n + " matches:\n" + r.toString());
            return 0;
        }

        // 029's buttons clear the box, so each press's text is kept
        private static int videoBrowse(string folder, string libraryFile, RichTextBox display)
        {
            Helper80 h80 = new Helper80(display);
            GUI_Key key = new GUI_Key(new PictureBox(), h80);
            if (!key.setInput(new TransApplet80.InputModuleVideo.InputModuleVideo(h80).getList(folder)) || !key.getStatus()) return 1;
            key.setLists();
            StringBuilder text = new StringBuilder(display.Text);
            Func<string, Func<bool>, bool> press = (name, button) =>
            {
                display.Text = "";
                bool b = button();
                text.Append(name + ":\n" + display.Text);
                return b;
            };
            bool done = press("First", () => key.Button_First(true)) && press("Next", key.Button_Next) && press("Previous", key.Button_Previous);
            if (done && libraryFile != null)
            {
                VideoEntryPoint80 ep = videoEntryPoint(display);
                string video = key.getCurrentImagePath();
                GUI_Results results = new GUI_Results(new PictureBox(), h80);
                done = press("1:N match of " + video, () => ep.loadLibrary(libraryFile) && results.outputResults(ep.findMatch1N(video), Application.StartupPath + Path.DirectorySeparatorChar))
                    && press("First", () => results.Button_First(true)) && press("Next", results.Button_Next) && press("Previous", results.Button_Previous);
            }
            display.Text = text.ToString();
            return ok(done);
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
