/*
 * Keeps the bio-filter bounds in abmbilsw and a derived copy in scaled, and getAbmbilsw_Scaled
 * hands out the scaled copy. The constructor fills flat defaults from the neural-filter training's
 * constants, and train replaces abmbilsw from matching pairs. Both end in setScale, so scaled
 * follows faultScale only as of the last setScale call; a caller that changes faultScale
 * afterwards must call setScale again.
 */
using System;
using System.Collections.Generic;

namespace Peldador.TransApplet80.MatchingEngineTrainingBF80
{
    // The bio-filter training: the bounds, and the bounds scaled by the neural filter's fault scale
    // (scale / 2 times the trained radius, so the customary scale 2 keeps them).
    public class MatchingEngineTrainingBF80
    {
        /// <summary>
        /// Read only by setScale.
        /// </summary>
        internal int faultScale = 2;
        private BioFilterWeights abmbilsw, scaled;

        public MatchingEngineTrainingBF80(int nAttributes)
        {
            abmbilsw = new BioFilterWeights(nAttributes);
            for (int k = 0; k < nAttributes; k++)
            {
                abmbilsw.radius[k] = k == 0 ? MatchingEngineTraining80.MatchingEngineTraining80.DEFAULT_SUM
                    : MatchingEngineTraining80.MatchingEngineTraining80.DEFAULT_ATTRIBUTE;
                abmbilsw.relativeRadius[k] = MatchingEngineTraining80.MatchingEngineTraining80.DEFAULT_RELATIVE;
            }
            setScale();
        }

        public int check() { return abmbilsw == null ? -1 : 0; }

        public void setScale()
        {
            scaled = new BioFilterWeights(abmbilsw.radius.Length);
            for (int k = 0; k < scaled.radius.Length; k++)
            {
                // Integer arithmetic truncates: a radius of 51 at scale 3 gives 153 / 2 = 76.
                // Scale 2 returns the trained values unchanged.
                scaled.radius[k] = abmbilsw.radius[k] * faultScale / 2;
                scaled.relativeRadius[k] = abmbilsw.relativeRadius[k] * faultScale / 2;
                // The bound type is copied without scaling.
                scaled.type[k] = abmbilsw.type[k];
            }
        }

        public BioFilterWeights getAbmbilsw_Scaled() { return scaled; }

        // radius: the largest difference within a pair, plus one; type 3 where no signature had the attribute
        internal void train(List<ImageSignature80.ImageSignature80[]> pairs)
        {
            // Built in a fresh object, so each maximum starts from 0 and each type from 0.
            BioFilterWeights w = new BioFilterWeights(abmbilsw.radius.Length);
            for (int k = 0; k < w.radius.Length; k++)
            {
                bool seen = false;
                foreach (ImageSignature80.ImageSignature80[] p in pairs)
                {
                    int a = p[0].getSignatureAttributes(k), b = p[1].getSignatureAttributes(k);
                    w.radius[k] = Math.Max(w.radius[k], Math.Abs(a - b));
                    // Relative difference in percent of the mean: a = 30, b = 50 gives 20 * 200 /
                    // 80 = 50. Two zero values count as 0.
                    w.relativeRadius[k] = Math.Max(w.relativeRadius[k], a + b == 0 ? 0 : Math.Abs(a - b) * 200 / (a + b));
                    seen |= a != 0 || b != 0;
                }
                // The plus one puts the bound strictly above the largest difference seen; with no
                // pairs, both radii end at 1 and the type is 3.
                w.radius[k]++;
                w.relativeRadius[k]++;
                w.type[k] = seen ? 0 : 3;
            }
            // abmbilsw is replaced only after every attribute is computed.
            abmbilsw = w;
            setScale();
        }
    }
}
