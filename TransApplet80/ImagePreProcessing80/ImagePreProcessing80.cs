/*
 * Turns input bitmaps into the forms later stages use. Colour output is a 24-bit copy scaled to
 * fixedW by fixedH, which is 100 by 100 unless set. Grey output is that copy turned into an 8-bit
 * indexed bitmap whose palette maps each byte to the same grey level. Scaled and copied colour
 * images go through resize, which pads the source edges first. The grey, nearest-neighbour and
 * margin-crop paths read and write raw pixel rows through LockBits.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Peldador.TransApplet80.ImagePreProcessing80
{
    // Normalises an input image: 24-bit colour or 8-bit grey (indexed, grey palette) at the fixed
    // pixel size, plain resizing, cropping and the white-margin crop.
    public class ImagePreProcessing80
    {
        private Helper80.Helper80 h80;
        private int fixedW = 100;
        private int fixedH = 100;
        private int skipEmptySpaceType = 0;
        private int stickShift = 0;

        public ImagePreProcessing80(RichTextBox display)
        {
            h80 = new Helper80.Helper80(display);
        }

        public void setFixedPixelSizeW(int w)
        {
            // Non-positive sizes are ignored, so the previous size stays.
            if (w > 0) fixedW = w;
        }

        public void setFixedPixelSizeH(int h)
        {
            if (h > 0) fixedH = h;
        }

        // 0: none; 1: crop the white margins (getSkipEmptySpaceImage)
        public void setSkipEmptySpaceType(int t)
        {
            skipEmptySpaceType = t;
        }

        // stored pixel-overlap option of the live monitors
        public void setStickShift(int s)
        {
            stickShift = s;
        }

        public Bitmap getPreProcessingImageColor(Bitmap b)
        {
            if (b == null) return null;
            return resize(b, fixedW, fixedH, PixelFormat.Format24bppRgb);
        }

        public Bitmap getPreProcessingImageBW(Bitmap b)
        {
            Bitmap c = getPreProcessingImageColor(b);
            if (c == null) return null;
            Bitmap g = newGrey(fixedW, fixedH);
            BitmapData cd = c.LockBits(new Rectangle(0, 0, fixedW, fixedH), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            BitmapData gd = g.LockBits(new Rectangle(0, 0, fixedW, fixedH), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            // Each row is Stride bytes long, which can exceed 3 * width because of row padding, so
            // buffers are sized Stride * height and pixels are addressed through the stride.
            byte[] src = new byte[cd.Stride * fixedH];
            byte[] dst = new byte[gd.Stride * fixedH];
            System.Runtime.InteropServices.Marshal.Copy(cd.Scan0, src, 0, src.Length);
            for (int y = 0; y < fixedH; y++)
                for (int x = 0; x < fixedW; x++)
                {
                    int p = y * cd.Stride + 3 * x;
                    // A 24-bit pixel lies in memory as blue, green, red, so the weights 114, 587
                    // and 299 (per thousand) go to B, G and R; pure red gives 255 * 299 / 1000 =
                    // 76.
                    dst[y * gd.Stride + x] = (byte)((src[p] * 114 + src[p + 1] * 587 + src[p + 2] * 299) / 1000);
                }
            System.Runtime.InteropServices.Marshal.Copy(dst, 0, gd.Scan0, dst.Length);
            c.UnlockBits(cd);
            g.UnlockBits(gd);
            // Only the grey bitmap leaves this method; the colour intermediate is released here.
            c.Dispose();
            return g;
        }

        // plain resize that keeps the pixel format (an 8-bit indexed image stays indexed)
        public Bitmap getImageInPixelSize(Bitmap b, int w, int h)
        {
            if (b == null || w <= 0 || h <= 0) return null;
            // Graphics.FromImage cannot draw into an indexed bitmap, so only non-indexed input
            // goes through resize, and it comes back as 24-bit.
            if (b.PixelFormat != PixelFormat.Format8bppIndexed)
                return resize(b, w, h, PixelFormat.Format24bppRgb);

            Bitmap r = newGrey(w, h);
            // Copies the source palette so the same byte values keep their colours.
            r.Palette = b.Palette;
            BitmapData sd = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
            BitmapData rd = r.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            byte[] src = new byte[sd.Stride * b.Height];
            byte[] dst = new byte[rd.Stride * h];
            System.Runtime.InteropServices.Marshal.Copy(sd.Scan0, src, 0, src.Length);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    dst[y * rd.Stride + x] = src[(y * b.Height / h) * sd.Stride + x * b.Width / w];
            System.Runtime.InteropServices.Marshal.Copy(dst, 0, rd.Scan0, dst.Length);
            b.UnlockBits(sd);
            r.UnlockBits(rd);
            return r;
        }

        public Bitmap getROIImagePixel(Bitmap b, int x, int y, int w, int h)
        {
            if (b == null) return null;
            // The region is clipped to the image: on a 100 by 100 image, (90, 90, 20, 20) becomes
            // (90, 90, 10, 10).
            Rectangle r = Rectangle.Intersect(new Rectangle(x, y, w, h), new Rectangle(0, 0, b.Width, b.Height));
            if (r.Width <= 0 || r.Height <= 0)
            {
                h80.appendText("ROI out of image: " + x + " " + y + " " + w + " " + h + "\n");
                return null;
            }
            return b.Clone(r, PixelFormat.Format24bppRgb);
        }

        public Bitmap get24BitsImage(Bitmap b)
        {
            if (b == null) return null;
            return resize(b, b.Width, b.Height, PixelFormat.Format24bppRgb);
        }

        // the image without its white margins (what region masking leaves outside the regions)
        public Bitmap getSkipEmptySpaceImage(Bitmap b)
        {
            if (b == null) return null;
            // With any other type the input bitmap itself is returned, not a copy.
            if (skipEmptySpaceType != 1) return b;
            int x0 = b.Width, y0 = b.Height, x1 = -1, y1 = -1;
            Bitmap c = get24BitsImage(b);
            BitmapData cd = c.LockBits(new Rectangle(0, 0, c.Width, c.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            byte[] src = new byte[cd.Stride * c.Height];
            System.Runtime.InteropServices.Marshal.Copy(cd.Scan0, src, 0, src.Length);
            c.UnlockBits(cd);
            for (int y = 0; y < c.Height; y++)
                for (int x = 0; x < c.Width; x++)
                {
                    int p = y * cd.Stride + 3 * x;
                    // Only pixels with all three channels at 255 count as empty; near-white pixels
                    // do not.
                    if (src[p] == 255 && src[p + 1] == 255 && src[p + 2] == 255) continue;
                    x0 = Math.Min(x0, x); y0 = Math.Min(y0, y);
                    x1 = Math.Max(x1, x); y1 = Math.Max(y1, y);
                }
            // An all-white image keeps its full size and is returned as the 24-bit copy.
            if (x1 < 0) return c;
            // Bounds are inclusive, so non-white pixels from x 10 to 20 give a width of 11.
            return c.Clone(new Rectangle(x0, y0, x1 - x0 + 1, y1 - y0 + 1), PixelFormat.Format24bppRgb);
        }

        // No dark border from outside the image: libgdiplus ignores the wrap mode and blends the border
        // pixels with what lies outside, so the image is drawn from a copy whose edge pixels are repeated
        // one pixel out.
        private static Bitmap resize(Bitmap b, int w, int h, PixelFormat f)
        {
            Bitmap r = new Bitmap(w, h, f);
            using (Bitmap edges = new Bitmap(b.Width + 2, b.Height + 2, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(edges))
                {
                    // The offsets (i % 3, i / 3) run over 0..2 in both directions, so each edge
                    // row and column is copied one pixel outward. The later shifted draws cover
                    // the centre, which is why the image is drawn again at (1, 1).
                    for (int i = 0; i < 9; i++) g.DrawImage(b, i % 3, i / 3, b.Width, b.Height);
                    g.DrawImage(b, 1, 1, b.Width, b.Height);
                }
                using (Graphics g = Graphics.FromImage(r))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    // Reads back only the original area, starting at (1, 1), so the padding feeds
                    // the interpolation but never appears in the output.
                    g.DrawImage(edges, new Rectangle(0, 0, w, h), 1, 1, b.Width, b.Height, GraphicsUnit.Pixel);
                }
            }
            return r;
        }

        private static Bitmap newGrey(int w, int h)
        {
            Bitmap g = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
            ColorPalette p = g.Palette;
            // Bitmap.Palette returns a copy, so the filled palette has to be assigned back.
            for (int i = 0; i < 256; i++) p.Entries[i] = Color.FromArgb(i, i, i);
            g.Palette = p;
            return g;
        }
    }
}
