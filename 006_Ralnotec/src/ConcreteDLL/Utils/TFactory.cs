/*
 * Singleton factory that builds the input objects the concrete toolbox expects from plain double
 * and bool arguments. Each method creates one object, converts indices from double to int and
 * fills the named fields; calls share no state, and the single instance comes from Instance. The
 * integer conversions differ: Convert.ToInt32 rounds to nearest, while the (int) cast in
 * CreateEveryDesignStepCalculationInfoIn truncates.
 */
using Ralnotec.ConcreteDLL.Designer.Wrappers;
using Ralnotec.ConcreteDLL.PlaneDeformation;
using Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter;
using System;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// </summary>
    [IsConst]
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class TFactory
    {
        /// <summary>
        /// The lock and the field are passed by reference to XEP_FactoryHelp.Instance together with
        /// a delegate that builds the single TFactory through the private constructor.
        /// </summary>
        private static readonly object s_myLock = new object();
        private static TFactory s_mySingleton = null;

        private TFactory() { }

        public static TFactory Instance()
        {
            return XEP_FactoryHelp.Instance<TFactory>(ref s_mySingleton, s_myLock,
                () =>
                {
                    return new TFactory();
                });
        }
        public XEP_EveryDesignStepCalculationInWrapper CreateEveryDesignStepCalculationInfoIn(double stepIndex)
        {
            return new XEP_EveryDesignStepCalculationInWrapper()
            {
                StepIndex = (int)stepIndex,
            };
        }

        public TShapeOfStirrupItem CreateTShapeOfStirrupItem(double pointY, double pointZ, double stirrupLinkID)
        {
            // Convert.ToInt32 rounds the link ID to the nearest integer, with halves going to
            // even, so 4.5 becomes 4 and 4.6 becomes 5.
            return new TShapeOfStirrupItem(pointY, pointZ, Convert.ToInt32(stirrupLinkID));
        }

        public TPositionOfStirrupItem CreateTPositionOfStirrupItem(double angleOfStirrupFromAxisX, double numberOfStirrupInDefinedSection, double stirrupDiam, double xPosFromZoneBeg)
        {
            return new TPositionOfStirrupItem(angleOfStirrupFromAxisX, Convert.ToInt32(numberOfStirrupInDefinedSection), stirrupDiam, xPosFromZoneBeg);
        }
        
        public CEP_SortMultiForceIn CreateSortMultiForceIn(
            double DesAddDataID, double ForceIndexSource, double ForceIndexSourceDestination,
            double MethodOfDesign, bool SymmetricReinf, double LimitNormalForce)
        {
                       
            CEP_SortMultiForceIn retVal = new CEP_SortMultiForceIn();

            retVal.DesAddDataID = DesAddDataID;
            retVal.ForceIndexSource = ForceIndexSource;
            retVal.ForceIndexDestination = ForceIndexSourceDestination;
            retVal.SymmetricReinf = SymmetricReinf;
            retVal.LimitNormalForce = LimitNormalForce;

            // MethodOfDesign is compared exactly: 0 gives eAuto, 1 eUniaxialY, 2 eUniaxialZ, and
            // every other value, such as 3, -1 or 1.5, gives eBiaxial.
            if (MethodOfDesign == 0)
            {
                retVal.TypeDesign = CEP_DesignReinf4MultiForceIn.eTypeDesign.eAuto;
            }
            else if (MethodOfDesign == 1)
            {
                retVal.TypeDesign = CEP_DesignReinf4MultiForceIn.eTypeDesign.eUniaxialY;
            }
            else if (MethodOfDesign == 2)
            {
                retVal.TypeDesign = CEP_DesignReinf4MultiForceIn.eTypeDesign.eUniaxialZ;
            }
            else
            {
                retVal.TypeDesign = CEP_DesignReinf4MultiForceIn.eTypeDesign.eBiaxial;
            }

            return retVal;
        }

        public CEP_DesignReinf4MultiForceIn CreateDesignReinf4MultiForceIn(double DesAddDataID, double ForceIndex)
        {
            CEP_DesignReinf4MultiForceIn retVal = new CEP_DesignReinf4MultiForceIn();

            retVal.DesAddDataID = DesAddDataID;
            retVal.SetForceIndex = ForceIndex;
            

            return retVal;
        }
        public CEP_MultiDesignResultKey CreateMultiDesignResultKey(double edgeInx, double layerInx)
        {
            CEP_MultiDesignResultKey val = new CEP_MultiDesignResultKey()
            {
                EdgeInx = Convert.ToInt32(edgeInx),
                LayerInx = Convert.ToInt32(layerInx)
            };

            return val;
        }
        /// <summary>
        /// The overloads set different fields. This one and CreateAddCornerData give a position and
        /// set IsPointPositionValid to true. The next one also sets IsEdgeSelected, and the last
        /// sets only the index and the ratio, leaving the other fields at the defaults of
        /// CAddEdgeData.
        /// </summary>
        public CAddEdgeData CreateAddEdgeData(double IndexOfEdge, double Ypos, double Zpos, double ReinfRatio)
        {
            CAddEdgeData ed = new CAddEdgeData()
            {
                Index = Convert.ToInt32(IndexOfEdge),
                Ypos = Ypos,
                Zpos = Zpos,
                IsPointPositionValid = true,
                ReinfRatio = ReinfRatio,
            };

            return ed;
        }
        public CAddEdgeData CreateAddEdgeData(double IndexOfEdge, double ReinfRatio, bool IsEdgeSelected)
        {
            CAddEdgeData ed = new CAddEdgeData()
            {
                Index = Convert.ToInt32(IndexOfEdge),
                ReinfRatio = ReinfRatio,
                IsEdgeSelected = IsEdgeSelected,
            };

            return ed;
        }

        public CAddEdgeData CreateAddEdgeData(double IndexOfEdge, double ReinfRatio)
        {
            CAddEdgeData ed = new CAddEdgeData()
            {
                Index = Convert.ToInt32(IndexOfEdge),
                ReinfRatio = ReinfRatio,
                
            };

            return ed;
        }

        /// <summary>
        /// Builds the same CAddEdgeData type as the edge overloads, with the corner index stored in
        /// Index after rounding by Convert.ToInt32.
        /// </summary>
        public CAddEdgeData CreateAddCornerData(double IndexOfCorner, double Ypos, double Zpos, double ReinfRatio)
        {
            CAddEdgeData ed = new CAddEdgeData()
            {
                Index = Convert.ToInt32(IndexOfCorner),
                Ypos = Ypos,
                Zpos = Zpos,
                ReinfRatio = ReinfRatio,
                IsPointPositionValid = true,
            };

            return ed;
        }
        
        /// <summary>
        /// Arguments arrive as N, Vy, Vz, Mx, My, Mz and are passed to LoadForce in the order N,
        /// My, Mz, Mx, Vy, Vz; keep this mapping in step if either signature changes.
        /// </summary>
        public LoadForce CreateLoadForce(double N, double Vy, double Vz, double Mx, double My, double Mz)
        {
            return new LoadForce(N, My, Mz, Mx, Vy, Vz);
        }
        /// <summary>
        /// Only the axial force and the two bending moments are given; Mx, Vy and Vz are passed as
        /// 0 in the same positions as in the six-argument overload.
        /// </summary>
        public LoadForce CreateLoadForce(double N, double My, double Mz)
        {
            return new LoadForce(N, My, Mz, 0, 0, 0);
        }

        /// <summary>
        /// The returned input keeps Mode eNotSet until it is set on the object.
        /// </summary>
        public CEP_DesignCalculatinoInfoGeneralInput CreateGeneralInfoInput()
        {
            CEP_DesignCalculatinoInfoGeneralInput val = new CEP_DesignCalculatinoInfoGeneralInput();
            return val;
        }

        /// <summary>
        /// Step and edge indices stay doubles here and are truncated to Int32 only when the input's
        /// Convert runs.
        /// </summary>
        public CEP_OneStepCalculationInfoInput CreateOneStepCalculationInfoInput(double OneStepIndex)
        {
            CEP_OneStepCalculationInfoInput val = new CEP_OneStepCalculationInfoInput()
            {
                OneStepIndex = OneStepIndex
            };
            return val;
        }
        public CEP_OneEdgeCalculationInput CreateOneEdgeCalculationInput(double OneStepIndex, double OneEdgeIndex)
        {
            CEP_OneEdgeCalculationInput val = new CEP_OneEdgeCalculationInput()
            {
                OneStepIndex = OneStepIndex,
                OneEdgeIndex = OneEdgeIndex,
            };
            return val;
        }

        public CEP_MultiDesignLoggerIn CreateLoggerInput()
        {
            CEP_MultiDesignLoggerIn val = new CEP_MultiDesignLoggerIn();
            return val;
        }
        /// <summary>
        /// Only the precision is set; TestPOD keeps its constructor value true.
        /// </summary>
        public CEP_DesignCheckerSettingIn CreateDesignCheckerSetting(double ForceComparePreccision)
        {
            CEP_DesignCheckerSettingIn val = new CEP_DesignCheckerSettingIn()
            {
                ForceComparePreccision = ForceComparePreccision,
            };
            return val;
        }
        public XEP_ReinfDesignSettingInWrapper CreateReinfDesignSetting(double ReinfAsMultiplicationCoeff)
        {
            XEP_ReinfDesignSettingInWrapper val = new XEP_ReinfDesignSettingInWrapper()
            {
                ReinfAsMultiplicationCoeff = ReinfAsMultiplicationCoeff,
            };
            return val;
        }

        public CEdgeSelectionSettingIn CreatedgeSelectionSetting()
        {
            CEdgeSelectionSettingIn val = new CEdgeSelectionSettingIn();
            return val;
        }
        /// <summary>
        /// Only CsID and ForceID are set; the other fields keep the constructor defaults, such as
        /// 0.9 for both factors.
        /// </summary>
        public XEP_InnerLeverArmGeneralIn CreateInnerLeverArmGeneralIn(double CsID, double ForceID)
        {
            XEP_InnerLeverArmGeneralIn val = new XEP_InnerLeverArmGeneralIn()
            {
                CsID = CsID,
                ForceID = ForceID,
            };

            return val;
        }
        /// <summary>
        /// Returns the projection subclass typed as the base class, so callers reach the angle
        /// through IsProjection and GetProjection; the angle is stored after CHelpUtils.ToRad.
        /// </summary>
        public XEP_InnerLeverArmGeneralIn CreateInnerLeverArmGeneralIn(double CsID, double ForceID, double projectionAngle)
        {
            XEP_InnerLeverArmGeneralInProjection val = new XEP_InnerLeverArmGeneralInProjection()
            {
                CsID = CsID,
                ForceID = ForceID,
                ProjectionAngle = CHelpUtils.ToRad(projectionAngle)
            };
            

            return val;
        }

        public XEP_CPInput CreateCPInput()
        {
            return new XEP_CPInput();
        }

    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}   
