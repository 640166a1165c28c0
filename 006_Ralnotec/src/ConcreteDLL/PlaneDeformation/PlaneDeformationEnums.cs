/*
 * Status, measurement choice and force-grouping mode for the inner lever arm calculation. Here
 * NotOK is 0 and OK is 1, so a zero-initialised result reads as NotOK.
 */
namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    public enum XEP_innerLeverArmCalcResult_IDLWrapper
    {
        eEP_InnerLeverArmCalcResult_NotDone = -1,
        eEP_InnerLeverArmCalcResult_NotOK = 0,
        eEP_InnerLeverArmCalcResult_OK = 1,
        eEP_InnerLeverArmCalcResult_NotOK_NotEquilibriumFound = 2
    }

    public enum XEP_innerLeverArmCalcType_IDLWrapper
    {
        eEP_InnerLeverArmCalcType_InnerLeverArm = 0,
        eEP_InnerLeverArmCalcType_AboveCenter = 1,
        eEP_InnerLeverArmCalcType_UnderCenter = 2
    }

    public enum XEP_innerLeverMode_IDLWrapper
    {
        eEP_ComForcesConcreteAndTensileForcesReinf = 0,
        eEP_ComForcesAllAndTensileForcesAll = 1
    }
}
