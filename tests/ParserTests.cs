/*
 * Tests for the lexer and the parser's helper functions. Lex turns an ExtendedTextBox into a
 * TLexer whose TokenList holds every token, spaces and remarks included, with their start and end
 * places, while GetNextToken walks only the significant tokens and leaves each decoded value in
 * TokenValue. The other tests call ParserFunctions directly for bracket drawing, code reformatting
 * and mapping names to operations.
 */
using System.Collections.Generic;
using System.Linq;
using ControlsLibrary;
using Parser;
using Ralnotec;
using Xunit;
using static EngineExample.SampleCalculation;

namespace Tests
{
    public class ParserTests
    {
        private static TLexer Lex(ExtendedTextBox ETB)
        {
            // ReadTokens has to run before TokenList or GetNextToken are used.
            TLexer L = new TLexer();
            L.ReadTokens(ETB);
            return L;
        }

        [Fact]
        public void LexerGivesTokensWithPlacesValuesAndVisualComponentIds()
        {
            // TextWithIDs embeds the id of a visual component after the arrow, ahead of TEXT; "1 .
            // 5" with its spaces is still one number.
            ExtendedTextBox ETB = new ExtendedTextBox() { TextWithIDs = "x = 1 . 5 + \"a b\";\n→" + VCID.GetVCID(7) + "TEXT(\"hi\") >= 2f; // r\n" };
            TLexer L = Lex(ETB);
            // Places are (column, line): the number spans 4 to 9, the newline ends at (0,1), and
            // the TEXT token carries its id in its content but spans only the four columns of
            // TEXT.
            Assert.Equal(new[] { "ID x (0,0)-(1,0)", "EQ = (2,0)-(3,0)", "NUMBER 1.5 (4,0)-(9,0)", "OP + (10,0)-(11,0)",
                "STRING \"a b\" (12,0)-(17,0)", "OP ; (17,0)-(18,0)", "space \n (18,0)-(0,1)",
                "VC →" + VCID.GetVCID(7) + "TEXT (0,1)-(4,1)", "OP ( (4,1)-(5,1)", "STRING \"hi\" (5,1)-(9,1)", "OP ) (9,1)-(10,1)",
                "OP >= (11,1)-(13,1)", "NUMBER 2f (14,1)-(16,1)", "OP ; (16,1)-(17,1)", "remark // r\n (18,1)-(0,2)" },
                L.TokenList.Select(T => T.Type + " " + T.ContentWithID + " " + T.Start + "-" + T.End));

            // The parser sees only significant tokens, with numbers and strings decoded.
            var Read = new List<string>();
            int Code;
            // Codes above 255 are Tokens values printed by name; lower codes are the character
            // itself, so '=' prints as "=".
            while ((Code = L.GetNextToken()) != (int)Tokens.EOF)
                Read.Add((Code > 255 ? ((Tokens)Code).ToString() : ((char)Code).ToString()) + ":" + (Code == (int)Tokens.NUMBER ? L.TokenValue.D : L.TokenValue.S));
            // Spaces and the remark are gone, the visual component reads as TEXT, and 2f comes
            // back as the number 2.
            Assert.Equal(new[] { "ID:x", "=:=", "NUMBER:1.5", "+:+", "STRING:a b", ";:;", "TEXT:TEXT", "(:(", "STRING:hi", "):)", "GE:>=", "NUMBER:2", ";:;" }, Read);
            // After the loop TokenValue still holds the last number, 2f, kept as a float.
            Assert.IsType<float>(L.TokenValue.D);
            // The suffix is matched in either case.
            L = Lex(new ExtendedTextBox() { Text = "2F" });
            Assert.Equal((int)Tokens.NUMBER, L.GetNextToken());
            // Cast to object so the boxed values must match in type as well as value.
            Assert.Equal((object)2f, L.TokenValue.D);

            // ReadTokens took the highest id, so a new id for a visual component comes after it.
            Assert.Equal(VCID.GetVCID(8), new Range(ETB, L.TokenList[0].Start, L.TokenList[0].End).GetVC_ID(true));
        }

        [Fact]
        public void ReadIDsReturnsEveryNameInTheRange()
        {
            ExtendedTextBox ETB = new ExtendedTextBox() { Text = "a + b" };
            // Only the two names are returned; the operator between them is skipped.
            Assert.Equal(new[] { "a", "b" }, new TLexer().ReadIDs(new Range(ETB, new Place(0, 0), new Place(5, 0))));
        }

        /// <summary>
        /// x = (a + b) * c and x = (a * b) + c, both with hidden brackets: only the first needs them.
        /// </summary>
        [Fact]
        public void HiddenBracketsAreShownUnderAnOperationThatBindsAsTightOrTighter()
        {
            TCalculation C = new TCalculation();
            foreach (string Name in new[] { "a", "b", "c", "x" }) C.Variables.AddVariable(new TDouble(Name));
            System.Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);
            // Both brackets are hidden (false would be visible); ProcessBrackets decides whether
            // each is drawn.
            Brackets Sum = new Brackets(new Plus(V("a"), V("b")), true), Product = new Brackets(new Multiple(V("a"), V("b")), true);
            C.Program = new TProgram(IL(Set(1, V("x"), new Multiple(Sum, V("c"))),
                Set(2, V("x"), new Plus(Product, V("c")))));
            ParserFunctions.ProcessBrackets(C);
            // * binds tighter than +, so a sum under it needs its brackets, while a product under
            // + does not.
            Assert.Equal(new[] { eDrawBracket.Yes, eDrawBracket.No }, new[] { Sum.DrawBracket, Product.DrawBracket });
        }

        [Fact]
        public void UnknownCharacterIsAParsingErrorAndLexingGoesOn()
        {
            // $ yields a ParsingError token, and lexing goes on to b and then EOF.
            TLexer L = Lex(new ExtendedTextBox() { Text = "a $ b" });
            Assert.Equal(new[] { (int)Tokens.ID, (int)Tokens.ParsingError, (int)Tokens.ID, (int)Tokens.EOF },
                Enumerable.Range(0, 4).Select(i => L.GetNextToken()));
        }

        [Fact]
        public void ReformatedCodeIndentsOneTabPerOpenBrace()
        {
            TLexer L = Lex(new ExtendedTextBox() { Text = "if (a) {\nb=1;\nwhile (c) {\nd = 2;\n}\n}" });
            // Keywords come out in upper case, = gets spaces, each line ends with " \n", and each
            // open brace adds one tab to the lines after it.
            Assert.Equal("IF(a) { \n\tb = 1; \n\tWHILE(c) { \n\t\td = 2; \n\t} \n} ", ParserFunctions.GetReformatedCode(L.TokenList));
        }

        [Fact]
        public void BuiltInNamesMapToOperationsAndOthersToCallsByArity()
        {
            ExpressionList One = new ExpressionList();
            One.AddExpression(new NumericLiteral(100));
            // "sqrt" in lower case still maps to the SQRT operation; an unknown name becomes a
            // call to a user function.
            Assert.IsType<NumOpSQRT>(ParserFunctions.GetFunction(1, null, "sqrt", One));
            Assert.IsType<CallFunction>(ParserFunctions.GetFunction(1, null, "foo", One));

            // LOG with one argument gets base 10 appended.
            ParserFunctions.GetFunction(1, null, "LOG", One);
            Assert.Equal(2, One.Count);
            // With two arguments now in One, Sin fails; the message gives the name as written and
            // the count.
            Assert.Equal("No method 'Sin' takes 2 argument(s)!", Assert.Throws<System.Exception>(() => ParserFunctions.GetFunction(1, null, "Sin", One)).Message);
        }
    }
}
