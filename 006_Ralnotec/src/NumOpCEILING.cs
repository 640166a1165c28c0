/*
 * Rounds a number up, either to the next whole number or, when given a second argument, to the
 * next multiple of it. It does this both when evaluated directly and when emitted as C# source.
 */
using System;
using System.IO;

namespace Ralnotec
{
	#region NumOpCEILING
	public class NumOpCEILING : NumericFunction
	{
		public NumOpCEILING(ExpressionList _Params)
		{
			Params = _Params;
			FunctionName = "Ceiling";
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			if (Params.Count == 2)
			{
				Context.SB.Append("(Math.Ceiling(");
				Params[0].GetCode(Context);
				Context.SB.Append(" / ");
				Params[1].GetCode(Context);
				// Params[1] is emitted twice, so the generated code evaluates the divisor
				// expression twice.
				Context.SB.Append(") * ");
				Params[1].GetCode(Context);
				Context.SB.Append(")");
				return;
			}

			Context.SB.Append("Math.Ceiling(");
			Params[0].GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpCEILING);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				if (Params.Count > 1)
					return Result = GetResult(Convert.ToDouble(Params[0].GetResult(Context)), Convert.ToDouble(Params[1].GetResult(Context)));
				else
					return Result = GetResult(Convert.ToDouble(Params[0].GetResult(Context)), 1.0);
			}
			catch
			{
			}
			return Result = double.NaN;
		}

		private double GetResult(double A, double B)
		{
			// Divides, takes the ceiling and scales back. A 7 with B 5 gives Ceiling(1.4) * 5 =
			// 10, and A -7 gives Ceiling(-1.4) * 5 = -5. B 0 gives NaN without throwing, because A
			// / 0 is infinite or NaN and multiplying that by 0 is NaN.
			return Math.Ceiling(A / B) * B;
		}
	}
	#endregion NumOpCEILING
}
