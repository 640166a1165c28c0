using System;
using ControlsLibrary;
using Parser;
using Ralnotec;

namespace ParserExample
{
    /// <summary>
    /// Tokenises a script held in an ExtendedTextBox (the TEXT call carries a visual-component id), prints
    /// the tokens with their places, the script reformatted by ParserFunctions and the operation that the
    /// built-in name Sqrt maps to. There is no grammar here, so nothing is parsed into a program.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ExtendedTextBox ETB = new ExtendedTextBox() { TextWithIDs = "double x=2.25;\nif(x>1){\n→" + VCID.GetVCID(1) + "TEXT(\"root \"+Sqrt(x));\n}\n" };
            TLexer Lexer = new TLexer();
            Lexer.ReadTokens(ETB);
            foreach (Token T in Lexer.TokenList)
                if (T.Type != "space")
                    Console.WriteLine(T.Start + "-" + T.End + "  " + T);

            Console.WriteLine(ParserFunctions.GetReformatedCode(Lexer.TokenList));

            ExpressionList Params = new ExpressionList();
            Params.AddExpression(new NumericLiteral(2.25));
            TOperation Op = ParserFunctions.GetFunction(3, null, "Sqrt", Params);
            Console.WriteLine("Sqrt(2.25) -> " + Op.GetType().Name);
        }
    }
}
