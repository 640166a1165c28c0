/*
 * Adds a projection angle to the lever arm input and overrides IsProjection to return true and
 * GetProjection to return that angle, so code holding the base type can tell the two apart.
 * TFactory stores the angle only after passing it through CHelpUtils.ToRad.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    /// <summary>
    /// Innere Hebelarmberechnung mit Projektion mit variabler Hoehe. Import fuer die Funktion
    /// </summary>
    [IsConst]
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class XEP_InnerLeverArmGeneralInProjection : XEP_InnerLeverArmGeneralIn
    {
        public XEP_InnerLeverArmGeneralInProjection()
            : base()
        {
            ProjectionAngle = 0;
        }

        public double ProjectionAngle
        {
            set;
            get;
        }

        internal override bool IsProjection()
        {
            return true;
        }
        
        internal override double GetProjection()
        {
            return ProjectionAngle;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
