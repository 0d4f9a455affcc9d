/*
 * Masks a bitmap to a region bounded by straight lines through caller-given points: pixels inside
 * the region are copied and every other pixel is painted white. The points are percentages of the
 * image's width and height and are scaled to pixels before testing. lineYVsX and lineXVsY evaluate
 * the line through two points at one coordinate. isNorth, isSouth, isEast and isWest compare a
 * pixel against that value, and the getColor, getImage and getFastImage methods combine these
 * tests for each pixel. The getImage methods go through GetPixel and SetPixel, while the
 * getFastImage methods lock both bitmaps as 24-bit RGB, walk raw memory and store their result in
 * the shared b1 field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace InsidePolygon
{
    /// <summary>
    /// The only state is b1, so the line helpers can be called on any instance. Each getFastImage
    /// call overwrites b1, so two of them running at once on one instance would share that field.
    /// </summary>
    public class InsidePolygon
    {
        
        /// <summary>
        /// Holds the bitmap most recently built by a getFastImage method. Each call replaces it
        /// with a new bitmap sized like the input and returns that same reference, so the caller's
        /// result and this field are one object until the next call.
        /// </summary>
        Bitmap b1 = null;
        public InsidePolygon()
        { }
        /// <summary>
        /// Returns the y of the line through p1 and p2 at column x, truncated to int. Example:
        /// p1=(0,0), p2=(100,50), x=40 gives slope 0.5 and y=20; x=41 gives 20.5, which becomes 20.
        /// isNorth and isSouth compare a pixel's Y against this value.
        /// </summary>
        internal int lineYVsX(int x, Point p1, Point p2)
        {
            try
            {
                // When both points share an X the slope's denominator would be zero, so this
                // branch returns p1.X without computing a slope.
                if (p2.X == p1.X)
                {
                    return p1.X;
                }
                // The double casts keep the slope fractional; plain integer division would turn a
                // rise of 50 over a run of 100 into 0.
                double slope = (double)(p2.Y - p1.Y) / (double)(p2.X - p1.X);
                double y = slope * (x - p1.X) + p1.Y;
                // The cast truncates toward zero, so a negative result such as -2.7 becomes -2,
                // not -3.
                return (int)y;
            }
            catch (Exception ee)
            {
                
                // On any exception the full text is shown in a message box and -1 is returned.
                // Callers use the return value directly in their comparisons.
                MessageBox.Show(ee.ToString());
                return -1;   
            }
        }
        /// <summary>
        /// Works like lineYVsX with the axes swapped: returns the x of the line at row y. Example:
        /// p1=(10,0), p2=(30,100), y=50 gives slope 0.2 and x=20. isEast and isWest use it to
        /// evaluate an edge one row at a time.
        /// </summary>
        internal int lineXVsY(int y, Point p1, Point p2)
        {
            try
            {
                // When both points share a Y the denominator would be zero, so this branch returns
                // p1.Y without computing a slope.
                if (p2.Y == p1.Y)
                {
                    return p1.Y;
                }
                double slope = (double)(p2.X - p1.X) / (double)(p2.Y - p1.Y);
                double x = slope * (y - p1.Y) + p1.X;
                return (int)x;
            }
            catch (Exception ee)
            {
               
                MessageBox.Show(ee.ToString());
                return -1;
                
                
            }
        }
        /// <summary>
        /// True when p lies strictly above the line in image coordinates, where Y grows downward,
        /// so a smaller Y is higher on screen. A point exactly on the line is neither north nor
        /// south. Using the lineYVsX example, the line is at 20 for column 40, so (40,10) is north
        /// and (40,20) is not.
        /// </summary>
        public bool isNorth(Point p, Point p1, Point p2)
        {
            int newX = p.X;
            int newY = lineYVsX(newX, p1, p2);
            return (p.Y < newY);
        }
        /// <summary>
        /// True when p lies strictly below the line, meaning a larger Y in image coordinates.
        /// Points on the line return false.
        /// </summary>
        public bool isSouth(Point p, Point p1, Point p2)
        {
            int newX = p.X;
            int newY = lineYVsX(newX, p1, p2);
            return (p.Y > newY);
        }
        /// <summary>
        /// True when p is strictly right of the line at p's own row, found with lineXVsY. Points on
        /// the line return false. Example: for p1=(10,0), p2=(30,100) the line is at x=20 on row
        /// 50, so (25,50) is east and (20,50) is not.
        /// </summary>
        public bool isEast(Point p, Point p1, Point p2)
        {
            int newY = p.Y;
            int newX = lineXVsY(newY, p1, p2);
            return (p.X > newX);
        }
        /// <summary>
        /// True when p is strictly left of the line at p's row; the mirror of isEast.
        /// </summary>
        public bool isWest(Point p, Point p1, Point p2)
        {
            int newY = p.Y;
            int newX = lineXVsY(newY, p1, p2);
            return (p.X < newX);
        }
        /// <summary>
        /// Decides one pixel's output color for a four-point region. The pixel must be below edge
        /// p1–p2, above edge p3–p4, left of edge p2–p3 and right of edge p4–p1. The points
        /// therefore go around the region: top edge, then right, bottom and left. The percentage
        /// points are rescaled by w and h on every call.
        /// </summary>
        internal Color getColor_4PInside(Point p, Color pixelColor, int w, int h, Point p1, Point p2, Point p3, Point p4)
        {
            // White is the color for pixels outside the region, the same value the getFastImage
            // methods write as three 255 bytes.
            Color newColor = Color.FromArgb(255, 255, 255);
            // Multiplying before dividing keeps the integer result within one pixel. With w=640
            // and p1.X=25, 25*640/100 = 160. With w=333, 8325/100 = 83.
            Point p01 = new Point((p1.X * w / 100), p1.Y * h / 100);
            Point p02 = new Point((p2.X * w / 100), p2.Y * h / 100);
            Point p03 = new Point((p3.X * w / 100), p3.Y * h / 100);
            Point p04 = new Point((p4.X * w / 100), p4.Y * h / 100);
            // All four tests are strict, so a pixel lying exactly on an edge is outside and turns
            // white. && stops at the first failed test, so not every edge is evaluated for outside
            // pixels.
            bool inBound = (isSouth(p, p01, p02) && isNorth(p, p03, p04) && isWest(p, p02, p03) && isEast(p, p04, p01));
            if (inBound) return pixelColor;
            else
                return newColor;
        }

        /// <summary>
        /// Keeps the pixel only when it lies left of the line through the two scaled points;
        /// otherwise returns white. This is the single-edge counterpart of getColor_4PInside.
        /// </summary>
        internal Color getColor_2PWest(Point p, Color pixelColor, int w, int h, Point p1, Point p2)
        {
            Color newColor = Color.FromArgb(255, 255, 255);
            Point p01 = new Point((p1.X * w / 100), p1.Y * h / 100);
            Point p02 = new Point((p2.X * w / 100), p2.Y * h / 100);
            bool inBound = isWest(p, p01, p02);
            if (inBound) return pixelColor;
            else
                return newColor;
        }
        /// <summary>
        /// Keeps the pixel only when it lies right of the line through the two scaled points;
        /// otherwise returns white.
        /// </summary>
        internal Color getColor_2PEast(Point p, Color pixelColor, int w, int h, Point p1, Point p2)
        {
            Color newColor = Color.FromArgb(255, 255, 255);
            Point p01 = new Point((p1.X * w / 100), p1.Y * h / 100);
            Point p02 = new Point((p2.X * w / 100), p2.Y * h / 100);
            bool inBound = isEast(p, p01, p02);
            if (inBound) return pixelColor;
            else
                return newColor;
        }



        /// <summary>
        /// Builds a new bitmap the size of b by asking getColor_4PInside for every pixel. b's own
        /// width and height are passed so the percentage points scale to this image. The input is
        /// only read. Any exception shows a message box and returns null instead of a partial
        /// image.
        /// </summary>
        public Bitmap getImage_4PInside(Bitmap b, Point p1, Point p2, Point p3, Point p4)
        {
            try
            {
                int i, j;
                int w = b.Width;
                int h = b.Height;
                Bitmap newImage = new Bitmap(w, h);

                // The outer loop walks columns and the inner loop walks rows. Order does not
                // affect the result, because each pixel is computed on its own.
                for (i = 0; i < w; i++)
                {
                    for (j = 0; j < h; j++)
                    {
                        Color newColor;
                        // Every pixel costs one GetPixel and one SetPixel call. The getFastImage
                        // methods do the same masking by walking locked memory instead.
                        Color pixelColor = b.GetPixel(i, j);
                        Point p = new Point(i, j);
                        newColor = getColor_4PInside(p, pixelColor, w, h, p1, p2, p3, p4);
                        newImage.SetPixel(i, j, newColor);
                    }
                }
                return newImage;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
                   
            }
        }
        /// <summary>
        /// Runs the same per-pixel loop as getImage_4PInside but with getColor_2PWest, so only
        /// pixels left of the line through p1 and p2 survive.
        /// </summary>
        public Bitmap getImage_2PWest(Bitmap b, Point p1, Point p2)
        {
            try
            {
                int i, j;
                int w = b.Width;
                int h = b.Height;
                Bitmap newImage = new Bitmap(w, h);

                for (i = 0; i < w; i++)
                {
                    for (j = 0; j < h; j++)
                    {
                        Color newColor;
                        Color pixelColor = b.GetPixel(i, j);
                        Point p = new Point(i, j);
                        newColor = getColor_2PWest(p, pixelColor, w, h, p1, p2);
                        newImage.SetPixel(i, j, newColor);
                    }
                }
                return newImage;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
                  
            }
        }
        /// <summary>
        /// Runs the same per-pixel loop with getColor_2PEast, so only pixels right of the line
        /// through p1 and p2 survive.
        /// </summary>
        public Bitmap getImage_2PEast(Bitmap b, Point p1, Point p2)
        {
            try
            {
                int i, j;
                int w = b.Width;
                int h = b.Height;
                Bitmap newImage = new Bitmap(w, h);

                for (i = 0; i < w; i++)
                {
                    for (j = 0; j < h; j++)
                    {
                        Color newColor;
                        Color pixelColor = b.GetPixel(i, j);
                        Point p = new Point(i, j);
                        newColor = getColor_2PEast(p, pixelColor, w, h, p1, p2);
                        newImage.SetPixel(i, j, newColor);
                    }
                }
                return newImage;

            }
            catch (Exception ee)
            {
               MessageBox.Show(ee.ToString());
                return null;
            }
        }





        /// <summary>
        /// Gives the same masking as getImage_4PInside by locking b and a new bitmap b1 as 24 bits
        /// per pixel and copying bytes through pointers. The steps run in a fixed order: lock both
        /// bitmaps, fill b1 with white, copy the inside pixels, then unlock both before returning
        /// b1. The unsafe block needs the project built with unsafe code allowed.
        /// </summary>
        public Bitmap getFastImage_4PInside(Bitmap b, Point p1, Point p2, Point p3, Point p4)
        {
            try
            {
                {
                    // The new bitmap replaces the previous result in the field. A bitmap returned
                    // by an earlier call stays with whoever holds it.
                    b1 = null;
                    b1 = new Bitmap(b.Width, b.Height);

                    // Locking as Format24bppRgb gives three bytes per pixel, stored in blue,
                    // green, red order. An ArgumentException raised here or later is caught below
                    // and reported as a pixel-format requirement.
                    System.Drawing.Imaging.BitmapData b1Data = b.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    System.Drawing.Imaging.BitmapData b2Data = b1.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    // Stride is the byte length of one row in a locked buffer and may exceed
                    // Width*3 because rows can be padded. Each pointer steps by pixels and then
                    // skips that padding to land on the next row.
                    int scanline1 = b1Data.Stride;
                    int scanline2 = b2Data.Stride;

                    System.IntPtr Scan01 = b1Data.Scan0;
                    System.IntPtr Scan02 = b2Data.Scan0;

                    unsafe
                    {
                        byte* ptr1 = (byte*)(void*)Scan01;
                        byte* ptr2 = (byte*)(void*)Scan02;

                        // This is the padding skipped at the end of each row. Example: width 5
                        // gives 15 pixel bytes, so with a stride of 16 the pointer jumps one more
                        // byte to reach the next row.
                        int nOffset1 = scanline1 - b.Width * 3;
                        int nOffset2 = scanline2 - b1.Width * 3;

                        // build new image
                        Point P01 = new Point((p1.X * b1.Width / 100), p1.Y * b1.Height / 100);
                        // The corners are scaled with b1's size, which equals b's because b1 was
                        // created with b's width and height.
                        Point P02 = new Point((p2.X * b1.Width / 100), p2.Y * b1.Height / 100);
                        Point P03 = new Point((p3.X * b1.Width / 100), p3.Y * b1.Height / 100);
                        Point P04 = new Point((p4.X * b1.Width / 100), p4.Y * b1.Height / 100);
                        
                        // clear new image to be white
                        for (int y = 0; y < b.Height; ++y)
                        {
                            // Writes 255 to all three channel bytes of each pixel so the whole
                            // result starts white. Pixels that later fail the region test keep
                            // this white, matching the fallback of the getColor methods.
                            for (int x = 0; x < b.Width; ++x)
                            {
                                ptr2[0] = 255;
                                ptr2[1] = 255;
                                ptr2[2] = 255;
                                ptr2 += 3;
                            }
                            // Skips the row padding so the next row's first pixel is the one
                            // written next.
                            ptr2 += nOffset2;
                        }
                        // The clearing pass left ptr2 past the last row, so it is reset to the
                        // buffer start before the copy pass. ptr1 has not moved yet.
                        ptr2 = (byte*)(void*)Scan02;
                        nOffset2 = scanline2 - b1.Width * 3;
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                Point p = new Point(x, y);
                                // Applies the same four edge tests in the same order as
                                // getColor_4PInside: the raw pixel coordinate against corners
                                // already scaled once above. Each pixel creates a Point and
                                // evaluates up to four lines.
                                bool inBound = isSouth(p, P01, P02) && isNorth(p, P03, P04) && isWest(p, P02, P03) && isEast(p, P04, P01);
                                if (inBound)
                                {
                                    // Copies the three channel bytes of the source pixel. The two
                                    // pointers advance together below, so they always address the
                                    // same (x, y).
                                    ptr2[0] = ptr1[0];
                                    ptr2[1] = ptr1[1];
                                    ptr2[2] = ptr1[2];
                                }
                                ptr1 += 3;
                                ptr2 += 3;
                            }
                            // Both bitmaps have the same width, but each buffer has its own
                            // stride, so each pointer skips its own padding.
                            ptr1 += nOffset1;
                            ptr2 += nOffset2;
                        }// for y
                    }// unsafe

                    // Releases both locks so the bitmaps can be drawn or locked again. b1 is
                    // unlocked before it is returned.
                    b.UnlockBits(b1Data);
                    b1.UnlockBits(b2Data);
                   
                }
                return b1;
      
            }// try
            catch (System.ArgumentException)
            {
                // An ArgumentException from anything above is reported as a pixel-format
                // requirement, and the method returns null.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ee)
            {
                // Any other exception is shown in full and null is returned.
                MessageBox.Show(ee.ToString());
                return null;
            }


        }
        /// <summary>
        /// Follows the same lock, whiten, copy and unlock sequence as getFastImage_4PInside, but
        /// with a different set of edge tests in the copy pass.
        /// </summary>
        public Bitmap getFastImage_4PCentralSouth(Bitmap b, Point p1, Point p2, Point p3, Point p4)
        {
            try
            {
                {
                    b1 = null;
                    b1 = new Bitmap(b.Width, b.Height);

                    System.Drawing.Imaging.BitmapData b1Data = b.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    System.Drawing.Imaging.BitmapData b2Data = b1.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    int scanline1 = b1Data.Stride;
                    int scanline2 = b2Data.Stride;

                    System.IntPtr Scan01 = b1Data.Scan0;
                    System.IntPtr Scan02 = b2Data.Scan0;

                    unsafe
                    {
                        byte* ptr1 = (byte*)(void*)Scan01;
                        byte* ptr2 = (byte*)(void*)Scan02;

                        int nOffset1 = scanline1 - b.Width * 3;
                        int nOffset2 = scanline2 - b1.Width * 3;

                        // build new image
                        Point P01 = new Point((p1.X * b1.Width / 100), p1.Y * b1.Height / 100);
                        Point P02 = new Point((p2.X * b1.Width / 100), p2.Y * b1.Height / 100);
                        Point P03 = new Point((p3.X * b1.Width / 100), p3.Y * b1.Height / 100);
                        Point P04 = new Point((p4.X * b1.Width / 100), p4.Y * b1.Height / 100);
                        
                        // clear new image to be white
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                ptr2[0] = 255;
                                ptr2[1] = 255;
                                ptr2[2] = 255;
                                ptr2 += 3;
                            }
                            ptr2 += nOffset2;
                        }
                        ptr2 = (byte*)(void*)Scan02;
                        nOffset2 = scanline2 - b1.Width * 3;
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                Point p = new Point(x, y);
                                // Three tests decide the copy here: below the line p3–p4, left of
                                // p2–p3 and right of p4–p1. p1–p2 takes no part, so no edge bounds
                                // the kept region from above. A pixel passes only when all three
                                // strict tests hold.
                                bool inBound = isSouth(p, P03, P04) && isWest(p, P02, P03) && isEast(p, P04, P01) ;
                                if (inBound)
                                {
                                    ptr2[0] = ptr1[0];
                                    ptr2[1] = ptr1[1];
                                    ptr2[2] = ptr1[2];
                                }
                                ptr1 += 3;
                                ptr2 += 3;
                            }
                            ptr1 += nOffset1;
                            ptr2 += nOffset2;
                        }// for y
                    }// unsafe

                    b.UnlockBits(b1Data);
                    b1.UnlockBits(b2Data);
                
                }
                // Returns the same bitmap that is now stored in b1.
                return b1;
           
            }// try
            catch (System.ArgumentException)
            {
                
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
            }


        }



        /// <summary>
        /// Fast counterpart of getImage_2PEast. After whitening the new bitmap, it copies only
        /// pixels strictly right of the line through the two scaled points.
        /// </summary>
        public Bitmap getFastImage_2PEast(Bitmap b, Point p1, Point p2)
        {
            try
            {
                {
                    b1 = null;
                    b1 = new Bitmap(b.Width, b.Height);

                    System.Drawing.Imaging.BitmapData b1Data = b.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    System.Drawing.Imaging.BitmapData b2Data = b1.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    int scanline1 = b1Data.Stride;
                    int scanline2 = b2Data.Stride;

                    System.IntPtr Scan01 = b1Data.Scan0;
                    System.IntPtr Scan02 = b2Data.Scan0;

                    unsafe
                    {
                        byte* ptr1 = (byte*)(void*)Scan01;
                        byte* ptr2 = (byte*)(void*)Scan02;

                        int nOffset1 = scanline1 - b.Width * 3;
                        int nOffset2 = scanline2 - b1.Width * 3;

                        // build new image
                        Point P01 = new Point((p1.X * b1.Width / 100), p1.Y * b1.Height / 100);
                        Point P02 = new Point((p2.X * b1.Width / 100), p2.Y * b1.Height / 100);
                        

                        // clear new image to be white
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                ptr2[0] = 255;
                                ptr2[1] = 255;
                                ptr2[2] = 255;
                                ptr2 += 3;
                            }
                            ptr2 += nOffset2;
                        }
                        ptr2 = (byte*)(void*)Scan02;
                        nOffset2 = scanline2 - b1.Width * 3;
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                Point p = new Point(x,y);
                                // Example on a 200x100 image: p1=(50,0) and p2=(50,100) scale to
                                // (100,0) and (100,100). lineXVsY gives slope 0 and x=100 on every
                                // row, so columns 101 to 199 are kept and columns 0 to 100 turn
                                // white.
                                bool inBound = isEast(p, P01, P02);
                                if (inBound)
                                {
                                    ptr2[0] = ptr1[0];
                                    ptr2[1] = ptr1[1];
                                    ptr2[2] = ptr1[2];
                                }
                                ptr1 += 3;
                                ptr2 += 3;
                            }
                            ptr1 += nOffset1;
                            ptr2 += nOffset2;
                        }// for y
                    }// unsafe

                    b.UnlockBits(b1Data);
                    b1.UnlockBits(b2Data);
                    
                }
                return b1;
               
            }// try
            catch (System.ArgumentException)
            {
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
            }


        }
        /// <summary>
        /// Fast counterpart of getImage_2PWest: keeps only pixels strictly left of the line through
        /// the two scaled points and whitens the rest.
        /// </summary>
        public Bitmap getFastImage_2PWest(Bitmap b, Point p1, Point p2)
        {
            try
            {
                {
                    b1 = null;
                    b1 = new Bitmap(b.Width, b.Height);

                    System.Drawing.Imaging.BitmapData b1Data = b.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    System.Drawing.Imaging.BitmapData b2Data = b1.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    int scanline1 = b1Data.Stride;
                    int scanline2 = b2Data.Stride;

                    System.IntPtr Scan01 = b1Data.Scan0;
                    System.IntPtr Scan02 = b2Data.Scan0;

                    unsafe
                    {
                        byte* ptr1 = (byte*)(void*)Scan01;
                        byte* ptr2 = (byte*)(void*)Scan02;

                        int nOffset1 = scanline1 - b.Width * 3;
                        int nOffset2 = scanline2 - b1.Width * 3;

                        // build new image
                        Point P01 = new Point((p1.X * b1.Width / 100), p1.Y * b1.Height / 100);
                        Point P02 = new Point((p2.X * b1.Width / 100), p2.Y * b1.Height / 100);
                        

                        // clear new image to be white
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                ptr2[0] = 255;
                                ptr2[1] = 255;
                                ptr2[2] = 255;
                                ptr2 += 3;
                            }
                            ptr2 += nOffset2;
                        }
                        ptr2 = (byte*)(void*)Scan02;
                        nOffset2 = scanline2 - b1.Width * 3;
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                Point p = new Point(x,y);
                                // With the same 200x100 example, the line sits at x=100, so
                                // columns 0 to 99 are kept and columns 100 to 199 turn white.
                                bool inBound = isWest(p, P01, P02);
                                if (inBound)
                                {
                                    ptr2[0] = ptr1[0];
                                    ptr2[1] = ptr1[1];
                                    ptr2[2] = ptr1[2];
                                }
                                ptr1 += 3;
                                ptr2 += 3;
                            }
                            ptr1 += nOffset1;
                            ptr2 += nOffset2;
                        }// for y
                    }// unsafe

                    b.UnlockBits(b1Data);
                    b1.UnlockBits(b2Data);
                    
                }
                return b1;
                
            }// try
            catch (System.ArgumentException)
            {
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
            }


        }

        /// <summary>
        /// Keeps only pixels strictly above the line through the two scaled points and leaves the
        /// rest white, using the same lock, whiten, copy and unlock sequence.
        /// </summary>
        public Bitmap getFastImage_2PNorth(Bitmap b, Point p1, Point p2)
        {
            try
            {
                {
                    b1 = null;
                    b1 = new Bitmap(b.Width, b.Height);

                    System.Drawing.Imaging.BitmapData b1Data = b.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    System.Drawing.Imaging.BitmapData b2Data = b1.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    int scanline1 = b1Data.Stride;
                    int scanline2 = b2Data.Stride;

                    System.IntPtr Scan01 = b1Data.Scan0;
                    System.IntPtr Scan02 = b2Data.Scan0;

                    unsafe
                    {
                        byte* ptr1 = (byte*)(void*)Scan01;
                        byte* ptr2 = (byte*)(void*)Scan02;

                        int nOffset1 = scanline1 - b.Width * 3;
                        int nOffset2 = scanline2 - b1.Width * 3;

                        // build new image
                        Point P01 = new Point((p1.X * b1.Width / 100), p1.Y * b1.Height / 100);
                        Point P02 = new Point((p2.X * b1.Width / 100), p2.Y * b1.Height / 100);
                        
                        // clear new image to be white
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                ptr2[0] = 255;
                                ptr2[1] = 255;
                                ptr2[2] = 255;
                                ptr2 += 3;
                            }
                            ptr2 += nOffset2;
                        }
                        ptr2 = (byte*)(void*)Scan02;
                        nOffset2 = scanline2 - b1.Width * 3;
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                Point p = new Point(x, y);
                                // Example on a 200x100 image: p1=(0,50) and p2=(100,50) scale to
                                // (0,50) and (200,50). lineYVsX gives slope 0 and y=50 for every
                                // column, so rows 0 to 49 are kept and rows 50 to 99 turn white.
                                bool inBound = isNorth(p, P01, P02) ;
                                if (inBound)
                                {
                                    ptr2[0] = ptr1[0];
                                    ptr2[1] = ptr1[1];
                                    ptr2[2] = ptr1[2];
                                }
                                ptr1 += 3;
                                ptr2 += 3;
                            }
                            ptr1 += nOffset1;
                            ptr2 += nOffset2;
                        }// for y
                    }// unsafe

                    b.UnlockBits(b1Data);
                    b1.UnlockBits(b2Data);
                    
                }
                return b1;
               
            }// try
            catch (System.ArgumentException)
            {
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
            }


        }
        /// <summary>
        /// Keeps only pixels strictly below the line through the two scaled points and leaves the
        /// rest white.
        /// </summary>
        public Bitmap getFastImage_2PSouth(Bitmap b, Point p1, Point p2)
        {
            try
            {
                {
                    b1 = null;
                    b1 = new Bitmap(b.Width, b.Height);

                    System.Drawing.Imaging.BitmapData b1Data = b.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    System.Drawing.Imaging.BitmapData b2Data = b1.LockBits(
                        new Rectangle(0, 0, b.Width, b.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadWrite,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb
                        );

                    int scanline1 = b1Data.Stride;
                    int scanline2 = b2Data.Stride;

                    System.IntPtr Scan01 = b1Data.Scan0;
                    System.IntPtr Scan02 = b2Data.Scan0;

                    unsafe
                    {
                        byte* ptr1 = (byte*)(void*)Scan01;
                        byte* ptr2 = (byte*)(void*)Scan02;

                        int nOffset1 = scanline1 - b.Width * 3;
                        int nOffset2 = scanline2 - b1.Width * 3;

                        // build new image
                        Point P01 = new Point((p1.X * b1.Width / 100), p1.Y * b1.Height / 100);
                        Point P02 = new Point((p2.X * b1.Width / 100), p2.Y * b1.Height / 100);
                        
                        // clear new image to be white
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                ptr2[0] = 255;
                                ptr2[1] = 255;
                                ptr2[2] = 255;
                                ptr2 += 3;
                            }
                            ptr2 += nOffset2;
                        }
                        ptr2 = (byte*)(void*)Scan02;
                        nOffset2 = scanline2 - b1.Width * 3;
                        for (int y = 0; y < b.Height; ++y)
                        {
                            for (int x = 0; x < b.Width; ++x)
                            {
                                Point p = new Point(x, y);
                                // With the same points as the getFastImage_2PNorth example, rows
                                // 51 to 99 are kept. Row 50 lies on the line, so it turns white
                                // along with every row above it.
                                bool inBound = isSouth(p, P01, P02);
                                if (inBound)
                                {
                                    ptr2[0] = ptr1[0];
                                    ptr2[1] = ptr1[1];
                                    ptr2[2] = ptr1[2];
                                }
                                ptr1 += 3;
                                ptr2 += 3;
                            }
                            ptr1 += nOffset1;
                            ptr2 += nOffset2;
                        }// for y
                    }// unsafe

                    b.UnlockBits(b1Data);
                    b1.UnlockBits(b2Data);
                    
                }
                return b1;
                
            }// try
            catch (System.ArgumentException)
            {
               
                // As in the other fast methods, an ArgumentException is reported as the 24 bpp RGB
                // requirement and null is returned, so callers must check for null.
                MessageBox.Show("Pixel Format Requirement:  24 bpp RGB Model\n");
                return null;
            
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
            
            }


        }





    }
}
