/*
 * Crops a 24 bpp image to one, two, three or four six-point regions, testing each pixel with a
 * RegionMap and painting pixels outside a region white. The methods that return a Bitmap keep the
 * source size and keep a pixel's color if it lies in any of the given regions. The void variants
 * instead build one bitmap per region, sized to that region's bounding box, and leave them in the
 * fields b1 to b4 for getB1 to getB4 to hand out. Each cropping method locks the source and output
 * bitmaps, walks their raw bytes with unsafe pointers, then unlocks them; the bounding boxes come
 * from getmax and getmin, which read point coordinates as percentages of the image size. Errors
 * are shown in a MessageBox instead of being thrown, so callers see a null return or fields left
 * as the failed call set them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using RegionMapLibrary;

namespace ImageCroppingSixPoints
{
    /// <summary>
    /// Keeps all per-call state in fields: result bitmaps, lock data and one RegionMap per region
    /// slot. Every crop call overwrites these fields, so two calls running on one instance at the
    /// same time would share them.
    /// </summary>
    public class ImageCroppingSixPoints
    {
        Bitmap mybit1;
        /// <summary>
        /// Results of the last call. The Bitmap-returning methods store their result in b1 and
        /// return that same object; the void variants fill b1 up to b4 with one cropped bitmap per
        /// region, in the order the point groups are passed.
        /// </summary>
        Bitmap b1 = null;
        Bitmap b2 = null;
        Bitmap b3 = null;
        Bitmap b4 = null;
        /// <summary>
        /// Lock data for the source (bmData) and each output (bmData1 to bmData4), set by LockBits
        /// during a call and released by UnlockBits at its end on the normal path.
        /// </summary>
        BitmapData bmData = null;
        BitmapData bmData1 = null;
        BitmapData bmData2 = null;
        BitmapData bmData3 = null;
        BitmapData bmData4 = null;


        /// <summary>
        /// One region test per slot. Each crop call reloads, through setData, every slot it reads,
        /// so region data from an earlier call is never used by a later call; slots the call
        /// doesn't use keep stale data but are not queried.
        /// </summary>
        RegionMap rm = new RegionMap();
        RegionMap rm2 = new RegionMap();
        RegionMap rm3 = new RegionMap();
        RegionMap rm4 = new RegionMap();

        /// <summary>
        /// Returns a new bitmap the size of b where pixels inside the six-point region keep their
        /// source color and all others are white. Works in two passes: the first paints the whole
        /// output white, the second copies only the inside pixels. Returns null after showing a
        /// message if anything throws.
        /// </summary>
        unsafe public Bitmap getFastImage_6PInside_old(Bitmap b, Point p1, Point p2, Point p3, Point p4, Point p5, Point p6)
        {
            try
            {
                b1 = null;
                // A fresh output bitmap each call; the previous b1 object is not reused or
                // altered.
                b1 = new Bitmap(b.Width, b.Height);
                Point[] p = { p1, p2, p3, p4, p5, p6 };


                // Loads the region before the pixel loops, because isInside is queried once per
                // pixel with pixel coordinates.
                rm.setData(b.Width, b.Height, p[0], p[1], p[2], p[3], p[4], p[5]);

                bmData = null; bmData1 = null;
                // Locking with Format24bppRgb gives both bitmaps a buffer of three bytes per pixel
                // in blue, green, red order; for the new output, whose own format differs, GDI+
                // hands out a converted buffer and writes the changes back on UnlockBits.
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height),ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                byte* p11 = (byte*)(void*)Scan0;
                byte* p111 = (byte*)(void*)Scan1;
                // Padding after each row's pixel bytes, since a locked row's stride is rounded up
                // to a multiple of four bytes. For width 101 the pixels take 303 bytes, stride is
                // 304 and the offset is 1; adding it after each row puts the pointer on the next
                // row's first pixel.
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        // First pass: every output pixel starts white, so anything the second pass
                        // doesn't copy stays white.
                        p111[0] = (byte)255;
                        p111[1] = (byte)255;
                        p111[2] = (byte)255;
                        p111 += 3;
                    }
                    p111 += n1Offset;
                }
                // Rewinds the output pointer for the second pass; the source pointer p11 hasn't
                // moved yet, so both start at pixel (0,0).
                p111 = (byte*)(void*)Scan1;
                n1Offset = stride1 - b1.Width * 3;
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        // Only pixels the region reports as inside are copied; outside pixels keep
                        // the white from the first pass.
                        if (rm.isInside(new Point(x, y)))
                        {
                            //B
                            p111[0] = p11[0];
                            //G
                            p111[1] = p11[1];
                            //R
                            p111[2] = p11[2];
                        }
                        // Both pointers step one pixel whether or not a copy happened, so they
                        // always address the same (x, y) in source and output.
                        p11 += 3;
                        p111 += 3;
                    }
                    // Skips each buffer's own row padding; the two strides can differ, hence two
                    // offsets.
                    p11 += nOffset;
                    p111 += n1Offset;
                }
                // Unlocking the output commits the written bytes to b1; both unlocks run only on
                // the success path.
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);



            }
            catch (System.ArgumentException ex)
            {
                // An ArgumentException, as LockBits raises when it can't provide the requested
                // format, is reported as a pixel format problem, and null is returned instead of
                // the partial result.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ex)
            {

                // Any other failure shows the full exception text, including type and stack trace.
                MessageBox.Show(ex.ToString());
                return null;
            }
            // The returned bitmap is the same object as field b1, so getB1 returns it until a
            // later call assigns a new bitmap to that field.
            return b1;
        }

        /// <summary>
        /// Gives the same result as getFastImage_6PInside_old in a single pass: each output pixel
        /// is set white and then overwritten with the source pixel when inside the region, halving
        /// the walks over the output buffer.
        /// </summary>
        unsafe public Bitmap getFastImage_6PInside(Bitmap b, Point p1, Point p2, Point p3, Point p4, Point p5, Point p6)
        {
            try
            {
                b1 = null;
                b1 = new Bitmap(b.Width, b.Height);
                Point[] p = { p1, p2, p3, p4, p5, p6 };


                rm.setData(b.Width, b.Height, p[0], p[1], p[2], p[3], p[4], p[5]);

                bmData = null; bmData1 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                byte* p11 = (byte*)(void*)Scan0;
                byte* p111 = (byte*)(void*)Scan1;
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;
                
                // Reassigns the pointer and offset to the values computed just above, so the walk
                // starts at the first output pixel.
                p111 = (byte*)(void*)Scan1;
                n1Offset = stride1 - b1.Width * 3;
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        
                        // White is the default for every pixel; the isInside test below decides
                        // whether it is replaced.
                        p111[0] = (byte)255;
                        p111[1] = (byte)255;
                        p111[2] = (byte)255;
                        // One isInside call per pixel, so the region test runs Width times Height
                        // times per call.
                        if (rm.isInside(new Point(x, y)))
                        {
                            //B
                            p111[0] = p11[0];
                            //G
                            p111[1] = p11[1];
                            //R
                            p111[2] = p11[2];
                        }
                        // Source and output advance together, keeping both on the same pixel.
                        p11 += 3;
                        p111 += 3;
                    }
                    // Row padding is skipped for both buffers after every row, since both cover
                    // the full image.
                    p11 += nOffset;
                    p111 += n1Offset;
                }
                // Committing the output here is what makes the written pixels visible in b1.
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);


                
            }
            catch (System.ArgumentException ex)
            {
                // Reached when LockBits rejects the format, among other argument errors; returns
                // null after the message.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ex)
            {

                // Shows the exception text and returns null, so a caller must check the result
                // before use.
                MessageBox.Show(ex.ToString());
                return null;
            }
            // Returns the field b1, also reachable later through getB1.
            return b1;
        }

        /// <summary>
        /// Crops one region to its bounding box: b1 gets the box's size, pixels inside the region
        /// keep their color and box pixels outside it are white. Nothing is returned; the caller
        /// reads the result with getB1.
        /// </summary>
        unsafe public void getFastImage_6PInside_new(Bitmap b, Point p10, Point p11, Point p12, Point p13, Point p14, Point p15)
        {
            // Box corners in pixels from the percentage coordinates. For a 400-pixel-wide image
            // whose six points have X from 25 to 100, MinP.X is 100 and MaxP.X is 400.
            Point MaxP = getmax(p10, p11, p12, p13, p14, p15, b);
            Point MinP = getmin(p10, p11, p12, p13, p14, p15, b);    
            try
            {
                // Only the copy pMax is clamped; MaxP stays as computed, which is fine in the loop
                // because x never exceeds Width - 1, so x <= MaxP.X then acts like the clamped
                // bound.
                Point pMax = MaxP;
                Point pMin = MinP;
                // Continuing the example, pMax.X 400 becomes 399, the last valid column.
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;
               
                
                b1 = null;
                // Both corners are inclusive, hence the +1: columns 100 to 399 give a width of
                // 300. A box that comes out with zero or negative size makes the Bitmap
                // constructor throw ArgumentException.
                b1 = new Bitmap(pMax.X-pMin.X+1,pMax.Y-pMin.Y+1);
                

                // The region is loaded on the full source size, and isInside is later asked about
                // source coordinates, not positions inside the box.
                rm.setData(b.Width, b.Height, p10, p11, p12, p13, p14, p15);

                bmData = null; bmData1 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                // The output is locked over its own smaller size, so its stride and row padding
                // differ from the source's.
                bmData1 = b1.LockBits(new Rectangle(0, 0, b1.Width, b1.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                byte* p1 = (byte*)(void*)Scan0;
                // pX fills b1 in row order, one pixel per source pixel that falls in the box.
                byte* pX = (byte*)(void*)Scan1;
                int nOffset = stride - b.Width * 3;
                // Padding of b1's rows, applied only after rows that wrote into b1.
                int n1Offset = stride1 - b1.Width * 3;


                pX = (byte*)(void*)Scan1;
                // Walks the whole source; the source pointer moves for every pixel while pX moves
                // only for box pixels, so the box's pixels land in b1 consecutively. In the
                // example each box row writes exactly 300 pixels.
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        Point p = new Point(x, y);
                        // Inclusive tests on both axes match the +1 used for the bitmap size, so
                        // the number of writes per row equals b1.Width.
                        if (x >= MinP.X && x <= MaxP.X && y >= MinP.Y && y <= MaxP.Y)
                        {
                            // Box pixels default to white; only those the region reports as inside
                            // get the source color.
                            pX[0] = (byte)255;
                            pX[1] = (byte)255;
                            pX[2] = (byte)255;
                            // isInside is only asked about pixels within the box, so pixels
                            // outside it cost one rectangle test each.
                            if (rm.isInside(p))
                            {
                                
                                pX[0] = p1[0];

                                pX[1] = p1[1];

                                pX[2] = p1[2];
                            }
                            // The output pointer advances only for box pixels, which is what packs
                            // the cropped area into b1.
                            pX += 3;
                        }
                        // The source pointer advances for every pixel so it stays on (x, y).
                        p1 += 3;
                    }
                    // Source padding is skipped after every row.
                    p1 += nOffset;
                    // Only box rows end a row of b1; rows above and below leave pX untouched, so
                    // b1's padding is added exactly b1.Height times.
                    if (y >= MinP.Y && y <= MaxP.Y)
                        pX += n1Offset;
                }




                // Unlocking commits the cropped pixels into b1.
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);
                

            }
            catch (System.ArgumentException ex)
            {
                // Nothing is returned on error; depending on where it failed, b1 is null or holds
                // an incomplete bitmap. A non-positive box size lands here too, with this same
                // message.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                
            }
            catch (Exception ex)
            {

                // Other failures show the exception text; the caller must still check getB1's
                // result.
                MessageBox.Show(ex.ToString());
                
            }
        }

        /// <summary>
        /// Returns a source-sized bitmap keeping the pixels that lie in either of two six-point
        /// regions and painting the rest white.
        /// </summary>
        unsafe public Bitmap getFastImage2R_6PInside(Bitmap b, Point p10, Point p11, Point p12, Point p13, Point p14, Point p15,
            Point p20, Point p21, Point p22, Point p23, Point p24, Point p25)
        {
            try
            {
                b1 = null;
                // One output shared by both regions, so the result is their union in a single
                // image.
                b1 = new Bitmap(b.Width, b.Height);


                // Both regions are loaded against the same source size, with the first group in rm
                // and the second in rm2.
                rm.setData(b.Width, b.Height, p10, p11, p12, p13, p14, p15);
                rm2.setData(b.Width, b.Height, p20, p21, p22, p23, p24, p25);
                bmData = null; bmData1 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                byte* p1 = (byte*)(void*)Scan0;
                byte* pX = (byte*)(void*)Scan1;
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;

                pX = (byte*)(void*)Scan1;
                n1Offset = stride1 - b1.Width * 3;
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {

                        pX[0] = (byte)255;
                        pX[1] = (byte)255;
                        pX[2] = (byte)255;
                        // The || stops after rm when it reports inside, so rm2 is only asked about
                        // pixels outside the first region.
                        if (rm.isInside(new Point(x, y))||rm2.isInside(new Point(x, y)))
                        {
                            //B
                            pX[0] = p1[0];
                            //G
                            pX[1] = p1[1];
                            //R
                            pX[2] = p1[2];
                        }
                        p1 += 3;
                        pX += 3;
                    }
                    // Both buffers cover the full image, so both row paddings are skipped after
                    // every row.
                    p1 += nOffset;
                    pX += n1Offset;
                }
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);



            }
            catch (System.ArgumentException ex)
            {
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
                return null;
            }
            // Returns b1, also available through getB1 until the next call replaces it.
            return b1;
        }

        /// <summary>
        /// Builds two separate crops in one pass over the source: b1 holds the first region within
        /// its bounding box and b2 the second within its own. Boxes may overlap; a source pixel in
        /// both boxes is written to both outputs. Results are read through getB1 and getB2.
        /// </summary>
        unsafe public void getFastImage2R_6PInside_new(Bitmap b, Point p10, Point p11, Point p12, Point p13, Point p14, Point p15,
            Point p20, Point p21, Point p22, Point p23, Point p24, Point p25)
        {
            // Each region gets its own box; the first group's corners drive b1, the second's drive
            // b2.
            Point MaxP = getmax(p10, p11, p12, p13, p14, p15, b);
            Point MinP = getmin(p10, p11, p12, p13, p14, p15, b);

            Point MaxP2 = getmax(p20, p21, p22, p23, p24, p25, b);
            Point MinP2 = getmin(p20, p21, p22, p23, p24, p25, b);
            try
            {
                // Clamps a copy of the first box's maximum to the last valid column and row before
                // sizing b1.
                Point pMax = MaxP;
                Point pMin = MinP;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;


                b1 = null;
                // Inclusive corners again: width is pMax.X - pMin.X + 1.
                b1 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);

                // The same pMax and pMin variables are reused for the second box, so b1's size is
                // already fixed by this point.
                pMax = MaxP2;
                pMin = MinP2;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;
                b2 = null;
                // b2's size comes from the second box only.
                b2 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);

                // Regions are loaded after both outputs exist; if either Bitmap constructor
                // throws, setData is never reached.
                rm.setData(b.Width, b.Height, p10, p11, p12, p13, p14, p15);
                rm2.setData(b.Width, b.Height, p20, p21, p22, p23, p24, p25);
                bmData = null; bmData1 = null; bmData2 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b1.Width, b1.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                // Each output is locked over its own size and has its own stride and padding.
                bmData2 = b2.LockBits(new Rectangle(0, 0, b2.Width, b2.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                Int32 stride2 = bmData2.Stride;
                IntPtr Scan2 = bmData2.Scan0;
                byte* p1 = (byte*)(void*)Scan0;
                byte* pX = (byte*)(void*)Scan1;
                byte* pX2 = (byte*)(void*)Scan2;
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;
                // One padding value per output, each applied only on rows inside that output's
                // box.
                int n2Offset = stride2 - b2.Width * 3;



                // Each output has its own write pointer, advanced independently of the other.
                pX = (byte*)(void*)Scan1;
                pX2 = (byte*)(void*)Scan2;

                // A single walk of the source feeds both outputs, so the source is read once
                // however many regions there are.
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        Point p = new Point(x, y);
                        //mask 1
                        if (x >= MinP.X && x <= MaxP.X && y >= MinP.Y && y <= MaxP.Y)
                        {
                            // Writes to b1 happen only for pixels inside the first box, as in the
                            // single-region variant.
                            pX[0] = (byte)255;
                            pX[1] = (byte)255;
                            pX[2] = (byte)255;
                            if (rm.isInside(p))
                            {
                                //B
                                pX[0] = p1[0];
                                //G
                                pX[1] = p1[1];
                                //R
                                pX[2] = p1[2];
                            }
                            // Advancing pX only here keeps b1 packed regardless of what the second
                            // box does.
                            pX += 3;
                        }
                        //mask 2
                        if (x >= MinP2.X && x <= MaxP2.X && y >= MinP2.Y && y <= MaxP2.Y)
                        {
                            // The second box is tested independently of the first, so a pixel can
                            // be written to b1, b2, both or neither.
                            pX2[0] = (byte)255;
                            pX2[1] = (byte)255;
                            pX2[2] = (byte)255;
                            if (rm2.isInside(p))
                            {
                                //B
                                pX2[0] = p1[0];
                                //G
                                pX2[1] = p1[1];
                                //R
                                pX2[2] = p1[2];
                            }
                            // pX2 moves only for pixels in the second box.
                            pX2 += 3;
                        }


                        // The source pointer is advanced once per pixel after both masks have read
                        // it.
                        p1 += 3;
                        
                        
                    }
                    p1 += nOffset;
                    // Row padding for b1 is added only on rows within the first box's vertical
                    // range.
                    if(y>=MinP.Y && y<=MaxP.Y)
                    pX += n1Offset;
                    // Likewise for b2, using the second box's rows.
                    if(y>=MinP2.Y && y<=MaxP2.Y)
                    pX2 += n2Offset;
                }

                // All three bitmaps are unlocked; b1 and b2 then hold the finished crops.
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);
                b2.UnlockBits(bmData2);


            }
            catch (System.ArgumentException ex)
            {
                // On error nothing is returned; b1 and b2 may be null or incomplete depending on
                // where it stopped.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
                
            }
        }

        /// <summary>
        /// Returns a source-sized bitmap keeping pixels inside any of three six-point regions and
        /// painting the rest white.
        /// </summary>
        unsafe public Bitmap getFastImage3R_6PInside(Bitmap b, Point p10, Point p11, Point p12, Point p13, Point p14, Point p15,
            Point p20, Point p21, Point p22, Point p23, Point p24, Point p25, Point p30, Point p31, Point p32, Point p33, Point p34, Point p35)
        {
            try
            {
                b1 = null;
                b1 = new Bitmap(b.Width, b.Height);


                rm.setData(b.Width, b.Height, p10, p11, p12, p13, p14, p15);
                rm2.setData(b.Width, b.Height, p20, p21, p22, p23, p24, p25);
                // The third group loads into rm3; all three use the full source size.
                rm3.setData(b.Width, b.Height, p30, p31, p32, p33, p34, p35);
                bmData = null; bmData1 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                byte* p1 = (byte*)(void*)Scan0;
                byte* pX = (byte*)(void*)Scan1;
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;

                pX = (byte*)(void*)Scan1;
                n1Offset = stride1 - b1.Width * 3;
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {

                        pX[0] = (byte)255;
                        pX[1] = (byte)255;
                        pX[2] = (byte)255;
                        // A pixel is kept if any region reports inside; evaluation stops at the
                        // first region that does.
                        if (rm.isInside(new Point(x, y)) || rm2.isInside(new Point(x, y))||rm3.isInside(new Point(x, y)))
                        {
                            //B
                            pX[0] = p1[0];
                            //G
                            pX[1] = p1[1];
                            //R
                            pX[2] = p1[2];
                        }
                        p1 += 3;
                        pX += 3;
                    }
                    p1 += nOffset;
                    // Output covers the whole image, so its padding is skipped after every row.
                    pX += n1Offset;
                }
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);



            }
            catch (System.ArgumentException ex)
            {
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
                return null;
            }
            // Returns b1; b2 and b3 are not touched by this method.
            return b1;
        }

        /// <summary>
        /// Builds three separate bounding-box crops, b1 to b3, in one pass over the source, one per
        /// point group in order. Results are read through getB1, getB2 and getB3.
        /// </summary>
        unsafe public void getFastImage3R_6PInside_new(Bitmap b, Point p10, Point p11, Point p12, Point p13, Point p14, Point p15,
            Point p20, Point p21, Point p22, Point p23, Point p24, Point p25, Point p30, Point p31, Point p32, Point p33, Point p34, Point p35)
        {
            Point MaxP = getmax(p10, p11, p12, p13, p14, p15, b);
            Point MinP = getmin(p10, p11, p12, p13, p14, p15, b);

            Point MaxP2 = getmax(p20, p21, p22, p23, p24, p25, b);
            Point MinP2 = getmin(p20, p21, p22, p23, p24, p25, b);

            // The third box comes from the third point group and sizes b3.
            Point MaxP3 = getmax(p30, p31, p32, p33, p34, p35, b);
            Point MinP3 = getmin(p30, p31, p32, p33, p34, p35, b);
            try
            {
                Point pMax = MaxP;
                Point pMin = MinP;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;


                b1 = null;
                b1 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);

                pMax = MaxP2;
                pMin = MinP2;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;
                b2 = null;
                b2 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);

                pMax = MaxP3;
                pMin = MinP3;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;
                b3 = null;
                // b3's size follows the clamped third box with inclusive corners.
                b3 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);


                rm.setData(b.Width, b.Height, p10, p11, p12, p13, p14, p15);
                rm2.setData(b.Width, b.Height, p20, p21, p22, p23, p24, p25);
                rm3.setData(b.Width, b.Height, p30, p31, p32, p33, p34, p35);
                bmData = null; bmData1 = null; bmData2 = null; bmData3 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b1.Width, b1.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData2 = b2.LockBits(new Rectangle(0, 0, b2.Width, b2.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                // Every output is locked over its own size; all four locks stay held until the end
                // of the pass.
                bmData3 = b3.LockBits(new Rectangle(0, 0, b3.Width, b3.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                Int32 stride2 = bmData2.Stride;
                IntPtr Scan2 = bmData2.Scan0;
                Int32 stride3 = bmData3.Stride;
                IntPtr Scan3 = bmData3.Scan0;
                byte* p1 = (byte*)(void*)Scan0;
                byte* pX = (byte*)(void*)Scan1;
                byte* pX2 = (byte*)(void*)Scan2;
                byte* pX3 = (byte*)(void*)Scan3;
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;
                int n2Offset = stride2 - b2.Width * 3;
                int n3Offset = stride3 - b3.Width * 3;



                pX = (byte*)(void*)Scan1;
                pX2 = (byte*)(void*)Scan2;
                pX3 = (byte*)(void*)Scan3;
                // One walk over the source feeds all three outputs.
                for (int y = 0; y < b.Height; ++y)

                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        Point p = new Point(x, y);
                        //mask 1
                        if (x >= MinP.X && x <= MaxP.X && y >= MinP.Y && y <= MaxP.Y)
                        {
                            pX[0] = (byte)255;
                            pX[1] = (byte)255;
                            pX[2] = (byte)255;
                            if (rm.isInside(p))
                            {
                                //B
                                pX[0] = p1[0];
                                //G
                                pX[1] = p1[1];
                                //R
                                pX[2] = p1[2];
                            }
                            pX += 3;
                        }
                        //mask 2
                        if (x >= MinP2.X && x <= MaxP2.X && y >= MinP2.Y && y <= MaxP2.Y)
                        {
                            pX2[0] = (byte)255;
                            pX2[1] = (byte)255;
                            pX2[2] = (byte)255;
                            if (rm2.isInside(p))
                            {
                                //B
                                pX2[0] = p1[0];
                                //G
                                pX2[1] = p1[1];
                                //R
                                pX2[2] = p1[2];
                            }
                            pX2 += 3;
                        }
                        //mask 3
                        if (x >= MinP3.X && x <= MaxP3.X && y >= MinP3.Y && y <= MaxP3.Y)
                        {
                            // The third mask mirrors the first two, writing into b3 through pX3.
                            pX3[0] = (byte)255;
                            pX3[1] = (byte)255;
                            pX3[2] = (byte)255;

                            if (rm3.isInside(p))
                            {
                                //B
                                pX3[0] = p1[0];
                                //G
                                pX3[1] = p1[1];
                                //R
                                pX3[2] = p1[2];
                            }
                            // pX3 advances only for pixels inside the third box.
                            pX3 += 3;
                        }
                        p1 += 3;
                        
                        
                    }
                    p1 += nOffset;
                    if(y>=MinP.Y && y<=MaxP.Y)
                        pX += n1Offset;
                    if (y >= MinP2.Y && y <= MaxP2.Y)
                        pX2 += n2Offset;
                    // b3's padding is added only on rows inside the third box.
                    if (y >= MinP3.Y && y <= MaxP3.Y)
                        pX3 += n3Offset;
                }
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);
                b2.UnlockBits(bmData2);
                // Unlocking commits the third crop; b1 to b3 are then complete.
                b3.UnlockBits(bmData3);


            }
            catch (System.ArgumentException ex)
            {
                // No result is returned on error; the output fields may be null or incomplete.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
              
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
                
            }
        }

        /// <summary>
        /// Returns a source-sized bitmap keeping pixels inside any of four six-point regions and
        /// painting the rest white.
        /// </summary>
        unsafe public Bitmap getFastImage4R_6PInside(Bitmap b, Point p10, Point p11, Point p12, Point p13, Point p14, Point p15,
            Point p20, Point p21, Point p22, Point p23, Point p24, Point p25, Point p30, Point p31, Point p32, Point p33, Point p34, 
            Point p35, Point p40, Point p41, Point p42, Point p43, Point p44, Point p45)
        {
            try
            {
                b1 = null;
                b1 = new Bitmap(b.Width, b.Height);


                rm.setData(b.Width, b.Height, p10, p11, p12, p13, p14, p15);
                rm2.setData(b.Width, b.Height, p20, p21, p22, p23, p24, p25);
                rm3.setData(b.Width, b.Height, p30, p31, p32, p33, p34, p35);
                // The fourth group loads into rm4; every slot is reloaded, so no region from an
                // earlier call survives.
                rm4.setData(b.Width, b.Height, p40, p41, p42, p43, p44, p45);
                bmData = null; bmData1 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                byte* p1 = (byte*)(void*)Scan0;
                byte* pX = (byte*)(void*)Scan1;
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;

                pX = (byte*)(void*)Scan1;
                n1Offset = stride1 - b1.Width * 3;
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {

                        pX[0] = (byte)255;
                        pX[1] = (byte)255;
                        pX[2] = (byte)255;
                        // A pixel is kept if any of the four regions reports inside; later regions
                        // are only queried while the earlier ones report outside.
                        if (rm.isInside(new Point(x, y)) || rm2.isInside(new Point(x, y)) || rm3.isInside(new Point(x, y))||rm4.isInside(new Point(x,y)))
                        {
                            //B
                            pX[0] = p1[0];
                            //G
                            pX[1] = p1[1];
                            //R
                            pX[2] = p1[2];
                        }
                        p1 += 3;
                        pX += 3;
                    }
                    p1 += nOffset;
                    pX += n1Offset;
                }
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);



            }
            catch (System.ArgumentException ex)
            {
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
                return null;
            }
            // Returns b1; b2 to b4 are left as they were.
            return b1;
        }

        /// <summary>
        /// Builds four separate bounding-box crops, b1 to b4, in one pass over the source, one per
        /// point group in order. Results are read through getB1 to getB4.
        /// </summary>
        unsafe public void getFastImage4R_6PInside_new_new(Bitmap b, Point p10, Point p11, Point p12, Point p13, Point p14, Point p15,
            Point p20, Point p21, Point p22, Point p23, Point p24, Point p25, Point p30, Point p31, Point p32, Point p33, Point p34,
            Point p35, Point p40, Point p41, Point p42, Point p43, Point p44, Point p45)
        {
            Point MaxP = getmax(p10, p11, p12, p13, p14, p15, b);
            Point MinP = getmin(p10, p11, p12, p13, p14, p15, b);

            Point MaxP2 = getmax(p20, p21, p22, p23, p24, p25, b);
            Point MinP2 = getmin(p20, p21, p22, p23, p24, p25, b);

            Point MaxP3 = getmax(p30, p31, p32, p33, p34, p35, b);
            Point MinP3 = getmin(p30, p31, p32, p33, p34, p35, b);

            // Fourth box from the fourth point group; it sizes b4.
            Point MaxP4 = getmax(p40, p41, p42, p43, p44, p45, b);
            Point MinP4 = getmin(p40, p41, p42, p43, p44, p45, b);
            try
            {
                Point pMax = MaxP;
                Point pMin = MinP;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;


                b1 = null;
                b1 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);

                pMax = MaxP2;
                pMin = MinP2;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;
                b2 = null;
                b2 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);

                pMax = MaxP3;
                pMin = MinP3;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;
                b3 = null;
                b3 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);

                pMax = MaxP4;
                pMin = MinP4;
                if (pMax.X >= b.Width) pMax.X = b.Width - 1;
                if (pMax.Y >= b.Height) pMax.Y = b.Height - 1;
                b4 = null;
                // b4's size follows the clamped fourth box.
                b4 = new Bitmap(pMax.X - pMin.X + 1, pMax.Y - pMin.Y + 1);



                rm.setData(b.Width, b.Height, p10, p11, p12, p13, p14, p15);
                rm2.setData(b.Width, b.Height, p20, p21, p22, p23, p24, p25);
                rm3.setData(b.Width, b.Height, p30, p31, p32, p33, p34, p35);
                rm4.setData(b.Width, b.Height, p40, p41, p42, p43, p44, p45);
                bmData = null; bmData1 = null; bmData2 = null; bmData3 = null; bmData4 = null;
                bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData1 = b1.LockBits(new Rectangle(0, 0, b1.Width, b1.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData2 = b2.LockBits(new Rectangle(0, 0, b2.Width, b2.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                bmData3 = b3.LockBits(new Rectangle(0, 0, b3.Width, b3.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                // Five locks are held at once: the source and four outputs.
                bmData4 = b4.LockBits(new Rectangle(0, 0, b4.Width, b4.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                Int32 stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                Int32 stride1 = bmData1.Stride;
                IntPtr Scan1 = bmData1.Scan0;
                Int32 stride2 = bmData2.Stride;
                IntPtr Scan2 = bmData2.Scan0;
                Int32 stride3 = bmData3.Stride;
                IntPtr Scan3 = bmData3.Scan0;
                Int32 stride4 = bmData4.Stride;
                IntPtr Scan4 = bmData4.Scan0;
                byte* p1 = (byte*)(void*)Scan0;
                byte* pX = (byte*)(void*)Scan1;
                byte* pX2 = (byte*)(void*)Scan2;
                byte* pX3 = (byte*)(void*)Scan3;
                byte* pX4 = (byte*)(void*)Scan4;
                int nOffset = stride - b.Width * 3;
                int n1Offset = stride1 - b1.Width * 3;
                int n2Offset = stride2 - b2.Width * 3;
                int n3Offset = stride3 - b3.Width * 3;
                // Each output's padding is kept separately since the four strides can differ.
                int n4Offset = stride4 - b4.Width * 3;


                pX = (byte*)(void*)Scan1;
                pX2 = (byte*)(void*)Scan2;
                pX3 = (byte*)(void*)Scan3;
                pX4 = (byte*)(void*)Scan4;
                // One walk over the source serves all four outputs; each output pointer moves only
                // inside its own box.
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        Point p = new Point(x, y);
                        //mask 1
                        if (x >= MinP.X && x <= MaxP.X && y >= MinP.Y && y <= MaxP.Y)
                        {
                            pX[0] = (byte)255;
                            pX[1] = (byte)255;
                            pX[2] = (byte)255;
                            if (rm.isInside(p))
                            {
                                //B
                                pX[0] = p1[0];
                                //G
                                pX[1] = p1[1];
                                //R
                                pX[2] = p1[2];
                            }
                            pX += 3;
                        }
                        //mask 2
                        if (x >= MinP2.X && x <= MaxP2.X && y >= MinP2.Y && y <= MaxP2.Y)
                        {
                            pX2[0] = (byte)255;
                            pX2[1] = (byte)255;
                            pX2[2] = (byte)255;
                            if (rm2.isInside(p))
                            {
                                //B
                                pX2[0] = p1[0];
                                //G
                                pX2[1] = p1[1];
                                //R
                                pX2[2] = p1[2];
                            }
                            pX2 += 3;
                        }
                        //mask 3
                        if (x >= MinP3.X && x <= MaxP3.X && y >= MinP3.Y && y <= MaxP3.Y)
                        {
                            pX3[0] = (byte)255;
                            pX3[1] = (byte)255;
                            pX3[2] = (byte)255;

                            if (rm3.isInside(p))
                            {
                                //B
                                pX3[0] = p1[0];
                                //G
                                pX3[1] = p1[1];
                                //R
                                pX3[2] = p1[2];
                            }
                            pX3 += 3;
                        }
                        //mask 4
                        if (x >= MinP4.X && x <= MaxP4.X && y >= MinP4.Y && y <= MaxP4.Y)
                        {
                            // The fourth mask writes into b4 through pX4 just like the other
                            // three.
                            pX4[0] = (byte)255;
                            pX4[1] = (byte)255;
                            pX4[2] = (byte)255;
                            if (rm4.isInside(p))
                            {
                                //B
                                pX4[0] = p1[0];
                                //G
                                pX4[1] = p1[1];
                                //R
                                pX4[2] = p1[2];
                            }
                            // pX4 moves only for pixels inside the fourth box.
                            pX4 += 3;
                        }
                        p1 += 3;
                        
                    }
                    p1 += nOffset;
                    if (y >= MinP.Y && y <= MaxP.Y)
                        pX += n1Offset;
                    if (y >= MinP2.Y && y <= MaxP2.Y)
                        pX2 += n2Offset;
                    if (y >= MinP3.Y && y <= MaxP3.Y)
                        pX3 += n3Offset;
                    // b4's padding is added only on rows inside the fourth box.
                    if (y >= MinP4.Y && y <= MaxP4.Y)
                        pX4 += n4Offset;
                }
                b.UnlockBits(bmData);
                b1.UnlockBits(bmData1);
                b2.UnlockBits(bmData2);
                b3.UnlockBits(bmData3);
                // After this unlock all four crops are committed.
                b4.UnlockBits(bmData4);


            }
            catch (System.ArgumentException ex)
            {
                // No result is returned on error; any of b1 to b4 may be null or incomplete.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                
            }
            catch (Exception ex)
            {

                // Other failures show their full exception text.
                MessageBox.Show(ex.ToString());
                
            }
        }

        /// <summary>
        /// Returns field b1: after a void variant, the first region's crop; after a
        /// Bitmap-returning method, the same object that method returned.
        /// </summary>
        public Bitmap getB1()
        {
            return b1;
        }
        /// <summary>
        /// Returns field b2, set only by the two-, three- and four-region void variants; other
        /// calls leave its earlier value, or null if none.
        /// </summary>
        public Bitmap getB2()
        {
            return b2;
        }
        /// <summary>
        /// Returns field b3, set only by the three- and four-region void variants.
        /// </summary>
        public Bitmap getB3()
        {
            return b3;
        }
        /// <summary>
        /// Returns field b4, set only by the four-region void variant.
        /// </summary>
        public Bitmap getB4()
        {
            return b4;
        }

        /// <summary>
        /// Finds the largest X and Y among the six points and scales them as percentages of b's
        /// width and height. With largest X 75 and Y 50 on a 400 by 300 image the result is (300,
        /// 150).
        /// </summary>
        Point getmax(Point p1, Point p2, Point p3, Point p4, Point p5, Point p6, Image b)
        {
            // Starting at 0 means all-negative coordinates give 0.
            int Xmax = 0, Ymax = 0;
           if(p1.X>Xmax)   Xmax = p1.X;
           if(p1.Y>Ymax)   Ymax = p1.Y;
           if(p2.X>Xmax)   Xmax = p2.X;
           if(p2.Y>Ymax)   Ymax = p2.Y;
           if(p3.X>Xmax)   Xmax = p3.X;
           if(p3.Y>Ymax)   Ymax = p3.Y;
           if(p4.X>Xmax)   Xmax = p4.X;
           if (p4.Y > Ymax) Ymax = p4.Y;
           if (p5.X > Xmax) Xmax = p5.X;
           if (p5.Y > Ymax) Ymax = p5.Y;
           if (p6.X > Xmax) Xmax = p6.X;
           if (p6.Y > Ymax) Ymax = p6.Y;
           
           // The float products are truncated by the int cast: 33 percent of a 101-pixel width is
           // 33.33, giving 33.
           return new Point((int)((Xmax/100f)*(float)b.Width), (int)((Ymax/100.0f) *(float)b.Height));


        
        }
        /// <summary>
        /// Finds the smallest X and Y among the six points and scales them as percentages of b's
        /// size. With smallest X 10 on a 400-pixel width, X becomes 40.
        /// </summary>
        Point getmin(Point p1, Point p2, Point p3, Point p4, Point p5, Point p6, Image b)
        {
            // Starting at 100 means coordinates all above 100 give the full width or height.
            int Xmin = 100, Ymin = 100;
            if (p1.X < Xmin) Xmin = p1.X;
            if (p1.Y < Ymin) Ymin = p1.Y;
            if (p2.X < Xmin) Xmin = p2.X;
            if (p2.Y < Ymin) Ymin = p2.Y;
            if (p3.X < Xmin) Xmin = p3.X;
            if (p3.Y < Ymin) Ymin = p3.Y;
            if (p4.X < Xmin) Xmin = p4.X;
            if (p4.Y < Ymin) Ymin = p4.Y;
            if (p5.X < Xmin) Xmin = p5.X;
            if (p5.Y < Ymin) Ymin = p5.Y;
            if (p6.X < Xmin) Xmin = p6.X;
            if (p6.Y < Ymin) Ymin = p6.Y;
            // Same truncating percentage scale as getmax, so both corners use one rounding rule.
            return new Point((int)((Xmin / 100f) * (float)b.Width), (int)((Ymin / 100.0f) * (float)b.Height));

        }
        /// <summary>
        /// Returns a new bitmap holding the part of b that starts at MinP and is MaxP - MinP in
        /// size. Unlike the crop methods there is no +1, so the column at MaxP.X and the row at
        /// MaxP.Y are left out.
        /// </summary>
        Bitmap getSmallImage(Point MaxP, Point MinP, Bitmap b)
        {

            // A zero or negative difference makes this constructor throw ArgumentException.
            Bitmap nBitmap = new Bitmap(MaxP.X - MinP.X, MaxP.Y - MinP.Y);
            // The Graphics draws onto nBitmap, so whatever DrawImage paints becomes the returned
            // image.
            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(nBitmap);
            // Source and destination rectangles have the same size, so pixels are copied one to
            // one without scaling.
            gr.DrawImage(b, new Rectangle(new Point(0, 0), nBitmap.Size), new Rectangle(new Point(MinP.X, MinP.Y), nBitmap.Size), GraphicsUnit.Pixel);
            return nBitmap;
        }

    
    }
}
