/*
 * Rounds a number down, either to a whole number or, when given a second argument, to a multiple
 * of it. It does this both when evaluated directly and when emitted as C# source.
 */
using System;
using System.IO;

namespace Ralnotec
{
	#region NumOpFLOOR
	public class NumOpFLOOR : NumericFunction
	{
		public NumOpFLOOR(ExpressionList _Params)
		{
			Params = _Params;
			FunctionName = "Floor";
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			if (Params.Count == 2)
			{
				Context.SB.Append("(Math.Floor(");
				Params[0].GetCode(Context);
				Context.SB.Append(" / ");
				Params[1].GetCode(Context);
				Context.SB.Append(") * ");
				Params[1].GetCode(Context);
				Context.SB.Append(")");
				return;
			}

			Context.SB.Append("Math.Floor(");
			Params[0].GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpFLOOR);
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
			// A 7 with B 5 gives Floor(1.4) * 5 = 5, and A -7 gives Floor(-1.4) * 5 = -10. With
			// one argument B is 1, so 2.7 becomes 2.
			return Math.Floor(A / B) * B;
		}
	}
	#endregion NumOpFLOOR
}
