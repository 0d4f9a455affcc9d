namespace Peldador.TransApplet80.TransAppletParameters
{
    // Parameter presets.
    public class TranaAppletParameters
    {
        // a 1:1 score at or below this is "No Match"
        public int neuralFilter_CutOff = 84;

        // "ImageFinder Lite": 100 x 100 pixels; no edge filter, dark objects on a light ground
        // (threshold 5), clean-up 2; reduction 0
        public bool setImageFinderLite(ImagePreProcessing80.ImagePreProcessing80 ipp, ImageProcessing80.ImageProcessing80 ip,
            ReductionFilter80.ReductionFilter80 rd, ImageSignatureFilter80.ImageSignatureFilter sf)
        {
            if (ipp == null || ip == null || rd == null || sf == null) return false;
            ipp.setFixedPixelSizeW(100);
            ipp.setFixedPixelSizeH(100);
            ip.setEdgeFilter(0);
            ip.setThresholdFilter(5);
            ip.setCleanUpFilter(2);
            rd.setReductionFilter(0);
            return true;
        }
    }
}
