using Ralnotec.SENModificator;

namespace Ralnotec
{
    /// <summary>
    /// The context that generated code of a compiled calculation runs in; it is passed where an IContext is expected.
    /// The built-in objects are the master calculation's (BuiltInObjectsCollection), typed, so the generated calls
    /// (Context.MATH.GetPolynomRoots(...)) bind at compile time; EWN, Dialog and the language are the master's too.
    /// </summary>
    public class TCompiledContext : IContext
    {
        public TMasterCLC MasterCLC { get; }
        public TStack<TCompiledCLC> CLCs = new TStack<TCompiledCLC>();
        // Starts as the master's IO, so the server's IO generator fills the structure the compiled code reads.
        public TStructure IO;
        public IResultHolder Member { get; set; }
        public IResultHolder Place { get; set; }
        public IResultHolder Combi { get; set; }

        // As in TContext: the running calculation's file, the master's outside any run.
        public string GetCLCFullPath => CLCs.Count > 0 ? CLCs.Peek().ParentCalc.Header.FileName : MasterCLC.FileName;
        public string GetEWNSource => CLCs.Peek().ParentCalc.Header.EWNSource;
        public string LangCode => MasterCLC.Context.LangCode;

        public TEWN EWN => MasterCLC.Context.EWN;
        // Its type is not known here (the form designer's dialog), so the generated member accesses bind at run time.
        public dynamic Dialog => MasterCLC.Dialog;

        public TLinq LINQ => (TLinq)MasterCLC.BuiltInObjects["LINQ"];
        public TMath MATH => (TMath)MasterCLC.BuiltInObjects["MATH"];
        public TTools TOOLS => (TTools)MasterCLC.BuiltInObjects["TOOLS"];
        public TEuroCode EUROCODE => (TEuroCode)MasterCLC.BuiltInObjects["EUROCODE"];
        public TSenModificator SENMODIFICATOR => (TSenModificator)MasterCLC.BuiltInObjects["SENMODIFICATOR"];
        public ConcreteDLL.ConcreteDLL CONCRETE => (ConcreteDLL.ConcreteDLL)MasterCLC.BuiltInObjects["CONCRETE"];

        public TCompiledContext(TMasterCLC MasterCLC)
        {
            this.MasterCLC = MasterCLC;
            IO = MasterCLC.IO;
        }
    }
}
