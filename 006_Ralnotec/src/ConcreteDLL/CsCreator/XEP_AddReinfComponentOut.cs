/*
 * Holds the outcome of adding reinforcement, defaulting to NotDone until Convert maps the interop
 * result through Conventor.
 */
using System;
using System.Text;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    public class XEP_AddReinfComponentOut
    {
        public XEP_AddReinfComponentOut()
        {
            Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotDone;
        }

        public void Convert(SEP_AddCseDataOut data)
        {
            // Repeated calls overwrite the result, keeping only the last conversion.
            Result = Conventor.Convert(data.result);
        }

        public XEP_CssAddingResultWrapper Result
        {
            get;
            set;
        }
    }
}
