/*
 * Tests whether a point lies inside a six-vertex polygon set by setPoint, by drawing a vertical
 * line through the point's X. fanwei picks the non-vertical edges whose X span covers that X, PToP
 * turns each one into the Y where it crosses the line, and IsInside sorts those Ys and checks
 * whether the point's Y falls in an inside interval between them. The six vertices are shared
 * state, so setPoint must run before IsInside; edges join them in order 1→2→…→6→1.
 */
using System.Drawing;
 
namespace RegionMapLibrary 
{
    public class MyRegionMapLibrary
    {
        /// <summary>
        /// Polygon vertices in edge order; all are (0,0) until setPoint is called.
        /// </summary>
        private Point p111, p222, p333, p444, p555, p666;
        public void setPoint(Point p1, Point p2, Point p3, Point p4, Point p5, Point p6)
        {
            this.p111 = p1;
            this.p222 = p2;
            this.p333 = p3;
            this.p444 = p4;
            this.p555 = p5;
            this.p666 = p6;
        }
        /// <summary>
        /// Builds the line y = a*x + b through the two points and evaluates it at x; the caller
        /// must pass points with different X, which fanwei ensures by skipping vertical edges.
        /// </summary>
        private float PToP(Point pp1,Point pp2,float x)
        {
            //通过两个点的坐标求出直线方程
            float a = ((float)pp1.Y - (float)pp2.Y) / ((float)pp1.X - (float)pp2.X);
            float b = (float)pp1.Y - a * (float)pp1.X;
            // Keeps three decimals by scaling by 1000, adding 0.5 and truncating through a long
            // cast, e.g. a Y of 0.33333 gives 333.83 → 333 → 0.333; the rounding helps the two
            // edges that meet at one vertex give equal Ys for the == tests in IsInside.
            return (long)((a*x + b)*1000 + 0.5) / 1000f;
        }
        /// <summary>
        /// Returns 1 when the point is inside or on the boundary (all Y tests are inclusive) and 0
        /// otherwise, including when no edge spans the point's X.
        /// </summary>
        public int IsInside(Point p)
        {
            //以数学算法求解点是否在六边形内
            bool flag = false;

            Point[] pts;

            if ((pts = fanwei(p.X)) != null)
            {
                //如果阔长X在两个点之间，则做以下处理
                int num = pts.Length;

                float[] yy = new float[num / 2];
                // Count the vertices strictly left and right of the point; a vertex with the same
                // X adds to neither.
                int too_l = 0;
                int too_r = 0;
                //判断点在左右的情况
                if (p.X > p111.X)
                    too_r++;
                else if (p.X < p111.X)
                    too_l++;
                if (p.X > p222.X)
                    too_r++;
                else if (p.X < p222.X)
                    too_l++;
                if (p.X > p333.X)
                    too_r++;
                else if (p.X < p333.X)
                    too_l++;
                if (p.X > p444.X)
                    too_r++;
                else if (p.X < p444.X)
                    too_l++;
                if (p.X > p555.X)
                    too_r++;
                else if (p.X < p555.X)
                    too_l++;
                if (p.X > p666.X)
                    too_r++;
                else if (p.X < p666.X)
                    too_l++;
                //将两个点的坐标通过直线方程换算成一个坐标轴上的点
                for (int i = 1; i <= num / 2; i++)
                {
                    // Edge i uses entries 2(i-1) and 2(i-1)+1, since fanwei returns each edge as a
                    // pair of endpoints.
                    float yyy = PToP(pts[(i - 1) * 2], pts[(i - 1) * 2 + 1], p.X);
                    yy[i - 1] = yyy;
                }
                //让这些点在一个坐标轴上按一定规则排序（从小到大）
                for (int i = yy.Length - 1; i > 0; i--)
                {
                    // Bubble sort, ascending, so the crossings run bottom to top along the line.
                    for (int j = 0; j < i; j++)
                    {
                        float temp = 0;
                        if (yy[j] > yy[j + 1])
                        {
                            temp = yy[j];
                            yy[j] = yy[j + 1];
                            yy[j + 1] = temp;
                        }
                    }
                }

                // A line through a vertex counts both edges that meet there, giving a duplicate Y.
                // For vertices (0,2),(4,0),(8,2),(8,6),(4,8),(0,6) and point (4,3), the Ys are
                // [0,0,8,8], with two vertices left and two right, so the span is [0,8] and 3 is
                // inside; pairing them as (0,0),(8,8) would miss it.
                if (yy.Length % 2 == 0)
                {
                    //求解的点的个数为偶数
                    if (yy.Length == 4)
                    {
                        //为四个点时
                        if (yy[0] == yy[1] && yy[2] == yy[3] && too_l != 0 && too_r != 0)
                        {
                            //判断点的纵坐标是否在这两个点之间
                            if (p.Y >= yy[0] && p.Y <= yy[2])
                                flag = true;
                        }
                        else
                        {
                            // Without that pattern, four Ys form two separate spans, (0,1) and
                            // (2,3).
                            for (int i = 1; i <= yy.Length; i += 2)
                            {
                                if (p.Y >= yy[i - 1] && p.Y <= yy[i])
                                {
                                    flag = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Two Ys give one span; six give three spans taken in pairs.
                        for (int i = 1; i <= yy.Length; i += 2)
                        {
                            if (p.Y >= yy[i - 1] && p.Y <= yy[i])
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                    
                }
                else
                {
                    // Three Ys mean one duplicate vertex Y; the span runs from the lowest to the
                    // highest distinct value and skips the duplicate.
                    if (yy.Length == 3)
                    {
                        if (yy[0] == yy[1])
                        {
                            if (p.Y >= yy[0] && p.Y <= yy[2])
                                flag = true;
                        }
                        else if (yy[1] == yy[2])
                        {
                            if (p.Y >= yy[0] && p.Y <= yy[1])
                                flag = true;
                        }
                        else
                        {
                            if (p.Y >= yy[0] && p.Y <= yy[2])
                                flag = true;
                        }
                    }
                    else if (yy.Length == 5)
                    {
                        // Five Ys hold one duplicate; its position picks which two spans are
                        // inside. If no equality matches, flag stays false.
                        if (yy[0] == yy[1])
                        {
                            if ((p.Y >= yy[0] && p.Y <= yy[2]) || (p.Y >= yy[3] && p.Y <= yy[4]))
                                flag = true;
                        }
                        else if (yy[1] == yy[2] || yy[2] == yy[3])
                        {
                            if ((p.Y >= yy[0] && p.Y <= yy[1]) || (p.Y >= yy[3] && p.Y <= yy[4]))
                                flag = true;
                        }
                        else if (yy[3] == yy[4])
                        {
                            if ((p.Y >= yy[0] && p.Y <= yy[1]) || (p.Y >= yy[2] && p.Y <= yy[4]))
                                flag = true;
                        }
                    }
                    else
                    {
                        // Any other odd count uses the same two-span layout as the five case,
                        // keyed only on whether the first two Ys are equal.
                        if (yy[0] == yy[1])
                        {
                            if ((p.Y >= yy[0] && p.Y <= yy[2]) || (p.Y >= yy[3] && p.Y <= yy[4]))
                                flag = true;
                        }
                        else
                        {
                            if ((p.Y >= yy[0] && p.Y <= yy[1]) || (p.Y >= yy[2] && p.Y <= yy[4]))
                                flag = true;
                        }
                    }
                }
            }

            if (flag)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// 判断此点的横坐标在六个点形成内部的几条边之间
        /// </summary>
        /// <param name="x">点的横坐标</param>
        /// <returns>返回此点在哪几条边之间的点集合</returns>
        private Point[] fanwei(float x)
        {
            // pp has room for all six edges as endpoint pairs (12 slots); num is the next free
            // slot and stays even.
            int num = 0;
            Point[] pp = new Point[12];
            //判断横坐标是否处于第1条边的两个点中间
            if (p111.X < p222.X)
            {
                // The inclusive range means an X on a vertex picks up both edges meeting there;
                // the X inequality drops vertical edges, which also keeps PToP's divisor nonzero.
                if (x >= p111.X && x <= p222.X && p111.X != p222.X)
                {
                    pp[num] = p111;
                    pp[num + 1] = p222;
                    num += 2;
                }
            }
            else if (x <= p111.X && x >= p222.X && p111.X != p222.X)
            {
                pp[num] = p111;
                pp[num + 1] = p222;
                num += 2;
            }
            if (p222.X < p333.X)
            {
                if (x >= p222.X && x <= p333.X && p222.X != p333.X)
                {
                    pp[num] = p222;
                    pp[num + 1] = p333;
                    num += 2;
                }
            }
            else if (x <= p222.X && x >= p333.X && p222.X != p333.X)
            {
                pp[num] = p222;
                pp[num + 1] = p333;
                num += 2;
            }
            if (p333.X < p444.X)
            {
                if (x >= p333.X && x <= p444.X && p333.X != p444.X)
                {
                    pp[num] = p333;
                    pp[num + 1] = p444;
                    num += 2;
                }
            }
            else if (x <= p333.X && x >= p444.X && p333.X != p444.X)
            {
                pp[num] = p333;
                pp[num + 1] = p444;
                num += 2;
            }
            if (p444.X < p555.X)
            {
                if (x >= p444.X && x <= p555.X && p444.X != p555.X)
                {
                    pp[num] = p444;
                    pp[num + 1] = p555;
                    num += 2;
                }
            }
            else if (x <= p444.X && x >= p555.X && p444.X != p555.X)
            {
                pp[num] = p444;
                pp[num + 1] = p555;
                num += 2;
            }
            if (p555.X < p666.X)
            {
                if (x >= p555.X && x <= p666.X && p555.X != p666.X)
                {
                    pp[num] = p555;
                    pp[num + 1] = p666;
                    num += 2;
                }
            }
            else if (x <= p555.X && x >= p666.X && p555.X != p666.X)
            {
                pp[num] = p555;
                pp[num + 1] = p666;
                num += 2;
            }
            // Closing edge from vertex 6 back to vertex 1.
            if (p666.X < p111.X)
            {
                if (x >= p666.X && x <= p111.X && p666.X != p111.X)
                {
                    pp[num] = p666;
                    pp[num + 1] = p111;
                    num += 2;
                }
            }
            else if (x <= p666.X && x >= p111.X && p666.X != p111.X)
            {
                pp[num] = p666;
                pp[num + 1] = p111;
                num += 2;
            }

            // Returns a copy trimmed to the pairs found; null means no edge spans x, which
            // IsInside treats as outside.
            if(num != 0)
            {
                Point[] p = new Point[num];
                for (int i = 0; i < num; i++)
                    p[i] = pp[i];
                return p;
            }
            else
                return null;
        }
    }
}
