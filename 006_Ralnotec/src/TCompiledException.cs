/*
 * Exceptions for compiled calculations: TCompiledException carries an error message, while
 * TExitException, with results, and TRestartException end or restart a run early.
 */
using System;

namespace Ralnotec
{
    public class TCompiledException : Exception
    {
        public TCompiledException(String Message)
            : base(Message)
        {
        }
    }
    
    public class TExitException : Exception
    {
        public object[] Results;
        
        public TExitException(object[] _Results)
        {
            Results = _Results;
        }
    }
    
    public class TRestartException : Exception
    {
        public TRestartException()
        {
        }
    }
}
