/*
 * Holds one edge of a cross-section, built from the toolbox's SEP_InfoAboutEdgeOfCrossSectionOut
 * result. The internal constructor starts it unfilled, and Convert then copies the start point,
 * end point, edge index and validity flag into it.
 */
using Ralnotec.ConcreteDLL.CsCreator;
using Ralnotec.ConcreteDLL.General;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Designer.Wrappers
{
    public class XEP_InfoAboutEdgeOfCrossSectionWrapper
    {
        internal XEP_InfoAboutEdgeOfCrossSectionWrapper()
        {
            StartPoint = new XEP_Point2DWrapper();
            EndPoint = new XEP_Point2DWrapper();
            // An index of -1 and a false flag mark an edge that Convert has not yet filled.
            EdgeIndex = -1;
            IsValid = XEP_BoolWrapper.eEP_False;
        }

        public XEP_Point2DWrapper StartPoint { get; private set; }
        public XEP_Point2DWrapper EndPoint { get; private set; }
	    public double EdgeIndex { get; private set; }
	    public XEP_BoolWrapper IsValid { get; private set; }

        internal void Convert(SEP_InfoAboutEdgeOfCrossSectionOut data)
        {
            // The point wrappers made in the constructor are reused here rather than replaced.
            StartPoint.Convert(data.startPoint);
	        EndPoint.Convert(data.endPoint);
	        EdgeIndex = data.edgeIndex;
	        IsValid  = General.Conventor.Convert(data.isValid);
        }
    }
}
