/*
 * Receives the interop output of one design-step calculation. Convert fills the nested step data
 * and converts the result enum. The result starts as NotDone and Data starts as an empty wrapper,
 * which is filled in place.
 */
using System;
using System.Text;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Designer.Wrappers
{
    /// <summary>
    /// IDL structure SEP_EveryDesignStepCalculationOutWrapper.
    /// </summary>
    public class XEP_EveryDesignStepCalculationOutWrapper
    {

        #region Constructor

        internal XEP_EveryDesignStepCalculationOutWrapper()
        {
            Data = new XEP_EveryDesignStepDataWrapper();

            Result = XEP_EveryDesignStepCalculationResult_IDLWrapper.eEP_EveryDesignStepCalculation_NotDone;
        }

        #endregion Constructor

        internal void Convert(SEP_EveryDesignStepCalculationOut data)
        {
            // Data is filled in place rather than replaced, so a null Data would make this call
            // throw a NullReferenceException.
            Data.Convert(data.data);
            
            // The result is converted after the data, so an exception while copying Data leaves
            // Result at its earlier value.
            Result = Conventor.Convert(data.result);
        }

        #region Properties

        public XEP_EveryDesignStepDataWrapper Data
        {
            get;
            set;
        }

        public XEP_EveryDesignStepCalculationResult_IDLWrapper Result
        {
            get;
            set;
        }

        #endregion Properties
    }
}
