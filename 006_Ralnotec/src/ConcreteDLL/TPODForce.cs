using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Linq;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// Computes section forces N, My and Mz from a given strain plane on the selected
    /// cross-section.
    /// </summary>
    public class TPODForce : TBaseForce
    {
        [IsConstAttribute]
        public TPODForce(TInterfaceObjectBaseContext _context) : base(_context)
        { }

        /// <summary>
        /// ForcesFromEquilibriumOfPlane
        /// This function calculates forces on cross-section based on plane of deformations
        /// </summary>
        /// <param name="CSIndex">Index of Cross Section for which calculation will be done.</param>
        /// <param name="eps0">Strain in [0] point of cross section</param>
        /// <param name="epsY">Strain from bending Y</param>
        /// <param name="epsZ">Strain from bending Z</param>
        public TStructure ForcesFromEquilibriumOfPlane(double CSIndex,
                                                      double eps0, 
                                                      double epsY, 
                                                      double epsZ)
        {
            // The cross-section must be selected before the calculation, because the calculator
            // works on the currently selected section. No load case is selected (-1).
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), -1, false);

            Calculator.CalculateForcesFromEquilibriumOfPlane(eps0, epsY, epsZ);
            // All six forces are read, but GenerateResult returns only N, My and Mz.
            Calculator.GetForces(out N, out My, out Mz, out Vy, out Vz, out Mx);

            return GenerateResult();
        }

        protected override TStructure GenerateResult()
        {
            TStructure resultSummary = new TStructure();
            resultSummary["N"] = N;
            resultSummary["My"] = My;
            resultSummary["Mz"] = Mz;

            // Result placed into Summary - returned
            return resultSummary;
        }
    }
}
