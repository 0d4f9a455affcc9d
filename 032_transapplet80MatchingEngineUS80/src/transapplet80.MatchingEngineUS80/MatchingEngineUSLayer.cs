/*
 * Front of the unsupervised matching engine. It holds the cut, threshold, sensitivity, blurring
 * and relative-score settings in the fields it inherits from MatchingEngineUSLow, checks
 * signatures and library files, and hands each job to the MatchingEngineUSObject meo. Before every
 * 1:1, 1:N and N:M run it calls meo.setTrainingInput with the current lowCut, highCut and
 * iOutputType, so the object always uses the values in force at call time. Failures are reported
 * as text through the owning MatchingEngineUS80 and as false, null or an empty result.
 */
using System;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngineUS80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    // 032's layer (012's MatchingEngineLayer is the template): it holds the parameters, checks the
    // inputs, hands the cuts to the object and runs 1:1, 1:N and N:M through it. Unsupervised: no
    // training, an attribute may differ by UnserpervisedScale percent.
    public class MatchingEngineUSLayer : MatchingEngineUSLow
    {
        /// <summary>
        /// Runs the match loops. It is built from the same owner object as this layer, so both
        /// report through the same MatchingEngineUS80.
        /// </summary>
        internal MatchingEngineUSObject meo;
        /// <summary>
        /// Computes the pair scores. It is given this layer, and MatchingEngineUSObject reaches it
        /// as meLayer.abmbilnsc when it scores each pair.
        /// </summary>
        internal abmBioLayerBioScore abmbilnsc;

        public MatchingEngineUSLayer(MatchingEngineUS80 abmbln1) : base(abmbln1)
        {
            meo = new MatchingEngineUSObject(abmbln1);
            abmbilnsc = new abmBioLayerBioScore(this);
        }

        internal int getLowCut() { return lowCut; }
        internal void setLowCut(int x) { lowCut = x; }
        internal int getLHighCut() { return highCut; }
        internal void setHighCut(int x) { highCut = x; }

        /// <summary>
        /// The setters clamp their input. Threshold never goes below 0, so -5 is stored as 0.
        /// Sensitivity is kept in 0..2000, so 2500 becomes 2000, and blurring in 0..50. Any
        /// relative-score value other than 1 is stored as 0.
        /// </summary>
        internal void setThreshold(int x) { iCutOff = Math.Max(0, x); }
        internal int getThreshold() { return iCutOff; }
        internal void setSensitivity(int x) { sensitivity = Math.Min(Math.Max(0, x), 2000); }
        internal int getSensitivity() { return sensitivity; }
        internal void setBlurring(int x) { blurring = Math.Min(Math.Max(0, x), 50); }
        internal int getBlurring() { return blurring; }
        internal void setUseRelativeScore(int x) { useRelativeScore = x == 1 ? 1 : 0; }
        internal int getUseRelativeScore() { return useRelativeScore; }

        /// <summary>
        /// A null library is refused and leaves the previous imgLib and HasLibrary as they were.
        /// </summary>
        internal bool setLibrary(ImageLibrary imgLib1)
        {
            if (imgLib1 == null)
            {
                setText("Set Library fails!\n");
                return false;
            }
            imgLib = imgLib1;
            HasLibrary = true;
            return true;
        }

        /// <summary>
        /// Passing null clears HasSignature and replaces the stored signature. A later findMatch()
        /// then fails at its signature check instead of reusing an older signature.
        /// </summary>
        internal bool setSignature(ImageSignature80 imgSig1)
        {
            imgSig = imgSig1;
            HasSignature = imgSig1 != null;
            return HasSignature;
        }

        // one row with the score when the records compare, none when they don't
        internal Results_1N findMatch11(ImageSignature80 sig, ImageSignature80 sig1)
        {
            if (sig == null || sig1 == null)
            {
                appendText("Invalid Image Signature!\n");
                return new Results_1N(abmbln.display);
            }
            // The cuts and output type are pushed on every call, so a setLowCut or setHighCut made
            // after construction takes effect on the next match.
            meo.setTrainingInput(lowCut, highCut, iOutputType);
            return meo.match_1To1(sig, sig1);
        }

        /// <summary>
        /// Re-runs 1:N with the signature stored by the last setSignature or findMatch(sig).
        /// </summary>
        internal bool findMatch()
        {
            return findMatch(imgSig);
        }

        /// <summary>
        /// The signature check comes first, so a null signature is reported even when no library is
        /// set.
        /// </summary>
        internal bool findMatch(ImageSignature80 sig)
        {
            if (!setSignature(sig))
            {
                appendText("Invalid Image Signature!\n");
                return false;
            }
            // A library whose list has zero used records is refused here, before the object walks
            // it.
            if (!HasLibrary || imgLib.getList().getNUsed() == 0)
            {
                appendText("No Master Image Library or it is empty!\n");
                return false;
            }
            meo.setTrainingInput(lowCut, highCut, iOutputType);
            // Only success is returned here; the rows are read afterwards through getOutput.
            return meo.match_1ToN(sig);
        }

        internal Results_1N getOutput()
        {
            return meo.getOutput();
        }

        // a1File's records against a2File's, written to resultFile (text), .htm (links) and .html (images)
        internal bool findMatchNM(string a1File, string a2File, string resultFile)
        {
            // Both files are loaded before either result is tested, so each failing file writes
            // its own message.
            ImageLibrary l1 = load(a1File), l2 = load(a2File);
            if (l1 == null || l2 == null) return false;
            meo.setTrainingInput(lowCut, highCut, iOutputType);
            return meo.match_NToM(l1, l2, resultFile);
        }

        /// <summary>
        /// The signature type is set before loading, so the file is read with the engine's current
        /// type. A file that loads but has no used records counts as a failure and gives null, just
        /// like a file that cannot be read.
        /// </summary>
        private ImageLibrary load(string file)
        {
            ImageLibrary l = new ImageLibrary(abmbln.display);
            l.setSignatureType(getSignatureType());
            if (!l.load(file))
            {
                appendText("Input file, " + file + " fails!\n");
                return null;
            }
            if (l.getList().getNUsed() == 0)
            {
                appendText("Input file, " + file + " has no data!\n");
                return null;
            }
            return l;
        }

        internal void appendText(string s) { abmbln.appendText(s); }
        internal void setText(string s) { abmbln.setText(s); }
    }
}
