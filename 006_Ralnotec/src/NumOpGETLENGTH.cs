/*
 * Returns the element count of a list-valued argument, or -1 for any other value, including null
 * and strings. It does this both when interpreted and in emitted C#.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ralnotec
{
	#region NumOpGETLENGTH
	public class NumOpGETLENGTH : NumericFunction
	{
		public NumOpGETLENGTH(ExpressionList _Params)
		{
			Params = _Params;
			FunctionName = "GetLength";
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("NumOpGETLENGTH.GetLength(");
			Params[0].GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpGETLENGTH);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			// There is no catch here, so an exception from evaluating the argument propagates to
			// the caller.
			return Result = GetLength(Params[0].GetResult(Context));
		}

		public static int GetLength(object O)
		{
			if (O is System.Collections.IList)
				return (O as System.Collections.IList).Count;
			else
				return -1;
		}
	}
	#endregion NumOpGETLENGTH
}
