using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.PolyApplet80
{
    // Between the matching engine's data and its layer: the polygon score of a draw and the ROI rows.
    internal class PolyAppletMatchingEngineLayerLow : PolyAppletMatchingEngineLayerData
    {
        public PolyAppletMatchingEngineLayerLow(Helper80 h80a, GlobalData gd)
            : base(h80a, gd)
        {
        }

        // the draw's weight, scaled by the unsupervised score (0..100) of the draw's cells A against the
        // pattern's values B at those cells
        protected long PolyContribution(char[] A, char[] B, int n, long weight)
        {
            if (n <= 0) return 0;
            return weight * sw.signatureContribution(A, B, n) / 100;
        }

        protected void outputRecord(Results_1N r, string dir, string name, string ID, long score, string x, string y, string w, string h, string angle)
        {
            r.addImageID(ID);
            r.addImageName(name);
            r.addImagePath(dir);
            r.addScore("" + score);
            r.addX(x);
            r.addY(y);
            r.addW(w);
            r.addH(h);
            r.addR(angle);
            r.addKey0(""); r.addKey1(""); r.addKey2(""); r.addKey3(""); r.addKey4("");
            r.addKey5(""); r.addKey6(""); r.addKey7(""); r.addKey8(""); r.addKey9("");
        }
    }
}
