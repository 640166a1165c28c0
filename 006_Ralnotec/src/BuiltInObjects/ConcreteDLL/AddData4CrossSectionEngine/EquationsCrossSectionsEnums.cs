/*
 * Result codes, kinds of added data and cross-section types for the cross-section engine's added
 * data. The result enum uses -1 for not done and 0 for OK, and numbers its failure reasons from 1.
 */
namespace Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine
{
    public enum eXEP_AddData4CrossSectionEngineResult_IDLWrapper
    {
        eNotDone = -1,
        eOK = 0,
        eNoCssUnderID,
        eNotImplemented,
    }

    public enum eXEP_AddData4CrossSectionEngineType_IDLWrapper
    {
        eMaximalCompressedPortion = 0,
        eExtraRotationPoint,
    }

    public enum eXEP_CssType_IDLWrapper
    {
        eCssType_ResultantForceWDuser = 0,
        eCssType_NoForceWDuser,
        eCssType_InitialForceWDlinearSLS,
        eCssType_NoForceWDlinearSLS
    }
} // namespace End
