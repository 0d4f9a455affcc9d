/*
 * Contract for computing an integer feature array from a W by H integer image, reporting success,
 * then returning the array.
 */
namespace Peldador.TransApplet80.HarrFilter.Feature0 {
    interface I_FeatureRectangles {

        bool computeFeature(int[] imgArray, int W, int H);

        int[] getFeature();

    }
}
