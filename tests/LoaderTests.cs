/*
 * Each test fills the shared calculation C's main program with one family of nodes, either through
 * Program or by setting C.Program directly, and then calls AssertReloads. AssertReloads serializes
 * C with Save, loads the Base64 text of those bytes into a new TMasterCLC, compares the top-level
 * instruction count and types, and saves the loaded calculation again for a byte comparison. The
 * constructor supplies four variables of different types and a user function, so pointer and call
 * nodes have real targets. xUnit builds a new instance for every test, so each test starts from
 * the same calculation and VCID counter. The last test also reads a TVCSet straight from
 * hand-written bytes.
 */
using System;
using System.IO;
using Ralnotec;
using Xunit;
using static EngineExample.SampleCalculation;

namespace Tests
{
    /// <summary>
    /// Every node kind of Loader.LoadOp, grouped by family: a calculation whose program holds the
    /// nodes is saved (TCalculation.SaveToStream), loaded (TMasterCLC.LoadFromString) and saved
    /// again. The second file must be the first byte for byte, so each node was read back as the
    /// same kind with the same fields, and the loader consumed exactly what the writer wrote.
    /// </summary>
    public class LoaderTests
    {
        /// <summary>
        /// The calculation that every helper reads or replaces; V and Program work only on this
        /// one.
        /// </summary>
        private TCalculation C = new TCalculation();
        /// <summary>
        /// A one-parameter user function; the CallFunction nodes in the tests refer to it by its
        /// UniqueName.
        /// </summary>
        private TFunction F;
        /// <summary>
        /// Counter behind NewVCID; it starts at 0, so the first id of a test is VCID.GetVCID(1) and
        /// the ids within a test stay distinct.
        /// </summary>
        private int LastVCID;

        /// <summary>
        /// x, s, b and o give numeric, string, boolean and object variables to point at.
        /// </summary>
        public LoaderTests()
        {
            C.Variables.AddVariable(new TDouble("x"));
            C.Variables.AddVariable(new TString("s"));
            C.Variables.AddVariable(new TBoolean("b"));
            C.Variables.AddVariable(new TObject("o"));
            var Params = new FunctionParamList();
            Params.Add(new FunctionParam(eOpType.Numeric, "p", false));
            F = new TFunction(1, eModifier.Public, eFunctionReturnType.Double, "f", Params);
            F.Program = new TProgram(IL(new Return(2, new Plus(new VarPointer(F.Variables["p"], null, F), N(1)))));
            // Stored under UniqueName so the saved calculation holds the function that
            // CallFunction names.
            C.UserFunctions[F.UniqueName] = F;
        }

        /// <summary>
        /// Takes object so a literal keeps its CLR type; N(2.5f), for example, boxes a float, not a
        /// double.
        /// </summary>
        private static NumericLiteral N(object Value) { return new NumericLiteral(Value); }
        private VarPointer V(string Name) { return new VarPointer(C.Variables[Name], null, C); }
        /// <summary>
        /// Pre-increment: the counter moves before the id is made, so 0 is never used.
        /// </summary>
        private string NewVCID() { return VCID.GetVCID(++LastVCID); }

        /// <summary>
        /// Each expression becomes a command of its own line of the main program.
        /// </summary>
        private void Program(params TSDFExpression[] Expressions)
        {
            // The cast to Instruction makes ConvertAll return Instruction[] for IL, and each call
            // replaces the whole previous program.
            C.Program = new TProgram(IL(Array.ConvertAll(Expressions, E => (Instruction)new TCommand(E))));
        }

        private static byte[] Save(TCalculation Calc)
        {
            var MS = new MemoryStream();
            var BW = new BinaryWriter(MS);
            // The same number the TVCSet check below gives as the load context's Version, written
            // ahead of the calculation.
            BW.Write(170005);
            Calc.SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
            // Flush pushes any bytes the writer still buffers into MS before ToArray copies them;
            // ToArray returns the whole content whatever the position.
            BW.Flush();
            return MS.ToArray();
        }

        private void AssertReloads()
        {
            byte[] First = Save(C);
            var Master = new TMasterCLC();
            // The header and calculation go in as Base64 text, the form LoadFromString reads here.
            Master.LoadFromString(Convert.ToBase64String(First));
            // Count and type per instruction are checked first, so a wrong node kind fails here
            // with a clear type rather than as a byte difference.
            Assert.Equal(C.Program.IL.Instructions.Length, Master.ParentCalc.Program.IL.Instructions.Length);
            for (int i = 0; i < C.Program.IL.Instructions.Length; i++)
                Assert.Equal(C.Program.IL.Instructions[i].GetType(), Master.ParentCalc.Program.IL.Instructions[i].GetType());
            // Only equal bytes prove that every field, and not just the node kinds, came back
            // unchanged.
            Assert.Equal(First, Save(Master.ParentCalc));
        }

        [Fact]
        public void ArithmeticAndNumericFunctionsReload()
        {
            // The extra constructor values of ROUND, ROUNDUP, ROUNDDOWN, ConvertUnits and
            // PHYSICCONSTANT are not list arguments, so only the byte comparison checks them.
            Program(new Plus(N(1.5), N(2)), new Minus(N(1), N(2)), new UnaryMinus(N(3)), new Multiple(N(2), N(3)),
                new Divide(N(1), N(4)), new Exponent(N(2), N(8)), new Brackets(N(1), true), new Brackets(N(1), false),
                new NumOR(N(0), N(1)), new NumAND(N(1), N(1)),
                new NumOpAddR(V("x")), new NumOpAddL(V("x")), new NumOpSubtractR(V("x")), new NumOpSubtractL(V("x")),
                new NumOpPOWER(L(N(2), N(3))), new NumOpSIN(L(N(1))), new NumOpCOS(L(N(1))), new NumOpSQRT(L(N(4))),
                new NumOpMIN(L(N(1), N(2))), new NumOpPARMIN(L(N(1), N(2))), new NumOpMAX(L(N(1), N(2))), new NumOpPARMAX(L(N(1), N(2))),
                new NumOpABS(L(N(-1))), new NumOpLOG(L(N(10))), new NumOpLN(L(N(1))), new NumOpTG(L(N(1))), new NumOpCOTG(L(N(1))),
                new NumOpROUND(L(N(1.2345), N(2)), 0.001), new NumOpROUNDUP(L(N(1.2), N(0)), 1.0), new NumOpROUNDDOWN(L(N(1.8), N(0)), 1.0),
                new NumOpDIV(L(N(7), N(2))), new NumOpMOD(L(N(7), N(2))), new NumOpARCCOS(L(N(1))), new NumOpARCSIN(L(N(0))), new NumOpARCTAN(L(N(1))),
                new StrOp_VAL(N(1.5), N(2)), new NumOpCOMPARE(L(N(1), N(2))), new NumOpINTERP(L(N(0), N(0), N(1), N(1), N(0.5))),
                new NumOpPointFromLine(L(N(0), N(0), N(1), N(1), N(0.5))), new NumOpSINH(L(N(1))), new NumOpCOSH(L(N(1))), new NumOpTGH(L(N(1))),
                new NumOpSUM(L(N(1), N(2))), new NumOpAVERAGE(L(N(1), N(2))), new NumOpConvertUnits(N(1), "m", "mm", 1000.0),
                new NumOpPHYSICCONSTANT(L(N(9.81), S("m/s2")), 1.0), new NumOpGETLENGTH(L(V("o"))), new NumOpFLOOR(L(N(1.5))), new NumOpCEILING(L(N(1.5))),
                new NumOpEXTRAP(L(N(0), N(0), N(1), N(1), N(2))),
                // A literal keeps its own number type through the file.
                N(7), N(2.5f), N((short)3), N(4L), N((byte)5), N(6.5m));
            AssertReloads();
        }

        [Fact]
        public void StringAndBooleanOperatorsReload()
        {
            // StrOp_VarDescription also takes C, the calculation whose variable it describes.
            Program(new StrOp_Join(S("a"), S("b")), new StrOp_Formula(V("x")), new StrOp_VarDescription(S("x"), C),
                new StrOp_Translated(L(S("en"), S("de"))), new StrOp_LowIndex(S("i")), new StrOp_UpIndex(S("2")),
                new BoolLiteral(true), new BoolOpAND(new BoolLiteral(true), new BoolLiteral(false)), new BoolOpOR(V("b"), V("b")),
                new BoolOpNOT(V("b")), new BoolOpEqual(N(1), N(1)), new BoolOpNotEqual(S("a"), S("b")), new BoolOpGreater(N(2), N(1)),
                new BoolOpGreaterOrEqual(N(2), N(2)), new BoolOpLess(N(1), N(2)), new BoolOpLessOrEqual(N(1), N(1)),
                new BoolOpISNAN(L(N(1))), new BoolOpXOR(V("b"), new BoolLiteral(true)), new BoolOpISPositiveInfinity(L(N(1))),
                new BoolOpIsNegativeInfinity(L(N(1))), new BoolOpIsInfinity(L(N(1))), new BoolOpIsNullOrWhiteSpace(L(V("s"))),
                new BoolOpIsNullOrEmpty(L(V("s"))));
            AssertReloads();
        }

        [Fact]
        public void PointersAndObjectExpressionsReload()
        {
            // Many of these nodes hold names as strings (an IO path, built-in and static object
            // names, the function's UniqueName, a DLL file), and each must be written back the
            // same.
            Program(V("x"), new ThisPointer(eScope.Global), new IOPointer("Member.Name"),
                new GetField(new BuiltInObjectPointer(null, "MATH"), "PI", false),
                new GetMethod(new BuiltInObjectPointer(null, "MATH"), "GetPolynomRoots", L(N(1), N(0), N(-1)), false),
                new ArrayPointer(V("o"), N(0)), new CalculationPointer("IO"), new StaticObject("PointStyle"),
                new Initializer(S("PointF"), L(N(1), N(2)), C), new CallFunction(F.UniqueName, L(N(1))), new TOutParam(V("x")),
                new OE_CondExpression(V("b"), N(1), N(2)), new OE_Sort(L(V("o"))), new OE_GetBounds(L(V("o"))),
                new OE_ReadResults(L(S("key"))), new OE_SaveResults(L(S("key"), V("o"))), new OE_TryReadResults(L(S("key"))),
                new OE_RoundPolyline(L(V("o"), N(1))), new OE_RenameVariable(V("x"), S("x1")),
                new OE_LambdaExpression(V("x"), new Plus(V("x"), N(1))), new OE_ClearResults(S("key")), new OE_DLL(S("lib.dll")));
            AssertReloads();
        }

        [Fact]
        public void InstructionsReload()
        {
            var Cases = new CaseList();
            Cases.Cases.Add(new Case(N(1), IL(new SetFlag(5, eInstFlag.Break))));
            // Empty IL() bodies check empty lists, the FOR body nests a bookmark, and the last
            // entry is an instruction list placed directly as an instruction.
            C.Program = new TProgram(IL(
                new IF(1, V("b"), IL(new TCommand(new NumOpAddR(V("x")))), IL()),
                new FOR(2, V("x"), N(0), new BoolOpLess(V("x"), N(3)), new TCommand(new NumOpAddR(V("x"))), IL(new BookMark(3, "Loop"))),
                new WHILE(4, new BoolOpLess(V("x"), N(5)), IL(new TCommand(new NumOpAddR(V("x"))))),
                new SWITCH(5, V("x"), Cases, IL(new SetFlag(6, eInstFlag.Exit))),
                new FOREACH(7, V("x"), V("o"), IL()),
                new SetTableCellValue(8, new GetField(V("o"), "Cell", false), IL()),
                new Initializer_Old(V("o"), "Graphics"),
                IL(new TCommand(new CallFunction(F.UniqueName, L(V("x")))))));
            AssertReloads();
        }

        [Fact]
        public void VisualComponentsReload()
        {
            // Each component gets a fresh id from NewVCID; the overloads with a reference text and
            // C are covered next to the plain ones.
            C.Program = new TProgram(IL(
                new TAssignment(1, V("x"), N(2), NewVCID(), new TVCSetting()),
                new TAssignment(2, V("x"), N(3), "EN 1990, 6.10", NewVCID(), new TVCSetting(), C),
                new TText(3, L(S("Text")), NewVCID(), new TVCSetting()),
                new TText(4, L(S("Text")), NewVCID(), new TVCSetting(), "EN 1992-1-1, 6.2", C),
                new TImage(5, L(S("NoImage")), NewVCID(), new TVCSetting()),
                new TContainer(6, V("o"), NewVCID(), new TVCSetting()),
                new TBlock(7, IL(new TText(8, L(S("in block")), NewVCID(), new TVCSetting())), NewVCID(), new TVCSetting()),
                new TCollapsibleBlock(9, IL(), NewVCID(), true, L(S("Caption")), new TVCSetting()),
                new TPageBreak(10, NewVCID(), new TVCSetting())));
            AssertReloads();

            // A set stored as the default-style marker (visible, no link, draw style, marker, equation
            // style) gets its own copy of the default style, so editing it leaves the default alone.
            var MS = new MemoryStream();
            var BW = new BinaryWriter(MS);
            BW.Write(true); BW.Write(""); BW.Write((byte)0); BW.Write(TUserStyles.DefaultStyleName); BW.Write((byte)0);
            // Rewound so the reader starts at the first written byte.
            MS.Position = 0;
            // The reader consumes exactly the five values written above.
            var Set = new TVCSet(new TLoadContext(new TMasterCLC(), C) { BR = new BinaryReader(MS), Version = 170005 });
            // FixX starts at 0 in the default style, so if the set shared that style, this write
            // would show up in the check below.
            Set.Style.FixX = 5;
            Assert.Equal(0f, C.UserStyles.DefaultStyle.FixX);
        }
    }
}
