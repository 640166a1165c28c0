/*
 * Computes cracking forces of a cross-section for a given dFcteff, in two variants that differ
 * only in the toolbox cracking force type. Each method selects the ids and runs the calculation.
 * It then copies the six force components into inherited members through out arguments and builds
 * the returned structure.
 */
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;
using System;

namespace Ralnotec.ConcreteDLL
{
    public class TCrackingForce : TBaseForce
    {
        [IsConst]
        public TCrackingForce(TInterfaceObjectBaseContext _context) : base(_context) 
        { 
        }

        public TStructure CrackingForces1(double CSIndex, double ForceIndex, double dFcteff)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex));
            Calculator.CalculateCrackingForces(eEP_TypeCrackingForces.eEP_TypeCrackingForces01, dFcteff);
            // GetForces writes N, My, Mz, Vy, Vz and Mx before GenerateResult is called.
            Calculator.GetForces(out N, out My, out Mz, out Vy, out Vz, out Mx);
            return GenerateResult();
        }

        public TStructure CrackingForces2(double CSIndex, double ForceIndex, double dFcteff)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex));
            Calculator.CalculateCrackingForces(eEP_TypeCrackingForces.eEP_TypeCrackingForces02, dFcteff);
            Calculator.GetForces(out N, out My, out Mz, out Vy, out Vz, out Mx);
            return GenerateResult();
        }
    }
}
