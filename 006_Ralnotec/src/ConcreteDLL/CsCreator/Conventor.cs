/*
 * Translates enum values between the concrete toolbox's COM interop enums and this library's
 * wrapper enums. There is one Convert overload per enum pair, and the compiler picks it from the
 * argument type. Result enums returned by interop calls are turned into wrappers, and setting
 * enums sent into calls are turned into interop values. Most overloads switch on the input and
 * return the member with the same name on the other side. Values that match no case fall to a
 * fixed default member instead of throwing. The class holds no state, so the overloads can be
 * called in any order and from any wrapper.
 */
using System;
using Ralnotec.ConcreteDLL.General.PODdata;
using Ralnotec.ConcreteDLL.General;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    /// <summary>
    /// Provides conversions between IDL enums and C# wrappers.
    /// </summary>
    internal static class Conventor
    {
        /// <summary>
        /// Conversion of IDL eEP_MoveCseResult to C# XEP_cssMoveResult_IDLWrapper.
        /// </summary>
        internal static XEP_cssMoveResult_IDLWrapper Convert(eEP_MoveCseResult data)
        {
            // A value outside the three named cases, such as an integer cast to the enum, is
            // reported as NoCse4Move rather than NotDone.
            switch (data)
            {
                case eEP_MoveCseResult.eEP_MoveCseResult_NotDone:
                    // Member names are identical on both sides, so each case pairs a member with
                    // its namesake.
                    return XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NotDone;

                case eEP_MoveCseResult.eEP_MoveCseResult_OK:
                    return XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_OK;

                case eEP_MoveCseResult.eEP_MoveCseResult_NoCse4Move:
                    return XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NoCse4Move;

                default:
                    return XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NoCse4Move;
            }
        }                                             // Convert()


        /// <summary>
        /// Conversion of XEP_cssMoveType_IDLWrapper to IDL eEP_CssMoveType.
        /// </summary>
        internal static eEP_CssMoveType Convert(XEP_cssMoveType_IDLWrapper data)
        {
            // An unknown wrapper value falls back to NoMove, so an out-of-range setting asks the
            // interop side for no movement at all.
            switch (data)
            {
                case XEP_cssMoveType_IDLWrapper.eEP_CssMoveType_NoMove:
                    return eEP_CssMoveType.eEP_CssMoveType_NoMove;

                case XEP_cssMoveType_IDLWrapper.eEP_CssMoveType_Move2GeometricCenter:
                    return eEP_CssMoveType.eEP_CssMoveType_Move2GeometricCenter;

                case XEP_cssMoveType_IDLWrapper.eEP_CssMoveType_Move2IdealCenter:
                    return eEP_CssMoveType.eEP_CssMoveType_Move2IdealCenter;

                default:
                    return eEP_CssMoveType.eEP_CssMoveType_NoMove;
            }
        }                                             // Convert()


        /// <summary>
        /// Conversion of IDL eEP_CssAddingResult to C# XEP_CssAddingResultWrapper.
        /// </summary>
        internal static XEP_CssAddingResultWrapper Convert(eEP_CssAddingResult data)
        {
            // Six named results map one to one. Anything else becomes NotDone, which is the same
            // value the output wrappers start with before conversion.
            switch (data)
            {
                case eEP_CssAddingResult.eEP_CssAddingResult_NotDone:
                    return XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotDone;
                case eEP_CssAddingResult.eEP_CssAddingResult_OK:
                    return XEP_CssAddingResultWrapper.eEP_CssAddingResult_OK;
                case eEP_CssAddingResult.eEP_CssAddingResult_NotOK:
                    return XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotOK;

                case eEP_CssAddingResult.eEP_CssAddingResult_NoData4Add:
                    return XEP_CssAddingResultWrapper.eEP_CssAddingResult_NoData4Add;

                case eEP_CssAddingResult.eEP_CssAddingResult_NoCse4Add:
                    return XEP_CssAddingResultWrapper.eEP_CssAddingResult_NoCse4Add;

                case eEP_CssAddingResult.eEP_CssAddingResult_InvalidCreatedCse:
                    return XEP_CssAddingResultWrapper.eEP_CssAddingResult_InvalidCreatedCse;

                // Because the fallback equals the constructor default of the output wrappers, an
                // unmapped result looks the same as a call that was never converted.
                default:
                    return XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotDone;
            }
        }                                             // Convert()

        /// <summary>
        /// Conversion of eEP_CssCreationResult to C# XEP_CssCreationResultWrapper.
        /// </summary>
        internal static XEP_CssCreationResultWrapper Convert(eEP_CssCreationResult data)
        {
            // An unrecognised creation result is treated as failure, so success is returned only
            // for eEP_CssCreationSuccess itself.
            switch (data)
            {
                // Failed is both an explicit case and the fallback, so a Failed wrapper may come
                // from the interop layer or from an unmapped value.
                case eEP_CssCreationResult.eEP_CssCreationFailed:
                    return XEP_CssCreationResultWrapper.eEP_CssCreationFailed;
                case eEP_CssCreationResult.eEP_CssCreationSuccess:
                    return XEP_CssCreationResultWrapper.eEP_CssCreationSuccess;
                // The torsion case keeps its own member, so callers can tell it apart from a plain
                // failure.
                case eEP_CssCreationResult.eEP_CssCreationTorsion_CssGenIsOutsideCss:
                    return XEP_CssCreationResultWrapper.eEP_CssCreationTorsion_CssGenIsOutsideCss;
                default:
                    return XEP_CssCreationResultWrapper.eEP_CssCreationFailed;
            }
        }                                             // Convert()

        /// <summary>
        /// Conversion of XEP_WDdiagramInputTypeWrapper to eEP_WDdiagramInputType.
        /// </summary>
        internal static eEP_WDdiagramInputType Convert(XEP_WDdiagramInputTypeWrapper data)
        {
            // Both named input types map directly. Any other value becomes SameMaterials, which is
            // also the value XEP_AddCseDataInWrapper sets in its constructor.
            switch (data)
            {
                case XEP_WDdiagramInputTypeWrapper.eEP_WDdiagramInputType_InOneComponentTypeAreDifferentMaterials:
                    return eEP_WDdiagramInputType.eEP_WDdiagramInputType_InOneComponentTypeAreDifferentMaterials;
                case XEP_WDdiagramInputTypeWrapper.eEP_WDdiagramInputType_InOneComponentTypeAreSameMaterials:
                    return eEP_WDdiagramInputType.eEP_WDdiagramInputType_InOneComponentTypeAreSameMaterials;
                default:
                    return eEP_WDdiagramInputType.eEP_WDdiagramInputType_InOneComponentTypeAreSameMaterials;
            }
        }                                             // Convert()

        /// <summary>
        /// Conversion of XEP_CssCompAddCreateMoveTypeWrapper to eEP_CssCompAddCreateMoveType.
        /// </summary>
        internal static eEP_CssCompAddCreateMoveType Convert(XEP_CssCompAddCreateMoveTypeWrapper data)
        {
            return eEP_CssCompAddCreateMoveType.eEP_CssCompAddCreateMoveType_NoMove;
        }

        /// <summary>
        /// Conversion of XEP_itemType_IDLWrapper to eEP_itemType_IDL.
        /// </summary>
        internal static eEP_itemType_IDL Convert(XEP_itemType_IDLWrapper data)
        {
            // Unknown item types default to WorkDiagram, which is also the first named case.
            switch (data)
            {
                case XEP_itemType_IDLWrapper.eEP_itemType_WorkDiagram:
                    return eEP_itemType_IDL.eEP_itemType_WorkDiagram;
                case XEP_itemType_IDLWrapper.eEP_itemType_concrete:
                    return eEP_itemType_IDL.eEP_itemType_concrete;
                case XEP_itemType_IDLWrapper.eEP_itemType_reinforcement:
                    return eEP_itemType_IDL.eEP_itemType_reinforcement;
                default:
                    return eEP_itemType_IDL.eEP_itemType_WorkDiagram;
            }
        }                                             // Convert()

        /// <summary>
        /// Conversion of XEP_compType_IDLWrapper to eEP_compType_IDL.
        /// </summary>
        internal static eEP_compType_IDL Convert(XEP_compType_IDLWrapper data)
        {
            // Anything other than Concrete or Reinforcement becomes Concrete.
            switch (data)
            {
                case XEP_compType_IDLWrapper.eEP_compType_Concrete:
                    return eEP_compType_IDL.eEP_compType_Concrete;
                case XEP_compType_IDLWrapper.eEP_compType_Reinforcement:
                    return eEP_compType_IDL.eEP_compType_Reinforcement;
                default:
                    return eEP_compType_IDL.eEP_compType_Concrete;
            }
        }                                             // Convert()

    }
}
