using System;
using Ralnotec.ConcreteDLL.Utils;
using System.Runtime.InteropServices;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// This class provides functions needed for the stress-strain analysis calculation.
    /// </summary>
    [ComVisible(true)]
    public class TResponse : TBaseForce
    {
        #region Constructor

        // <summary>
		// The main constructor.
		// </summary>
		// <param name="_context">The context.</param>
        public TResponse(TInterfaceObjectBaseContext _context)
            : base(_context)
        {
        }

        #endregion

        #region Services

        #region Concrete - eConcentration

        // <summary>
        // Internal forces at ULS for concrete compression
        // </summary>
        // <returns>Internal forces in eConcCompressionArea</returns>
        public TStructure CompressedConcrete()
        {
            // The base id is used for both the cross-section and the load case.
            return CompressedConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Internal forces at ULS for concrete compression
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>Internal forces in eConcCompressionArea</returns>
        public TStructure CompressedConcrete(double CSIndex, double ForceIndex)
        {
            return CalculateInternal(CSIndex, ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces.eConcCompressionArea);
        }

        // <summary>
        // Internal forces at ULS for concrete tension
        // </summary>
        // <returns>Internal forces in eConcTensionArea</returns>
        public TStructure TensionConcrete()
        {
            return TensionConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Internal forces at ULS for concrete tension
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>Internal forces in eConcTensionArea</returns>
        public TStructure TensionConcrete(double CSIndex, double ForceIndex)
        {
            return CalculateInternal(CSIndex, ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces.eConcTensionArea);
        }

        // <summary>
        // Internal forces at ULS for concrete whole section
        // </summary>
        // <returns>Internal forces in eConcWholeArea</returns>
        public TStructure WholeConcrete()
        {
            return WholeConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Internal forces at ULS for concrete whole section
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>Internal forces in eConcWholeArea</returns>
        public TStructure WholeConcrete(double CSIndex, double ForceIndex)
        {
            return CalculateInternal(CSIndex, ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces.eConcWholeArea);
        }

        #endregion

        #region  Reinforcment

        // <summary>
        // Internal forces at ULS for reinforcment compression 
        // </summary>
        // <returns>Internal forces in eReinfCompressionArea</returns>
        public TStructure CompressedReinf()
        {
            return CompressedReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Internal forces at ULS for reinforcment compression 
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>Internal forces in eReinfCompressionArea</returns>
        public TStructure CompressedReinf(double CSIndex, double ForceIndex)
        {
            return CalculateInternal(CSIndex, ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces.eReinfCompressionArea);
        }

        // <summary>
        // Internal forces at ULS for reinforcment tension
        // </summary>
        // <returns>Internal forces in eReinfTensionArea</returns>
        public TStructure TensionReinf()
        {
            return TensionReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Internal forces at ULS for reinforcment tension
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>Internal forces in eReinfTensionArea</returns>
        public TStructure TensionReinf(double CSIndex, double ForceIndex) //EP_SectForcesCalcAndRes,Calculate  & EP_SectForcesCalcAndRes, GetForces
        {
            return CalculateInternal(CSIndex, ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces.eReinfTensionArea);
        }

        // <summary>
        // Internal forces at ULS whole reinforcment
        // </summary>
        // <returns>Internal forces in eReinfWholeArea</returns>
        public TStructure WholeReinf()
        {
            return WholeReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Internal forces at ULS whole reinforcment
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>Internal forces in eReinfWholeArea</returns>
        public TStructure WholeReinf(double CSIndex, double ForceIndex)
        {
            return CalculateInternal(CSIndex, ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces.eReinfWholeArea);
        }

        #endregion

        #region   Concrete and reinforcment

        // <summary>
        // Internal forces at ULS resultatnt concrete + reinforcment
        // </summary>
        // <returns>Internal forces in eConcAndReinfResultant</returns>
        public TStructure Resultant()
        {
            return Resultant(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Internal forces at ULS resultatnt concrete + reinforcment
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>Internal forces in eConcAndReinfResultant</returns>
        public TStructure Resultant(double CSIndex, double ForceIndex)
        {
            return CalculateInternal(CSIndex, ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces.eConcAndReinfResultant);
        }

        #endregion

        // <summary>
        // Calculates internal forces of the given type and stores them in the result.
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <param name="type">Type of forces</param>
        // <returns>Internal forces</returns>
        private TStructure CalculateInternal(double CSIndex, double ForceIndex, Interop.EP_ConcreteToolboxLib.eEP_TypeForces type)
        {
            // False is passed here, unlike the geometry-only calls, so the force index is
            // honoured.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);

            // Calculate must run before GetForces; the out parameters fill fields of the base
            // class that GenerateResult reads.
            Calculator.Calculate(type);
            // The output order is N, My, Mz, Vy, Vz, Mx, the same order as SetLoadForces.
            Calculator.GetForces(out N, out My, out Mz, out Vy, out Vz, out Mx);
            return GenerateResult();
        }

        #endregion
    }
}
