using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.Batch80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;
    using ImageLibrary = Peldador.TransApplet80.ImageLibrary80.ImageLibrary;
    using Results_1N = Peldador.TransApplet80.Results_1N80.Results_1N;

    // The headless batch behind 021's Dos70. The batch file (getFilePath; batch80.txt in the working
    // folder to begin with) holds numbered parameter sets, each a "[number]" line and name=value lines:
    //   code         signatures, 1:1, 1:N or N:M
    //   key          an image, a folder of images or a signature library (.txt)
    //   search       the same, for 1:1 (an image), 1:N and N:M
    //   output       where the results go: the library (signatures), the score line (1:1), the result
    //                rows (1:N), or 012's N:M report (text, .htm, .html)
    //   threshold, faultScale, blurring, sensitivity    the neural filter's setting
    // A name left out keeps its default. open(i) makes set i the current set, save(i) writes the
    // current set as set i, load() sets the filters from it and run() loads and executes it. 1:N and
    // N:M match library files: a key or search that is not one is first written to a1.txt / a2.txt in
    // the output's folder.
    public class Batch80
    {
        private static readonly string[] names = { "code", "key", "search", "output", "threshold", "faultScale", "blurring", "sensitivity" };
        private static readonly string[] defaults = { "N:M", "", "", "b1.txt", "84", "2", "3", "2" };
        private static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        private RichTextBox display;
        private MessageWindow msg;
        private Helper80.Helper80 h80;
        private ImagePreProcessing80.ImagePreProcessing80 imagePreProcessingFilter;
        private ImageProcessing80.ImageProcessing80 imageProcessingFilter;
        private ReductionFilter80.ReductionFilter80 reductionFilter;
        private ImageSignatureFilter80.ImageSignatureFilter signatureFilter;
        private NeuralFilter80.NeuralFilter neuralFilter;
        private TransAppletParameters.TranaAppletParameters tranAppletPara;
        private string filePath = "batch80.txt";
        private Dictionary<string, string> set = complete(new Dictionary<string, string>());

        public Batch80(RichTextBox display1, ImageSignature80 imageSignature, Results_1N results_1N,
            ImagePreProcessing80.ImagePreProcessing80 ipp, ImageProcessing80.ImageProcessing80 ip, ReductionFilter80.ReductionFilter80 rd,
            ImageSignatureFilter80.ImageSignatureFilter sf, UnsupervisedFilter80.UnsupervisedFilter uf, BioFilter80.BioFilter bf,
            NeuralFilter80.NeuralFilter nf, NeuralNet80.NeuralNet80 nn, TransAppletParameters.TranaAppletParameters para)
        {
            display = display1;
            msg = new MessageWindow(display);
            h80 = new Helper80.Helper80(display);
            imagePreProcessingFilter = ipp;
            imageProcessingFilter = ip;
            reductionFilter = rd;
            signatureFilter = sf;
            neuralFilter = nf;
            tranAppletPara = para;
        }

        public string getFilePath()
        {
            return filePath;
        }

        public bool setFilePath(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                msg.appendText("No batch file given!\n");
                return false;
            }
            filePath = s;
            return true;
        }

        public bool open(int i)
        {
            SortedDictionary<int, Dictionary<string, string>> sets = read(true);
            if (sets == null) return false;
            if (!sets.ContainsKey(i))
            {
                msg.appendText("No parameter set " + i + " in " + filePath + "\n");
                return false;
            }
            set = sets[i];
            msg.appendText("Parameter set " + i + " of " + filePath + ":\n" + toString(set));
            return true;
        }

        public bool save(int i)
        {
            SortedDictionary<int, Dictionary<string, string>> sets = read(false);
            if (sets == null) return false;
            sets[i] = new Dictionary<string, string>(set);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<int, Dictionary<string, string>> s in sets) sb.Append("[" + s.Key + "]\n" + toString(s.Value));
            if (!h80.saveFile(filePath, sb.ToString())) return false;
            msg.appendText("Parameter set " + i + " saved to " + filePath + "\n");
            return true;
        }

        // the current set's setting on the filters: the ImageFinder Lite preset and the neural filter
        public bool load()
        {
            int[] n = new int[4];
            for (int k = 0; k < 4; k++)
            {
                if (!int.TryParse(set[names[4 + k]], NumberStyles.Integer, CultureInfo.InvariantCulture, out n[k]))
                {
                    msg.appendText(names[4 + k] + " is not a number: " + set[names[4 + k]] + "\n");
                    return false;
                }
            }
            tranAppletPara.setImageFinderLite(imagePreProcessingFilter, imageProcessingFilter, reductionFilter, signatureFilter);
            neuralFilter.setThreshold(n[0]);
            neuralFilter.setNeuralFilterFaultScale(n[1]);
            neuralFilter.setBlurring(n[2]);
            neuralFilter.setSensitivity(n[3]);
            return true;
        }

        public bool run()
        {
            if (!load()) return false;
            string key = set["key"], search = set["search"], output = set["output"];
            msg.appendText("Run " + set["code"] + "\n");
            switch (set["code"])
            {
                case "signatures":
                    ImageLibrary lib = signatures(key);
                    if (lib == null || !lib.backup(output)) return false;
                    msg.appendText(lib.getNumberOfSigutures() + " signatures written to " + output + "\n");
                    return true;
                case "1:1":
                    Results_1N r = neuralFilter.findMatch11(signature(key), signature(search));
                    if (r == null) return false;
                    int score = r.getNumberOfMatches() == 0 ? 0 : int.Parse(r.getScore(0), CultureInfo.InvariantCulture);
                    return write(output, key + "\t" + search + "\t" + score + "\t"
                        + (score > 0 && score >= neuralFilter.getThreshold() ? "match" : "no match") + "\n");
                case "1:N":
                    ImageSignature80 s = signature(key);
                    string a2 = s == null ? null : libraryFile(search, beside(output, "a2.txt"));
                    Results_1N r1N = a2 == null ? null : neuralFilter.findMatch1N(s, a2);
                    if (r1N == null) return false;
                    return write(output, r1N.getNumberOfMatches() + " matches (ID, name, path, score, x, y, w, h):\n" + r1N.toStringNN());
                case "N:M":
                    string a1File = libraryFile(key, beside(output, "a1.txt"));
                    string a2File = a1File == null ? null : libraryFile(search, beside(output, "a2.txt"));
                    return a2File != null && neuralFilter.findMatchNM(a1File, a2File, output);
                default:
                    msg.appendText("Unknown code: " + set["code"] + " (signatures, 1:1, 1:N or N:M)\n");
                    return false;
            }
        }

        // the sets of the batch file, each with the defaults of the names it leaves out; null when it cannot be read or a line is neither "[number]" nor
        // a known name=value (a missing file is an empty one unless it must exist)
        private SortedDictionary<int, Dictionary<string, string>> read(bool mustExist)
        {
            SortedDictionary<int, Dictionary<string, string>> sets = new SortedDictionary<int, Dictionary<string, string>>();
            if (!File.Exists(filePath))
            {
                if (!mustExist) return sets;
                msg.appendText("Cannot find the batch file: " + filePath + "\n");
                return null;
            }
            Dictionary<string, string> current = null;
            string[] lines = File.ReadAllLines(filePath);
            for (int j = 0; j < lines.Length; j++)
            {
                string line = lines[j].Trim();
                int i, eq = line.IndexOf('=');
                if (line.Length == 0) continue;
                if (line.StartsWith("[") && line.EndsWith("]")
                    && int.TryParse(line.Substring(1, line.Length - 2), NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    sets[i] = current = complete(new Dictionary<string, string>());
                else if (current != null && eq > 0 && names.Contains(line.Substring(0, eq).Trim()))
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                else
                {
                    msg.appendText(filePath + ", line " + (j + 1) + " is not a parameter: " + line + "\n");
                    return null;
                }
            }
            return sets;
        }

        private static Dictionary<string, string> complete(Dictionary<string, string> s)
        {
            for (int k = 0; k < names.Length; k++)
                if (!s.ContainsKey(names[k])) s[names[k]] = defaults[k];
            return s;
        }

        private static string toString(Dictionary<string, string> s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string name in names) sb.Append(name + "=" + s[name] + "\n");
            return sb.ToString();
        }

        private ImageSignature80 signature(string image)
        {
            return signatureFilter.getSignature(image, h80.getIDFromFileName(h80.getFileName(image)), 0, 0, 0, 0);
        }

        // the signatures of an image or of a folder's images, in name order
        private ImageLibrary signatures(string input)
        {
            string[] files;
            if (Directory.Exists(input))
            {
                files = Directory.GetFiles(input).Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray();
                Array.Sort(files, StringComparer.Ordinal);
            }
            else files = new string[] { input };
            ImageLibrary lib = new ImageLibrary(display);
            foreach (string f in files) lib.addSignature(signature(f));
            if (lib.getNumberOfSigutures() > 0) return lib;
            msg.appendText("No image signature from: " + input + "\n");
            return null;
        }

        // a signature library (.txt) as it is; an image or folder through its signatures written to file
        private string libraryFile(string input, string file)
        {
            if (input.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)) return input;
            ImageLibrary lib = signatures(input);
            return lib != null && lib.backup(file) ? file : null;
        }

        private static string beside(string output, string name)
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(output)), name);
        }

        private bool write(string output, string text)
        {
            msg.appendText(text);
            if (!h80.saveFile(output, text)) return false;
            msg.appendText("Results written to " + output + "\n");
            return true;
        }
    }
}
