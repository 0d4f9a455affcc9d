using System.Windows.Forms;

namespace Peldador.TransApplet80.Analysis80
{
    // 021's result analysis; Dos70 only builds it (025 I_Analysis is its sketch, 020's
    // CheckMatch.getThreshold the working analysis).
    public class Analysis80
    {
        public Analysis80(RichTextBox display)
        {
        }
    }
}
