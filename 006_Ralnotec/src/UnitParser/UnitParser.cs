using System;

namespace Ralnotec.UnitParser
{
    public static class UnitParser
    {
        /// <summary>
        /// Parses a unit text such as "kN/m↑2←" or a TUnit's own Dim text. Returns false, with a
        /// default Unit, when the text is not a unit expression or names an unknown unit.
        /// </summary>
        public static bool Parse(string Text, out TUnit Unit)
        {
            TUnitParser Parser = new TUnitParser(new TUnitLexer(Text));
            bool Parsed = Parser.Parse();
            Unit = Parser.Result;
            return Parsed;
        }
    }
}
