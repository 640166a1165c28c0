/*
 * Holds one stirrup shape point (its Y and Z coordinates and the link ID it belongs to) and turns
 * it into the toolbox interop type SEP_ShapeOfStirrupItem through Convert.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// One point of a stirrup shape and the stirrup link it belongs to.
    /// </summary>
    public class TShapeOfStirrupItem
    {
        public double PointY;
        public double PointZ;
        public int StirrupLinkID;

        public TShapeOfStirrupItem(double pointY, double pointZ, int stirrupLinkID)
        {
            PointY = pointY;
            PointZ = pointZ;
            StirrupLinkID = stirrupLinkID;
        }

        /// <summary>
        /// Each call builds a new interop object from the current field values, so later changes on
        /// either side do not reach the other.
        /// </summary>
        public SEP_ShapeOfStirrupItem Convert()
        {
            return new SEP_ShapeOfStirrupItem()
            {
                m_pointY = PointY,
                m_pointZ = PointZ,
                m_stirrupLinkID = StirrupLinkID,
            };
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
