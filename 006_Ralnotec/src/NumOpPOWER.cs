/*
 * Implements the built-in numeric functions of an expression tree: power, trigonometric and
 * hyperbolic functions, square root, min/max, abs, logarithms and two rounding functions, one
 * class per function on a NumericFunction base. Each class can be used in three ways that must
 * agree on parameter order: GetResult evaluates the parameters directly and stores the value in
 * Result, GetCode appends equivalent C# source to Context.SB, and SaveToStream writes a TNodeType
 * tag followed by the parameter list. Trigonometric and hyperbolic arguments are treated as
 * degrees and multiplied by π/180 in both evaluation and generated code. A few classes also
 * override GetSize and DrawBMP; GetSize must run first because DrawBMP reads the Up/Down/Width
 * metrics it stores.
 */
using System;
using System.IO;
using System.Linq;

namespace Ralnotec
{
    /// <summary>
    /// Two-parameter power: Params[0] is the base and Params[1] the exponent, so power(2, 10)
    /// evaluates Math.Pow(2, 10) = 1024.
    /// </summary>
    public class NumOpPOWER : NumericFunction
    {
        public NumOpPOWER(ExpressionList _Params) : base()
        {
            FunctionName = "power";
            Params = _Params;
        }

        /// <summary>
        /// Emits "Math.Pow(base, exponent)" by writing each parameter's own code between the fixed
        /// text, so the generated expression keeps the same argument order as GetResult.
        /// </summary>
        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Pow(");
            Params[0].GetCode(Context);
            Context.SB.Append(", ");
            Params[1].GetCode(Context);
            Context.SB.Append(")");
        }        

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // The integer node tag is written before the parameters so a reader can pick the node
            // class before it reads the list.
            BW.Write(((int)TNodeType.ntNumOpPOWER));
            Params.SaveToStream(BW, SaveContext);
        }

        /// <summary>
        /// Any exception, such as a parameter that cannot be converted to double or a missing
        /// second parameter, is caught and turned into NaN instead of being passed to the caller.
        /// Math.Pow does not throw for odd inputs: Math.Pow(-8, 1.0/3) already returns NaN on its
        /// own.
        /// </summary>
        public override object GetResult(TContext Context)
        {
            try
            {
                return Result = Math.Pow(Convert.ToDouble(Params[0].GetResult(Context)), Convert.ToDouble(Params[1].GetResult(Context))); 
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Sine of an angle given in degrees: sin(30) computes Math.Sin(30 * π / 180) ≈ 0.5.
    /// </summary>
    public class NumOpSIN : NumericFunction
    {
        public NumOpSIN(ExpressionList _Params) : base()
        {
            FunctionName = "sin";
            Params = _Params;
        }
        
        internal override void GetCode(TCSCompileContext Context)
        {
            // The argument code is wrapped in its own parentheses so an argument such as "a + b"
            // is converted as a whole and not as "a + b * Math.PI / 180".
            Context.SB.Append("Math.Sin((");
            Params[0].GetCode(Context);
            Context.SB.Append(") * Math.PI / 180)");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpSIN));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                double Arg = Convert.ToDouble(Params[0].GetResult(Context));
                // An argument that rounds to 90 at six decimals, for example 89.9999996, returns
                // exactly 1. The check compares against 90 only, so 450 or -270 still go through
                // Math.Sin.
                if (Math.Round(Arg, 6) == (double)90)
                    return Result = 1;
                else
                    return Result = Math.Sin(Arg * Math.PI / 180);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Hyperbolic sine; the argument is multiplied by π/180 exactly as for the trigonometric
    /// functions, so sinh(180) evaluates Math.Sinh(π) ≈ 11.549.
    /// </summary>
    public class NumOpSINH : NumericFunction
    {
        public NumOpSINH(ExpressionList _Params) : base()
        {
            FunctionName = "sinh";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Sinh((");
            Params[0].GetCode(Context);
            Context.SB.Append(") * Math.PI / 180)");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpSINH));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                double Arg = Convert.ToDouble(Params[0].GetResult(Context));
                return Result = Math.Sinh(Arg * Math.PI / 180);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Cosine of an angle given in degrees, with the same parenthesised degree conversion in the
    /// generated code as sin.
    /// </summary>
    public class NumOpCOS : NumericFunction
    {
        public NumOpCOS(ExpressionList _Params) : base()
        {
            FunctionName = "cos";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Cos((");
            Params[0].GetCode(Context);
            Context.SB.Append(") * Math.PI / 180)");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpCOS));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                double Arg = Convert.ToDouble(Params[0].GetResult(Context));
                // Because π/2 is not exact in double precision, Math.Cos(90 * π / 180) gives about
                // 6.1e-17, not 0. Arguments that round to 90 at six decimals return exactly 0
                // instead.
                if (Math.Round(Arg,6) == (double)90)
                    return Result = 0;
                else
                    return Result = Math.Cos(Arg * Math.PI / 180);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Hyperbolic cosine with the argument scaled by π/180, so cosh(0) = 1 and cosh(180) =
    /// Math.Cosh(π) ≈ 11.592.
    /// </summary>
    public class NumOpCOSH : NumericFunction
    {
        public NumOpCOSH(ExpressionList _Params) : base()
        {
            FunctionName = "cosh";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Cosh((");
            Params[0].GetCode(Context);
            Context.SB.Append(") * Math.PI / 180)");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpCOSH));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                return Result = Math.Cosh(Convert.ToDouble(Params[0].GetResult(Context)) * Math.PI / 180);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Square root, drawn as a radical sign over its single argument rather than in function
    /// notation.
    /// </summary>
    public class NumOpSQRT : NumericFunction
    {
        public NumOpSQRT(ExpressionList _Params) : base()
        {
            FunctionName = "Sqrt";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Sqrt(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }
        
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpSQRT));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Math.Sqrt of a negative number returns NaN without throwing, so sqrt(-4) gives
                // NaN by the same result the catch would give.
                return Result = Math.Sqrt(Convert.ToDouble(Params[0].GetResult(Context)));
            }
            catch
            {
                return Result = double.NaN;
            }
        }

        /// <summary>
        /// Sizes the argument first, then grows its box to fit the radical. Dosadit picks which set
        /// of metrics, Subs or Form, is read and written; the two branches are otherwise identical.
        /// </summary>
        internal override void GetSize(System.Drawing.Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            Params[0].GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // The stroke unit grows with the argument height but never drops below 3: a child
                // with Up 30 and Down 15 gives 45 / 15 = 3, one with Up 60 and Down 30 gives 6.
                float VSpace = Math.Max(3, (Params[0].Subs.Up + Params[0].Subs.Down) / 15f);
                float VSpace2 = 3;
                // Width budget is three stroke units for the check mark plus 10 for the overline
                // overhang and the gap before the argument; with unit 3 and child width 40 this is
                // 40 + 9 + 10 = 59.
                Subs.Width = Params[0].Subs.Width + VSpace * 3f + 10;
                // The top is raised by 6 above the argument to make room for the overline. Down is
                // copied unchanged because the lowest stroke of the radical ends at the argument's
                // bottom.
                this.Subs.Up = Params[0].Subs.Up + VSpace2 + 3;
                this.Subs.Down = Params[0].Subs.Down;
            }
            else
            {
                float VSpace = Math.Max(3, (Params[0].Form.Up + Params[0].Form.Down) / 15f);
                float VSpace2 = 3;
                Form.Width = Params[0].Form.Width + VSpace * 3f + 10;
                this.Form.Up = Params[0].Form.Up + VSpace2 + 3;
                this.Form.Down = Params[0].Form.Down;
            }
        }

        /// <summary>
        /// Draws the radical as five connected lines whose positions are relative to X and baseline
        /// Y, then draws the argument inside it. It reads only the child's metrics, so GetSize must
        /// have been called with the same Dosadit value first.
        /// </summary>
        internal override void DrawBMP(TMetafile G, System.Drawing.Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            float VSpace;
            if (Dosadit)
            {
                VSpace = Math.Max(3, (Params[0].Subs.Up + Params[0].Subs.Down) / 15f);
                // Arguments shorter than 40 in total height get the overline lifted 3 more units
                // so it does not touch short content; taller ones use the plain top.
                int HOffset;
                if (Params[0].Subs.Up + Params[0].Subs.Down < 40)
                    HOffset = 3;
                else
                    HOffset = 0;

                // Short horizontal lead-in at the baseline, one stroke unit long.
                G.DrawLine(System.Drawing.Pens.Black, X, Y, X + VSpace, Y);
                // Down stroke to the bottom of the argument at twice the stroke unit.
                G.DrawLine(System.Drawing.Pens.Black, X + VSpace, Y, X + 2 * VSpace, Y + Params[0].Subs.Down);
                // Long up stroke from the bottom to the top of the argument, ending three stroke
                // units from X.
                G.DrawLine(System.Drawing.Pens.Black, X + 2 * VSpace, Y + Params[0].Subs.Down, X + VSpace * 3, Y - Params[0].Subs.Up - HOffset);
                // Overline across the argument width plus 10, at the same height where the up
                // stroke ended.
                G.DrawLine(System.Drawing.Pens.Black, X + VSpace * 3, Y - Params[0].Subs.Up - HOffset, X + VSpace * 3 + Params[0].Subs.Width + 10, Y - Params[0].Subs.Up - HOffset);
                // Small closing tick at the right end of the overline, dropping to one stroke unit
                // below the argument top.
                G.DrawLine(System.Drawing.Pens.Black, X + VSpace * 3 + Params[0].Subs.Width + 10, Y - Params[0].Subs.Up - HOffset, X + VSpace * 3 + Params[0].Subs.Width + 10, Y - Params[0].Subs.Up + VSpace);
            }
            else
            {                
                VSpace = Math.Max(3, (Params[0].Form.Up + Params[0].Form.Down) / 15f);
                int HOffset;
                if (Params[0].Form.Up + Params[0].Form.Down < 40)
                    HOffset = 3;
                else
                    HOffset = 0;

                G.DrawLine(System.Drawing.Pens.Black, X, Y, X + VSpace, Y);
                G.DrawLine(System.Drawing.Pens.Black, X + VSpace, Y, X + 2 * VSpace, Y + Params[0].Form.Down);
                G.DrawLine(System.Drawing.Pens.Black, X + 2 * VSpace, Y + Params[0].Form.Down, X + VSpace * 3, Y - Params[0].Form.Up - HOffset);
                G.DrawLine(System.Drawing.Pens.Black, X + VSpace * 3, Y - Params[0].Form.Up - HOffset, X + VSpace * 3 + Params[0].Form.Width + 10, Y - Params[0].Form.Up - HOffset);
                G.DrawLine(System.Drawing.Pens.Black, X + VSpace * 3 + Params[0].Form.Width + 10, Y - Params[0].Form.Up - HOffset, X + VSpace * 3 + Params[0].Form.Width + 10, Y - Params[0].Form.Up + VSpace);
            }

            // The argument starts 5 units after the top of the check mark, inside the 10-unit
            // allowance added to the width in GetSize.
            Params[0].DrawBMP(G, F, Dosadit, X + VSpace * 3 + 5, Y, DrawStyle);
        }
    }

    /// <summary>
    /// Minimum of any number of parameters, evaluated through the static GetResult so interpreted
    /// and compiled code share one implementation.
    /// </summary>
    public class NumOpMIN : NumericFunction
    {
        public NumOpMIN(ExpressionList _Params) : base()
        {
            FunctionName = "min";
            Params = _Params;
        }

        /// <summary>
        /// The generated code calls the public static NumOpMIN.GetResult with the parameter list's
        /// code as arguments. When there are no parameters nothing at all is appended.
        /// </summary>
        internal override void GetCode(TCSCompileContext Context)
        {            
            if (Params.Count > 0)
            {
                Context.SB.Append("NumOpMIN.GetResult(");
                Params.GetCode(Context);
                Context.SB.Append(")");
            }
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpMIN));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Every parameter is evaluated before the minimum is taken. With no parameters,
                // Enumerable.Min throws on the empty sequence and the catch returns NaN.
                return Result = GetResult(Params.Expressions.Select(E => E.GetResult(Context)).ToArray());
            }
            catch
            {
                return Result = double.NaN;
            }
        }

        /// <summary>
        /// Converts each value with the invariant culture, so a string value "1.5" reads as one and
        /// a half whatever the machine locale is. min(3, "1.5", 7) returns 1.5; a value that cannot
        /// be converted throws to the caller.
        /// </summary>
        public static double GetResult (params object[] Values)
        {
            return Values.Min(V => Convert.ToDouble(V, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Same evaluation and generated code as NumOpMIN, which it inherits; only the function name,
    /// the saved node tag and the layout differ. Its parameters are drawn stacked vertically
    /// between braces after the word "Min".
    /// </summary>
    public class NumOpPARMIN : NumOpMIN
    {
        public NumOpPARMIN(ExpressionList _Params) : base(_Params)
        {
            FunctionName = "ParMin";
        }
        
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpPARMIN));
            Params.SaveToStream(BW, SaveContext);
        }

        /// <summary>
        /// Stacks the parameters vertically: width is that of the widest one, height is the sum of
        /// each one's Up + Down.
        /// </summary>
        internal override void GetSize(System.Drawing.Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            float Height = 0;
            float MaxWidth = 0;            
            foreach (TSDFExpression Expression in Params)
            {
                Expression.GetSize(F, Dosadit, DrawStyle);
                if (Dosadit)
                {
                    MaxWidth = Math.Max(MaxWidth, Expression.Subs.Width);
                    Height += Expression.Subs.Up + Expression.Subs.Down;
                }
                else
                {
                    MaxWidth = Math.Max(MaxWidth, Expression.Form.Width);
                    Height += Expression.Form.Up + Expression.Form.Down;
                }
            }

            // The stack is centred on the baseline by splitting its height equally: two children
            // each with Up 10 and Down 5 give height 30, so Up = Down = 15. The extra width is the
            // label width plus 20 for the gaps and the two braces.
            if (Dosadit)
            {
                Subs.Width = MaxWidth + CF.MeasureText("Min", F).Width + 20;
                this.Subs.Up = Height / 2;
                this.Subs.Down = this.Subs.Up;
            }
            else
            {
                Form.Width = MaxWidth + CF.MeasureText("Min", F).Width + 20;
                this.Form.Up = Height / 2;
                this.Form.Down = this.Form.Up;
            }
        }

        /// <summary>
        /// Draws the label, an opening brace, the stacked parameters and a closing brace, reading
        /// this node's metrics set by GetSize.
        /// </summary>
        internal override void DrawBMP(TMetafile G, System.Drawing.Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            System.Drawing.SizeF TextSize = CF.MeasureText("Min", F);
            if (Dosadit)
            {
                float CurX = X;
                // Children are placed from 3 units below the top of this node's box.
                float YUp = Y - Subs.Up + 3;
                // The label is drawn at X on the baseline Y, so it sits vertically centred against
                // the stack.
                G.DrawStringCL("Min", F, CF.BlackBrush.Value, CurX, Y, TextSize);
                CurX += TextSize.Width + 5;
                // Seven points trace an opening brace: a short hook at the top, a vertical run
                // down to just above the baseline, a point 5 units to the left near Y - 1, the
                // vertical run to the bottom, and a hook at the bottom.
                System.Drawing.PointF[] PtArray = { 
                                                      new System.Drawing.PointF(CurX + 3, Y - Subs.Up), 
                                                      new System.Drawing.PointF(CurX, Y - Subs.Up + 3), 
                                                      new System.Drawing.PointF(CurX, Y - 4), 
                                                      new System.Drawing.PointF(CurX - 5, Y - 1), 
                                                      new System.Drawing.PointF(CurX, Y + 2), 
                                                      new System.Drawing.PointF(CurX, Y + Subs.Down - 3), 
                                                      new System.Drawing.PointF(CurX + 3, Y + Subs.Down) 
                                                  };
                G.DrawLines(System.Drawing.Pens.Black, PtArray);
                CurX += 5;
                // Each child is drawn at its own baseline: the cursor moves down by its Up, the
                // child is drawn there, then the cursor moves past its Down to the top of the next
                // child.
                foreach (TSDFExpression Expression in Params)
                {
                    YUp += Expression.Subs.Up;
                    Expression.DrawBMP(G, F, Dosadit, CurX, YUp, DrawStyle);
                    YUp += Expression.Subs.Down;
                }
                // The closing brace sits 5 units inside the right edge and mirrors the opening
                // brace, with its point turned right.
                CurX = X + Subs.Width - 5;
                PtArray = new System.Drawing.PointF[] {new System.Drawing.PointF(CurX - 3, Y - Subs.Up), 
                                                       new System.Drawing.PointF(CurX, Y - Subs.Up + 3), 
                                                       new System.Drawing.PointF(CurX, Y - 4), 
                                                       new System.Drawing.PointF(CurX + 5, Y - 1), 
                                                       new System.Drawing.PointF(CurX, Y + 2), 
                                                       new System.Drawing.PointF(CurX, Y + Subs.Down - 3), 
                                                       new System.Drawing.PointF(CurX - 3, Y + Subs.Down)};
                G.DrawLines(System.Drawing.Pens.Black, PtArray);
            }
            else
            {
                float CurX = X;
                float YUp = Y - Form.Up + 3;
                G.DrawStringCL("Min", F, CF.BlackBrush.Value, CurX, Y, TextSize);
                CurX += TextSize.Width + 5;
                System.Drawing.PointF[] PtArray = { 
                                                      new System.Drawing.PointF(CurX + 3, Y - Form.Up), 
                                                      new System.Drawing.PointF(CurX, Y - Form.Up + 3), 
                                                      new System.Drawing.PointF(CurX, Y - 4), 
                                                      new System.Drawing.PointF(CurX - 5, Y - 1), 
                                                      new System.Drawing.PointF(CurX, Y + 2), 
                                                      new System.Drawing.PointF(CurX, Y + Form.Down - 3), 
                                                      new System.Drawing.PointF(CurX + 3, Y + Form.Down) 
                                                  };
                G.DrawLines(System.Drawing.Pens.Black, PtArray);
                CurX += 5;
                foreach (TSDFExpression Expression in Params)
                {
                    YUp += Expression.Form.Up;
                    Expression.DrawBMP(G, F, Dosadit, CurX, YUp, DrawStyle);
                    YUp += Expression.Form.Down;
                }
                CurX = X + Form.Width - 5;
                PtArray = new System.Drawing.PointF[] {new System.Drawing.PointF(CurX - 3, Y - Form.Up), 
                                                       new System.Drawing.PointF(CurX, Y - Form.Up + 3), 
                                                       new System.Drawing.PointF(CurX, Y - 4), 
                                                       new System.Drawing.PointF(CurX + 5, Y - 1), 
                                                       new System.Drawing.PointF(CurX, Y + 2), 
                                                       new System.Drawing.PointF(CurX, Y + Form.Down - 3), 
                                                       new System.Drawing.PointF(CurX - 3, Y + Form.Down)};
                G.DrawLines(System.Drawing.Pens.Black, PtArray);
            }
        }
    }

    /// <summary>
    /// Maximum of any number of parameters, built like NumOpMIN around a shared static GetResult.
    /// </summary>
    public class NumOpMAX : NumericFunction
    {
        public NumOpMAX(ExpressionList _Params) : base()
        {
            FunctionName = "max";
            Params = _Params;
        }

        /// <summary>
        /// Emits a call to the public static NumOpMAX.GetResult; with no parameters nothing is
        /// appended.
        /// </summary>
        internal override void GetCode(TCSCompileContext Context)
        {
            if (Params.Count > 0)
            {
                Context.SB.Append("NumOpMAX.GetResult(");
                Params.GetCode(Context);
                Context.SB.Append(")");
            }
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpMAX));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // With no parameters Enumerable.Max throws and the catch returns NaN; any
                // parameter that fails to evaluate or convert also gives NaN.
                return Result = GetResult(Params.Expressions.Select(E => E.GetResult(Context)).ToArray());
            }
            catch
            {
                return Result = double.NaN;
            }
        }

        /// <summary>
        /// Values are converted with the invariant culture before comparison, so max(2, "10")
        /// returns 10 as a number, not by comparing strings.
        /// </summary>
        public static double GetResult(params object[] Values)
        {
            return Values.Max(V => Convert.ToDouble(V, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Same evaluation and generated code as NumOpMAX, saved with its own node tag and drawn as a
    /// vertical stack of parameters between braces after the word "Max".
    /// </summary>
    public class NumOpPARMAX : NumOpMAX
    {
        public NumOpPARMAX(ExpressionList _Params) : base(_Params)
        {
            FunctionName = "ParMax";
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpPARMAX));
            Params.SaveToStream(BW, SaveContext);
        }
     
        /// <summary>
        /// Uses the same stacking arithmetic as NumOpPARMIN's GetSize, with the width of the "Max"
        /// label added.
        /// </summary>
        internal override void GetSize(System.Drawing.Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            float Height = 0;
            float MaxWidth = 0;
            foreach (TSDFExpression Expression in Params)
            {
                Expression.GetSize(F, Dosadit, DrawStyle);
                if (Dosadit)
                {
                    MaxWidth = Math.Max(MaxWidth, Expression.Subs.Width);
                    Height += Expression.Subs.Up + Expression.Subs.Down;
                }
                else
                {
                    MaxWidth = Math.Max(MaxWidth, Expression.Form.Width);
                    Height += Expression.Form.Up + Expression.Form.Down;
                }
            }

            if (Dosadit)
            {
                Subs.Width = MaxWidth + CF.MeasureText("Max", F).Width + 20;
                this.Subs.Up = Height / 2;
                this.Subs.Down = this.Subs.Up;
            }
            else
            {
                Form.Width = MaxWidth + CF.MeasureText("Max", F).Width + 20;
                this.Form.Up = Height / 2;
                this.Form.Down = this.Form.Up;
            }
        }

        /// <summary>
        /// Uses the same drawing steps as NumOpPARMIN: label, opening brace, children stacked from
        /// 3 units below the top, then a mirrored closing brace 5 units inside the right edge.
        /// </summary>
        internal override void DrawBMP(TMetafile G, System.Drawing.Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            System.Drawing.SizeF TextSize = CF.MeasureText("Max", F);
            if (Dosadit)
            {
                float CurX = X;
                float YUp = Y - Subs.Up + 3;
                G.DrawStringCL("Max", F, CF.BlackBrush.Value, CurX, Y, TextSize);
                CurX += TextSize.Width + 5;
                System.Drawing.PointF[] PtArray = { 
                                                      new System.Drawing.PointF(CurX + 3, Y - Subs.Up), 
                                                      new System.Drawing.PointF(CurX, Y - Subs.Up + 3), 
                                                      new System.Drawing.PointF(CurX, Y - 4), 
                                                      new System.Drawing.PointF(CurX - 5, Y - 1), 
                                                      new System.Drawing.PointF(CurX, Y + 2), 
                                                      new System.Drawing.PointF(CurX, Y + Subs.Down - 3), 
                                                      new System.Drawing.PointF(CurX + 3, Y + Subs.Down) 
                                                  };

                G.DrawLines(System.Drawing.Pens.Black, PtArray);
                CurX += 5;
                foreach (TSDFExpression Expression in Params)
                {
                    YUp += Expression.Subs.Up;
                    Expression.DrawBMP(G, F, Dosadit, CurX, YUp, DrawStyle);
                    YUp += Expression.Subs.Down;
                }
                CurX = X + Subs.Width - 5;
                PtArray = new System.Drawing.PointF[] { new System.Drawing.PointF(CurX - 3, Y - Subs.Up), 
                                                        new System.Drawing.PointF(CurX, Y - Subs.Up + 3), 
                                                        new System.Drawing.PointF(CurX, Y - 4), 
                                                        new System.Drawing.PointF(CurX + 5, Y - 1), 
                                                        new System.Drawing.PointF(CurX, Y + 2), 
                                                        new System.Drawing.PointF(CurX, Y + Subs.Down - 3), 
                                                        new System.Drawing.PointF(CurX - 3, Y + Subs.Down) };
                G.DrawLines(System.Drawing.Pens.Black, PtArray);
            }
            else
            {
                float CurX = X;
                float YUp = Y - Form.Up + 3;
                G.DrawStringCL("Max", F, CF.BlackBrush.Value, CurX, Y, TextSize);
                CurX += TextSize.Width + 5;
                System.Drawing.PointF[] PtArray = { 
                                                      new System.Drawing.PointF(CurX + 3, Y - Form.Up), 
                                                      new System.Drawing.PointF(CurX, Y - Form.Up + 3), 
                                                      new System.Drawing.PointF(CurX, Y - 4), 
                                                      new System.Drawing.PointF(CurX - 5, Y - 1), 
                                                      new System.Drawing.PointF(CurX, Y + 2), 
                                                      new System.Drawing.PointF(CurX, Y + Form.Down - 3), 
                                                      new System.Drawing.PointF(CurX + 3, Y + Form.Down) 
                                                  };

                G.DrawLines(System.Drawing.Pens.Black, PtArray);
                CurX += 5;
                foreach (TSDFExpression Expression in Params)
                {
                    YUp += Expression.Form.Up;
                    Expression.DrawBMP(G, F, Dosadit, CurX, YUp, DrawStyle);
                    YUp += Expression.Form.Down;
                }
                CurX = X + Form.Width - 5;
                PtArray = new System.Drawing.PointF[] { new System.Drawing.PointF(CurX - 3, Y - Form.Up), 
                                                        new System.Drawing.PointF(CurX, Y - Form.Up + 3), 
                                                        new System.Drawing.PointF(CurX, Y - 4), 
                                                        new System.Drawing.PointF(CurX + 5, Y - 1), 
                                                        new System.Drawing.PointF(CurX, Y + 2), 
                                                        new System.Drawing.PointF(CurX, Y + Form.Down - 3), 
                                                        new System.Drawing.PointF(CurX - 3, Y + Form.Down) 
                                                    };
                G.DrawLines(System.Drawing.Pens.Black, PtArray);
            }
        }
    }

    /// <summary>
    /// Absolute value of a single parameter.
    /// </summary>
    public class NumOpABS : NumericFunction
    {
        public NumOpABS(ExpressionList _Params) : base()
        {
            FunctionName = "abs";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Abs(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpABS));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Any conversion failure becomes NaN; NaN passed in stays NaN.
                return Result = Math.Abs(Convert.ToDouble(Params[0].GetResult(Context)));
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Logarithm where Params[0] is the value and Params[1] the base, so log(8, 2) = 3. The
    /// generated code and the evaluation both pass them in that order to Math.Log.
    /// </summary>
    public class NumOpLOG : NumericFunction
    {
        public NumOpLOG(ExpressionList _Params) : base()
        {
            FunctionName = "log";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Log(");
            Params[0].GetCode(Context);
            Context.SB.Append(", ");
            Params[1].GetCode(Context);
            Context.SB.Append(")");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpLOG));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Math.Log does not throw for invalid bases or values: a base of 1 or a negative
                // value gives NaN, and a value of 0 gives negative infinity for a base above 1.
                return Result = Math.Log(Convert.ToDouble(Params[0].GetResult(Context)), Convert.ToDouble(Params[1].GetResult(Context)));
            }
            catch
            {
                return Result = double.NaN;
            }
        }

        /// <summary>
        /// When the base is the numeric literal 10, only the value is laid out, as log(x); any
        /// other base, including an expression that happens to evaluate to 10, lays out the whole
        /// parameter list.
        /// </summary>
        internal override void GetSize(System.Drawing.Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // The base-10 test reads the literal's stored Result rather than evaluating it, and it
            // must give the same answer as the test in DrawBMP so the drawn content matches the
            // measured size.
            bool BaseIsTen = Params[1] is NumericLiteral && Convert.ToDouble((Params[1] as NumericLiteral).Result) == 10;
            if (Dosadit)
            {
                if (BaseIsTen)
                    this.Subs = Parentheses.GetSize(this.FunctionName, Params[0], F, Dosadit, DrawStyle);
                else
                    this.Subs = Parentheses.GetSize(this.FunctionName, Params, F, Dosadit, DrawStyle);
            }
            else
            {
                if (BaseIsTen)
                    this.Form = Parentheses.GetSize(this.FunctionName, Params[0], F, Dosadit, DrawStyle);
                else
                    this.Form = Parentheses.GetSize(this.FunctionName, Params, F, Dosadit, DrawStyle);
            }
        }

        /// <summary>
        /// Repeats GetSize's base-10 test so the same content that was measured is drawn: the value
        /// alone for a literal base 10, otherwise every parameter.
        /// </summary>
        internal override void DrawBMP(TMetafile G, System.Drawing.Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if ((Params[1] is NumericLiteral) && Convert.ToDouble((Params[1] as NumericLiteral).Result) == 10)                
                Parentheses.DrawBMP(this.FunctionName, Params[0], G, F, Dosadit, X, Y, DrawStyle);
            else
                Parentheses.DrawBMP(this.FunctionName, Params, G, F, Dosadit, X, Y, DrawStyle);                            
        }
    }

    /// <summary>
    /// Natural logarithm of a single parameter.
    /// </summary>
    public class NumOpLN : NumericFunction
    {
        public NumOpLN(ExpressionList _Params) : base()
        {
            FunctionName = "ln";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Log(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpLN));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Passing Math.E as the base gives the natural logarithm, so ln(Math.E) = 1; zero
                // gives negative infinity and negative values give NaN.
                return Result = Math.Log(Convert.ToDouble(Params[0].GetResult(Context)), Math.E);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Tangent of an angle in degrees: tg(45) evaluates Math.Tan(π/4) ≈ 1.
    /// </summary>
    public class NumOpTG : NumericFunction
    {
        public NumOpTG(ExpressionList _Params)
            : base()
        {
            FunctionName = "tg";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Tan((");
            Params[0].GetCode(Context);
            Context.SB.Append(") * Math.PI / 180.0)");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpTG));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // There is no special case at 90 degrees: π/2 is not exact in double precision, so
                // tg(90) returns a very large finite number rather than infinity or NaN.
                return Result = Math.Tan(Convert.ToDouble(Params[0].GetResult(Context)) * Math.PI / 180);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Hyperbolic tangent with the argument scaled by π/180, so tgh(0) = 0 and results stay between
    /// -1 and 1.
    /// </summary>
    public class NumOpTGH : NumericFunction
    {
        public NumOpTGH(ExpressionList _Params)
            : base()
        {
            FunctionName = "tgh";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Math.Tanh((");
            Params[0].GetCode(Context);
            Context.SB.Append(") * Math.PI / 180)");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpTGH));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                return Result = Math.Tanh(Convert.ToDouble(Params[0].GetResult(Context)) * Math.PI / 180);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Cotangent of an angle in degrees, computed as the reciprocal of the tangent in both
    /// evaluation and generated code.
    /// </summary>
    public class NumOpCOTG : NumericFunction
    {
        public NumOpCOTG(ExpressionList _Params)
            : base()
        {
            FunctionName = "cotg";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("1 / Math.Tan((");
            Params[0].GetCode(Context);
            Context.SB.Append(") * Math.PI / 180)");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpCOTG));
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Double division by zero does not throw, so cotg(0) returns positive infinity
                // rather than reaching the catch.
                return Result = 1 / Math.Tan(Convert.ToDouble(Params[0].GetResult(Context)) * Math.PI / 180);
            }
            catch
            {
                return Result = double.NaN;
            }
        }
    }

    /// <summary>
    /// Rounds a value to a given number of decimals measured in units of UnitCoef. UnitCoef is
    /// fixed when the node is built and is not one of the expression parameters.
    /// </summary>
    public class NumOpROUND : NumericFunction
    {
        /// <summary>
        /// Scale factor the value is divided by before rounding and multiplied by afterwards; it is
        /// saved with the node and written into generated code as a constant.
        /// </summary>
        double UnitCoef;

        public NumOpROUND(ExpressionList _Params, double _UnitCoef) : base()
        {
            FunctionName = "Round";
            Params = _Params;
            UnitCoef = _UnitCoef;
        }
                        
        /// <summary>
        /// Emits NumOpROUND.GetResult(value, UnitCoef, precision); a missing precision parameter is
        /// emitted as the literal 0, matching the default used by GetResult.
        /// </summary>
        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("NumOpROUND.GetResult(");
            Params[0].GetCode(Context);
            
            // The coefficient is printed with the invariant culture so it always uses '.' as
            // decimal separator; a culture-specific comma would split it into two C# arguments.
            Context.SB.Append(", " + UnitCoef.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", ");
            if (Params.Count > 1)
                Params[1].GetCode(Context);
            else
                Context.SB.Append("0");

            Context.SB.Append(")");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpROUND));
            Params.SaveToStream(BW, SaveContext);
            // UnitCoef is written after the parameter list, so the stored layout is node tag,
            // parameters, then the double.
            BW.Write(UnitCoef);
        }

        /// <summary>
        /// No try/catch here, unlike the trigonometric functions: a parameter that fails to
        /// convert, or a precision the static method rejects, throws to the caller. Convert.ToInt32
        /// rounds a fractional precision to the nearest integer, with ties going to even, so 2.5
        /// becomes 2.
        /// </summary>
        public override object GetResult(TContext Context)
        {
            if (Params.Count > 1)
                return Result = NumOpROUND.GetResult(Convert.ToDouble(Params[0].GetResult(Context)), UnitCoef, Convert.ToInt32(Params[1].GetResult(Context)));
            else
                return Result = NumOpROUND.GetResult(Convert.ToDouble(Params[0].GetResult(Context)), UnitCoef, 0);
        }

        /// <summary>
        /// Precision is a double so generated code can pass any numeric expression; it is converted
        /// to int before Math.Round, which throws ArgumentOutOfRangeException outside 0 to 15.
        /// </summary>
        public static double GetResult (double Value, double UnitCoef, double Precision)
        {
            // Midpoints round away from zero, so 2.5 becomes 3 and -2.5 becomes -3. Example with
            // UnitCoef 0.5 and precision 0: 12.345 / 0.5 = 24.69, rounded to 25, times 0.5 gives
            // 12.5; with precision 1, 24.69 rounds to 24.7 and the result is 12.35.
            return Math.Round(Value / UnitCoef, System.Convert.ToInt32(Precision), MidpointRounding.AwayFromZero) * UnitCoef;
        }
    }

    /// <summary>
    /// Rounds a value up, toward positive infinity, in units of UnitCoef and a number of decimals.
    /// Generated code, stream layout and the parameter default of 0 follow the same rules as
    /// NumOpROUND.
    /// </summary>
    public class NumOpROUNDUP : NumericFunction
    {
        double UnitCoef;

        public NumOpROUNDUP(ExpressionList _Params, double _UnitCoef) : base()
        {
            FunctionName = "RoundUp";
            Params = _Params;
            UnitCoef = _UnitCoef;
        }

        internal override void GetCode(TCSCompileContext Context)
        {            
            Context.SB.Append("NumOpROUNDUP.GetResult(");
            Params[0].GetCode(Context);
            
            Context.SB.Append(", " + UnitCoef.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", ");
            if (Params.Count > 1)
                Params[1].GetCode(Context);
            else
                Context.SB.Append("0");

            Context.SB.Append(")");
        }
                
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(((int)TNodeType.ntNumOpROUNDUP));
            Params.SaveToStream(BW, SaveContext);
            BW.Write(UnitCoef);
        }

        /// <summary>
        /// Like NumOpROUND, conversion errors are not caught and propagate to the caller; the
        /// precision is converted to int before the static method turns it back into a power of
        /// ten.
        /// </summary>
        public override object GetResult(TContext Context)
        {
            if (Params.Count > 1)
                return Result = NumOpROUNDUP.GetResult(Convert.ToDouble(Params[0].GetResult(Context)), UnitCoef, Convert.ToInt32(Params[1].GetResult(Context)));
            else
                return Result = NumOpROUNDUP.GetResult(Convert.ToDouble(Params[0].GetResult(Context)), UnitCoef, 0); 
        }

        /// <summary>
        /// Unlike Math.Round, this accepts negative precision, because Math.Pow(10, -1) = 0.1
        /// simply shifts the rounding to the left of the decimal point.
        /// </summary>
        public static double GetResult (double Value, double UnitCoef, double Precision)
        {
            // Multiplying by 10^Precision moves the digits to keep to the left of the point, so
            // that Math.Ceiling can work on whole numbers.
            double Coef = Math.Pow(10, Precision);
            // Example with UnitCoef 1: precision 0 turns 2.5 into 3 and -2.5 into -2, since the
            // ceiling moves toward positive infinity; precision -1 turns 123 into 12.3, ceiling
            // 13, then 130.
            return Math.Ceiling(Value / UnitCoef * Coef) / Coef * UnitCoef;
        }
    }
}
