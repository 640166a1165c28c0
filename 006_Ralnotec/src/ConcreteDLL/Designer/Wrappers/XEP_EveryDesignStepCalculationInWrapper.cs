/*
 * Wraps the index of a design step to be calculated and copies it into the interop structure on
 * Convert.
 */
using System;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Designer.Wrappers
{
    /// <summary>
    /// IDL structure XEP_EveryDesignStepCalculationInWrapper.
    /// </summary>
    public class XEP_EveryDesignStepCalculationInWrapper
    {

        #region Constructor

        internal XEP_EveryDesignStepCalculationInWrapper()
        {
            // -1 is passed through unchanged when the caller never sets StepIndex.
            StepIndex = -1;
        }

        #endregion Constructor

        internal SEP_EveryDesignStepCalculationIn Convert()
        {
            // Declared without new, so the single field assignment below is required before the
            // struct can be returned.
            SEP_EveryDesignStepCalculationIn stResult;

            stResult.stepIndex = StepIndex;

            return stResult;
        }

        #region Properties

        public int StepIndex
        {
            get;
            set;
        }

        #endregion Properties
    }
}
