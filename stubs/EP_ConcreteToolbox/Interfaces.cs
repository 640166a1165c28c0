// Stand-in for the native concrete cross-section engine (COM interop assembly Interop.EP_ConcreteToolboxLib).
// The engine's COM interfaces: only the members the project calls.
namespace Interop.EP_ConcreteToolboxLib
{
    public interface EP_AddData4CrossSectionEngine
    {
        SEP_AddData4CrossSectionEngineOut AddData4CrossSectionEngine(ref SEP_AddData4CrossSectionEngineIn p0);
    }
    public interface EP_BarPositionsCalculatorProvided : IEP_BarPositionsCalculatorProvided { }
    public interface EP_BarPositionsCalculatorRequired : IEP_BarPositionsCalculatorRequired { }
    public interface EP_Esa1DCalculator : IEP_Esa1DCalculator
    {
        EP_AddData4CrossSectionEngine GetAddData4CrossSectionEngine();
        void ClearAndPrepareForNewCalculation();
        int FindCrossSection(int p0);
        EP_CSECreator GetCSECreator();
        EP_GeneralCalcAndRes GetGeneralCalcAndRes();
        EP_ModificationCalcAndRes GetModificationCalcAndRes();
        EP_StirrupCalcAndRes GetStirrupCalcAndres();
        EP_StirrupCalculatorCalcAndRes GetStirrupCalculatorCalcAndRes();
        EP_StirrupCreator GetStirrupCreator();
        EP_TorsionCalcAndRes GetTorsionCalcAndres();
    }
    public interface EP_EsaCalculators : IEP_EsaCalculators
    {
        IEP_CPCalculator GetCPCalculator();
        EP_Diagnostics GetDiagnostics();
        EP_Esa1DCalculator GetEsa1DCalculator();
        EP_InteractionDiagram GetInteractionDiagram();
        IEP_SectReinfDesigner GetSectReinfDesigner();
    }
    public interface IEP_BarPositionsCalculatorProvided
    {
        void AddAdditionalIndexForEdge(int p0, int p1);
        void AddAdditionalReinfEdge(int p0, int p1, double p2);
        void AddBasicReinfEdge(int p0, int p1, int p2, double p3, int p4, double p5);
        void AddBasicReinfEdgeWithLayers(int p0, int p1, int p2, int p3, int p4, double p5);
        void AddPostProcessedAdditionalForEdge(int p0, int p1, int p2, double p3);
        void AddRequiredAreaForEdge(int p0, double p1);
        void Calculate();
        void CalculateEdgesForCss();
        void Clear();
        void SetBasicReinfParams(int p0, int p1, int p2, double p3, int p4, int p5, int p6);
        void SetCover(double p0, double p1, double p2, double p3);
        void SetCssID(int p0);
        void SetMainDirectionY(int p0);
        void SetSMaxSmin(double p0, double p1);
        void SetStirrupParams(double p0, int p1);
    }
    public interface IEP_BarPositionsCalculatorRequired
    {
        void AddBasicReinfEdge(int p0, int p1, int p2, double p3, int p4, double p5);
        void AddNumberOfBarsForEdge(int p0, int p1, double p2, double p3);
        void Calculate();
        void Clear();
        void SetBasicReinfParams(int p0, int p1, int p2, double p3, int p4, int p5, int p6);
        void SetCover(double p0, double p1, double p2, double p3);
        void SetCssID(int p0);
        void SetMainDirectionY(int p0);
        void SetSMaxSmin(double p0, double p1);
        void SetStirrupParams(double p0, int p1);
    }
    public interface IEP_BarPositionsCalculatorResultsGet
    {
        void GetBarParams(int p0, int p1, out double p2, out double p3, out double p4, out double p5, out int p6, out int p7, out int p8);
        int GetCalculationEWN(int p0);
        void GetEWN(int p0, int p1, out int p2);
        int GetNumCalculatedEdges();
        int GetNumCalculationEWN();
        void GetParamsForEdge(int p0, out int p1, out int p2, out int p3, out int p4, out int p5, out int p6, out double p7, out double p8, out int p9, out int p10);
    }
    public interface IEP_EsaCalculators
    {
        EP_BarPositionsCalculatorProvided GetBarsPositionCalculatorProvided();
        EP_BarPositionsCalculatorRequired GetBarsPositionCalculatorRequired();
        IEP_Esa2DCalculator GetEsa2DCalculator();
    }
    public interface EP_CSECreator
    {
        void AddCSEPoint(double p0, double p1);
        void AddConcMaterialDiagramPoint(double p0, double p1);
        SEP_AddCseDataOut AddCseData(SEP_AddCseDataIn p0);
        void AddCseItem(SEP_CseItem p0);
        void AddFibre(double p0, double p1, int p2);
        void AddPoint4RegionCSS(double p0, double p1);
        void AddReinfBarWithArea(double p0, double p1, double p2, double p3);
        void AddReinfMaterialDiagramPoint(double p0, double p1);
        void ClearStirrupsFromCSE(int p0);
        int CopyCSE(int p0, int p1);
        int CreateCSE();
        void CreateCSEFromCS2File(int p0, string p1, out int p2);
        SEP_CseCreationOut CreateCseData(SEP_CseCreationIn p0);
        int CreateCseFromRegionPoints(int p0, int p1);
        int CreateRegionFromCss(int p0, ref SEP_RegionCalcInput p1);
        void DeleteAllPointsRegionCSS();
        SEP_Point2D GetPoint4IndexFromRegionCSS(int p0);
        SEP_MoveCseOut MoveCseData(SEP_MoveCseIn p0);
        void PrepareCseData(SEP_CsePreparationData p0);
        void SetCSEId(int p0);
        void SetFibresToCSE(int p0);
        void SetStirrupToCSE(int p0, int p1);
    }
    public interface EP_CssGeometric
    {
        SEP_CutCseOut CutCse(ref SEP_Point2D p0, double p1);
        SEP_Point2D GetPoint4CutCse(int p0);
        void GetProjectionPoints(double p0, ref SEP_ProjectionPointsOut p1);
    }
    public interface EP_Diagnostics
    {
        long GetCurrentThreadId();
    }
    public interface EP_GeneralCalcAndRes
    {
        void AddDiagramPoint(double strain, double stress, int comp);
        void AddPolygonPoint(double y, double z, int comp);
        double AngleShearForceResultant(double p0, double p1);
        void GetGravityCenterOfPolygon(out double p0, out double p1);
        void GetPointProjection(ref SEP_Point2D p0, double p1, ref SEP_Point2D p2, ref SEP_Point2D p3);
        double GetStressFromStrain(double p0);
        eEP_PointPositionInPolygon IsPointInGeneralCalcAndResPolygon(double p0, double p1);
        void ResetDiagram();
        void ResetPolygon();
        double ShearForceResultant(double p0, double p1);
    }
    public interface EP_InteractionDiagram
    {
        void GetIntersectionWithInteractionDiagram2D(ref SEP_Key2DID p0, ref SEP_Intersect2DIDDef p1, out int p2, out SEP_IntDiagPointProj p3, out SEP_IntDiagPointProj p4);
        void GetIntresectionsWith3DInterActionDiagram(ref SEP_Key3DID p0, ref SEP_Intersect3DIDDef p1, out int p2, out SEP_IntDiagPoint p3, out SEP_IntDiagPoint p4);
        void GetNumberOfPointsInGeneralCutWith3DInterDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, out int p2);
        void GetNumberOfPointsInHorizontalCutWith3DInterDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, out int p2);
        void GetNumberOfPointsInVerticalCutWith3DInterDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, out int p2);
        int GetNumberOfPointsOfInteractionDiagram(ref SEP_Key2DID p0);
        void GetPlaneOfDeformationOfInteractionDiagram(ref SEP_Key2DID p0, int p1, out double p2, out double p3, out double p4);
        void GetPointOfGeneralCutWith3DInteractionDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, int p2, out SEP_IntDiagPoint p3);
        void GetPointOfHorizontalCutWith3DInteractionDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, int p2, out SEP_IntDiagPoint p3);
        void GetPointOfInteractionDiagram(ref SEP_Key2DID p0, int p1, out SEP_IntDiagPointProj p2);
        void GetPointOfInteractionDiagram3D(ref SEP_Key2DID p0, int p1, out SEP_IntDiagPoint p2);
        void GetPointOfVerticalCutWith3DInteractionDiagram(ref SEP_Key3DID p0, ref SEP_IDCut3Ddef p1, int p2, out SEP_IntDiagPoint p3);
        void GetProjectedPlaneOfDeformationOfInteractionDiagram(ref SEP_Key2DID p0, int p1, out double p2, out double p3);
        void GetResistanceMomentAndResistanceForce(ref SEP_Key2DID p0, ref SEP_Intersect2DIDDef p1, out SEP_IntDiagPointProj p2);
        void GetResistanceMomentsAndResistanceForceFromInteractionDiagram3D(ref SEP_Key3DID p0, ref SEP_Intersect3DIDDef p1, out SEP_IntDiagPoint p2);
        void InitialiseInteractionDiagramAddData(int p0);
        void SetExtraRotationPoint(int p0, double p1, double p2);
        void SetMaximalCompressedPortion(int p0, double p1);
        void SetNumberOfCutsOfInteractionDiagram3D(int p0, int p1);
        void SetNumberOfPointInDiagramCut(int p0, int p1);
    }
    public interface EP_ModificationCalcAndRes
    {
        void AddArrayOfReinforcement(SEP_ArrayOfReinforcementItem item);
        void AddReinfMaterialDiagramPoint4ModficationWithArrayOfReinf(double p0, double p1);
        eEP_ModificationResult ModifyCssWithArrayOfReinforcement(int p0, eEP_ArrayOfReinfModificationType p1, eEP_ArrayOfReinfWDType p2);
    }
    public interface EP_SectCharacteristicCalcAndRes
    {
        void Calculate(object type, double dy, double dz, double alphaRad);
        void GetCentreOfGravityConcreteCompressionArea(out double p0, out double p1);
        void GetCentreOfGravityConcreteTensionArea(out double p0, out double p1);
        void GetCentreOfGravityReinfCompressionArea(out double p0, out double p1);
        void GetCentreOfGravityReinfTensionArea(out double p0, out double p1);
        double GetConcreteCompressionArea();
        double GetConcreteTensionArea();
        double GetReinfCompressionArea();
        double GetReinfTensionArea();
        SEP_CssCharacteristics GetSectionCharacteristics(object charType, object stiffnessType);
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
    }
    public interface EP_SectForcesCalcAndRes
    {
        void Calculate(eEP_TypeForces p0);
        void CalculateCrackingForces(eEP_TypeCrackingForces p0, double p1);
        void CalculateForcesFromEquilibriumOfPlane(double p0, double p1, double p2);
        void GetForces(out double p0, out double p1, out double p2, out double p3, out double p4, out double p5);
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
    }
    public interface EP_SectPODAndHeightOfCalcAndRes : IEP_SectPODAndHeightOfCalcAndRes { }
    public interface EP_SectRegionDataCalcAndRes
    {
        void Calculate(ref SEP_RegionCalcInput p0, eEP_CSCHRegionCalcType p1);
        SEP_ArrayOfReinforcementItem GetArrayOfReinforcement(int index, eEP_CSCHRegionCalcType calcType);
        int GetArrayOfReinforcementSize(eEP_CSCHRegionCalcType p0);
        double GetCssHeigth(double p0);
        SEP_CssCharacteristics GetRegionCSCH(eEP_CSCHRegionCalcType calcType);
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
    }
    public interface EP_SectReinfSpacingAndCoverCalcAndRes
    {
        void Calculate(ref SEP_ReinfSpacingAndCoverInput p0);
        double CoverReinf(ref SEP_ReinfCoverInput p0);
        SEP_ReinfSpacingInfoOut ReinfSpacingInfo(ref SEP_ReinfSpacingInfoInput p0);
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
    }
    public interface EP_SectShearCalcAndRes
    {
        void Calculate(eEP_ShearCalcType p0, eEP_ShearCalculatorWidth4ShearCalculationMode p1);
        double EffectiveHeigthProjection(double p0, double p1);
        SEP_Point2D GetWidthCssForShearCutPoint(eEP_ShearCalculatorWidth4ShearCalculationMode p0, int p1);
        long GetWidthCssForShearCutPointsCount(eEP_ShearCalculatorWidth4ShearCalculationMode p0);
        double InnerLeverArmPartNegProjection(double p0, double p1, eEP_InnerLeverMode p2);
        double InnerLeverArmPartPosProjection(double p0, double p1, eEP_InnerLeverMode p2);
        double InnerleverArmProjection(double p0, double p1, eEP_InnerLeverMode p2);
        void PositionWidthCssForShear2(out double p0, out double p1);
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
        double WidthCssForShear();
        SEP_WidthCssForShearDetailedOut WidthCssForShearDetailed();
        double WidthCssGeneral(ref SEP_Point2D p0, double p1);
    }
    public interface EP_SectStressStrainCalcAndRes
    {
        void Calculate();
        int GetCountCsePoints();
        int GetCountFibresConcrete();
        int GetCountFibresReinforcement();
        double GetExtremeStrainOfConcreteMax();
        double GetExtremeStrainOfConcreteMin();
        double GetExtremeStrainOfReinfMax();
        double GetExtremeStrainOfReinfMin();
        double GetExtremeStressOfConcreteMax();
        double GetExtremeStressOfConcreteMin();
        double GetExtremeStressOfReinfMax();
        double GetExtremeStressOfReinfMin();
        double GetFiberReinfDiameter(int p0);
        double GetFibreComponentIDConcrete(int p0);
        double GetFibreExtremeStrainMax();
        double GetFibreExtremeStrainMin();
        double GetFibreExtremeStressMax();
        double GetFibreExtremeStressMin();
        void GetFibrePositionConcrete(int p0, out double p1, out double p2);
        void GetFibrePositionReinf(int p0, out double p1, out double p2);
        double GetLimitStrainOfConcrete(int p0);
        double GetLimitStrainOfReinf(int p0);
        double GetLimitStressOfConcrete(int p0);
        double GetLimitStressOfReinf(int p0);
        void GetPointCsePosition(int p0, out double p1, out double p2);
        double GetReinfExtremeStrainMax();
        double GetReinfExtremeStrainMin();
        double GetReinfExtremeStressMax();
        double GetReinfExtremeStressMin();
        double GetStrainOfConcrete(int p0);
        double GetStrainOfReinf(int p0);
        double GetStressOfConcrete(int p0);
        double GetStressOfReinf(int p0);
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
    }
    public interface EP_SectTorsionCalcAndRes
    {
        double AdditionalStrainReinf(double p0);
        void Calculate();
        double ParameterAkFromEffRectCss(double p0);
        double ParameterAkFromTorGenCss();
        double ParameterUkFromEffRectCss(double p0);
        double ParameterUkFromTorGenCss();
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
    }
    public interface EP_StirrupCalcAndRes
    {
        void AddStirrupPoint4TransverseSpacing(double p0, double p1, int p2);
        void ClearTransverseSpacing();
        long NumberOfStirrupLinks(int p0, ref SEP_Point2D p1, double p2);
        double TransverseSpacingMax();
    }
    public interface EP_StirrupCalculatorCalcAndRes
    {
        void AddPositionOfStirrupItem(ref SEP_PositionOfStirrupItem p0);
        void AddShapeOfStirrupItem(ref SEP_ShapeOfStirrupItem p0);
        int CreateStirrupZone(ref SEP_CreateStirrupZoneData p0);
        int DoCalculateStirrupsAroundSection(double p0, double p1, double p2, int p3);
        void GetStirrupsAroundSectionItem(int p0, out SEP_StirrupsAroundSectionItem p1);
        void GetStirrupsCharInSection(double p0, double p1, double p2, int p3, eEP_StirrupCalculatorMode p4, int p5, out SEP_StirrupsCharInSection p6);
        void PrepareStirrupCalculatorCalcAndRes();
    }
    public interface EP_StirrupCreator
    {
        void AddStirrupPoint(double p0, double p1);
        long CreateStirrup();
        long CreateStirrupForTorsion();
        void NewBranch();
        void SetAddData4Stirrups(ref SEP_StirrupPartAddData p0);
    }
    public interface EP_TorsionCalcAndRes
    {
        void AddPolygonPoint_TorsionCalcAndRes(double p0, double p1, int p2);
        eEP_CssCreationResult CreateEffRectCssForTorsion(int p0, int p1);
        eEP_CssCreationResult CreateGeneralCssForTorsion(int p0, int p1, int p2, double p3);
        SEP_Point2D GetPointPolygonCssForTorsion(int p0);
        double LongReinAreaForTorsion(int p0, int p1, double p2);
        double MinDistReinfInsideStirrup(int p0, int p1, double p2);
        double ParameterAkFromPolygon();
        double ParameterUkFromPolygon();
        void PolygonCssForTorsion(int p0, int p1, double p2, eEP_Polygon4TorsionType p3, out int p4);
        void ResetPolygon_TorsionCalcAndRes();
    }
    public interface IEP_CPCalculator
    {
        void AddCssPoint(ref SEP_Point2D p0);
        void AddSlabPoint(ref SEP_Point2D p0);
        IEP_CPResult Calc(double p0, double p1);
        void ResetAllPoints();
    }
    public interface IEP_CPResult
    {
        IEP_CPerimeter GetPerimeter(int p0);
        int GetPerimetersCount();
        eEP_Bool GetSegmentCriterionResult();
    }
    public interface IEP_CPerimeter
    {
        double GetArea();
        SEP_Point2D GetCentroid();
        int GetCurveNumber();
        SEP_Point2D GetCurvePoint(int p0, int p1);
        double GetEx();
        double GetEy();
        double GetLength();
        int GetPointNumber(int p0);
        eEP_PerimeterType GetType();
        double GetWx();
        double GetWy();
    }
    public interface IEP_Esa1DCalculator
    {
        object GetCalculationAndResultsInterface(int cssId, eEP_TypeResults1D type);
    }
    public interface IEP_Esa2DCalculator
    {
        void CalculateAngleOfPrincipalValues(double p0, double p1, double p2, out double p3);
        void CalculatePrincipalValues(double p0, double p1, double p2, out double p3, out double p4);
        eEP_ErrorsCalCDesForces2D ConcreteStrutAngle2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3);
        eEP_ErrorsCalCDesForces2D CreateCSOnElementInDirection(int p0, double p1, int p2);
        eEP_ErrorsCalCDesForces2D CreateCalculatorForCompDesignForces(int p0, double p1, double p2, double p3, double p4, double p5, double p6, eEP_OptimisationStrategy p7, out int p8);
        eEP_ErrorsCalCDesForces2D DimensionalForces2D_1(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4);
        eEP_ErrorsCalCDesForces2D DimensionalForces2D_2(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4);
        eEP_ErrorsCalCDesForces2D DimensionalForces2D_Con(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4);
        eEP_ErrorsCalCDesForces2D FirstPrincipalSurfaceForceAngle2D(int p0, eEP_SurfaceType p1, ref double p2, ref double p3, ref double p4, out double p5);
        eEP_ErrorsCalCDesForces2D GetDataFromRecalculatedLayer(int p0, int p1, double p2, out double p3, out double p4, out double p5, out double p6, out int p7, out double p8, out double p9, out double p10, out double p11);
        eEP_ErrorsCalCDesForces2D GetInnerLeverArm2D(int p0, ref SEP_InternalForces2D p1, out double p2);
        eEP_ErrorsCalCDesForces2D GetInnerLeverArmAboveCenter2D(int p0, ref SEP_InternalForces2D p1, out double p2);
        eEP_ErrorsCalCDesForces2D GetInnerLeverUnderCenterArm2D(int p0, ref SEP_InternalForces2D p1, out double p2);
        eEP_ErrorsCalCDesForces2D GetNumberOfLayersOnElement(int elemId, out int count);
        eEP_ErrorsCalCDesForces2D GetNumberOfReinfBarsOnElementInDirection(int p0, double p1, out int p2);
        eEP_ErrorsCalCDesForces2D GetReinforcementBar(int p0, int p1, out double p2, out double p3, out double p4, out double p5);
        eEP_ErrorsCalCDesForces2D InitialiseMaterialDataForElement(int p0);
        void RecalculateToDirection(double p0, double p1, double p2, double p3, out double p4);
        eEP_ErrorsCalCDesForces2D SetAddDataForDimensationForces(out int p0, int p1, double p2, double p3, double p4, double p5, double p6, eEP_OptimisationStrategy p7);
        void SetConcreteStrutAngleForSurface(int p0, eEP_SurfaceType p1, double p2);
        eEP_ErrorsCalCDesForces2D SetCoverOfReinforcementForInnerLeverArmCalc(int p0, double p1, double p2);
        eEP_ErrorsCalCDesForces2D SetGeomData(int p0, double p1, double p2);
        eEP_ErrorsCalCDesForces2D SetInnerLeverArm(int p0, double p1, double p2, double p3);
        eEP_ErrorsCalCDesForces2D SetLayerOfReinforcement(int p0, int p1, double p2, double p3, double p4, double p5, double p6);
        eEP_ErrorsCalCDesForces2D SetPointOfConcreteDiag(int p0, double p1, double p2);
        eEP_ErrorsCalCDesForces2D SetPointOfReinforcementDiag(int p0, double p1, double p2);
        eEP_ErrorsCalCDesForces2D StateOfStress2D(int p0, eEP_SurfaceType p1, ref double p2, ref double p3, out eEP_StressState p4);
        eEP_ErrorsCalCDesForces2D SurfaceNormalForces2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4, out double p5);
        eEP_ErrorsCalCDesForces2D SurfacePrincipalForces2D(int p0, eEP_SurfaceType p1, ref double p2, ref double p3, ref double p4, out double p5, out double p6);
        eEP_ErrorsCalCDesForces2D SurfaceRecalForce2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4, out double p5);
        eEP_ErrorsCalCDesForces2D SurfaceRecalVirtForces2D(int p0, eEP_SurfaceType p1, ref SEP_InternalForces2D p2, out double p3, out double p4, out double p5);
        void SurfaceStress(eEP_SurfaceType p0, double p1, double p2, double p3, out double p4);
    }
    public interface IEP_SectPODAndHeightOfCalcAndRes
    {
        void Calculate();
        double CurvatureRes();
        double CurvatureY();
        double CurvatureZ();
        double GetAlphaOfNeutralAxis();
        double GetBalanceHeighCompressionZone();
        void GetCompressivePartOfCssPoint(int p0, out SEP_Point2D p1);
        int GetCountCompressivePartOfCssPoint();
        void GetCountIntersectionPoints(out int p0);
        int GetCountTensilePartOfCssPoint();
        double GetEffectHeight4Param(double p0);
        void GetEquilibriumOfPlane(out double p0, out double p1, out double p2);
        double GetHeightOfCompressionZone();
        double GetInnerLevelArm();
        double GetInnerLevelArm4Param(double p0, eEP_InnerLeverMode p1);
        void GetIntersectionPointOfNeuAxisWithPolygon(int p0, out double p1, out double p2);
        double GetLimitHeighCompressionZone();
        void GetTensilePartOfCssPoint(int p0, out SEP_Point2D p1);
        SEP_InnerLeverArmOut InnerLeverArmGeneral(ref SEP_InnerLeverArmIn p0);
        double InnerLeverArmPartNeg(double p0, eEP_InnerLeverMode p1);
        double InnerLeverArmPartPos(double p0, eEP_InnerLeverMode p1);
        void SetLoadForces(double p0, double p1, double p2, double p3, double p4, double p5);
        double TranslationX();
    }
    public interface IEP_SectReinfDesigner
    {
        void AddRealDesignedBarsToCSS(int p0);
        eEP_DesignReinfError AssignRebarPointToEdge(int p0, double p1, double p2, out int p3, out double p4);
        void AutoEdgeReinfRatio(int p0, double p1, double p2, double p3, double p4);
        eEP_DesignReinfError CalculateLengthOfLineForDesign(int p0);
        eEP_DesignReinfError CalculateMaxNumberBarsOnEdge(int p0);
        eEP_DesignReinfError CalculateSpacingReqReinf(int p0);
        void ClearAndPrepareForNewCalculation();
        void ClearReinfDiagramInDesignAddData(int p0);
        eEP_DesignReinfError CreatePracticalCalculator(int p0, out int p1);
        eEP_DesignReinfError CreateRealRebarsOnEgde(int p0, int p1, double p2);
        int DesignBiaxialLayers(int p0, int p1, double p2, double p3, double p4, double p5, int p6, out eEP_DesignReinfError p7);
        SEP_DesignCalculatinoInfoOut DesignCalculatinoInfo(SEP_DesignCalculatinoInfoIn p0);
        int DesignGeneralLayers(int p0, int p1, double p2, double p3, double p4, int p5, out eEP_DesignReinfError p6);
        SEP_DesignReinf4MultiForceOut DesignMultiReinforcement(SEP_DesignReinf4MultiForceIn p0);
        int DesignReinforcementCorner(int p0, int p1, double p2, double p3, double p4, out eEP_DesignReinfError p5);
        int DesignReinforcementGeneral(int p0, int p1, double p2, double p3, double p4, out eEP_DesignReinfError p5);
        int DesignReinforcementGeneralBiaxial(int p0, int p1, double p2, double p3, double p4, double p5, out eEP_DesignReinfError p6);
        int DesignReinforcementUniaxialAroundGeneralAxisNew(int p0, int p1, double p2, double p3, double p4, double p5, out eEP_DesignReinfError p6);
        int DesignReinforcementUniaxialAroundYAxis(int p0, int p1, double p2, double p3, out eEP_DesignReinfError p4);
        int DesignReinforcementUniaxialAroundZAxis(int p0, int p1, double p2, double p3, out eEP_DesignReinfError p4);
        int DesignUniaxialGenLayers(int p0, int p1, double p2, double p3, double p4, double p5, int p6, out eEP_DesignReinfError p7);
        SEP_EveryDesignStepCalculationOut EveryDesignStepCalculationInfo(SEP_EveryDesignStepCalculationIn p0);
        void GeneralAlgSetting(ref SEP_GeneralAlgSettingIn p0);
        void GetAutoEdgeReinfRatioForEdgeofCS(int p0, int p1, double p2, double p3, double p4, double p5, out double p6);
        SEP_DesignedReinfMultiOut GetDesignedReinfMulti(SEP_MultiDesignResultKey p0);
        void GetDesignedReinforcementInfoForEdge(int p0, int p1, out double p2, out double p3, out double p4, out eEdgeStressState p5);
        eEP_DesignReinfError GetDesignedReinforcementInfoForLayerOfEdge(int p0, int p1, int p2, out double p3, out double p4, out double p5, out eEdgeStressState p6);
        eEP_DesignReinfError GetDiameterForReinforcedEdge(int p0, int p1, out double p2);
        eEP_DesignReinfError GetEffectiveHeigthOfCrossSection4DesignedReinf(int p0, out double p1);
        void GetForce4MutliDesing(ref SEP_Force4MutliDesingContext p0);
        eEP_DesignReinfError GetHeightOfCompressionZone4DesignedReinf(int p0, out double p1);
        void GetIndexesOfEdgesWithDesignedReinforcementFromUniaxialDesign(int p0, out int p1, out int p2);
        void GetInfoAboutCornerOfCrossSection(int p0, int p1, out int p2, out double p3, out double p4);
        void GetInfoAboutEdgeOfCrossSection(int p0, int p1, out int p2, out int p3, out int p4);
        SEP_InfoAboutEdgeOfCrossSectionOut GetInfoAboutEdgeOfCrossSectionNew(int p0, int p1);
        eEP_DesignReinfError GetInfoForIthRealRebarEdge(int p0, int p1, int p2, out double p3, out double p4, out double p5, out double p6);
        eEP_DesignReinfError GetInnerLeverArm4DesignedReinf(int p0, out double p1, out double p2, out double p3);
        eEP_DesignReinfError GetLengthOfLineForDesign(int p0, int p1, out double p2, out double p3, out double p4, out double p5, out double p6);
        eEP_DesignReinfError GetMaxNumberBarsOnEdge(int p0, int p1, out double p2);
        int GetMultiDesignHashKey();
        eEP_DesignReinfError GetNumberBarsOnEdge(int p0, int p1, out double p2);
        void GetNumberOfEdgesOfWholeCrossSection(int p0, out int p1);
        void GetNumberOfEdgesWithDesignedReinforcement(int p0, out int p1);
        void GetNumberOfLayersOfReinforcementForEdge(int p0, int p1, out int p2);
        eEP_DesignReinfError GetNumberOfRealRebarsForEdge(int p0, int p1, out int p2);
        eEP_DesignReinfError GetOptimisedDiameterOfReinforcementForEdge(int p0, int p1, out double p2);
        eEP_DesignReinfError GetPositionOfReinforcementInfoForEdge(int p0, int p1, out double p2, out double p3);
        eEP_DesignReinfError GetPositionOfReinforcementInfoForLayerOfEdge(int p0, int p1, int p2, out double p3, out double p4);
        eEP_DesignReinfError GetSpacingReqReinf(int p0, int p1, out double p2);
        void InitialiseDesignAddData(int p0, int p1);
        void InitialiseDesignAddData4MultiForce(ref SEP_IniDesignAddData4MultiForceContext p0);
        void InitialiseDesignCornerAddData(int p0, int p1);
        void InitialiseDesignEdgeAddData(int p0, int p1);
        void InitialiseForces4MultiForce(ref SEP_InitForcesData4MultiForceContext p0);
        SEP_MultiDesignLoggerOut MultiDesignLogger(SEP_MultiDesignLoggerIn p0);
        eEP_DesignReinfError OptimiseDiameterOfReinforcementForEdges(int p0);
        void SelectCornerForGeneralDesign(int p0, int p1);
        SEP_AddData4MultiReinfDesignOut SetAddData4MultiReinfDesign(ref SEP_AddData4MultiReinfDesignIn p0);
        void SetAreaOfReinforcementForEdge(int p0, int p1, double p2);
        void SetCS2LogFileForDesign(int p0, string p1);
        void SetCoefficientForReinforcementAreaForCorner(int p0, int p1, double p2);
        void SetCoefficientForReinforcementAreaForEdge(int p0, int p1, double p2);
        void SetCoefficientForReinforcementAreaForLayer(int p0, double p1);
        void SetDiameterAndOffsetIntoDesignAddData(int p0, double p1, double p2);
        eEP_DesignReinfError SetDiameterAndOffsetIntoDesignAddDataForEdge(int p0, int p1, double p2, double p3);
        void SetDistanceFromEgdeIntoDesignAddDataForEdge(int p0, int p1, double p2);
        void SetExtraRotationPoint(int p0, double p1, double p2);
        void SetForce4MutliDesing(ref SEP_Force4MutliDesingContext p0);
        void SetIfCanBeUseUserReinforcement(int p0, int p1);
        void SetMaximalCompressedPortion(int p0, double p1);
        void SetOffsetOfLayersOfReinforcementIntoDesignAddData(int p0, double p1);
        void SetPointOfReinforcementDiagIntoDesignAddData(int p0, double p1, double p2);
        void SetPositionOfReinforcementForEdge(int p0, int p1, double p2, double p3);
        SEP_SortMultiForceOut SortMultiForce(SEP_SortMultiForceIn p0);
    }
}
