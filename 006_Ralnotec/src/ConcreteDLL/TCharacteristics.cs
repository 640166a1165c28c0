/*
 * Exposes the cross-section characteristic calculation of the toolbox's one-dimensional calculator
 * and returns its results as a TStructure. The constructor fetches the calculator for the current
 * cross-section through RegenerateMembers, and SetLoadForce forwards the active load force to it.
 * Each full Characteristics call selects the cross-section and load force ids, runs Calculate with
 * the given centre offsets and rotation, and then reads the characteristics back.
 */
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;
using System;
using static Ralnotec.ConcreteDLL.ConcreteDLL;

namespace Ralnotec.ConcreteDLL
{
    [IsConst]
    public class TCharacteristics : TInterfaceObjectBase
    {
        internal EP_SectCharacteristicCalcAndRes Calculator;

        protected override void RegenerateMembers()
        {
            try
            {
                // If Calculator1D is not an IEP_Esa1DCalculator, the call throws and the catch
                // below reports the CssId. If the returned interface is not an
                // EP_SectCharacteristicCalcAndRes, Calculator is left null without an error.
                Calculator = (ToolBoxContext.Calculator1D as IEP_Esa1DCalculator).GetCalculationAndResultsInterface(CssId, eEP_TypeResults1D.CrossSectionCharacteristics) as EP_SectCharacteristicCalcAndRes;
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, "TCharacteristics"));
            }
        }

        protected override void SetLoadForce()
        {
            try
            {
                // The force components are passed in the order N, My, Mz, Vy, Vz, Mx.
                Calculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, "TCharacteristics"));
            }
        }

        public TCharacteristics(TInterfaceObjectBaseContext _context) : base(_context)
        {
            // The calculator must exist before any Characteristics call, so it is fetched here.
            RegenerateMembers();
        }


        public TStructure Characteristics(CharType CharType, StiffnessType StiffnessType)
        {
            // Uses CHelpUtils.s_cssID_SDF_Base as both the cross-section index and the load force
            // index, with zero offsets and zero rotation.
            return Characteristics(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, CharType, StiffnessType, 0.0, 0.0, 0.0);
        }

        public TStructure Characteristics(double CSIndex, double ForceIndex, CharType CharType, StiffnessType StiffnessType)
        {
            // The indices arrive as double and are converted with Convert.ToInt32, which rounds
            // half to even, so 2.5 becomes 2.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex));
            return Characteristics(CSIndex, ForceIndex, CharType, StiffnessType, 0.0, 0.0, 0.0);
        }

        public TStructure Characteristics(CharType CharType, StiffnessType StiffnessType, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation)
        {
            return Characteristics(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, CharType, StiffnessType, CSCH_dy_Center, CSCH_dz_Center, CSCH_alfa_rotation);
        }

        public TStructure Characteristics(double CSIndex, double ForceIndex, CharType CharType, StiffnessType StiffnessType, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex));
            // The rotation passes through CHelpUtils.ToRad before Calculate, while the centre
            // offsets are passed as given.
            Calculator.Calculate(CharType, CSCH_dy_Center, CSCH_dz_Center, CHelpUtils.ToRad(CSCH_alfa_rotation));
            return CHelpUtils.GenerateResult(Calculator.GetSectionCharacteristics(CharType, StiffnessType));
        }
    }
}
