using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using EngineExample;
using Ralnotec;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The engine example's calculation, with a user class added, translated to C#, compiled
    /// (mcs under Mono) and run through TCompiledCLC, against the interpreted run.
    /// </summary>
    public class CompiledTests
    {
        /// <summary>
        /// SampleCalculation plus: class Box { double w = 3; double Area(double h) { return w * h; } }
        /// b = new Box(); area = b.Area(2);   (area = 6, result RESULT.5)
        /// </summary>
        private static TCalculation Build()
        {
            TCalculation C = SampleCalculation.Build();
            var Box = new TUserClass("Box", null);
            Box.Variables.AddVariable(new TDouble("w"));
            Func<string, VarPointer> W = Name => new VarPointer(Box.Variables[Name], null, Box);
            Box.Program = new TProgram(IL(Set(W("w"), new NumericLiteral(3))));
            var Params = new FunctionParamList();
            Params.Add(new FunctionParam(eOpType.Numeric, "h", false));
            var Area = new TFunction(1, eModifier.Public, eFunctionReturnType.Double, "Area", Params);
            Area.Program = new TProgram(IL(new Return(1, new Multiple(W("w"), new VarPointer(Area.Variables["h"], null, Area)))));
            Box.UserFunctions[Area.UniqueName] = Area;
            C.UserClasses[Box.Name] = Box;
            // A text result is saved only with its numeric result linked, as the editor links it.
            var Label = (TString)C.Variables["label"];
            Label.ResultProperties = new TResultProperties_String(Label) { Numeric = (TDouble)C.Variables["sum"] };

            C.Variables.AddVariable(new TObject("b"));
            C.Variables.AddVariable(new TDouble("area") { ESA_ID = "RESULT.5" });
            Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);
            var Args = new ExpressionList();
            Args.AddExpression(new NumericLiteral(2));
            C.Program.IL.Instructions = C.Program.IL.Instructions.Concat(new Instruction[] {
                Set(V("b"), new Initializer(new StringLiteral("Box"), new ExpressionList(), C)),
                Set(V("area"), new GetMethod(V("b"), "Area", Args, false)) }).ToArray();
            return C;
        }

        private static int LastVCID = 100;

        private static TAssignment Set(VarPointer Left, TSDFExpression Right)
        {
            return new TAssignment(20, Left, Right, VCID.GetVCID(++LastVCID), new TVCSetting());
        }

        private static InstructionList IL(params Instruction[] Instructions)
        {
            return new InstructionList { Instructions = Instructions };
        }

        private static TMasterCLC Interpreted()
        {
            var Master = new TMasterCLC();
            Master.LoadFromString(Build().SaveToString());
            Master.IO["Count"] = 4.0;
            Master.Calculate(0);
            Assert.False(Master.Context.Trace.HasErrors, Master.Context.Trace.CalcExeErrorReport);
            return Master;
        }

        private static void AssertCompiled(TCompileResult R)
        {
            Assert.True(R.Succeded, string.Join("\n", R.Errors.Cast<CompilerError>()) + "\n" + R.Code);
        }

        [Fact]
        public void CompiledRunGivesInterpretedResults()
        {
            TMasterCLC Master = Interpreted();
            object[] Expected = Master.ParentCalc.Results.ResultVariables.Select(V => Master[V]).ToArray();
            Assert.Equal(new object[] { 30.0, "k is three", true, 2.0, 6.0 }, Expected.Select(O => O is double ? Math.Round((double)O, 9) : O));

            AssertCompiled(Master.ParentCalc.Compile());
            Assert.True(Master.IsCompiled);
            Assert.Equal(Expected, Master.CompiledCLC.Calculate(Master.IO, true));
            // A second run starts again from the defaults (ResetValues) and reads IO anew.
            Master.IO["Count"] = 2.0;
            Assert.Equal(5.0, Master.CompiledCLC.Calculate(Master.IO, true)[0]);
        }

        /// <summary>
        /// The compiled assembly (with mcs's .dll.mdb, or no symbols) is stored in the .clc and
        /// loaded back with it, so the loaded calculation runs compiled without compiling again.
        /// </summary>
        [Fact]
        public void CompiledAssemblyTravelsInTheClc()
        {
            TMasterCLC Master = Interpreted();
            AssertCompiled(Master.ParentCalc.Compile());
            string FileName = Path.Combine(Path.GetTempPath(), "CompiledTests_" + Guid.NewGuid().ToString("N") + ".clc");
            try
            {
                using (var BW = new BinaryWriter(File.Create(FileName)))
                {
                    BW.Write(170005);
                    Master.ParentCalc.SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
                }
                var Loaded = new TMasterCLC(FileName);
                Assert.True(Loaded.IsCompiled);
                Loaded.IO["Count"] = 4.0;
                Assert.Equal(Master.ParentCalc.Results.ResultVariables.Select(V => Master[V]), Loaded.CompiledCLC.Calculate(Loaded.IO, true));
            }
            finally { File.Delete(FileName); }
        }

        [Fact]
        public void CompileErrorComesBackInResult()
        {
            TCalculation C = Build();
            var Bad = new GetMethod(new BuiltInObjectPointer(null, "MATH"), "NoSuchMethod", new ExpressionList(), false);
            C.Program.IL.Instructions = C.Program.IL.Instructions.Concat(new Instruction[] { Set(new VarPointer(C.Variables["root"], null, C), Bad) }).ToArray();

            TCompileResult R = C.Compile();
            Assert.False(R.Succeded);
            Assert.Contains(R.Errors.Cast<CompilerError>(), E => !E.IsWarning && E.ErrorText.Contains("NoSuchMethod"));
            Assert.Null(C.CompiledAssembly);
            Assert.Throws<TNotCompiledException>(() => C.GetCompiledCLC(new TCompiledContext(new TMasterCLC())));
        }
    }
}
