/*
 * Builds the interop request for one edge of one design step, with the mode fixed to
 * eEP_OneEdgeCalculationInfo and both indices defaulting to 0.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class CEP_OneEdgeCalculationInput
    {
        public CEP_OneEdgeCalculationInput()
        {
            OneStepIndex = 0;
            OneEdgeIndex = 0;
        }

        public SEP_DesignCalculatinoInfoIn Convert()
        {
            SEP_DesignCalculatinoInfoIn val = new SEP_DesignCalculatinoInfoIn()
            {
                m_mode = (eEP_DesignCalculatinoInfoMode)eEP_DesignCalculatinoInfoMode.eEP_OneEdgeCalculationInfo,
                m_oneEdgeIndex = (System.Int32)OneEdgeIndex,
                m_oneStepIndex = (System.Int32)OneStepIndex
            };
            return val;
        }

        public double OneStepIndex;
        public double OneEdgeIndex;
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
