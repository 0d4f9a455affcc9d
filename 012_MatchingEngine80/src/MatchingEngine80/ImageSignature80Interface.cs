/*
 * Holds the settings and shared objects a matching engine works with. These are flags for whether
 * a library and a signature are present, an image library built on the engine's display, cut,
 * blurring and sensitivity values, and a signature type kept to 0 or 1.
 */
using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignature80;
namespace Peldador.TransApplet80.MatchingEngine80
{
    public class MatchingEngineData
    {
        internal const int NumberOfNeuralFilter = 6;
        protected bool hasLibrary;

        protected bool hasSignature;
        internal ImageLibrary80.ImageLibrary imgLib;

        internal ImageSignature80.ImageSignature80 imgSig;
        internal int iOutputType;
        internal int lowCut = 100; // c for match: only search image with width higher than this value
        internal int highCut = 9000; // c for match: only search image with width lower than this value
        internal int iCutOff;  // for train


        internal int blurring ;
        internal int sensitivity;
        protected MatchingEngine abmbln;
        internal int useRelativeScore ; // 0: absoulte; 1 relative
        internal bool canPrint;
        private int signatureType ;

        /// <summary>
        /// Requires abmbln1 to have a display, because the image library is built from it during
        /// construction.
        /// </summary>
        public MatchingEngineData(MatchingEngine abmbln1)
        {
            this.abmbln = abmbln1;
            this.imgLib = new ImageLibrary80.ImageLibrary(abmbln.display);
        }

        public bool HasSignature
        {
            get { return hasSignature; }
            set { hasSignature = value; }
        }

        public bool HasLibrary
        {
            get { return hasLibrary; }
            set { hasLibrary = value; }
        }

        public int getSignatureType()
        {
            return this.signatureType;
        }

        // 0 or 1
        public void setSignatureType(int x)
        {
            // Clamps out-of-range input rather than rejecting it: -5 stores 0, 7 stores 1, and 0
            // or 1 is stored as given.
            if (x < 0)
            {
                this.signatureType = 0;
            }
            else if (x > 1)
            {
                this.signatureType = 1;
            }
            else
            {
                this.signatureType = x;
            }
        }
    }
}
