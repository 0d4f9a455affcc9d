/*
 * Gives the matching engine a single entry point. It holds the display and its message window, the
 * two training tables and a layer that does the matching. Threshold, sensitivity, blurring, score
 * mode and signature type are kept by the layer and only passed through here. Each match call goes
 * straight to the layer, and 1:N results are sorted according to the signature type.
 */
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngine80
{
    // 012's public facade (045's MatchingEngine is its pattern): it holds the display, the training
    // tables and the layer, and hands the matching jobs to the layer.
    public class MatchingEngine
    {
        internal RichTextBox display;
        internal MessageWindow msg;
        internal MatchingEngineLayer meLayer;
        internal MatchingEngineTraining80.MatchingEngineTraining80 meTraining;
        internal MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 meTrainingBF;

        public MatchingEngine(RichTextBox display1)
        {
            display = display1;
            // All text output of the engine and its layer goes through this window over the
            // display.
            msg = new MessageWindow(display);
            // The layer is handed this object, so it can reach back to the display and the
            // settings.
            meLayer = new MatchingEngineLayer(this);
        }

        public bool setNFTraining(MatchingEngineTraining80.MatchingEngineTraining80 a1)
        {
            // A null table is refused and the previously set table is kept.
            if (a1 == null) return false;
            meTraining = a1;
            return true;
        }

        public bool setBFTraining(MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf)
        {
            if (bf == null) return false;
            meTrainingBF = bf;
            return true;
        }

        public void setThreshold(int x) { meLayer.setThreshold(x); }
        public int getThreshold() { return meLayer.getThreshold(); }
        public void setSensitivity(int x) { meLayer.setSensitivity(x); }
        public int getSensitivity() { return meLayer.getSensitivity(); }
        public void setBlurring(int x) { meLayer.setBlurring(x); }
        public int getBlurring() { return meLayer.getBlurring(); }
        public void setUseRelativeScore(int x) { meLayer.setUseRelativeScore(x); }
        public void setSignatureType(int x) { meLayer.setSignatureType(x); }
        public int getSignatureType() { return meLayer.getSignatureType(); }

        public Results_1N findMatch11(ImageSignature80.ImageSignature80 sig1, ImageSignature80.ImageSignature80 sig2)
        {
            return meLayer.findMatch11(sig1, sig2);
        }

        public Results_1N findMatch11_Diagnosis(ImageSignature80.ImageSignature80 sig1, ImageSignature80.ImageSignature80 sig2, int level)
        {
            return meLayer.findMatch11_Diagnosis(sig1, sig2, level);
        }

        // 1:N against the library: the matches, best first
        public Results_1N findMatch(ImageSignature80.ImageSignature80 sig, ImageLibrary80.ImageLibrary lib)
        {
            // The match runs only if the library was accepted. On either failure the caller gets
            // an empty result tied to the display, not null.
            if (!meLayer.setLibrary(lib) || !meLayer.findMatch(sig)) return new Results_1N(display);
            // Signature type 1 records carry key words, so they are sorted with their keys. Any
            // other type is sorted plainly.
            return getSignatureType() == 1 ? meLayer.getOutput().sortWithKeys() : meLayer.getOutput().sort();
        }

        public bool findMatchNM(string a1, string a2, string b1)
        {
            return meLayer.findMatchNM(a1, a2, b1);
        }

        public bool findTagNM(string a1, ImageLibrary80.ImageLibrary l2, string b1)
        {
            return meLayer.findTagNM(a1, l2, b1);
        }

        /// <summary>
        /// These only forward to the message window, for the layer and the other engine classes.
        /// </summary>
        internal void appendText(string s) { msg.appendText(s); }
        internal void setText(string s) { msg.setText(s); }
    }
}
