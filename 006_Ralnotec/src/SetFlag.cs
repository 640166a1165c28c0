/*
 * Turns an Exit, Restart, Next or Break statement into a flag on the shared context. It does not
 * jump by itself: enclosing loops such as WHILE read Context.Flag after each body pass. They clear
 * Break and Next back to Proceed and return on the others. Calculation and drawing both set the
 * flag, so control flow matches in both passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ralnotec
{
    public class SetFlag : Instruction
    {
        private eInstFlag Flag;

        public override string TraceDescription { get { return Flag.ToString() + "()"; } }

        public SetFlag(int _CodeLine, eInstFlag _Flag)
        {
            CodeLine = _CodeLine;
            Flag = _Flag;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // Next becomes C# "continue". Any other flag value, such as Return or Proceed, appends
            // nothing.
            switch (Flag)
            {
                case eInstFlag.Exit:
                    Context.SB.Append("Exit();");
                    break;
                case eInstFlag.Restart:
                    Context.SB.Append("Restart();");
                    break;
                case eInstFlag.Next:
                    Context.SB.Append("continue;");
                    break;
                case eInstFlag.Break:
                    Context.SB.Append("break;");
                    break;
            }
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eInstCode.SetFlag);
            BW.Write(CodeLine);
            BW.Write((int)Flag);
        }

        public override void Calculate(TContext Context)
        {
            Context.Flag = Flag;
        }

        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            Context.Flag = Flag;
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
