using System.Windows.Forms;

namespace Peldador.TransApplet80.Helper80
{
    // The older log sink; writes through Helper80, so it follows the same threading rule.
    public class MessageWindow
    {
        public RichTextBox display3;
        private Helper80 h80;

        public MessageWindow(RichTextBox display)
        {
            display3 = display;
            h80 = new Helper80(display);
        }

        public bool IsWindowsVersion { get; set; }

        public void appendText(string s)
        {
            h80.appendText(s);
        }

        public void setText(string s)
        {
            h80.setText(s);
        }
    }
}
