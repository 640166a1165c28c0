/*
 * Plain input and output holders for a cross-section cut. Position and angle default to 0.0 and
 * CsIndex to -1.0. The output point list starts empty and can be filled but not replaced.
 */
using System.Collections.Generic;

namespace Ralnotec.ConcreteDLL
{
    public class XEP_CutCseInput
    {
        public XEP_CutCseInput()
        {
            PosY = 0.0;
            PosZ = 0.0;
            Angle = 0.0;
            CsIndex = -1.0;
        }

        public double CsIndex { get; set; }

        public double PosY { get; set; }

        public double PosZ { get; set; }

        public double Angle { get; set; }
    }

    public class XEP_CutCseOutput
    {
        public XEP_CutCseOutput()
        {
            CusPoints = new List<PointD>();
        }

        public IList<PointD> CusPoints { get; private set; }
    }
}
