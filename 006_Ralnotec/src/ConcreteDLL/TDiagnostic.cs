/*
 * Wraps the diagnostics interface obtained from the calculators so that it can report the current
 * thread id.
 */
using System.Runtime.CompilerServices;
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
    [IsConst]
	public class TDiagnostic
	{
		EP_Diagnostics Diagnostics;
		public TDiagnostic(EP_EsaCalculators calculators)
		{
			Diagnostics = calculators.GetDiagnostics();
		}
		public long GetThreadID()
		{
			return Diagnostics.GetCurrentThreadId();
		}
	}
}
