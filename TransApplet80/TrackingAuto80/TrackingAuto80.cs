using System.Windows.Forms;

namespace Peldador.TransApplet80.TrackingAuto80
{
    // 021's automatic tracking; Dos70 only builds it.
    public class TrackingAuto80
    {
        public TrackingAuto80(ImageProcessing80.ImageProcessing80 ip, ReductionFilter80.ReductionFilter80 rd,
            OutputTracking80.OutputTracking80 output, RichTextBox display)
        {
        }
    }
}
