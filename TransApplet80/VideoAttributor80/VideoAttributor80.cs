using System;
using System.Windows.Forms;

namespace Peldador.TransApplet80.VideoAttributor80
{
    // Attributes of one frame from the packet's reduction grid: the grid is cut into 10 x 10 blocks,
    // and attribute k (0..99) is the percentage of "on" cells in block (k % 10, k / 10), widened by
    // `spread` half blocks on each side (image signatures take 1, so that a small shift changes the
    // attributes little).
    public class VideoAttributor80
    {
        private const int ON = 48;
        private Helper80.Helper80 h80;
        private ImagePacket80.ImagePacket80 imgpk;
        private int[] attributes = new int[100];
        internal int spread = 0;

        public VideoAttributor80(RichTextBox display, ImagePacket80.ImagePacket80 imgpk1)
        {
            h80 = new Helper80.Helper80(display);
            imgpk = imgpk1;
        }

        public bool initialization()
        {
            int W = imgpk.normalizationW, H = imgpk.normalizationH;
            if (imgpk.normalization == null || W <= 0 || H <= 0)
            {
                h80.appendText("VideoAttributor80: no reduced image!\n");
                return false;
            }
            for (int k = 0; k < 100; k++)
            {
                int on = 0, all = 0;
                for (int j = Math.Max(0, (k / 10 * 2 - spread) * H / 20); j < Math.Min(H, (k / 10 * 2 + 2 + spread) * H / 20); j++)
                    for (int i = Math.Max(0, (k % 10 * 2 - spread) * W / 20); i < Math.Min(W, (k % 10 * 2 + 2 + spread) * W / 20); i++)
                    {
                        all++;
                        if (imgpk.normalization[i + j * W] > ON) on++;
                    }
                attributes[k] = all == 0 ? 0 : on * 100 / all;
            }
            return true;
        }

        public int getAttributes(int index)
        {
            return attributes[index];
        }
    }
}
