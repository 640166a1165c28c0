/*
 * Input and output holders for projecting a single point. The input carries two coordinate pairs
 * and an angle, all starting at 0.0. The output starts with a new PointD in PointProjection.
 */
namespace Ralnotec.ConcreteDLL
{
    public class XEP_ProjectionPointInput
    {
        public XEP_ProjectionPointInput()
        {
            Point4ProjectionPosX = 0.0;
            Point4ProjectionPosY = 0.0;
            PointOnProjectionPosX = 0.0;
            PointOnProjectionPosY = 0.0; 
            Angle = 0.0;
        }

        public double Point4ProjectionPosX { get; set; }

        public double Point4ProjectionPosY { get; set; }

        public double Angle { get; set; }

        public double PointOnProjectionPosX { get; set; }

        public double PointOnProjectionPosY { get; set; }
    }

    public class XEP_ProjectionPointOutput
    {
        public XEP_ProjectionPointOutput()
        {
            PointProjection = new PointD();
        }

        public PointD PointProjection { get; set; }
    }
}
