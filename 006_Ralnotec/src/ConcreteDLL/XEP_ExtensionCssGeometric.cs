/*
 * Extension methods that copy X and Y between the program's PointD and the toolbox struct
 * SEP_Point2D, in both directions, so either type can be written as point.Convert().
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
    public static class XEP_ExtensionCssGeometric
    {
        public static SEP_Point2D Convert(this PointD myPoint)
        {
            SEP_Point2D P2D = new SEP_Point2D() { dX = myPoint.X, dY = myPoint.Y };
            return P2D;
        }

        public static PointD Convert(this SEP_Point2D myPoint)
        {
            PointD PD = new PointD(myPoint.dX, myPoint.dY);
            return PD;
        }
    }
}
