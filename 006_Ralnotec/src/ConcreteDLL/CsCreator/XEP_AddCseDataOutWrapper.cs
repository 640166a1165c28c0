/*
 * Receives the interop output of an add-component call and exposes its result as a wrapper enum.
 * The result stays NotDone until Convert is called.
 */
using System;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    /// <summary>
    /// IDL structure SEP_AddCseDataOutWrapper.
    /// </summary>
    internal class XEP_AddCseDataOutWrapper
    {

        #region Constructor

        internal XEP_AddCseDataOutWrapper()
        {
            Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotDone;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Conversion to C# (out to out).
        /// </summary>
        internal void Convert(SEP_AddCseDataOut data)
        {
            // Only the result field of SEP_AddCseDataOut is read. The private setter means this is
            // the only place after construction where Result changes.
            Result = Conventor.Convert(data.result);
        }                                             // Convert()

        #endregion Methods

        #region Properties

        internal XEP_CssAddingResultWrapper Result
        {
            get;
            private set; 
        }
        #endregion Properties

    }
}
