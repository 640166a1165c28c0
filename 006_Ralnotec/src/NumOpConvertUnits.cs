/*
 * Wraps a numeric expression and multiplies its value by a fixed conversion coefficient, keeping
 * the source and target unit names for display and saving. GetResult and the emitted C# compute
 * the same product. Depending on Dosadit, GetSize and DrawBMP either show the stored Result
 * followed by the target unit, or defer to the wrapped expression. Visit reports this node first,
 * then the wrapped value, then an auxiliary list that pairs the value with a unit label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Ralnotec
{
	#region NumOpConvertUnits
	public class NumOpConvertUnits : NumericExpression
	{
		private TSDFExpression Value;
		private string SourceDim;
		private string TargetDim;
		private double ConversionCoef;
		private ExpressionList EL;

		public override int Priority
		{
			get { return 0; }
		}
		
		public NumOpConvertUnits(TSDFExpression _Value, string _SourceDim, string _TargetDim, double _ConversionCoef)
		{
			Value = _Value;
			SourceDim = _SourceDim;
			TargetDim = _TargetDim;
			ConversionCoef = _ConversionCoef;

			EL = new ExpressionList();
			EL.AddExpression(Value);
			// With source "m" and target "mm" the label reads "m→mm". A null or empty source
			// leaves only the target name.
			EL.AddExpression(new StringLiteral(string.IsNullOrEmpty(_SourceDim) ? _TargetDim : _SourceDim + "→" + _TargetDim));
		}

		internal override void GetCode(TCSCompileContext Context)
		{
			Context.SB.Append("(");
			Value.GetCode(Context);
			// InvariantCulture keeps '.' as the decimal separator, so a coefficient such as 0.001
			// stays a valid C# literal even under a culture that uses a decimal comma.
			Context.SB.Append(" * " + ConversionCoef.ToString(CultureInfo.InvariantCulture) + ")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write((int)eInstCode.NumOpCONVERTUNITS);
			Value.SaveToStream(BW, SaveContext);
			BW.Write(SourceDim);
			BW.Write(TargetDim);
			BW.Write(ConversionCoef);
		}

		public override object GetResult(TContext Context)
		{
			try
			{
				// A wrapped value that cannot be converted to double sets Result to NaN.
				Result = Convert.ToDouble(Value.GetResult(Context)) * ConversionCoef;
			}
			catch
			{
				Result = double.NaN;
			}
			return Result;
		}

		internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
		{
			if (Dosadit)
			{
				Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Numeric) + (DrawStyle == eDrawStyle.UserWithDim ? TargetDim : ""));
				return;
			}
			Value.GetSize(F, Dosadit, DrawStyle);
			// Form is copied from the wrapped value, so this node takes the same layout as the
			// expression it wraps.
			Form = Value.Form;
		}

		internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
		{
			if (Dosadit)
			{
				CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Numeric) + (DrawStyle == eDrawStyle.UserWithDim ? TargetDim : ""), X, Y, CF.BlackBrush.Value);
				return;
			}
			Value.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
		}

		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
		{
			// Visit this
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);

			// Visit children
			Value.Visit(VisitorAction, Parents, Visited, ActionParams);
			EL.Visit(VisitorAction, Parents, Visited, ActionParams);

			// Exit
			Parents.Pop();
		}

		public override string ToString()
		{
			return CF.ObjectToCompString(Result, eOpType.Numeric);
		}
	}
	#endregion NumOpConvertUnits
}
