/*
 * Computes how much two axis-aligned boxes, each given as x, y, width and height, overlap, as an
 * integer percentage of the larger box's area. setBox1 and setBox2 store each box's edges and mark
 * it as set. getLx and getLy clip the intersection along each axis, and getPercentage combines
 * them. The eight-number overload sets both boxes and computes in one call. The string overload
 * parses its arguments first.
 */
using System;
namespace Peldador.TransApplet80.HarrSegment
{
    public class Overlap
    {
        /// <summary>
        /// Box 1 spans x1..x2 and y1..y2, and box 2 spans a1..a2 and b1..b2, where each far edge is
        /// the start plus the width or height.
        /// </summary>
        private int x1 = 0;
        private int x2 = 0;
        private int y1 = 0;
        private int y2 = 0;
        private int a1 = 0;
        private int a2 = 0;
        private int b1 = 0;
        private int b2 = 0;
        private bool flag1 = false;
        private bool flag2 = false;
        /// <summary>
        /// Negative values are rejected with false, leaving the earlier box in place; a zero width
        /// or height is accepted.
        /// </summary>
        public bool setBox1(int xx,int yy,int ww,int hh)
        {

if(!(xx >= 0)) {
   return false;
} 
if(!(yy >= 0)) {
   return false;
} 
if(!(ww >= 0)) {
   return false;
} 
if(!(hh >= 0)) {
   return false;
} 
 
            x1 = xx;
            x2 = xx + ww;
            y1 = yy;
            y2 = yy + hh;
            flag1 = true;
            return flag1;
        }
        public bool setBox2(int xx, int yy, int ww, int hh)
        {

if(!(xx >= 0)) {
   return false;
} 
if(!(yy >= 0)) {
   return false;
} 
if(!(ww >= 0)) {
   return false;
} 
if(!(hh >= 0)) {
   return false;
} 
 
            a1 = xx;
            a2 = xx + ww;
            b1 = yy;
            b2 = yy + hh;
            flag2 = true;
            return flag2;
        }
        /// <summary>
        /// Width of the intersection: the larger left edge minus the smaller right edge, or 0 when
        /// the spans miss. Example: 0..10 and 5..20 give 10−5=5. Spans that only touch, such as x2
        /// equal to a1, yield 0.
        /// </summary>
        private int getLx()
        {
            int lx = 0;
            int maxLeft = 0;
            int minRight = 0;
if(!(x2 >= a1)) {
            lx = 0;
            return lx;
} 
if(!(a2 >= x1)) {
            lx = 0;
            return lx;
} 
if(!(a1 < x1)) {
   maxLeft = a1;
} else maxLeft = x1;

if(!(a2 < x2)) {
   minRight = x2;
} else minRight = a2;

if(!(maxLeft <= minRight)) return 0; else             return System.Math.Abs(minRight - maxLeft);
        }
        /// <summary>
        /// Same clipping as getLx on the vertical spans y1..y2 and b1..b2.
        /// </summary>
        private int getLy()
        {
            int ly = 0;
            int maxBottom = 0;
            int minTop = 0;
if(!(y2 >= b1)) {
            ly = 0;
            return ly;
}
if(!(b2 >= y1)) {
            ly = 0;
            return ly;
}
if(!(b1 < y1)) {
                maxBottom = b1;
            }
else maxBottom = y1;

if(!(b2 < y2)) {
                minTop = y2;
            }
else minTop = b2;

if(!(maxBottom <= minTop)) return 0; else             return System.Math.Abs(minTop - maxBottom);
        }
        public int getVolume()
        {
            return getLx() * getLy();
        }
        /// <summary>
        /// Returns 0 unless both boxes were set and they overlap. The divisor is the larger area
        /// despite the variable names, so a small box inside a large one scores low. Example: 10×10
        /// inside 20×20 at the same origin gives 100*100/400 = 25. Integer division truncates.
        /// </summary>
        public int getPercentage()
        {
            int overlapVolume;
            int minVolume1;
            int minVolume2;
            int minVolume;

if(!(flag1)) return 0; 

if(!(flag2)) return 0; 

            overlapVolume = getVolume();

if(overlapVolume == 0) return 0; 
            
            minVolume1 = (x2 - x1) * (y2 - y1);
            minVolume2 = (a2 - a1) * (b2 - b1);
            minVolume = System.Math.Max(minVolume1, minVolume2);

if(minVolume == 0) return 0; 
            return 100 * overlapVolume / minVolume;
        }
        /// <summary>
        /// Invalid (negative) input returns 0, which cannot be told apart from no overlap.
        /// </summary>
        public int getPercentage(int xx1, int yy1, int ww1, int hh1,
                            int aa1, int bb1, int cc1, int dd1)
        {

if(!(setBox1(xx1, yy1, ww1, hh1))) return 0; 

if(!(setBox2(aa1, bb1, cc1, dd1))) return 0; 

            return getPercentage();
        }
        /// <summary>
        /// int.Parse throws on text that is not a valid integer, so malformed input raises an
        /// exception instead of returning 0.
        /// </summary>
        public int getPercentage(string xx1, string yy1, string ww1, string hh1,
                            string aa1, string bb1, string cc1, string dd1)
        {
            return getPercentage(int.Parse(xx1), int.Parse(yy1), int.Parse(ww1), int.Parse(hh1),
                           int.Parse(aa1), int.Parse(bb1), int.Parse(cc1), int.Parse(dd1));
        }
    }
}
