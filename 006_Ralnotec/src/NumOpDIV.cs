/*
 * Numeric functions evaluated by the interpreter and, through GetCode, translated to C# source.
 * They cover integer quotient and remainder, inverse trigonometry in degrees, comparison,
 * piecewise-linear interpolation, two-point extrapolation, point-to-line distance, sum and
 * average. Each class keeps its arguments in Params and saves its instruction code followed by
 * that list. Each stores its value in Result and turns any exception during evaluation into NaN.
 * Several GetCode methods emit calls to public static GetResult methods, so the compiled form runs
 * the same arithmetic but without the catch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ralnotec
{
	#region NumOpDIV
	public class NumOpDIV : NumericFunction
	{
		public NumOpDIV(ExpressionList _Params)
		{
			FunctionName = "DIV";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("NumOpDIV.GetResult(");
			Params[0].GetCode(Context);
			Context.SB.Append(", ");
			Params[1].GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpDIV);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			long rem;
			try
			{
				// Convert.ToInt64 rounds each operand to the nearest integer, halves to even,
				// before DivRem truncates toward zero. So 7.6 DIV 2 becomes 8 / 2 = 4, and -7 DIV
				// 2 gives -3. A zero divisor throws DivideByZeroException, which the catch turns
				// into NaN, so Result holds a long on success and a double otherwise.
				Result = (long)Math.DivRem(
					Convert.ToInt64(Params[0].GetResult(Context)),
					Convert.ToInt64(Params[1].GetResult(Context)),
					out rem
				);
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}

		/// <summary>
		/// Called by the code GetCode emits. It uses the same rounding and truncation, but a zero
		/// divisor throws here instead of giving NaN, and the long quotient comes back as a double.
		/// </summary>
		public static double GetResult(double A, double B)
		{
			long rem;
			return (long)Math.DivRem(
				Convert.ToInt64(A),
				Convert.ToInt64(B),
				out rem
			);
		}
	}
	#endregion NumOpDIV

	#region NumOpMOD
	public class NumOpMOD : NumericFunction
	{
		public NumOpMOD(ExpressionList _Params)
		{
			FunctionName = "MOD";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("NumOpMOD.GetResult(");
			Params[0].GetCode(Context);
			Context.SB.Append(", ");
			Params[1].GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpMOD);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			long rem;
			try
			{
				Math.DivRem(
					Convert.ToInt64(Params[0].GetResult(Context)),
					Convert.ToInt64(Params[1].GetResult(Context)),
					out rem
				);
				// Only the remainder is kept, and it takes the sign of the dividend: -7 MOD 3
				// gives -1, and 7 MOD -3 gives 1. Operands are first rounded to integers as in
				// NumOpDIV.
				Result = (long)rem;
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}

		/// <summary>
		/// Static form used by emitted code; here a zero divisor throws DivideByZeroException
		/// rather than producing NaN.
		/// </summary>
		public static double GetResult(double A, double B)
		{
			long rem;
			Math.DivRem(
				Convert.ToInt64(A),
				Convert.ToInt64(B),
				out rem
			);
			return rem;
		}
	}
	#endregion NumOpMOD

	#region NumOpARCCOS
	public class NumOpARCCOS : NumericFunction
	{
		public NumOpARCCOS(ExpressionList _Params)
		{
			FunctionName = "ArcCos";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("(180 / Math.PI) * Math.Acos(");
			Params[0].GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpARCCOS);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				// 57.29577951308232 is 180/π, the same factor the emitted code writes as (180 /
				// Math.PI). Rounding the argument to 10 decimals turns a float-error value such as
				// 1.00000000000002 into 1, so Acos returns 0 instead of NaN. An input that is
				// really out of range, such as 1.5, still gives NaN.
				Result = 57.29577951308232 * Math.Acos(Math.Round(Convert.ToDouble(Params[0].GetResult(Context)), 10));
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}
	}
	#endregion NumOpARCCOS

	#region NumOpARCSIN
	public class NumOpARCSIN : NumericFunction
	{
		public NumOpARCSIN(ExpressionList _Params)
		{
			FunctionName = "ArcSin";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("(180 / Math.PI) * Math.Asin(");
			Params[0].GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpARCSIN);
			
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				// Same degree conversion and rounding as ArcCos: 0.5 gives about 30, and
				// -1.00000000000001 is rounded to -1 and gives -90.
				Result = 57.2957795131 * Math.Asin (Math.Round (Convert.ToDouble (Params[0].GetResult(Context)), 10));
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}
	}
	#endregion NumOpARCSIN

	#region NumOpARCTAN
	public class NumOpARCTAN : NumericFunction
	{
		public NumOpARCTAN(ExpressionList _Params)
		{
			FunctionName = "ArcTg";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			// One argument gives the plain arctangent. With two, the first is x and the second is
			// y, so they are swapped into Atan2, which takes y first.
			if(Params.Count == 1)
			{
				Context.SB.Append("(180 / Math.PI) * Math.Atan(");
				Params[0].GetCode(Context);
				Context.SB.Append(")");
			}
			else
			{
				Context.SB.Append("(180 / Math.PI) * Math.Atan2(");
				Params[1].GetCode(Context);
				Context.SB.Append(", ");
				Params[0].GetCode(Context);
				Context.SB.Append(")");
			}
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpARCTAN);

			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				if (Params.Count == 1)
				{
					Result = 57.2957795131 * Math.Atan(Convert.ToDouble(Params[0].GetResult(Context)));
				}
				else
				{
					// Atan2 resolves the quadrant: x -1, y 0 gives 180, and x 0, y -1 gives -90.
					// The one-argument form only returns values strictly between -90 and 90.
					Result = 57.2957795131 * Math.Atan2(Convert.ToDouble(Params[1].GetResult(Context)), Convert.ToDouble(Params[0].GetResult(Context)));
				}
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}
	}
	#endregion NumOpARCTAN

	#region NumOpCOMPARE
	public class NumOpCOMPARE : NumericFunction
	{
		public NumOpCOMPARE(ExpressionList _Params)
		{
			FunctionName = "Compare";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			// Any count other than 2 is treated as having a third argument, so exactly two or
			// three arguments are expected.
			if (Params.Count == 2)
			{
				Context.SB.Append("CF.Compare(");
				Params[0].GetCode(Context);
				Context.SB.Append(", ");
				Params[1].GetCode(Context);
				Context.SB.Append(", 6)");
			}
			else
			{
				Context.SB.Append("CF.Compare(");
				Params[0].GetCode(Context);
				Context.SB.Append(", ");
				Params[1].GetCode(Context);
				Context.SB.Append(", ");
				Params[2].GetCode(Context);
				Context.SB.Append(")");
			}
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpCOMPARE);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				double Precision = Params.Count == 3 ? Convert.ToDouble(Params[2].GetResult(Context)) : 4.0;
				// The operands are passed to CF.Compare as raw objects, without numeric
				// conversion.
				Result = CF.Compare(Params[0].GetResult(Context), Params[1].GetResult(Context), Precision);
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}
	}
	#endregion NumOpCOMPARE

	#region NumOpINTERP
	public class NumOpINTERP : NumericFunction
	{
		public NumOpINTERP(ExpressionList _Params)
		{
			FunctionName = "LinInterp";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			// With fewer than two arguments the emitted code is the literal double.NaN, matching
			// GetResult.
			if (Params.Count < 2)
			{
				Context.SB.Append("double.NaN");
				return;
			}


			Context.SB.Append("NumOpINTERP.GetResult(");
			Params[0].GetCode(Context);
			for(int I = 1; I < Params.Count; I++)
			{
				Context.SB.Append(", ");
				Params[I].GetCode(Context);
			}
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpINTERP);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				if (Params.Count < 2)
					return Result = double.NaN;

				List<System.Drawing.PointF> Points;
				// Two arguments mean the second is a whole list of points. Three or more mean each
				// argument after the first is a single point.
				if (Params.Count == 2)
					Points = CF.ToPointF(Params[1].GetResult(Context) as System.Collections.IList);
				else
				{
					Points = new List<System.Drawing.PointF>();
					for (int I = 1; I < Params.Count; I++)
						Points.Add(CF.ToPointF(Params[I].GetResult(Context)));
				}
				return Result = GetResult(Convert.ToDouble(Params[0].GetResult(Context)), Points);
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}

		/// <summary>
		/// Entry point for emitted code that passes points one by one. Each is converted with
		/// CF.ToPointD, and the resulting list goes to the IList overload below.
		/// </summary>
		public static double GetResult(double X, params object[] Pts)
		{
			return GetResult(X,
					new List<PointD>(
						from P in Pts
						select CF.ToPointD(P)
			));
		}

		/// <summary>
		/// Clamps outside the data and interpolates inside it. Points (10,100) and (0,0) sort to
		/// (0,0),(10,100). X 2.5 returns 0 + 2.5 * (100 / 10) = 25, X -5 returns 0 and X 20 returns
		/// 100. Whenever the loop reaches index I, X is above lstPts[I-1].X, so the segment it
		/// returns from has distinct X ends and never divides by zero.
		/// </summary>
		public static double GetResult(double X, System.Collections.IList Points)
		{
			// Points are sorted by X after conversion, so they may arrive in any order. If the
			// converted list is empty, indexing lstPts[0] throws ArgumentOutOfRangeException,
			// which the instance GetResult turns into NaN.
			List<PointD> lstPts = CF.ToPointD(Points);
			// sort All points by X:
			lstPts = (
				from P in lstPts
				orderby P.X
				select P
			).ToList();

			// before first point
			if (X <= lstPts[0].X)
				return lstPts[0].Y;

			// after last point
			if (X >= lstPts[lstPts.Count-1].X)
				return lstPts[lstPts.Count-1].Y;

			// interpolate
			for(int I = 1; I < lstPts.Count; I++)
				if (X <= lstPts[I].X)
					return lstPts[I-1].Y
						+ ((X - lstPts[I-1].X) * ((lstPts[I].Y - lstPts[I-1].Y) / (lstPts[I].X - lstPts[I-1].X)));

			// Reached only when X is NaN, since every comparison above is then false.
			return double.NaN;
		}
	}
	#endregion NumOpINTERP

	#region NumOpEXTRAP
	public class NumOpEXTRAP : NumericFunction
	{
		public NumOpEXTRAP(ExpressionList _Params)
		{
			FunctionName = "LinExtrap";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			//
			// Dim rX = Params[0]; One number (float)		- coefficient of value for interpolation
			// Dim rP1 = Params[1]; Serie of Number Couple	- base couple	$(P1x, P1y)
			// Dim rP2 = Params[2]; Serie of Number Couple	- next couple	$(P2x, P2y)
			//
			// Interpolation/extrapolation formula:  rY = (rX - P1x) * (P2y - P1y) / (P2x - P1x)

			Context.SB.Append("NumOpEXTRAP.GetResult(");
			Context.SB.Append("Convert.ToDouble(");
			Params[0].GetCode(Context);
			Context.SB.Append("), ");
			Context.SB.Append("CF.ToPointD(");
			Params[1].GetCode(Context);
			Context.SB.Append("), ");
			Context.SB.Append("CF.ToPointD(");
			Params[2].GetCode(Context);
			Context.SB.Append("))");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpEXTRAP);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				Params.GetResult(Context);

				double x = Convert.ToDouble(Params[0].GetResult(Context));
				PointD P1 = CF.ToPointD(Params[1].GetResult(Context));
				PointD P2 = CF.ToPointD(Params[2].GetResult(Context));

				// The arithmetic is in doubles, so equal X coordinates in P1 and P2 yield infinity
				// or NaN without throwing, and the catch does not fire. For example, x 3 with P1
				// (1,0) and P2 (1,5) gives 2 * 5 / 0 = +∞.
				return Result = (x - P1.X) * (P2.Y - P1.Y) / (P2.X - P1.X);
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}

		public static double GetResult(double x, PointD A, PointD B)
		{
			return (x - A.X) * (B.Y - A.Y) / (B.X - A.X);
		}
	}
	#endregion NumOpEXTRAP

	#region NumOpPointFromLine
	public class NumOpPointFromLine : NumericFunction
	{
		public NumOpPointFromLine(ExpressionList _Params)
		{
			FunctionName = "PointFromLine";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("CF.DistPointFromLine(");
			Context.SB.Append("CF.ToPointD(");
			Params[0].GetCode(Context);
			Context.SB.Append("), ");
			Context.SB.Append("CF.ToPointD(");
			Params[1].GetCode(Context);
			Context.SB.Append("), ");
			Context.SB.Append("CF.ToPointD(");
			Params[2].GetCode(Context);
			Context.SB.Append("))");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpPointFromLine);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				// The three arguments reach CF.DistPointFromLine in the same order as in the
				// emitted code. An exception while evaluating or converting any of them gives NaN.
				Result = CF.DistPointFromLine(
					CF.ToPointD(Params[0].GetResult(Context)),
					CF.ToPointD(Params[1].GetResult(Context)),
					CF.ToPointD(Params[2].GetResult(Context)));
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}
	}
	#endregion NumOpPointFromLine

	#region NumOpSum
	public class NumOpSUM : NumericFunction
	{
		public NumOpSUM(ExpressionList _Params)
		{
			FunctionName = "sum";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			// Emits the arguments joined by " + " inside parentheses, e.g. (a + b + c). Params[0]
			// is read unconditionally, so at least one argument is needed.
			Context.SB.Append("(");
			Params[0].GetCode(Context);
			for (int I = 1; I < Params.Count; I++)
			{
				Context.SB.Append(" + ");
				Params[I].GetCode(Context);
			}
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpSum);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				Result = Params.Expressions.Sum((TSDFExpression E) => Convert.ToDouble(E.GetResult(Context)));
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}
	}
	#endregion NumOpSum

	#region NumOpAVERAGE
	public class NumOpAVERAGE : NumericFunction
	{
		public NumOpAVERAGE(ExpressionList _Params)
		{
			FunctionName = "average";
			Params = _Params;
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("(");
			Params[0].GetCode(Context);
			for (int I = 1; I < Params.Count; I++)
			{
				Context.SB.Append(" + ");
				Params[I].GetCode(Context);
			}
			// The argument count is written into the emitted text, so three arguments give (a + b
			// + c) / 3.
			Context.SB.Append(") / " + Params.Count.ToString());
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpAverage);
			Params.SaveToStream(BW, SaveContext);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				// Enumerable.Average throws InvalidOperationException on an empty list, so no
				// arguments gives NaN here, where NumOpSUM gives 0.
				Result = Params.Expressions.Average((TSDFExpression E) => Convert.ToDouble(E.GetResult(Context)));
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}
	}
	#endregion NumOpAVERAGE
}
