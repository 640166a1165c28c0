/*
 * Converts the toolbox library's design-step result enumeration into the wrapper enumeration. The
 * four known states map one to one onto members with the same names.
 */
using System;
using Interop.EP_ConcreteToolboxLib;



namespace Ralnotec.ConcreteDLL.Designer
{
    static class Conventor
    {
        internal static XEP_EveryDesignStepCalculationResult_IDLWrapper Convert(eEP_EveryDesignStepCalculationResult data)
        {
            switch (data)
            {
                case eEP_EveryDesignStepCalculationResult.eEP_EveryDesignStepCalculation_NotDone:
                    return XEP_EveryDesignStepCalculationResult_IDLWrapper.eEP_EveryDesignStepCalculation_NotDone;
                case eEP_EveryDesignStepCalculationResult.eEP_EveryDesignStepCalculation_OK:
                    return XEP_EveryDesignStepCalculationResult_IDLWrapper.eEP_EveryDesignStepCalculation_OK;
                case eEP_EveryDesignStepCalculationResult.eEP_EveryDesignStepCalculation_NotOK:
                    return XEP_EveryDesignStepCalculationResult_IDLWrapper.eEP_EveryDesignStepCalculation_NotOK;
                case eEP_EveryDesignStepCalculationResult.eEP_EveryDesignStepCalculation_NoData:
                    return XEP_EveryDesignStepCalculationResult_IDLWrapper.eEP_EveryDesignStepCalculation_NoData;
                // A value outside the four handled members is reported as not done, so the wrapper
                // never receives an unmapped value.
                default:
                    return XEP_EveryDesignStepCalculationResult_IDLWrapper.eEP_EveryDesignStepCalculation_NotDone;
            }
        }
    }
}
