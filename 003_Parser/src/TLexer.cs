/*
 * Splits editor text into tokens with one combined regular expression and then feeds them one at a
 * time to a parser. ReadTokens must run first: it gets the text and a character-to-place map from
 * the text box, names each match by its first non-empty group, fills TokenList with positioned
 * tokens and resets the cursor. GetNextToken then advances through that list, skipping whitespace,
 * comments and region directives. It fills the shared TokenValue and TokenLocation and returns an
 * integer token code. ReadIDs reuses the same expression to collect identifiers from a range, and
 * Reformat swaps known names for the text stored in the function table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using ControlsLibrary;
using Ralnotec;



namespace Parser
{
    public class TLexer
    {

        /// <summary>
        /// A single alternation of named groups. .NET tries the branches left to right at each
        /// position, so the order of the list in the constructor settles ties. For example, "true"
        /// becomes BOOL before it could be an ID, and "//" becomes a remark before '/' is an OP.
        /// </summary>
        private Regex LexerRegex;
        /// <summary>
        /// Group names indexed by group number, used to name each match. Index 0 is the whole
        /// match, so both loops that read it start at 1.
        /// </summary>
        private string[] GroupNames;
        /// <summary>
        /// Maps each multi-character operator text to its parser token code. Single-character
        /// operators skip this map and return their own character code.
        /// </summary>
        private Dictionary<string, int> TokenMap = new Dictionary<string, int>();

        /// <summary>
        /// Cursor into TokenList. The value -1 means before the first token, and ReadTokens resets
        /// it to -1.
        /// </summary>
        private int Index = -1;
        /// <summary>
        /// Null before the first GetNextToken call and once the cursor has passed the end.
        /// </summary>
        public Token CurrentToken
        {
            get
            {
                if (Index >= 0 && Index < TokenList.Count)
                    return TokenList[Index];
                else
                    return null;
            }
        }
        /// <summary>
        /// The value of the latest token, written field by field in GetNextToken. Fields are never
        /// cleared, so D still holds the previous number after a string token.
        /// </summary>
        public ValueType TokenValue;

        public LexLocation TokenLocation;

        public List<Token> TokenList = new List<Token>();

        public TLexer()
        {

            List<string> RegEx = new List<string>();
            // Strings are double-quoted and stay on one line. The lazy match ends at the first
            // following quote.
            RegEx.Add(@"(?<STRING>""[^\r\n]*?"")");
            // Three forms: a line comment running to a newline (with any further line breaks and
            // an optional ← taken along), a line comment running to the end of the text, or a
            // block comment that may span lines.
            RegEx.Add(@"(?<remark>//.*?[\r\n]*\n←?|//.*?$|/\*.*?\*/)");
            RegEx.Add(@"(?<directive>#region.*?\n|#endregion.*?\n)");
            // Digits with an optional point and fraction, spaces allowed around the point, and an
            // optional f or F suffix. There is no sign or exponent, so "-2" lexes as OP then
            // NUMBER. ReadTokens strips the spaces, so "3 . 5" becomes "3.5".
            RegEx.Add(@"(?<NUMBER>\d+\s*\.?\s*\d*[f]?)");
            RegEx.Add(@"\b(?<BOOL>true|false)\b");
            // The plain type names match only when whitespace follows, and that whitespace is part
            // of the match; array forms and DOUBLE<...> need no whitespace. So "double(" is not a
            // TYPE.
            RegEx.Add(@"\b(?<TYPE>DOUBLE\s*\[\]|STRING\s*\[\]|BOOL\s*\[\]|OBJECT\s*\[\]|DOUBLE\s|STRING\s|BOOL\s|STRUCT\s|ARRAY\s|OBJECT\s|VOID\s|DOUBLE<.*?>)");
            RegEx.Add(@"\b(?<MODIFIER>private|protected|internal|public)\b");
            // Longer operators come before their prefixes, so "<=" wins over "<" and "++" over
            // "+". A lone '=' is absent here and falls to EQ below.
            RegEx.Add(@"(?<OP>=>|>=|<=|==|!=|\+=|-=|\*=|/=|&&|\|\||\.|\(|\[|\)|\]|\+\+|--|\+|-|!|\*|/|↑|←|<|>|&|\||\{|\}|;|:|,|'|\^|\?)");
            RegEx.Add(@"(?<EQ>=)");
            // TEXT, IMG and PAGEBREAK count as VC only when '(' follows, and BLOCK when '(' or '{'
            // follows. Otherwise these words lex as IDs.
            RegEx.Add(@"\b(?<VC>TEXT(?=\s*\()|IMG(?=\s*\()|BLOCK(?=\s*[\(\{])|PAGEBREAK(?=\s*\())\b");
            // The lookbehind stops a word right after a dot, such as obj.set, from being a
            // keyword, so it becomes an ID instead.
            RegEx.Add(@"\b(?<!\.)(?<KEYWORD>new|this|if|else|for|foreach|in|out|while|switch|case|default|return|class|set|get|IO)\b");
            RegEx.Add(@"(?<REF>@REF)");
            // The lazy +? takes one whitespace character per match, so each newline becomes its
            // own match and ReadTokens can keep it on its own.
            RegEx.Add(@"(?<space>[\s\n]+?)");
            // A word, optionally continued by more word characters or by segments between ↓ and ←
            // that stay on one line.
            RegEx.Add(@"(?<ID>\w+(?<ID>↓[^\r\n]*?←|[\w\d_]*)*)");
            // Any other single character becomes an unknown token, which GetNextToken reports as
            // ParsingError.
            RegEx.Add(@"(?<unknown>.+?)");
            string strRegEx = string.Join("|", RegEx.ToArray());
            // IgnoreCase applies to every group, and Singleline lets '.' cross line breaks, which
            // block comments and the catch-all rely on.
            LexerRegex = new Regex(strRegEx, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);


            GroupNames = LexerRegex.GetGroupNames();

            TokenMap.Add("==", (int)Tokens.EE);
            TokenMap.Add("!=", (int)Tokens.NE);
            TokenMap.Add("<=", (int)Tokens.LE);
            TokenMap.Add(">=", (int)Tokens.GE);
            TokenMap.Add("&&", (int)Tokens.AND);
            TokenMap.Add("||", (int)Tokens.OR);
            TokenMap.Add("&|", (int)Tokens.ANDALTERNATIVE);
            TokenMap.Add("++", (int)Tokens.PP);
            TokenMap.Add("--", (int)Tokens.MM);
            TokenMap.Add("+=", (int)Tokens.PlusEq);
            TokenMap.Add("-=", (int)Tokens.MinusEq);
            TokenMap.Add("*=", (int)Tokens.MultiEq);
            TokenMap.Add("/=", (int)Tokens.DivEq);
            TokenMap.Add("=>", (int)Tokens.Lambda);
        }


        /// <summary>
        /// Returns the parser code of the next significant token, or EOF once the list is
        /// exhausted. Any exception inside, such as a failed number conversion, an unmapped
        /// operator or an unknown enum name, is turned into ParsingError.
        /// </summary>
        public int GetNextToken()
        {
            try
            {
                Index++;
                // Skipped kinds never reach the switch, so their cases below throw, and the catch
                // turns that into ParsingError.
                while (Index < TokenList.Count && (TokenList[Index].Type == "space" || TokenList[Index].Type == "remark" || TokenList[Index].Type == "directive"))
                    Index++;

                if (Index >= TokenList.Count)
                    return (char)Tokens.EOF;

                TokenValue.Token = TokenList[Index];
                TokenLocation = new LexLocation(TokenList[Index].Start, TokenList[Index].End);
                TokenValue.S = TokenList[Index].Content;
                switch (TokenList[Index].Type)
                {
                    case "NUMBER":
                        // A number with an f suffix is parsed as single precision and then
                        // widened, so 0.1f yields about 0.100000001490116 rather than 0.1. Text
                        // containing a point is parsed as a double. Plain integers go to Int32 up
                        // to Int32.MaxValue in size, then to Int64, and beyond that stay double.
                        if (char.ToLower(TokenList[Index].Content[TokenList[Index].Content.Length - 1]) == 'f')
                        {
                            TokenValue.D = Convert.ToSingle(TokenList[Index].Content.Substring(0, TokenList[Index].Content.Length - 1), CultureInfo.InvariantCulture);
                        }
                        else if (TokenList[Index].Content.Contains("."))
                        {
                            TokenValue.D = Convert.ToDouble(TokenList[Index].Content, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            double val = Convert.ToDouble(TokenList[Index].Content, CultureInfo.InvariantCulture);
                            if (Math.Abs(val) <= Int32.MaxValue)
                            {
                                TokenValue.D = Convert.ToInt32(val);
                            }
                            else if (Math.Abs(val) <= Int64.MaxValue)
                            {
                                TokenValue.D = Convert.ToInt64(val);
                            }
                            else
                            {
                                TokenValue.D = val;
                            }
                        }
                        return (char)Tokens.NUMBER;

                    case "STRING":
                        // The surrounding quotes are removed, so "abc" gives abc.
                        TokenValue.S = TokenList[Index].Content.Substring(1, TokenList[Index].Content.Length - 2);
                        return (char)Tokens.STRING;

                    case "BOOL":
                        TokenValue.B = TokenList[Index].Content.ToUpper() == "TRUE";
                        return (char)Tokens.BOOL;

                    case "ID":
                        TokenValue.S = TokenList[Index].Content;
                        return (char)Tokens.ID;

                    case "MODIFIER":
                        TokenValue.S = TokenList[Index].Content;
                        return (char)Tokens.MODIFIER;

                    case "TYPE":
                        string up = TokenList[Index].Content.ToUpper();
                        if (up == "STRUCT" || up == "ARRAY")
                            TokenList[Index].Content = "object";
                        if (up == "STRUCT[]" || up == "ARRAY[]")
                            TokenList[Index].Content = "object[]";
                        TokenValue.S = TokenList[Index].Content;
                        return (char)Tokens.TYPE;

                    case "OP":
                        // One-character operators return the character itself as the code. Longer
                        // ones go through TokenMap, and one missing from the map throws, which
                        // becomes ParsingError.
                        if (TokenList[Index].Content.Length == 1)
                            return TokenList[Index].Content[0];
                        else
                            return TokenMap[TokenList[Index].Content];

                    case "EQ":
                        return TokenList[Index].Content[0];

                    case "VC":
                        // VC and keyword texts were upper-cased by ReadTokens, and they are parsed
                        // as names of the Tokens enum, such as "FOREACH".
                        return (int)Enum.Parse(typeof(Tokens), TokenList[Index].Content.ToUpper());

                    case "KEYWORD":
                        return (int)Enum.Parse(typeof(Tokens), TokenList[Index].Content.ToUpper());

                    case "REF":
                        return (int)Tokens.REF;

                    case "space":
                        throw new Exception("Inner exception in method GetNextToken.");

                    case "remark":
                        throw new Exception("Inner exception in method GetNextToken.");

                    case "directive":
                        throw new Exception("Inner exception in method GetNextToken.");

                    default:
                        return (char)Tokens.ParsingError;
                }
            }
            catch
            {
                return (char)Tokens.ParsingError;
            }
        }

        /// <summary>
        /// Each match's range runs from the place of its first character to the place at the index
        /// just past it. So Map needs an entry at Text.Length as well as one for every character.
        /// </summary>
        public void ReadTokens(ExtendedTextBox ETB)
        {
            ETB.GetMaxVC_ID();

            string Text;
            List<Place> Map;
            ETB.Range.GetText(out Text, out Map);

            string Name = "";
            TokenList.Clear();
            Index = -1;
            var matches = LexerRegex.Matches(Text);
            for (int i = 0; i < matches.Count; i++)
            {
                var r = new Range(ETB, Map[matches[i].Index], Map[matches[i].Index + matches[i].Length]);
                // The first non-empty group, after group 0 (the whole match), gives the token
                // type.
                for (int j = 1; j < matches[i].Groups.Count; j++)
                {
                    if (matches[i].Groups[j].Length > 0)
                    {
                        Name = GroupNames[j];
                        break;
                    }
                }
                switch (Name)
                {
                    case "space":
                        // Whitespace is dropped except a lone "\n", which is kept as a space
                        // token; GetNextToken skips it.
                        if (matches[i].Value == "\n")
                            TokenList.Add(new Token(Name, matches[i].Value, r, ""));
                        continue;
                    case "NUMBER":
                        TokenList.Add(new Token(Name, matches[i].Value.Replace(" ", ""), r, ""));
                        continue;
                    case "TYPE":
                        // Type and ID texts go through Reformat along with two flags: whether the
                        // previous match is "." and whether the next is "(". The neighbours are
                        // raw matches, so a space before "(" makes NextIsBracket false.
                        TokenList.Add(new Token(Name, Reformat(matches[i].Value, i > 0 && matches[i - 1].Value == ".", i + 1 < matches.Count && matches[i + 1].Value == "("),
                            r, r.GetVC_ID(false)));
                        continue;
                    case "KEYWORD":
                        TokenList.Add(new Token(Name, matches[i].Value.ToUpper(), r, r.GetVC_ID(false)));
                        continue;
                    case "VC":
                        TokenList.Add(new Token(Name, matches[i].Value.ToUpper(), r, r.GetVC_ID(false)));
                        continue;
                    case "ID":
                        TokenList.Add(new Token(Name, Reformat(matches[i].Value, i > 0 && matches[i - 1].Value == ".", i + 1 < matches.Count && matches[i + 1].Value == "("),
                            r, r.GetVC_ID(false)));
                        continue;                    
                    case "remark":
                        TokenList.Add(new Token(Name, r.TextWithIDs, r, ""));    
                        continue;
                    default:
                        TokenList.Add(new Token(Name, matches[i].Value, r, r.GetVC_ID(false)));
                        continue;
                }

            }
        }

        /// <summary>
        /// Returns the ID texts in the range.
        /// </summary>
        public List<string> ReadIDs(Range R)        
        {
            // Unlike ReadTokens, nothing is reformatted and no positions are kept. "a.b + 1"
            // yields a and b.
            List<string> IDs = new List<string>();
            string Name = "";
            var matches = LexerRegex.Matches(R.Text);
            for (int i = 0; i < matches.Count; i++)
            {
                for (int j = 1; j < matches[i].Groups.Count; j++)
                {
                    if (matches[i].Groups[j].Length > 0)
                    {
                        Name = GroupNames[j];
                        break;
                    }
                }
                if (Name == "ID")                
                    IDs.Add(matches[i].Value); 
            }
            return IDs;                   
        }
        
        /// <summary>
        /// After a dot the text is returned untouched. Otherwise spaces are removed and the name is
        /// looked up in Constants.FunctionList, with "(" appended when a bracket follows, so "sin"
        /// before "(" is looked up as "sin(". A name that is not found comes back without its
        /// spaces.
        /// </summary>
        private string Reformat(string S, bool PrevIsDot, bool NextIsBracket)
        {
            if (PrevIsDot)
                return S;

            string ID = S.Replace(" ", "");
            string Result;
            if (NextIsBracket)
            {
                if (Constants.FunctionList.TryGetValue(ID + "(", out Result) == true)
                    return Result;
            }
            else 
            {
                if (Constants.FunctionList.TryGetValue(ID, out Result) == true)
                    return Result;
            }
            return ID;
        }
    }
}
