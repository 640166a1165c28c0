/*
 * Holds a constant string: evaluation returns it, saving writes a tag and the text, and code
 * generation emits it as a C# verbatim literal. Drawing has two looks, chosen by Dosadit: bare
 * text measured into Subs, or text in double quotes measured into Form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec
{
    public class StringLiteral : StringExpression
    {
        public StringLiteral(String _Value)
        {
            Result = _Value;
        }

        public override int Priority
        {
            get { return 0; }
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // The text is placed between @" and ", and in such a C# literal a backslash is taken
            // as it is and only a doubled quote stands for one quote.
            Context.SB.Append("@\"" + CF.ObjectToString(Result, eOpType.Undefined) + "\"");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(21);
            // After the Int32 21, BinaryWriter writes the string as a length prefix followed by
            // its UTF-8 bytes.
            BW.Write((String) Result);
        }

        public override object GetResult(TContext Context)
        {
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // Only the field for the chosen look is updated, so DrawBMP must be called with the
            // same Dosadit to draw the text that was measured.
            if (Dosadit)
                Subs = CF.GetTextSize(F, (String) Result);
            else Form = CF.GetTextSize(F, "\"" + (String) Result + "\"");
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y,
            eDrawStyle DrawStyle)
        {
            if (Dosadit)
                CF.DrawText(G, F, (String) Result, X, Y, CF.BlackBrush.Value);
            else CF.DrawText(G, F, "\"" + (String) Result + "\"", X, Y, CF.BlackBrush.Value);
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
