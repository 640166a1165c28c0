/*
 * Input and output holders for a projection of a cross-section's points. The input defaults to an
 * angle of 0.0 and a CsIndex of -1.0. The output starts with new Minimal and Maximal points.
 */
namespace Ralnotec.ConcreteDLL
{
    public class XEP_ProjectionPointsInput
    {
        public XEP_ProjectionPointsInput()
        {
            Angle = 0.0;
            CsIndex = -1.0;
        }

        public double CsIndex { get; set; }

        public double Angle { get; set; }
    }

    public class XEP_ProjectionPointsOutput
    {
        public XEP_ProjectionPointsOutput()
        {
            Minimal = new PointD();
            Maximal = new PointD();
        }

        public PointD Minimal { get; set; }

        public PointD Maximal { get; set; }
    }
}
