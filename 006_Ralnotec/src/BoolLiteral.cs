/*
 * Wraps a fixed Boolean as an expression node: evaluation returns it unchanged, code generation
 * emits a C# keyword, saving writes a tag and the value, and drawing renders the text CF.BoolToStr
 * gives for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec
{
    public class BoolLiteral : BoolExpression
    {
        public BoolLiteral(Boolean _Value)
        {
            Result = _Value;
        }

        public override int Priority
        {
            get { return 0; }
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // Emits lowercase true or false so the output is a valid C# keyword, unlike ToString
            // below, which gives Boolean's capitalized True or False.
            Context.SB.Append(Convert.ToBoolean(Result) ? "true" : "false");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // The Int32 22 takes four bytes ahead of the single byte for the value.
            BW.Write(22);
            BW.Write((Boolean) Result);
        }

        public override object GetResult(TContext Context)
        {
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            Subs = Form = CF.GetTextSize(F, CF.BoolToStr((bool) Result));
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y,
            eDrawStyle DrawStyle)
        {
            CF.DrawText(G, F, CF.BoolToStr((bool) Result), X, Y, CF.BlackBrush.Value);
        }

        public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction,
            TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            Parents.Pop();
        }

        public override string ToString()
        {
            return Result.ToString();
        }
    }
}
