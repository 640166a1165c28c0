/*
 * Builds the request for general design calculation info: the chosen Mode is cast to the interop
 * mode enum, and both index fields are sent as -1, whereas the one-step and one-edge inputs fill
 * them.
 */
using System;
using Interop.EP_ConcreteToolboxLib;
namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    public class CEP_DesignCalculatinoInfoGeneralInput
    {
        /// <summary>
        /// Each member takes its value from eEP_DesignCalculatinoInfoMode, so the cast in Convert
        /// keeps the value unchanged.
        /// </summary>
        public enum eDesignCalculationInfoMode
        {
            eNotSet = (int)eEP_DesignCalculatinoInfoMode.eEP_NotSet,
            eForceSortAlgMissRate = (int)eEP_DesignCalculatinoInfoMode.eEP_ForceSortAlgMissRate,
            eCalculationCount = (int)eEP_DesignCalculatinoInfoMode.eEP_CalculationCount,
            eForcesCalculatedCount = (int)eEP_DesignCalculatinoInfoMode.eEP_ForcesCalculatedCount,
            eDesignMultiType = (int)eEP_DesignCalculatinoInfoMode.eEP_DesignMultiType,
        }
     
        public CEP_DesignCalculatinoInfoGeneralInput()
        {
            // Mode stays eNotSet unless a caller sets it; TFactory.CreateGeneralInfoInput does
            // not.
            Mode = eDesignCalculationInfoMode.eNotSet;
        }
        public SEP_DesignCalculatinoInfoIn Convert()
        {
            SEP_DesignCalculatinoInfoIn val = new SEP_DesignCalculatinoInfoIn()
            {
                m_mode = (eEP_DesignCalculatinoInfoMode)Mode,
                m_oneEdgeIndex = -1,
                m_oneStepIndex = -1
            };
            return val;
        }

        public eDesignCalculationInfoMode Mode;

    };
 

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
