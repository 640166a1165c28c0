/*
 * Holds a number given in some unit, together with the coefficient to the base unit and the unit's
 * name, and evaluates to number * UnitCoef. The unit name comes from the string literal in
 * Params[1]. Size measurement and drawing both use the private ToString overload, which chooses
 * between the base-unit value and the value divided back into the original unit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Ralnotec
{
	#region NumOpPHYSICCONSTANT
	public class NumOpPHYSICCONSTANT : NumericExpression
	{
		private double UnitCoef;
		private string Dim;
		private ExpressionList Params;

		public override int Priority
		{
			get { return 0; }
		}

		public NumOpPHYSICCONSTANT(ExpressionList _Params, double _UnitCoef)
		{
			// Params[0] = Number; Params[1] = StringLiteral "Dim";
			Params = _Params;

			UnitCoef = _UnitCoef;
			// A second parameter that is not a StringLiteral makes the as-cast yield null, so this
			// line throws NullReferenceException.
			Dim = (Params[1] as StringLiteral).Result.ToString();
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("(");
			Params[0].GetCode(Context);
			Context.SB.Append(" * " + UnitCoef.ToString(CultureInfo.InvariantCulture) + ")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpPHYSICCONSTANT);
			Params.SaveToStream(BW, SaveContext);
			// Dim is not written; the constructor rebuilds it from Params[1], which is saved as
			// part of the list.
			BW.Write(UnitCoef);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				Result = Convert.ToDouble(Params[0].GetResult(Context)) * UnitCoef;
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}

		internal override void GetSize(System.Drawing.Font F, bool Dosadit, eDrawStyle DrawStyle)
		{
			// Form and Subs get the same measured size, whatever Dosadit is.
			Form = Subs = CF.GetTextSize(F, ToString(DrawStyle));
		}

		internal override void DrawBMP(TMetafile G, System.Drawing.Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
		{
			CF.DrawText(G, F, ToString(DrawStyle), X, Y, CF.BlackBrush.Value);
		}

		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
		{
			// Visit this
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);

			// Visit children
			Params.Visit(VisitorAction, Parents, Visited, ActionParams);

			// Exit
			Parents.Pop();
		}

		private string ToString(eDrawStyle DrawStyle)
		{
			// For number 2 and UnitCoef 1000, the User style formats 2000, while the other styles
			// format 2, with UserWithDim also appending Dim.
			if (DrawStyle == eDrawStyle.User)
				return CF.DoubleToCompString(Convert.ToDouble(Result), 4);
			else if (DrawStyle == eDrawStyle.UserWithDim)
				return CF.DoubleToCompString(Convert.ToDouble(Result) / UnitCoef, 4) + Dim;
			else
				return CF.DoubleToCompString(Convert.ToDouble(Result) / UnitCoef, 4);
		}

		public override string ToString()
		{
			return ToString(eDrawStyle.Dosadit);
		}
	}
	#endregion NumOpPHYSICCONSTANT
}
