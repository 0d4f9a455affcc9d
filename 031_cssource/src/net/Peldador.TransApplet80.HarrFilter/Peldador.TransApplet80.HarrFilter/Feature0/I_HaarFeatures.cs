/*
 * Same compute-then-fetch contract over a W by H integer image, plus a query for the feature's
 * length.
 */
namespace Peldador.TransApplet80.HarrFilter.Feature0 {
    interface I_HaarFeatures {

        bool computeFeature(int[] imgArray, int W, int H);

        int[] getFeature();

        // get feature size
        int getN();

    }
}
