/*
 * Wraps one MatchingEngine that is set up at construction with a fresh, untrained neural-filter
 * training sized to ImageSignatureFilter.M attributes and with the bio-filter's current training
 * object. Most setters forward straight to the engine, but the fault scale is stored on the
 * bio-filter's training. The match methods either return null for a null signature or load a
 * library file first. retraining builds both trainings from the pairs and swaps them into the
 * engine and the bio-filter together.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.MatchingEngine80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.NeuralFilter80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    // The trained matcher: 012's engine with the neural filter's training and the bio-filter's bounds.
    // Scores run 0..100 (relative); threshold 84, fault scale 2, blurring 3, sensitivity 2 to begin with.
    public class NeuralFilter
    {
        private RichTextBox display;
        private MessageWindow msg;
        private BioFilter80.BioFilter bioFilter;
        private MatchingEngine me;

        public NeuralFilter(BioFilter80.BioFilter bio, RichTextBox display1)
            : this(null, bio, display1)
        {
        }

        public NeuralFilter(ImageSignatureFilter80.ImageSignatureFilter signatureFilter, BioFilter80.BioFilter bio, RichTextBox display1)
        {
            display = display1;
            msg = new MessageWindow(display);
            bioFilter = bio;
            me = new MatchingEngine(display);
            // Until retraining runs, the engine works with the default flat curves.
            me.setNFTraining(new MatchingEngineTraining80.MatchingEngineTraining80(ImageSignatureFilter80.ImageSignatureFilter.M, msg));
            // The engine and the bio-filter hold the same training object; retraining replaces it
            // on both sides.
            me.setBFTraining(bioFilter.meTrainingBF);
            me.setThreshold(84);
            me.setBlurring(3);
            me.setSensitivity(2);
            me.setUseRelativeScore(1);
        }

        public void setSignatureType(int x) { me.setSignatureType(x); }
        public void setThreshold(int x) { me.setThreshold(x); }
        public int getThreshold() { return me.getThreshold(); }
        /// <summary>
        /// The value is also carried into the next retraining's bio-filter training. Scaled bounds
        /// change only when setScale or train runs on that training.
        /// </summary>
        public void setNeuralFilterFaultScale(int x) { bioFilter.meTrainingBF.faultScale = x; }
        public void setBlurring(int x) { me.setBlurring(x); }
        public void setSensitivity(int x) { me.setSensitivity(x); }
        public void setUseRelativeScore(int x) { me.setUseRelativeScore(x); }

        // one row with the score when the two compare, no row when they don't; null for a null signature
        public Results_1N findMatch11(ImageSignature80 probe, ImageSignature80 reference)
        {
            if (probe == null || reference == null) return null;
            return me.findMatch11(probe, reference);
        }

        public Results_1N findMatch11_Diagnosis(ImageSignature80 probe, ImageSignature80 reference)
        {
            if (probe == null || reference == null) return null;
            return me.findMatch11_Diagnosis(probe, reference, 1);
        }

        // the library's matches of the signature, best first; null when the library can't be read
        public Results_1N findMatch1N(ImageSignature80 sig, string a1File)
        {
            // A fresh library is loaded on every call; nothing is cached between calls.
            ImageLibrary80.ImageLibrary lib = load(a1File);
            return lib == null ? null : me.findMatch(sig, lib);
        }

        public bool findMatchNM(string a1File, string a2File, string b1File)
        {
            return me.findMatchNM(a1File, a2File, b1File);
        }

        // each a1 record gets the key words of its best a2 match
        public bool findTagNM(string a1File, string a2File, string b1File)
        {
            ImageLibrary80.ImageLibrary lib = load(a2File);
            // A library that fails to load returns false before the engine is called.
            return lib != null && me.findTagNM(a1File, lib, b1File);
        }

        // Trains on the pairs of match.txt (019's format: N, then "i  ID_i  ID_j" lines), whose IDs
        // name records of the signature library; both tables are rebuilt from the pairs found.
        public bool retraining(string signatureLibraryFile, string matchFile)
        {
            ImageLibrary80.ImageLibrary lib = load(signatureLibraryFile);
            if (lib == null) return false;
            if (!File.Exists(matchFile))
            {
                msg.appendText("Cannot find file: " + matchFile + "\n");
                return false;
            }
            Dictionary<string, ImageSignature80> byID = new Dictionary<string, ImageSignature80>();
            // Indexes the library by ID; when two records share an ID, the later one wins.
            for (lib.getList().Reset(); !lib.getList().EndOfList(); lib.getList().Advance())
                byID[lib.getList().CurrentItem().getID()] = lib.getList().CurrentItem();
            List<ImageSignature80[]> pairs = new List<ImageSignature80[]>();
            string[] lines = File.ReadAllLines(matchFile);
            // Starts at 1 to skip the count line; the count itself is not compared with the number
            // of lines.
            for (int i = 1; i < lines.Length; i++)
            {
                // Only tab-separated lines yield fields: f[0] is the index and f[1], f[2] are the
                // IDs, and extra fields are ignored. Blank lines are skipped without a message.
                string[] f = lines[i].Split('\t');
                if (f.Length < 3 || !byID.ContainsKey(f[1]) || !byID.ContainsKey(f[2]))
                {
                    if (lines[i].Trim().Length > 0) msg.appendText("Not in the library: " + lines[i].Trim() + "\n");
                    continue;
                }
                pairs.Add(new ImageSignature80[] { byID[f[1]], byID[f[2]] });
                msg.appendText("Pair: " + f[1] + " - " + f[2] + "\n");
            }
            // Returning here leaves the engine and the bio-filter with their previous training.
            if (pairs.Count == 0)
            {
                msg.appendText("No matching pair to train on!\n");
                return false;
            }
            // The attribute count comes from the loaded library, not from ImageSignatureFilter.M.
            int m = lib.getList().getM();
            MatchingEngineTraining80.MatchingEngineTraining80 t = new MatchingEngineTraining80.MatchingEngineTraining80(m, msg);
            t.train(pairs);
            MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf = new MatchingEngineTrainingBF80.MatchingEngineTrainingBF80(m);
            // Copied before train, because train ends in setScale and so applies the current fault
            // scale to the new bounds.
            bf.faultScale = bioFilter.meTrainingBF.faultScale;
            bf.train(pairs);
            // The bio-filter and the engine receive the same new object.
            bioFilter.meTrainingBF = bf;
            me.setNFTraining(t);
            me.setBFTraining(bf);
            msg.appendText("Trained on " + pairs.Count + " pairs of " + m + " attributes.\n");
            return true;
        }

        private ImageLibrary80.ImageLibrary load(string file)
        {
            ImageLibrary80.ImageLibrary lib = new ImageLibrary80.ImageLibrary(display);
            // A load failure becomes null, which each caller checks.
            return lib.load(file) ? lib : null;
        }
    }
}
