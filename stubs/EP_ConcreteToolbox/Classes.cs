// Stand-in for the native concrete cross-section engine (COM interop assembly Interop.EP_ConcreteToolboxLib).
// Each class keeps what it is given where a later call reads it back and answers neutral values otherwise;
// it computes nothing of the engine's.
using System.Collections.Generic;

namespace Interop.EP_ConcreteToolboxLib
{
    /// <summary>The engine's entry object (created by ConcreteToolbox_Creator); it owns one of each calculator.</summary>
    public class EP_EsaCalculatorsClass : EP_EsaCalculators, EP_Diagnostics
    {
        private readonly EP_Esa1DCalculatorClass m_calculator1D = new EP_Esa1DCalculatorClass();
        private readonly EP_InteractionDiagramClass m_interactionDiagram = new EP_InteractionDiagramClass();
        private readonly EP_SectReinfDesignerClass m_designer = new EP_SectReinfDesignerClass();
        private readonly EP_Esa2DCalculatorClass m_calculator2D = new EP_Esa2DCalculatorClass();
        private readonly EP_CPCalculatorClass m_cpCalculator = new EP_CPCalculatorClass();
        public EP_BarPositionsCalculatorProvided GetBarsPositionCalculatorProvided() => new EP_BarPositionsCalculatorClass();
        public EP_BarPositionsCalculatorRequired GetBarsPositionCalculatorRequired() => new EP_BarPositionsCalculatorClass();
        public IEP_Esa2DCalculator GetEsa2DCalculator() => m_calculator2D;
        public IEP_CPCalculator GetCPCalculator() => m_cpCalculator;
        public EP_Diagnostics GetDiagnostics() => this;
        public EP_Esa1DCalculator GetEsa1DCalculator() => m_calculator1D;
        public EP_InteractionDiagram GetInteractionDiagram() => m_interactionDiagram;
        public IEP_SectReinfDesigner GetSectReinfDesigner() => m_designer;
        public long GetCurrentThreadId() => System.Environment.CurrentManagedThreadId;
    }
    /// <summary>The 1D calculator: it creates the cross-sections (kept by ID) and is itself every calculation-and-results
    /// interface, since one object answers them all.</summary>
    public class EP_Esa1DCalculatorClass : EP_Esa1DCalculator, EP_CSECreator, EP_AddData4CrossSectionEngine, EP_GeneralCalcAndRes,
        EP_ModificationCalcAndRes, EP_SectForcesCalcAndRes, EP_SectCharacteristicCalcAndRes, EP_SectRegionDataCalcAndRes,
        EP_SectStressStrainCalcAndRes, EP_SectShearCalcAndRes, EP_SectPODAndHeightOfCalcAndRes, EP_SectReinfSpacingAndCoverCalcAndRes,
        EP_SectTorsionCalcAndRes, EP_CssGeometric, EP_StirrupCalcAndRes, EP_StirrupCalculatorCalcAndRes, EP_StirrupCreator, EP_TorsionCalcAndRes
    {
        /// <summary>IDs of the cross-sections created so far; m_cseId is the one being created.</summary>
        private readonly HashSet<int> m_cssIds = new HashSet<int>();
        private int m_cseId;
        /// <summary>Creates target from an existing source (copy, region, torsion section); false when source is unknown.</summary>
        private bool CreateFrom(int source, int target) { if (!m_cssIds.Contains(source)) return false; m_cssIds.Add(target); return true; }
        public object GetCalculationAndResultsInterface(int cssId, eEP_TypeResults1D type) => this;
        public EP_AddData4CrossSectionEngine GetAddData4CrossSectionEngine() => this;
        public void ClearAndPrepareForNewCalculation() { m_cssIds.Clear(); }
        public int FindCrossSection(int p0) => m_cssIds.Contains(p0) ? (int)eEP_Bool.eEP_True : (int)eEP_Bool.eEP_False;
        public EP_CSECreator GetCSECreator() => this;
        public EP_GeneralCalcAndRes GetGeneralCalcAndRes() => this;
        public EP_ModificationCalcAndRes GetModificationCalcAndRes() => this;
        public EP_StirrupCalcAndRes GetStirrupCalcAndres() => this;
        public EP_StirrupCalculatorCalcAndRes GetStirrupCalculatorCalcAndRes() => this;
        public EP_StirrupCreator GetStirrupCreator() => this;
        public EP_TorsionCalcAndRes GetTorsionCalcAndres() => this;
        public void AddCSEPoint(double p0, double p1) { }
        public void AddConcMaterialDiagramPoint(double p0, double p1) { }
        public SEP_AddCseDataOut AddCseData(SEP_AddCseDataIn p0) => new SEP_AddCseDataOut { result = m_cssIds.Contains(m_cseId) ? eEP_CssAddingResult.eEP_CssAddingResult_OK : eEP_CssAddingResult.eEP_CssAddingResult_NoCse4Add };
        public void AddCseItem(SEP_CseItem p0) { }
        public void AddFibre(double p0, double p1, int p2) { }
        public void AddPoint4RegionCSS(double p0, double p1) { }
        public void AddReinfBarWithArea(double p0, double p1, double p2, double p3) { }
        public void AddReinfMaterialDiagramPoint(double p0, double p1) { }
        public void ClearStirrupsFromCSE(int p0) { }
        public int CopyCSE(int p0, int p1) => CreateFrom(p0, p1) ? 1 : 0;
        public int CreateCSE() { m_cssIds.Add(m_cseId); return m_cseId; }
        public void CreateCSEFromCS2File(int p0, string p1, out int p2) { p2 = default; }
        public SEP_CseCreationOut CreateCseData(SEP_CseCreationIn p0) { m_cssIds.Add(m_cseId); return new SEP_CseCreationOut { result = eEP_CssCreationResult.eEP_CssCreationSuccess }; }
        public int CreateCseFromRegionPoints(int p0, int p1) => CreateFrom(p0, p1) ? 1 : 0;
        public int CreateRegionFromCss(int p0, ref SEP_RegionCalcInput p1) => default;
        public void DeleteAllPointsRegionCSS() { }
        public SEP_Point2D GetPoint4IndexFromRegionCSS(int p0) => default;
        public SEP_MoveCseOut MoveCseData(SEP_MoveCseIn p0) => new SEP_MoveCseOut { result = m_cssIds.Contains(m_cseId) ? eEP_MoveCseResult.eEP_MoveCseResult_OK : eEP_MoveCseResult.eEP_MoveCseResult_NoCse4Move };
        public void PrepareCseData(SEP_CsePreparationData p0) { m_cseId = p0.m_cseInfo.m_cseId; }
        public void SetCSEId(int p0) { m_cseId = p0; }
        public void SetFibresToCSE(int p0) { }
        public void SetStirrupToCSE(int p0, int p1) { }
        public SEP_AddData4CrossSectionEngineOut AddData4CrossSectionEngine(ref SEP_AddData4CrossSectionEngineIn p0) => new SEP_AddData4CrossSectionEngineOut { m_result = m_cssIds.Contains(p0.m_cssID) ? eEP_AddData4CrossSectionEngineResult.eEP_OK : eEP_AddData4CrossSectionEngineResult.eEP_NoCssUnderID };
        public void AddDiagramPoint(double strain, double stress, int comp) { }
        public void AddPolygonPoint(double y, double z, int comp) { }
        public double AngleShearForceResultant(double p0, double p1) => default;
        public void GetGravityCenterOfPolygon(out double p0, out double p1) { p0 = default; p1 = default; }
        public void GetPointProjection(ref SEP_Point2D p0, double p1, ref SEP_Point2D p2, ref SEP_Point2D p3) { }
        public double GetStressFromStrain(double p0) => default;
        public eEP_PointPositionInPolygon IsPointInGeneralCalcAndResPolygon(double p0, double p1) => default;
        public void ResetDiagram() { }
        public void ResetPolygon() { }
        public double ShearForceResultant(double p0, double p1) => default;
        public void AddArrayOfReinforcement(SEP_ArrayOfReinforcementItem item) { }
        public void AddReinfMaterialDiagramPoint4ModficationWithArrayOfReinf(double p0, double p1) { }
        public eEP_ModificationResult ModifyCssWithArrayOfReinforcement(int p0, eEP_ArrayOfReinfModificationType p1, eEP_ArrayOfReinfWDType p2) => m_cssIds.Contains(p0) ? eEP_ModificationResult.eEP_ModificationResult_Successfull : eEP_ModificationResult.eEP_ModificationResult_CssID_NotFound;
        public void Calculate(eEP_TypeForces p0) { }
        public void CalculateCrackingForces(eEP_TypeCrackingForces p0, double p1) { }
        public void CalculateForcesFromEquilibriumOfPlane(double p0, double p1, double p2) { }
        public void GetForces(out double p0, out double p1, out double p2, out double p3, out double p4, out double p5) { p0 = default; p1 = default; p2 = default; p3 = default; p4 = default; p5 = default; }
        public void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5) { }
        public void Calculate(object type, double dy, double dz, double alphaRad) { }
        public void GetCentreOfGravityConcreteCompressionArea(out double p0, out double p1) { p0 = default; p1 = default; }
        public void GetCentreOfGravityConcreteTensionArea(out double p0, out double p1) { p0 = default; p1 = default; }
        public void GetCentreOfGravityReinfCompressionArea(out double p0, out double p1) { p0 = default; p1 = default; }
        public void GetCentreOfGravityReinfTensionArea(out double p0, out double p1) { p0 = default; p1 = default; }
        public double GetConcreteCompressionArea() => default;
        public double GetConcreteTensionArea() => default;
        public double GetReinfCompressionArea() => default;
        public double GetReinfTensionArea() => default;
        public SEP_CssCharacteristics GetSectionCharacteristics(object charType, object stiffnessType) => default;
        public void Calculate(ref SEP_RegionCalcInput p0, eEP_CSCHRegionCalcType p1) { }
        public SEP_ArrayOfReinforcementItem GetArrayOfReinforcement(int index, eEP_CSCHRegionCalcType calcType) => default;
        public int GetArrayOfReinforcementSize(eEP_CSCHRegionCalcType p0) => default;
        public double GetCssHeigth(double p0) => default;
        public SEP_CssCharacteristics GetRegionCSCH(eEP_CSCHRegionCalcType calcType) => default;
        public void Calculate() { }
        public int GetCountCsePoints() => default;
        public int GetCountFibresConcrete() => default;
        public int GetCountFibresReinforcement() => default;
        public double GetExtremeStrainOfConcreteMax() => default;
        public double GetExtremeStrainOfConcreteMin() => default;
        public double GetExtremeStrainOfReinfMax() => default;
        public double GetExtremeStrainOfReinfMin() => default;
        public double GetExtremeStressOfConcreteMax() => default;
        public double GetExtremeStressOfConcreteMin() => default;
        public double GetExtremeStressOfReinfMax() => default;
        public double GetExtremeStressOfReinfMin() => default;
        public double GetFiberReinfDiameter(int p0) => default;
        public double GetFibreComponentIDConcrete(int p0) => default;
        public double GetFibreExtremeStrainMax() => default;
        public double GetFibreExtremeStrainMin() => default;
        public double GetFibreExtremeStressMax() => default;
        public double GetFibreExtremeStressMin() => default;
        public void GetFibrePositionConcrete(int p0, out double p1, out double p2) { p1 = default; p2 = default; }
        public void GetFibrePositionReinf(int p0, out double p1, out double p2) { p1 = default; p2 = default; }
        public double GetLimitStrainOfConcrete(int p0) => default;
        public double GetLimitStrainOfReinf(int p0) => default;
        public double GetLimitStressOfConcrete(int p0) => default;
        public double GetLimitStressOfReinf(int p0) => default;
        public void GetPointCsePosition(int p0, out double p1, out double p2) { p1 = default; p2 = default; }
        public double GetReinfExtremeStrainMax() => default;
        public double GetReinfExtremeStrainMin() => default;
        public double GetReinfExtremeStressMax() => default;
        public double GetReinfExtremeStressMin() => default;
        public double GetStrainOfConcrete(int p0) => default;
        public double GetStrainOfReinf(int p0) => default;
        public double GetStressOfConcrete(int p0) => default;
        public double GetStressOfReinf(int p0) => default;
        public void Calculate(eEP_ShearCalcType p0, eEP_ShearCalculatorWidth4ShearCalculationMode p1) { }
        public double EffectiveHeigthProjection(double p0, double p1) => default;
        public SEP_Point2D GetWidthCssForShearCutPoint(eEP_ShearCalculatorWidth4ShearCalculationMode p0, int p1) => default;
        public long GetWidthCssForShearCutPointsCount(eEP_ShearCalculatorWidth4ShearCalculationMode p0) => default;
        public double InnerLeverArmPartNegProjection(double p0, double p1, eEP_InnerLeverMode p2) => default;
        public double InnerLeverArmPartPosProjection(double p0, double p1, eEP_InnerLeverMode p2) => default;
        public double InnerleverArmProjection(double p0, double p1, eEP_InnerLeverMode p2) => default;
        public void PositionWidthCssForShear2(out double p0, out double p1) { p0 = default; p1 = default; }
        public double WidthCssForShear() => default;
        public SEP_WidthCssForShearDetailedOut WidthCssForShearDetailed() => default;
        public double WidthCssGeneral(ref SEP_Point2D p0, double p1) => default;
        public double CurvatureRes() => default;
        public double CurvatureY() => default;
        public double CurvatureZ() => default;
        public double GetAlphaOfNeutralAxis() => default;
        public double GetBalanceHeighCompressionZone() => default;
        public void GetCompressivePartOfCssPoint(int p0, out SEP_Point2D p1) { p1 = default; }
        public int GetCountCompressivePartOfCssPoint() => default;
        public void GetCountIntersectionPoints(out int p0) { p0 = default; }
        public int GetCountTensilePartOfCssPoint() => default;
        public double GetEffectHeight4Param(double p0) => default;
        public void GetEquilibriumOfPlane(out double p0, out double p1, out double p2) { p0 = default; p1 = default; p2 = default; }
        public double GetHeightOfCompressionZone() => default;
        public double GetInnerLevelArm() => default;
        public double GetInnerLevelArm4Param(double p0, eEP_InnerLeverMode p1) => default;
        public void GetIntersectionPointOfNeuAxisWithPolygon(int p0, out double p1, out double p2) { p1 = default; p2 = default; }
        public double GetLimitHeighCompressionZone() => default;
        public void GetTensilePartOfCssPoint(int p0, out SEP_Point2D p1) { p1 = default; }
        public SEP_InnerLeverArmOut InnerLeverArmGeneral(ref SEP_InnerLeverArmIn p0) => default;
        public double InnerLeverArmPartNeg(double p0, eEP_InnerLeverMode p1) => default;
        public double InnerLeverArmPartPos(double p0, eEP_InnerLeverMode p1) => default;
        public double TranslationX() => default;
        public void Calculate(ref SEP_ReinfSpacingAndCoverInput p0) { }
        public double CoverReinf(ref SEP_ReinfCoverInput p0) => default;
        public SEP_ReinfSpacingInfoOut ReinfSpacingInfo(ref SEP_ReinfSpacingInfoInput p0) => default;
        public double AdditionalStrainReinf(double p0) => default;
        public double ParameterAkFromEffRectCss(double p0) => default;
        public double ParameterAkFromTorGenCss() => default;
        public double ParameterUkFromEffRectCss(double p0) => default;
        public double ParameterUkFromTorGenCss() => default;
        public SEP_CutCseOut CutCse(ref SEP_Point2D p0, double p1) => default;
        public SEP_Point2D GetPoint4CutCse(int p0) => default;
        public void GetProjectionPoints(double p0, ref SEP_ProjectionPointsOut p1) { }
        public void AddStirrupPoint4TransverseSpacing(double p0, double p1, int p2) { }
        public void ClearTransverseSpacing() { }
        public long NumberOfStirrupLinks(int p0, ref SEP_Point2D p1, double p2) => default;
        public double TransverseSpacingMax() => default;
        public void AddPositionOfStirrupItem(ref SEP_PositionOfStirrupItem p0) { }
        public void AddShapeOfStirrupItem(ref SEP_ShapeOfStirrupItem p0) { }
        public int CreateStirrupZone(ref SEP_CreateStirrupZoneData p0) => default;
        public int DoCalculateStirrupsAroundSection(double p0, double p1, double p2, int p3) => default;
        public void GetStirrupsAroundSectionItem(int p0, out SEP_StirrupsAroundSectionItem p1) { p1 = default; }
        public void GetStirrupsCharInSection(double p0, double p1, double p2, int p3, eEP_StirrupCalculatorMode p4, int p5, out SEP_StirrupsCharInSection p6) { p6 = default; }
        public void PrepareStirrupCalculatorCalcAndRes() { }
        public void AddStirrupPoint(double p0, double p1) { }
        public long CreateStirrup() => 1;
        public long CreateStirrupForTorsion() => 1;
        public void NewBranch() { }
        public void SetAddData4Stirrups(ref SEP_StirrupPartAddData p0) { }
        public void AddPolygonPoint_TorsionCalcAndRes(double p0, double p1, int p2) { }
        public eEP_CssCreationResult CreateEffRectCssForTorsion(int p0, int p1) => CreateFrom(p1, p0) ? eEP_CssCreationResult.eEP_CssCreationWasSuccessful : eEP_CssCreationResult.eEP_CssCreationFailed;
        public eEP_CssCreationResult CreateGeneralCssForTorsion(int p0, int p1, int p2, double p3) => CreateFrom(p1, p0) ? eEP_CssCreationResult.eEP_CssCreationWasSuccessful : eEP_CssCreationResult.eEP_CssCreationFailed;
        public SEP_Point2D GetPointPolygonCssForTorsion(int p0) => default;
        public double LongReinAreaForTorsion(int p0, int p1, double p2) => default;
        public double MinDistReinfInsideStirrup(int p0, int p1, double p2) => default;
        public double ParameterAkFromPolygon() => default;
        public double ParameterUkFromPolygon() => default;
        public void PolygonCssForTorsion(int p0, int p1, double p2, eEP_Polygon4TorsionType p3, out int p4) { p4 = default; }
        public void ResetPolygon_TorsionCalcAndRes() { }
    }
    public class EP_InteractionDiagramClass : EP_InteractionDiagram
    {
        public void GetIntersectionWithInteractionDiagram2D(ref SEP_Key2DID p0, ref SEP_Intersect2DIDDef p1, out int p2, out SEP_IntDiagPointProj p3, out SEP_IntDiagPointProj p4) { p2 = default; p3 = default; p4 = default; }
        public void GetIntresectionsWith3DInterActionDiagram(ref SEP_Key3DID p0, ref SEP_Intersect3DIDDef p1, out int p2, out SEP_IntDiagPoint p3, out SEP_IntDiagPoint p4) { p2 = default; p3 = default; p4 = default; }
        public void GetNumberOfPointsInGeneralCutWith3DInterDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, out int p2) { p2 = default; }
        public void GetNumberOfPointsInHorizontalCutWith3DInterDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, out int p2) { p2 = default; }
        public void GetNumberOfPointsInVerticalCutWith3DInterDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, out int p2) { p2 = default; }
        public int GetNumberOfPointsOfInteractionDiagram(ref SEP_Key2DID p0) => default;
        public void GetPlaneOfDeformationOfInteractionDiagram(ref SEP_Key2DID p0, int p1, out double p2, out double p3, out double p4) { p2 = default; p3 = default; p4 = default; }
        public void GetPointOfGeneralCutWith3DInteractionDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, int p2, out SEP_IntDiagPoint p3) { p3 = default; }
        public void GetPointOfHorizontalCutWith3DInteractionDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, int p2, out SEP_IntDiagPoint p3) { p3 = default; }
        public void GetPointOfInteractionDiagram(ref SEP_Key2DID p0, int p1, out SEP_IntDiagPointProj p2) { p2 = default; }
        public void GetPointOfInteractionDiagram3D(ref SEP_Key2DID p0, int p1, out SEP_IntDiagPoint p2) { p2 = default; }
        public void GetPointOfVerticalCutWith3DInteractionDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, int p2, out SEP_IntDiagPoint p3) { p3 = default; }
        public void GetProjectedPlaneOfDeformationOfInteractionDiagram(ref SEP_Key2DID p0, int p1, out double p2, out double p3) { p2 = default; p3 = default; }
        public void GetResistanceMomentAndResistanceForce(ref SEP_Key2DID p0, ref SEP_Intersect2DIDDef p1, out SEP_IntDiagPointProj p2) { p2 = default; }
        public void GetResistanceMomentsAndResistanceForceFromInteractionDiagram3D(ref SEP_Key3DID p0, ref SEP_Intersect3DIDDef p1, out SEP_IntDiagPoint p2) { p2 = default; }
        public void InitialiseInteractionDiagramAddData(int p0) { }
        public void SetExtraRotationPoint(int p0, double p1, double p2) { }
        public void SetMaximalCompressedPortion(int p0, double p1) { }
        public void SetNumberOfCutsOfInteractionDiagram3D(int p0, int p1) { }
        public void SetNumberOfPointInDiagramCut(int p0, int p1) { }
    }
    /// <summary>The section reinforcement designer: keeps the forces of a multi-force design for reading back.</summary>
    public class EP_SectReinfDesignerClass : IEP_SectReinfDesigner
    {
        /// <summary>The forces of the multi-force design by index, and the key of the last design.</summary>
        private readonly Dictionary<int, SEP_Force4MutliDesingContext> m_forces = new Dictionary<int, SEP_Force4MutliDesingContext>();
        private int m_keyHash;
        public void AddRealDesignedBarsToCSS(int p0) { }
        public eEP_DesignReinfError AssignRebarPointToEdge(int p0, double p1, double p2, out int p3, out double p4) { p3 = default; p4 = default; return default; }
        public void AutoEdgeReinfRatio(int p0, double p1, double p2, double p3, double p4) { }
        public eEP_DesignReinfError CalculateLengthOfLineForDesign(int p0) => default;
        public eEP_DesignReinfError CalculateMaxNumberBarsOnEdge(int p0) => default;
        public eEP_DesignReinfError CalculateSpacingReqReinf(int p0) => default;
        public void ClearAndPrepareForNewCalculation() { m_forces.Clear(); }
        public void ClearReinfDiagramInDesignAddData(int p0) { }
        public eEP_DesignReinfError CreatePracticalCalculator(int p0, out int p1) { p1 = default; return default; }
        public eEP_DesignReinfError CreateRealRebarsOnEgde(int p0, int p1, double p2) => default;
        public int DesignBiaxialLayers(int p0, int p1, double p2, double p3, double p4, double p5, int p6, out eEP_DesignReinfError p7) { p7 = default; return default; }
        public SEP_DesignCalculatinoInfoOut DesignCalculatinoInfo(SEP_DesignCalculatinoInfoIn p0) => default;
        public int DesignGeneralLayers(int p0, int p1, double p2, double p3, double p4, int p5, out eEP_DesignReinfError p6) { p6 = default; return default; }
        public SEP_DesignReinf4MultiForceOut DesignMultiReinforcement(SEP_DesignReinf4MultiForceIn p0) => new SEP_DesignReinf4MultiForceOut { m_keyHash = ++m_keyHash };
        public int DesignReinforcementCorner(int p0, int p1, double p2, double p3, double p4, out eEP_DesignReinfError p5) { p5 = default; return default; }
        public int DesignReinforcementGeneral(int p0, int p1, double p2, double p3, double p4, out eEP_DesignReinfError p5) { p5 = default; return default; }
        public int DesignReinforcementGeneralBiaxial(int p0, int p1, double p2, double p3, double p4, double p5, out eEP_DesignReinfError p6) { p6 = default; return default; }
        public int DesignReinforcementUniaxialAroundGeneralAxisNew(int p0, int p1, double p2, double p3, double p4, double p5, out eEP_DesignReinfError p6) { p6 = default; return default; }
        public int DesignReinforcementUniaxialAroundYAxis(int p0, int p1, double p2, double p3, out eEP_DesignReinfError p4) { p4 = default; return default; }
        public int DesignReinforcementUniaxialAroundZAxis(int p0, int p1, double p2, double p3, out eEP_DesignReinfError p4) { p4 = default; return default; }
        public int DesignUniaxialGenLayers(int p0, int p1, double p2, double p3, double p4, double p5, int p6, out eEP_DesignReinfError p7) { p7 = default; return default; }
        public SEP_EveryDesignStepCalculationOut EveryDesignStepCalculationInfo(SEP_EveryDesignStepCalculationIn p0) => default;
        public void GeneralAlgSetting(ref SEP_GeneralAlgSettingIn p0) { }
        public void GetAutoEdgeReinfRatioForEdgeofCS(int p0, int p1, double p2, double p3, double p4, double p5, out double p6) { p6 = default; }
        public SEP_DesignedReinfMultiOut GetDesignedReinfMulti(SEP_MultiDesignResultKey p0) => default;
        public void GetDesignedReinforcementInfoForEdge(int p0, int p1, out double p2, out double p3, out double p4, out eEdgeStressState p5) { p2 = default; p3 = default; p4 = default; p5 = default; }
        public eEP_DesignReinfError GetDesignedReinforcementInfoForLayerOfEdge(int p0, int p1, int p2, out double p3, out double p4, out double p5, out eEdgeStressState p6) { p3 = default; p4 = default; p5 = default; p6 = default; return default; }
        public eEP_DesignReinfError GetDiameterForReinforcedEdge(int p0, int p1, out double p2) { p2 = default; return default; }
        public eEP_DesignReinfError GetEffectiveHeigthOfCrossSection4DesignedReinf(int p0, out double p1) { p1 = default; return default; }
        public void GetForce4MutliDesing(ref SEP_Force4MutliDesingContext p0) { if (m_forces.TryGetValue(p0.m_index, out var kept)) p0 = kept; }
        public eEP_DesignReinfError GetHeightOfCompressionZone4DesignedReinf(int p0, out double p1) { p1 = default; return default; }
        public void GetIndexesOfEdgesWithDesignedReinforcementFromUniaxialDesign(int p0, out int p1, out int p2) { p1 = default; p2 = default; }
        public void GetInfoAboutCornerOfCrossSection(int p0, int p1, out int p2, out double p3, out double p4) { p2 = default; p3 = default; p4 = default; }
        public void GetInfoAboutEdgeOfCrossSection(int p0, int p1, out int p2, out int p3, out int p4) { p2 = default; p3 = default; p4 = default; }
        public SEP_InfoAboutEdgeOfCrossSectionOut GetInfoAboutEdgeOfCrossSectionNew(int p0, int p1) => default;
        public eEP_DesignReinfError GetInfoForIthRealRebarEdge(int p0, int p1, int p2, out double p3, out double p4, out double p5, out double p6) { p3 = default; p4 = default; p5 = default; p6 = default; return default; }
        public eEP_DesignReinfError GetInnerLeverArm4DesignedReinf(int p0, out double p1, out double p2, out double p3) { p1 = default; p2 = default; p3 = default; return default; }
        public eEP_DesignReinfError GetLengthOfLineForDesign(int p0, int p1, out double p2, out double p3, out double p4, out double p5, out double p6) { p2 = default; p3 = default; p4 = default; p5 = default; p6 = default; return default; }
        public eEP_DesignReinfError GetMaxNumberBarsOnEdge(int p0, int p1, out double p2) { p2 = default; return default; }
        public int GetMultiDesignHashKey() => m_keyHash;
        public eEP_DesignReinfError GetNumberBarsOnEdge(int p0, int p1, out double p2) { p2 = default; return default; }
        public void GetNumberOfEdgesOfWholeCrossSection(int p0, out int p1) { p1 = default; }
        public void GetNumberOfEdgesWithDesignedReinforcement(int p0, out int p1) { p1 = default; }
        public void GetNumberOfLayersOfReinforcementForEdge(int p0, int p1, out int p2) { p2 = default; }
        public eEP_DesignReinfError GetNumberOfRealRebarsForEdge(int p0, int p1, out int p2) { p2 = default; return default; }
        public eEP_DesignReinfError GetOptimisedDiameterOfReinforcementForEdge(int p0, int p1, out double p2) { p2 = default; return default; }
        public eEP_DesignReinfError GetPositionOfReinforcementInfoForEdge(int p0, int p1, out double p2, out double p3) { p2 = default; p3 = default; return default; }
        public eEP_DesignReinfError GetPositionOfReinforcementInfoForLayerOfEdge(int p0, int p1, int p2, out double p3, out double p4) { p3 = default; p4 = default; return default; }
        public eEP_DesignReinfError GetSpacingReqReinf(int p0, int p1, out double p2) { p2 = default; return default; }
        public void InitialiseDesignAddData(int p0, int p1) { }
        public void InitialiseDesignAddData4MultiForce(ref SEP_IniDesignAddData4MultiForceContext p0) { }
        public void InitialiseDesignCornerAddData(int p0, int p1) { }
        public void InitialiseDesignEdgeAddData(int p0, int p1) { }
        public void InitialiseForces4MultiForce(ref SEP_InitForcesData4MultiForceContext p0) { m_forces.Clear(); }
        public SEP_MultiDesignLoggerOut MultiDesignLogger(SEP_MultiDesignLoggerIn p0) => default;
        public eEP_DesignReinfError OptimiseDiameterOfReinforcementForEdges(int p0) => default;
        public void SelectCornerForGeneralDesign(int p0, int p1) { }
        public SEP_AddData4MultiReinfDesignOut SetAddData4MultiReinfDesign(ref SEP_AddData4MultiReinfDesignIn p0) => default;
        public void SetAreaOfReinforcementForEdge(int p0, int p1, double p2) { }
        public void SetCS2LogFileForDesign(int p0, string p1) { }
        public void SetCoefficientForReinforcementAreaForCorner(int p0, int p1, double p2) { }
        public void SetCoefficientForReinforcementAreaForEdge(int p0, int p1, double p2) { }
        public void SetCoefficientForReinforcementAreaForLayer(int p0, double p1) { }
        public void SetDiameterAndOffsetIntoDesignAddData(int p0, double p1, double p2) { }
        public eEP_DesignReinfError SetDiameterAndOffsetIntoDesignAddDataForEdge(int p0, int p1, double p2, double p3) => default;
        public void SetDistanceFromEgdeIntoDesignAddDataForEdge(int p0, int p1, double p2) { }
        public void SetExtraRotationPoint(int p0, double p1, double p2) { }
        public void SetForce4MutliDesing(ref SEP_Force4MutliDesingContext p0) { m_forces[p0.m_index] = p0; }
        public void SetIfCanBeUseUserReinforcement(int p0, int p1) { }
        public void SetMaximalCompressedPortion(int p0, double p1) { }
        public void SetOffsetOfLayersOfReinforcementIntoDesignAddData(int p0, double p1) { }
        public void SetPointOfReinforcementDiagIntoDesignAddData(int p0, double p1, double p2) { }
        public void SetPositionOfReinforcementForEdge(int p0, int p1, double p2, double p3) { }
        public SEP_SortMultiForceOut SortMultiForce(SEP_SortMultiForceIn p0) => new SEP_SortMultiForceOut { m_desTypeAfterSort = p0.m_typeDes };
    }
    public class EP_Esa2DCalculatorClass : IEP_Esa2DCalculator
    {
        public void CalculateAngleOfPrincipalValues(double p0, double p1, double p2, out double p3) { p3 = default; }
        public void CalculatePrincipalValues(double p0, double p1, double p2, out double p3, out double p4) { p3 = default; p4 = default; }
        public eEP_ErrorsCalCDesForces2D ConcreteStrutAngle2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3) { p3 = default; return default; }
        public eEP_ErrorsCalCDesForces2D CreateCSOnElementInDirection(int p0, double p1, int p2) => default;
        public eEP_ErrorsCalCDesForces2D CreateCalculatorForCompDesignForces(int p0, double p1, double p2, double p3, double p4, double p5, double p6, eEP_OptimisationStrategy p7, out int p8) { p8 = default; return default; }
        public eEP_ErrorsCalCDesForces2D DimensionalForces2D_1(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4) { p3 = default; p4 = default; return default; }
        public eEP_ErrorsCalCDesForces2D DimensionalForces2D_2(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4) { p3 = default; p4 = default; return default; }
        public eEP_ErrorsCalCDesForces2D DimensionalForces2D_Con(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4) { p3 = default; p4 = default; return default; }
        public eEP_ErrorsCalCDesForces2D FirstPrincipalSurfaceForceAngle2D(int p0, eEP_SurfaceType p1, ref double p2, ref double p3, ref double p4, out double p5) { p5 = default; return default; }
        public eEP_ErrorsCalCDesForces2D GetDataFromRecalculatedLayer(int p0, int p1, double p2, out double p3, out double p4, out double p5, out double p6, out int p7, out double p8, out double p9, out double p10, out double p11) { p3 = default; p4 = default; p5 = default; p6 = default; p7 = default; p8 = default; p9 = default; p10 = default; p11 = default; return default; }
        public eEP_ErrorsCalCDesForces2D GetInnerLeverArm2D(int p0, ref SEP_InternalForces2D p1, out double p2) { p2 = default; return default; }
        public eEP_ErrorsCalCDesForces2D GetInnerLeverArmAboveCenter2D(int p0, ref SEP_InternalForces2D p1, out double p2) { p2 = default; return default; }
        public eEP_ErrorsCalCDesForces2D GetInnerLeverUnderCenterArm2D(int p0, ref SEP_InternalForces2D p1, out double p2) { p2 = default; return default; }
        public eEP_ErrorsCalCDesForces2D GetNumberOfLayersOnElement(int elemId, out int count) { count = default; return default; }
        public eEP_ErrorsCalCDesForces2D GetNumberOfReinfBarsOnElementInDirection(int p0, double p1, out int p2) { p2 = default; return default; }
        public eEP_ErrorsCalCDesForces2D GetReinforcementBar(int p0, int p1, out double p2, out double p3, out double p4, out double p5) { p2 = default; p3 = default; p4 = default; p5 = default; return default; }
        public eEP_ErrorsCalCDesForces2D InitialiseMaterialDataForElement(int p0) => default;
        public void RecalculateToDirection(double p0, double p1, double p2, double p3, out double p4) { p4 = default; }
        public eEP_ErrorsCalCDesForces2D SetAddDataForDimensationForces(out int p0, int p1, double p2, double p3, double p4, double p5, double p6, eEP_OptimisationStrategy p7) { p0 = default; return default; }
        public void SetConcreteStrutAngleForSurface(int p0, eEP_SurfaceType p1, double p2) { }
        public eEP_ErrorsCalCDesForces2D SetCoverOfReinforcementForInnerLeverArmCalc(int p0, double p1, double p2) => default;
        public eEP_ErrorsCalCDesForces2D SetGeomData(int p0, double p1, double p2) => default;
        public eEP_ErrorsCalCDesForces2D SetInnerLeverArm(int p0, double p1, double p2, double p3) => default;
        public eEP_ErrorsCalCDesForces2D SetLayerOfReinforcement(int p0, int p1, double p2, double p3, double p4, double p5, double p6) => default;
        public eEP_ErrorsCalCDesForces2D SetPointOfConcreteDiag(int p0, double p1, double p2) => default;
        public eEP_ErrorsCalCDesForces2D SetPointOfReinforcementDiag(int p0, double p1, double p2) => default;
        public eEP_ErrorsCalCDesForces2D StateOfStress2D(int p0, eEP_SurfaceType p1, ref double p2, ref double p3, out eEP_StressState p4) { p4 = default; return default; }
        public eEP_ErrorsCalCDesForces2D SurfaceNormalForces2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4, out double p5) { p3 = default; p4 = default; p5 = default; return default; }
        public eEP_ErrorsCalCDesForces2D SurfacePrincipalForces2D(int p0, eEP_SurfaceType p1, ref double p2, ref double p3, ref double p4, out double p5, out double p6) { p5 = default; p6 = default; return default; }
        public eEP_ErrorsCalCDesForces2D SurfaceRecalForce2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4, out double p5) { p3 = default; p4 = default; p5 = default; return default; }
        public eEP_ErrorsCalCDesForces2D SurfaceRecalVirtForces2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4, out double p5) { p3 = default; p4 = default; p5 = default; return default; }
        public void SurfaceStress(eEP_SurfaceType p0, double p1, double p2, double p3, out double p4) { p4 = default; }
    }
    /// <summary>The control perimeter calculator; its result has no perimeters.</summary>
    public class EP_CPCalculatorClass : IEP_CPCalculator, IEP_CPResult
    {
        public void AddCssPoint(ref SEP_Point2D p0) { }
        public void AddSlabPoint(ref SEP_Point2D p0) { }
        public IEP_CPResult Calc(double p0, double p1) => this;
        public void ResetAllPoints() { }
        public IEP_CPerimeter GetPerimeter(int p0) => default;
        public int GetPerimetersCount() => default;
        public eEP_Bool GetSegmentCriterionResult() => default;
    }
    public class EP_BarPositionsCalculatorClass : EP_BarPositionsCalculatorProvided, EP_BarPositionsCalculatorRequired, IEP_BarPositionsCalculatorResultsGet
    {
        public void AddAdditionalIndexForEdge(int p0, int p1) { }
        public void AddAdditionalReinfEdge(int p0, int p1, double p2) { }
        public void AddBasicReinfEdge(int p0, int p1, int p2, double p3, int p4, double p5) { }
        public void AddBasicReinfEdgeWithLayers(int p0, int p1, int p2, int p3, int p4, double p5) { }
        public void AddPostProcessedAdditionalForEdge(int p0, int p1, int p2, double p3) { }
        public void AddRequiredAreaForEdge(int p0, double p1) { }
        public void Calculate() { }
        public void CalculateEdgesForCss() { }
        public void Clear() { }
        public void SetBasicReinfParams(int p0, int p1, int p2, double p3, int p4, int p5, int p6) { }
        public void SetCover(double p0, double p1, double p2, double p3) { }
        public void SetCssID(int p0) { }
        public void SetMainDirectionY(int p0) { }
        public void SetSMaxSmin(double p0, double p1) { }
        public void SetStirrupParams(double p0, int p1) { }
        public void AddNumberOfBarsForEdge(int p0, int p1, double p2, double p3) { }
        public void GetBarParams(int p0, int p1, out double p2, out double p3, out double p4, out double p5, out int p6, out int p7, out int p8) { p2 = default; p3 = default; p4 = default; p5 = default; p6 = default; p7 = default; p8 = default; }
        public int GetCalculationEWN(int p0) => default;
        public void GetEWN(int p0, int p1, out int p2) { p2 = default; }
        public int GetNumCalculatedEdges() => default;
        public int GetNumCalculationEWN() => default;
        public void GetParamsForEdge(int p0, out int p1, out int p2, out int p3, out int p4, out int p5, out int p6, out double p7, out double p8, out int p9, out int p10) { p1 = default; p2 = default; p3 = default; p4 = default; p5 = default; p6 = default; p7 = default; p8 = default; p9 = default; p10 = default; }
    }
}
