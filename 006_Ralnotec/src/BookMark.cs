/*
 * Records a named bookmark while rendering. Drawing stores the Y position of the preceding visual
 * component under this ID in the context's bookmark map, then passes that component on unchanged.
 * It emits no compiled code, does nothing during calculation, and serializes as its instruction
 * code, line and ID.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ralnotec
{
    public class BookMark : Instruction
    {
        private string BookMarkID;

        public override string TraceDescription { get { return "BOOKMARK(" + BookMarkID + ")"; } }

        public BookMark(int _CodeLine, string _BookMarkID)
        {
            CodeLine = _CodeLine;
            BookMarkID = _BookMarkID;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eInstCode.BookMark);
            BW.Write(CodeLine);
            BW.Write(BookMarkID);
        }

        public override void Calculate(TContext Context)
        {

        }

        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            // With no preceding component the bookmark maps to 0. A repeated ID replaces the
            // earlier position rather than failing.
            Context.Bookmarks[BookMarkID] = PrevVC != null ? PrevVC.Y : 0;
            return PrevVC;
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);

            VisitorAction(this, Parents, ActionParams);

            Parents.Pop();
        }
    }
}
