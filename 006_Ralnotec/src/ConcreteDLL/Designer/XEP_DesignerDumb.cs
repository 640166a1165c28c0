using Interop.EP_ConcreteToolboxLib;
using Ralnotec.ConcreteDLL.Designer.Wrappers;
using Ralnotec.ConcreteDLL.Utils;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Ralnotec.ConcreteDLL.Designer
{
    /// <summary>
    /// Implements XEP_IDesigner without calculating anything: every setter drops its input, every
    /// query returns a new empty object, an empty list or zero. Callers that loop over counts from
    /// this class therefore run zero times.
    /// </summary>
    public class XEP_DesignerDumb : XEP_IDesigner
    {
        /// <summary>
        /// All three arguments are ignored and not stored, so nothing passed here is reachable
        /// later through this instance.
        /// </summary>
        public XEP_DesignerDumb(EP_EsaCalculators Calculators, List<PointD> DesignReinf, TInterfaceObjectBaseContext ToolBoxContext)
        {
        }

        /// <summary>
        /// Returns a fresh default-constructed wrapper on every call and never reads the input, so
        /// two calls never share an instance.
        /// </summary>
        public XEP_EveryDesignStepCalculationOutWrapper EveryDesignStepCalculationInfo(XEP_EveryDesignStepCalculationInWrapper input)
        {
            XEP_EveryDesignStepCalculationOutWrapper res = new XEP_EveryDesignStepCalculationOutWrapper() ;
            return res;   
        }

        /// <summary>
        /// Empty because this class holds no state, so there is nothing to clear between
        /// calculations.
        /// </summary>
        public void ClearAndPrepareForNewCalculation()
        {
        }

        /// <summary>
        /// Accepts any object and ignores it, so no type check or cast failure can come from here.
        /// </summary>
        public void GeneralAlgSetting(object input)
        {

        }

        /// <summary>
        /// Returns a new default-constructed info object and never reads the input.
        /// </summary>
        public CEP_DesignCalculatinoInfoGeneral CalculationInfoGeneral(CEP_DesignCalculatinoInfoGeneralInput input)
        {
            CEP_DesignCalculatinoInfoGeneral res = new CEP_DesignCalculatinoInfoGeneral();
            return res;

        }

        /// <summary>
        /// Returns a new default-constructed step info and never reads the input.
        /// </summary>
        public CEP_OneStepCalculationInfo OneCalcStepInfo(CEP_OneStepCalculationInfoInput input)
        {
            CEP_OneStepCalculationInfo res = new CEP_OneStepCalculationInfo() ;
            return res;
        }

        /// <summary>
        /// Returns a new default-constructed edge info and never reads the input.
        /// </summary>
        public CEP_OneEdgeCalculationInfo OneCalcEdgeInfo(CEP_OneEdgeCalculationInput input)
        {
            CEP_OneEdgeCalculationInfo res = new CEP_OneEdgeCalculationInfo();
            return res;

        }

        /// <summary>
        /// This function sets a variant of designing algorithm (request) used for multi-force reinforcement design
        /// </summary>
        /// <param name="DesAddDataID">
        /// Identifier of the set of additional data to design of reinforcement
        /// </param>
        /// <param name="CssID">
        /// Cross-section identifier
        /// </param>
        public void InitialiseDesignAddData4MultiForce(double DesAddDataID, double CssID){}


        /// <summary>
        /// Edge data is dropped; a null or empty list behaves the same as a full one.
        /// </summary>
        public void SetAddEdgeData(double DesAddDataID,
                                           System.Collections.IList AddEdgeDataArray) { }

        /// <summary>
        /// Corner data is dropped; a null or empty list behaves the same as a full one.
        /// </summary>
        public void SetAddCornerData(double DesAddDataID,
                                              System.Collections.IList AddCornerDataArray){ }


        /// <summary>
        /// Ignored, so any value, including an out-of-range one, has no effect on later queries.
        /// </summary>
        public void SetTypeBiaxialCalc(double DesAddDataID,
                                              double TypeBiaxialCalc){ }

        /// <summary>
        /// Ignored, so the coefficient never reaches any design call on this class.
        /// </summary>
        public void SetUniaxialCoef(double DesAddDataID,
                                            double UniaxialCoeff){ }

        /// <summary>
        /// This function sorts all internal forces from array of internal forces with their coordinates
        /// </summary>
        /// <param name="Input">
        /// Structure with input parameters for forces sorting related to multi-force reinforcement design
        /// </param>
        /// <returns>
        /// Information structure after internal forces sorting
        /// </returns>
        public CEP_SortMultiForceOut SortMultiForce(CEP_SortMultiForceIn Input)
        {
            // Always an empty default result, whatever the input, so no sorting takes place.
            CEP_SortMultiForceOut result = new CEP_SortMultiForceOut();
            return result;
        }

        /// <summary>
        /// This function designs reinforcement for multi-force load
        /// </summary>
        /// <param name="Input">
        /// Structure with input parameters for reinforcement design related to multi-force reinforcement design
        /// </param>
        /// <returns>
        /// Information structure after multi-force reinforcement design
        /// </returns>
        public CEP_DesignReinf4MultiForceOut DesignMultiReinforcement(CEP_DesignReinf4MultiForceIn Input)
        {
            // Always an empty default result; no reinforcement is designed.
            CEP_DesignReinf4MultiForceOut result = new CEP_DesignReinf4MultiForceOut();
            return result;
        }

        /// <summary>
        /// Every structure this class hands back is built with the same "DumbDesigner" name, so
        /// results from different keys cannot be told apart by it.
        /// </summary>
        public TStructure GetDesignedReinfMulti(CEP_MultiDesignResultKey input)
        {
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function logs 3D interaction diagrams of reinforced cross-section that was designed for multiple internal forces
        /// </summary>
        /// <returns>
        /// if log is successful
        /// </returns>
        public CEP_MultiDesignLoggerOut MultiDesignLogger(CEP_MultiDesignLoggerIn input)
        {
            // Nothing is logged; the returned object is only default-constructed.
            CEP_MultiDesignLoggerOut result = new CEP_MultiDesignLoggerOut();
            return result;

        }

        /// <summary>
        /// This function sets the maximal technical reinforcement ratio depending on the diameter of reinforcing bars and cover for one edge
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        /// <param name="CssID">
        /// Cross-section identifier
        /// </param>
        public void InitialiseDesignAddData(double desAddDataID, double CssID) { }

  
        /// <summary>
        /// These functions set the maximal technical reinforcement ratio depending on the diameter of reinforcing bars and cover. 
        /// The smallest one is used.
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        public void InitialiseDesignAddData(double desAddDataID) { }


        /// <summary>
        /// This function sets the diameter of reinforcing bar and cover for edge of cross-section
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        /// <param name="reinfDiam">
        /// Diameter of reinforcing bar
        /// </param>
        /// <param name="reinfCover">
        /// Distance of reinforcing bar from edge of cross-section. In EN 1992-1-1,"cover of reinforcement" is used
        /// </param>
        public void SetDiameterAndCover(double desAddDataID,
                                        double reinfDiam,
                                        double reinfCover){ }

        /// <summary>
        /// This function sets the offset of layers of reinforcement for design
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        /// <param name="reinfOffset">
        /// The offset of layers of reinforcement
        /// </param>
        public void SetOffsetOfLayersOfReinforcement(double desAddDataID,
                                                     double reinfOffset){ }
        /// <summary>
        /// This function sets the coefficient that is multiplied by the reinforcement area required for transition along the layers of reinforcement
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        /// <param name="CoefAsmax">
        /// Multiplication coefficient
        /// </param>
        public void SetCoefficientForReinforcementAreaForLayer(double desAddDataID,
                                                                      double CoefAsmax) { }

        /// <summary>
        /// This function sets if reinforcement defined by users for design can be used by algorithm
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        /// <param name="Use">
        /// Can algorithm use user-defined reinforcement?
        /// </param>
        public void SetIfCanBeUseUserReinforcement(double desAddDataID, double Use) { }

        /// <summary>
        /// This function sets the file name for logging data during reinforcement design
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        /// <param name="FileName">
        /// File name for logging
        /// </param>
        public void SetCS2LogFile(double desAddDataID, string FileName) { }

        /// <summary>
        /// Method for setting the maximal ratio of compression zone to cross-section effective height. This ratio is important to check the ductility.
        /// </summary>
        /// <param name="desAddDataID">
        /// Addition data to design
        /// </param>
        /// <param name="compPortion">
        /// Maximal compression portion.
        /// </param>
        public void SetMaximalCompressedPortion(double desAddDataID, double compPortion) { }

        /// <summary>
        /// Method for setting the extra rotation point.
        /// </summary>
        /// <param name="desAddDataID">
        /// Addition data to design
        /// </param>
        /// <param name="heightRatio">
        /// Height ratio
        /// </param>
        /// <param name="strainRatio">
        /// Extra rotation point strain volume
        /// </param>
        public void SetExtraRotationPoint(double desAddDataID, double heightRatio, double strainRatio) { }
        /// <summary>
        /// This function set diagram of material which should be used for reinforcement design. Material has to be square. It is intended for Czech norm.
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by "EP_InitialiseDesigning(TREEP_MethodOfDesigning method)" function
        /// </param>
        /// <param name="Diagram">
        /// Diagram of designed material
        /// </param>
        public void SetDesignMaterialDiagram(double desAddDataID, System.Collections.IList Diagram) { }

        /// <summary>
        /// This function sets the additional data for uniaxial design (RFEM client module)
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by respective function
        /// </param>
        /// <param name="desUniaxialAddDataID">
        /// Identification key returned by respective function.
        /// This key is used for uniaxial design only.
        /// </param>
        /// <param name="uniaxialAddEdgeData">
        /// Array of additional edge data for uniaxial design
        /// </param>
        /// <returns>
        /// Identification key for additional data for uniaxial design
        /// </returns>
        public double SetDesignUniaxialAddData(double desAddDataID,
                                                      double desUniaxialAddDataID,
                                                      System.Collections.IList uniaxialAddEdgeData)
        {
            // Zero is returned as the key regardless of the input keys, so every caller gets the
            // same identifier.
            return 0;
        }


       /// <summary>
       /// This function sets general additional data related to each edge of cross-section for used for reinforcement design
       /// </summary>
       /// <param name="desAddDataID">
       /// Identification key returned by respective function
       /// </param>
       /// <param name="desGeneralAddDataID">
       /// Identification key returned by respective function. This key is used for general design only.
       /// </param>
       /// <param name="generalAddEdgeData">
       /// Array of additional edge data for general design
       /// </param>
       /// <returns>
       /// Identification key for additional data for general design
       /// </returns>
        public double SetEdgeAddDataGen(double desAddDataID,
                                               double desGeneralAddDataID,
                                               System.Collections.IList generalAddEdgeData)
        {
            // Zero is returned as the key regardless of the input keys, so every caller gets the
            // same identifier.
            return 0;
        }


        /// <summary>
        /// This function sets additional data for corners of cross-section [main client module]
        /// </summary>
        /// <param name="desAddDataID">
        /// Identification key returned by respective function
        /// </param>
        /// <param name="desCornerAddDataID">
        /// Identification key returned by respective function. This key is used for corner design only.
        /// </param>
        /// <param name="generalAddCornerData">
        /// Array of additional corner data
        /// </param>
        /// <returns>
        /// Identification key for additional data for corner design
        /// </returns>
        public double SetCornerAddData(double desAddDataID,
                                              double desCornerAddDataID,
                                              System.Collections.IList generalAddCornerData)
        {
            // Zero is returned as the key regardless of the input keys, so every caller gets the
            // same identifier.
            return 0;
        }
          
        /// <summary>
        /// This function returns the structure containing information about corner of cross-section on which area reinforcement was designed. Units of output data are always [m,rad].
        /// </summary>
        /// <param name="CssID">
        /// Identification key of cross-section
        /// </param>
        /// <param name="cornerIndex">
        /// Index of corner of cross-section. Corners have always to be define in counter-clockwise direction.
        /// </param>
        /// <returns>
        /// this function returns the structure containing information about corner of cross-section on which area reinforcement was designed
        /// </returns>
        public TStructure GetInfoAboutCorner(double CssID, double cornerIndex)
        {
            // The corner index is not range-checked; any value gives the same named structure.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function returns number of edges of cross-section on which area reinforcement was designed.
        /// </summary>
        /// <param name="HashKey">
        /// Key through which is assigned actual design of cross-section
        /// </param>
        /// <returns>
        /// Number of edges of cross-section on which area reinforcement was designed
        /// </returns>
        public double GetNumberOfEdgesWithDesignedReinforcement(double HashKey)
        {
            // Zero edges are reported, so a loop from 0 to this count never calls the per-edge
            // getters.
            return 0;
        }



        /// <summary>
        /// This function returns the structure containing information about area of designed reinforcement on edge.
        /// </summary>
        /// <param name="HashKey">
        /// Key through which is assigned actual design of cross-section
        /// </param>
        /// <param name="EdgeIndex">
        /// Index of edge of cross-section on which area reinforcement was designed
        /// </param>
        /// <returns>
        /// Information structure with the portion of reinforcement on edge
        /// </returns>
        public TStructure GetDesignedReinforcementInfoForEdge(double HashKey, double EdgeIndex)
        {
            // The edge index is not checked; any index gives the same named structure.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function returns number of layers of reinforcement for edge of cross-section on which reinforcement were designed.
        /// </summary>
        /// <param name="HashKey">
        /// Key through which is assigned actual design of cross-section
        /// </param>
        /// <param name="edgeIndex">
        /// Index of edge of cross-section
        /// </param>
        /// <returns>
        /// Number of layers of reinforcement on specified edge
        /// </returns>
        public double GetNumberOfLayersWithReinforcementForEdges(double HashKey,
                                                                         double edgeIndex)
        {
            // Zero layers are reported, so a per-layer loop over this count does not run.
            return 0;
        }


        /// <summary>
        /// This function returns the structure containing information about portion of designed reinforcement on specified layer of reinforcement for edge
        /// </summary>
        /// <param name="HashKey">
        /// Key through which is assigned actual design of cross-section
        /// </param>
        /// <param name="EdgeIndex">
        /// Index of edge of cross-section on which area reinforcement was designed
        /// </param>
        /// <param name="layerIndex">
        /// Index of layer of reinforcement with reinforcement
        /// </param>
        /// <returns>
        /// Information structure with portion of reinforcement on specified layer of reinforcement for edge
        /// </returns>
        public TStructure GetDesignedReinforcementInfoForLayerOfEdge(double HashKey,
                                                                             double EdgeIndex,
                                                                             double layerIndex)
        {
            // Neither index is checked; any pair gives the same named structure.
            return new TStructure("DumbDesigner");
        }

          
        /// <summary>
        /// This function solves the uniaxial design based on the global coordinate system of cross-section.
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="Alpha">
        /// Angle of rotation of neutral line from vertical position (rotation around point [0,0])
        /// </param>
        /// <param name="desUniaxEdgeAddData">
        /// Additional uniaxial data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementUniaxialAroundGeneralAxis(double desAddDataID,
                                                                              double N,
                                                                              double My,
                                                                              double Mz,
                                                                              double Alpha,
                                                                              double desUniaxEdgeAddData)
        {
            // The forces and angle are not read, so zero, negative or NaN inputs all give the same
            // result.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function solves the uniaxial design based on the global coordinate system of cross-section. 
        /// </summary>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="Alpha">
        /// Angle of rotation of neutral line from vertical position
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementUniaxialAroundGeneralAxis(double N,
                                                                              double My,
                                                                              double Mz,
                                                                              double Alpha)
        {
            // Same result as the overload with a data key; the extra key changes nothing here.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function solves the reinforcement design using the uniaxial bending.
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="desUniaxEdgeAddData">
        /// Additional uniaxial data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementUniaxialAroundYAxis(double desAddDataID,
                                                                        double N,
                                                                        double My,
                                                                        double desUniaxEdgeAddData)
        {
            // The forces are not read; the result does not depend on N or My.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function solves the reinforcement design using the uniaxial bending.
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="desUniaxEdgeAddData">
        /// Additional uniaxial data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementUniaxialAroundZAxis(double desAddDataID,
                                                                        double N,
                                                                        double Mz,
                                                                        double desUniaxEdgeAddData)
        {
            // The forces are not read; the result does not depend on N or Mz.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending.
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="biaxCoef">
        /// Coefficient for biaxial design
        /// </param>
        /// <param name="desGeneralEdgeAddData">
        /// Additional general data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementGeneralBiaxial(double desAddDataID,
                                                                   double N,
                                                                   double My,
                                                                   double Mz,
                                                                   double biaxCoef,
                                                                   double desGeneralEdgeAddData)
        {
            // The biaxial coefficient and forces are not read, so every call gives the same named
            // structure.
            return new TStructure("DumbDesigner");
        }

        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending.
        /// </summary>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="biaxCoef">
        /// Coefficient for biaxial design
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementGeneralBiaxial(double N,
                                                                   double My,
                                                                   double Mz,
                                                                   double biaxCoef)
        {
            // Same result as the overload with a data key; only the name is set.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending. The direction of the bending is given by the user in desAddDataID (MyMzOrientation). 
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="desGeneralEdgeAddData">
        /// Additional general data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementGeneral(double desAddDataID,
                                                            double N,
                                                            double My,
                                                            double Mz,
                                                            double desGeneralEdgeAddData)
        {
            // The forces are not read, so no bending direction is ever taken from the data key.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending. The direction of the bending is given by the user in desAddDataID (MyMzOrientation). 
        /// </summary>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementGeneral(double N,
                                                            double My,
                                                            double Mz)
        {
            // Same result as the overload with a data key.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending. The given internal forces act against one corner of cross-section.
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="desGeneralCornerAddData">
        /// Additional general data on corner of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementCorner(double desAddDataID,
                                                           double N,
                                                           double My,
                                                           double Mz,
                                                           double desGeneralCornerAddData)
        {
            // The forces are not read; the corner result is the same named structure.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending. The given internal forces act against one corner of cross-section.
        /// </summary>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>
        public TStructure DesignReinforcementCorner(double N,
                                                           double My,
                                                           double Mz)
        {
            // Same result as the overload with a data key.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function solves the reinforcement design using the uniaxial bending. Reinforcement can be designed for the one or two layers of reinforcement 
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="Alpha">
        /// Angle of rotation of neutral line from vertical position (rotation around point [0,0])
        /// </param>
        /// <param name="numberOfLayers">
        /// Specification of number of layers of reinforcement: 1 or 2
        /// </param>
        /// <param name="desUniaxEdgeAddData">
        /// Additional uniaxial data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>	
        public TStructure DesignUniaxialGenLayers(double desAddDataID,
                                                         double N,
                                                         double My,
                                                         double Mz,
                                                         double Alpha,
                                                         double numberOfLayers,
                                                         double desUniaxEdgeAddData)
        {
            // numberOfLayers is not validated, so values other than 1 or 2 raise nothing here.
            return new TStructure("DumbDesigner");
        }

        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending. Reinforcement can be designed for the one or two layers of reinforcement. 
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="biaxCoef">
        /// Coefficient for biaxial design
        /// </param> 
        /// <param name="numberOfLayers">
        /// Specification of number of layers of reinforcement: 1 or 2
        /// </param>
        /// <param name="desGeneralEdgeAddData">
        /// Additional general data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>	
        public TStructure DesignReinforcementGeneralBiaxialLayers(double desAddDataID,
                                                                         double N,
                                                                         double My,
                                                                         double Mz,
                                                                         double biaxCoef,
                                                                         double numberOfLayers,
                                                                         double desGeneralEdgeAddData)
        {
            // numberOfLayers is not validated, so values other than 1 or 2 raise nothing here.
            return new TStructure("DumbDesigner");
        }
        /// <summary>
        /// This function solves the reinforcement design using the biaxial bending. The direction of the bending is given by the user in desAddDataID (MyMzOrientation). Reinforcement can be designed for the one or two layers of reinforcement.
        /// </summary>
        /// <param name="desAddDataID">
        /// Key for additional design data
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="numberOfLayers">
        /// Specification of number of layers of reinforcement: 1 or 2
        /// </param>
        /// <param name="desGeneralEdgeAddData">
        /// Additional general data on edge of cs
        /// </param>
        /// <returns>
        /// Structure with the information about reinforcement
        /// </returns>	
        public TStructure DesignReinforcementGeneralLayers(double desAddDataID,
                                                                  double N,
                                                                  double My,
                                                                  double Mz,
                                                                  double numberOfLayers,
                                                                  double desGeneralEdgeAddData)
        {
            // numberOfLayers is not validated, so values other than 1 or 2 raise nothing here.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function returns number of edges of cross-section.
        /// </summary>
        /// <param name="CssID">
        /// Identification key of cross-section
        /// </param>
        /// <returns>
        /// Number of edges of cross-section
        /// </returns>
        public double GetNumberOfEdgesOfWholeCrossSection(double CssID)
        {
            // Zero edges for any cross-section key, so code that iterates edges does nothing.
            return 0;
        }

        /// <summary>
        /// This function returns number of edges of cross-section.
        /// </summary>
        /// <returns>
        /// Number of edges of cross-section
        /// </returns>
        public double GetNumberOfEdgesOfWholeCrossSection()
        {
            // Zero edges, matching the overload that takes a cross-section key.
            return 0;
        }


        /// <summary>
        /// This function returns the structure containing information about edge of cross-section on which area reinforcement was designed.
        /// </summary>
        /// <param name="EdgeIndex">
        /// Index of edge of cross-section
        /// </param>
        /// <returns>
        /// Information structure with data about edge of cross-section
        /// </returns>
        public TStructure GetInfoAboutEdgeOfCrossSection(double EdgeIndex)
        {
            // The index is not checked; any value gives the same named structure.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function return the automatically calculated reinforcement area on one edge
        /// </summary>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="fck">
        /// fck
        /// </param>
        public void AutoEdgeReinfRatio(double N,
                                              double My,
                                              double Mz,
                                              double fck)
        {
        }



        /// <summary>
        /// This function returns the structure containing information about edge of cross-section on which area reinforcement was designed.
        /// </summary>
        /// <param name="CssID">
        /// Identification key of cross-section
        /// </param>
        /// <param name="EdgeIndex">
        /// Index of edge of cross-section
        /// </param>
        /// <returns>
        /// Information structure with data about edge of cross-section
        /// </returns>
        public TStructure GetInfoAboutEdgeOfCrossSection(double CssID, double EdgeIndex)
        {
            // Neither the key nor the index is checked.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function returns information structure containing information about edge indexes which were designed in uniaxial design.
        /// </summary>
        /// <param name="HashKey">
        /// Key through which is assigned actual design of cross-section
        /// </param>
        /// <returns>
        /// Information structure containing information about edge indexes which were designed in uniaxial design
        /// </returns>
        public TStructure GetIndexesOfEdgesWithDesignedReinforcementFromUniaxialDesign(double HashKey)
        {
            // Returns a named structure with no edge indexes filled in by this class.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function return the estimated reinforcement ratio on edge
        /// </summary>
        /// <param name="CssID">
        /// Identification key of cross-section
        /// </param>
        /// <param name="edgeIndex">
        /// Edge index
        /// </param>
        /// <param name="N">
        /// Normal force
        /// </param>
        /// <param name="My">
        /// Bending moment around y-axis
        /// </param>
        /// <param name="Mz">
        /// Bending moment around z-axis
        /// </param>
        /// <param name="fck">
        /// fck
        /// </param>
        /// <returns>
        /// The estimated reinforcement ratio
        /// </returns>
        public double CalculateReinfRatioForEdge(double CssID,
                                                        double edgeIndex,
                                                        double N,
                                                        double My,
                                                        double Mz,
                                                        double fck)
        {
            // The ratio is always zero for any forces or concrete strength.
            return 0;
        }


        /// <summary>
        /// This function returns structure of practical calculator. This structure summarises all information about edge of cross-section for design
        /// </summary>
        /// <param name="CssID">
        /// Identification key of cross-section
        /// </param>
        /// <param name="distance">
        /// Distance where the desired longitudinal pitch is measured normal to the reinforcing bars.
        /// </param>
        /// <param name="diameter">
        /// Diameter of reinforcing bar
        /// </param>
        /// <param name="minBarsSpacing">
        /// This value is filled into property “PreferredMinCoveredArea” (see below) and is designed for specification of minimal clear distance between bars. If this value is zero (default value), then the clear distance between bars is specified according to the norms or system setting.
        /// </param>
        /// <param name="cover">
        /// This value is used (in Czech and Canada norm) for determining protext layer for longitudinal reinforcementBrithis parameter is used to set the distance between the edge of the cross-section and reinforcing bars (defined as reinforcement with design yield strength higher than or equal to 400MPa). This parameter is used only for norm EN 2-1-1 (CEN) and IPTK (CIIB-CNIP-CSNI).
        /// </param>
        /// <returns>
        /// Structure of calculator.
        /// </returns>
        public TStructure CreatePracticalCalculator(double CssID,
                                                           double distance,
                                                           double diameter,
                                                           double minBarsSpacing,
                                                           double cover)
        {
            // No calculator is built; all sizing arguments are ignored.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function returns structure of practical calculator. This structure summarises all information about edge of cross-section for design
        /// </summary>
        /// <param name="CssID">
        /// Identification key of cross-section
        /// </param>
        /// <param name="minBarsSpacing">
        /// This value is filled into property “PreferredMinCoveredArea” (see below) and is designed for specification of minimal clear distance between bars. If this value is zero (default value), then the clear distance between bars is specified according to the norms or system setting.
        /// </param>
        /// <returns>
        /// Structure of calculator.
        /// </returns>
        public TStructure CreatePracticalCalculator(double CssID, double minBarsSpacing, System.Collections.IList PractCalcData)
        {
            // The practical calculator data list is ignored, so a null list raises nothing here.
            return new TStructure("DumbDesigner");
        }

       

        /// <summary>
        /// This function sets the areas of reinforcement which can be used through the design
        /// </summary>
        /// <param name="keyHash">
        /// HashKey, which identifies structure 'practical calculator'
        /// </param>
        /// <param name="reinfArea">
        /// Reinforcement area
        /// </param>
        public void SetAreasOfReinforcementForEdgeForPracticalCalculator(double keyHash,
                                                                                System.Collections.IList reinfArea)
        {
        }


        /// <summary>
        /// This function returns the optimal diameter of reinforcing bars with respect to technical and economical view
        /// </summary>
        /// <param name="keyHashPractCalc">
        /// Structure
        /// </param>
        /// <param name="edgeIndex">
        /// Edge index
        /// </param>
        /// <returns>
        /// Optimal diameter of reinforcing bar
        /// </returns>
        public double OptReinfDiamOnEdge(double keyHashPractCalc,
                                                double edgeIndex)
        {
            // Zero for any key and edge; a caller dividing by this value would divide by zero.
            return 0;
        }

        /// <summary>
        /// This function returns maximal number of bars which can be placed on the edge and fulfil norm restrictions
        /// </summary>
        /// <param name="keyHashPractCalc">
        /// Structure
        /// </param>
        /// <param name="edgeIndex">
        /// Edge index
        /// </param>
        /// <returns>
        /// Maximal number of reinforcing bars
        /// </returns>
        public double MaxNumberBarsOnEdge(double keyHashPractCalc,
                                                 double edgeIndex)
        {
            // Zero bars allowed on every edge.
            return 0;
        }


        /// <summary>
        /// This function returns number of reinforcing bars which should be placed on edge.
        /// </summary>
        /// <param name="keyHashPractCalc">
        /// Structure
        /// </param>
        /// <param name="edgeIndex">
        /// Edge index
        /// </param>
        /// <returns>
        /// Number of reinforcing bars
        /// </returns>
        public double NumberBarsOnEdge(double keyHashPractCalc,
                                              double edgeIndex)
        {
            // Zero bars required on every edge, so per-bar loops do not run.
            return 0;
        }

        /// <summary>
        /// This function returns spacing of reinforcing bars which should be placed on edge.
        /// </summary>
        /// <param name="keyHashPractCalc">
        /// Structure
        /// </param>
        /// <param name="edgeIndex">
        /// Edge index
        /// </param>
        /// <returns>
        /// Spacing of reinforcing bars
        /// </returns>
        public double SpacingReqReinf(double keyHashPractCalc,
                                             double edgeIndex)
        {
            // Zero spacing on every edge; a caller dividing by this value would divide by zero.
            return 0;
        }

        /// <summary>
        /// This function returns length of line on which reinforcing bars can be placed
        /// </summary>
        /// <param name="keyHashPractCalc">
        /// Structure
        /// </param>
        /// <param name="edgeIndex">
        /// Edge index
        /// </param>
        /// <returns>
        /// Length of line
        /// </returns>
        public TStructure LengthOfLineForDesign(double keyHashPractCalc,
                                                double edgeIndex)
        {
            // Returns a named structure, not a numeric length, whatever the edge.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        /// This function returns the structure with reinforcement coordinates
        /// </summary>
        /// <param name="CssID">
        /// Cross-section ID
        /// </param>
        /// <param name="reinfCoordY">
        /// Y-coordinate
        /// </param>
        /// <param name="reinfCoordZ">
        /// Z-coordinate
        /// </param>
        /// <returns>
        /// Reinforcement coordinates
        /// </returns>
        public TStructure AssignReinfToEdge(double CssID,
                                                   double reinfCoordY,
                                                   double reinfCoordZ)
        {
            // The coordinates are not read or stored.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// This function returns the structure with reinforcements.
        /// </summary>
        /// <param name="keyHashPractCalc">
        /// Structure
        /// </param>
        /// <param name="edgeIndex">
        /// Edge index
        /// </param>
        /// <returns>
        /// Reinforcements
        /// </returns>
        public List<object> ArrayReqReinf(double keyHashPractCalc,
                                        double edgeIndex,
                                        double typeArea,
                                        double minNumber)
        {
            // A new empty list on every call, so callers can add to it without affecting later
            // calls.
            return new List<object>();
        }

        /// <summary>
        /// This function sets diameter and cover for edges of cross-section.
        /// </summary>
        /// <param name="desAddDataID">
        /// Addition data to design
        /// </param>
        /// <param name="AddEdgeData">
        /// Additional edge data to design
        /// </param>
        public void SetDifferentDiameterAndCoverForEdges(double desAddDataID,
                                                                System.Collections.IList AddEdgeData)
        {

        }

        /// <summary>
        /// Function creates real points of reinforcement in which bars/strand/prestressing bars (conventional surrounding - Czech, French connected with prestressing force value [0.001,0.001,deltaN]) should be placed
        /// </summary>
        /// <param name="desAddDataID">
        /// Addition data to design
        /// </param>
        public void CreateRealBarsAfterDesignOfReinf(double desAddDataID)
        {

        }


        /// <summary>
        /// The function returns the information structure containing the information about points of designed reinforcement on edge
        /// </summary>
        /// <param name="HashKey">
        /// Hash key - specifies the design for more variants results (multi-force design)
        /// </param>
        /// <param name="EdgeIndex">
        /// Edge index
        /// </param>
        /// <returns>
        /// Sets of points for each edge (every point has also information about edge/layer indexes - it is edge and layer to which has point relation)
        /// </returns>
        public TStructure GetPositionOfReinforcementForEdge(double HashKey,
                                                                    double EdgeIndex)
        {
            // Returns a named structure with no points filled in by this class.
            return new TStructure("DumbDesigner");
        }



        /// <summary>
        /// The function returns the information structure containing the information about points of designed reinforcement on specified layer of edge
        /// </summary>
        /// <param name="HashKey">
        /// Hash key - specifies the design for more variants results (multi-force design)
        /// </param>
        /// <param name="EdgeIndex">
        /// Edge index
        /// </param>
        /// <param name="layerIndex">
        /// Index of layer of edge
        /// </param>
        /// <returns>
        /// Sets of points for each edge (every point has also information about edge/layer indexes - it is edge and layer to which has point relation)
        /// </returns>
        public TStructure GetPositionOfReinforcementForLayerOfEdge(double HashKey,
                                                                           double EdgeIndex,
                                                                           double layerIndex)
        {
            // Neither index is checked; any pair gives the same named structure.
            return new TStructure("DumbDesigner");
        }


        /// <summary>
        ///  This function returns the total height of compression zone of cross-section under ultimate bearing capacity with designed reinforcement
        /// </summary>
        /// <param name="HashKey">
        /// Hash key - specifies the design for more variants results (multi-force design)
        /// </param>
        /// <returns>
        /// Total height of compression zone
        /// </returns>
        public double GetHeightOfCompressionZone4DesignedReinf(double HashKey)
        {
            // Zero height for every key.
            return 0;
        }


        /// <summary>
        /// This function returns the effective height of cross-section under ultimate bearing capacity with designed reinforcement
        /// </summary>
        /// <param name="HashKey">
        /// Hash key - specifies the design for more variants results (multi-force design)            
        /// </param>
        /// <returns>
        /// Effective height of cross-section under ultimate bearing capacity with designed reinforcement
        /// </returns>
        public double GetEffectiveHeigthOfCrossSection4DesignedReinf(double HashKey)
        {
            // Zero effective height for every key; any ratio taken over it divides by zero.
            return 0;
        }



        /// <summary>
        /// This function returns structure containing lever arms of forces which are used by reinforcement
        /// </summary>
        /// <param name="HashKey">
        /// Hash key - specifies the design for more variants results (multi-force design)            
        /// </param>
        /// <returns>
        /// Structure containing lever arms of forces which are used by reinforcement
        /// </returns>
        public TStructure GetInnerLeverArm4DesignedReinf(double HashKey)
        {
            // Returns a named structure with no lever arms filled in by this class.
            return new TStructure("DumbDesigner");
        }

        /// <summary>
        /// EN 1993 only.
        /// This function sets diameter of bolts, cover and shift and provides propagation of these data to all designing and calculating methods from this point and forward
        /// </summary>
        /// <param name="Diameter">
        /// Diameter of bolts
        /// </param>
        /// <param name="Cover">
        /// Distance of bolts from edge of cross-section
        /// </param>
        public void SetAddData(double Diameter, double Cover)
        {

        }
        /// <summary>
        /// This function sets table of reference points of diagram for EN 1993 norm
        /// </summary>
        /// <param name="Diagram">
        /// Array of reference points of diagram
        /// </param>
        public void SetDesignMaterial(System.Collections.Generic.List<Object> Diagram)
        {
        }

        /// <summary>
        /// EN 1993 only.
        /// Uniaxial design only.
        /// This function clears array of reference points of diagram for EN 1993 norm
        /// </summary>
        public void ClearReinfDiagram()
        {
        }
    }
}
