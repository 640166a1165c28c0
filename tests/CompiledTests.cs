/*
 * Builds the engine example's calculation with a user class Box, a method call, a Floor division
 * and a SaveResults command added. Each test starts from Build, directly or through Interpreted,
 * which runs a saved copy interpreted with IO Count = 4. The results are compared with the
 * compiled run, and the compiled assembly is checked as it travels in a .clc, when an extern .clc
 * is resolved twice, and when the running server loads it. Compile has to succeed before
 * IsCompiled, CompiledCLC or a saved assembly can be used, and a failed compile leaves no
 * assembly.
 */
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
        /// fl = 20 / Floor(7, 2);   (20 / 6, RESULT.6)
        /// SaveResults(ResultType.Member, "k");   (the results as structure k, in IO under Results.Member.k)
        /// </summary>
        private static TCalculation Build()
        {
            // The base program's instructions run first; its four result values come before area
            // and fl in the expected list below.
            TCalculation C = SampleCalculation.Build();
            var Box = new TUserClass("Box", null);
            Box.Variables.AddVariable(new TDouble("w"));
            // W points at a variable of Box, so Box's own program and Area both reach the same w.
            Func<string, VarPointer> W = Name => new VarPointer(Box.Variables[Name], null, Box);
            // Box's program assigns w = 3, the factor that Area multiplies by.
            Box.Program = new TProgram(IL(Set(W("w"), new NumericLiteral(3))));
            var Params = new FunctionParamList();
            Params.Add(new FunctionParam(eOpType.Numeric, "h", false));
            var Area = new TFunction(1, eModifier.Public, eFunctionReturnType.Double, "Area", Params);
            // Area returns w * h; with w = 3 and the call argument 2 this gives the 6.0 expected
            // for area.
            Area.Program = new TProgram(IL(new Return(1, new Multiple(W("w"), new VarPointer(Area.Variables["h"], null, Area)))));
            // Stored under UniqueName, while GetMethod below calls it by the name "Area".
            Box.UserFunctions[Area.UniqueName] = Area;
            // Registered by its name, which the Initializer's StringLiteral "Box" refers to.
            C.UserClasses[Box.Name] = Box;

            C.Variables.AddVariable(new TObject("b"));
            // The ESA ids make area and fl the fifth and sixth result values checked below.
            C.Variables.AddVariable(new TDouble("area") { ESA_ID = "RESULT.5" });
            C.Variables.AddVariable(new TDouble("fl") { ESA_ID = "RESULT.6" });
            Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);
            var Args = new ExpressionList();
            Args.AddExpression(new NumericLiteral(2));
            // Appended after the base program: create b, call b.Area(2), then fl = 20 / Floor(7,
            // 2) = 20 / 6 = 3.333333333, and last save the results as structure k.
            C.Program.IL.Instructions = C.Program.IL.Instructions.Concat(new Instruction[] {
                Set(V("b"), new Initializer(new StringLiteral("Box"), new ExpressionList(), C)),
                Set(V("area"), new GetMethod(V("b"), "Area", Args, false)),
                Set(V("fl"), new Divide(new NumericLiteral(20.0), new NumOpFLOOR(SampleCalculation.L(new NumericLiteral(7.0), new NumericLiteral(2.0))))),
                new TCommand(new OE_SaveResults(SampleCalculation.L(new GetField(new StaticObject("ResultType"), "Member", false), new StringLiteral("k")))) }).ToArray();
            return C;
        }

        /// <summary>
        /// Shared by every Set call. Interlocked.Increment keeps the ids distinct even when tests
        /// run on several threads, and the first id is made from 101.
        /// </summary>
        private static int LastVCID = 100;

        private static TAssignment Set(VarPointer Left, TSDFExpression Right)
        {
            // Each assignment gets a new visual-component id from the counter through
            // VCID.GetVCID.
            return new TAssignment(20, Left, Right, VCID.GetVCID(System.Threading.Interlocked.Increment(ref LastVCID)), new TVCSetting());
        }

        private static InstructionList IL(params Instruction[] Instructions)
        {
            return new InstructionList { Instructions = Instructions };
        }

        private static TMasterCLC Interpreted()
        {
            var Master = new TMasterCLC();
            // The calculation is saved and loaded again, so the run uses a serialized copy and not
            // the objects that Build made.
            Master.LoadFromString(Build().SaveToString());
            // IO must be set before Calculate; the compiled runs below read it again each time.
            Master.IO["Count"] = 4.0;
            Master.Calculate(0);
            // On failure the trace's error report becomes the assertion message.
            Assert.False(Master.Context.Trace.HasErrors, Master.Context.Trace.CalcExeErrorReport);
            return Master;
        }

        private static void AssertCompiled(TCompileResult R)
        {
            // On failure the message lists every compiler error followed by the generated code.
            Assert.True(R.Succeded, string.Join("\n", R.Errors.Cast<CompilerError>()) + "\n" + R.Code);
        }

        [Fact]
        public void CompiledRunGivesInterpretedResults()
        {
            TMasterCLC Master = Interpreted();
            object[] Expected = Master.ParentCalc.Results.ResultVariables.Select(V => Master[V]).ToArray();
            // Doubles are rounded to 9 digits so that 20 / 6 matches 3.333333333; strings and
            // booleans are compared as they are.
            Assert.Equal(new object[] { 30.0, "k is three", true, 2.0, 6.0, 3.333333333 }, Expected.Select(O => O is double ? Math.Round((double)O, 9) : O));

            AssertCompiled(Master.ParentCalc.Compile());
            Assert.True(Master.IsCompiled);
            // The compiled values must equal the interpreted ones exactly, not rounded.
            Assert.Equal(Expected, Master.CompiledCLC.Calculate(Master.IO, true));
            // A second run starts again from the defaults (ResetValues) and reads IO anew.
            Master.IO["Count"] = 2.0;
            // With Count = 2 the first result becomes 5.0 instead of 30.0.
            Assert.Equal(5.0, Master.CompiledCLC.Calculate(Master.IO, true)[0]);
            // SaveResults wrote structure k into IO under Results.Member.k, and its sum follows
            // the second run.
            Assert.Equal(5.0, ((TStructure)Master.IO["Results.Member.k", false])["sum"]);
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
            // A Guid in the name keeps the temporary file apart from any other run.
            string FileName = Path.Combine(Path.GetTempPath(), "CompiledTests_" + Guid.NewGuid().ToString("N") + ".clc");
            try
            {
                using (var BW = new BinaryWriter(File.Create(FileName)))
                {
                    // This integer is written ahead of the calculation, as in the server test.
                    BW.Write(170005);
                    Master.ParentCalc.SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
                }
                var Loaded = new TMasterCLC(FileName);
                // IsCompiled is true straight after loading, with no Compile call on Loaded.
                Assert.True(Loaded.IsCompiled);
                // The loaded master has its own IO, so Count is set again to reproduce the first
                // run.
                Loaded.IO["Count"] = 4.0;
                Assert.Equal(Master.ParentCalc.Results.ResultVariables.Select(V => Master[V]), Loaded.CompiledCLC.Calculate(Loaded.IO, true));
            }
            finally { File.Delete(FileName); }
        }

        /// <summary>
        /// Compiled code calls LoadExternCLC("Sub.clc") twice: the second call finds the calculation
        /// that the first one loaded (its file is gone by then) instead of reading it again.
        /// </summary>
        [Fact]
        public void ExternClcIsLoadedOnceByItsRelativeName()
        {
            TMasterCLC Master = Interpreted();
            AssertCompiled(Master.ParentCalc.Compile());
            // A fresh directory keeps Main.clc and Sub.clc apart from other runs.
            string Dir = Path.Combine(Path.GetTempPath(), "CompiledTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            try
            {
                foreach (string Name in new[] { "Main.clc", "Sub.clc" })
                    File.WriteAllBytes(Path.Combine(Dir, Name), Convert.FromBase64String(Master.ParentCalc.SaveToString()));
                // The context is built on Main.clc, so the relative name "Sub.clc" is looked for
                // in its directory.
                var Code = new TCompiledClass { Context = new TCompiledContext(new TMasterCLC(Path.Combine(Dir, "Main.clc"))) };
                Assert.NotNull(Code.LoadExternCLC("Sub.clc"));
                File.Delete(Path.Combine(Dir, "Sub.clc"));
                // Sub.clc no longer exists, so this call only succeeds if the first load was kept.
                Assert.NotNull(Code.LoadExternCLC("Sub.clc"));
            }
            finally { Directory.Delete(Dir, true); }
        }

        [Fact]
        public void CompileErrorComesBackInResult()
        {
            TCalculation C = Build();
            // The MATH built-in object has no such method, so the failure shows up at compile time
            // and not while the calculation is built.
            var Bad = new GetMethod(new BuiltInObjectPointer(null, "MATH"), "NoSuchMethod", new ExpressionList(), false);
            C.Program.IL.Instructions = C.Program.IL.Instructions.Concat(new Instruction[] { Set(new VarPointer(C.Variables["root"], null, C), Bad) }).ToArray();

            TCompileResult R = C.Compile();
            Assert.False(R.Succeded);
            // At least one error that is not a warning has to name the missing method.
            Assert.Contains(R.Errors.Cast<CompilerError>(), E => !E.IsWarning && E.ErrorText.Contains("NoSuchMethod"));
            Assert.Null(C.CompiledAssembly);
            // Without an assembly, GetCompiledCLC throws TNotCompiledException.
            Assert.Throws<TNotCompiledException>(() => C.GetCompiledCLC(new TCompiledContext(new TMasterCLC())));
        }

        /// <summary>
        /// The compiled calculation saved as a .clc, loaded by the running server with LOADCLC and
        /// calculated for a beam whose two load combinations give n (InternalForces.N) = 4 and 2.
        /// The server takes the compiled path by itself: it keeps no trace of the run.
        /// </summary>
        public class OnTheServer : IClassFixture<CalcExeServer>
        {
            /// <summary>
            /// The xunit class fixture starts the server, and every test in this class shares it.
            /// </summary>
            private readonly CalcExeServer Server;

            public OnTheServer(CalcExeServer _Server)
            {
                Server = _Server;
            }

            [Fact]
            public void LoadedClcAnswersCalculateCompiled()
            {
                TCalculation C = Build();
                // n is read from InternalForces.N, so the server fills it anew for each load
                // combination.
                C.Variables["n"].ESA_ID = "InternalForces.N";
                AssertCompiled(C.Compile());
                // Saved in the server's Dir, where LOADCLC then reads it by path.
                string FileName = Server.Dir + "Compiled.clc";
                using (var BW = new BinaryWriter(File.Create(FileName)))
                {
                    BW.Write(170005);
                    C.SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
                }

                using (var S = new TClientSession(Server.Port))
                {
                    // Material, member, cross-section with loads 1 and 2, their forces, then the
                    // calculation are sent in that order, and each request must answer DONE.
                    S.Send(1, "LOADLIBITEM", "0", "(:Material :ID C40 :E 35000 )");
                    S.Send(2, "INITMEMBER", "1", "Beam.C1", "(:Section :ID 0 :X 0 :Y 0 :Z 0 )");
                    S.Send(3, "LOADMEMBER", "2", "Beam.C1", "(:CrossSection :Name \"R2\" :@Material C40 )\r\n(:Load :ID 1 )\r\n(:Load :ID 2 )");
                    S.Send(4, "LOADFORCES", "3", "Beam.C1", "(:Section :ID 0 )\r\n" +
                        "(:InternalForces :ID 1 :N 4 :Vy 0 :Vz 0 :Mx 0 :My 0 :Mz 0 :IsCritical 0 )\r\n" +
                        "(:InternalForces :ID 2 :N 2 :Vy 0 :Vz 0 :Mx 0 :My 0 :Mz 0 :IsCritical 0 )");
                    S.Send(5, "LOADCLC", "4", FileName);
                    for (int ID = 1; ID <= 5; ID++) S.Expect(ID, "DONE");

                    S.Send(6, "CALCULATE", "0", "5", "Beam.C1", "ENU", "13");
                    // Replies come in the order RESULT, TRACE, DONE; Replies[1][2] is the trace
                    // text.
                    var Replies = S.Expect(6, "RESULT TRACE DONE");
                    // If the trace contains no "<Run ", the server did not run the interpreter.
                    Assert.DoesNotContain("<Run ", Replies[1][2]);
                    // The fast-parsing delimiters written plainly: ( ) : ; and space.
                    string Plain = new string(Replies[0][2].Select(Ch => Ch >= '\uFDD0' && Ch <= '\uFDD4' ? "():; "[Ch - '\uFDD0'] : Ch).ToArray());
                    // There is one line per combination. Only the first value (30 or 5) and the
                    // flag (1 or 0) change. The values are printed with six decimals, so 20 / 6
                    // appears as 3.333333.
                    Assert.Equal(new[] {
                        "(:Res ;S 0;:C 1 ;:V 30.000000;1;2.000000;6.000000;3.333333; :VS \"k is three\"; :EWN ; )",
                        "(:Res ;S 0;:C 2 ;:V 5.000000;0;2.000000;6.000000;3.333333; :VS \"k is three\"; :EWN ; )" },
                        Plain.Split(new[] { "\r\n" }, StringSplitOptions.None));
                }
            }
        }
    }
}
