/*
 * Holds the per-run state that one calculation or drawing of a master CLC shares: the stacks of
 * running CLC, class and function instances, the metafile, errors, bookmarks, sizes and extern-CLC
 * origins. BeginCalculating/EndCalculating and BeginDrawing/EndDrawing bracket a run. Each Begin
 * waits on a one-slot semaphore, then clears all shared state and sets the language, and each End
 * records whether results are valid and releases the semaphore. A second Begin on the same context
 * therefore blocks until the first run's End is called.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using Ralnotec.ConcreteDLL;

namespace Ralnotec
{
    public class TContext : IContext
    {
        public eInstFlag Flag;
        public bool IsExporting;
        public bool ExtendedInfo;
        public TEWN EWN;
        public TDebugInfo DebugInfo;
        public TTraceInfo Trace;
        public TTestInfo TestInfo;
        public XmlNode XmlOutputNode;

        /// <summary>
        /// Besides the reset, it is read by EndDrawing, where a true value leaves both
        /// LayoutIsReady and ValidResults false.
        /// </summary>
        internal bool CancelDrawing; //1) Nastavi se v TInstruction (vyvolani vyjimky behem vykreslovani sety), 2) Reset v BeginDrawing

        public TMasterCLC MasterCLC { get; private set; }

        /// <summary>
        /// Returns the file of the innermost CLC on the CLCs stack, or the master CLC's file when
        /// the stack is empty, as it is right after Clear.
        /// </summary>
        public string GetCLCFullPath 
        { 
            get 
            { 
                if (this.CLCs.Count > 0) return this.CLCs.Peek().FileName;
                else return this.MasterCLC.FileName;
            } 
        }

        /// <summary>
        /// Unlike GetCLCFullPath this has no fallback, so it needs at least one entry on CLCs.
        /// </summary>
        public string GetEWNSource
        {
            get { return this.CLCs.Peek().ParentCalc.Header.EWNSource; }
        }

        /// <summary>
        /// Jazyk. Opravdu se zde pracuje pouze s jednim, i kdyz spise neznam nikoho, kdo by pouzival prepinani jazyka v propojenych kompozitnich CLC (2010-03-11)
        /// </summary>
        public string LangCode { get; set; }

        /// <summary>
        /// Index aktualniho jazyka.
        /// </summary>
        public int LangIndex { get { return this.CLCs.Peek().GetLanguageIndex(this.LangCode); } }

        public bool LayoutIsReady; //Alespon castecny vypocet. Aby mohl byt pouizt pri timeoutu.
        /// <summary>
        /// Cleared by Clear, set by EndCalculating, and set by EndDrawing only when drawing was not
        /// cancelled.
        /// </summary>
        public bool ValidResults; //Kompletni vypocet.

        /// <summary>
        /// Vrati obsah vytvoreneho XmlDocumentu.
        /// </summary>
        public string XmlOutput
        { 
            // Serializes the whole owner document of XmlOutputNode, not just that node, as
            // indented XML text.
            get
            {
                // With no output node set, an empty string is returned instead of a serialization.
                if (this.XmlOutputNode == null) return "";
                System.IO.StringWriter SW = new System.IO.StringWriter();
                System.Xml.XmlTextWriter XTW = new XmlTextWriter(SW);
                XTW.Formatting = Formatting.Indented;
                this.XmlOutputNode.OwnerDocument.WriteTo(XTW);
                return SW.ToString();
            }
        }

        public IResultHolder Member { get; set; }
        public IResultHolder Place { get; set; }
        public IResultHolder Combi { get; set; }

        /// <summary>
        /// Emptied by every Clear, so it holds only the output of the current run.
        /// </summary>
        public TMetafile MF = new TMetafile();

        /// <summary>
        /// Clear always leaves a single (0,0) entry at the bottom, so drawing at top level sees no
        /// offset. TExternCLC pushes its container position around nested drawing and pops it in a
        /// finally.
        /// </summary>
        public System.Collections.Generic.Stack<PointF> ExternCLCOrigin = new System.Collections.Generic.Stack<PointF>(); //Vrcholy objektu ExternCLC (Neni v Instruction.eInstFlag protoze se muze zvetsovat)

        /// <summary>
        /// The top entry is the calc instance currently running. GetCLCFullPath, GetEWNSource,
        /// LangIndex and TExternCLC's variable transfer all read it with Peek.
        /// </summary>
        public TStack<TCalcInstance> CLCs = new TStack<TCalcInstance>();
        public TStack<TClassInstance> ClassInstances = new TStack<TClassInstance>();
        public TStack<TFunctionRun> FunctionRuns = new TStack<TFunctionRun>();

        public TSizeManager SizeStack = new TSizeManager(); 
        public TBlockSize Size = new TBlockSize(); 
        public System.Collections.Generic.Dictionary<string, float> Bookmarks = new System.Collections.Generic.Dictionary<string, float>(); 

        /// <summary>
        /// SynchronizedCollection locks internally, so errors can be added from more than one
        /// thread.
        /// </summary>
        public System.Collections.Generic.SynchronizedCollection<TErrorHandler> Errors = new System.Collections.Generic.SynchronizedCollection<TErrorHandler>();

        /// <summary>
        /// One slot: each Begin* call takes it and each End* call gives it back. Because it is a
        /// semaphore rather than a lock, End may run on a different thread than Begin.
        /// </summary>
        private System.Threading.Semaphore Semafor = new System.Threading.Semaphore(1, 1);

        /// <summary>
        /// EWN and Trace are created once here and later reset by Clear, not replaced.
        /// </summary>
        public TContext(TMasterCLC _MasterCLC)
        {
            this.MasterCLC = _MasterCLC;
            this.EWN = new TEWN(this);
            this.Trace = new TTraceInfo(_MasterCLC);
        }

        /// <summary>
        /// Resets all per-run state. It does not reset Size or SizeStack; only BeginDrawing resets
        /// SizeStack.
        /// </summary>
        public void Clear()
        {
            this.Trace.Clear(this.ExtendedInfo);
            this.EWN.Clear();
            this.MF.Clear();
            this.Errors.Clear();
            this.Bookmarks.Clear();
            this.CLCs.Clear();
            this.FunctionRuns.Clear();
            this.ClassInstances.Clear();
            // SenModificator is cleared only when that built-in object is defined.
            if (this.MasterCLC.BuiltInObjects.IsDefined("SENMODIFICATOR")) this.MasterCLC.BuiltInObjects.SenModificator.Clear();

            this.ExternCLCOrigin.Clear();
            this.ExternCLCOrigin.Push(new PointF(0, 0));

            this.CancelDrawing = false;

            this.ValidResults = false;
            this.Flag = eInstFlag.Proceed; //Je mozne, ze po predchozim vypoctu je IsCanceled true
        }
        
        /// <summary>
        /// Waits for the semaphore before Clear, so a run in progress cannot have its state wiped.
        /// LangCode is set after Clear.
        /// </summary>
        public void BeginCalculating(string _LangCode)
        {
            this.Semafor.WaitOne();
            this.Clear();
            this.LangCode = _LangCode;

            // The toolbox is cleared only when the CONCRETE built-in exists and IO holds both
            // keys. Their values are unboxed as bool, so IO must store bools under them.
            if (this.MasterCLC.BuiltInObjects.IsDefined("CONCRETE") && this.MasterCLC.IO.Contains("IsFirstPlace") && this.MasterCLC.IO.Contains("IsFirstCombi"))
                (this.MasterCLC.BuiltInObjects["CONCRETE"] as ConcreteDLL.ConcreteDLL).ClearConcreteToolbox((bool)this.MasterCLC.IO["IsFirstPlace"], (bool)this.MasterCLC.IO["IsFirstCombi"]);
        }
    
        /// <summary>
        /// ValidResults becomes true only here; a run that never reaches this keeps the false set
        /// by Clear.
        /// </summary>
        public void EndCalculating()
        {
            this.ValidResults = true;
            this.Semafor.Release();
        }
        
        /// <summary>
        /// Same sequence as BeginCalculating, plus it drops LayoutIsReady and resets SizeStack from
        /// Size.
        /// </summary>
        public void BeginDrawing(string _LangCode)
        {
            this.Semafor.WaitOne();
            
            this.LayoutIsReady = false;
            this.Clear();
            this.LangCode = _LangCode;
            this.SizeStack.Reset(this.Size);

            if (this.MasterCLC.BuiltInObjects.IsDefined("CONCRETE") && this.MasterCLC.IO.Contains("IsFirstPlace") && this.MasterCLC.IO.Contains("IsFirstCombi"))
                (this.MasterCLC.BuiltInObjects["CONCRETE"] as ConcreteDLL.ConcreteDLL).ClearConcreteToolbox((bool)this.MasterCLC.IO["IsFirstPlace"], (bool)this.MasterCLC.IO["IsFirstCombi"]);
        }

        public void EndDrawing()
        {
            // Example: if an instruction set CancelDrawing to true during drawing, both flags end
            // false; otherwise both end true.
            this.LayoutIsReady = this.ValidResults = !this.CancelDrawing;

            this.Size.ClearOnError();

            // The debug handle is signalled only when ExtendedInfo is on and DebugInfo has been
            // assigned.
            if (this.ExtendedInfo && this.DebugInfo != null) this.DebugInfo.EWH_GUI.Set();

            this.Semafor.Release();
        }
    }
}
