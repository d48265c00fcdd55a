/*
 * A mutable point with double X and Y, both 0 after the parameterless constructor.
 */
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class Point : IPoint
    {
        public Point()
        { }

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
