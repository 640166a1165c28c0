/*
 * Holds the result of an inner lever arm calculation: a status from the interop enum, a flag for
 * whether the value came from a formula, and the lever arm itself.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    /// <summary>
    /// Innere Hebelarmberechnung mit variabler Hoehe. Export der Funktion
    /// </summary>
    [IsConst]
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class XEP_InnerLeverArmGeneralOut
    {
        public XEP_InnerLeverArmGeneralOut()
        {
            // Until a caller fills it in, the object reports NotDone with a zero lever arm and the
            // formula flag false.
            Result = XEP_innerLeverArmCalcResult_IDLWrapper.eEP_InnerLeverArmCalcResult_NotDone;
            CalculatedFromFormula = false;
            InnerLeverArm = 0;
        }

        public XEP_innerLeverArmCalcResult_IDLWrapper Result
        {
            set;
            get;
        }

        public bool CalculatedFromFormula
        {
            set;
            get;
        }

        public double InnerLeverArm
        {
            set;
            get;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
