/*
 * Enums for creating and moving cross-sections and building their work diagrams, plus a general
 * boolean and a pass/fail result in a second namespace. The move and POD results use -1 for not
 * done and 0 for OK. XEP_CssCreationResultWrapper differs: there 0 means failure and 1 success.
 */
namespace Ralnotec.ConcreteDLL.CsCreator
{
    public enum XEP_CssCreationResultWrapper
    {
        eEP_CssCreationFailed = 0,
        eEP_CssCreationSuccess,
        eEP_CssCreationTorsion_CssGenIsOutsideCss
    }

    public enum XEP_WDdiagramInputTypeWrapper
    {
        eEP_WDdiagramInputType_InOneComponentTypeAreDifferentMaterials = 0,
        eEP_WDdiagramInputType_InOneComponentTypeAreSameMaterials
    }

    public enum XEP_cssMoveType_IDLWrapper
    {
        eEP_CssMoveType_NoMove = 0,
        eEP_CssMoveType_Move2GeometricCenter,
        eEP_CssMoveType_Move2IdealCenter
    } // ***** End 


    public enum XEP_cssMoveResult_IDLWrapper
    {
        eEP_MoveCseResult_NotDone = -1,
        /// <summary>
        /// Takes 0 implicitly, because it follows -1.
        /// </summary>
        eEP_MoveCseResult_OK,
        eEP_MoveCseResult_NoCse4Move
    }

    public enum XEP_compType_IDLWrapper
    {
        eEP_compType_Concrete = 0,
        eEP_compType_Reinforcement
    }

    public enum XEP_itemType_IDLWrapper
    {
        /// <summary>
        /// WD itemType can use function CreateDiagramsOfTwoCrossSectionItems
        /// </summary>
        eEP_itemType_WorkDiagram = 0,
        /// <summary>
        /// item type of concrete
        /// </summary>
        eEP_itemType_concrete,
        /// <summary>
        /// item type of reinforcement
        /// </summary>
        eEP_itemType_reinforcement
    }
}

namespace Ralnotec.ConcreteDLL.General
{
    /// <summary>
    /// 0 maps to false and 1 to true, so a default value reads as false.
    /// </summary>
    public enum XEP_BoolWrapper
    {
        eEP_False= 0,
        eEP_True
    }

    public enum XEP_PODresult_IDLWrapper
    {
        eEP_PODresult_NotDone = -1,
        eEP_PODresult_OK = 0,
        eEP_PODresult_NotOK = 1   
    }
}
