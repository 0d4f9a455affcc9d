/*
 * Holds twenty-four editable points as four groups of six, each group a shape inside a 0 to 100
 * coordinate range. getPoints packs the fields into a 4 by 6 grid, and setPoint writes such a grid
 * back into the fields in the same order, so callers can edit the grid and then apply it.
 */
using System.Drawing;

namespace RegionPoints
{
    public class Points
    {
        public int AreaNumber = 0;
        public int thisNumRegion = 0;
    //Числа определяющие координаты точек
        public Point p1 = new Point(30, 0);
        /// <summary>
        /// Some groups share corners: p4 and p44 are both (100, 100), and p5 and p35 are both (0,
        /// 100).
        /// </summary>
        public Point p2 = new Point(80, 0);
        public Point p3 = new Point(90, 40);
        public Point p4 = new Point(100, 100);
        public Point p5 = new Point(0, 100);
        public Point p6 = new Point(20, 45);
        public Point p21 = new Point(40, 0);
        public Point p22 = new Point(100, 0);
        public Point p23 = new Point(100, 30);
        public Point p24 = new Point(100, 60);
        public Point p25 = new Point(40, 60);
        public Point p26 = new Point(40, 30);
        public Point p31 = new Point(0, 40);
        public Point p32 = new Point(60, 40);
        public Point p33 = new Point(60, 70);
        public Point p34 = new Point(60, 100);
        public Point p35 = new Point(0, 100);
        public Point p36 = new Point(0, 70);
        public Point p41 = new Point(40, 40);
        public Point p42 = new Point(100, 40);
        public Point p43 = new Point(100, 70);
        public Point p44 = new Point(100, 100);
        public Point p45 = new Point(40, 100);
        public Point p46 = new Point(40, 70);

        //Возвращает массив точек
        public Point[,] getPoints()
        {
            // The row picks the group (row 0 is p1 to p6, row 2 is p31 to p36) and the column the
            // vertex order, so point[2, 3] is p34 at (60, 100). Point is a struct, so editing this
            // array leaves the fields unchanged until setPoint is called.
            Point[,] point = new Point[4, 6]
            {   {p1,p2,p3,p4,p5,p6},
                {p21,p22,p23,p24,p25,p26},
                {p31,p32,p33,p34,p35,p36},
                {p41,p42,p43,p44,p45,p46}   };
            return point;
        }
        //Устанавливает данные по координатам точек
        public void setPoint(Point[,] point)
        {
             // The grid must be at least 4 by 6, or indexing throws IndexOutOfRangeException. Any
             // extra cells are ignored.
             p1 = point[0, 0];
             p2 = point[0, 1];
             p3 = point[0, 2];
             p4 = point[0, 3];
             p5 = point[0, 4];
             p6 = point[0, 5];
             p21 = point[1, 0];
             p22 = point[1, 1];
             p23 = point[1, 2];
             p24 = point[1, 3];
             p25 = point[1, 4];
             p26 = point[1, 5];
             p31 = point[2, 0];
             p32 = point[2, 1];
             p33 = point[2, 2];
             p34 = point[2, 3];
             p35= point[2, 4];
             p36 = point[2, 5];
             // The last row fills the fourth group, so setPoint(getPoints()) leaves every field as
             // it was.
             p41 = point[3, 0];
             p42 = point[3, 1];
             p43 = point[3, 2];
             p44 = point[3, 3];
             p45 = point[3, 4];
             p46 = point[3, 5];
        }
    }
    
}
