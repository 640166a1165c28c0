/*
 * Holds one run of a TFunction: a Values slot for each function variable, sized at construction,
 * plus the run's Result.
 */
namespace Ralnotec
{
	public class TFunctionRun : IInstance
	{
		
		public TFunction Function {get;set;}
		public TVariableCollection Variables => Function.Variables;
		public object[] Values {get;protected set;}
		
		public object Result;
	
		public TFunctionRun(TFunction _Function)
		{
			Function = _Function;
			Values = new object[Function.Variables.Count];
		}

	}
}
