/*
 * Copies the logger's numeric return value, m_val of SEP_MultiDesignLoggerOut, into RetVal, which
 * holds 0 until Convert runs.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    
    public class CEP_MultiDesignLoggerOut
    {
        public void Convert(SEP_MultiDesignLoggerOut outPut)
        {
            RetVal = outPut.m_val;
        }

        public double RetVal;
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
