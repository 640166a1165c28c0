/*
 * Maps enumeration values between the wrapper types and the toolbox interop types for the
 * additional cross-section engine data. Two overloads convert inbound wrapper values into interop
 * values. One extension method converts an interop result code back into its wrapper counterpart.
 * Each is a plain switch with no shared state.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine
{
    static class Convertor
    {
        /// <summary>
        /// Only two wrapper values are listed. Any other value falls back to
        /// eEP_MaximalCompressedPortion, so an unrecognised input is treated as the maximal
        /// compressed portion without an error.
        /// </summary>
        static internal eEP_AddData4CrossSectionEngineType Convert(eXEP_AddData4CrossSectionEngineType_IDLWrapper data)
        {
            switch (data)
            {
                case eXEP_AddData4CrossSectionEngineType_IDLWrapper.eMaximalCompressedPortion:
                    return eEP_AddData4CrossSectionEngineType.eEP_MaximalCompressedPortion;
                case eXEP_AddData4CrossSectionEngineType_IDLWrapper.eExtraRotationPoint:
                    return eEP_AddData4CrossSectionEngineType.eEP_ExtraRotationPoint;
                default:
                    return eEP_AddData4CrossSectionEngineType.eEP_MaximalCompressedPortion;
            }
        }

        /// <summary>
        /// Four wrapper values map one to one by name. Anything else falls back to
        /// eCssType_ResultantForceWDuser.
        /// </summary>
        static internal eEP_CssType_IDL Convert(eXEP_CssType_IDLWrapper data)
        {
            switch (data)
            {
                case eXEP_CssType_IDLWrapper.eCssType_ResultantForceWDuser:
                    return eEP_CssType_IDL.eCssType_ResultantForceWDuser;
                case eXEP_CssType_IDLWrapper.eCssType_NoForceWDuser:
                    return eEP_CssType_IDL.eCssType_NoForceWDuser;
                case eXEP_CssType_IDLWrapper.eCssType_InitialForceWDlinearSLS:
                    return eEP_CssType_IDL.eCssType_InitialForceWDlinearSLS;
                case eXEP_CssType_IDLWrapper.eCssType_NoForceWDlinearSLS:
                    return eEP_CssType_IDL.eCssType_NoForceWDlinearSLS;                    
                default:
                    return eEP_CssType_IDL.eCssType_ResultantForceWDuser;
            }
        }

        /// <summary>
        /// Declared with this, so it can be called as result.Convert(). eEP_NotImplemented shares
        /// the default branch, so it and every unlisted code both become eNotImplemented.
        /// </summary>
        static internal eXEP_AddData4CrossSectionEngineResult_IDLWrapper Convert(this eEP_AddData4CrossSectionEngineResult data)
        {
            switch (data)
            {
                case eEP_AddData4CrossSectionEngineResult.eEP_NotDone:
                    return eXEP_AddData4CrossSectionEngineResult_IDLWrapper.eNotDone;
                case eEP_AddData4CrossSectionEngineResult.eEP_OK:
                    return eXEP_AddData4CrossSectionEngineResult_IDLWrapper.eOK;
                case eEP_AddData4CrossSectionEngineResult.eEP_NoCssUnderID:
                    return eXEP_AddData4CrossSectionEngineResult_IDLWrapper.eNoCssUnderID;
                case eEP_AddData4CrossSectionEngineResult.eEP_NotImplemented:                    
                default:
                    return eXEP_AddData4CrossSectionEngineResult_IDLWrapper.eNotImplemented;
            }
        }
    }
}
