/*
 * Builds the current image signature from an image file path and stores it on the shared script
 * object, where GetMatch reads it later. It returns whether a signature was produced.
 */
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageProcessing80;

namespace MainRegionImageMatching
{
    class GetSignature
    {
        MainRegionImageMatchingLow f;
        public GetSignature(MainRegionImageMatchingLow f1)
        {
            f = f1;
        }
        public bool signature_Key_Signature(string key)
        {
            int startRow, startCol, width, height;
            // A missing file is rejected before getSignature is called, so the previously stored
            // signature stays in place.
            if (!System.IO.File.Exists(key))
            {
                f.h80.appendText("Please enter a valid Key!\n");
                return false;
            }
            startRow = startCol = width = height = 0;
            f.script.imageSignature = f.script.signatureFilter.getSignature(key, "1of1N", startRow, startCol, width, height);

            if (f.script.imageSignature != null) return true;
            return false;
        }

    }
}
