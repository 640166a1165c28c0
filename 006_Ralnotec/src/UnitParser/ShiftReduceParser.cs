using System;
using System.Globalization;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// Table-driven shift-reduce driver for the unit grammar. It works like the script parser's
    /// driver in 003_Parser, cut down to what TUnitParser uses. The grammar has no error rules, so
    /// there is no error recovery: Parse stops with false at the first token no state expects.
    /// </summary>
    internal abstract class ShiftReduceParser
    {
        protected TUnitLexer Lexer;

        protected ValueType CurrentSemanticValue;
        protected PushdownPrefixState<ValueType> ValueStack = new PushdownPrefixState<ValueType>();

        /// <summary>
        /// The unit set by the accepting rule.
        /// </summary>
        public TUnit Result;

        private int NextToken;
        private bool Accepted;
        private State FsaState;
        private PushdownPrefixState<State> StateStack = new PushdownPrefixState<State>();

        private int endOfFileToken;

        private State[] states;
        private Rule[] rules;

        protected abstract void Initialize();
        protected abstract void DoAction(int actionNumber);
        protected abstract string TerminalToString(int terminal);

        protected ShiftReduceParser(TUnitLexer _Lexer)
        {
            Lexer = _Lexer;
        }

        protected void InitRules(Rule[] rules)
        {
            this.rules = rules;
        }

        protected void InitStates(State[] states)
        {
            this.states = states;
        }

        /// <summary>
        /// The error token is not kept: without error recovery nothing reads it.
        /// </summary>
        protected void InitSpecialTokens(int err, int end)
        {
            endOfFileToken = end;
        }

        /// <summary>
        /// The names would only serve error messages, which Parse does not give, so they are not kept.
        /// </summary>
        protected void InitNonTerminals(string[] names)
        {
        }

        protected void Accept()
        {
            Accepted = true;
        }

        /// <summary>
        /// Runs the tables over the lexer's tokens. An action that throws (an unknown unit symbol)
        /// also ends the parse with false.
        /// </summary>
        public bool Parse()
        {
            Initialize();

            NextToken = 0;
            Accepted = false;
            FsaState = states[0];

            StateStack.Clear();
            StateStack.Push(FsaState);

            ValueStack.Clear();
            ValueStack.Push(CurrentSemanticValue);

            while (true)
            {
                int action = FsaState.defaultAction;
                if (FsaState.ParserTable != null)
                {
                    if (NextToken == 0)
                    {
                        NextToken = Lexer.GetNextToken();
                    }
                    if (FsaState.ParserTable.ContainsKey(NextToken))
                    {
                        action = FsaState.ParserTable[NextToken];
                    }
                }

                if (action > 0)
                {
                    Shift(action);
                }
                else if (action < 0)
                {
                    try
                    {
                        Reduce(-action);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    if (Accepted || action == -1)
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        private void Shift(int stateIndex)
        {
            FsaState = states[stateIndex];
            ValueStack.Push(Lexer.TokenValue);
            StateStack.Push(FsaState);
            // The end token is kept, so a state after it can still see it.
            if (NextToken != endOfFileToken)
            {
                NextToken = 0;
            }
        }

        private void Reduce(int ruleNumber)
        {
            Rule rule = rules[ruleNumber];
            CurrentSemanticValue = rule.RightHandSide.Length == 0 ? new ValueType() : ValueStack.TopElement();

            DoAction(ruleNumber);

            for (int i = 0; i < rule.RightHandSide.Length; ++i)
            {
                StateStack.Pop();
                ValueStack.Pop();
            }

            FsaState = StateStack.TopElement();
            if (FsaState.Goto.ContainsKey(rule.LeftHandSide))
            {
                FsaState = states[FsaState.Goto[rule.LeftHandSide]];
            }

            StateStack.Push(FsaState);
            ValueStack.Push(CurrentSemanticValue);
        }

        protected static string CharToString(char input)
        {
            switch (input)
            {
                case '\a': return @"'\a'";
                case '\b': return @"'\b'";
                case '\f': return @"'\f'";
                case '\n': return @"'\n'";
                case '\r': return @"'\r'";
                case '\t': return @"'\t'";
                case '\v': return @"'\v'";
                case '\0': return @"'\0'";
                default:
                    return string.Format(CultureInfo.InvariantCulture, "'{0}'", input);
            }
        }
    }
}
