using System.Drawing;

namespace Peldador.TransApplet80.SignatureGenerator80
{
    // The signature of a bitmap, for 045's diagnosis: the signature filter's, under the name 045 uses.
    public class SignatureGenerator
    {
        private ImageSignatureFilter80.ImageSignatureFilter signatureFilter;

        public SignatureGenerator(ImageSignatureFilter80.ImageSignatureFilter signatureFilter1)
        {
            signatureFilter = signatureFilter1;
        }

        public ImageSignature80.ImageSignature80 getSignature(Bitmap b)
        {
            return signatureFilter.getSignature(b);
        }
    }
}
