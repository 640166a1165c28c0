/*
 * Unpacks the info for one design step from an SEP_DesignCalculatinoInfoOut: the edge count, the
 * force index, how the forces were sorted, which check ran and its outcome per axis, the loading
 * type and designer creation modes, and whether the step was calculated. Each nested enum takes
 * its member values from the matching interop enum, so Convert can cast interop values straight
 * across. Convert copies data only when the result is the success code; otherwise it restores the
 * values the constructor sets and reports eNoData.
 */
using Ralnotec.ConcreteDLL.General.PODdata;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class CEP_OneStepCalculationInfo
    {
        public enum eSortResultType
        {
            eUniaxNoChangingValue = (int)eEP_SortResultType.eEP_UniaxNoChangingValue,
            eUniaxOneChangingValue = (int)eEP_SortResultType.eEP_UniaxOneChangingValue,
            eUniaxTwoChangingValue = (int)eEP_SortResultType.eEP_UniaxTwoChangingValue,
            eBiaxNoChangingValue = (int)eEP_SortResultType.eEP_BiaxNoChangingValue,
            eBiaxOneChangingValue = (int)eEP_SortResultType.eEP_BiaxOneChangingValue,
            eBiaxTwoChangingValue = (int)eEP_SortResultType.eEP_BiaxTwoChangingValue,
            eBiaxThreeChangingValue = (int)eEP_SortResultType.eEP_BiaxThreeChangingValue,
        }

        public enum eDesignCheckType
        {
            eNotDone = (int)eEP_DesignCheckType.eEP_NotDone,
            eFirstForce = (int)eEP_DesignCheckType.eEP_FirstForce,
            eZeroMomentAndNormalForce = (int)eEP_DesignCheckType.eEP_ZeroMomentAndNormalForce,
            eUniaxilCheck = (int)eEP_DesignCheckType.eEP_UniaxilCheck,
            eBiaxialCheck = (int)eEP_DesignCheckType.eEP_BiaxialCheck,
            eForceWithPreviousStepIsSame = (int)eEP_DesignCheckType.eEP_ForceWithPreviousStepIsSame,
        };

        public enum eDesignCheckResultType
        {
            eNotChecked = (int)eEP_DesignCheckResultType.eEP_NotChecked,
            ePointInside = (int)eEP_DesignCheckResultType.eEP_PointInside,
            eFindPreliminaryPositionInside = (int)eEP_DesignCheckResultType.eEP_FindPreliminaryPositionInside,
            eOutside = (int)eEP_DesignCheckResultType.eEP_Outside,
        };

        public enum eLoadingTypeForDesign
        {
            eDefaultNotSet = (int)eEP_LoadingTypeForDesign.eEP_DefaultNotSet,
            eWithoutLoad = (int)eEP_LoadingTypeForDesign.eEP_WithoutLoad,
            ePureTension = (int)eEP_LoadingTypeForDesign.eEP_PureTension,
            ePureCompression = (int)eEP_LoadingTypeForDesign.eEP_PureCompression,
            ePureBendingMomentY = (int)eEP_LoadingTypeForDesign.eEP_PureBendingMomentY,
            eBendingMomentYAndCompression = (int)eEP_LoadingTypeForDesign.eEP_BendingMomentYAndCompression,
            eBendingMomentYAndTension = (int)eEP_LoadingTypeForDesign.eEP_BendingMomentYAndTension,
            ePureBendingMomentZ = (int)eEP_LoadingTypeForDesign.eEP_PureBendingMomentZ,
            eBendingMomentZAndCompression = (int)eEP_LoadingTypeForDesign.eEP_BendingMomentZAndCompression,
            eBendingMomentZAndTension = (int)eEP_LoadingTypeForDesign.eEP_BendingMomentZAndTension,
            ePureBiaxial = (int)eEP_LoadingTypeForDesign.eEP_PureBiaxial,
            eBiaxialAndCompression = (int)eEP_LoadingTypeForDesign.eEP_BiaxialAndCompression,
            eBiaxialAndTension = (int)eEP_LoadingTypeForDesign.eEP_BiaxialAndTension,
        }

        /// <summary>
        /// This nested enum has the same name as
        /// Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode, so inside this class the short
        /// name means the nested one; each member therefore refers to the interop type by its full
        /// namespace to reach the interop values.
        /// </summary>
        public enum eEP_DesignerCreationMode
        {
            eNotSet = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_NotSet,
            eNoDesignType = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_NoDesignType,
            eNoLoaded = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_NoLoaded,
            eUniaxialAroundYAxis = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_UniaxialAroundYAxis,
            eUniaxialAroundZAxis = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_UniaxialAroundZAxis,
            eUniaxialAroundDefinedAxis = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_UniaxialAroundDefinedAxis,
            eBiaxialDesign = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_BiaxialDesign,
            eGeneralEdge = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_GeneralEdge,
            eGeneralOnNormalForce = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_GeneralOnNormalForce,
            eGeneralAroundYAxis = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_GeneralAroundYAxis,
            eGeneralAroundZAxis = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_GeneralAroundZAxis,
            eGeneralAroundDBAxis = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_GeneralAroundDBAxis,
            eGeneralCorner = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_GeneralCorner,
            eAxialForceDesign = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_AxialForceDesign,
            eUniaxialAroundYAxisSymetric = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_UniaxialAroundYAxisSymetric,
            eUniaxialAroundZAxisSymetric = (int)Interop.EP_ConcreteToolboxLib.eEP_DesignerCreationMode.eEP_UniaxialAroundZAxisSymetric,
        }

        /// <summary>
        /// Both hold 0 after construction and after a failed Convert, the same value a real first
        /// index would have, so check Result before relying on them.
        /// </summary>
        public double EdgesCount;
        public double ForceIndex;
        public eSortResultType SortType;
        public eDesignCheckType CheckType;
        /// <summary>
        /// One check outcome per axis, Y and Z, each eNotChecked until a successful Convert fills
        /// it.
        /// </summary>
        public eDesignCheckResultType CheckResultTypeY;
        public eDesignCheckResultType CheckResultTypeZ;
        /// <summary>
        /// LoadingType and the two creation modes are read from the nested m_designerCreationInfo
        /// of the step info; the constructor does not set them, so a new object holds the zero
        /// value of each enum.
        /// </summary>
        public eLoadingTypeForDesign LoadingType;
        public eEP_DesignerCreationMode DesignerCreationModeStart;
        public eEP_DesignerCreationMode DesignerCreationModeEnd;
        public CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult Result;
        public bool WasCalculated;
        /// <summary>
        /// The constructor and a failed Convert each assign a new XEP_OneDesignStepPODDataWrapper;
        /// a successful Convert does not assign this field.
        /// </summary>
        public XEP_OneDesignStepPODDataWrapper PodStepData;

        public CEP_OneStepCalculationInfo()
        {
            EdgesCount = 0;
            ForceIndex = 0;
            SortType = eSortResultType.eUniaxNoChangingValue;
            CheckType = eDesignCheckType.eNotDone;
            CheckResultTypeY = eDesignCheckResultType.eNotChecked;
            CheckResultTypeZ = eDesignCheckResultType.eNotChecked;
            Result = CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eNoData;
            WasCalculated = false;
            PodStepData = new XEP_OneDesignStepPODDataWrapper();
        }

        public void Convert(SEP_DesignCalculatinoInfoOut outPut)
        {
            // The interop result is compared with eSucces cast back to the interop enum; any other
            // code, such as no data or no reinforcement calculator, lands here and is reported as
            // eNoData.
            if(outPut.m_result != (eEP_DesignCalculatinoInfoResult)CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eSucces)
            {
                EdgesCount = 0;
                ForceIndex = 0;
                SortType = eSortResultType.eUniaxNoChangingValue;
                CheckType = eDesignCheckType.eNotDone;
                CheckResultTypeY = eDesignCheckResultType.eNotChecked;
                CheckResultTypeZ = eDesignCheckResultType.eNotChecked;
                Result = CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eNoData;
                WasCalculated = false;
                PodStepData = new XEP_OneDesignStepPODDataWrapper();
                return;
            }
            EdgesCount = outPut.m_oneStepInfo.m_edgesCount;
            ForceIndex = outPut.m_oneStepInfo.m_forceIndex;
            // Example: an m_sortType equal to eEP_BiaxOneChangingValue casts to
            // eBiaxOneChangingValue because both share the same integer.
            SortType = (eSortResultType)outPut.m_oneStepInfo.m_sortType;
            CheckType = (eDesignCheckType)outPut.m_oneStepInfo.m_checkType;
            CheckResultTypeY = (eDesignCheckResultType)outPut.m_oneStepInfo.m_checkResultTypeY;
            CheckResultTypeZ = (eDesignCheckResultType)outPut.m_oneStepInfo.m_checkResultTypeZ;
            LoadingType = (eLoadingTypeForDesign)outPut.m_oneStepInfo.m_designerCreationInfo.m_loadingType;
            DesignerCreationModeStart = (eEP_DesignerCreationMode)outPut.m_oneStepInfo.m_designerCreationInfo.m_creationModeStart;
            DesignerCreationModeEnd = (eEP_DesignerCreationMode)outPut.m_oneStepInfo.m_designerCreationInfo.m_creationModeEnd;

            Result = CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eSucces;
            // WasCalculated is true only for eEP_True; eEP_False or any other eEP_Bool value gives
            // false.
            WasCalculated = outPut.m_oneStepInfo.m_wasCalculated == eEP_Bool.eEP_True;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
