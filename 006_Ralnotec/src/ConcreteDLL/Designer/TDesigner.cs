/*
 * Wraps the concrete toolbox's section reinforcement designer. It turns the loosely typed calls of
 * the XEP_IDesigner surface (double IDs, IList and TStructure key-value items) into typed engine
 * calls, and it packs the engine's out values and result codes back into TStructure maps or
 * wrapper objects. A typical run configures a numbered design add-data set, calls a design method
 * that returns a HashKey, and then uses that HashKey to query edges, layers and bars. Multi-force
 * design first copies load forces from the context's ForceHolder into the engine. Add data 0 is
 * built in the constructor and again after each reset, and the overloads without an add-data ID
 * pass 0. Out values and result codes go through shared scratch fields, so each call overwrites
 * what the previous call left there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralnotec.ConcreteDLL.General;
using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec.ConcreteDLL.Designer
{
    /// <summary>
    /// TDesigner is concrete interface for concrete designer.
    /// </summary>
    public class TDesigner : XEP_IDesigner
    {
        /// <summary>
        /// Engine designer obtained once in the constructor; every other method in this class calls
        /// into this same instance.
        /// </summary>
        internal Interop.EP_ConcreteToolboxLib.IEP_SectReinfDesigner Calculator;

        #region Added auxiliary local variables

        /// <summary>
        /// Points added through AddPointOfReinfDiagram, stored as PointD(Eps, Sigma) in the order
        /// they were sent to the engine for add data 0. Only ClearReinfDiagram empties this list,
        /// and it empties the engine's diagram at the same time.
        /// </summary>
        public List<object> ReinfDiagram = new List<object>();

        /// <summary>
        /// Diameter and Cover hold the last values given to SetAddData for add data 0. Both start
        /// at 0, and nothing else in this class writes them.
        /// </summary>
        public double Diameter = new double();

        public double Cover = new double();

        /// <summary>
        /// Scratch fields that receive the engine's out parameters and design HashKeys. Any method
        /// may overwrite them, so after a call they hold only that call's values, and two calls
        /// running at once on one instance would write the same fields.
        /// </summary>
        private int I1;
        private int I2;
        private int I3;
        private double D1;
        private double D2;
        private double D3;

        public Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError eError;
        /// <summary>
        /// Last engine result code seen by any method. Most methods copy it into the Result and Msg
        /// keys of their returned TStructure right after the engine call that sets it.
        /// </summary>
        private Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError Error = new Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError();

        /// <summary>
        /// Diagram passed to the constructor. It is kept so that PrepareAddData0 can load it into
        /// add data 0 again after every reset; when it is null, add data 0 gets no diagram points.
        /// </summary>
        private List<PointD> _designReinfSave;

        /// <summary>
        /// The interior context of the interface, containing the holder. 
        /// </summary>
        /// <value>Reference to interior context of the interface</value>
        private readonly TInterfaceObjectBaseContext _toolBoxContext;

        #endregion

        public TDesigner(Interop.EP_ConcreteToolboxLib.EP_EsaCalculators Calculators, 
                         List<PointD> DesignReinf, 
                         TInterfaceObjectBaseContext ToolBoxContext)
        {
            Calculator = Calculators.GetSectReinfDesigner();
            _designReinfSave = DesignReinf;
            // PrepareAddData0 uses only Calculator and _designReinfSave, so it can run before the
            // context is stored below.
            PrepareAddData0();

            // Store interior context
            _toolBoxContext = ToolBoxContext;
        }

        /// <summary>
        /// Creates add data 0 for cross-section 0 and loads the saved diagram into it. Each point's
        /// X goes in the position where AddPointOfReinfDiagram passes Eps, and its Y where it
        /// passes Sigma, so both routes fill the engine in the same order.
        /// </summary>
        private void PrepareAddData0()
        {
            Calculator.InitialiseDesignAddData(0, 0);

            if (_designReinfSave != null)
            {
                foreach (PointD point in _designReinfSave)
                    Calculator.SetPointOfReinforcementDiagIntoDesignAddData(0, point.X, point.Y);
            }
        }
        /// <summary>
        /// After the engine reset AddData 0 is created again, because the parameterless overloads
        /// depend on it. The diagram passed to the constructor is loaded again.
        /// </summary>
        public void ClearAndPrepareForNewCalculation()
        {
            // The reset comes first, so add data 0 is rebuilt after it. The diagram loaded again
            // is the one from the constructor; points sent later through SetDesignMaterial are not
            // loaded again, and the ReinfDiagram list is left as it is.
            Calculator.ClearAndPrepareForNewCalculation();
            PrepareAddData0();
        }

        public Wrappers.XEP_EveryDesignStepCalculationOutWrapper EveryDesignStepCalculationInfo(Wrappers.XEP_EveryDesignStepCalculationInWrapper input)
        {
            Wrappers.XEP_EveryDesignStepCalculationOutWrapper retVal =
                new Wrappers.XEP_EveryDesignStepCalculationOutWrapper();

            // The input wrapper builds the engine's input struct, and the new out wrapper reads
            // the engine's answer in its own Convert.
            retVal.Convert(Calculator.EveryDesignStepCalculationInfo(input.Convert()));

            return retVal;
        }

        /// <summary>
        /// Dispatches on the runtime type of input. Each of the three recognised setting types is
        /// converted into its own member of one SEP_GeneralAlgSettingIn, and m_mode tells the
        /// engine which member to read. The first matching test wins. Any other type, including
        /// null (for which "is" is false), is ignored and no error is reported.
        /// </summary>
        public void GeneralAlgSetting(object input)
        {
            if (input is CEP_DesignCheckerSettingIn)
            {
                var inp = input as CEP_DesignCheckerSettingIn;
                var Input = new Interop.EP_ConcreteToolboxLib.SEP_GeneralAlgSettingIn
                {
                    m_mode = Interop.EP_ConcreteToolboxLib.eEP_GeneralAlgSettingMode.E_EP_GeneralAlgSetting_Mode_DesignChecker,
                    m_designCheckerSetting = inp.Convert()
                };

                // The struct is passed by ref, and its contents are not read back afterwards.
                Calculator.GeneralAlgSetting(ref Input);
                return;
            }
            if (input is Wrappers.XEP_ReinfDesignSettingInWrapper)
            {
                var inp = input as Wrappers.XEP_ReinfDesignSettingInWrapper;
                var Input = new Interop.EP_ConcreteToolboxLib.SEP_GeneralAlgSettingIn()
                {
                    m_mode = Interop.EP_ConcreteToolboxLib.eEP_GeneralAlgSettingMode.E_EP_GeneralAlgSetting_Mode_ReinfDesign,
                    m_reinfDesignSetting = inp.Convert()
                };

                Calculator.GeneralAlgSetting(ref Input);
                return;
            }
            if (input is CEdgeSelectionSettingIn)
            {
                var inp = input as CEdgeSelectionSettingIn;
                var Input = new Interop.EP_ConcreteToolboxLib.SEP_GeneralAlgSettingIn
                {
                    m_mode = Interop.EP_ConcreteToolboxLib.eEP_GeneralAlgSettingMode.E_EP_GeneralAlgSetting_Mode_EdgeSelection,
                    m_edgeSelection = inp.Convert()
                };

                Calculator.GeneralAlgSetting(ref Input);
                return;
            }
            return;
        }

        /// <summary>
        /// CalculationInfoGeneral, OneCalcStepInfo and OneCalcEdgeInfo all call the same engine
        /// query, DesignCalculatinoInfo. Which answer comes back depends on the request struct that
        /// each input class builds in its Convert, and each output class reads that answer in its
        /// own Convert.
        /// </summary>
        public CEP_DesignCalculatinoInfoGeneral CalculationInfoGeneral(CEP_DesignCalculatinoInfoGeneralInput input)
        {
            CEP_DesignCalculatinoInfoGeneral retVal = new CEP_DesignCalculatinoInfoGeneral();

            retVal.Convert(Calculator.DesignCalculatinoInfo(input.Convert()));
            return retVal;
        }

        public CEP_OneStepCalculationInfo OneCalcStepInfo(CEP_OneStepCalculationInfoInput input)
        {
            CEP_OneStepCalculationInfo retVal = new CEP_OneStepCalculationInfo();

            retVal.Convert(Calculator.DesignCalculatinoInfo(input.Convert()));
            return retVal;
        }

        public CEP_OneEdgeCalculationInfo OneCalcEdgeInfo(CEP_OneEdgeCalculationInput input)
        {
            CEP_OneEdgeCalculationInfo retVal = new CEP_OneEdgeCalculationInfo();

            retVal.Convert(Calculator.DesignCalculatinoInfo(input.Convert()));
            return retVal;
        }

        /// <summary>
        /// The (int) cast truncates toward zero, so an ID of 2.9 becomes 2. The methods further
        /// down use System.Convert.ToInt32, which rounds instead: 2.9 becomes 3, and 2.5 becomes 2
        /// because ties round to even.
        /// </summary>
        public void InitialiseDesignAddData4MultiForce(double DesAddDataID, double CssID)
        {
            Interop.EP_ConcreteToolboxLib.SEP_IniDesignAddData4MultiForceContext context = new Interop.EP_ConcreteToolboxLib.SEP_IniDesignAddData4MultiForceContext
            {
                m_idDesAddData = (int)DesAddDataID,
                m_idCss = (int)CssID
            };

            Calculator.InitialiseDesignAddData4MultiForce(ref context);
        }

        /// <summary>
        /// Sends each list item, read as CAddEdgeData, to add data DesAddDataID in edge-selection
        /// mode. One input struct is reused and only m_addData is replaced per item. The loop stops
        /// at the first item the engine does not answer with DATA_SET, so later items are not sent;
        /// the method returns void, so the caller cannot tell how many items were accepted. An
        /// empty list sends nothing.
        /// </summary>
        public void SetAddEdgeData(double DesAddDataID, System.Collections.IList AddEdgeDataArray)
        {
            Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn Input = new Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn
            {
                m_idDesAddData = (int)DesAddDataID,
                m_addDataMode = Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode.E_EP_AddData4MultiReinfDesign_Mode_EdgeSelection
            };

            foreach (object pAddEdgeDataItem in AddEdgeDataArray)
            {
                CAddEdgeData pAddEdgeData = pAddEdgeDataItem as CAddEdgeData;
                Input.m_addData = pAddEdgeData.Convert();

                if (Calculator.SetAddData4MultiReinfDesign(ref Input).m_result != Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignResult.E_EP_AddData4MultiReinfDesign_Result__DATA_SET) return;
            }
        }

        /// <summary>
        /// Works like SetAddEdgeData but in corner-selection mode. The items are still read as
        /// CAddEdgeData, and sending stops at the first item not answered with DATA_SET.
        /// </summary>
        public void SetAddCornerData(double DesAddDataID, System.Collections.IList AddCornerDataArray)
        {
            Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn Input = new Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn
            {
                m_idDesAddData = (int)DesAddDataID,
                m_addDataMode = Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode.E_EP_AddData4MultiReinfDesign_Mode_CornerSelection
            };

            foreach (object pAddEdgeDataItem in AddCornerDataArray)
            {
                CAddEdgeData pAddEdgeData = pAddEdgeDataItem as CAddEdgeData;
                Input.m_addData = pAddEdgeData.Convert();

                if (Calculator.SetAddData4MultiReinfDesign(ref Input).m_result != Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignResult.E_EP_AddData4MultiReinfDesign_Result__DATA_SET) return;
            }
        }

        /// <summary>
        /// The flag travels in m_value4Set as 1 for true and 0 for false. The engine's whole out
        /// struct is returned, so the caller can check m_result.
        /// </summary>
        public Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignOut SetIsCssSymetric(double DesAddDataID, bool IsCssInAddDataSymetric)
        {
            Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn Input = new Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn
            {
                m_idDesAddData = (int)DesAddDataID,
                m_addDataMode = Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode.E_EP_AddData4MultiReinfDesign_Mode_IsCssSymmetric,
                m_value4Set = (IsCssInAddDataSymetric) ? 1 : 0
            };

            return Calculator.SetAddData4MultiReinfDesign(ref Input);
        }

        /// <summary>
        /// TypeBiaxialCalc is passed unchanged as a double in m_value4Set, in TypeOfBiaxialCalc
        /// mode, for add data DesAddDataID.
        /// </summary>
        public void SetTypeBiaxialCalc(double DesAddDataID, double TypeBiaxialCalc)
        {
            Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn Input = new Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn
            {
                m_idDesAddData = (int)DesAddDataID,
                m_addDataMode = Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode.E_EP_AddData4MultiReinfDesign_Mode_TypeOfBiaxialCalc,
                m_value4Set = TypeBiaxialCalc
            };

            var result = Calculator.SetAddData4MultiReinfDesign(ref Input).m_result;
        }

        /// <summary>
        /// Delegates to SetDataIntoAddData after truncating the ID with (int).
        /// CreatePracticalCalculator calls this with -2, which passes through unchanged as -2.
        /// </summary>
        public Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignOut SetMinimalSpacingForRealBars(double DesAddDataID, double MinBarsSpacing)
        {
            return SetDataIntoAddData((int)DesAddDataID,
                                      Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode.E_EP_AddData4MultiReinfDesign_Mode_MinBarsSpacing,
                                      MinBarsSpacing);
        }

        /// <summary>
        /// The coefficient goes in m_value4Set in UniaxialActualCrosSectionCoeff mode for add data
        /// DesAddDataID, the same packing that SetDataIntoAddData uses.
        /// </summary>
        public void SetUniaxialCoef(double DesAddDataID, double UniaxialCoeff)
        {
            Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn Input = new Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn
            {
                m_idDesAddData = (int)DesAddDataID,
                m_addDataMode = Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode.E_EP_AddData4MultiReinfDesign_Mode_UniaxialActualCrosSectionCoeff,
                m_value4Set = UniaxialCoeff
            };

            var result = Calculator.SetAddData4MultiReinfDesign(ref Input).m_result;
        }

        /// <summary>
        /// Sorts load combinations in three steps. SetForce4MultiDes loads the forces of array
        /// ForceIndexSource into the engine as OptimalOnly forces, the engine sorts them, and each
        /// sorted force is read back into array ForceIndexDestination, which is created if missing
        /// and emptied first. If loading fails, the method returns early, and only Result is set,
        /// taken from that step.
        /// </summary>
        public CEP_SortMultiForceOut SortMultiForce(CEP_SortMultiForceIn Input)
        {
            CEP_SortMultiForceOut retVal = new CEP_SortMultiForceOut();

            //Convert input to correct for next calculation in design
            CEP_DesignReinf4MultiForceOut inDesSetting = new CEP_DesignReinf4MultiForceOut();

            // Only the four fields the force loader needs are copied. SetForceIndex takes
            // ForceIndexSource, so the loader reads the source array.
            CEP_DesignReinf4MultiForceIn inDes = new CEP_DesignReinf4MultiForceIn
            {
                DesAddDataID = Input.DesAddDataID,
                SymmetricReinf = Input.SymmetricReinf,
                SetForceIndex = Input.ForceIndexSource,
                TypeDesign = Input.TypeDesign,
            };

            // Sets the settings for calculation
            if (!SetForce4MultiDes(inDes, inDesSetting, Interop.EP_ConcreteToolboxLib.eEP_Force4MutliDesingType.E_EP_Force4MutliDesing_OptimalOnly))
            {
                retVal.Result = inDesSetting.Result;
                return retVal;
            }

            //Actual calculation for sort load combinations
            var resultSort = Calculator.SortMultiForce(Input.Convert());

            XEP_LoadForceArray loadForceArray = _toolBoxContext.ForceHolder.GetLoadForceArray((int)Input.ForceIndexSource);
            // A missing source array gives a count of 0, so no forces are read back. The count is
            // taken before the destination is cleared. When source and destination indices are
            // equal, the count is therefore still right, and the forces come back from the engine
            // rather than from the emptied list.
            var ForceCount = loadForceArray == null ? 0 : loadForceArray.Load.Count;
            // The destination index is rounded by Convert.ToInt32, while the source index above is
            // truncated by an (int) cast. A value of 1.6 therefore means array 1 as source but
            // array 2 as destination.
            int IndexLF = System.Convert.ToInt32(Input.ForceIndexDestination);
            XEP_LoadForceArray newLoadForceArray = _toolBoxContext.ForceHolder.GetLoadForceArray(IndexLF);
            if (newLoadForceArray == null)
            {
                newLoadForceArray = _toolBoxContext.ForceHolder.AddLoadForceArray(IndexLF);
            }
            newLoadForceArray.Load.Clear();
            //Save ordered forces into the destination force array
            for (int i = 0; i < ForceCount; i++)
            {
                // Builds a request for sorted force i of type OptimalOnly. The engine fills it by
                // ref, and Conventor.Convert turns it back into a load force, so the destination
                // list ends up in the engine's order.
                var sourceStruct = General.Conventor.Prepare(i, Interop.EP_ConcreteToolboxLib.eEP_Force4MutliDesingType.E_EP_Force4MutliDesing_OptimalOnly);
                Calculator.GetForce4MutliDesing(ref sourceStruct);
                newLoadForceArray.Load.Add(General.Conventor.Convert(sourceStruct));
            }

            // Create return value.
            retVal.Result = resultSort.m_result;
            // The engine's m_desTypeAfterSort is converted back to the input-side type and
            // returned together with the sort result code.
            retVal.DesTypeAfterSort = CEP_DesignReinf4MultiForceIn.Convert(resultSort.m_desTypeAfterSort);

            return retVal;
        }

        /// <summary>
        /// Loads the forces of array SetForceIndex into the engine as Regular forces, then runs the
        /// multi-force design. If loading fails, retVal is returned with whatever Result
        /// SetForce4MultiDes left. Otherwise HashKey is the engine's m_keyHash for this design, and
        /// Result is the base result code.
        /// </summary>
        public CEP_DesignReinf4MultiForceOut DesignMultiReinforcement(CEP_DesignReinf4MultiForceIn Input)
        {
            CEP_DesignReinf4MultiForceOut retVal = new CEP_DesignReinf4MultiForceOut();

            if (!SetForce4MultiDes(Input, retVal, Interop.EP_ConcreteToolboxLib.eEP_Force4MutliDesingType.E_EP_Force4MutliDesing_Regular)) return retVal;

            var Output = Calculator.DesignMultiReinforcement(Input.Convert());
            retVal.Result = Output.m_baseData.m_result;
            retVal.HashKey = Output.m_keyHash;
            return retVal;
        }

        /// <summary>
        /// Prepares the engine for a multi-force run from the ForceHolder array with index
        /// SetForceIndex. It sets the add-data flag telling whether the array's biaxial
        /// coefficients are valid, gives the engine the number of forces, and then sends each force
        /// with its position i and typeForce. It returns false when the array is missing, with
        /// Result set to ERROR_IN_INPUT_DATA, or when the flag is not answered with DATA_SET, in
        /// which case Result is left as it was.
        /// </summary>
        private bool SetForce4MultiDes(CEP_DesignReinf4MultiForceIn Input, CEP_DesignReinf4MultiForceOut retVal, Interop.EP_ConcreteToolboxLib.eEP_Force4MutliDesingType typeForce)
        {
            XEP_LoadForceArray loadForceArray = _toolBoxContext.ForceHolder.GetLoadForceArray((int)Input.SetForceIndex);

            if (loadForceArray == null)
            {
                // ToString("0") prints the double index with no decimals, rounding it, so an index
                // of 2.6 appears as 3 in the trace.
                _toolBoxContext.Trace.TraceError("CONCRETE: Force array with index" +
                                        Input.SetForceIndex.ToString("0") + "was not created !");

                retVal.Result = Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError.E_EP_DesignReinfError_ERROR_IN_INPUT_DATA;

                return false;
            }

            Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn Input2 = new Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn
            {
                m_idDesAddData = (int)Input.DesAddDataID,
                m_addDataMode = Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode.E_EP_AddData4MultiReinfDesign_Mode_IsCoeffActualCrSectionValid,
                m_value4Set = (loadForceArray.IsBiaxCoefValid) ? 1 : 0
            };

            // IsBiaxCoefValid was sent as 1 or 0 above. Any answer other than DATA_SET stops the
            // preparation before any force reaches the engine.
            if (Calculator.SetAddData4MultiReinfDesign(ref Input2).m_result != Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignResult.E_EP_AddData4MultiReinfDesign_Result__DATA_SET) return false;

            var Input3 = new Interop.EP_ConcreteToolboxLib.SEP_InitForcesData4MultiForceContext
            {
                m_forceCount = loadForceArray.Load.Count
            };

            // The count is sent before any force, and the loop then fills indices 0 to count-1.
            // With an empty array the count is 0 and no force is sent, yet the method still
            // returns true.
            Calculator.InitialiseForces4MultiForce(ref Input3);

            for (int i = 0; i < loadForceArray.Load.Count; i++)
            {
                var Input4 = General.Conventor.Convert(loadForceArray.Load[i], i, typeForce);
                Calculator.SetForce4MutliDesing(ref Input4);
            }
            return true;
        }

        /// <summary>
        /// Reads the designed reinforcement for edge input.EdgeInx, then asks for that edge's bar
        /// diameter under the hash key that GetMultiDesignHashKey reports. Result and Msg start as
        /// the first query's code. They are replaced by the diameter query's code only when the
        /// first query succeeded, so a failed design keeps its own error, while a successful one
        /// can still report a diameter error.
        /// </summary>
        public TStructure GetDesignedReinfMulti(CEP_MultiDesignResultKey input)
        {
            TStructure retVal = new TStructure();

            var Out = Calculator.GetDesignedReinfMulti(input.Convert());
            retVal["Y"] = Out.yCoord;
            retVal["Z"] = Out.zCoord;
            retVal["As"] = Out.As;
            retVal["Tension"] = Out.stressState;
            // ReinfDiam starts at 0 and is overwritten below with the diameter from the engine.
            retVal["ReinfDiam"] = (double)0;
            retVal["Result"] = (int)Out.result;
            retVal["Msg"] = (Out.result).ToString();

            var hashKey = Calculator.GetMultiDesignHashKey();
            double diam = 0;
            Error = Calculator.GetDiameterForReinforcedEdge((int)hashKey, System.Convert.ToInt32(input.EdgeInx), out diam);
            retVal["ReinfDiam"] = diam;

            if (Out.result == Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError.E_EP_DesignReinfError_SUCCESS)
            {
                retVal["Result"] = (int)Error;
                retVal["Msg"] = (Error).ToString();
            }

            return retVal;
        }

         public CEP_MultiDesignLoggerOut MultiDesignLogger(CEP_MultiDesignLoggerIn input)
         {
             CEP_MultiDesignLoggerOut retVal = new CEP_MultiDesignLoggerOut();

             // Both directions go through the wrappers' Convert methods, as in the other info
             // queries above.
             retVal.Convert(Calculator.MultiDesignLogger(input.Convert()));
             return retVal;
         }

        #region XDesigner Methods

        /// <summary>
        /// IDs arrive as doubles and are rounded by Convert.ToInt32. NaN, or a value beyond the int
        /// range, throws OverflowException before the engine is called.
        /// </summary>
        public void InitialiseDesignAddData(double desAddDataID, double CssID)
        {
            Calculator.InitialiseDesignAddData(System.Convert.ToInt32(desAddDataID), System.Convert.ToInt32(CssID));
        }

        public void InitialiseDesignAddData(double desAddDataID)
        {
            // Same as the overload above, with cross-section 0.
            Calculator.InitialiseDesignAddData(System.Convert.ToInt32(desAddDataID), 0);
        }

        /// <summary>
        /// Sets the diameter and cover for the whole add-data set. Per-edge values go through
        /// SetDifferentDiameterAndCoverForEdge instead, which calls a different engine method.
        /// </summary>
        public void SetDiameterAndCover(double desAddDataID, double reinfDiam, double reinfCover)
        {
            Calculator.SetDiameterAndOffsetIntoDesignAddData(System.Convert.ToInt32(desAddDataID), reinfDiam, reinfCover);
        }

        public void SetOffsetOfLayersOfReinforcement(double desAddDataID, double reinfOffset)
        {
            Calculator.SetOffsetOfLayersOfReinforcementIntoDesignAddData(System.Convert.ToInt32(desAddDataID), reinfOffset);
        }

        public void SetCoefficientForReinforcementAreaForLayer(double desAddDataID, double CoefAsmax)
        {
            Calculator.SetCoefficientForReinforcementAreaForLayer(System.Convert.ToInt32(desAddDataID), CoefAsmax);
        }

        public void SetIfCanBeUseUserReinforcement(double desAddDataID, double Use)
        {
            // The double Use is rounded to an int before it reaches the engine, so 0.4 becomes 0
            // and 0.6 becomes 1.
            Calculator.SetIfCanBeUseUserReinforcement(System.Convert.ToInt32(desAddDataID), System.Convert.ToInt32(Use));
        }

        public void SetCS2LogFile(double desAddDataID, string FileName)
        {
            Calculator.SetCS2LogFileForDesign(System.Convert.ToInt32(desAddDataID), FileName );
        }

        public void SetMaximalCompressedPortion(double desAddDataID, double compPortion)
        {
            Calculator.SetMaximalCompressedPortion(System.Convert.ToInt32(desAddDataID), compPortion);
        }

        public void SetExtraRotationPoint(double desAddDataID, double heightRatio, double strainRatio)
        {
            Calculator.SetExtraRotationPoint(System.Convert.ToInt32(desAddDataID), heightRatio, strainRatio);
        }

        /// <summary>
        /// Replaces the diagram of add data desAddDataID: it is cleared first, then the "eps" and
        /// "sig" values of each item are added in list order. Unlike SetDesignMaterial, this does
        /// not touch the ReinfDiagram list. Cast&lt;TStructure&gt; throws InvalidCastException on
        /// the first item of another type, and the points added before it stay in the engine.
        /// </summary>
        public void SetDesignMaterialDiagram(double desAddDataID, System.Collections.IList Diagram)
        {
            Calculator.ClearReinfDiagramInDesignAddData(System.Convert.ToInt32(desAddDataID));

            foreach (TStructure item in Diagram.Cast<TStructure>())
            {
                AddPointOfReinfDiagramToDesignAddData(
                    desAddDataID: System.Convert.ToInt32(desAddDataID),
                    Eps: System.Convert.ToDouble(item["eps"]),
                    Sigma: System.Convert.ToDouble(item["sig"]));
            }
        }

        private void AddPointOfReinfDiagramToDesignAddData(int desAddDataID, double Eps, double Sigma)
        {
            Calculator.SetPointOfReinforcementDiagIntoDesignAddData(desAddDataID, Eps, Sigma);
        }

        /// <summary>
        /// Initialises edge add data desUniaxialAddDataID under add data desAddDataID, then
        /// requires exactly two items. Any other count returns -1, but only after the
        /// initialisation has already run. Each item holding both "y" and "z" sets the
        /// reinforcement position for the edge given by its "index". The ID is returned when at
        /// least one item carried a position; two items with only "index" keys give -1.
        /// </summary>
        public double SetDesignUniaxialAddData(double desAddDataID, double desUniaxialAddDataID, System.Collections.IList uniaxialAddEdgeData)
        {
            Calculator.InitialiseDesignEdgeAddData(System.Convert.ToInt32(desAddDataID), System.Convert.ToInt32(desUniaxialAddDataID));

            bool edgeDataNotNull = false;

            if (uniaxialAddEdgeData.Count != 2)
                return -1;

            foreach (TStructure item in uniaxialAddEdgeData.Cast<TStructure>())
            {
                if (item.ContainsKey("y") && item.ContainsKey("z"))
                {
                    SetPositionOfReinforcementForEdge(
                        desEdgeAddDataID: System.Convert.ToInt32(desUniaxialAddDataID),
                        edgeIndex: System.Convert.ToInt32(item["index"]),
                        y: System.Convert.ToDouble(item["y"]),
                        z: System.Convert.ToDouble(item["z"]));
                    edgeDataNotNull = true;
                }
            }

            if (edgeDataNotNull)
                return desUniaxialAddDataID;
            else
                return -1;
        }

        /// <summary>
        /// Unlike SetDesignUniaxialAddData, an empty list returns -1 before any engine call. Each
        /// item may set a reinforcement coefficient ("reinfCoeff"), a position ("y" and "z"), or
        /// both, for its "index" edge. Success returns 1, not the ID, so callers have to keep
        /// desGeneralAddDataID themselves.
        /// </summary>
        public double SetEdgeAddDataGen(double desAddDataID, double desGeneralAddDataID, System.Collections.IList generalAddEdgeData)
        {
            if (generalAddEdgeData.Count == 0)
                return -1;

            Calculator.InitialiseDesignEdgeAddData(System.Convert.ToInt32(desAddDataID), System.Convert.ToInt32(desGeneralAddDataID));

            bool edgeDataNotNull = false;

            foreach (TStructure item in generalAddEdgeData.Cast<TStructure>())
            {
                if (item.ContainsKey("reinfCoeff"))
                {
                    SetCoefficientForReinforcementAreaForEdge(
                        desEdgeAddDataID: System.Convert.ToInt32(desGeneralAddDataID),
                        edgeIndex: System.Convert.ToInt32(item["index"]),
                        reinfcoeff: System.Convert.ToDouble(item["reinfCoeff"]));
                    edgeDataNotNull = true;
                }
                if (item.ContainsKey("y") && item.ContainsKey("z"))
                {
                    SetPositionOfReinforcementForEdge(
                        desEdgeAddDataID: System.Convert.ToInt32(desGeneralAddDataID),
                        edgeIndex: System.Convert.ToInt32(item["index"]),
                        y: System.Convert.ToDouble(item["y"]),
                        z: System.Convert.ToDouble(item["z"]));
                    edgeDataNotNull = true;
                }
            }

            if (edgeDataNotNull)
                return 1;
            else
                return -1;
        }

        private void SetCoefficientForReinforcementAreaForEdge(int desEdgeAddDataID, int edgeIndex, double reinfcoeff)
        {
            Calculator.SetCoefficientForReinforcementAreaForEdge(desEdgeAddDataID,
                                            edgeIndex,
                                            reinfcoeff);
        }

        private void SetPositionOfReinforcementForEdge(int desEdgeAddDataID, int edgeIndex, double y, double z)
        {
            Calculator.SetPositionOfReinforcementForEdge(desEdgeAddDataID,
                                        edgeIndex,
                                        y,
                                        z);
        }

        /// <summary>
        /// Initialises corner add data desCornerAddDataID. For each item, it sets the area
        /// coefficient when "reinfCoeff" is present and selects the corner when "index" is present.
        /// It returns the ID if any item did either, otherwise -1; an empty list returns -1 after
        /// the initialisation has run.
        /// </summary>
        public double SetCornerAddData(double desAddDataID, double desCornerAddDataID, System.Collections.IList generalAddCornerData)
        {
            Calculator.InitialiseDesignCornerAddData(System.Convert.ToInt32(desAddDataID), System.Convert.ToInt32(desCornerAddDataID));

            bool cornerDataNotNull = false;

            foreach (TStructure item in generalAddCornerData.Cast<TStructure>())
            {
                if (item.ContainsKey("reinfCoeff"))
                {
                    SetCoefficientForReinforcementAreaForCorner(
                        desGeneralAddDataID: System.Convert.ToInt32(desCornerAddDataID),
                        cornerIndex: System.Convert.ToInt32(item["index"]),
                        reinfcoeff: System.Convert.ToDouble(item["reinfCoeff"]));
                    cornerDataNotNull = true;
                }

                if (item.ContainsKey("index"))
                {
                    SelectCornerForGeneralDesign(
                        desCornerAddDataID: System.Convert.ToInt32(desCornerAddDataID),
                        cornerIndex: System.Convert.ToInt32(item["index"]));
                    cornerDataNotNull = true;
                }
            }
            if (cornerDataNotNull)
                return desCornerAddDataID;
            else
                return -1;
        }

        private void SetCoefficientForReinforcementAreaForCorner(int desGeneralAddDataID, int cornerIndex, double reinfcoeff)
        {
            Calculator.SetCoefficientForReinforcementAreaForCorner(desGeneralAddDataID,
                                                  cornerIndex,
                                                  reinfcoeff);
        }

        private void SelectCornerForGeneralDesign(int desCornerAddDataID, int cornerIndex)
        {
            Calculator.SelectCornerForGeneralDesign(desCornerAddDataID,
                                       cornerIndex);
        }

        public TStructure GetInfoAboutCorner(double CssID, double cornerIndex)
        {
            // The engine's out values are copied into the "Index", "y" and "z" keys of a new map.
            Calculator.GetInfoAboutCornerOfCrossSection(System.Convert.ToInt32(CssID), System.Convert.ToInt32(cornerIndex), out int Index, out double y, out double z);

            TStructure retVal = new TStructure
            {
                ["Index"] = Index,
                ["y"] = y,
                ["z"] = z
            };

            return retVal;
        }

        public double GetNumberOfEdgesWithDesignedReinforcement(double HashKey)
        {
            // The count comes back through the shared I1 field and is returned as a double.
            Calculator.GetNumberOfEdgesWithDesignedReinforcement(System.Convert.ToInt32(HashKey), out I1);
            return I1;
        }

        public TStructure GetDesignedReinforcementInfoForEdge(double HashKey, double EdgeIndex)
        {
            // Reads Y, Z, As and the stress state for one edge of design HashKey, then the bar
            // diameter for the same edge. Result and Msg report only the diameter query.
            Calculator.GetDesignedReinforcementInfoForEdge(System.Convert.ToInt32(HashKey),
                                              System.Convert.ToInt32(EdgeIndex),
                                              out D1, out D2, out D3, out Interop.EP_ConcreteToolboxLib.eEdgeStressState pEdgeStressState);

            Error = Calculator.GetDiameterForReinforcedEdge(System.Convert.ToInt32(HashKey),
                System.Convert.ToInt32(EdgeIndex),
                out double reinfDiam);

            TStructure retVal = new TStructure
            {
                ["Y"] = D1,
                ["Z"] = D2,
                ["As"] = D3,
                ["Tension"] = pEdgeStressState,
                ["ReinfDiam"] = reinfDiam,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public double GetNumberOfLayersWithReinforcementForEdges(double HashKey, double edgeIndex)
        {
            // Layer count for one edge of design HashKey. It comes back through I1, which the next
            // engine query may overwrite.
            Calculator.GetNumberOfLayersOfReinforcementForEdge(System.Convert.ToInt32(HashKey),
                                              System.Convert.ToInt32(edgeIndex),
                                              out I1);
            return I1;
        }

        public TStructure GetDesignedReinforcementInfoForLayerOfEdge(double HashKey, double EdgeIndex, double layerIndex)
        {
            TStructure retVal = new TStructure();

            double reinfDiam = 0;
            D1 = 0; D2 = 0; D3 = 0;
            Interop.EP_ConcreteToolboxLib.eEdgeStressState pEdgeStressState;

            // The engine's result code is stored in the shared Error field; a failed layer query
            // is returned at once, otherwise the diameter query below sets Result and Msg.
            Error = Calculator.GetDesignedReinforcementInfoForLayerOfEdge(System.Convert.ToInt32(HashKey),
                                                         System.Convert.ToInt32(EdgeIndex),
                                                         System.Convert.ToInt32(layerIndex),
                                                         out D1, out D2, out D3, out pEdgeStressState);
            retVal["Y"] = D1;
            retVal["Z"] = D2;
            retVal["As"] = D3;
            retVal["Tension"] = pEdgeStressState;


            // On a failed layer query ReinfDiam is filled with the still-zero local and the
            // result is returned to the caller at once.
            if (Error != Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError.E_EP_DesignReinfError_SUCCESS)
            {
                retVal["ReinfDiam"] = reinfDiam;
                retVal["Result"] = (int)Error;
                retVal["Msg"] = (Error).ToString();
                return retVal;
            }

            // Reached only when the layer query succeeded. The diameter is asked for the edge
            // EdgeIndex as a whole; layerIndex is not passed to this query.
            Error = Calculator.GetDiameterForReinforcedEdge(System.Convert.ToInt32(HashKey),
                                                    System.Convert.ToInt32(EdgeIndex),
                                                    out reinfDiam);

            retVal["ReinfDiam"] = reinfDiam;
            retVal["Result"] = (int)Error;
            retVal["Msg"] = (Error).ToString();

            return retVal;
        }

        /// <summary>
        /// Alpha is converted from degrees to radians before the engine call; for example, 90
        /// becomes π/2 ≈ 1.5708. The returned map carries the design's HashKey, which the Get...
        /// methods below use to read edges and layers, and the engine's result code both as a
        /// number and as its enum name.
        /// </summary>
        public TStructure DesignReinforcementUniaxialAroundGeneralAxis(double desAddDataID,
                                         double N,
                                         double My,
                                         double Mz,
                                         double Alpha,
                                         double desUniaxEdgeAddData)
        {
            I1 = Calculator.DesignReinforcementUniaxialAroundGeneralAxisNew(System.Convert.ToInt32(desAddDataID),
                                                      System.Convert.ToInt32(desUniaxEdgeAddData),
                                                      N,
                                                      My,
                                                      Mz,
                                                      Alpha * Math.PI / 180,
                                                      out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };
            return retVal;
        }

        public TStructure DesignReinforcementUniaxialAroundGeneralAxis(double N, double My, double Mz, double Alpha)
        {
            I1 = Calculator.DesignReinforcementUniaxialAroundGeneralAxisNew(0,
                                                      -1,
                                                      N,
                                                      My,
                                                      Mz,
                                                      Alpha * Math.PI / 180,
                                                      out Error);

            // The returned map comes from the full overload, called with add data 0 and -1 as the
            // edge add-data ID.
            return DesignReinforcementUniaxialAroundGeneralAxis(0, N, My, Mz, Alpha, -1);
        }

        public TStructure DesignReinforcementUniaxialAroundYAxis(double desAddDataID,
                                       double N,
                                       double My,
                                       double desUniaxEdgeAddData)
        {
            // Same map as the general-axis design, without an angle; only N and My are sent.
            I1 = Calculator.DesignReinforcementUniaxialAroundYAxis(System.Convert.ToInt32(desAddDataID),
                                             System.Convert.ToInt32(desUniaxEdgeAddData),
                                             N,
                                             My,
                                             out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure DesignReinforcementUniaxialAroundZAxis(double desAddDataID,
                                       double N,
                                       double Mz,
                                       double desUniaxEdgeAddData)
        {
            // Same map again; only N and Mz are sent.
            I1 = Calculator.DesignReinforcementUniaxialAroundZAxis(System.Convert.ToInt32(desAddDataID),
                                             System.Convert.ToInt32(desUniaxEdgeAddData),
                                             N,
                                             Mz,
                                             out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure DesignReinforcementGeneralBiaxial(double desAddDataID,
                                  double N,
                                  double My,
                                  double Mz,
                                  double biaxCoef,
                                  double desGeneralEdgeAddData)
        {
            // biaxCoef is passed unchanged; the map holds HashKey, Result and Msg as in the other
            // design calls.
            I1 = Calculator.DesignReinforcementGeneralBiaxial(System.Convert.ToInt32(desAddDataID),
                                        System.Convert.ToInt32(desGeneralEdgeAddData),
                                        N,
                                        My,
                                        Mz,
                                        biaxCoef,
                                        out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure DesignReinforcementGeneralBiaxial(double N, double My, double Mz, double biaxCoef)
        {
            // Delegates with add data 0 and -1 as the edge add-data ID, like the other short
            // overloads.
            return DesignReinforcementGeneralBiaxial(0, N, My, Mz, biaxCoef, -1);
        }

        public TStructure DesignReinforcementGeneral(double desAddDataID,
                               double N,
                               double My,
                               double Mz,
                               double desGeneralEdgeAddData)
        {
            // General design without an angle or coefficient; the map has the same three keys.
            I1 = Calculator.DesignReinforcementGeneral(System.Convert.ToInt32(desAddDataID),
                                     System.Convert.ToInt32(desGeneralEdgeAddData),
                                     N,
                                     My,
                                     Mz,
                                     out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure DesignReinforcementGeneral(double N,
                               double My,
                               double Mz)
        {
            // Delegates with add data 0 and -1 as the edge add-data ID.
            return DesignReinforcementGeneral(0, N, My, Mz, -1);
        }

        public TStructure DesignReinforcementCorner(double desAddDataID,
                                  double N,
                                  double My,
                                  double Mz,
                                  double desGeneralCornerAddData)
        {
            // Corner design for the corner add data set up by SetCornerAddData; the map has the
            // same three keys.
            I1 = Calculator.DesignReinforcementCorner(System.Convert.ToInt32(desAddDataID),
                                    System.Convert.ToInt32(desGeneralCornerAddData),
                                    N,
                                    My,
                                    Mz,
                                    out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure DesignReinforcementCorner(double N, double My, double Mz)
        {
            // Delegates with add data 0 and -1 as the corner add-data ID.
            return DesignReinforcementCorner(0, N, My, Mz, -1);
        }


        public TStructure DesignUniaxialGenLayers(double desAddDataID,
                                double N,
                                double My,
                                double Mz,
                                double Alpha,
                                double numberOfLayers,
                                double desUniaxEdgeAddData)
        {
            // Layered uniaxial design. Alpha goes from degrees to radians as above, and
            // numberOfLayers is rounded by Convert.ToInt32, so 2.5 becomes 2 and 3.5 becomes 4.
            I1 = Calculator.DesignUniaxialGenLayers(System.Convert.ToInt32(desAddDataID),
                                                     System.Convert.ToInt32(desUniaxEdgeAddData),
                                                     N,
                                                     My,
                                                     Mz,
                                                     Alpha * Math.PI / 180,
                                                     System.Convert.ToInt32(numberOfLayers),
                                                     out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure DesignReinforcementGeneralBiaxialLayers(double desAddDataID,
                                double N,
                                double My,
                                double Mz,
                                double biaxCoef,
                                double numberOfLayers,
                                double desGeneralEdgeAddData)
        {
            // Layered biaxial design; numberOfLayers is rounded the same way, and biaxCoef is
            // passed unchanged.
            I1 = Calculator.DesignBiaxialLayers(System.Convert.ToInt32(desAddDataID),
                                     System.Convert.ToInt32(desGeneralEdgeAddData),
                                     N,
                                     My,
                                     Mz,
                                     biaxCoef,
                                     System.Convert.ToInt32(numberOfLayers),
                                     out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure DesignReinforcementGeneralLayers(double desAddDataID,
                               double N,
                               double My,
                               double Mz,
                               double numberOfLayers,
                               double desGeneralEdgeAddData)
        {
            // Layered general design with the same rounding of numberOfLayers.
            I1 = Calculator.DesignGeneralLayers(System.Convert.ToInt32(desAddDataID),
                                                   System.Convert.ToInt32(desGeneralEdgeAddData),
                                                   N,
                                                   My,
                                                   Mz,
                                                   System.Convert.ToInt32(numberOfLayers),
                                                   out Error);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = I1,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public double GetNumberOfEdgesOfWholeCrossSection(double CssID)
        {
            // The count comes back through I1 and is returned as a double.
            Calculator.GetNumberOfEdgesOfWholeCrossSection(System.Convert.ToInt32(CssID), out I1);
            return I1;
        }

        public double GetNumberOfEdgesOfWholeCrossSection()
        {
            // Same query for cross-section 0.
            Calculator.GetNumberOfEdgesOfWholeCrossSection(0, out I1);

            return I1;
        }

        public TStructure GetInfoAboutEdgeOfCrossSection(double EdgeIndex)
        {
            // Uses cross-section 0 and gives the map a name. The keys "First", "Second" and "Edge"
            // come from I1, I2 and I3 in the engine's out order.
            Calculator.GetInfoAboutEdgeOfCrossSection(0, System.Convert.ToInt32(EdgeIndex), out I1, out I2, out I3);

            TStructure retVal = new TStructure("GetInfoAboutEdgeOfCrossSection")
            {
                ["First"] = I1,
                ["Second"] = I2,
                ["Edge"] = I3
            };

            return retVal;
        }

        public Wrappers.XEP_InfoAboutEdgeOfCrossSectionWrapper GetInfoAboutEdgeOfCrossSectionNew(double CssID, double EdgeIndex)
        {
            Wrappers.XEP_InfoAboutEdgeOfCrossSectionWrapper retVal = new Wrappers.XEP_InfoAboutEdgeOfCrossSectionWrapper();

            // The engine's answer struct is read by the wrapper's Convert.
            retVal.Convert(Calculator.GetInfoAboutEdgeOfCrossSectionNew(System.Convert.ToInt32(CssID),
                                                       System.Convert.ToInt32(EdgeIndex)));
            return retVal;
        }

        public void AutoEdgeReinfRatio(double N,
                           double My,
                           double Mz,
                           double fck)
        {
            // Passes 0 as the first engine argument, followed by the forces and fck.
            Calculator.AutoEdgeReinfRatio(0, N, My, Mz, fck);
        }

        public TStructure GetInfoAboutEdgeOfCrossSection(double CssID, double EdgeIndex)
        {
            // Same keys as the overload above, but for the given CssID, and the map has no name.
            Calculator.GetInfoAboutEdgeOfCrossSection(System.Convert.ToInt32(CssID),
                                                      System.Convert.ToInt32(EdgeIndex),
                                                      out I1,
                                                      out I2,
                                                      out I3);

            TStructure retVal = new TStructure
            {
                ["First"] = I1,
                ["Second"] = I2,
                ["Edge"] = I3
            };

            return retVal;
        }

        public TStructure GetIndexesOfEdgesWithDesignedReinforcementFromUniaxialDesign(double HashKey)
        {
            // HashKey is truncated by an (int) cast here, not rounded. The two edge indexes come
            // back through I1 and I2.
            Calculator.GetIndexesOfEdgesWithDesignedReinforcementFromUniaxialDesign((int)HashKey, out I1, out I2);

            TStructure retVal = new TStructure
            {
                ["First"] = I1,
                ["Second"] = I2
            };

            return retVal;
        }

        public double CalculateReinfRatioForEdge(double CssID,
                               double edgeIndex,
                               double N,
                               double My,
                               double Mz,
                               double fck)
        {

            // The ratio is returned directly from the engine's out value; no result code is kept.
            Calculator.GetAutoEdgeReinfRatioForEdgeofCS(System.Convert.ToInt32(CssID),
                                                      System.Convert.ToInt32(edgeIndex),
                                                      N, My, Mz, fck, out double reinfRatio);
            return reinfRatio;
        }

        /// <summary>
        /// Builds a practical calculator on add data -2. Each call initialises add data -2 again
        /// for CssID, sets the minimal bar spacing, and gives every edge of the cross-section the
        /// same diameter, cover and distance. The returned HashKey identifies the calculator for
        /// SetAreasOfReinforcementForEdgeForPracticalCalculator, OptReinfDiamOnEdge,
        /// MaxNumberBarsOnEdge, SpacingReqReinf, LengthOfLineForDesign and ArrayReqReinf.
        /// </summary>
        public TStructure CreatePracticalCalculator(double CssID,
                              double distance,
                              double diameter,
                              double minBarsSpacing,
                              double cover)
        {
            int keyHash = 0;
            int desAddDataID = -2;

            Calculator.InitialiseDesignAddData(desAddDataID, System.Convert.ToInt32(CssID));
            SetMinimalSpacingForRealBars(desAddDataID, minBarsSpacing);

            int edgeCount = 0;
            // The edge count drives the loop below; a count of 0 leaves every edge without
            // per-edge values.
            Calculator.GetNumberOfEdgesOfWholeCrossSection(System.Convert.ToInt32(CssID), out edgeCount);

            for (int i = 0; i < edgeCount; i++)
            {
                SetDifferentDiameterAndCoverForEdge(desAddDataID, i, diameter, cover);
                SetDistanceFromEgde(desAddDataID, i, distance);
            }

            // The engine returns the calculator's hash key through keyHash, and its result code
            // goes into Error.
            Error = Calculator.CreatePracticalCalculator(desAddDataID, out keyHash);

            TStructure retVal = new TStructure
            {
                ["HashKey"] = keyHash,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };
            return retVal;
        }

        /// <summary>
        /// Works like the overload above, but the per-edge values come from the list. An item is
        /// used only if it has all four keys "edgeIndex", "diam", "reinfCover" and "dist", and
        /// edges not listed get no per-edge values from this call.
        /// </summary>
        public TStructure CreatePracticalCalculator(double CssID, 
            double minBarsSpacing, System.Collections.IList PractCalcData)
        {
            int pKeyHash = 0;
            int desAddDataID = -2;

            Calculator.InitialiseDesignAddData(desAddDataID, System.Convert.ToInt32(CssID));
            SetMinimalSpacingForRealBars(desAddDataID, minBarsSpacing);

            foreach (TStructure item in PractCalcData.Cast<TStructure>())
            {
                if (item.ContainsKey("edgeIndex") && item.ContainsKey("diam") && item.ContainsKey("reinfCover") && item.ContainsKey("dist"))
                {
                    SetDifferentDiameterAndCoverForEdge(desAddDataID, System.Convert.ToInt32(item["edgeIndex"]), System.Convert.ToDouble(item["diam"]), System.Convert.ToDouble(item["reinfCover"]));
                    SetDistanceFromEgde(desAddDataID, System.Convert.ToInt32(item["edgeIndex"]), System.Convert.ToDouble(item["dist"]));
                }
            }

            Error = Calculator.CreatePracticalCalculator(desAddDataID, out pKeyHash);

            TStructure pRetVal = new TStructure
            {
                ["HashKey"] = pKeyHash,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return pRetVal;
        }

        private void SetDistanceFromEgde(int desAddDataID, int edgeIndex, double dist)
        {
            Calculator.SetDistanceFromEgdeIntoDesignAddDataForEdge(desAddDataID,
                                                    edgeIndex,
                                                    dist);
        }

        /// <summary>
        /// Sets the required reinforcement area for each listed edge of practical calculator
        /// keyHash. Items missing "reinfAs" or "index" are skipped, and an empty list sets nothing.
        /// </summary>
        public void SetAreasOfReinforcementForEdgeForPracticalCalculator(double keyHash, System.Collections.IList reinfArea)
        {
            foreach (TStructure item in reinfArea.Cast<TStructure>())
            {
                if (item.ContainsKey("reinfAs") && item.ContainsKey("index"))
                {
                    SetAreaOfReinforcementForEdge(System.Convert.ToInt32(keyHash),
                                                  System.Convert.ToInt32(item["index"]),
                                                  System.Convert.ToDouble(item["reinfAs"]));
                }
            }
        }

        private void SetAreaOfReinforcementForEdge(int keyHash, int edgeIndex, double reinfArea)
        {
            Calculator.SetAreaOfReinforcementForEdge(keyHash,
                                    edgeIndex,
                                    reinfArea);
        }

        /// <summary>
        /// Optimises the diameters of all edges of the calculator, then reads one edge. Every call
        /// repeats the whole optimisation, so reading n edges runs it n times. Error ends with the
        /// second call's code, and only the diameter is returned.
        /// </summary>
        public double OptReinfDiamOnEdge(double keyHashPractCalc, double edgeIndex)
        {
            Error = Calculator.OptimiseDiameterOfReinforcementForEdges(System.Convert.ToInt32(keyHashPractCalc));
            Error = Calculator.GetOptimisedDiameterOfReinforcementForEdge(System.Convert.ToInt32(keyHashPractCalc),
                                                          System.Convert.ToInt32(edgeIndex),
                                                          out double diam);
            return diam;
        }

        public double MaxNumberBarsOnEdge(double keyHashPractCalc, double edgeIndex)
        {
            // Same two-step pattern: the calculation over the whole calculator, then the value for
            // one edge.
            Error = Calculator.CalculateMaxNumberBarsOnEdge(System.Convert.ToInt32(keyHashPractCalc));
            Error = Calculator.GetMaxNumberBarsOnEdge(System.Convert.ToInt32(keyHashPractCalc),
                                         System.Convert.ToInt32(edgeIndex),
                                         out double numberBars);
            return numberBars;
        }

        public double NumberBarsOnEdge(double keyHashPractCalc, double edgeIndex)
        {
            // Runs the same CalculateMaxNumberBarsOnEdge step as MaxNumberBarsOnEdge, then reads
            // GetNumberBarsOnEdge for the edge.
            Error = Calculator.CalculateMaxNumberBarsOnEdge(System.Convert.ToInt32(keyHashPractCalc));
            Error = Calculator.GetNumberBarsOnEdge(System.Convert.ToInt32(keyHashPractCalc),
                                         System.Convert.ToInt32(edgeIndex),
                                         out double numberBars);
            return numberBars;
        }

        public double SpacingReqReinf(double keyHashPractCalc, double edgeIndex)
        {
            // The calculation for the whole calculator again precedes the read for one edge; only
            // the spacing is returned.
            Error = Calculator.CalculateSpacingReqReinf(System.Convert.ToInt32(keyHashPractCalc));
            Error = Calculator.GetSpacingReqReinf(System.Convert.ToInt32(keyHashPractCalc),
                                     System.Convert.ToInt32(edgeIndex),
                                     out double spacing);
            return spacing;
        }

        public TStructure LengthOfLineForDesign(double keyHashPractCalc, double edgeIndex)
        {

            // The map is filled with zero length and zero points first. If the calculation step
            // fails, the caller still gets all three keys plus Result and Msg. On success the map
            // holds the queried values and has no Result or Msg key.
            TStructure retVal = new TStructure();
            double length = 0;
            double startPointY = 0;
            double startPointZ = 0;
            double endPointY = 0;
            double endPointZ = 0;

            TStructure startPoint = new TStructure();
            startPoint["y"] = startPointY;
            startPoint["z"] = startPointZ;

            TStructure endPoint = new TStructure();
            endPoint["y"] = endPointY;
            endPoint["z"] = endPointZ;

            retVal["length"] = length;
            retVal["startPoint"] = startPoint;
            retVal["endPoint"] = endPoint;


            Error = Calculator.CalculateLengthOfLineForDesign(System.Convert.ToInt32(keyHashPractCalc));
            if (Error != Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError.E_EP_DesignReinfError_SUCCESS)
            {
                retVal["Result"] = (int)Error;
                retVal["Msg"] = (Error).ToString();
                return retVal;
            }

            Error = Calculator.GetLengthOfLineForDesign(System.Convert.ToInt32(keyHashPractCalc),
                                          System.Convert.ToInt32(edgeIndex),
                                          out length,
                                          out startPointY,
                                          out startPointZ,
                                          out endPointY,
                                          out endPointZ);

            // startPoint and endPoint are the same objects already stored in retVal, so writing
            // their y and z updates retVal. The assignments below store those same objects again.
            startPoint["y"] = startPointY;
            startPoint["z"] = startPointZ;

            endPoint["y"] = endPointY;
            endPoint["z"] = endPointZ;

            retVal["length"] = length;
            retVal["startPoint"] = startPoint;
            retVal["endPoint"] = endPoint;

            return retVal;
        }

        /// <summary>
        /// Finds which edge of CssID the bar point belongs to, and its distance. Error is set, but
        /// only edgeIndex and distance go into the map.
        /// </summary>
        public TStructure AssignReinfToEdge(double CssID, double reinfCoordY, double reinfCoordZ)
        {
            double distance;
            int edgeIndex;
            Error = Calculator.AssignRebarPointToEdge(System.Convert.ToInt32(CssID),
                                        reinfCoordY,
                                        reinfCoordZ,
                                        out edgeIndex,
                                        out distance);

            TStructure retVal = new TStructure
            {
                ["edgeIndex"] = edgeIndex,
                ["distance"] = distance
            };

            return retVal;
        }

        /// <summary>
        /// Creates real bars for practical calculator keyHashPractCalc; CreateRealRebarsOnEgde is
        /// given no edge index. The bars on edgeIndex are then listed, one map per bar with its
        /// index, position, area and diameter. Every call creates the bars again before listing
        /// them.
        /// </summary>
        public List<object> ArrayReqReinf(double keyHashPractCalc, double edgeIndex, double typeArea, double minNumber)
        {
            List<object> reqReinf = new List<object>();

            int numberOfRebarsOnEdge;
            double barCoordY;
            double barCoordZ;
            double reinfArea;
            double reinfDiam;

            Error = Calculator.CreateRealRebarsOnEgde(System.Convert.ToInt32(keyHashPractCalc),
                                        System.Convert.ToInt32(typeArea),
                                        minNumber);
            Error = Calculator.GetNumberOfRealRebarsForEdge(System.Convert.ToInt32(keyHashPractCalc),
                                              System.Convert.ToInt32(edgeIndex),
                                              out numberOfRebarsOnEdge);

            for (int i = 0; i < numberOfRebarsOnEdge; i++)
            {
                Error = Calculator.GetInfoForIthRealRebarEdge(System.Convert.ToInt32(keyHashPractCalc),
                                                System.Convert.ToInt32(edgeIndex),
                                                i,
                                                out barCoordY,
                                                out barCoordZ,
                                                out reinfArea,
                                                out reinfDiam);
                TStructure ret1 = new TStructure
                {
                    ["barIndex"] = i,
                    ["y"] = barCoordY,
                    ["z"] = barCoordZ,
                    ["reinfArea"] = reinfArea,
                    ["diam"] = reinfDiam
                };
                reqReinf.Add(ret1);
            };

            return reqReinf;
        }

        public void SetDifferentDiameterAndCoverForEdges(double desAddDataID, System.Collections.IList AddEdgeData)
        {
            // Items need all three keys "edgeIndex", "diam" and "reinfCover"; other items are
            // skipped.
            foreach (TStructure item in AddEdgeData.Cast<TStructure>())
            {
                if (item.ContainsKey("edgeIndex") && item.ContainsKey("diam") && item.ContainsKey("reinfCover"))
                    SetDifferentDiameterAndCoverForEdge(System.Convert.ToInt32(desAddDataID),
                                                        System.Convert.ToInt32(item["edgeIndex"]),
                                                           System.Convert.ToDouble(item["diam"]),
                                                           System.Convert.ToDouble(item["reinfCover"]));
            }
        }

        private Interop.EP_ConcreteToolboxLib.eEP_DesignReinfError SetDifferentDiameterAndCoverForEdge(int desAddDataID, int edgeIndex, double diam, double reinfCover)
        {
            return Calculator.SetDiameterAndOffsetIntoDesignAddDataForEdge(desAddDataID,
                                                       edgeIndex,
                                                       diam,
                                                       reinfCover);
        }

        public void CreateRealBarsAfterDesignOfReinf(double desAddDataID)
        {
            // The ID is rounded by Convert.ToInt32 before the engine call.
            Calculator.AddRealDesignedBarsToCSS(System.Convert.ToInt32(desAddDataID));
        }

        public TStructure GetPositionOfReinforcementForEdge(double HashKey, double EdgeIndex)
        {
            // Y and Z come back through the shared D1 and D2 fields; Result and Msg report this
            // query.
            Error = Calculator.GetPositionOfReinforcementInfoForEdge(System.Convert.ToInt32(HashKey),
                                                       System.Convert.ToInt32(EdgeIndex),
                                                       out D1, out D2);

            TStructure retVal = new TStructure
            {
                ["Y"] = D1,
                ["Z"] = D2,
                ["Result"] = (int)Error,
                ["Msg"] = (Error).ToString()
            };

            return retVal;
        }

        public TStructure GetPositionOfReinforcementForLayerOfEdge(double HashKey, double EdgeIndex, double layerIndex)
        {
            TStructure retVal = new TStructure();

            D1 = 0;
            D2 = 0;
            D3 = 0;

            // The position is read for one layer of the edge; D3 is zeroed above but is not filled
            // by this query.
            Error = Calculator.GetPositionOfReinforcementInfoForLayerOfEdge(System.Convert.ToInt32(HashKey),
                                                          System.Convert.ToInt32(EdgeIndex),
                                                          System.Convert.ToInt32(layerIndex),
                                                          out D1,
                                                          out D2);
            retVal["Y"] = D1;
            retVal["Z"] = D2;
            retVal["Result"] = (int)Error;
            retVal["Msg"] = (Error).ToString();
            return retVal;

        }

        public double GetHeightOfCompressionZone4DesignedReinf(double HashKey)
        {
            D1 = 0;

            // The height comes back through D1, which was zeroed first; the result code is kept
            // only in Error.
            Error = Calculator.GetHeightOfCompressionZone4DesignedReinf(System.Convert.ToInt32(HashKey),
                                                      out D1);
            return D1;
        }

        public double GetEffectiveHeigthOfCrossSection4DesignedReinf(double HashKey)
        {
            D1 = 0;

            // The height comes back through D1; the result code is kept only in Error.
            Error = Calculator.GetEffectiveHeigthOfCrossSection4DesignedReinf(System.Convert.ToInt32(HashKey),
                                                            out D1);
            return D1;
        }

        public TStructure GetInnerLeverArm4DesignedReinf(double HashKey)
        {
            TStructure retVal = new TStructure();

            D1 = 0;
            D2 = 0;
            D3 = 0;

            // The three lever arms fill "z", "zAbove" and "zUnder" in the engine's out order.
            Error = Calculator.GetInnerLeverArm4DesignedReinf(System.Convert.ToInt32(HashKey),
                                                out D1,
                                                out D2,
                                                out D3);
            retVal["z"] = D1;
            retVal["zAbove"] = D2;
            retVal["zUnder"] = D3;
            retVal["Result"] = (int)Error;
            retVal["Msg"] = (Error).ToString();

            return retVal;
        }
    
        #endregion


        #region CAsclaXSec Methods

        /// <summary>
        /// Stores the values on the public fields and sends them to add data 0, the set used by the
        /// overloads without an add-data ID.
        /// </summary>
        public void SetAddData(double Diameter, double Cover)
        {
            this.Diameter = Diameter;
            this.Cover = Cover;
            Calculator.SetDiameterAndOffsetIntoDesignAddData(0, Diameter, Cover);
        }

        /// <summary>
        /// Empties the engine's diagram for add data 0, then adds each point that CF.ToPointD
        /// yields through AddPointOfReinfDiagram, which also appends it to ReinfDiagram. Only
        /// ClearReinfDiagram empties that list.
        /// </summary>
        public void SetDesignMaterial(List<object> Diagram)
        {
            Calculator.ClearReinfDiagramInDesignAddData(0);

            foreach (PointD point in CF.ToPointD(Diagram))
                AddPointOfReinfDiagram(point.X, point.Y);
        }

        public void ClearReinfDiagram()
        {
            Calculator.ClearReinfDiagramInDesignAddData(0);
            ReinfDiagram.Clear();
        }

        private void AddPointOfReinfDiagram(double Eps, double Sigma)
        {
            // The engine receives the point first and the list second, so ReinfDiagram follows the
            // order in which points reached the engine.
            Calculator.SetPointOfReinforcementDiagIntoDesignAddData(0, Eps, Sigma);
            ReinfDiagram.Add(new PointD(Eps, Sigma));
        }
        #endregion

        #region Additional Methods

        /// <summary>
        /// Generic method to set the value to AddData.
        /// </summary>
        /// <param name="desAddDataID">ID of AddData</param>
        /// <param name="mode">Mode for the data set</param>
        /// <param name="value">Value, which is set</param>
        /// <returns>Returned structure out params</returns>
        private Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignOut SetDataIntoAddData(int desAddDataID,
            Interop.EP_ConcreteToolboxLib.eEP_AddData4MultiReinfDesignMode mode, double value)
        {
            // Packs one add-data value into the common input struct, as the specific setters above
            // do by hand, and returns the engine's out struct so the caller can check m_result.
            Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn Input = new Interop.EP_ConcreteToolboxLib.SEP_AddData4MultiReinfDesignIn
            {
                m_idDesAddData = desAddDataID,
                m_addDataMode = mode,
                m_value4Set = value
            };

            return Calculator.SetAddData4MultiReinfDesign(ref Input);
        }
        #endregion

    }

}
