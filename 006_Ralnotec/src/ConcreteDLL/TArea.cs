/*
 * Reads four cross-section area results from the toolbox's characteristic calculator: compressed
 * concrete, tensioned concrete, compressed reinforcement and tensioned reinforcement.
 * RegenerateMembers binds Calculator to the characteristic results interface for the current
 * CssId, and SetLoadForce hands the active load to it. Each query selects a section and a load by
 * index, runs Calculate for one characteristic, then reads the matching area.
 */
using System;
using System.Windows.Forms;
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
    public class TArea : TInterfaceObjectBase
    {
        /// <summary>
        /// Typed results interface for the current section. The as-cast yields null instead of
        /// throwing when the toolbox returns some other interface type.
        /// </summary>
        internal EP_SectCharacteristicCalcAndRes Calculator;

        protected override void RegenerateMembers()
        {
            try
            {
                // Requests the characteristic results kind, which is the interface that provides
                // the four area getters used below.
                Calculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(this.CssId, eEP_TypeResults1D.eEP_TypeCharacteristic) as EP_SectCharacteristicCalcAndRes;
            }
            catch
            {
                // Any exception from the lookup is replaced by one generic exception that names
                // the section id and this class.
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", this.CssId, "TArea"));
            }
        }

        protected override void SetLoadForce()
        {
            try
            {
                // The six load components go in the order N, My, Mz, Vy, Vz, Mx, with Mx last;
                // swapping any two would give the calculator a different load.
                this.Calculator.SetLoadForces(this.ActLoadForce.N, this.ActLoadForce.My, this.ActLoadForce.Mz, this.ActLoadForce.Vy, this.ActLoadForce.Vz, this.ActLoadForce.Mx);
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", this.CssId, "TArea"));
            }
        }

        public TArea(TInterfaceObjectBaseContext _context)
            : base(_context)
        {
            RegenerateMembers();
        }

        /// <summary>
        /// Passes the base id from CHelpUtils as both the section index and the load index.
        /// </summary>
        public Double CompressedConcrete(ConcreteDLL.CharType CharType)
        {
            return CompressedConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double CompressedConcrete(double CSIndex, double ForceIndex)
        {
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 1.5 selects 2
            // and 2.5 also selects 2. Every area query passes false as the third argument.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            // Each area query runs Calculate for its own characteristic before reading it, so
            // calling two area methods performs two calculations. The three trailing arguments are
            // always 0.0.
            Calculator.Calculate(eEP_TypeCharacteristic.eEP_ECharacteristicConcreteCompressionArea, 0.0, 0.0, 0.0);
            return Calculator.GetConcreteCompressionArea();
        }

        public Double TensionConcrete(ConcreteDLL.CharType CharType)
        {
            return TensionConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double TensionConcrete(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(eEP_TypeCharacteristic.eEP_ECharacteristicConcreteTensionArea, 0.0, 0.0, 0.0);
            return Calculator.GetConcreteTensionArea();
        }

        public Double CompressedReinf(ConcreteDLL.CharType CharType)
        {
            return CompressedReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double CompressedReinf(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(eEP_TypeCharacteristic.eEP_ECharacteristicReinfCompressionArea, 0.0, 0.0, 0.0);
            return Calculator.GetReinfCompressionArea();
        }

        public Double TensionReinf(ConcreteDLL.CharType CharType)
        {
            return TensionReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double TensionReinf(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(eEP_TypeCharacteristic.eEP_ECharacteristicReinfTensionArea, 0.0, 0.0, 0.0);
            return Calculator.GetReinfTensionArea();
        }
    }
}
