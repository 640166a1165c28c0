using System;
using System.IO;
using System.Linq;
using EngineExample;
using Ralnotec;
using Xunit;
using static EngineExample.SampleCalculation;

namespace Tests
{
    /// <summary>
    /// The engine example's calculation (assignments, FOR, WHILE, IF, SWITCH, a user function,
    /// operators and a MATH call) saved, loaded and run the two ways a caller does it.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// The example plus a loop that the export constructor builds from 3 down to 1:
        /// down = 3 + 2 + 1.
        /// </summary>
        private static TCalculation Build()
        {
            TCalculation C = SampleCalculation.Build();
            C.Variables.AddVariable(new TDouble("j"));
            C.Variables.AddVariable(new TDouble("down"));
            Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);
            C.Program.IL.Instructions = C.Program.IL.Instructions.Concat(new Instruction[] {
                Set(9, V("down"), N(0)),
                new FOR(10, V("j"), N(3), N(1), IL(Set(10, V("down"), new Plus(V("down"), V("j"))))) }).ToArray();
            return C;
        }

        private static void AssertResults(TMasterCLC Master)
        {
            Assert.False(Master.Context.Trace.HasErrors, Master.Context.Trace.CalcExeErrorReport);
            Assert.Equal(30.0, Master["sum"]);
            Assert.Equal("k is three", Master["label"]);
            Assert.Equal(true, Master["ok"]);
            Assert.Equal(2.0, (double)Master["root"], 9);
            Assert.Equal(6.0, Master["down"]);
        }

        [Fact]
        public void SavedCalculationRunsFromStringAndFile()
        {
            var FromString = new TMasterCLC();
            FromString.LoadFromString(Build().SaveToString());
            FromString.IO["Count"] = 4.0;
            FromString.Calculate(0);
            AssertResults(FromString);

            string FileName = Path.Combine(Path.GetTempPath(), "EngineTests_" + Guid.NewGuid().ToString("N") + ".clc");
            try
            {
                using (var BW = new BinaryWriter(File.Create(FileName)))
                {
                    BW.Write(170005);
                    Build().SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
                }
                var FromFile = new TMasterCLC(FileName);
                FromFile.IO["Count"] = 4.0;
                FromFile.Calculate(0, true);
                AssertResults(FromFile);
                // Calculating again starts from a clean trace and the same values.
                FromFile.Calculate(0, true);
                AssertResults(FromFile);
            }
            finally { File.Delete(FileName); }
        }

        /// <summary>
        /// A value that cannot be converted stops only its own line: the error is in the trace
        /// with the line and the file, the following lines still run, and with ExtendedInfo the
        /// trace tree saved by TTraceHolder shows the error under the program node.
        /// </summary>
        [Fact]
        public void BadConversionLandsInTrace()
        {
            TCalculation C = SampleCalculation.Build();
            var Bad = new TAssignment(9, new VarPointer(C.Variables["root"], null, C), new StringLiteral("abc"), VCID.GetVCID(999), new TVCSetting());
            C.Program.IL.Instructions = new Instruction[] { Bad }.Concat(C.Program.IL.Instructions).ToArray();
            var Master = new TMasterCLC();
            Master.LoadFromString(C.SaveToString());
            Master.IO["Count"] = 4.0;
            Master.Context.ExtendedInfo = true;
            Master.Calculate(0);

            TRuntimeError Error = Assert.Single(Master.Context.Trace.RuntimeErrors);
            Assert.Equal(9, Error.CodeLine);
            Assert.StartsWith("000009: ", Master.Context.Trace.CalcExeErrorReport);
            Assert.Equal(30.0, Master["sum"]);
            Assert.Equal(2.0, (double)Master["root"], 9);

            var Holder = new TTraceHolder(eTraceDetail._All);
            Holder.AddRun(Master.Context.Trace.Root, "Sample.clc", "M1", "P1", "1");
            Assert.Contains("<P ", Holder.Text);
            Assert.Contains("E=\"" + Error.Message, Holder.Text);
        }

        /// <summary>
        /// The built-in objects, as a script calls them through the interpreter:
        /// <code>
        /// total = LINQ.Sum(IO.Places, p => p.X);
        /// found = TOOLS.GetPlaces(IO.Places, 1, 3, 0)[0].Y;
        /// cls = EUROCODE.SteelSectionBendingClass(IO.Section, 355e6);   // class 1 at 235e6
        /// SENMODIFICATOR.ChangeCompositeAction(0.5); cmds = SENMODIFICATOR.GetCommands();
        /// t = new Table(2); t[1][1].Value = 7; cell = t[1][1].Value;
        /// cube = MATH.SolveCubicEquation(1, 0, 0, -1).rootOne;        // the real root of x³ - 1
        /// </code>
        /// </summary>
        [Fact]
        public void ScriptCallsTheBuiltInObjects()
        {
            var C = new TCalculation();
            foreach (string Name in new[] { "total", "found", "cls", "cell", "cube" }) C.Variables.AddVariable(new TDouble(Name));
            C.Variables.AddVariable(new TString("cmds"));
            C.Variables.AddVariable(new TObject("p"));
            C.Variables.AddVariable(new TObject("t"));
            Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);
            Func<string, string, ExpressionList, GetMethod> Call = (Name, Method, Params) => new GetMethod(new BuiltInObjectPointer(null, Name), Method, Params, false);
            Func<GetField> CellValue = () => new GetField(new ArrayPointer(new ArrayPointer(V("t"), N(1)), N(1)), "Value", false);
            C.Program = new TProgram(IL(
                Set(1, V("total"), Call("LINQ", "Sum", L(new IOPointer("Places"), new OE_LambdaExpression(V("p"), new GetField(V("p"), "X", false))))),
                Set(2, V("found"), new GetField(new ArrayPointer(Call("TOOLS", "GetPlaces", L(new IOPointer("Places"), N(1), N(3), N(0))), N(0)), "Y", false)),
                Set(3, V("cls"), Call("EUROCODE", "SteelSectionBendingClass", L(new IOPointer("Section"), N(355e6)))),
                new TCommand(Call("SENMODIFICATOR", "ChangeCompositeAction", L(N(0.5)))),
                Set(5, V("cmds"), Call("SENMODIFICATOR", "GetCommands", L())),
                Set(6, V("t"), new Initializer(S("Table"), L(N(2)), C)),
                Set(7, CellValue(), N(7)),
                Set(8, V("cell"), CellValue()),
                Set(9, V("cube"), new GetField(Call("MATH", "SolveCubicEquation", L(N(1), N(0), N(0), N(-1))), "rootOne", false))));

            var Master = new TMasterCLC();
            Master.LoadFromString(C.SaveToString());
            var Places = new TList();
            foreach (double[] XYZ in new[] { new[] { 0.0, 0, 0 }, new[] { 1.0, 2, 0 }, new[] { 1.0, 3, 0 } })
                Places.Add(Initializer.Get_Structure("X", XYZ[0], "Y", XYZ[1], "Z", XYZ[2]));
            Master.IO["Places"] = Places;
            // An I-section whose flange outstand ratio, 7.34, lies between 9e and 10e for fy = 355e6.
            Master.IO["Section"] = Initializer.Get_Structure("FormCode", 1, "h", 0.3, "b", 0.3, "t", 0.016, "s", 0.011, "r", 0.027);
            Master.Calculate(0);

            Assert.False(Master.Context.Trace.HasErrors, Master.Context.Trace.CalcExeErrorReport);
            Assert.Equal(new object[] { 2.0, 3.0, 2.0, 7.0, 1.0 }, new[] { Master["total"], Master["found"], Master["cls"], Master["cell"], Master["cube"] });
            Assert.Equal("ChangeCompositeAction(" + CF.DoubleToStr(0.5, 4) + ");", Master["cmds"]);
        }
    }
}
