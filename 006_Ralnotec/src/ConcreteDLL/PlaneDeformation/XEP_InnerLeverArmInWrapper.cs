/*
 * Builds the toolbox input struct for the general inner lever arm calculation from a public
 * XEP_InnerLeverArmGeneralIn. TPOD calls Prepare with the request and then Convert, which turns
 * each wrapper enum into its toolbox form.
 */
using System;
using System.Text;
using Ralnotec.ConcreteDLL.General;

namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    class XEP_InnerLeverArmInWrapper
    {
        internal XEP_InnerLeverArmInWrapper()
        {
            // The defaults are the plain inner lever arm type, no projection, angle 0.0, both
            // parameters 0.9 and the mode that counts all forces; Prepare replaces every one of
            // them.
            InnnerLeverCalcType = XEP_innerLeverArmCalcType_IDLWrapper.eEP_InnerLeverArmCalcType_InnerLeverArm;
            IsProjection = XEP_BoolWrapper.eEP_False;
            ProjectionAngle = 0.0;
            InnerLeverArmParam = 0.9;
            EffectHeightParam = 0.9;
            Mode = XEP_innerLeverMode_IDLWrapper.eEP_ComForcesAllAndTensileForcesAll;
        }

        internal Interop.EP_ConcreteToolboxLib.SEP_InnerLeverArmIn Convert()
        {
            // Declared without new, so every struct field must be assigned below before the return
            // will compile.
            Interop.EP_ConcreteToolboxLib.SEP_InnerLeverArmIn target;
            target.innnerLeverCalcType = XEP_Conventor.Convert(InnnerLeverCalcType);
            target.isProjection = IsProjection.Convert();
            target.projectionAngle = ProjectionAngle;
            target.innerLeverArmParam = InnerLeverArmParam;
            target.effectHeightParam = EffectHeightParam;
            target.mode = XEP_Conventor.Convert(Mode);
            return target;
        }

        internal void Prepare(XEP_InnerLeverArmGeneralIn input)
        {
            // Without a projection the angle is forced to 0.0, so an angle left from an earlier
            // Prepare on the same instance cannot reach the struct.
            if (input.IsProjection())
            {
                IsProjection = XEP_BoolWrapper.eEP_True;
                ProjectionAngle = input.GetProjection();
            }
            else
            {
                IsProjection = XEP_BoolWrapper.eEP_False;
                ProjectionAngle = 0.0;
            }

            InnnerLeverCalcType = input.InnnerLeverCalcType;
            InnerLeverArmParam = input.InnerLeverArmParam;
            EffectHeightParam = input.EffectHeightParam;
            Mode = input.Mode;
        }

        internal XEP_innerLeverArmCalcType_IDLWrapper InnnerLeverCalcType { get; private set; }
        internal XEP_BoolWrapper IsProjection { get; private set; }
        internal double ProjectionAngle { get; private set; }
        internal double InnerLeverArmParam { get; private set; }
        internal double EffectHeightParam { get; private set; }
        internal XEP_innerLeverMode_IDLWrapper Mode { get; private set; }
    }
}
