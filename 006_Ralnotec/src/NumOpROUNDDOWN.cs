// A new Weld Equation Number: RoundDown()
//
//   Number RoundDown(Number Number, Number UnitCoef, [Number Precision])

using System;
using System.Globalization;
using System.IO;

namespace Ralnotec
{
	#region NumOpROUNDDOWN
	public class NumOpROUNDDOWN : NumericFunction
	{
		private double UnitCoef;

		public NumOpROUNDDOWN(ExpressionList _Params, double _UnitCoef)
		{
			FunctionName = "RoundDown";
			Params = _Params;
			UnitCoef = _UnitCoef;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("NumOpROUNDDOWN.GetResult(");
			Params[0].GetCode(Context);
			Context.SB.Append(", " + UnitCoef.ToString(CultureInfo.InvariantCulture) + ", ");
			if(Params.Count > 1)
				Params[1].GetCode(Context);
			else
				Context.SB.Append("0");
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpROUNDDOWN);
			Params.SaveToStream(BW, SaveContext);
			BW.Write(UnitCoef);
		}

		public override object GetResult(TContext Context)
		{
			// Without a second argument the precision is 0. Convert.ToInt32 rounds a fractional
			// precision to the nearest integer, halves to even. There is no catch, so evaluation
			// errors propagate.
			return Result = Params.Count <= 1
				? GetResult(
					Convert.ToDouble(Params[0].GetResult(Context)),
					UnitCoef,
					0
				)
				: GetResult(
					Convert.ToDouble(Params[0].GetResult(Context)),
					UnitCoef,
					Convert.ToInt32(Params[1].GetResult(Context))
				);
		}

		public static double GetResult(double Value, double UnitCoef, double Precision)
		{
			double mult = Math.Pow(10.0, Precision);
			// Rounds toward negative infinity in the original unit. Value 1234.567, UnitCoef 1000
			// and Precision 2 give 1.234567 * 100 = 123.4567, floored to 123, then 1.23 and
			// finally 1230. Value -1.234 with UnitCoef 1 and Precision 1 gives -1.3.
			return Math.Floor((Value / UnitCoef) * mult) / mult * UnitCoef;
		}
	}
	#endregion NumOpROUNDDOWN
}
