/*
 * Conditional (ternary) expression node that evaluates a boolean condition and then only the
 * chosen branch. GetCode emits the same choice as a parenthesized C# ?: expression. SaveToStream
 * writes tag 510 followed by the condition, the true branch and the false branch, in that order.
 * The outcome of the last evaluation is kept in ConditionResult, and sizing and drawing then
 * delegate to that branch alone, so the drawn form reflects the most recent GetResult.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralnotec
{
    public class OE_CondExpression : TSDFExpression
    {
        private TSDFExpression Condition;
        private TSDFExpression TrueBranch;
        private TSDFExpression FalseBranch;
        /// <summary>
        /// Either branch may be returned, so the declared type is the common type of both, as
        /// computed by CF.GetCommonType.
        /// </summary>
        public override Type ReturnType => CF.GetCommonType(TrueBranch.ReturnType, FalseBranch.ReturnType);
        public override int Priority => 0;

        /// <summary>
        /// Starts true, so a node that was never evaluated is sized and drawn through its true
        /// branch.
        /// </summary>
        private bool ConditionResult = true;

        public OE_CondExpression(TSDFExpression _Condition, TSDFExpression _TrueBranch, TSDFExpression _FalseBranch)
        {
            Condition = _Condition;
            TrueBranch = _TrueBranch;
            FalseBranch = _FalseBranch;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("(");
            Condition.GetCode(Context);
            Context.SB.Append("?");
            TrueBranch.GetCode(Context);
            Context.SB.Append(":");
            FalseBranch.GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(510);
            Condition.SaveToStream(BW, SaveContext);
            TrueBranch.SaveToStream(BW, SaveContext);
            FalseBranch.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // The condition must evaluate to a boxed bool, or the cast throws. Only the selected
            // branch is evaluated, so the other branch's side effects do not happen.
            ConditionResult = (bool)Condition.GetResult(Context);
            Result = ConditionResult ? TrueBranch.GetResult(Context) : FalseBranch.GetResult(Context);
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            if (ConditionResult)
            {
                TrueBranch.GetSize(F, Dosadit, DrawStyle);

                // The chosen branch's measured size is copied into whichever field Dosadit
                // selects, so this node reports exactly that branch's size.
                if (Dosadit)
                    Subs = TrueBranch.Subs;
                else
                    Form = TrueBranch.Form;
            }
            else
            {
                FalseBranch.GetSize(F, Dosadit, DrawStyle);

                if (Dosadit)
                    Subs = FalseBranch.Subs;
                else
                    Form = FalseBranch.Form;
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (ConditionResult)
                TrueBranch.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
            else
                FalseBranch.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            // Unlike evaluation, the visitor walks all three children regardless of
            // ConditionResult.
            if (VisitorAction(this, Parents, ActionParams))
            {
                Condition.Visit(VisitorAction, Parents, Visited, ActionParams);
                TrueBranch.Visit(VisitorAction, Parents, Visited, ActionParams);
                FalseBranch.Visit(VisitorAction, Parents, Visited, ActionParams);
            }
            Parents.Pop();
        }

        public override string ToString()
        {
            // The text form mirrors the emitted C#, for example (a?b:c).
            return "(" + Condition.ToString() + "?" + TrueBranch.ToString() + ":" + FalseBranch.ToString() + ")";
        }
    }
}
