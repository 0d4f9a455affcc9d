using System.Windows.Forms;

namespace Peldador.TransApplet80.Input80
{
    // 021's image/folder input; Dos70 only builds it (025 I_GUIInput is its sketch).
    public class Input80
    {
        public Input80(RichTextBox display)
        {
        }
    }
}
