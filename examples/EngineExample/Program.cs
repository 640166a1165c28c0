using System;
using System.IO;
using System.Linq;
using Ralnotec;

namespace EngineExample
{
    /// <summary>
    /// Builds a small calculation in code, saves it as a .clc file, loads that file with
    /// TMasterCLC, calculates and prints the result variables (ESA_ID "RESULT.n"). The file is left
    /// behind for server sessions and tests: EngineExample [file.clc] (default EngineExample.clc).
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string FileName = Path.GetFullPath(args.Length > 0 ? args[0] : "EngineExample.clc");
            using (var BW = new BinaryWriter(File.Create(FileName)))
            {
                BW.Write(Constants.DataFileVersion);
                SampleCalculation.Build().SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
            }
            Console.WriteLine("Saved " + FileName);

            var Master = new TMasterCLC(FileName);
            Master.IO["Count"] = 4.0;
            Master.Calculate(0);

            foreach (TVariable V in Master.ParentCalc.Variables.Values.Where(V => V.ESA_ID.StartsWith("RESULT.")).OrderBy(V => V.ESA_ID))
                Console.WriteLine(V.ESA_ID + "  " + V.Name + " = " + Master[V.Name]);
            if (Master.Context.Trace.HasErrors)
                Console.WriteLine("Errors:\n  " + Master.Context.Trace.CalcExeErrorReport);
            return Master.Context.Trace.HasErrors ? 1 : 0;
        }
    }

    /// <summary>
    /// The calculation, as the editor would build it from this script:
    /// <code>
    /// double square(double p) { return p * p; }
    /// sum = 0;
    /// for (i = 1; i &lt;= n; i++) { sum = sum + square(i); }      // n comes from IO "Count"
    /// k = 0;
    /// while (k &lt; 3) { k++; }
    /// if (sum &gt; 20 &amp;&amp; k == 3) { ok = true; } else { ok = false; }
    /// switch (k) { case 3: label = "k is " + "three"; default: label = "other"; }
    /// root = MATH.GetPolynomRoots(-4, 0, 1, 0, 0, 0, 0)[1];       // roots of x² - 4, ascending
    /// </code>
    /// With Count = 4: sum = 30, ok = true, label = "k is three", root = 2.
    /// </summary>
    public static class SampleCalculation
    {
        public static TCalculation Build()
        {
            var C = new TCalculation();
            C.Header.Autor = "EngineExample";
            C.Layouts[0].Name = new[] { "Result" };
            C.Variables.AddVariable(new TDouble("n") { ESA_ID = "Count" });
            C.Variables.AddVariable(new TDouble("i"));
            C.Variables.AddVariable(new TDouble("k"));
            C.Variables.AddVariable(new TDouble("sum") { ESA_ID = "RESULT.1" });
            // A text result is reported with a numeric result; the editor links one before saving.
            var Label = new TString("label") { ESA_ID = "RESULT.2" };
            Label.ResultProperties = new TResultProperties_String(Label) { Numeric = (TDouble)C.Variables["sum"] };
            C.Variables.AddVariable(Label);
            C.Variables.AddVariable(new TBoolean("ok") { ESA_ID = "RESULT.3" });
            C.Variables.AddVariable(new TDouble("root") { ESA_ID = "RESULT.4" });
            Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);

            var Params = new FunctionParamList();
            Params.Add(new FunctionParam(eOpType.Numeric, "p", false));
            var Square = new TFunction(1, eModifier.Public, eFunctionReturnType.Double, "square", Params);
            var P = new VarPointer(Square.Variables["p"], null, Square);
            Square.Program = new TProgram(IL(new Return(1, new Multiple(P, P))));
            C.UserFunctions[Square.UniqueName] = Square;

            var Cases = new CaseList();
            Cases.Cases.Add(new Case(N(3), IL(Set(7, V("label"), new StrOp_Join(S("k is "), S("three"))))));
            var Math = new BuiltInObjectPointer(null, "MATH");

            C.Program = new TProgram(IL(
                Set(2, V("sum"), N(0)),
                new FOR(3, V("i"), N(1), new BoolOpLessOrEqual(V("i"), V("n")), new TCommand(new NumOpAddR(V("i"))),
                    IL(Set(3, V("sum"), new Plus(V("sum"), new CallFunction(Square.UniqueName, L(V("i"))))))),
                Set(4, V("k"), N(0)),
                new WHILE(5, new BoolOpLess(V("k"), N(3)), IL(new TCommand(new NumOpAddR(V("k"))))),
                new IF(6, new BoolOpAND(new BoolOpGreater(V("sum"), N(20)), new BoolOpEqual(V("k"), N(3))),
                    IL(Set(6, V("ok"), new BoolLiteral(true))), IL(Set(6, V("ok"), new BoolLiteral(false)))),
                new SWITCH(7, V("k"), Cases, IL(Set(7, V("label"), S("other")))),
                Set(8, V("root"), new ArrayPointer(new GetMethod(Math, "GetPolynomRoots", L(N(-4), N(0), N(1), N(0), N(0), N(0), N(0)), false), N(1)))));
            return C;
        }

        private static int LastVCID;

        public static TAssignment Set(int CodeLine, Assignable Left, TSDFExpression Right)
        {
            return new TAssignment(CodeLine, Left, Right, VCID.GetVCID(++LastVCID), new TVCSetting());
        }

        public static NumericLiteral N(double Value) { return new NumericLiteral(Value); }
        public static StringLiteral S(string Value) { return new StringLiteral(Value); }

        public static ExpressionList L(params TSDFExpression[] Expressions)
        {
            var Result = new ExpressionList();
            foreach (var E in Expressions) Result.AddExpression(E);
            return Result;
        }

        public static InstructionList IL(params Instruction[] Instructions)
        {
            return new InstructionList { Instructions = Instructions };
        }
    }
}
