using System;
using System.Threading;

namespace Ralnotec
{
    /// <summary>
    /// Hooks of a step debugger around each instruction (InstructionList). No debugger is attached
    /// in this tree, so the hooks never stop the run and the GUI handle is only signalled.
    /// </summary>
    public class TDebugInfo
    {
        public EventWaitHandle EWH_GUI = new EventWaitHandle(false, EventResetMode.AutoReset);

        public void Break(Instruction I)
        {
        }

        public void BreakOnError(Instruction I, Exception E)
        {
        }

        public void RestoreOrigStep(Instruction I)
        {
        }
    }
}
