// Stand-in for the motion detector (a modified AForge sample), which no registry serves: a small
// two-frame difference detector. Frames are compared in grey at 1/4 size; a pixel moves when it
// changed by more than 25 grey levels.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MotionDetector
{
    public interface IMotionDetector
    {
        void ProcessFrame(ref Bitmap image);
        int MotionLevelInThousands { get; }
        bool HasMotionLevel { get; }
        Bitmap getRedImage();
    }

    public class MotionDetector1 : IMotionDetector
    {
        private const int SCALE = 4, DIFFERENCE = 25;
        private byte[] previous;
        private bool[] moving;
        private int w, h, width, height, level;

        public int MotionLevelInThousands { get { return level; } }
        public bool HasMotionLevel { get { return previous != null && moving != null; } }

        // compares the frame with the last one and paints the moving pixels red into it
        public void ProcessFrame(ref Bitmap image)
        {
            width = image.Width;
            height = image.Height;
            int w1 = Math.Max(1, width / SCALE), h1 = Math.Max(1, height / SCALE);
            byte[] grey = new byte[w1 * h1];
            using (Bitmap small = new Bitmap(image, w1, h1))
            {
                BitmapData d = small.LockBits(new Rectangle(0, 0, w1, h1), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] px = new byte[d.Stride * h1];
                Marshal.Copy(d.Scan0, px, 0, px.Length);
                small.UnlockBits(d);
                for (int y = 0; y < h1; y++)
                    for (int x = 0; x < w1; x++)
                    {
                        int p = y * d.Stride + 3 * x;
                        grey[x + y * w1] = (byte)((px[p] * 114 + px[p + 1] * 587 + px[p + 2] * 299) / 1000);
                    }
            }
            if (previous != null && w1 == w && h1 == h)
            {
                moving = new bool[grey.Length];
                int n = 0;
                for (int i = 0; i < grey.Length; i++)
                    if (Math.Abs(grey[i] - previous[i]) > DIFFERENCE) { moving[i] = true; n++; }
                level = n * 1000 / grey.Length;
                using (Graphics g = Graphics.FromImage(image)) paintMoving(g);
            }
            previous = grey;
            w = w1;
            h = h1;
        }

        // the frame's size, moving pixels red on black
        public Bitmap getRedImage()
        {
            Bitmap red = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(red))
            {
                g.Clear(Color.Black);
                paintMoving(g);
            }
            return red;
        }

        private void paintMoving(Graphics g)
        {
            if (moving == null) return;
            for (int i = 0; i < moving.Length; i++)
                if (moving[i]) g.FillRectangle(Brushes.Red, (i % w) * SCALE, (i / w) * SCALE, SCALE, SCALE);
        }
    }
}
