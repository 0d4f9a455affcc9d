using System.Windows.Forms;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;

namespace Peldador.TransApplet80.BioFilter80
{
    // The bio-filter stage: the per-attribute bounds between two matching signatures, which the
    // neural filter's engine scores against.
    public class BioFilter
    {
        internal MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 meTrainingBF =
            new MatchingEngineTrainingBF80.MatchingEngineTrainingBF80(ImageSignatureFilter80.ImageSignatureFilter.M);

        public BioFilter(RichTextBox display)
        {
        }

        public BioFilter(ImageSignatureFilter80.ImageSignatureFilter signatureFilter, RichTextBox display)
        {
        }
    }
}
