/*
 * Carries the input for an inner lever arm calculation: cross-section and force IDs, the
 * calculation type, two factors and the force mode. The constructor sets defaults, and callers
 * such as TFactory overwrite them. Internal code asks IsProjection and GetProjection whether a
 * projection angle applies; here the answers are false and 0, and
 * XEP_InnerLeverArmGeneralInProjection overrides both.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    /// <summary>
    /// Innere Hebelarmberechnung mit variabler Hoehe. Import fuer die Funktion
    /// </summary>
    [IsConst]
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class XEP_InnerLeverArmGeneralIn
    {
        public XEP_InnerLeverArmGeneralIn()
        {
            // Both IDs start at -1 until a caller sets them, as
            // TFactory.CreateInnerLeverArmGeneralIn does; the two factors start at 0.9.
            CsID = -1;
            ForceID = -1;
            InnnerLeverCalcType = XEP_innerLeverArmCalcType_IDLWrapper.eEP_InnerLeverArmCalcType_InnerLeverArm;
            InnerLeverArmParam = 0.9;
            EffectHeightParam = 0.9;
            Mode = XEP_innerLeverMode_IDLWrapper.eEP_ComForcesAllAndTensileForcesAll;
        }

        public double CsID
        {
            set;
            get;
        }
        
        public double ForceID
        {
            set;
            get;
        }
        
        public XEP_innerLeverArmCalcType_IDLWrapper InnnerLeverCalcType
        {
            set;
            get;
        }

        public double InnerLeverArmParam
        {
            set;
            get;
        }

        public double EffectHeightParam
        {
            set;
            get;
        }

        public XEP_innerLeverMode_IDLWrapper Mode
        {
            set;
            get;
        }

        internal virtual bool IsProjection()
        {
            return false;
        }

        internal virtual double GetProjection()
        {
            return 0;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
