/*
 * Exceptions for a calculation that failed to compile or is used before it was compiled; each
 * builds its Message from the calculation name.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;

namespace Ralnotec
{
    public class TCompileException : Exception
    {
        public string CLC;
        public CompilerErrorCollection Errors;

        public override string Message
        {
            get
            {
                return ToString();
            }
        }

        public TCompileException(string _CLC, CompilerErrorCollection _Errors)
        {
            CLC = _CLC;
            Errors = _Errors;
        }

        /// <summary>
        /// Puts a header naming the calculation before the error texts and lists only real errors,
        /// not warnings, with a blank line between them; Message returns this same text.
        /// </summary>
        public override string ToString()
        {
            return "Compilation of \"" + CLC + "\" failed!\r\n\r\n" + string.Join("\r\n\r\n", Errors.Cast<CompilerError>().Where(E => !E.IsWarning).Select(E => E.ErrorText));
        }
    }
    public class TNotCompiledException : Exception
    {
        string CLC;

        public override string Message
        {
            get
            {
                return "Calculation \"" + CLC + "\" is not compiled.";
            }
        }

        public TNotCompiledException(string _CLC)
        {
            CLC = _CLC;
        }
    }
}
