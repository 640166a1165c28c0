/*
 * Describes stirrups placed in a zone and converts them into the toolbox struct. The angle stays
 * in degrees on this side and is turned into radians only inside Convert.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Stirrups placed in a zone from XPosFromZoneBeg on; the angle is in degrees and goes to the
    /// toolbox in radians.
    /// </summary>
    public class TPositionOfStirrupItem
    {
        /// <summary>
        /// The angle is in degrees, so a value already given in radians would be converted a second
        /// time.
        /// </summary>
        public double AngleOfStirrupFromAxisX;
        public int NumberOfStirrupInDefinedSection;
        public double StirrupDiam;
        public double XPosFromZoneBeg;

        public TPositionOfStirrupItem(double angleOfStirrupFromAxisX, int numberOfStirrupInDefinedSection, double stirrupDiam, double xPosFromZoneBeg)
        {
            AngleOfStirrupFromAxisX = angleOfStirrupFromAxisX;
            NumberOfStirrupInDefinedSection = numberOfStirrupInDefinedSection;
            StirrupDiam = stirrupDiam;
            XPosFromZoneBeg = xPosFromZoneBeg;
        }

        public SEP_PositionOfStirrupItem Convert()
        {
            // The angle goes through ToRad, so 90 becomes about 1.5708. The count, diameter and
            // position pass through unchanged.
            return new SEP_PositionOfStirrupItem()
            {
                m_angleOfStirrupFromAxisX = CHelpUtils.ToRad(AngleOfStirrupFromAxisX),
                m_numberOfStirrupInDefinedSection = NumberOfStirrupInDefinedSection,
                m_stirrupDiam = StirrupDiam,
                m_xPosFromZoneBeg = XPosFromZoneBeg,
            };
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
