/*
 * Command-line front end. Main sets the invariant culture, creates one RichTextBox that is never
 * shown, and hands it to run. run picks a job by the first argument, checks argument counts and
 * the existence of files and folders, and calls one helper. The helpers build the library objects
 * they need around that box, and Main prints the box's text once run returns. help and usage
 * messages go straight to the console instead. The monitor commands run a blocking monitor on a
 * worker thread through host, which feeds it frames from a folder and stops it after the last one.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using MainFullImageMatchingPC;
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
using Peldador.TransApplet80.Utility80;
using Dos70 = Peldador.TransApplet80.Dos80.Dos70;
using SortedEngine = Peldador.TransApplet80.MatchingEngineSorted80.MatchingEngine;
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
        /// <summary>
        /// Each row holds a command name and its usage line. usage finds a row by column 0, and
        /// help prints column 1. A new command therefore needs a row here and a case in run.
        /// </summary>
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
            { "monitorfull", "monitorfull <frames folder> <alert folder>: the full-image watchdog (041) over the frames" },
            { "monitorregion", "monitorregion [dahua] <regions> <alert folder>: the region watchdog (043) over the camera of PELDADOR_CAMERA_DIR, HiKong or (dahua) Dahua; a region is six x,y points in percent, regions separated by ';'" },
            { "monitorsegment", "monitorsegment <key image> <frames folder> <alert folder>: the key-pattern watch (044) over the frames" },
            { "take5", "take5 <frames folder> <alert folder>: 044's five snapshots, a second apart, of the frames" },
            { "retrainmonitor", "retrainmonitor <folder>: 044's retrain on a folder of class subfolders" },
            { "crop6", "crop6 <image> <x,y>x6 <output>: the image masked to a six-point region in percent (037)" },
            { "polygonmask", "polygonmask <image> <x,y>x4 <output>: the image masked to a four-point polygon in percent (039)" },
            { "motioncleanup", "motioncleanup <image>: the clean-up of a motion (red) image and its spread (003)" },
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
            { "dos", "dos <parameter set number>: runs that parameter set of the batch file batch80.txt in the working folder (021)" },
            { "checkmatch", "checkmatch <image folder> <match.txt>: steps through the image pairs of match.txt (020)" },
            { "threshold", "threshold <output file> <answer file>: the thresholds a matcher's N:M output gives against the answer file (020)" },
            { "livevideo", "livevideo <frames folder>: 017's live camera on the folder; prints each frame that reaches the PictureBox" },
            { "monitorpc", "monitorpc <frames folder> <alert folder>: 042's full-image monitor on the folder's frames; prints its log and the warning light" },
            { "polyapplet80", "polyapplet80 [-s symmetry 0-6] [-r representation 0-5] <train image> <image>...: trains the ABM (023) on the first image, then matches each image; prints the scores" },
            { "polyappletroi", "polyappletroi [-s symmetry 0-6] [-r representation 0-5] <train image> <image>: trains the ABM (023), then prints the regions of the image like it" },
            { "polyapplet70", "polyapplet70 [-s symmetry 0-6] [-r representation 0-5] <train image> <image>...: polyapplet80 through the older shell (001)" },
        };

        /// <summary>
        /// The file extension is lower-cased before it is compared with these entries, so the
        /// entries themselves must be lower case.
        /// </summary>
        private static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        [STAThread]
        public static int Main(string[] args)
        {
            // Both the default and the current thread culture are set. Threads started later, such
            // as host's worker, take the default, and this thread takes the current one, so number
            // parsing and printing follow the same invariant rules on both.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            RichTextBox display = new RichTextBox();
            int rc = run(args, display);
            // The text is printed only after run returns. A job that returns 1 still has its
            // messages printed, but an exception thrown out of run skips this line.
            Console.Write(display.Text);
            return rc;
        }

        // 0 when the job succeeds, 1 when it fails, 2 for a wrong or missing argument
        public static int run(string[] args, RichTextBox display)
        {
            // No arguments at all is treated as help.
            string command = args.Length == 0 ? "help" : args[0];
            switch (command)
            {
                case "help":
                    // help writes to standard output directly, not into the box.
                    for (int i = 0; i < commands.GetLength(0); i++) Console.WriteLine(commands[i, 1]);
                    return 0;
                case "us11":
                case "sorted11":
                    // A missing file is reported as a usage error (2), not as a failed job (1).
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    return command == "us11" ? us11(args[1], args[2], display) : sorted11(args[1], args[2], display);
                case "us1n":
                case "sorted1n":
                    // Only the image is checked here; a bad library file is left to the loader,
                    // and its failure returns 1.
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
                    // The argument list must be either four arguments, or five with "max" last;
                    // smooth then gets args.Length == 5 as its max flag. The input file and the
                    // working folder must both exist.
                    if (!(args.Length == 4 || args.Length == 5 && args[4] == "max") || !File.Exists(args[1]) || !Directory.Exists(args[3])) return usage(command);
                    return smooth(args[1], args[2], args[3], args.Length == 5, display);
                case "autoretrain":
                    if (args.Length != 2) return usage(command);
                    // The folder is not checked here; AutoRetrain's own result decides the exit
                    // code.
                    return ok(new TransApplet80.AutoRetrain.AutoRetrain(display).start(args[1]));
                case "harrsegment":
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    return harrSegment(args[1], args[2], display);
                case "samplesegment":
                    if (args.Length != 3 || !File.Exists(args[1]) || !File.Exists(args[2])) return usage(command);
                    // The bitmaps are opened directly, not through bitmap(), so a file that is not
                    // an image throws instead of returning 1.
                    return rows(new SampleSegment(display, script(display)).getSampleSegment(new Bitmap(args[1]), new Bitmap(args[2])), "segments", display);
                case "samplesegments":
                    if (args.Length != 3 || !File.Exists(args[1]) || !Directory.Exists(args[2])) return usage(command);
                    // The folder's images are passed in ordinal name order, and the sample comes
                    // second.
                    return rows(new SampleSegments(display, new PictureBox(), script(display)).getSampleSegment(images(args[2]), new Bitmap(args[1])), "segments", display);
                case "modelsegment":
                    if (args.Length < 2) return usage(command);
                    // Every argument after the command is an image; all of them go to the
                    // segmenter in one array.
                    return rows(new ModelBasedSegments(display, new PictureBox(), script(display)).getModelSegment(args.Skip(1).ToArray()), "segments", display);
                case "segmentlibrary":
                    return segmentLibrary(args, display);
                case "monitorfull":
                    if (args.Length != 3 || !Directory.Exists(args[1])) return usage(command);
                    return monitorFull(args[1], folder(args[2]), display);
                case "monitorregion":
                    // "dahua" counts as a switch only when there are four arguments. The regions
                    // are always the second-to-last argument and the alert folder is the last.
                    bool dahua = args.Length == 4 && args[1] == "dahua";
                    if (args.Length != (dahua ? 4 : 3) || CameraFolder() == null || regions(args[args.Length - 2]) == null) return usage(command);
                    // The region count passed on is the number of ';'-separated parts, so "a;b"
                    // gives 2.
                    return monitorRegion(dahua, regions(args[args.Length - 2]), args[args.Length - 2].Split(';').Length, folder(args[args.Length - 1]), display);
                case "monitorsegment":
                    if (args.Length != 4 || !File.Exists(args[1]) || !Directory.Exists(args[2])) return usage(command);
                    return monitorSegment(args[1], args[2], folder(args[3]), display);
                case "take5":
                    if (args.Length != 3 || !Directory.Exists(args[1])) return usage(command);
                    return take5(args[1], folder(args[2]), display);
                case "retrainmonitor":
                    if (args.Length != 2 || !Directory.Exists(args[1])) return usage(command);
                    return retrainMonitor(folder(args[1]), display);
                case "crop6":
                case "polygonmask":
                    // The points are args[2] up to args[Length-2]. For crop6 that means the image,
                    // six pairs and the output, nine arguments in all. Take with a negative count
                    // yields nothing, so too few arguments give an empty array and fail the length
                    // check below.
                    Point[] p = points(args.Skip(2).Take(args.Length - 3));
                    // The expected point count follows from the command: six for crop6, four for
                    // polygonmask.
                    if (args.Length < 4 || !File.Exists(args[1]) || p == null || p.Length != (command == "crop6" ? 6 : 4)) return usage(command);
                    return mask(args[1], p, args[args.Length - 1], display);
                case "motioncleanup":
                    if (args.Length != 2 || !File.Exists(args[1])) return usage(command);
                    return motionCleanUp(args[1], display);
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
                    // One helper serves both commands; the flag chooses the diagnosis call.
                    return match11(args[1], args[2], command == "diagnosis11", display);
                case "match1n":
                    if (args.Length != 3 || !File.Exists(args[1])) return usage(command);
                    return match1N(args[1], args[2], display);
                case "matchnm":
                    if (args.Length != 4) return usage(command);
                    // The neural filter loads both library files itself; only the argument count
                    // is checked here.
                    return ok(script(display).neuralFilter.findMatchNM(args[1], args[2], args[3]));
                case "tagnm":
                    if (args.Length != 4) return usage(command);
                    return ok(script(display).neuralFilter.findTagNM(args[1], args[2], args[3]));
                case "retrain":
                    if (args.Length != 3) return usage(command);
                    // The library and match.txt paths go straight to the neural filter, which
                    // reads them itself.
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
                    // The library file comes first and every later argument is a video.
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
                case "dos":
                    int set;
                    // The set number is parsed with the invariant culture, so "+3" is accepted and
                    // "3.0" is not.
                    if (args.Length != 2 || !int.TryParse(args[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out set)) return usage(command);
                    return ok(new Dos70(display).ImageFinderForDos(set));
                case "checkmatch":
                    if (args.Length != 3 || !File.Exists(args[2])) return usage(command);
                    return checkMatch(args[1], args[2], display);
                case "threshold":
                    if (args.Length != 3) return usage(command);
                    // CheckMatch is built without picture boxes and with "." as the folder. The
                    // answer file is given to both the constructor and getThreshold.
                    return ok(new CheckMatch(display, null, null, ".", args[2]).getThreshold(args[1], args[2]));
                case "livevideo":
                    if (args.Length != 2 || !Directory.Exists(args[1])) return usage(command);
                    return liveVideo(args[1], display);
                case "monitorpc":
                    if (args.Length != 3 || !Directory.Exists(args[1])) return usage(command);
                    return monitorPC(args[1], args[2], display);
                case "polyapplet80":
                case "polyappletroi":
                case "polyapplet70":
                    return polyApplet(args, display);
                default:
                    // An unknown command returns 2, like a usage error, but prints its own
                    // message.
                    Console.Error.WriteLine("unknown command: " + command + " (help lists the commands)");
                    return 2;
            }
        }

        // the filter graph as the live monitors set it up: EntryPoint80 with the ImageFinder Lite preset
        private static EntryPoint80 script(RichTextBox display)
        {
            // A fresh graph is built for each command. The ImageFinder Lite preset is applied to
            // the pre-processing, processing, reduction and signature filters, the ones passed to
            // setImageFinderLite.
            EntryPoint80 script = new EntryPoint80(display);
            script.tranAppletPara.setImageFinderLite(script.imagePreProcessingFilter, script.imageProcessingFilter, script.reductionFilter, script.signatureFilter);
            return script;
        }

        private static ImageSignature80 signature(EntryPoint80 script, string image)
        {
            // The signature's ID is derived from the file name by Helper80; no display is needed
            // for that.
            return script.signatureFilter.getSignature(image, new Helper80(null).getIDFromFileName(Path.GetFileName(image)), 0, 0, 0, 0);
        }

        private static int signature(string image, RichTextBox display)
        {
            ImageSignature80 s = signature(script(display), image);
            // A null signature is a failed job; nothing is printed for it here.
            if (s == null) return 1;
            display.AppendText(s.toString() + "\n");
            return 0;
        }

        private static int signatures(string folder, string libraryFile, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageLibrary lib = new ImageLibrary(display);
            // The files are read in ordinal name order, so the records of the written library come
            // out in a repeatable order.
            foreach (string f in images(folder)) lib.addSignature(signature(script, f));
            if (!lib.backup(libraryFile)) return 1;
            display.AppendText(lib.getNumberOfSigutures() + " signatures written to " + libraryFile + "\n");
            return 0;
        }

        private static int match11(string image1, string image2, bool diagnosis, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageSignature80 s1 = signature(script, image1), s2 = signature(script, image2);
            // Both forms return a Results_1N, and only its first row is read below.
            Results_1N r = diagnosis ? script.neuralFilter.findMatch11_Diagnosis(s1, s2) : script.neuralFilter.findMatch11(s1, s2);
            if (r == null) return 1;
            // Row 0 is parsed as an integer. A match needs a score above 0 and at least the
            // threshold, so with threshold 0 a score of 0 still prints "no match".
            int score = int.Parse(r.getScore(0));
            display.AppendText("Score = " + score + ", threshold = " + script.neuralFilter.getThreshold()
                + (score > 0 && score >= script.neuralFilter.getThreshold() ? ": match" : ": no match") + "\n");
            return 0;
        }

        private static int match1N(string image, string libraryFile, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageSignature80 s = signature(script, image);
            // A null signature returns 1 before any library is read.
            return s == null ? 1 : rows(script.neuralFilter.findMatch1N(s, libraryFile), "matches", display);
        }

        // 015 keeps its key and candidate images in the program's temp folder; the neural filter is set
        // as 044's setting_ImageFinderSeg sets it for segment search
        private static int harrSegment(string key, string source, RichTextBox display)
        {
            // 015 writes into temp beside the program, so the folder is made first.
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "temp"));
            EntryPoint80 script = Program.script(display);
            // These four values are set on the script's neural filter before HarrSegment receives
            // that same filter, so the match below runs with them.
            script.neuralFilter.setThreshold(0);
            script.neuralFilter.setNeuralFilterFaultScale(50);
            script.neuralFilter.setBlurring(40);
            script.neuralFilter.setSensitivity(80);
            HarrSegment hs = new HarrSegment(display);
            hs.setImageSignatureFilter(script.signatureFilter);
            hs.setNeuralFilter(script.neuralFilter);
            // ID, folder and name all come from the source image, so the places found are reported
            // against the source, not the key.
            Results_1N r = hs.match11(new Bitmap(key), new Bitmap(source), new Helper80(null).getIDFromFileName(Path.GetFileName(source)),
                new Helper80(null).getDirectory(source), Path.GetFileName(source), new PictureBox());
            return rows(r, "places", display);
        }

        // the rows of a result, as "N <what> (ID, name, path, score, x, y, w, h):" and a line a row
        private static int rows(Results_1N r, string what, RichTextBox display)
        {
            // Only null is a failure; a result with no rows still returns 0 and prints "0 <what>".
            if (r == null) return 1;
            display.AppendText(r.getNumberOfMatches() + " " + what + " (ID, name, path, score, x, y, w, h):\n" + r.toStringNN());
            return 0;
        }

        // 038: the single-image form for one image, the array form for several
        private static int segmentLibrary(string[] args, RichTextBox display)
        {
            string[] jobs = { "model", "sample", "modelimages", "sampleimages" };
            // StartsWith catches both "sample" and "sampleimages". With these, args[3] is the
            // sample image and the inputs begin at args[4]; otherwise they begin at args[3]. For
            // example, "segmentlibrary sample out.txt s.jpg a.jpg" gives first = 4 and one input.
            bool sample = args.Length > 1 && args[1].StartsWith("sample");
            int first = sample ? 4 : 3;
            // There must be at least one input after first. jobs.Contains rejects words such as
            // "samplex" that StartsWith let through, and a sample job also needs its sample file
            // to exist.
            if (args.Length <= first || !jobs.Contains(args[1]) || (sample && !File.Exists(args[3]))) return usage(args[0]);
            ImageSignatureFilterSegment80 s = new ImageSignatureFilterSegment80(display, script(display));
            string output = args[2];
            string[] inputs = args.Skip(first).ToArray();
            // The single-image form is used for exactly one input and the array form for two or
            // more.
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
                    // The only job left here is sampleimages, since every other word was rejected
                    // above.
                    return ok(one ? s.getImageFiles_Samplebased(inputs[0], args[3], output) : s.getImageFiles_Samplebased(inputs, args[3], output));
            }
        }

        private static string[] images(string folder)
        {
            // Only the folder's top level is searched. The extension test ignores case, so ".JPG"
            // counts.
            string[] files = Directory.GetFiles(folder).Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray();
            // The ordinal sort is byte order, so "B.jpg" comes before "a.jpg" and "f10.jpg" before
            // "f2.jpg". The monitors are fed frames in this order.
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        // a feeding folder's images; null, after saying so, when it has none
        private static string[] images(string folder, RichTextBox display)
        {
            string[] files = images(folder);
            // An empty folder gives null, and the message is written to the box.
            if (files.Length > 0) return files;
            display.AppendText("No images in " + folder + "\n");
            return null;
        }

        // an image file; null, after saying so, when it cannot be read as one
        private static Bitmap bitmap(string file, RichTextBox display)
        {
            // Only ArgumentException is caught and turned into a message; any other exception
            // passes up to the caller.
            try
            {
                return new Bitmap(file);
            }
            catch (ArgumentException)
            {
                display.AppendText("Cannot read image: " + file + "\n");
                return null;
            }
        }

        // The unsupervised setting: 047's fault scale (an attribute may differ by 50 %) and threshold (0),
        // scores 0..100, and room for a shifted copy (10 attributes out of tolerance, sensitivity 200).
        private static UnsupervisedFilter unsupervised(UnsupervisedFilter f)
        {
            // The same five values are given to 032's engine in the overload below. Changing one
            // without the other puts us11 and us1n/usnm on different settings.
            f.setUnsupervisedFilterFaultScale(50);
            f.setThreshold(0);
            f.setUseRelativeScore(1);
            f.setBlurring(10);
            f.setSensitivity(200);
            return f;
        }

        /// <summary>
        /// Each call builds a new engine, so the settings hold only for the job that asked for
        /// them.
        /// </summary>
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
            // Only null signatures are caught here; the filter's own checks decide everything
            // else.
            if (s1 == null || s2 == null) return 1;
            return score11(unsupervised(script.unsupervisedFilter).findMatch11(s1, s2), display);
        }

        // one row with the score when the signatures compare, none when they don't
        private static int score11(Results_1N r, RichTextBox display)
        {
            if (r == null) return 1;
            // No row prints "No match". A row prints its score, even when that score is 0.
            display.AppendText(r.getNumberOfMatches() == 0 ? "No match\n" : "Score = " + r.getScore(0) + ": match\n");
            return 0;
        }

        private static int us1N(string image, string libraryFile, RichTextBox display)
        {
            ImageSignature80 s = signature(script(display), image);
            ImageLibrary lib = new ImageLibrary(display);
            // The signature is taken before the library is loaded; either failure returns 1, with
            // the loader's message left in the box.
            if (s == null || !lib.load(libraryFile)) return 1;
            MatchingEngineUS80 me = unsupervised(display);
            // The library must be set on the engine before findMatch_US, which matches against it.
            me.setLibrary(lib);
            Results_1N r = me.findMatch_US(s);
            return rows(r, "matches", display);
        }

        private static int usNM(string library1, string library2, string output, RichTextBox display)
        {
            // The engine loads both library files from their paths; the report's total is printed
            // only when the run succeeds.
            return total(unsupervised(display).findMatchNM(library1, library2, output), output, display);
        }

        // the N:M reports end with the total
        private static int total(bool done, string output, RichTextBox display)
        {
            if (!done) return 1;
            // The last line of the text report is taken as its total.
            display.AppendText(File.ReadLines(output).Last() + "\n");
            return 0;
        }

        // 045's engine with the neural filter's starting bounds and setting (blurring 3, sensitivity 2,
        // relative scores) and 045's threshold (0)
        private static SortedEngine sorted(int nAttributes, RichTextBox display)
        {
            // The training objects are sized by nAttributes. Callers take it from the signature or
            // from the library's M, so the engine and both training objects agree on the attribute
            // count.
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
            // The attribute count comes from the first signature, which sizes the engine for both.
            return score11(sorted(s1.getNumberOfAttributes(), display).findMatch11(s1, s2), display);
        }

        private static int sorted1N(string image, string libraryFile, RichTextBox display)
        {
            ImageSignature80 s = signature(script(display), image);
            ImageLibrary lib = new ImageLibrary(display);
            // 045 matches against a library sorted on attribute 0, so the sort runs before the
            // library is handed over; a failed load or sort returns 1.
            if (s == null || !lib.load(libraryFile) || !new SortingEngine(display).sort(lib)) return 1;
            SortedEngine me = sorted(s.getNumberOfAttributes(), display);
            me.setLibrarySorted(lib);
            Results_1N r = me.findMatch(s);
            return rows(r, "matches", display);
        }

        private static int sortedNM(string library1, string library2, string output, RichTextBox display)
        {
            ImageLibrary lib2 = new ImageLibrary(display);
            if (!lib2.load(library2)) return 1;
            // Only library2 is loaded here, to read its attribute count M; library1 is passed as a
            // path and loaded by the engine.
            return total(sorted(lib2.getList().getM(), display).findMatchNM(library1, lib2, output), output, display);
        }

        private static int sortedDiagnosis(string image1, string image2, RichTextBox display)
        {
            EntryPoint80 script = Program.script(display);
            ImageSignature80 s1 = signature(script, image1);
            if (s1 == null) return 1;
            // Only the first image's signature is computed here, for the attribute count.
            // runDiagonosis gets both paths and builds its own signatures through
            // SignatureGenerator on the same signature filter.
            MatchingEngineSortedLayer layer = new MatchingEngineSortedLayer(sorted(s1.getNumberOfAttributes(), display));
            int result = new MatchingEngineSortedDiagonosis(new SignatureGenerator(script.signatureFilter), layer).runDiagonosis(image1, image2);
            display.AppendText("Diagnosis = " + result + "\n");
            // A negative diagnosis value is a failure (1); any other value is printed and returns
            // 0.
            return result < 0 ? 1 : 0;
        }

        private static int smooth(string input, string output, string workingFolder, bool max, RichTextBox display)
        {
            DataStructurePostProcessing p = new DataStructurePostProcessing(display);
            // The working folder is given with exactly one trailing separator, so "work" and
            // "work\" both become "work\".
            string folder = workingFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The flag chooses p1Toq1Max over p1Toq1.
            return ok(max ? p.p1Toq1Max(input, output, folder) : p.p1Toq1(input, output, folder));
        }

        // a folder argument as the monitors concatenate it: with its trailing separator
        private static string folder(string f)
        {
            // Any number of trailing separators collapse into one after the full path is taken.
            // For example, "alerts" run from C:\run gives "C:\run\alerts\".
            return Path.GetFullPath(f).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        private static Point[] points(IEnumerable<string> xy)
        {
            try
            {
                // Each item must be "x,y". A missing part or a non-number throws, and the whole
                // list becomes null. Parts after y are ignored, so "1,2,3" gives (1,2).
                return xy.Select(s => s.Split(',')).Select(c => new Point(int.Parse(c[0]), int.Parse(c[1]))).ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        // 1 to 4 regions of six points, "x,y x,y ...;x,y ..."
        private static Point[,] regions(string s)
        {
            string[] r = s.Split(';');
            // The array starts from RegionPoints' defaults, so region rows that are not given keep
            // their default points; rows 0..n-1 are overwritten.
            Point[,] all = new RegionPoints.Points().getPoints();
            for (int i = 0; i < r.Length; i++)
            {
                Point[] p = points(r[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                // More than four regions, or any region without exactly six points, rejects the
                // whole argument. An empty string still makes one pass, finds no points and is
                // rejected.
                if (r.Length > 4 || p == null || p.Length != 6) return null;
                for (int j = 0; j < 6; j++) all[i, j] = p[j];
            }
            return all;
        }

        private static string CameraFolder()
        {
            string s = Environment.GetEnvironmentVariable("PELDADOR_CAMERA_DIR");
            // Only the first path-list entry is used, so "a;b" on Windows gives "a". An unset
            // variable or a missing folder gives null, which run treats as a usage error.
            return string.IsNullOrEmpty(s) || !Directory.Exists(s.Split(Path.PathSeparator)[0]) ? null : s.Split(Path.PathSeparator)[0];
        }

        // how long a monitor waits between its steps
        private const int STEP = 100;

        // The host window's part for the monitors: start() blocks, so it runs on a worker thread until
        // stop(). Each step's log begins with "Step :<n>" alone: then a PictureBox-fed monitor gets the
        // folder's next frame in its PictureBox; with the last frame (for the camera-fed 043, which takes
        // a camera image a step, with the last image's step) it is stopped, and ends after that step.
        // Each step replaces the log, so the command keeps it.
        private static void host(Action start, Func<bool> stop, PictureBox frames, string[] files, RichTextBox log, RichTextBox display)
        {
            // Collects every earlier log that the monitor replaced; the final log is added when
            // the run ends.
            StringBuilder kept = new StringBuilder();
            string last = "";
            int step = 0;
            log.TextChanged += (o, e) =>
            {
                string text = log.Text;
                // When the new text does not continue the old one, the log was replaced, so the
                // old text is saved. Text that only grows is saved once, at the next replacement
                // or at the end.
                if (!text.StartsWith(last)) kept.Append(last);
                last = text;
                // The handler reacts only when the whole log is a single line that starts with
                // "Step :" and ends with its newline, and it stops reacting once every file has
                // been fed. A log with no newline or with a second line is ignored.
                if (!text.StartsWith("Step :") || text.IndexOf('\n') < text.Length - 1 || step == files.Length) return;
                // A new Bitmap is handed to the PictureBox at each step. The region monitor passes
                // null here, and host only counts its steps.
                if (frames != null) frames.Image = new Bitmap(files[step]);
                // stop is called on the step that takes the last file: with 3 files, the third
                // "Step :" line stops the monitor and step ends at 3.
                if (++step == files.Length) stop();
            };
            // start blocks, so it runs on a worker thread, and Join keeps this thread waiting
            // until the monitor returns after stop.
            Thread t = new Thread(() => start());
            t.Start();
            t.Join();
            // Earlier logs come first, then the final log, then the number of frames fed.
            display.AppendText(kept + log.Text + step + " frames\n");
        }

        // the light's colour, then getResulet (which may reset it)
        private static void light(PictureBox p, Func<bool> getResulet, RichTextBox display)
        {
            // BackColor.Name gives the name of a known colour, or a hexadecimal ARGB string for
            // any other colour.
            display.AppendText("Warning light: " + p.BackColor.Name + "\n");
            display.AppendText("getResulet: " + getResulet() + "\n");
        }

        private static int monitorFull(string frames, string alert, RichTextBox display)
        {
            string[] files = images(frames, display);
            if (files == null) return 1;
            RichTextBox log = new RichTextBox();
            // All the monitor's folders sit inside the alert folder, which folder() has given a
            // trailing separator, so these concatenations form valid paths. The four trailing
            // numbers are the same 2, 3, 2, 84 passed to every monitor in this program.
            MainFullImageMatching.MainFullImageMatching m = new MainFullImageMatching.MainFullImageMatching(new Panel(), alert,
                alert + "samples/", alert + "frames/", alert + "data/", alert + "output.txt", new Point(), log, new PictureBox(), 2, 3, 2, 84);
            // Each step waits STEP milliseconds, so a folder of 50 frames runs for at least 5
            // seconds.
            m.captureTimeInterval = STEP;
            host(() => m.start(), m.stop, m.pictureBox1, files, log, display);
            light(m.pictureBoxWarningLight, m.getResulet, display);
            return 0;
        }

        private static int monitorRegion(bool dahua, Point[,] regions, int n, string alert, RichTextBox display)
        {
            // The camera folder was already checked in run, so only an empty folder fails here.
            string[] files = images(CameraFolder(), display);
            if (files == null) return 1;
            RichTextBox log = new RichTextBox();
            MainRegionImageMatching.MainRegionImageMatching m = new MainRegionImageMatching.MainRegionImageMatching(new Panel(), alert,
                alert + "samples/", alert + "frames/", alert + "data/", alert + "output.txt", new Point(), log, 2, 3, 2, 84);
            // The regions and their count are set before start. AreaNumber and thisNumRegion both
            // get n.
            m.points.setPoint(regions);
            m.points.AreaNumber = m.points.thisNumRegion = n;
            m.playHandle = 1;
            // Dahua maps to 2 and HiKong to 1.
            m.dahua2_hikong1 = dahua ? 2 : 1;
            m.captureTimeInterval = STEP;
            // No PictureBox is passed, because this monitor takes its own camera image at each
            // step. host only counts the steps and stops after as many steps as the folder has
            // images.
            host(() => m.start(), m.stop, null, files, log, display);
            light(m.pictureBoxWarningLight, m.getResulet, display);
            return 0;
        }

        private static int monitorSegment(string key, string frames, string alert, RichTextBox display)
        {
            string[] files = images(frames, display);
            if (files == null) return 1;
            RichTextBox log = new RichTextBox();
            MainSegmentImageMatchingPC m = segmentMonitor(alert, log);
            // The key image must be set before start, because the watch compares each frame with
            // it.
            m.inputKeyImage = new Bitmap(key);
            m.captureTimeInterval = STEP;
            host(() => m.start(), m.stop, m.pictureBox1, files, log, display);
            light(m.pictureBoxWarningLight, m.getResulet, display);
            return 0;
        }

        /// <summary>
        /// Shared by the segment commands; every folder is inside alert, so alert needs its
        /// trailing separator.
        /// </summary>
        private static MainSegmentImageMatchingPC segmentMonitor(string alert, RichTextBox log)
        {
            return new MainSegmentImageMatchingPC(new Panel(), alert, alert + "samples/", alert + "frames/", alert + "data/",
                alert + "output.txt", new Point(), log, new PictureBox(), 2, 3, 2, 84);
        }

        // take5Pictures writes a line a snapshot: each line brings the next frame
        private static int take5(string frames, string alert, RichTextBox display)
        {
            string[] files = images(frames, display);
            if (files == null) return 1;
            RichTextBox log = new RichTextBox();
            MainSegmentImageMatchingPC m = segmentMonitor(alert, log);
            int n = 0;
            // The first frame is in place before take5Pictures runs. Each log change then loads
            // the next file, wrapping with modulo, so the first change loads files[0] again and
            // the second loads files[1].
            m.pictureBox1.Image = new Bitmap(files[0]);
            log.TextChanged += (o, e) => m.pictureBox1.Image = new Bitmap(files[n++ % files.Length]);
            m.take5Pictures();
            display.AppendText(log.Text);
            // The snapshots are listed from the alert folder in name order; Alert_ files left
            // there by earlier runs are listed too.
            foreach (string f in Directory.GetFiles(alert, "Alert_*.jpg").OrderBy(f => f)) display.AppendText(Path.GetFileName(f) + "\n");
            return 0;
        }

        // 044 keeps the monitor's own folders beside the retrain folder, which must hold only classes
        private static int retrainMonitor(string retrainDir, RichTextBox display)
        {
            // "retrain" or "retrain\" both give the work folder "retrain.monitor\" beside it.
            string work = folder(retrainDir.TrimEnd(Path.DirectorySeparatorChar) + ".monitor");
            // The command's own display serves as the monitor's log here, so the retrain messages
            // go straight to the output.
            return ok(segmentMonitor(work, display).retrain(retrainDir));
        }

        private static int mask(string image, Point[] p, string output, RichTextBox display)
        {
            // Copying the file into a new Bitmap gives the image its own 32-bit ARGB pixel data,
            // whatever format the file has.
            Bitmap b = new Bitmap(new Bitmap(image));
            // The point count chooses the masker: six points go to the six-point cropper, four to
            // the polygon.
            Bitmap m = p.Length == 6 ? new ImageCroppingSixPoints.ImageCroppingSixPoints().getFastImage_6PInside(b, p[0], p[1], p[2], p[3], p[4], p[5])
                : new InsidePolygon.InsidePolygon().getFastImage_4PInside(b, p[0], p[1], p[2], p[3]);
            if (m == null) return 1;
            // The output is always written as PNG, whatever extension its name has.
            m.Save(output, ImageFormat.Png);
            display.AppendText(output + ": " + m.Width + " x " + m.Height + "\n");
            return 0;
        }

        private static int motionCleanUp(string image, RichTextBox display)
        {
            CleanUpMotionDetection.CleanUpMotionDetection c = new CleanUpMotionDetection.CleanUpMotionDetection(display);
            // The image must be set on red before start, and the later counts read red too.
            c.red = new Bitmap(image);
            if (!c.start()) return 1;
            display.AppendText("X spread = " + c.getXPercent() + " %, Y spread = " + c.getYPercent() + " %, white pixels = "
                + c.CalculateWhitePixels(c.red) + " of " + c.red.Width * c.red.Height + "\n");
            return 0;
        }

        private static int colorSegment(string image, RichTextBox display)
        {
            ColorSegment cs = new ColorSegment(display, new ImagePreProcessing80(display), new ImageProcessing80(), new ReductionFilter80());
            Results_1N r = cs.getConnectionSegment(image);
            if (r == null) return 1;
            // The result rows are followed by the segmenter's own toString text.
            display.AppendText(r.getNumberOfMatches() + " segments (ID, name, path, score, x, y, w, h, r, s, keys):\n" + r.toString() + cs.toString());
            return 0;
        }

        private static int histogramSegment(string image, RichTextBox display)
        {
            HistogramSegment hs = new HistogramSegment(display, new ImagePacket80(), new ImagePreProcessing80(display), new ImageProcessing80(), new ReductionFilter80());
            Bitmap b = bitmap(image, display);
            return b == null ? 1 : rows(hs.getHistogramSegment(b), "segments", display);
        }

        private static int isAType(string image, RichTextBox display)
        {
            Bitmap input = bitmap(image, display);
            if (input == null) return 1;
            IsATypeOfImage t = new IsATypeOfImage(display);
            t.setImage(input);
            // 40 is passed to isBlack. A result of 76 or more prints dark, so 80 is dark and 75 is
            // not.
            int black = t.isBlack(40);
            display.AppendText("Percent of black (40 from black) = " + black + (black >= 76 ? ": dark" : ": not dark") + "\n");
            string[] names = { "212", "052", "212_052" };
            Func<Bitmap>[] processing = { t.getProcessedImage212, t.getProcessedImage052, t.getProcessedImage212_052 };
            // Each processing runs first, and getArray is read right after it, so each cell count
            // belongs to that processing. Cells above 48 count as on.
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
            // The folder is made absolute before 033 receives it.
            TransApplet80.FlvInputA80.VideoInput80 input = new TransApplet80.FlvInputA80.VideoInput80(Path.GetFullPath(folder));
            if (!input.setVideoFile(video))
            {
                display.AppendText("Cannot open the video: " + video + "\n");
                return false;
            }
            // The export folder is read before the export runs, and the file search below uses it.
            string dir = input.getVideoToImagesDir();
            if (!input.videoToImages())
            {
                display.AppendText(input.getMessage());
                return false;
            }
            // Exported images are found by the video's base name: "clip.mp4" matches "clip.*.jpg".
            // Files from an earlier export of the same video in that folder are counted too.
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
            // reset comes before the loop, and advance runs before each currentItem, so the first
            // frame read is the one advance reaches.
            input.reset();
            while (!input.endOfList())
            {
                input.advance();
                Bitmap b = input.currentItem();
                // A frame the reader cannot give prints "none" instead of ending the loop.
                display.AppendText("frame " + input.currentFrameNumber() + ": " + (b == null ? "none" : b.Width + "x" + b.Height) + "\n");
            }
            // free is reached only after the loop, so the reader is released on the normal path.
            input.free();
            return true;
        }

        // 053's facade as a video program joins it, with hidden picture boxes
        private static VideoEntryPoint80 videoEntryPoint(RichTextBox display)
        {
            // The two picture boxes are never shown.
            return new VideoEntryPoint80(display, new PictureBox(), new PictureBox());
        }

        private static int fingerprint(string video, bool ffmpeg, RichTextBox display)
        {
            VideoEntryPoint80 ep = videoEntryPoint(display);
            // Only the reader differs between the two commands; both return a key fingerprint.
            VideoFingerPrint80 f = ffmpeg ? ep.getKeyFingerprintFFMpeg(video) : ep.getKeyFingerprint(video);
            if (f == null) return 1;
            display.AppendText("ID: " + f.getID() + ", path: " + f.getImagePath() + ", name: " + f.getImageName() + ", length: " + f.videoLengthInSeconds
                + " s, interval: " + f.currentIntervalInMilliSeconds + " ms, N = " + f.N + " rows of M = " + f.M + " attributes\n");
            // The attributes form one flat array of N rows of M values, where row i holds elements
            // i*M to i*M+M-1. With M = 8, row 2 is elements 16..23.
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
            // The library's own list cursor is walked from the start to the end.
            for (lib.getList().Reset(); !lib.getList().EndOfList(); lib.getList().Advance())
                display.AppendText(lib.getList().CurrentItem().toString() + "\n");
            return 0;
        }

        // 055's jobs on library files; each ends with the library's counts
        private static int videoLib(string[] args, RichTextBox display)
        {
            string job = args.Length > 1 ? args[1] : "";
            int step = 1;
            // step stays 1 unless a fourth print argument parses; if it does not parse, argsOk is
            // false. backup needs four arguments, and merge, add and delete need five.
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
                    // The key file must hold at least one record, and only its first record is
                    // added.
                    done = lib.load(args[2]) && key.loadOneLine(args[3]) && key.getNumberOfSigutures() > 0;
                    if (done)
                    {
                        key.getList().Reset();
                        done = lib.addSignature(key.getList().CurrentItem()) && lib.backup(args[4]);
                    }
                    break;
                case "delete":
                    done = lib.load(args[2]);
                    // A missing ID is reported and fails the job, so no backup is written.
                    if (done && !lib.deleteSignature(args[3]))
                    {
                        display.AppendText("No record with ID " + args[3] + "\n");
                        done = false;
                    }
                    done = done && lib.backup(args[4]);
                    break;
                default:
                    // The remaining job is backup: load, then write to the new name.
                    done = lib.load(args[2]) && lib.backup(args[3]);
                    break;
            }
            // The counts are printed only when the job succeeded.
            if (done) lib.quickPrint();
            return ok(done);
        }

        private static int videoMatch11(string video1, string video2, bool ffmpeg, RichTextBox display)
        {
            VideoEntryPoint80 ep = videoEntryPoint(display);
            VideoFingerPrint80 f1 = ffmpeg ? ep.getKeyFingerprintFFMpeg(video1) : ep.getKeyFingerprint(video1);
            // The first video is taken as the key and the second as the reference. With ffmpeg,
            // the reference comes from the vFinFilterFFMPegRef filter.
            VideoFingerPrint80 f2 = ffmpeg ? ep.vFinFilterFFMPegRef.getFingerprint(video2) : ep.getRefrenceFingerprint(video2);
            if (f1 == null || f2 == null) return 1;
            return videoResult(ep.findMatch11(f1, f2), display);
        }

        private static int videoMatch1N(string video, string libraryFile, bool multiple, RichTextBox display)
        {
            VideoEntryPoint80 ep = videoEntryPoint(display);
            if (!ep.loadLibrary(libraryFile)) return 1;
            // The library is loaded before the key fingerprint is built, so a bad library fails
            // without reading the video.
            VideoFingerPrint80 f = ep.getKeyFingerprint(video);
            if (f == null) return 1;
            VideoResult r = multiple ? ep.findMatch1N_MultipleInstance(f) : ep.findMatch1N(f);
            // A null result is a failure here, unlike in videoResult, which would print it as no
            // match.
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
            // Null counts as zero matches and prints "No match". No match is not a failure, so the
            // method returns 0.
            int n = r == null ? 0 : r.getNumberOfMatches();
            display.AppendText(n == 0 ? "No match\n" : n + " matches:\n" + r.toString());
            return 0;
        }

        // 029's buttons clear the box, so each press's text is kept
        private static int videoBrowse(string folder, string libraryFile, RichTextBox display)
        {
            Helper80 h80 = new Helper80(display);
            GUI_Key key = new GUI_Key(new PictureBox(), h80);
            // The folder must give a list the key GUI accepts, and its status must be good, before
            // any button is pressed.
            if (!key.setInput(new TransApplet80.InputModuleVideo.InputModuleVideo(h80).getList(folder)) || !key.getStatus()) return 1;
            key.setLists();
            // The kept text starts with whatever the box already held.
            StringBuilder text = new StringBuilder(display.Text);
            Func<string, Func<bool>, bool> press = (name, button) =>
            {
                // Each press clears the box, runs the button, and keeps the box's text under the
                // button's name.
                display.Text = "";
                bool b = button();
                text.Append(name + ":\n" + display.Text);
                return b;
            };
            // && stops at the first button that fails, so later buttons are not pressed.
            bool done = press("First", () => key.Button_First(true)) && press("Next", key.Button_Next) && press("Previous", key.Button_Previous);
            if (done && libraryFile != null)
            {
                VideoEntryPoint80 ep = videoEntryPoint(display);
                string video = key.getCurrentImagePath();
                GUI_Results results = new GUI_Results(new PictureBox(), h80);
                VideoResult r = null;
                // Everything runs inside one press: the load, the 1:N match of the video current
                // after the three presses, and the results output only when there are matches. The
                // assignment to r lets the code below see the result.
                done = press("1:N match of " + video, () => ep.loadLibrary(libraryFile) && (r = ep.findMatch1N(video)) != null
                    && (r.getNumberOfMatches() == 0 || results.outputResults(r, Application.StartupPath + Path.DirectorySeparatorChar)));
                // With no matches, only "No match" is kept. Otherwise the result GUI's First, Next
                // and Previous are pressed in turn.
                if (done && r.getNumberOfMatches() == 0) text.Append("No match\n");
                else done = done && press("First", () => results.Button_First(true)) && press("Next", results.Button_Next) && press("Previous", results.Button_Previous);
            }
            // The box's text is replaced by all the kept text, in the order the presses ran.
            display.Text = text.ToString();
            return ok(done);
        }

        // 020's pair check into hidden boxes, without the pause between pairs that no one watches
        private static int checkMatch(string folder, string matchFile, RichTextBox display)
        {
            CheckMatch c = new CheckMatch(display, new PictureBox(), new PictureBox(), folder, matchFile);
            if (!c.getStatus()) return 1;
            // The pause is set to 0 after construction and before the check starts.
            c.DelayTime = 0;
            return ok(c.matchDotTextCheck());
        }

        // 017 as a host window joins it: the folder is the only camera (the DirectX.Capture stand-in)
        private static int liveVideo(string folder, RichTextBox display)
        {
            string[] files = images(folder, display);
            if (files == null) return 1;
            int n = files.Length;
            // The variable is set for this process only, before 017 is created, so 017 reads
            // frames from this folder.
            Environment.SetEnvironmentVariable("PELDADOR_CAMERA_DIR", Path.GetFullPath(folder));
            FramePictureBox pictureBox = new FramePictureBox();
            TransApplet80.LiveVideoInput80.LiveVideoInput80 live = new TransApplet80.LiveVideoInput80.LiveVideoInput80(pictureBox, new Panel());
            if (!live.initialization() || !live.attach()) return 1;
            // Waits up to 1000 × 10 ms, 10 seconds, for one frame per file.
            for (int t = 0; t < 1000 && pictureBox.frames.Count < n; t++) Thread.Sleep(10);
            live.detach();
            string[] frames;
            // The list is copied under the lock, because Refresh may add to it from another
            // thread.
            lock (pictureBox.frames) frames = pictureBox.frames.ToArray();
            display.AppendText(frames.Length + " frames reached the PictureBox\n");
            for (int i = 0; i < frames.Length; i++) display.AppendText("frame " + (i + 1) + ": " + frames[i] + "\n");
            // Fewer frames than files within the wait returns 1.
            return frames.Length >= n ? 0 : 1;
        }

        // a host's PictureBox: 017 refreshes it after each frame it shows
        private class FramePictureBox : PictureBox
        {
            /// <summary>
            /// Holds one "WxH" string per refresh. liveVideo locks it while reading, so it is
            /// guarded by its own lock.
            /// </summary>
            internal List<string> frames = new List<string>();

            public override void Refresh()
            {
                // The current image's size is recorded before the base refresh, under the lock
                // that liveVideo also takes.
                lock (frames) frames.Add(Image.Width + "x" + Image.Height);
                base.Refresh();
            }
        }

        private static int monitorPC(string folder, string alertDir, RichTextBox display)
        {
            string[] files = images(folder, display);
            if (files == null) return 1;
            // The work folders sit under temp\monitorpc beside the program. Path.Combine gives
            // them no trailing separator, unlike folder().
            string work = Path.Combine(Application.StartupPath, "temp", "monitorpc");
            RichTextBox log = new RichTextBox();
            // The four trailing numbers fill FaultTolerancescale 2, Blurring 3, Sensitivity 2 and
            // Threshold 84, in that order.
            MainFullImageMatchingPC.MainFullImageMatchingPC pc = new MainFullImageMatchingPC.MainFullImageMatchingPC(new Panel(), alertDir,
                Path.Combine(work, "sample"), Path.Combine(work, "output"), Path.Combine(work, "data"), Path.Combine(work, "output.txt"),
                new Point(0, 0), log, new PictureBox(), 2, 3, 2, 84);
            pc.captureTimeInterval = STEP;
            host(() => pc.start(), pc.stop, pc.pictureBox1, files, log, display);
            // The light is read through getPictureBox rather than through a field.
            light(pc.getPictureBox(), pc.getResulet, display);
            return 0;
        }

        // The ABM shells set up as the options say (the symmetry over the whole grid: the grid as one row for
        // the 1D symmetries 1 and 2), trained on the first image and matched with the others.
        private static int polyApplet(string[] args, RichTextBox display)
        {
            int[] option = { 0, 0 };
            int i = 1;
            // Options come in pairs before the files, may repeat, and the last value wins. "-s 3
            // -r 1 a.jpg b.jpg" gives symmetry 3, representation 1, and files from index 5. A
            // value that is not a number is a usage error; its range is not checked here.
            for (; i + 1 < args.Length && (args[i] == "-s" || args[i] == "-r"); i += 2)
                if (!int.TryParse(args[i + 1], out option[args[i] == "-s" ? 0 : 1])) return usage(args[0]);
            string[] files = args.Skip(i).ToArray();
            // At least a training image and one other are needed, and polyappletroi needs exactly
            // two. && binds tighter than ||, so the two-file rule applies only to polyappletroi.
            if (files.Length < 2 || args[0] == "polyappletroi" && files.Length != 2 || !files.All(File.Exists)) return usage(args[0]);
            if (args[0] == "polyapplet70")
            {
                PolyApplet70.PolyApplet70 abm70 = new PolyApplet70.PolyApplet70(display);
                abm70.setRepresentation(option[1]);
                // Symmetry 0 leaves the dimension unset. Symmetries 1 and 2 get width
                // getNeuralNet() and height -1, which treats the grid as one row. Any other
                // symmetry gets the neuron grid's width and height. Both setSymDimension and
                // setSymmetry must succeed, or the job returns 1.
                if (option[0] != 0 && !(abm70.setSymDimension(0, abm70.getNeuralNet() - 1, option[0] <= 2 ? abm70.getNeuralNet() : abm70.getNeuronW(), option[0] <= 2 ? -1 : abm70.getNeuronH()) && abm70.setSymmetry(option[0]))) return 1;
                // match11 takes no file name, so the lambda drops it to fit the shared signature.
                return polyApplet(files, abm70.getNeuronW(), abm70.train, (p, f) => abm70.match11(p), false, display);
            }
            PolyApplet80.PolyApplet80 abm = new PolyApplet80.PolyApplet80(display);
            abm.setRepresentation(option[1]);
            if (option[0] != 0 && !(abm.setSymDimension(0, abm.getNeuralNet() - 1, option[0] <= 2 ? abm.getNeuralNet() : abm.getNeuronW(), option[0] <= 2 ? -1 : abm.getNeuronH()) && abm.setSymmetry(option[0]))) return 1;
            if (args[0] == "polyapplet80") return polyApplet(files, abm.getNeuronW(), abm.train, (p, f) => abm.match11(p), false, display);
            // For ROI, each image's folder, name and file-name ID label the regions found in it.
            return polyApplet(files, abm.getNeuronW(), abm.train, (p, f) => abm.getROI(p, new Helper80(null).getDirectory(f), Path.GetFileName(f),
                new Helper80(null).getIDFromFileName(Path.GetFileName(f))), true, display);
        }

        private static int polyApplet(string[] files, int w, Func<char[], bool> train, Func<char[], string, Results_1N> match, bool roi, RichTextBox display)
        {
            // The training pattern is built at the network width w, so training and matching use
            // one grid size.
            char[] t = pattern(files[0], w, display);
            if (t == null || !train(t)) return 1;
            foreach (string f in files.Skip(1))
            {
                char[] p = pattern(f, w, display);
                Results_1N r = p == null ? null : match(p, f);
                // An unreadable image or a null result stops the loop with 1; images before it
                // have already been printed.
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
            // A value of 48 or below becomes '0'. Above that, v - 49 is scaled by 9/207 and capped
            // at 8. So 49 gives '1', 95 gives '3' (46 × 9 / 207 = 2), and 256 or more gives '9'.
            return g.getArrayGray(w, 0.25f).Select(v => v > 48 ? (char)('1' + Math.Min(8, (v - 49) * 9 / 207)) : '0').ToArray();
        }

        private static int ok(bool b)
        {
            // Maps true to 0 and false to 1.
            return b ? 0 : 1;
        }

        private static int usage(string command)
        {
            // Every row with that name is printed to standard error. The method returns 2 even
            // when the name has no row.
            for (int i = 0; i < commands.GetLength(0); i++)
                if (commands[i, 0] == command) Console.Error.WriteLine("usage: " + commands[i, 1]);
            return 2;
        }
    }
}
