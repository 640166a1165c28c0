// Stand-in for the native concrete cross-section engine (COM interop assembly Interop.EP_ConcreteToolboxLib).
// The engine enums with every member name the project uses. Values follow the project's *_IDLWrapper mirrors and the
// numeric codes its callers map, otherwise declaration order; names sharing a value are the engine's older synonyms.
namespace Interop.EP_ConcreteToolboxLib
{
    public enum eEP_Bool { eEP_False = 0, eEP_True = 1, RDTRUE = eEP_True }
    public enum eEP_AddData4CrossSectionEngineResult { eEP_NotDone = -1, eEP_OK, eEP_NoCssUnderID, eEP_NotImplemented }
    public enum eEP_AddData4CrossSectionEngineType { eEP_MaximalCompressedPortion, eEP_ExtraRotationPoint }
    public enum eEP_CssType_IDL { eCssType_ResultantForceWDuser, eCssType_NoForceWDuser, eCssType_InitialForceWDlinearSLS, eCssType_NoForceWDlinearSLS }
    public enum eEP_AddData4MultiReinfDesignMode { E_EP_AddData4MultiReinfDesign_Mode_EdgeSelection, E_EP_AddData4MultiReinfDesign_Mode_CornerSelection, E_EP_AddData4MultiReinfDesign_Mode_IsCoeffActualCrSectionValid, E_EP_AddData4MultiReinfDesign_Mode_IsCssSymmetric, E_EP_AddData4MultiReinfDesign_Mode_MinBarsSpacing, E_EP_AddData4MultiReinfDesign_Mode_TypeOfBiaxialCalc, E_EP_AddData4MultiReinfDesign_Mode_UniaxialActualCrosSectionCoeff }
    public enum eEP_AddData4MultiReinfDesignResult { E_EP_AddData4MultiReinfDesign_Result__DATA_SET }
    public enum eEP_ArrayOfReinfModificationType { eEP_ArrayOfReinfModificationType_Add, eEP_ArrayOfReinfModificationType_Replace }
    public enum eEP_ArrayOfReinfWDType { eEP_ArrayOfReinfWDType_FirstItemFromCss, eEP_ArrayOfReinfWDType_UserInputed }
    public enum eEP_CSCHRegionCalcType { RDCS_CONCRETE, RDCS_REINF, RDCS_REINF_ARRAY, RDCS_TRANSFORM, eEP_CSCHRCT_Vsd }
    public enum eEP_CoverReinfIndex { eEP_CoverReinfIndex_None, eEP_CoverReinfIndex_Bar }
    public enum eEP_CssAddingResult { eEP_CssAddingResult_NotDone = -1, eEP_CssAddingResult_OK, eEP_CssAddingResult_NotOK, eEP_CssAddingResult_NoData4Add, eEP_CssAddingResult_NoCse4Add, eEP_CssAddingResult_InvalidCreatedCse }
    public enum eEP_CssCompAddCreateMoveType { eEP_CssCompAddCreateMoveType_NoMove }
    public enum eEP_CssCreationResult { eEP_CssCreationFailed, eEP_CssCreationSuccess, eEP_CssCreationTorsion_CssGenIsOutsideCss, eEP_CssCreationWasSuccessful = eEP_CssCreationSuccess }
    public enum eEP_CssMoveType { eEP_CssMoveType_NoMove, eEP_CssMoveType_Move2GeometricCenter, eEP_CssMoveType_Move2IdealCenter }
    public enum eEP_DesignCalculatinoInfoMode { eEP_NotSet, eEP_ForceSortAlgMissRate, eEP_CalculationCount, eEP_ForcesCalculatedCount, eEP_DesignMultiType, eEP_OneStepCalculationInfo, eEP_OneEdgeCalculationInfo }
    public enum eEP_DesignCalculatinoInfoResult { eEP_NotSet, eEP_NoData, eEP_Succes, eEP_NoReinfCalculator }
    public enum eEP_DesignCheckResultType { eEP_NotChecked, eEP_PointInside, eEP_FindPreliminaryPositionInside, eEP_Outside }
    public enum eEP_DesignCheckType { eEP_NotDone, eEP_FirstForce, eEP_ZeroMomentAndNormalForce, eEP_UniaxilCheck, eEP_BiaxialCheck, eEP_ForceWithPreviousStepIsSame }
    public enum eEP_DesignReinfError { E_EP_DesignReinfError_SUCCESS, E_EP_DesignReinfError_ERROR_IN_INPUT_DATA }
    public enum eEP_DesignerCreationMode { eEP_NotSet, eEP_NoDesignType, eEP_NoLoaded, eEP_UniaxialAroundYAxis, eEP_UniaxialAroundZAxis, eEP_UniaxialAroundDefinedAxis, eEP_BiaxialDesign, eEP_GeneralEdge, eEP_GeneralOnNormalForce, eEP_GeneralAroundYAxis, eEP_GeneralAroundZAxis, eEP_GeneralAroundDBAxis, eEP_GeneralCorner, eEP_AxialForceDesign, eEP_UniaxialAroundYAxisSymetric, eEP_UniaxialAroundZAxisSymetric }
    /// <summary>Design type of the multi-force design (CEP_DesignReinf4MultiForceIn.eTypeDesign mirrors it).</summary>
    public enum eEP_DesignType4MultiForce { E_EP_DesignType4MultiForce_Auto, E_EP_DesignType4MultiForce_UniaxialY, E_EP_DesignType4MultiForce_UniaxialZ, E_EP_DesignType4MultiForce_Biaxial }
    public enum eEP_DirSpacingReinfType { eEP_DirSpacingReinfType_None, eEP_DirSpacingReinfType_SpacingUsingMinDist, eEP_DirSpacingReinfType_SpacingUsingMinColRowComponentDistance }
    public enum eEP_ErrorsCalCDesForces2D { EP_OK_Cal_DCom_Forces_2D }
    public enum eEP_EveryDesignStepCalculationResult { eEP_EveryDesignStepCalculation_NotDone = -1, eEP_EveryDesignStepCalculation_OK, eEP_EveryDesignStepCalculation_NotOK, eEP_EveryDesignStepCalculation_NoData }
    public enum eEP_Force4MutliDesingType { E_EP_Force4MutliDesing_Regular, E_EP_Force4MutliDesing_OptimalOnly }
    public enum eEP_GeneralAlgSettingMode { E_EP_GeneralAlgSetting_Mode_DesignChecker, E_EP_GeneralAlgSetting_Mode_ReinfDesign, E_EP_GeneralAlgSetting_Mode_EdgeSelection }
    public enum eEP_InnerLeverArmCalcResult { eEP_InnerLeverArmCalcResult_NotDone = -1, eEP_InnerLeverArmCalcResult_NotOK, eEP_InnerLeverArmCalcResult_OK, eEP_InnerLeverArmCalcResult_NotOK_NotEquilibriumFound }
    public enum eEP_InnerLeverArmCalcType { eEP_InnerLeverArmCalcType_InnerLeverArm, eEP_InnerLeverArmCalcType_AboveCenter, eEP_InnerLeverArmCalcType_UnderCenter }
    public enum eEP_InnerLeverMode { eEP_ComForcesConcreteAndTensileForcesReinf, eEP_ComForcesAllAndTensileForcesAll }
    public enum eEP_LoadingTypeForDesign { eEP_DefaultNotSet, eEP_WithoutLoad, eEP_PureTension, eEP_PureCompression, eEP_PureBendingMomentY, eEP_BendingMomentYAndCompression, eEP_BendingMomentYAndTension, eEP_PureBendingMomentZ, eEP_BendingMomentZAndCompression, eEP_BendingMomentZAndTension, eEP_PureBiaxial, eEP_BiaxialAndCompression, eEP_BiaxialAndTension }
    public enum eEP_MaxSpacingReinfType { eEP_MaxSpacingReinfType_None, eEP_MaxSpacingReinfType_Crack, eEP_MaxSpacingReinfType_Bond, eEP_MaxSpacingReinfType_Combination }
    public enum eEP_ModificationResult { eEP_ModificationResult_Successfull, eEP_ModificationResult_CssID_NotFound, eEP_ModificationResult_ArrayOfReinf_NotDefined, eEP_ModificationResult_MoreOrLess_than_one_ConcComp, eEP_ModificationResult_NotPossibleDiamAndArea, eEP_ModificationResult_StressStrain_FirstItemFromCSS_ButCssHasnotReinf, eEP_ModificationResult_StressStrain_UserInputed_LessThan_2Points }
    public enum eEP_MoveCseResult { eEP_MoveCseResult_NotDone = -1, eEP_MoveCseResult_OK, eEP_MoveCseResult_NoCse4Move }
    public enum eEP_MultiDesignLoggerMode { eEP_LoggerMult_Default, eEP_LoggerMult_Start, eEP_LoggerMult_Stop, eEP_LoggerMult_Clear }
    public enum eEP_MultiDesignLoggerModeLevel { eEP_MultiDesignLoggerLevel_Brief, eEP_MultiDesignLoggerLevel_Normal, eEP_MultiDesignLoggerLevel_Detailed }
    public enum eEP_OptimisationStrategy { }
    public enum eEP_PODresult { eEP_PODresult_NotDone = -1, eEP_PODresult_OK, eEP_PODresult_NotOK }
    public enum eEP_PerimeterType { ePerimUndefined, ePerimInner, ePerimEdge, ePerimCorner, ePerimOppositeEdges, ePerimOppositeEdgesSegment }
    /// <summary>0 (the stand-in's answer) is outside.</summary>
    public enum eEP_PointPositionInPolygon { pppIn = 1 }
    public enum eEP_Polygon4TorsionType { eNoPolygonType, ekMaximumPolygonPoints, ekLongitudinalReinfPoints }
    public enum eEP_ShearCalcType { RDCS_WIDTH_FOR_VD, RDCS_POSITION_WIDTH_FOR_VD, RDCS_EFFHEIGTH_PROJ, RDCS_INNERLEVERARM_PROJ }
    public enum eEP_ShearCalculatorWidth4ShearCalculationMode { RDCSTreatment_VxyIndependent, RDCSTreatment_VxyResultant }
    public enum eEP_SortResultType { eEP_UniaxNoChangingValue, eEP_UniaxOneChangingValue, eEP_UniaxTwoChangingValue, eEP_BiaxNoChangingValue, eEP_BiaxOneChangingValue, eEP_BiaxTwoChangingValue, eEP_BiaxThreeChangingValue }
    public enum eEP_SpacingAndCoverCalcType { eEP_SpacingCalc, eEP_CoverCalc, eEP_CrackMaxSpacingCalc }
    public enum eEP_SpacingDistanceExtreme { eEP_SpacingExtreme_Max, eEP_SpacingExtreme_Min }
    public enum eEP_SpacingDistanceType { eEP_SpacingDistance_Minimal, eEP_SpacingDistance_ColRow }
    public enum eEP_StirrupCalculatorMode { eEP_StirrupCalculatorMode_Minimal, eEP_StirrupCalculatorMode_Average }
    /// <summary>EP_SS_Count marks "no valid state".</summary>
    public enum eEP_StressState { EP_SS_Count }
    public enum eEP_SurfaceType { }
    public enum eEP_TypeCharacteristic { eConcCompressionArea, eConcTensionArea, eReinfCompressionArea, eReinfTensionArea, eEP_ECharacteristicConcreteCompressionArea = eConcCompressionArea, eEP_ECharacteristicConcreteTensionArea = eConcTensionArea, eEP_ECharacteristicReinfCompressionArea = eReinfCompressionArea, eEP_ECharacteristicReinfTensionArea = eReinfTensionArea }
    public enum eEP_TypeCrackingForces { eEP_TypeCrackingForces01, eEP_TypeCrackingForces02 }
    public enum eEP_TypeForces { eConcCompressionArea, eConcTensionArea, eConcWholeArea, eReinfCompressionArea, eReinfTensionArea, eReinfWholeArea, eConcAndReinfResultant }
    /// <summary>Which calculation-and-results interface GetCalculationAndResultsInterface gives; 0 is the section forces.</summary>
    public enum eEP_TypeResults1D
    {
        eSectForcesResults, eSectCharacteristicResults, erSectRegionData, erSectStressStrain, RD_SHEAR, eEP_POD_AND_HEIGHT_OF_CSS, eEP_SpacingAndCover, eSectTorsionResults, erCssGeometric,
        CrossSectionCharacteristics = eSectCharacteristicResults, eEP_TypeCharacteristic = eSectCharacteristicResults, RD_CSCH_RESULTS = erSectRegionData, eEP_TypeStressStrain = erSectStressStrain
    }
    public enum eEP_WDdiagramInputType { eEP_WDdiagramInputType_InOneComponentTypeAreDifferentMaterials, eEP_WDdiagramInputType_InOneComponentTypeAreSameMaterials }
    public enum eEP_compType_IDL { eEP_compType_Concrete, eEP_compType_Reinforcement }
    public enum eEP_itemType_IDL { eEP_itemType_WorkDiagram, eEP_itemType_concrete, eEP_itemType_reinforcement }
    public enum eEdgeStressState { }
}
