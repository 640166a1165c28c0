/*
 * Declares the cross-section reinforcement design service. Add-data records are set up and
 * addressed by a desAddDataID. Design methods take axial force N and moments My and Mz. Getters
 * for designed reinforcement take a HashKey, and practical calculator queries take a
 * keyHashPractCalc. Every numeric parameter, including IDs, indices, counts and switches, is a
 * double, and most results come back as TStructure. A separate multi-force group sorts forces and
 * designs reinforcement for them through CEP_ input and output types.
 */
using System.Collections;
using System.Collections.Generic;
using Ralnotec.ConcreteDLL.Designer.Wrappers;
using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec.ConcreteDLL.Designer
{
    public interface XEP_IDesigner
    {
        /// <summary>
        /// Step information passes through wrapper types in both directions; the three info calls
        /// below each take a matching CEP_ input type.
        /// </summary>
        XEP_EveryDesignStepCalculationOutWrapper EveryDesignStepCalculationInfo(XEP_EveryDesignStepCalculationInWrapper input);
        void ClearAndPrepareForNewCalculation();
        /// <summary>
        /// The settings arrive as object, so their type is not checked at compile time.
        /// </summary>
        void GeneralAlgSetting(object input);
        CEP_DesignCalculatinoInfoGeneral CalculationInfoGeneral(CEP_DesignCalculatinoInfoGeneralInput input);
        CEP_OneStepCalculationInfo OneCalcStepInfo(CEP_OneStepCalculationInfoInput input);
        CEP_OneEdgeCalculationInfo OneCalcEdgeInfo(CEP_OneEdgeCalculationInput input);

        /// <summary>
        /// Multi-force add data binds a DesAddDataID to the CssID of a section, and the setters
        /// below address the record by that same DesAddDataID.
        /// </summary>
        void InitialiseDesignAddData4MultiForce(double DesAddDataID, double CssID);
        void SetAddEdgeData(double DesAddDataID, IList AddEdgeDataArray);
        void SetAddCornerData(double DesAddDataID, IList AddCornerDataArray);
        void SetTypeBiaxialCalc(double DesAddDataID, double TypeBiaxialCalc);
        void SetUniaxialCoef(double DesAddDataID, double UniaxialCoeff);
        CEP_SortMultiForceOut SortMultiForce(CEP_SortMultiForceIn Input);
        CEP_DesignReinf4MultiForceOut DesignMultiReinforcement(CEP_DesignReinf4MultiForceIn Input);
        /// <summary>
        /// Multi-force results are fetched by a CEP_MultiDesignResultKey, not by a double HashKey.
        /// </summary>
        TStructure GetDesignedReinfMulti(CEP_MultiDesignResultKey input);
        CEP_MultiDesignLoggerOut MultiDesignLogger(CEP_MultiDesignLoggerIn input);

        /// <summary>
        /// Two overloads: one binds a CssID, the other takes only the add-data ID.
        /// </summary>
        void InitialiseDesignAddData(double desAddDataID, double CssID);
        void InitialiseDesignAddData(double desAddDataID);
        void SetDiameterAndCover(double desAddDataID, double reinfDiam, double reinfCover);
        void SetOffsetOfLayersOfReinforcement(double desAddDataID, double reinfOffset);
        void SetCoefficientForReinforcementAreaForLayer(double desAddDataID, double CoefAsmax);
        void SetIfCanBeUseUserReinforcement(double desAddDataID, double Use);
        void SetCS2LogFile(double desAddDataID, string FileName);
        void SetMaximalCompressedPortion(double desAddDataID, double compPortion);
        void SetExtraRotationPoint(double desAddDataID, double heightRatio, double strainRatio);
        void SetDesignMaterialDiagram(double desAddDataID, IList Diagram);
        /// <summary>
        /// These three setters take the parent desAddDataID plus a second ID for the uniaxial,
        /// general-edge or corner record. The record's data comes as an untyped IList, and each
        /// setter returns a double.
        /// </summary>
        double SetDesignUniaxialAddData(double desAddDataID, double desUniaxialAddDataID, IList uniaxialAddEdgeData);
        double SetEdgeAddDataGen(double desAddDataID, double desGeneralAddDataID, IList generalAddEdgeData);
        double SetCornerAddData(double desAddDataID, double desCornerAddDataID, IList generalAddCornerData);
        TStructure GetInfoAboutCorner(double CssID, double cornerIndex);

        /// <summary>
        /// Designed results form an edge-then-layer hierarchy under one HashKey: edge and per-edge
        /// layer counts pair with getters taking EdgeIndex and layerIndex.
        /// </summary>
        double GetNumberOfEdgesWithDesignedReinforcement(double HashKey);
        TStructure GetDesignedReinforcementInfoForEdge(double HashKey, double EdgeIndex);
        double GetNumberOfLayersWithReinforcementForEdges(double HashKey, double edgeIndex);
        TStructure GetDesignedReinforcementInfoForLayerOfEdge(double HashKey, double EdgeIndex, double layerIndex);

        /// <summary>
        /// Each design family has a form taking desAddDataID with its edge or corner add data. The
        /// general-axis, biaxial, general and corner families also have a short form; for example,
        /// DesignReinforcementGeneral(N, My, Mz) drops both the add-data ID and
        /// desGeneralEdgeAddData.
        /// </summary>
        TStructure DesignReinforcementUniaxialAroundGeneralAxis(double desAddDataID, double N, double My, double Mz, double Alpha, double desUniaxEdgeAddData);
        TStructure DesignReinforcementUniaxialAroundGeneralAxis(double N, double My, double Mz, double Alpha);
        /// <summary>
        /// The Y and Z variants take a single moment and have no short overload.
        /// </summary>
        TStructure DesignReinforcementUniaxialAroundYAxis(double desAddDataID, double N, double My, double desUniaxEdgeAddData);
        TStructure DesignReinforcementUniaxialAroundZAxis(double desAddDataID, double N, double Mz, double desUniaxEdgeAddData);
        TStructure DesignReinforcementGeneralBiaxial(double desAddDataID, double N, double My, double Mz, double biaxCoef, double desGeneralEdgeAddData);
        TStructure DesignReinforcementGeneralBiaxial(double N, double My, double Mz, double biaxCoef);
        TStructure DesignReinforcementGeneral(double desAddDataID, double N, double My, double Mz, double desGeneralEdgeAddData);
        TStructure DesignReinforcementGeneral(double N, double My, double Mz);
        TStructure DesignReinforcementCorner(double desAddDataID, double N, double My, double Mz, double desGeneralCornerAddData);
        TStructure DesignReinforcementCorner(double N, double My, double Mz);
        /// <summary>
        /// Layer variants add numberOfLayers to the matching uniaxial, biaxial or general call.
        /// </summary>
        TStructure DesignUniaxialGenLayers(double desAddDataID, double N, double My, double Mz, double Alpha, double numberOfLayers, double desUniaxEdgeAddData);
        TStructure DesignReinforcementGeneralBiaxialLayers(double desAddDataID, double N, double My, double Mz, double biaxCoef, double numberOfLayers, double desGeneralEdgeAddData);
        TStructure DesignReinforcementGeneralLayers(double desAddDataID, double N, double My, double Mz, double numberOfLayers, double desGeneralEdgeAddData);

        double GetNumberOfEdgesOfWholeCrossSection(double CssID);
        double GetNumberOfEdgesOfWholeCrossSection();
        TStructure GetInfoAboutEdgeOfCrossSection(double EdgeIndex);
        void AutoEdgeReinfRatio(double N, double My, double Mz, double fck);
        TStructure GetInfoAboutEdgeOfCrossSection(double CssID, double EdgeIndex);
        TStructure GetIndexesOfEdgesWithDesignedReinforcementFromUniaxialDesign(double HashKey);
        /// <summary>
        /// Takes the same forces and fck as AutoEdgeReinfRatio, but for one edge of a given CssID,
        /// and returns a double.
        /// </summary>
        double CalculateReinfRatioForEdge(double CssID, double edgeIndex, double N, double My, double Mz, double fck);

        /// <summary>
        /// Two ways to build a practical calculator: with one distance, diameter, spacing and
        /// cover, or with a minimum spacing and per-edge data in an IList. The queries that follow
        /// take keyHashPractCalc and an edge index.
        /// </summary>
        TStructure CreatePracticalCalculator(double CssID, double distance, double diameter, double minBarsSpacing, double cover);
        TStructure CreatePracticalCalculator(double CssID, double minBarsSpacing, IList PractCalcData);
        void SetAreasOfReinforcementForEdgeForPracticalCalculator(double keyHash, IList reinfArea);
        double OptReinfDiamOnEdge(double keyHashPractCalc, double edgeIndex);
        double MaxNumberBarsOnEdge(double keyHashPractCalc, double edgeIndex);
        double NumberBarsOnEdge(double keyHashPractCalc, double edgeIndex);
        double SpacingReqReinf(double keyHashPractCalc, double edgeIndex);
        TStructure LengthOfLineForDesign(double keyHashPractCalc, double edgeIndex);
        TStructure AssignReinfToEdge(double CssID, double reinfCoordY, double reinfCoordZ);
        /// <summary>
        /// The only method returning List&lt;object&gt;; the area type and the minimum number are
        /// passed as doubles.
        /// </summary>
        List<object> ArrayReqReinf(double keyHashPractCalc, double edgeIndex, double typeArea, double minNumber);

        void SetDifferentDiameterAndCoverForEdges(double desAddDataID, IList AddEdgeData);
        void CreateRealBarsAfterDesignOfReinf(double desAddDataID);
        TStructure GetPositionOfReinforcementForEdge(double HashKey, double EdgeIndex);
        TStructure GetPositionOfReinforcementForLayerOfEdge(double HashKey, double EdgeIndex, double layerIndex);
        double GetHeightOfCompressionZone4DesignedReinf(double HashKey);
        double GetEffectiveHeigthOfCrossSection4DesignedReinf(double HashKey);
        TStructure GetInnerLeverArm4DesignedReinf(double HashKey);

        /// <summary>
        /// These take no add-data ID. SetDesignMaterial takes a List&lt;object&gt;, where
        /// SetDesignMaterialDiagram takes an IList together with an ID.
        /// </summary>
        void SetAddData(double Diameter, double Cover);
        void SetDesignMaterial(List<object> Diagram);
        void ClearReinfDiagram();
    }
}
