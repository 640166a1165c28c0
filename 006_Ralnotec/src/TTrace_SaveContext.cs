using System.Runtime.CompilerServices;

namespace Ralnotec
{
    /// <summary>
    /// Says which parts of a trace node TTraceNode.SaveToXML writes, one flag per eTraceDetail bit.
    /// </summary>
    public class TTrace_SaveContext
    {
        public bool SaveDescription;
        public bool SaveTime;
        public bool SaveErrors;
        public bool SaveNotes;
        public bool SaveInstruction;

        public TTrace_SaveContext(eTraceDetail Detail)
        {
            SaveDescription = (Detail & eTraceDetail.Description) != 0;
            SaveTime = (Detail & eTraceDetail.Time) != 0;
            SaveErrors = (Detail & eTraceDetail.Errors) != 0;
            SaveNotes = (Detail & eTraceDetail.Notes) != 0;
            SaveInstruction = (Detail & eTraceDetail.Instruction) != 0;
        }

        /// <summary>
        /// A loaded node already holds the saved integer and gives it back unchanged; a live
        /// instruction gives its identity hash, so every run of the same instruction has the same
        /// number. No instruction gives 0.
        /// </summary>
        internal int GetInstHash(object Inst)
        {
            if (Inst == null) return 0;
            if (Inst is int) return (int)Inst;
            return RuntimeHelpers.GetHashCode(Inst);
        }
    }
}
