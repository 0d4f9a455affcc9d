using System.Drawing;
using System.Windows.Forms;

namespace PanelToImage
{
    // A snapshot of a panel: its client area drawn into a bitmap of the panel's size. The form offsets
    // and parent point placed the original screen grab and are not needed for drawing the panel itself.
    public class PanelToImage
    {
        private Panel panel;

        public PanelToImage(Panel panel1, int formX, int formY)
        {
            panel = panel1;
        }

        public Image getPicture(Point parent)
        {
            Bitmap b = new Bitmap(System.Math.Max(1, panel.Width), System.Math.Max(1, panel.Height));
            panel.DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height));
            return b;
        }
    }
}
