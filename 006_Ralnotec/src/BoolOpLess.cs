/*
 * Compares two child expressions with less-than. GetResult evaluates E1 then E2, converts both to
 * double and stores the Boolean in Result as well as returning it. The code text, the ToString
 * text and the stream all keep the operands in the order E1, E2, with the tag 408 ahead of them in
 * the stream. DrawBMP places the parts using the widths GetSize stored for the same Dosadit flag,
 * so sizing must come first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec
{
    public class BoolOpLess : BoolExpression
    {
        public TSDFExpression E1;
        public TSDFExpression E2;

        public BoolOpLess(TSDFExpression _E1, TSDFExpression _E2)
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
            Context.SB.Append(" < ");
            E2.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(408);
            E1.SaveToStream(BW, SaveContext);
            E2.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // Any comparison with NaN is false, so NaN < 1 and 1 < NaN both give false.
            return Result = (Convert.ToDouble(E1.GetResult(Context)) <
                             Convert.ToDouble(E2.GetResult(Context)));
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            E1.GetSize(F, Dosadit, DrawStyle);
            E2.GetSize(F, Dosadit, DrawStyle);

            if (Dosadit)
            {
                // The children's widths are summed with the measured "<" and 4 more for 2 units on
                // each side of it; Up and Down take the larger child so neither side is clipped.
                Subs.Width = E1.Subs.Width + CF.MeasureText("<", F).Width + E2.Subs.Width + 4;

                Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
                Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
            }
            else
            {
                Form.Width = E1.Form.Width + CF.MeasureText("<", F).Width + E2.Form.Width + 4;
                Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
                Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);

            if (Dosadit)
            {
                G.DrawStringCL("<", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2, Y, CF.MeasureText("<", F));
                // E2 starts at the total width minus its own width: with E1 16, "<" 8 and E2 20,
                // the total is 48, the operator is at X+18 and E2 at X+28.
                E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
            }
            else
            {
                G.DrawStringCL("<", F, CF.BlackBrush.Value, X + E1.Form.Width + 2, Y, CF.MeasureText("<", F));
                E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
            }
        }

        public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction,
            TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            // Parents holds the path from the root while the action runs; E1 and E2 are then
            // visited in order with this node still on the stack.
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            E1.Visit(VisitorAction, Parents, Visited, ActionParams);
            E2.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }

        public override string ToString()
        {
            return E1 + "<" + E2;
        }
    }
}
