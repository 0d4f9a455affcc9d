/*
 * Splits a segment of the given width and height into fixed sub-rectangles at three levels: the
 * whole segment, a 2 by 2 grid of quadrants and a 3 by 3 grid of cells. The constructor computes
 * every rectangle from the segment size, and toString dumps them as text. All coordinates are
 * relative to the segment's top-left corner.
 */
using System.Drawing;

namespace Peldador.TransApplet80.HarrFilter.Feature0 {
    public class SegmentAllSquares {

        /// <summary>
        /// Segment size. The constructor replaces these defaults, and the rectangles below are
        /// derived from them.
        /// </summary>
        public int W = 10;
        public int H = 10;

        /// <summary>
        /// These initial values are overwritten by the constructor, which assigns every rectangle
        /// field.
        /// </summary>
        public Rectangle s_1_0 = new Rectangle( 0, 0, 10, 10);

        public Rectangle s_2_0 = new Rectangle(0, 0, 5, 5);
        public Rectangle s_2_1 = new Rectangle(0, 5, 5, 5);
        public Rectangle s_2_2 = new Rectangle(5, 0, 5, 5);
        public Rectangle s_2_3 = new Rectangle(5, 5, 5, 5);

        public Rectangle s_3_0 = new Rectangle(0, 0, 3, 3);
        public Rectangle s_3_1 = new Rectangle(0, 3, 4, 3);
        public Rectangle s_3_2 = new Rectangle(0, 7, 3, 3);

        public Rectangle s_3_3 = new Rectangle(3, 0, 3, 4);
        public Rectangle s_3_4 = new Rectangle(3, 3, 4, 4);
        public Rectangle s_3_5 = new Rectangle(3, 7, 3, 4);
        
        public Rectangle s_3_6 = new Rectangle(7, 0, 3, 3);
        public Rectangle s_3_7 = new Rectangle(7, 3, 4, 3);
        public Rectangle s_3_8 = new Rectangle(7, 7, 3, 3);




        /// <summary>
        /// Integer division drops remainders, so the grids can leave the right or bottom edge
        /// uncovered. With W = 11, the quadrants start at x = 0 and x = 5, each 5 wide, so column
        /// 10 falls outside both.
        /// </summary>
        public SegmentAllSquares( int segmentSizeW , int segmentSizeH ) {
            W = segmentSizeW;
            H = segmentSizeH;

            int x = 0;
            int y = 0;
            int wSize = W;
            int hSize = H;
            s_1_0 = new Rectangle( x , y , wSize , hSize);

            x = 0;
            y = 0;
            // Quadrants are half the segment each, ordered top-left, bottom-left, top-right,
            // bottom-right.
            wSize = W / 2;
            hSize = H / 2;
            s_2_0 = new Rectangle(x, y, wSize, hSize);
            x = 0;
            y = H / 2;
            wSize = W / 2;
            hSize = H / 2;
            s_2_1 = new Rectangle(x, y, wSize, hSize);
            x = W / 2;
            y = 0;
            wSize = W / 2;
            hSize = H / 2;
            s_2_2 = new Rectangle(x, y, wSize, hSize);
            x = W / 2;
            y = H / 2;
            wSize = W / 2;
            hSize = H / 2;
            s_2_3 = new Rectangle(x, y, wSize, hSize);

            x = 0;
            y = 0;  
            // Third-level cells are W/3 by H/3 and are ordered column by column. With W = H = 10,
            // the cells start at 0, 3 and 6 with size 3, so row and column 9 lie outside every
            // cell.
            wSize = W / 3;
            hSize = H / 3;
            s_3_0 = new Rectangle(x, y, wSize, hSize);
            x = 0 ;
            y = H / 3  ;
            wSize = W / 3;
            hSize = H / 3;
            s_3_1 = new Rectangle(x, y, wSize, hSize);
            x = 0 ;
            // Multiplying before dividing keeps precision. For H = 11 this gives 22 / 3 = 7, where
            // (H / 3) * 2 would give 6.
            y = H * 2 / 3;
            wSize = W / 3;
            hSize = H / 3;
            s_3_2 = new Rectangle(x, y, wSize, hSize);

            x = W / 3 ;
            y = 0 ;
            wSize = W / 3;
            hSize = H / 3;
            s_3_3 = new Rectangle(x, y, wSize, hSize);
            x = W / 3 ;
            y = H / 3;
            wSize = W / 3;
            hSize = H / 3;
            s_3_4 = new Rectangle(x, y, wSize, hSize);
            x = W / 3;
            y = H * 2 / 3;
            wSize = W / 3;
            hSize = H / 3;
            s_3_5 = new Rectangle(x, y, wSize, hSize);

            x = W * 2 / 3;
            y = 0;
            wSize = W / 3;
            hSize = H / 3;
            s_3_6 = new Rectangle(x, y, wSize, hSize);
            x = W * 2 / 3;
            y = H / 3;
            wSize = W / 3;
            hSize = H / 3;
            s_3_7 = new Rectangle(x, y, wSize, hSize);
            x = W * 2 / 3;
            y = H * 2 / 3;
            wSize = W / 3;
            hSize = H / 3;
            s_3_8 = new Rectangle(x, y, wSize, hSize);
        }


            /// <summary>
            /// Builds one line per rectangle using Rectangle.ToString, with a trailing newline.
            /// Because the name is lowercase, it does not override object.ToString.
            /// </summary>
            public string toString( ) {
                return "s_1_0 =           " + s_1_0.ToString() +
                        "\ns_2_0 =        " + s_2_0.ToString() +
                        "\ns_2_1 =      " + s_2_1.ToString() +
                        "\ns_2_2 =     " + s_2_2.ToString() +
                        "\ns_2_3 =       " + s_2_3.ToString() +
                        "\ns_3_0 =    " + s_3_0.ToString() +
                        "\ns_3_1 =     " + s_3_1.ToString() +
                        "\ns_3_2 = " + s_3_2.ToString() +
                        "\ns_3_3 =    " + s_3_3.ToString() +
                        "\ns_3_4 =      " + s_3_4.ToString() +
                        "\ns_3_5 = " + s_3_5.ToString() +
                        "\ns_3_6 =   " + s_3_6.ToString() +
                        "\ns_3_7 = " + s_3_7.ToString() +
                        "\ns_3_8 =   " + s_3_8.ToString() +
                        "\n";
                
            }


    }
}
