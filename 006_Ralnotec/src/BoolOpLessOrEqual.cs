/*
 * Tests whether the first child expression is at most the second. Evaluation converts both child
 * results to double, compares them with <= and keeps the Boolean in Result. Code generation emits
 * the two children around " <= ", and SaveToStream writes the tag 409 followed by E1 and E2.
 * Drawing depends on GetSize having first filled Subs or Form, the one chosen by Dosadit, for this
 * node and both children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec
{
    public class BoolOpLessOrEqual : BoolExpression
    {
        public TSDFExpression E1;
        public TSDFExpression E2;

        public BoolOpLessOrEqual(TSDFExpression _E1, TSDFExpression _E2)
        {
            E1 = _E1;
            E2 = _E2;
        }

        public override int Priority
        {
            get { return 5; }
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            E1.GetCode(Context);
            Context.SB.Append(" <= ");
            E2.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(409);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // As with the other comparisons, NaN on either side yields false, so this is not the
            // negation of the greater-than test when NaN occurs.
            return Result = (Convert.ToDouble(E1.GetResult(Context)) <=
                             Convert.ToDouble(E2.GetResult(Context)));
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);

            if (Dosadit)
            {
                // The 4 added to the sum leaves 2 units each side of "<="; Up and Down are the
                // maxima over the two children.
                Subs.Width = E1.Subs.Width + CF.MeasureText("<=", F).Width + E2.Subs.Width + 4;
                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("<=", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);

            if (Dosadit)
            {
                G.DrawStringCL("<=", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("<=", F));
                // Right-aligning E2 inside the total width puts it exactly 2 units after the
                // operator: for E1 24, "<=" 14 and E2 18, the total is 60, "<=" sits at X+26 and
                // E2 at X+42.
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("<=", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("<=", F));
                E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
            }
        }

        public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction,
            TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            E1.Visit(VisitorAction, Parents, Visited, ActionParams);
            E2.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }

        public override string ToString()
        {
            return E1 + "<=" + E2;
        }
    }
}
