/*
 * Turns an image file into hue, saturation and grey channels in place and then runs the inherited
 * segmentation on it. getConnectionSegment loads and checks the bitmap, rewrites each pixel's
 * three bytes, hands the bitmap to cl70.start and returns the inherited rTemp, or null as soon as
 * any step fails.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Peldador.TransApplet80.ColorSegment
{
    // ColorSegment's colour segmentation in a hue / saturation / grey space: each pixel's (R, G, B)
    // becomes (hue, saturation, grey), each 0..255, before 004's layer quantises and connects it.
    // 046 asks for mode 0, the only space there is.
    public class ColorSegmentHSG : ColorSegment
    {
        public ColorSegmentHSG(RichTextBox dis, ImagePreProcessing80.ImagePreProcessing80 ipp,
            ImageProcessing80.ImageProcessing80 ip, ReductionFilter80.ReductionFilter80 rd)
            : base(dis, ipp, ip, rd)
        {
        }

        public Results_1N80.Results_1N getConnectionSegment(string sKey, int mode)
        {
            if (!File.Exists(sKey))
            {
                cl70.appendText("Please enter a valid image!\n");
                return null;
            }
            Bitmap b;
            // The using disposes the loaded bitmap once checkBitmap has returned, so only b is
            // used from here on.
            using (Bitmap original = new Bitmap(sKey)) b = ip70.checkBitmap(original);
            // In 24bpp data each pixel is stored as B, G, R, and a row may be padded. That is why
            // pixels are indexed by Stride and not by 3 * Width.
            BitmapData d = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] px = new byte[d.Stride * b.Height];
            System.Runtime.InteropServices.Marshal.Copy(d.Scan0, px, 0, px.Length);
            for (int y = 0; y < b.Height; y++)
                for (int x = 0; x < b.Width; x++)
                {
                    int p = y * d.Stride + 3 * x;
                    Color c = Color.FromArgb(px[p + 2], px[p + 1], px[p]);
                    // GetHue gives 0 up to 360, scaled to a byte; for example, hue 180 gives
                    // 127.5, truncated to 127.
                    px[p + 2] = (byte)(c.GetHue() * 255 / 360);
                    px[p + 1] = (byte)(c.GetSaturation() * 255);
                    // Grey uses weights 299, 587 and 114, which sum to 1000, so white stays 255.
                    // For example, R 200, G 100, B 50 gives 124200 / 1000 = 124.
                    px[p] = (byte)((c.R * 299 + c.G * 587 + c.B * 114) / 1000);
                }
            System.Runtime.InteropServices.Marshal.Copy(px, 0, d.Scan0, px.Length);
            // The bitmap is unlocked before segmentation starts on it.
            b.UnlockBits(d);
            // The results are collected only if start succeeded. A failure at either step gives
            // null instead of a result.
            if (!cl70.start(b) || !Segment_From_Count_to_rTemp(sKey)) return null;
            return rTemp;
        }
    }
}
