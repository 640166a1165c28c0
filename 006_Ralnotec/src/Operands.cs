/*
 * Boolean operator nodes for the expression tree: AND, OR, XOR, NOT, equality and inequality. Each
 * node evaluates its operands through GetResult, keeps the outcome in Result, writes matching C#
 * text, and saves an operator tag followed by its operands. Each node also measures and draws
 * itself on a metafile. GetSize must run before DrawBMP with the same Dosadit value, because
 * drawing reads the Subs or Form metrics that GetSize filled in for that mode. Visitor walks push
 * the node on the parent stack, call the action, then visit the operands in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec
{
    /// <summary>
    /// Shared base that fixes the reported return type to Boolean for every operator below.
    /// </summary>
    public abstract class BoolExpression : TSDFExpression
    {
        public override Type ReturnType
        {
            get { return typeof(Boolean); }
        }
    }

    /// <summary>
    /// Logical AND with short-circuit evaluation.
    /// </summary>
    public class BoolOpAND : BoolExpression
    {
        public TSDFExpression E1;
        public TSDFExpression E2;
        /// <summary>
        /// The precedence values across these operators are NOT 1, comparisons 6, AND 10, and OR
        /// and XOR 11.
        /// </summary>
        public override int Priority
        {
            get { return 10; }
        }

        public BoolOpAND(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            Context.SB.Append("&&");
            E2.GetCode(Context);
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // Tag first, then E1 and E2 in that order, and the reader must rebuild the pair in the
            // same order.
            BW.Write((Int32)eExpType.eL2And);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }
        public override Object GetResult(TContext Context)
        {
            // E2 is evaluated only when E1 converts to true, so its side effects are skipped
            // otherwise.
            if (Convert.ToBoolean(E1.GetResult(Context)))
                Result = Convert.ToBoolean(E2.GetResult(Context));
            else
                Result = false;
            return Result;
        }
        internal override void GetSize(Font F, Boolean Dosadit, eDrawStyle DrawStyle)
        {
            // Operands are measured first because the totals below are built from their metrics.
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            // When Dosadit is true the Subs set is filled, and when false the Form set is filled,
            // leaving the other set untouched.
            if (Dosadit)
            {
                // Width is the left operand, the operator text and the right operand, plus 2 units
                // of padding on each side of the operator. With E1 at 30, the operator at 12 and
                // E2 at 40, the width is 86. Height above and below the baseline is the larger of
                // the two operands.
                Subs.Width = E1.Subs.Width + CF.MeasureText("&&", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("&&", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }
        internal override void DrawBMP(TMetafile G, Font F, Boolean Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            if (Dosadit)
            {
                // The operator sits 2 units after E1.
                G.DrawStringCL("&&", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("&&", F));
                // E2 is right-aligned to the total width, so with the numbers above it starts at X
                // + 86 − 40 = X + 46, which is 30 + 2 + 12 + 2.
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("&&", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("&&", F));
                E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
            }
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            // The action's return value is ignored, and both operands are always visited.
            VisitorAction(this, Parents, ActionParams);
            E1.Visit(VisitorAction, Parents, Visited, ActionParams);
            E2.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }

        public override String ToString()
        {
            // Plain infix text with no spaces or parentheses around either side.
            return E1.ToString() + "&&" + E2.ToString();
        }
    }

    /// <summary>
    /// Logical OR, laid out and drawn the same way as AND but with || as the operator text.
    /// </summary>
    public class BoolOpOR : BoolExpression
    {
        public TSDFExpression E1;
        public TSDFExpression E2;
        public override int Priority
        {
            get { return 11; }
        }

        public BoolOpOR(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            Context.SB.Append("||");
            E2.GetCode(Context);
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((Int32)eExpType.eL2Or);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }
        public override Object GetResult(TContext Context)
        {
            // || stops after E1 when it converts to true, so E2 is not evaluated in that case, and
            // the assignment both stores and returns the outcome.
            return Result = Convert.ToBoolean(E1.GetResult(Context)) || Convert.ToBoolean(E2.GetResult(Context));
        }
        internal override void GetSize(Font F, Boolean Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Uses the same operand, operator and 4-unit padding rule as AND.
                Subs.Width = E1.Subs.Width + CF.MeasureText("||", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("||", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }
        internal override void DrawBMP(TMetafile G, Font F, Boolean Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            if (Dosadit)
            {
                G.DrawStringCL("||", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("||", F));
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("||", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("||", F));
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

        public override String ToString()
        {
            return E1.ToString() + "||" + E2.ToString();
        }
    }

    /// <summary>
    /// Exclusive OR, which shares OR's precedence value and shows as "&amp;|" when drawn or
    /// printed.
    /// </summary>
    public class BoolOpXOR : BoolExpression
    {
        public TSDFExpression E1;
        public TSDFExpression E2;
        public override int Priority
        {
            get { return 11; }
        }

        public BoolOpXOR(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // Expanded to (a && !b) || (!a && b), so each operand's code is written twice into the
            // output.
            Context.SB.Append("((");
            E1.GetCode(Context);
            Context.SB.Append(") && !(");
            E2.GetCode(Context);
            Context.SB.Append("))");
            Context.SB.Append("||");
            Context.SB.Append("(!(");
            E1.GetCode(Context);
            Context.SB.Append(") && (");
            E2.GetCode(Context);
            Context.SB.Append("))");
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((Int32)eExpType.eL2Xor);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }
        public override Object GetResult(TContext Context)
        {
            // Both operands are always evaluated, once each, before they are combined. True with
            // true gives false, and true with false gives true.
            var R1 = Convert.ToBoolean(E1.GetResult(Context));
            var R2 = Convert.ToBoolean(E2.GetResult(Context));
            return Result = (R1 && !R2) || (!R1 && R2);
        }
        internal override void GetSize(Font F, Boolean Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Measured with the "&|" text, so its width follows the same operand, operator and
                // 4-unit padding rule as AND.
                Subs.Width = E1.Subs.Width + CF.MeasureText("&|", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("&|", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }
        internal override void DrawBMP(TMetafile G, Font F, Boolean Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            if (Dosadit)
            {
                G.DrawStringCL("&|", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("&|", F));
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("&|", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("&|", F));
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

        public override String ToString()
        {
            return E1.ToString() + "&|" + E2.ToString();
        }
    }

    /// <summary>
    /// Logical negation, with the tightest precedence value of 1.
    /// </summary>
    public class BoolOpNOT : BoolExpression
    {
        public TSDFExpression E1;
        public override int Priority
        {
            get { return 1; }
        }

        public BoolOpNOT(TSDFExpression _E1)
        {
            E1 = _E1;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // The parentheses keep the negation over the whole operand, whatever the operand
            // contains.
            Context.SB.Append("!(");
            E1.GetCode(Context);
            Context.SB.Append(")");
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((Int32)eExpType.eL1Not);
            E1.SaveToStream(BW, SaveContext);
        }
        public override Object GetResult(TContext Context)
        {
            return Result = !Convert.ToBoolean(E1.GetResult(Context));
        }
        internal override void GetSize(Font F, Boolean Dosadit, eDrawStyle DrawStyle)
        {
            // Measuring goes through the Parentheses helper with "!" as prefix, and the returned
            // metrics are stored in Subs or Form by mode.
            if (Dosadit) Subs = Parentheses.GetSize("!", E1, F, Dosadit, DrawStyle);
            else Form = Parentheses.GetSize("!", E1, F, Dosadit, DrawStyle);
        }
        internal override void DrawBMP(TMetafile G, Font F, Boolean Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            // Drawing uses the same helper and prefix, so it matches the size measured above.
            Parentheses.DrawBMP("!", E1, G, F, Dosadit, X, Y, DrawStyle);
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            
            // The single operand is always visited after the action runs.
            E1.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }

        public override String ToString()
        {
            // Printed without parentheses, unlike the generated code.
            return "!" + E1.ToString();
        }
    }

    /// <summary>
    /// Equality test that compares operand values through CF.Compare instead of ==.
    /// </summary>
    public class BoolOpEqual : BoolExpression
    {
        public TSDFExpression E1;
        public TSDFExpression E2;
        public override int Priority
        {
            get { return 6; }
        }

        public BoolOpEqual(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            // Spaces are written around the operator in the generated code.
            Context.SB.Append(" == ");
            E2.GetCode(Context);
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((Int32)eExpType.eL1Equal);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }
        public override Object GetResult(TContext Context)
        {
            // Both operands are evaluated, and the test is true only when CF.Compare returns 0;
            // the third argument is passed on as given.
            return Result = (CF.Compare(E1.GetResult(Context), E2.GetResult(Context), 6d) == 0);
        }
        internal override void GetSize(Font F, Boolean Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Same layout rule as AND, with "==" as the measured operator text.
                Subs.Width = E1.Subs.Width + CF.MeasureText("==", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("==", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }
        internal override void DrawBMP(TMetafile G, Font F, Boolean Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            if (Dosadit)
            {
                G.DrawStringCL("==", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("==", F));
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("==", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("==", F));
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

        public override String ToString()
        {
            return E1.ToString() + "==" + E2.ToString();
        }
    }

    /// <summary>
    /// Inequality test built on the same comparison call as BoolOpEqual.
    /// </summary>
    public class BoolOpNotEqual : BoolExpression
    {
        public TSDFExpression E1;
        public TSDFExpression E2;
        public override int Priority
        {
            get { return 6; }
        }

        public BoolOpNotEqual(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            Context.SB.Append(" != ");
            E2.GetCode(Context);
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((Int32)eExpType.eL1NotEqual);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }
        public override Object GetResult(TContext Context)
        {
            // True for any nonzero compare result, so for the same compare result it is always the
            // opposite of BoolOpEqual.
            return Result = (CF.Compare(E1.GetResult(Context), E2.GetResult(Context), 6d) != 0);
        }
        internal override void GetSize(Font F, Boolean Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);
            if (Dosadit)
            {
                // Same layout rule as AND, with "!=" as the measured operator text.
                Subs.Width = E1.Subs.Width + CF.MeasureText("!=", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("!=", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }
        internal override void DrawBMP(TMetafile G, Font F, Boolean Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            if (Dosadit)
            {
                G.DrawStringCL("!=", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("!=", F));
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("!=", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("!=", F));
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

        public override String ToString()
        {
            return E1.ToString() + "!=" + E2.ToString();
        }
    }

}
