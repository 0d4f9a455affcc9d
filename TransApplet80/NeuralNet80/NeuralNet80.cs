/*
 * Works in two steps: train stores the sample signature and bitmap size, and getAOI11 must come
 * after it. For each scale, the window size comes from the sample's size, HaarMatchRectangles
 * supplies the positions, and each window is signed by the signature filter and scored against the
 * sample. Unless useMin is set, the neural filter's threshold is held at 0 during the scan and
 * restored in a finally block. The hits are then sorted by score and kept greedily.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldador.TransApplet80.HarrFilter.HaarMatchRectangles;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.NeuralNet80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    // Trained on one sample image, finds the areas of interest of a search image that resemble it:
    // windows of the sample's size (and 0.8 and 1.25 times it) slide over the search image (035's
    // rectangles, a tenth of the window a step), each window is matched 1:1 with the sample through the
    // neural filter, and the best windows that do not overlap a better one by half are kept, best first.
    public class NeuralNet80
    {
        private const int MAX_AOI = 20;
        /// <summary>
        /// Window sizes relative to the sample, tried in this order; the order also sets which of
        /// two equal scores comes first.
        /// </summary>
        private static readonly float[] scales = { 0.8f, 1f, 1.25f };
        private Helper80.Helper80 h80;
        private ImageSignatureFilter80.ImageSignatureFilter signatureFilter;
        private NeuralFilter80.NeuralFilter neuralFilter;
        private NeuralNetInterface80.NeuralNetInterface80 options = new NeuralNetInterface80.NeuralNetInterface80();
        private HarrSegment.Overlap overlap = new HarrSegment.Overlap();
        private ImageSignature80 sample;
        private Size sampleSize;

        public NeuralNet80(RichTextBox display, ImagePacket80.ImagePacket80 imgpk, ReductionFilter80.ReductionFilter80 rd,
            ImageSignatureFilter80.ImageSignatureFilter sf, BioFilter80.BioFilter bio, NeuralFilter80.NeuralFilter nf)
        {
            h80 = new Helper80.Helper80(display);
            signatureFilter = sf;
            neuralFilter = nf;
        }

        public NeuralNetInterface80.NeuralNetInterface80 getInterface() { return options; }

        public bool train(Bitmap b)
        {
            // A null bitmap or a failed signature leaves sample null, so getAOI11 refuses to
            // search.
            sample = b == null ? null : signatureFilter.getSignature(b);
            if (sample == null)
            {
                h80.appendText("NeuralNet80: training fails!\n");
                return false;
            }
            sampleSize = b.Size;
            return true;
        }

        public Results_1N getAOI11(Bitmap search)
        {
            if (sample == null) { h80.appendText("NeuralNet80: train first!\n"); return null; }
            if (search == null) return null;
            int threshold = neuralFilter.getThreshold();
            // At threshold 0 every window that compares yields a row. With useMin set, windows
            // below the threshold yield no row and so score 0, which drops them.
            if (!options.useMin) neuralFilter.setThreshold(0);
            List<KeyValuePair<Rectangle, int>> found = new List<KeyValuePair<Rectangle, int>>();
            try
            {
                foreach (float scale in scales)
                {
                    // Example: a 100 x 60 sample at 0.8 gives an 80 x 48 window and a step of
                    // max(2, 48 / 10) = 4. Windows larger than the search image or under 8 pixels
                    // on a side are skipped.
                    int w = (int)(sampleSize.Width * scale), h = (int)(sampleSize.Height * scale);
                    if (w > search.Width || h > search.Height || w < 8 || h < 8) continue;
                    foreach (Rectangle r in new HaarMatchRectangles().getList(search.Width, search.Height, w, h, Math.Max(2, Math.Min(w, h) / 10)))
                    {
                        Results_1N m = neuralFilter.findMatch11(signatureFilter.getSignature(search, "NA", "NA", "NA", r.X, r.Y, r.Width, r.Height), sample);
                        // With no row, getScore(0) returns "0", so the window is not recorded.
                        // int.Parse needs the score to be an integer string.
                        int score = m == null ? 0 : int.Parse(m.getScore(0));
                        if (score > 0) found.Add(new KeyValuePair<Rectangle, int>(r, score));
                    }
                }
            }
            finally
            {
                // Restores the caller's threshold even if the scan throws.
                neuralFilter.setThreshold(threshold);
            }
            Results_1N aoi = new Results_1N();
            List<Rectangle> kept = new List<Rectangle>();
            // OrderByDescending is stable, so equal scores keep their scan order.
            foreach (KeyValuePair<Rectangle, int> f in found.OrderByDescending(f => f.Value))
            {
                Rectangle r = f.Key;
                // Overlap is measured only against windows already kept, so a window is dropped
                // only because of a better or earlier one.
                if (kept.Any(k => overlap.getPercentage(r.X, r.Y, r.Width, r.Height, k.X, k.Y, k.Width, k.Height) > 50)) continue;
                kept.Add(r);
                aoi.addImageID("NA"); aoi.addImageName("NA"); aoi.addImagePath("NA");
                aoi.addScore("" + f.Value);
                aoi.addX("" + r.X); aoi.addY("" + r.Y); aoi.addW("" + r.Width); aoi.addH("" + r.Height);
                // useMax stops after the first kept window; otherwise at most MAX_AOI rows are
                // returned.
                if (options.useMax || kept.Count == MAX_AOI) break;
            }
            return aoi;
        }
    }
}
