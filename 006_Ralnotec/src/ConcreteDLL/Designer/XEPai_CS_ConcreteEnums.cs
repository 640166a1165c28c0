/*
 * Result codes for each design step and for adding cross-sections, the status of a create call,
 * and a single-member move type. Every result enum here uses -1 for not done and 0 for OK, and
 * numbers its failure reasons upward from 1.
 */
namespace Ralnotec.ConcreteDLL.Designer
{
    public enum XEP_EveryDesignStepCalculationResult_IDLWrapper
    {
        eEP_EveryDesignStepCalculation_NotDone = -1,
        eEP_EveryDesignStepCalculation_OK = 0,
        eEP_EveryDesignStepCalculation_NotOK,
        eEP_EveryDesignStepCalculation_NoData
    }
} // Namespace Ralnotec.ConcreteDLL.Designer

namespace Ralnotec.ConcreteDLL.CsCreator
{
    public enum XEP_CssAddingResultWrapper
    {
        eEP_CssAddingResult_NotDone = -1,
        eEP_CssAddingResult_OK = 0,
        eEP_CssAddingResult_NotOK,
        eEP_CssAddingResult_NoData4Add,
        eEP_CssAddingResult_NoCse4Add,
        eEP_CssAddingResult_InvalidCreatedCse,
    }

    public enum XEP_eCreateResult
    {
        eCreateResult_NotDone = -1,
        eCreateResult_OK = 0,
        eCreateResult_NotOK,
        eCreateResult_IncorrectInput,
        eCreateResult_ToolBoxNotAvailable
    }

    /// <summary>
    /// Its only member, NoMove = 0, is also the default value of the type.
    /// </summary>
    public enum XEP_CssCompAddCreateMoveTypeWrapper
    {
        eEP_CssCompAddCreateMoveType_NoMove = 0,
    }  
} // Namespace Ralnotec.ConcreteDLL.CsCreator
