/*
 * Receives the toolbox's inner lever arm output and turns it into the public
 * XEP_InnerLeverArmGeneralOut. Convert maps the enums and Create then builds the result, so
 * calling Create before Convert returns NotDone, false and 0.0.
 */
using Ralnotec.ConcreteDLL.General;
using System;
using System.Text;

namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    class XEP_InnerLeverArmOutWrapper
    {
        internal XEP_InnerLeverArmOutWrapper()
        {
            Result = XEP_innerLeverArmCalcResult_IDLWrapper.eEP_InnerLeverArmCalcResult_NotDone;
            CalculatedFromFormula = XEP_BoolWrapper.eEP_False;
            InnerLeverArm = 0.0;
        }

        internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_InnerLeverArmOut data)
        {
            Result = XEP_Conventor.Convert(data.result);
            CalculatedFromFormula = data.calculatedFromFormula.Convert();
            InnerLeverArm = data.innerLeverArm;
        }

        internal XEP_InnerLeverArmGeneralOut Create()
        {
            // Only eEP_True becomes true and any other wrapper value gives false, although
            // Conventor already maps unknown toolbox booleans to eEP_True.
            return new XEP_InnerLeverArmGeneralOut
            {
                Result = Result,
                CalculatedFromFormula = CalculatedFromFormula == XEP_BoolWrapper.eEP_True ? true : false,
                InnerLeverArm = InnerLeverArm
            };
        }

        internal XEP_innerLeverArmCalcResult_IDLWrapper Result { get; private set; }
        internal XEP_BoolWrapper CalculatedFromFormula { get; private set; }
        internal double InnerLeverArm { get; private set; }
    }
}
