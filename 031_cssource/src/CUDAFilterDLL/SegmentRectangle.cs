/*
 * Lays out the rectangles FeatureRectangles sums over, for a square of segmentSize pixels. The
 * rectangles are the whole square, its interior without a one-pixel border, the left, right, top
 * and bottom halves of that interior, and the left-middle-right and top-middle-bottom thirds of
 * the whole square. The field initialisers give the 10-pixel layout, and the constructor replaces
 * every one of them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Peldador.TransApplet80.HarrFilter.Feature0
    {
    /**
     *  SegmentRectangle.cs                   03/06/2017
     *  =====================
     *  Determine darkness value of rectangles around the images sides.
     *  Revised make it a general size...
     * 
     */
    class SegmentRectangle
        {
        public int W = 10;
        public int H = 10;

        public Rectangle WholeImage = new Rectangle(0, 0, 10, 10);
        public Rectangle internalImage = new Rectangle(1, 1, 8, 8);

        public Rectangle leftHalfSection = new Rectangle(1, 1, 4, 8);
        public Rectangle rightHalfSection = new Rectangle(5, 1, 4, 8);
        public Rectangle topHalfSection = new Rectangle(1, 1, 8, 4);
        public Rectangle bottomHalfSection = new Rectangle(1, 5, 8, 4);
        public Rectangle leftThirdSection = new Rectangle(0, 0, 3, 10);
        public Rectangle middleLRThirdSection = new Rectangle(3, 0, 4, 10);
        public Rectangle rightThirdSection = new Rectangle(7, 0, 3, 10);
        public Rectangle topThirdSection = new Rectangle(0, 0, 10, 3);
        public Rectangle middleTDThirdSection = new Rectangle(0, 3, 10, 4);
        public Rectangle bottomThirdSection = new Rectangle(0, 7, 10, 3);
        public SegmentRectangle(int segmentSize)
            {
            // Width and height are always equal here.
            W = H = segmentSize;

            WholeImage = new Rectangle(0, 0, W, H);
            internalImage = new Rectangle(1, 1, W - 2, H - 2);

            // Halves use integer division of the interior size, and rightHalfSection ends at
            // column W - 2. W = 10 gives (1,1,4,8) and (5,1,4,8); W = 11 gives (1,1,4,9) and
            // (6,1,4,9), so column 5 falls in neither half.
            leftHalfSection = new Rectangle(1, 1, (W - 2) / 2, H - 2);
            rightHalfSection = new Rectangle((W - 1) - (W - 2) / 2, 1, (W - 2) / 2, H - 2);
            topHalfSection = new Rectangle(1, 1, W - 2, (H - 2) / 2);
            bottomHalfSection = new Rectangle(1, (H - 1) - (H - 2) / 2, W - 2, (H - 2) / 2);

            // Outer thirds are W / 3 wide and the middle takes the rest: W = 10 gives widths 3, 4,
            // 3 at x = 0, 3, 7, and W = 11 gives 3, 5, 3 at x = 0, 3, 8.
            leftThirdSection = new Rectangle(0, 0, W / 3, H);
            middleLRThirdSection = new Rectangle(W / 3, 0, (W - W / 3) - W / 3, H);
            rightThirdSection = new Rectangle((W) - W / 3, 0, W / 3, H);

            topThirdSection = new Rectangle(0, 0, W, H / 3);
            middleTDThirdSection = new Rectangle(0, H / 3, W, (H - H / 3) - H / 3);
            bottomThirdSection = new Rectangle(0, (H) - H / 3, W, H / 3);
            }

        /// <summary>
        /// Multi-line listing of every rectangle, which FeatureRectangles writes to the log when
        /// its canPrint is set.
        /// </summary>
        public string toString()
            {
            return "WholeImage =           " + WholeImage.ToString() +
                   "\ninternalImage =        " + internalImage.ToString() +
                   "\nleftHalfSection =      " + leftHalfSection.ToString() +
                   "\nrightHalfSection =     " + rightHalfSection.ToString() +
                   "\ntopHalfSection =       " + topHalfSection.ToString() +
                   "\nbottomHalfSection =    " + bottomHalfSection.ToString() +
                   "\nleftThirdSection =     " + leftThirdSection.ToString() +
                   "\nmiddleLRThirdSection = " + middleLRThirdSection.ToString() +
                   "\nrightThirdSection =    " + rightThirdSection.ToString() +
                   "\ntopThirdSection =      " + topThirdSection.ToString() +
                   "\nmiddleTDThirdSection = " + middleTDThirdSection.ToString() +
                   "\nbottomThirdSection =   " + bottomThirdSection.ToString() +
                   "\n";

            }

        }
    }
