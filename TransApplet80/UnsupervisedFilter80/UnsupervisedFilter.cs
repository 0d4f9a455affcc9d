using System.Windows.Forms;

namespace Peldador.TransApplet80.UnsupervisedFilter80
{
    // 024's NNUnsupervisedFilter (032's engine) under the name its callers use. 021 hands it the
    // signature filter too; the unsupervised 1:1 compares signatures made elsewhere, so it is not kept.
    public class UnsupervisedFilter : Peldador.PolyApplet80.NNUnsupervisedFilter
    {
        public UnsupervisedFilter(RichTextBox display) : base(display)
        {
        }

        public UnsupervisedFilter(ImageSignatureFilter80.ImageSignatureFilter signatureFilter, RichTextBox display) : base(display)
        {
        }
    }
}
