using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec
{
    /// <summary>
    /// A reinforcement bar: position X, Y, diameter D and area.
    /// </summary>
    public class TReinfBar
    {
        public double X;
        public double Y;
        public double D;
        public double Area;

        /// <summary>
        /// The area is that of a round bar of diameter d.
        /// </summary>
        public TReinfBar(double x, double y, double d)
        {
            X = x;
            Y = y;
            D = d;
            Area = CHelpUtils.BarArea(d);
        }
    }
}
