/*
 * Connects an interface object to the section forces calculator that Calculator1D returns for the
 * current CssId and pushes the active load force into it. RegenerateMembers fetches that
 * calculator at construction and whenever SetCssIdAndLoadForceId changes the section; the as cast
 * leaves Calculator null if the returned interface is of another type. GenerateResult packs the
 * six stored components into a TStructure keyed N, Vy, Vz, Mx, My, Mz.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// </summary>
    public class TBaseForce : TInterfaceObjectBase
    {
        #region Med_Support
        
        protected double N;
        protected double Vy;
        protected double Vz;
        protected double Mx;
        protected double My;
        protected double Mz;

        internal EP_SectForcesCalcAndRes Calculator;

        #endregion

        #region Med

        protected override void RegenerateMembers()
        {
            Calculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId, default(eEP_TypeResults1D)) as EP_SectForcesCalcAndRes;
        }

        protected override void SetLoadForce()
        {
            // The calculator receives the components in the order N, My, Mz, Vy, Vz, Mx.
            Calculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
        }

        public TBaseForce(TInterfaceObjectBaseContext _context)
            :base(_context)
        {
            RegenerateMembers();
        }

        protected virtual TStructure GenerateResult()
        {
            return new TStructure("")
                {
                    ["N"] = N,
                    ["Vy"] = Vy,
                    ["Vz"] = Vz,
                    ["Mx"] = Mx,
                    ["My"] = My,
                    ["Mz"] = Mz
                };
        }

        #endregion
    }
}
