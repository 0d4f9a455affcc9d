/*
 * Scales six percentage points to a W-by-H pixel grid, stores them in rml, and tests pixel-space
 * points against it.
 */
using System.Drawing;

namespace RegionMapLibrary
{
    public class RegionMap
    {
        MyRegionMapLibrary rml = new MyRegionMapLibrary();
        /// <summary>
        /// X and Y are percentages of W and H: 0 maps to zero, 100 to W or H.
        /// </summary>
        public void setData(int W, int H, Point p1, Point p2, Point p3, Point p4, Point p5, Point p6)
        {
            Point pt1 = new Point();
            Point pt2 = new Point();
            Point pt3 = new Point();
            Point pt4 = new Point();
            Point pt5 = new Point();
            Point pt6 = new Point();

            // Adding 0.5 before the cast rounds non-negative results to the nearest pixel, e.g.
            // 25% of W=642 is 160.5+0.5, giving 161.
            pt1.X = (int)(p1.X / 100f * W + 0.5);
            pt1.Y = (int)(p1.Y / 100f * H + 0.5);
            pt2.X = (int)(p2.X / 100f * W + 0.5);
            pt2.Y = (int)(p2.Y / 100f * H + 0.5);
            pt3.X = (int)(p3.X / 100f * W + 0.5);
            pt3.Y = (int)(p3.Y / 100f * H + 0.5);
            pt4.X = (int)(p4.X / 100f * W + 0.5);
            pt4.Y = (int)(p4.Y / 100f * H + 0.5);
            pt5.X = (int)(p5.X / 100f * W + 0.5);
            pt5.Y = (int)(p5.Y / 100f * H + 0.5);
            pt6.X = (int)(p6.X / 100f * W + 0.5);
            pt6.Y = (int)(p6.Y / 100f * H + 0.5);
            rml.setPoint(pt1, pt2, pt3, pt4, pt5, pt6);
        }

        public bool isInside(Point p)
        {
            // Only a result of exactly 1 means inside; any other value returns false.
            if (1 == rml.IsInside(p))
                return true;
            return false;
        }

    }
}
