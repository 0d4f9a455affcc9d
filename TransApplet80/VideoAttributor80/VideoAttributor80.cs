using System.Windows.Forms;

namespace Peldador.TransApplet80.VideoAttributor80
{
    // Attributes of one frame from the packet's reduction grid: the grid is cut into 10 x 10 blocks,
    // and attribute k (0..99) is the percentage of "on" cells in block (k % 10, k / 10).
    public class VideoAttributor80
    {
        private const int ON = 48;
        private Helper80.Helper80 h80;
        private ImagePacket80.ImagePacket80 imgpk;
        private int[] attributes = new int[100];

        public VideoAttributor80(RichTextBox display, ImagePacket80.ImagePacket80 imgpk1)
        {
            h80 = new Helper80.Helper80(display);
            imgpk = imgpk1;
        }

        public bool initialization()
        {
            int W = imgpk.normalizationW, H = imgpk.normalizationH;
            int[] on = new int[100], all = new int[100];
            if (imgpk.normalization == null || W <= 0 || H <= 0)
            {
                h80.appendText("VideoAttributor80: no reduced image!\n");
                return false;
            }
            for (int j = 0; j < H; j++)
                for (int i = 0; i < W; i++)
                {
                    int k = i * 10 / W + (j * 10 / H) * 10;
                    all[k]++;
                    if (imgpk.normalization[i + j * W] > ON) on[k]++;
                }
            for (int k = 0; k < 100; k++) attributes[k] = all[k] == 0 ? 0 : on[k] * 100 / all[k];
            return true;
        }

        public int getAttributes(int index)
        {
            return attributes[index];
        }
    }
}
