using System.Windows.Forms;

namespace Peldador.TransApplet70.Helper70
{
    // The 70 generation's message helper (001): Helper80 under its old name.
    public class Helper70 : Peldador.TransApplet80.Helper80.Helper80
    {
        public Helper70(RichTextBox display1) : base(display1)
        {
        }
    }
}
