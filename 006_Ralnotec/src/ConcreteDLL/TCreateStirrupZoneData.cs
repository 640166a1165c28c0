/*
 * Holds the input for one stirrup zone as plain fields and turns it into the toolbox's
 * SEP_CreateStirrupZoneData through Convert. The constructor copies its arguments field for field,
 * so callers can still change any field before calling Convert.
 */
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// One stirrup zone from Xbeg to Xend; the angle of the automatic stirrup links is in degrees
    /// and goes to the toolbox in radians.
    /// </summary>
    public class TCreateStirrupZoneData
    {
        public double Fywk;
        public int NumberOfStirrupLinks;
        public double Xbeg;
        public double Xend;
        public int ZoneID;
        /// <summary>
        /// Kept in degrees and converted only by Convert; for example, 90 becomes π/2 ≈ 1.5708
        /// radians.
        /// </summary>
        public double Angle4AutoStirrupLinks;
        public double PointX4AutoStirrupLinks;
        public double PointY4AutoStirrupLinks;

        public TCreateStirrupZoneData(double fywk, int numberOfStirrupLinks, double xBeg, double xEnd, int zoneID,
            double angle4AutoStirrupLinks, double pointX4AutoStirrupLinks, double pointY4AutoStirrupLinks)
        {
            Fywk = fywk;
            NumberOfStirrupLinks = numberOfStirrupLinks;
            Xbeg = xBeg;
            Xend = xEnd;
            ZoneID = zoneID;
            Angle4AutoStirrupLinks = angle4AutoStirrupLinks;
            PointX4AutoStirrupLinks = pointX4AutoStirrupLinks;
            PointY4AutoStirrupLinks = pointY4AutoStirrupLinks;
        }

        /// <summary>
        /// Builds a new toolbox struct from the current field values on each call. Every field
        /// passes through unchanged except the angle, which goes through CHelpUtils.ToRad.
        /// </summary>
        public SEP_CreateStirrupZoneData Convert()
        {
            return new SEP_CreateStirrupZoneData()
            {
                m_fywk = Fywk,
                m_numberOfStirrupLinks = NumberOfStirrupLinks,
                m_xBeg = Xbeg,
                m_xEnd = Xend,
                m_zoneID = ZoneID,
                m_angle4AutoStirrupLinks = CHelpUtils.ToRad(Angle4AutoStirrupLinks),
                m_pointX4AutoStirrupLinks = PointX4AutoStirrupLinks,
                m_pointY4AutoStirrupLinks = PointY4AutoStirrupLinks,
            };
        }
    }
}
