using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ralnotec
{
    /// <summary>
    /// Trace of one calculation or drawing pass: the runtime errors, and while Active (the
    /// context's ExtendedInfo) a tree of TTraceNode with one node per program run, instruction and
    /// loop iteration, timed in microseconds. TTraceHolder saves Root as XML.
    /// </summary>
    public class TTraceInfo : IDisposable
    {
        private TMasterCLC MasterCLC;
        private TTraceNode Current;
        private Stopwatch Watch = new Stopwatch();
        private Dictionary<TTraceNode, long> StartTicks = new Dictionary<TTraceNode, long>();

        public bool Active { get; private set; }
        public List<TRuntimeError> RuntimeErrors = new List<TRuntimeError>();
        public TTraceNode Root { get; private set; }

        public int ErrorCount { get { return RuntimeErrors.Count; } }
        public bool HasErrors { get { return RuntimeErrors.Count > 0; } }

        /// <summary>
        /// One error a line, as "000042: message (file)", indented to sit inside CalcExe's report.
        /// </summary>
        public string CalcExeErrorReport
        {
            get { return string.Join("\r\n  ", RuntimeErrors.Select(E => E.Text)); }
        }

        public TTraceInfo(TMasterCLC _MasterCLC)
        {
            MasterCLC = _MasterCLC;
            Clear(false);
        }

        /// <summary>
        /// Starts a new trace: errors are dropped and Root is a new node, so a tree handed to a
        /// TTraceHolder before stays as it was.
        /// </summary>
        public void Clear(bool ExtendedInfo)
        {
            Active = ExtendedInfo;
            RuntimeErrors.Clear();
            StartTicks.Clear();
            Current = Root = new TTraceNode(null, null, 0, MasterCLC != null && MasterCLC.ParentCalc != null ? MasterCLC.FileName : "");
            Watch.Restart();
        }

        public void Dispose()
        {
            RuntimeErrors.Clear();
            StartTicks.Clear();
            if (Root != null) Root.Clear();
            Root = Current = null;
            Watch.Stop();
        }

        //--------------------------------------------------------------------------------------------------------------
        // Messages go to the node being run (Root outside any program).
        //--------------------------------------------------------------------------------------------------------------
        public void TraceInfo(string Message)
        {
            if (Current != null) Current.TraceInfo(Message);
        }

        /// <summary>
        /// An error without a place: it gets the line of the instruction being run, if any, and
        /// the master calculation's file.
        /// </summary>
        public void TraceError(string Message)
        {
            TraceError(Current != null ? Current.CodeLine : 0, Message, MasterCLC != null ? MasterCLC.FileName : "");
        }

        public void TraceError(int CodeLine, string Message, string CLC)
        {
            RuntimeErrors.Add(new TRuntimeError(CodeLine, Message, CLC));
            if (Current != null) Current.TraceError(Message);
        }

        //--------------------------------------------------------------------------------------------------------------
        // Tree: each Push opens a child of the current node, PopInst closes it again.
        //--------------------------------------------------------------------------------------------------------------
        public void PushInst(Instruction I)
        {
            // With the process-wide switch off only program runs are traced, not each instruction.
            if (TraceGlobalSettings.IsDetailedTrace) Push(new TTraceNode(Current, I, 0, Describe(I)));
        }

        public void PushIteration(InstructionList IL, double Value)
        {
            if (TraceGlobalSettings.IsDetailedTrace) Push(new TTraceNode(Current, IL, 0, "Iteration " + Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        public void PushParent(InstructionList IL, TCalcInstance CalcInstance, TClassInstance ClassInstance, TFunctionRun FunctionRun)
        {
            string Description;
            if (FunctionRun != null) Description = "Function " + FunctionRun.Function.Name;
            else if (ClassInstance != null) Description = "Class " + ClassInstance.ParentClass.Name;
            else if (CalcInstance != null) Description = "CLC " + CalcInstance.FileName;
            else Description = "Program";
            Push(new TTraceNode_Program(Current, IL, Description));
        }

        public void PopInst(InstructionList IL, TCalcInstance CalcInstance, TClassInstance ClassInstance, TFunctionRun FunctionRun)
        {
            PopInst(IL);
        }

        /// <summary>
        /// Closes the nearest open node of I with everything opened inside it (a node left open by
        /// an exception), takes its time and its description as it is after the run (e.g. the
        /// value of a Return). A node never opened (IsDetailedTrace off) is not searched past
        /// Root.
        /// </summary>
        public void PopInst(Instruction I)
        {
            TTraceNode N = Current;
            while (N != null && N != Root && N.Inst != I) N = N.Parent;
            if (N == null || N == Root) return;

            long Now = Watch.ElapsedTicks;
            for (TTraceNode P = Current; P != N.Parent; P = P.Parent)
            {
                long Start;
                if (StartTicks.TryGetValue(P, out Start))
                {
                    P.Time = (Now - Start) * 1000000.0 / Stopwatch.Frequency;
                    StartTicks.Remove(P);
                }
            }
            if (!(N is TTraceNode_Program) && !(I is InstructionList)) N.Description = Describe(I);
            Current = N.Parent;

            // Back at Root: its time is the sum of its runs and every node's share is set anew.
            if (Current == Root)
            {
                Root.Time = Root.Nodes.Sum(R => R.Time);
                Root.Finalize(Root.Time);
            }
        }

        /// <summary>
        /// A description that cannot be made (e.g. from a value not computed yet) must not stop the
        /// run; the instruction's kind stands in for it.
        /// </summary>
        private static string Describe(Instruction I)
        {
            try { return I.TraceDescription; }
            catch { return I.GetType().Name; }
        }

        private void Push(TTraceNode N)
        {
            if (Current == null) return;
            Current.Nodes.Add(N);
            Current = N;
            StartTicks[N] = Watch.ElapsedTicks;
        }
    }
}
