/*
 * Defines expression-tree nodes for subtraction, negation, multiplication, division, power, prefix
 * and postfix increment and decrement, and bitwise OR and AND. Each node holds its operand
 * subexpressions and works through the same set of overrides. GetCode appends C# source to
 * Context.SB. SaveToStream writes an operator tag followed by its operands. GetResult evaluates
 * the node and caches the value in Result. GetSize and DrawBMP lay out and draw a formula in two
 * modes chosen by Dosadit, storing boxes in Subs or Form, so GetSize must run with the same
 * arguments before DrawBMP reads those boxes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Numerics;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Ralnotec
{
    //===========
    //Aritmetické výrazy

    public class Minus : NumericExpression
    {
    /// <summary>
    /// E1 is the value subtracted from and E2 the value subtracted; both are set once by the
    /// constructor and are read by every member below.
    /// </summary>
    private TSDFExpression E1, E2;
    /// <summary>
    /// Priority is a fixed number per class: in this file it is 0 for postfix ++/--, 1 for unary
    /// minus, prefix ++/-- and power, 2 for multiply and divide, 3 for subtraction, 7 for AND and 8
    /// for OR.
    /// </summary>
    public override int Priority { get { return 3; } }
    public Minus(TSDFExpression _E1, TSDFExpression _E2)
    {
        E1 = _E1;
        E2 = _E2;
    }

    /// <summary>
    /// Appends E1's code, a bare "-" and E2's code, and adds no parentheses of its own; for operand
    /// code "a" and "b" the appended text is "a-b".
    /// </summary>
    internal override void GetCode(TCSCompileContext Context)
    {
        E1.GetCode(Context);
        Context.SB.Append("-");
        E2.GetCode(Context);
    }

    /// <summary>
    /// Writes the tag as an int, then the whole of E1 and then the whole of E2 in prefix order, so
    /// a stream for a-b reads as the tag, then a, then b, and must be read back in that same order.
    /// </summary>
    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
        BW.Write((int)eArithmeticOperator.Minus);
        E1.SaveToStream(BW, SaveContext);
        E2.SaveToStream(BW, SaveContext);
    }

    public override object GetResult(TContext Context)
    {
        try
        {
            Result = Convert.ToDouble(E1.GetResult(Context)) - Convert.ToDouble(E2.GetResult(Context));
            return Result;
        }
        catch
        {
            // Any exception from evaluating an operand or converting its value (for example a
            // string that doesn't parse) is swallowed here, and the node yields double.NaN instead
            // of propagating it.
            Result = double.NaN;
            return Result;
        }
    }




    /// <summary>
    /// Children are sized first because this node's box is built from theirs. With Dosadit true the
    /// box goes into Subs, otherwise into Form, so each mode keeps its own measurements and DrawBMP
    /// must be called with the same Dosadit value.
    /// </summary>
    internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
    {
        E1.GetSize(F, Dosadit, DrawStyle);
        E2.GetSize(F, Dosadit, DrawStyle);
        if (Dosadit)
        {
            // Width example: E1 20 wide, sign 8 wide and E2 15 wide give 20 + 8 + 15 + 4 = 47; the
            // extra 4 leaves a 2-unit gap on each side of the sign.
            Subs.Width = E1.Subs.Width + CF.MeasureText("−", F).Width + E2.Subs.Width + 4;            
            // Both operands share the reference line Y, so the node reaches as far above and below
            // it as the taller operand does.
            Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
            Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
        }
        else
        {
            Form.Width = E1.Form.Width + CF.MeasureText("−", F).Width + E2.Form.Width+4;            
            Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
            Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
        }
    }

    internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
    {
        E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);

        if (Dosadit)
        {
            // The sign starts 2 units after E1, which is X + 22 in the width example above.
            G.DrawStringCL("−", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("−", F));
            // E2 is placed flush with the right edge of the node's box: X + 47 − 15 = X + 32,
            // which is E1 width + sign + 4, so there is 2 units of space after the sign.
            E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
        }
        else
        {
            G.DrawStringCL("−", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("−", F));
            E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
        }
    }
    /// <summary>
    /// Pre-order walk: the node pushes itself before calling VisitorAction, so the action sees the
    /// node itself on top of Parents. It then visits E1 before E2 and pops, which leaves the stack
    /// as it was on entry. The bool returned by VisitorAction isn't checked, so the walk always
    /// descends, and Visited and ActionParams are passed down unchanged.
    /// </summary>
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);
        E2.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    /// <summary>
    /// Same operator order and lack of parentheses as GetCode, so a nested a-(b-c) prints as
    /// "a-b-c".
    /// </summary>
    public override string ToString()
    {
        return E1.ToString() + "-" + E2.ToString();
    }
}
    public class UnaryMinus : NumericExpression
    {
        /// <summary>
        /// The single operand that is negated.
        /// </summary>
        private TSDFExpression E1;
        public override int Priority { get { return 1; } }
    public UnaryMinus(TSDFExpression _E1)
    {
        E1 = _E1;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
        // The "-" is placed directly before the operand's code, so operand code "x" becomes "-x".
        Context.SB.Append("-");
        E1.GetCode(Context);
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
        BW.Write((int)eArithmeticOperator.UnaryMinus);
        // Unary nodes write their tag and then one operand, so the reader consumes exactly one
        // subexpression after this tag.
        E1.SaveToStream(BW, SaveContext);
    }

    public override object GetResult(TContext Context)
    {
        try
        {
            object V = E1.GetResult(Context);
            // The value is negated as a double and then converted back to the operand's own
            // runtime type, so an int 5 yields int -5 rather than -5.0. A null operand result
            // makes V.GetType() throw, and that lands in the catch below.
            Result = Convert.ChangeType(-Convert.ToDouble(V), V.GetType());
            return Result;
        }
        catch
        {
            // Any failure, including a value that Convert.ChangeType can't turn back into the
            // original type, gives double.NaN as the result.
            Result = double.NaN;
            return Result;
        }
    }

    internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
    {
        E1.GetSize(F, Dosadit, DrawStyle);
        if (Dosadit)
        {
            // Width is the sign, a 2-unit gap and the operand; the sign adds no height, so Up and
            // Down are copied from E1.
            Subs.Width = CF.MeasureText("-", F).Width+E1.Subs.Width+2;            
            Subs.Up = E1.Subs.Up;
            Subs.Down = E1.Subs.Down;
        }
        else
        {
            Form.Width = CF.MeasureText("-", F).Width + E1.Form.Width+2;            
            Form.Up = E1.Form.Up;
            Form.Down = E1.Form.Down;
        }
    }

    internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
    {
        // The sign is drawn at X in both modes, and the operand follows after the sign width plus
        // 2, which matches the width computed in GetSize.
        G.DrawStringCL("-", F, CF.BlackBrush.Value, X, Y, CF.MeasureText("-",F));
        E1.DrawBMP(G, F, Dosadit, X + CF.MeasureText("-", F).Width+2, Y, DrawStyle);        
    }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return "-" + E1.ToString();
    }
}

    public class Multiple : NumericExpression
    {
        /// <summary>
        /// Left and right factors, set once by the constructor.
        /// </summary>
        private TSDFExpression E1, E2;

        public override int Priority { get { return 2; } }

        public Multiple(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            // Uses "*" in generated code but draws "∙" in the formula; for factors "a" and "b" the
            // appended text is "a*b".
            Context.SB.Append("*");
            E2.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eArithmeticOperator.Multiple);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // The product is computed in doubles, so 3 * 4 with int operands yields 12.0, not
                // int 12.
                Result = Convert.ToDouble(E1.GetResult(Context)) * Convert.ToDouble(E2.GetResult(Context));
                return Result;
            }
            catch
            {
                Result = double.NaN;
                return Result;
            }
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Same horizontal layout as subtraction, with "∙" as the sign: left width + sign +
                // right width + 4.
                Subs.Width = E1.Subs.Width + CF.MeasureText("∙", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("∙", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);

            if (Dosadit)
            {
                G.DrawStringCL("∙", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("∙",F));
                // The right factor ends at the node's right edge, 2 units after the sign, as in
                // subtraction.
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("∙", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("∙", F));
                E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
            }
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);
        E2.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }

    public override string ToString()
    {
        return E1.ToString() + "*" + E2.ToString();
    }
}

    public class Divide : NumericExpression
    {
        private TSDFExpression E1, E2;

        public override int Priority { get { return 2; } }

        public Divide(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // Before any code is emitted, the whole subtree is walked with ConvertLiteralToDouble,
            // which replaces the Result of every NumericLiteral in both operands, nested ones
            // included, with its double value. These nodes are changed in place, and the change
            // stays after GetCode returns.
            Visit(ConvertLiteralToDouble, new TStack<TOperation>(), null, null);
            // Only a literal divisor is tested. When it is 0, the division is replaced by a
            // conditional: for numerator code "x" the text is "(x == 0 ? double.NaN:(x > 0 ?
            // double.PositiveInfinity: double.NegativeInfinity))". That gives the same values as
            // double division for 0/0, 5/0 and -5/0, and E1's code appears twice in it.
            if (E2 is NumericLiteral && Convert.ToDouble(E2.Result) == 0)
            {
                Context.SB.Append("(");
                E1.GetCode(Context);
                Context.SB.Append(" == 0 ? double.NaN:(");
                E1.GetCode(Context);
                Context.SB.Append(" > 0 ? double.PositiveInfinity: double.NegativeInfinity))");
    
            }
            else
            {
                // Any other divisor, including a non-literal one that evaluates to zero, gets a
                // plain "a/b" with no parentheses.
                E1.GetCode(Context);
                Context.SB.Append("/");
                E2.GetCode(Context);
            }
           

        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eArithmeticOperator.Divide);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Double division doesn't throw on a zero divisor: 5/0 gives +Infinity, -5/0 gives
                // -Infinity and 0/0 gives NaN. The catch below only sees operand or conversion
                // failures.
                Result = Convert.ToDouble(E1.GetResult(Context)) / Convert.ToDouble(E2.GetResult(Context));
                return Result;
            }
            catch
            {
                Result = double.NaN;
                return Result;
            }
        }

        /// <summary>
        /// Stacked layout: the numerator sits above a horizontal bar drawn at the node's reference
        /// line and the denominator sits below it.
        /// </summary>
        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Width is the wider operand plus 6, so E1 20 wide and E2 30 wide give 36, leaving
                // 3 units beside the wider part.
                Subs.Width = Math.Max(E1.Subs.Width, E2.Subs.Width) + 6;
                // The numerator lies wholly above the bar, so Up is its full height (Up + Down);
                // likewise Down is the denominator's full height below the bar.
                Subs.Up = E1.Subs.Up + E1.Subs.Down;
                Subs.Down = E2.Subs.Up + E2.Subs.Down;
            }
            else
            {
                Form.Width = Math.Max(E1.Form.Width, E2.Form.Width) + 6;
                Form.Up = E1.Form.Up + E1.Form.Down;
                Form.Down = E2.Form.Up + E2.Form.Down;
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                // The numerator is centred: X + (36 − 20) / 2 = X + 8, truncated to int. Using Y −
                // E1.Down as its reference line puts its lowest point on the bar.
                E1.DrawBMP(G, F, Dosadit, (int)(X + (Subs.Width - E1.Subs.Width) / 2), Y - E1.Subs.Down, DrawStyle);
                // The bar spans the full node width at Y.
                G.DrawLine(CF.BlackPen.Value, X, Y, (X + Subs.Width), Y);
                // The denominator is centred with (36 − 30) / 2 = 3, and its reference line is
                // moved down by its own Up so that its top touches the bar.
                E2.DrawBMP(G, F, Dosadit, (int)(X + (Subs.Width - E2.Subs.Width) / 2), Y + E2.Subs.Up, DrawStyle);
            }
            else
            {
                E1.DrawBMP(G, F, Dosadit, (int)(X + (Form.Width - E1.Form.Width) / 2), Y - E1.Form.Down, DrawStyle);
                G.DrawLine(CF.BlackPen.Value, X, Y, (X + Form.Width), Y);
                E2.DrawBMP(G, F, Dosadit, (int)(X + (Form.Width - E2.Form.Width) / 2), Y + E2.Form.Up, DrawStyle);
            }
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);
        E2.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return E1.ToString() + "/" + E2.ToString();
    }
        /// <summary>
        /// Visitor callback used by GetCode: converts a NumericLiteral's Result to double in place
        /// (an int 2 becomes 2.0), leaves every other node untouched and always returns true.
        /// </summary>
        bool ConvertLiteralToDouble(object Op, TStack<TOperation> Parents, object[] ActionParams)
    {
            if (Op is NumericLiteral)
            {
                (Op as NumericLiteral).Result = Convert.ToDouble (( Op as NumericLiteral).Result);
            }
            return true;
    }
}

    public class NumOpAddR : NumericExpression
    {
        /// <summary>
        /// The operand must be an Assignable, because the node writes the new value back through
        /// SetValue.
        /// </summary>
        private Assignable E1;
        public override int Priority { get { return 0; } }
        public NumOpAddR(Assignable _E1)
        {
            E1 = _E1;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            // The emitted "++" follows the operand's code, so operand code "i" becomes "i++".
            Context.SB.Append("++");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eArithmeticOperator.NumOpAddR);
            E1.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // Postfix form: Result keeps the operand's value from before the change, and the
            // operand is then set to that value as a double plus 1. For i = 4 the node yields 4
            // and i becomes 5.0. There is no try/catch here, so conversion or SetValue failures
            // propagate to the caller.
            Result = E1.GetResult(Context);
            E1.SetValue(Context, Convert.ToDouble(Result) + 1);
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // With Dosadit the node is measured as the text of its current Result rather than as
            // operand plus sign, and the operand isn't sized. The box therefore reflects whatever
            // Result held when this ran.
            if (Dosadit)
            {
                Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined));
                return;
            }
            E1.GetSize(F, Dosadit, DrawStyle);
            Form.Width = E1.Form.Width + CF.MeasureText("++", F).Width + 2;
            Form.Up = E1.Form.Up;
            Form.Down = E1.Form.Down;
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                // With Dosadit it draws only the Result text at X, Y, which matches the box from
                // GetSize.
                CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Undefined), X, Y, CF.BlackBrush.Value);
                return;
            }
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            // Otherwise the operand is drawn at X and "++" is drawn 2 units after it.
            G.DrawStringCL("++", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("++", F));
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return E1.ToString() + "++";
    }
}

    public class NumOpAddL : NumericExpression
    {
        /// <summary>
        /// The operand must be assignable, because the incremented value is stored back into it.
        /// </summary>
        Assignable E1;
        public override int Priority { get { return 1; } }
        public NumOpAddL(Assignable _E1)
        {
            E1 = _E1;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("++");
            E1.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eArithmeticOperator.NumOpAddL);
            E1.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // Prefix form: the incremented double is both stored and returned, so for i = 4 the
            // node yields 5.0 and i becomes 5.0.
            Result = Convert.ToDouble(E1.GetResult(Context)) + 1;
            E1.SetValue(Context, Result);
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // The operand is sized in both modes, before the Dosadit branch; with Dosadit its
            // measurements aren't used for this node's box.
            E1.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined));
                return;
            }
            Form.Width = CF.MeasureText("++", F).Width + 2 + E1.Form.Width;
            Form.Up = E1.Form.Up;
            Form.Down = E1.Form.Down;
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Undefined), X, Y, CF.BlackBrush.Value);
                return;
            }
            // The sign is measured once, and that size is used both for the sign's box and for
            // E1's offset of sign width + 2.
            SizeF SS = CF.MeasureText("++",F);
            
            G.DrawStringCL("++", F, CF.BlackBrush.Value, X, Y, SS);
            E1.DrawBMP(G, F, Dosadit, X + SS.Width + 2, Y, DrawStyle);
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return "++" + E1.ToString();
    }
}

    public class NumOpSubtractR : NumericExpression
    {
        /// <summary>
        /// The operand must be assignable, because the decremented value is written back into it.
        /// </summary>
        private Assignable E1;
        public override int Priority { get { return 0; } }
        public NumOpSubtractR(Assignable _E1)
        {
            E1 = _E1;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            Context.SB.Append("--");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eArithmeticOperator.NumOpSubstractR);
            E1.SaveToStream(BW, SaveContext);        
        }

        public override object GetResult(TContext Context)
        {
            // Postfix decrement: returns the value from before the change, so for i = 4 the node
            // yields 4 and i becomes 3.0, with failures propagating.
            Result = E1.GetResult(Context);
            E1.SetValue(Context, Convert.ToDouble(Result) - 1);
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                // Like the postfix increment, the Dosadit box is the current Result's text, and
                // the operand isn't sized in that mode.
                Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined));
                return;
            }
            E1.GetSize(F, Dosadit, DrawStyle);
            Form.Width = E1.Form.Width + CF.MeasureText("--", F).Width + 2;
            Form.Up = E1.Form.Up;
            Form.Down = E1.Form.Down;
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Undefined), X, Y, CF.BlackBrush.Value);
                return;
            }
            E1.DrawBMP(G, F, Dosadit,  X, Y, DrawStyle);
            G.DrawStringCL("--", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("--", F));
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return E1.ToString() + "--";
    }
}

    public class NumOpSubtractL : NumericExpression
    {
        /// <summary>
        /// The operand must be assignable, because the decremented value is written back into it.
        /// </summary>
        private Assignable E1;
        public override int Priority { get { return 1; } }
        public NumOpSubtractL(Assignable _E1)
        {
            E1 = _E1;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("--");
            E1.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eArithmeticOperator.NumOpSubstractL);
            E1.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // Prefix decrement: for i = 4 the value 3.0 is both stored in i and returned.
            Result = Convert.ToDouble(E1.GetResult(Context)) - 1;
            E1.SetValue(Context, Result);
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                // The Dosadit box is the text of Result, so it shows the value left by the last
                // GetResult call.
                Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined));
                return;
            }
            E1.GetSize(F, Dosadit, DrawStyle);
            Form.Width = CF.MeasureText("--", F).Width + 2 + E1.Form.Width;
            Form.Up = E1.Form.Up;
            Form.Down = E1.Form.Down;
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Undefined), X, Y, CF.BlackBrush.Value);
                return;
            }
            // The sign is measured once; the operand is drawn after the sign width plus a 2-unit
            // gap, as GetSize computed.
            SizeF SS = CF.MeasureText("--",F);
            G.DrawStringCL("--", F, CF.BlackBrush.Value, X, Y, SS);
            E1.DrawBMP(G, F, Dosadit, X + SS.Width + 2, Y, DrawStyle);
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return "--" + E1.ToString();
    }
}

    //==============
    //bitové operace

    public class NumOR : NumericExpression
    {
        /// <summary>
        /// Left and right operands of the bitwise OR, set once by the constructor.
        /// </summary>
        private TSDFExpression E1;
        private TSDFExpression E2;
        public override int Priority { get { return 8; } }
        public NumOR(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            Context.SB.Append("|");
            E2.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // The tag comes from eTNumericOperator, whereas the arithmetic nodes above take theirs
            // from eArithmeticOperator.
            BW.Write((int)eTNumericOperator.NumOR);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Operands go through Convert.ToInt32, which rounds doubles to the nearest integer
                // with ties to even (2.5 gives 2, 3.5 gives 4) and throws OverflowException
                // outside the int range. For example, 5.0 | 2.0 gives int 7. On success Result
                // holds a boxed int, but on failure it holds double.NaN.
                Result = Convert.ToInt32(E1.GetResult(Context)) | Convert.ToInt32(E2.GetResult(Context));
                return Result;
            }
            catch
            {
                Result = double.NaN;
                return Result;
            }
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Same horizontal layout as subtraction, with "|" as the sign and a 2-unit gap on
                // each side of it.
                Subs.Width = E1.Subs.Width + CF.MeasureText("|", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("|", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }



        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);

            if (Dosadit)
            {
                G.DrawStringCL("|", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("|", F));
                // The right operand is aligned to the node's right edge, ending the box computed
                // in GetSize.
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("|", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("|", F));
                E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
            }
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);
        E2.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return E1.ToString() + "|" + E2.ToString();
    }
}

    public class NumAND : NumericExpression
    {
        /// <summary>
        /// Left and right operands of the bitwise AND, set once by the constructor.
        /// </summary>
        private TSDFExpression E1;
        private TSDFExpression E2;
        public override int Priority { get { return 7; } }
        public NumAND(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            Context.SB.Append("&");
            E2.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eTNumericOperator.NumAND);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Uses the same Int32 conversion and rounding as OR: 6.0 & 3.0 gives int 2, and
                // 2.5 & 3 becomes 2 & 3, which is 2. Any failure gives double.NaN.
                Result = Convert.ToInt32(E1.GetResult(Context)) & Convert.ToInt32(E2.GetResult(Context));
                return Result;
            }
            catch
            {
                Result = double.NaN;
                return Result;
            }
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Width is left + "&" + right + 4, with both operands sharing the reference line.
                Subs.Width = E1.Subs.Width + CF.MeasureText("&", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("&", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);

            if (Dosadit)
            {
                G.DrawStringCL("&", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("&", F));
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("&", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("&", F));
                E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
            }
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);
        E2.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        return E1.ToString() + "&" + E2.ToString();
    }
}

    public class Exponent : NumericExpression
    {
        /// <summary>
        /// E1 is the base and E2 the exponent, set once by the constructor.
        /// </summary>
        private TSDFExpression E1;
        private TSDFExpression E2;
        public override int Priority { get { return 1; } }

        public Exponent(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // Emits "Math.Pow(a, b)". Because the operands are separate call arguments, no
            // parentheses are needed around them.
            Context.SB.Append("Math.Pow(");
            E1.GetCode(Context);
            Context.SB.Append(", ");
            E2.GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eArithmeticOperator.Exponent);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Math.Pow signals bad inputs through its return value rather than by throwing: a
                // negative base with a fractional exponent gives NaN, and Pow(0, -1) gives
                // +Infinity.
                Result = Math.Pow(Convert.ToDouble(E1.GetResult(Context)), Convert.ToDouble(E2.GetResult(Context)));
                return Result;
            }
            catch
            {
                Result = double.NaN;
                return Result;
            }
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // The exponent is sized with CF.GetIndexFont(F) while the base keeps F. DrawBMP uses
            // the same two fonts, so the widths stored here match what is drawn.
            Font IndexFont = CF.GetIndexFont(F);
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(IndexFont, Dosadit, DrawStyle);

            if (Dosadit)
            {
                // The exponent follows the base with no gap, so the width is the sum of the two.
                Subs.Width = Convert.ToInt32(E1.Subs.Width + E2.Subs.Width);
                // Up example: base Up 10 and exponent Up 6 give 0.9 × 10 + 6 = 15, because the
                // exponent's reference line is raised to 90% of the base's height.
                Subs.Up = Convert.ToInt32(0.9f * E1.Subs.Up + E2.Subs.Up);
                // Down is the base's Down unless the exponent still reaches further below the line
                // after being lifted by the base's Up. For base Down 4, exponent Down 3 and base
                // Up 10, this gives max(4, 3 − 10) = 4.
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down - E1.Subs.Up);
            }
            else
            {
                Form.Width = Convert.ToInt32(E1.Form.Width + E2.Form.Width);
                Form.Up = Convert.ToInt32(0.9f * E1.Form.Up + E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down - E1.Form.Up);
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            Font IndexFont = CF.GetIndexFont(F);
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            // The exponent is drawn right after the base, with its reference line raised by 0.9 ×
            // the base's Up, which matches the Up computed in GetSize.
            if (Dosadit)
                E2.DrawBMP(G, IndexFont, Dosadit, X + E1.Subs.Width, Y - 0.9f * E1.Subs.Up, DrawStyle);
            else
                E2.DrawBMP(G, IndexFont, Dosadit, X + E1.Form.Width, Y - 0.9f * E1.Form.Up, DrawStyle);
        }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
        Parents.Push(this);
        VisitorAction(this, Parents, ActionParams);

        E1.Visit(VisitorAction, Parents, Visited, ActionParams);
        E2.Visit(VisitorAction, Parents, Visited, ActionParams);

        Parents.Pop();
    }
    public override string ToString()
    {
        // The text form reads "Power(a, b)", while GetCode emits "Math.Pow(a, b)" for the same
        // node.
        return "Power(" + E1.ToString() + ", " + E2.ToString() + ")";
    }
}
}
