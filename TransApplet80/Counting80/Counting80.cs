using System.Windows.Forms;

namespace Peldador.TransApplet80.Counting80
{
    // 021's object counting; Dos70 only builds it.
    public class Counting80
    {
        public Counting80(RichTextBox display, ImageProcessing80.ImageProcessing80 ip, ReductionFilter80.ReductionFilter80 rd)
        {
        }
    }
}
