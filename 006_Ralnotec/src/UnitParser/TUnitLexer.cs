using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// Splits a unit text into tokens: ID (a unit symbol), NUMBER and single characters, of which
    /// the grammar knows '*', '/', '(', ')', '↑' and '←'.
    /// </summary>
    internal class TUnitLexer
    {
        // A number may carry a sign (for exponents such as "↑-1←") and a decimal point or comma,
        // since TUnit.Pow writes its exponent in the current culture. Symbols are letters plus
        // the signs used as units (°, %, ‰).
        private static readonly Regex TokenRegex = new Regex(@"\G\s*(?:(?<NUMBER>-?\d+(?:[.,]\d+)?)|(?<ID>[\p{L}°%‰]+)|(?<OP>\S))");

        private string Text;
        private int Position;

        public ValueType TokenValue;

        public TUnitLexer(string _Text)
        {
            Text = _Text;
        }

        public int GetNextToken()
        {
            Match M = TokenRegex.Match(Text, Position);
            if (!M.Success)
            {
                return (int)Tokens.EOF;
            }
            Position += M.Length;

            if (M.Groups["NUMBER"].Success)
            {
                TokenValue.D = double.Parse(M.Groups["NUMBER"].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
                return (int)Tokens.NUMBER;
            }
            if (M.Groups["ID"].Success)
            {
                TokenValue.S = M.Groups["ID"].Value;
                return (int)Tokens.ID;
            }

            char C = M.Groups["OP"].Value[0];
            // Both dot characters that TUnit writes between factors mean multiply, like '*'.
            if (C == '∙' || C == '•')
            {
                return '*';
            }
            return C;
        }
    }
}
