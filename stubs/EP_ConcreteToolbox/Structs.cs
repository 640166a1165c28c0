// Stand-in for the native concrete cross-section engine (COM interop assembly Interop.EP_ConcreteToolboxLib).
// The engine structs with the fields the project reads or writes. Structs the project reaches only through 'var' or a
// wrapper's Convert() have stand-in names and fields (SEP_SortMultiForceIn ... SEP_DesignedReinfMultiOut, stirrup items,
// SEP_ArrayOfReinforcementItem, SEP_CssCharacteristics); the project's wrappers use the same names.
namespace Interop.EP_ConcreteToolboxLib
{
    public struct SEP_AddCseDataIn { public eEP_CssCompAddCreateMoveType moveType; public eEP_Bool recalculatePOD; public eEP_WDdiagramInputType wdInputType; }
    public struct SEP_AddCseDataOut { public eEP_CssAddingResult result; }
    public struct SEP_AddData4CrossSectionEngineIn { public eEP_CssType_IDL m_CssType; public int m_cssID; public eEP_AddData4CrossSectionEngineType m_inputType; public double m_value, m_valueSecond; }
    public struct SEP_AddData4CrossSectionEngineOut { public eEP_AddData4CrossSectionEngineResult m_result; }
    public struct SEP_AddData4MultiReinfDesignIn { public SEP_AddEdgeData m_addData; public eEP_AddData4MultiReinfDesignMode m_addDataMode; public int m_idDesAddData; public double m_value4Set; }
    public struct SEP_AddData4MultiReinfDesignOut { public eEP_AddData4MultiReinfDesignResult m_result; }
    public struct SEP_AddEdgeData { public int m_index; public double m_yPos, m_zPos, m_reinfRatio; public eEP_Bool m_isPointPositionValid, m_isEdgeSelected; }
    public struct SEP_AreaData { public double dcompressionArea, dtensileArea; }
    public struct SEP_ArrayOfReinforcementItem { public SEP_Point2D m_point; public double m_barDiam, m_barArea; }
    public struct SEP_CreateStirrupZoneData { public double m_fywk; public int m_numberOfStirrupLinks; public double m_xBeg, m_xEnd; public int m_zoneID; public double m_angle4AutoStirrupLinks, m_pointX4AutoStirrupLinks, m_pointY4AutoStirrupLinks; }
    public struct SEP_CseConcreteShapeItem { public SEP_Point2D m_point; }
    public struct SEP_CseCreationIn { public eEP_CssCompAddCreateMoveType moveType; public eEP_WDdiagramInputType wdInputType; }
    public struct SEP_CseCreationOut { public eEP_CssCreationResult result; }
    public struct SEP_CseIdData { public int m_cseId; }
    public struct SEP_CseItem { public int m_compIndex; public eEP_compType_IDL m_compType; public SEP_CseConcreteShapeItem m_concreteItem; public eEP_itemType_IDL m_itemType; public SEP_CseReinfItem m_reinfItem; public SEP_CseWDItem m_workDiagramItem; }
    public struct SEP_CsePreparationData { public SEP_CseIdData m_cseInfo; public SEP_VolumeDefinitionData m_volume; }
    public struct SEP_CseReinfItem { public double m_barArea, m_barDiam; public SEP_Point2D m_point; }
    public struct SEP_CseWDItem { public double m_strain, m_stress; }
    public struct SEP_CssCharacteristics { public double dArea, dCenterY, dCenterZ, dIy, dIz, dIyz; }
    public struct SEP_CutCseOut { public int pointsCount; }
    public struct SEP_DesignCalculatinoInfoIn { public eEP_DesignCalculatinoInfoMode m_mode; public int m_oneEdgeIndex, m_oneStepIndex; }
    public struct SEP_DesignCalculatinoInfoOut { public SEP_OneEdgeCalculationInfo m_oneEdgeInfo; public SEP_OneStepCalculationInfo m_oneStepInfo; public eEP_DesignCalculatinoInfoResult m_result; public double m_retVal; public eEP_DesignType4MultiForce m_typeDes; }
    public struct SEP_DesignCheckerSettingIn { public double m_forceComparePreccision; public eEP_Bool m_testPOD; }
    public struct SEP_DesignReinf4MultiForceIn { public int m_idDesAddData; public eEP_Bool m_symmetricReinf; public eEP_DesignType4MultiForce m_typeDes; }
    public struct SEP_DesignReinf4MultiForceOut { public SEP_DesignReinfBaseOut m_baseData; public int m_keyHash; }
    public struct SEP_DesignReinfBaseOut { public eEP_DesignReinfError m_result; }
    public struct SEP_DesignedReinfMultiOut { public double yCoord, zCoord, As; public eEdgeStressState stressState; public eEP_DesignReinfError result; }
    public struct SEP_DesignerCreationInfo { public eEP_LoadingTypeForDesign m_loadingType; public eEP_DesignerCreationMode m_creationModeStart, m_creationModeEnd; }
    public struct SEP_EdgeSelectionSettingIn { public eEP_Bool m_useEdgeSelection; }
    public struct SEP_EffectHeightData { public double dheightD, dheightX, dheightZ, dheightZminus, dheightZplus; }
    public struct SEP_EveryDesignStepCalculationIn { public int stepIndex; }
    public struct SEP_EveryDesignStepCalculationOut { public SEP_EveryDesignStepData data; public eEP_EveryDesignStepCalculationResult result; }
    public struct SEP_EveryDesignStepData { public eEP_Bool bCalculated; public SEP_ForceItem force; public int forceIndex, forceIndexUnsorted; public SEP_OneDesignStepPODData podData; }
    public struct SEP_Force4MutliDesingContext { public double m_Mx, m_Vy, m_Vz, m_bendingMomentY, m_bendingMomentZ, m_biaxCoef, m_compressionPortion, m_normalForce; public int m_unsortedIndex, m_index; public eEP_Force4MutliDesingType m_type; }
    public struct SEP_ForceItem { public double m_dMx, m_dMy, m_dMz, m_dN, m_dVy, m_dVz; }
    public struct SEP_GeneralAlgSettingIn { public SEP_DesignCheckerSettingIn m_designCheckerSetting; public SEP_EdgeSelectionSettingIn m_edgeSelection; public eEP_GeneralAlgSettingMode m_mode; public SEP_ReinfDesignSettingIn m_reinfDesignSetting; }
    public struct SEP_IDCut3Ddef { public double angleMyMz, angleVertical; public SEP_IntDiagPoint cutPoint; }
    public struct SEP_InfoAboutEdgeOfCrossSectionOut { public double edgeIndex; public SEP_Point2D endPoint; public eEP_Bool isValid; public SEP_Point2D startPoint; }
    public struct SEP_IniDesignAddData4MultiForceContext { public int m_idCss, m_idDesAddData; }
    public struct SEP_InitForcesData4MultiForceContext { public int m_forceCount; }
    public struct SEP_InnerLeverArmIn { public double effectHeightParam, innerLeverArmParam; public eEP_InnerLeverArmCalcType innnerLeverCalcType; public eEP_Bool isProjection; public eEP_InnerLeverMode mode; public double projectionAngle; }
    public struct SEP_InnerLeverArmOut { public eEP_Bool calculatedFromFormula; public double innerLeverArm; public eEP_InnerLeverArmCalcResult result; }
    public struct SEP_IntDiagPoint { public double bendingMomentY, bendingMomentZ, normalForce; }
    public struct SEP_IntDiagPointProj { public double bendingMoment, normalForce; }
    public struct SEP_InternalForces2D { public double mx, mxy, my, nx, nxy, ny, vx, vy; }
    public struct SEP_Intersect2DIDDef { public double angle; public SEP_IntDiagPointProj diagPointProj; }
    public struct SEP_Intersect3DIDDef { public double angleMyMz; public SEP_IntDiagPoint diagPoint; public double angleVertical; }
    public struct SEP_Key2DID { public double diagramAngle; public int idAddData, idCss; }
    public struct SEP_Key3DID { public int idAddData, idCss; }
    public struct SEP_MoveCseIn { public eEP_CssMoveType moveType; public eEP_Bool recalculatePOD; }
    public struct SEP_MoveCseOut { public eEP_MoveCseResult result; }
    public struct SEP_MultiDesignLoggerIn { public eEP_MultiDesignLoggerModeLevel m_level; public eEP_MultiDesignLoggerMode m_mode; }
    public struct SEP_MultiDesignLoggerOut { public double m_val; }
    public struct SEP_MultiDesignResultKey { public int m_edgeIndex, m_layerIndex; }
    public struct SEP_OneDesignStepPODData { public SEP_AreaData concreteAreaData; public SEP_EffectHeightData effectHeightData; public SEP_PODdata podData; }
    public struct SEP_OneEdgeCalculationInfo { public SEP_Point2D m_reinfPoint; public double m_dDiameter, m_dReinfCover, m_dReinfOffset, m_dAsReinf, m_dAsReinfCoef; public eEdgeStressState m_stressState; }
    public struct SEP_OneStepCalculationInfo { public int m_edgesCount, m_forceIndex; public eEP_SortResultType m_sortType; public eEP_DesignCheckType m_checkType; public eEP_DesignCheckResultType m_checkResultTypeY, m_checkResultTypeZ; public SEP_DesignerCreationInfo m_designerCreationInfo; public eEP_Bool m_wasCalculated; }
    public struct SEP_PODdata { public double dEps0, dEpsY, dEpsZ; public eEP_PODresult result; }
    public struct SEP_Point2D { public double dX, dY; }
    public struct SEP_PositionOfStirrupItem { public double m_angleOfStirrupFromAxisX; public int m_numberOfStirrupInDefinedSection; public double m_stirrupDiam, m_xPosFromZoneBeg; }
    public struct SEP_ProjectionPointsOut { public SEP_Point2D first, second; }
    public struct SEP_RegionCalcInput { public double dAlfaRotation, dMoveY, dMoveZ, dStripeCenterY, dStripeCenterZ, dStripeDimMax, dStripeDimMin, dStripeDirAngle; }
    public struct SEP_ReinfCoverInput { public int barIndex; public eEP_CoverReinfIndex coverReinfType; public double dirAngle; }
    public struct SEP_ReinfDesignSettingIn { public eEP_Bool m_byPassDesignPostProcess4UniaxialDesign, m_calculatePODInfo4EveryDesignStep, m_improveDesignResults; public double m_reinfAsMultiplicationCoeff; }
    public struct SEP_ReinfSpacingAndCoverInput { public SEP_ReinfCoverInput coverInput; public SEP_ReinfSpacingInput spacingInput; public eEP_SpacingAndCoverCalcType spacingAndCoverCalcType; }
    public struct SEP_ReinfSpacingInfoInput { public eEP_SpacingDistanceExtreme m_extremeType; public eEP_SpacingDistanceType m_spacingType; }
    public struct SEP_ReinfSpacingInfoOut { public double m_retVal; }
    public struct SEP_ReinfSpacingInput { public eEP_DirSpacingReinfType dirSpacingReinfType; public eEP_MaxSpacingReinfType spacingReinfType; }
    public struct SEP_ShapeOfStirrupItem { public double m_pointY, m_pointZ; public int m_stirrupLinkID; }
    public struct SEP_SortMultiForceIn { public int m_idDesAddData; public eEP_Bool m_symmetricReinf; public double m_limitNormalForce; public eEP_DesignType4MultiForce m_typeDes; }
    public struct SEP_SortMultiForceOut { public eEP_DesignReinfError m_result; public eEP_DesignType4MultiForce m_desTypeAfterSort; }
    public struct SEP_StirrupPartAddData { public double m_dBarDiameter; public int m_BarType; public double m_dBarArea, m_dStirrupAngle, m_dStirrupDistanceLongitudinal, m_dStirrupFyk; public int m_lComponentItemID, m_lCount, m_reinfType; }
    public struct SEP_StirrupsAroundSectionItem { public double m_xPos, m_stirrupDiam, m_angle; public int m_stirrupLinks; }
    public struct SEP_StirrupsCharInSection { public double m_aswPerLength, m_spacing, m_angle; public int m_stirrupsCount; }
    public struct SEP_VolumeDefinitionData { public int m_barsPressCount, m_barsReinfCount, m_canalsCount, m_concreteShapeCount; }
    public struct SEP_WidthCssForShearDetailedOut { public double dBw, dBwLimit, dBwOrig; public eEP_Bool bModified; }
}
