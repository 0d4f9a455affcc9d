using System.Windows.Forms;

namespace Peldador.TransApplet80.GUI
{
    // 029's GUI_Key over an image list (InputList80 is a VideoInputList).
    public class GUI_Key : VideoGUI.GUI_Key
    {
        public GUI_Key(PictureBox p1, Helper80.Helper80 h) : base(p1, h)
        {
        }
    }
}
