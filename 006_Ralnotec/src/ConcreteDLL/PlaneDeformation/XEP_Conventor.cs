/*
 * Maps the inner lever arm enums between this library's wrappers and the toolbox: calculation type
 * and mode go to the toolbox, and the calculation result comes back. Each known member is matched
 * by name; anything else falls back to a fixed member instead of throwing.
 */
using Ralnotec.ConcreteDLL.General;
using System;
using TDims = Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    static class XEP_Conventor
    {
        internal static TDims.eEP_InnerLeverArmCalcType Convert(this XEP_innerLeverArmCalcType_IDLWrapper data)
        {
            switch (data)
            {
                case XEP_innerLeverArmCalcType_IDLWrapper.eEP_InnerLeverArmCalcType_InnerLeverArm: return TDims.eEP_InnerLeverArmCalcType.eEP_InnerLeverArmCalcType_InnerLeverArm;
                case XEP_innerLeverArmCalcType_IDLWrapper.eEP_InnerLeverArmCalcType_AboveCenter: return TDims.eEP_InnerLeverArmCalcType.eEP_InnerLeverArmCalcType_AboveCenter;
                case XEP_innerLeverArmCalcType_IDLWrapper.eEP_InnerLeverArmCalcType_UnderCenter: return TDims.eEP_InnerLeverArmCalcType.eEP_InnerLeverArmCalcType_UnderCenter;
                // An unlisted calculation type is sent as the plain inner lever arm type.
                default: return TDims.eEP_InnerLeverArmCalcType.eEP_InnerLeverArmCalcType_InnerLeverArm;
            }
        }

        internal static TDims.eEP_InnerLeverMode Convert(this XEP_innerLeverMode_IDLWrapper data)
        {
            switch (data)
            {
                case XEP_innerLeverMode_IDLWrapper.eEP_ComForcesConcreteAndTensileForcesReinf: return TDims.eEP_InnerLeverMode.eEP_ComForcesConcreteAndTensileForcesReinf;
                case XEP_innerLeverMode_IDLWrapper.eEP_ComForcesAllAndTensileForcesAll: return TDims.eEP_InnerLeverMode.eEP_ComForcesAllAndTensileForcesAll;
                // An unlisted mode becomes ComForcesConcreteAndTensileForcesReinf, which differs
                // from the ComForcesAllAndTensileForcesAll default that XEP_InnerLeverArmInWrapper
                // starts with.
                default: return TDims.eEP_InnerLeverMode.eEP_ComForcesConcreteAndTensileForcesReinf;
            }
        }

        internal static XEP_innerLeverArmCalcResult_IDLWrapper Convert(this TDims.eEP_InnerLeverArmCalcResult data)
        {
            switch (data)
            {
                case TDims.eEP_InnerLeverArmCalcResult.eEP_InnerLeverArmCalcResult_NotDone: return XEP_innerLeverArmCalcResult_IDLWrapper.eEP_InnerLeverArmCalcResult_NotDone;
                case TDims.eEP_InnerLeverArmCalcResult.eEP_InnerLeverArmCalcResult_NotOK: return XEP_innerLeverArmCalcResult_IDLWrapper.eEP_InnerLeverArmCalcResult_NotOK;
                case TDims.eEP_InnerLeverArmCalcResult.eEP_InnerLeverArmCalcResult_OK: return XEP_innerLeverArmCalcResult_IDLWrapper.eEP_InnerLeverArmCalcResult_OK;
                // The toolbox's NotOK_NotEquilibriumFound keeps its own wrapper member rather than
                // collapsing into NotOK.
                case TDims.eEP_InnerLeverArmCalcResult.eEP_InnerLeverArmCalcResult_NotOK_NotEquilibriumFound: return XEP_innerLeverArmCalcResult_IDLWrapper.eEP_InnerLeverArmCalcResult_NotOK_NotEquilibriumFound;
                // Unknown results map to NotDone, the same fallback Conventor uses for POD
                // results.
                default: return XEP_innerLeverArmCalcResult_IDLWrapper.eEP_InnerLeverArmCalcResult_NotDone;
            }
        }
    }
}
