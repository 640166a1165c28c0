/*
 * Builds the interop request for one design step: mode eEP_OneStepCalculationInfo, the step index
 * cast to Int32, which truncates so 3.8 becomes 3, and -1 for the edge index.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    public class CEP_OneStepCalculationInfoInput
    {
        public CEP_OneStepCalculationInfoInput()
        {
            OneStepIndex = 0;
        }

        public SEP_DesignCalculatinoInfoIn Convert()
        {
            SEP_DesignCalculatinoInfoIn val = new SEP_DesignCalculatinoInfoIn()
            {
                m_mode = (eEP_DesignCalculatinoInfoMode)eEP_DesignCalculatinoInfoMode.eEP_OneStepCalculationInfo,
                m_oneEdgeIndex = -1,
                m_oneStepIndex = (System.Int32)OneStepIndex
            };
            return val;
        }
        public double OneStepIndex;
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
