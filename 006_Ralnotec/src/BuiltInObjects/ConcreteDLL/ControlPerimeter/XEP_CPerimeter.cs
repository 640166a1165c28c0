/*
 * Holds the result for a single control perimeter: type, length, area, centroid and the curves as
 * lists of points. Type, length, curves, area and centroid are fixed at construction. Wx, Wy, Ex
 * and Ey stay publicly settable, and XEP_CPCalculator fills them with an object initializer.
 */
using Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter.Abstract;
using System.Collections.Generic;

namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter
{
    public class XEP_CPerimeter : IXEP_CPerimeter
    {
        public XEP_CPerimeter(ePerimeterType type, double length, IList<IList<PointD>> curves, double area, PointD curveCentroid)
        {
            this.Type = type;
            this.Length = length;
            this.Curves = curves;
            this.Area = area;
            this.CurveCentroid = curveCentroid;
        }

        #region interface properties

        public ePerimeterType Type { get; private set; }

        public double Length { get; private set; }

        public IList<IList<PointD>> Curves { get; private set; }

        public double Area { get; private set; }

        public double Wx { get; set; }

        public double Wy { get; set; }

        public double Ex { get; set; }

        public double Ey { get; set; }

        public PointD CurveCentroid { get; private set; }

        #endregion
    }
}
