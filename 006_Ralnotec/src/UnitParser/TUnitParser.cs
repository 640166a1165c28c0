/*
 * Table-driven shift-reduce parser for unit expressions. The static constructor fills the state,
 * rule and nonterminal tables once, Initialize hands them to the ShiftReduceParser base, and
 * DoAction builds a tree of UO_ objects as each rule is reduced. Operands are base units from the
 * token's S value or numbers, combined by UO_Multiple, UO_Divide, parentheses and UO_Power, whose
 * exponent may be a fraction.
 */
namespace Ralnotec.UnitParser
{
internal class TUnitParser: ShiftReduceParser
{
  /// <summary>
  /// The tables are static, so every parser instance shares the same ones through Initialize.
  /// </summary>
  private static Rule[] rules;
  private static State[] states;
  private static string[] nonTerms;

  static TUnitParser()
  {
    // Rules are numbered from 1, so rules[0] stays null.
    rules = new Rule[11];
    states = new State[20];
    nonTerms = new string[4] { "Program", "Expression", "NumericExpression", "$accept" };
    // Each State takes flat pairs. In the first array, a terminal code is followed by its action,
    // where a positive value shifts to that state and a negative one reduces by that rule; in the
    // second, a nonterminal is followed by its goto state. A lone number is a default reduction,
    // so State(-1) reduces by rule 1.
    states[0] = new State(new int[6] { 8596, 15, 8597, 12, 40, 17 }, new int[6] { -1, 1, -2, 3, -3, 16 });
    states[1] = new State(new int[2] { 8595, 2 });
    states[2] = new State(-1);
    states[3] = new State(new int[8] { 8595, 4, 42, 5, 47, 7, 8593, 9 });
    states[4] = new State(-2);
    states[5] = new State(new int[6] { 8596, 15, 8597, 12, 40, 17 }, new int[4] { -2, 6, -3, 16 });
    states[6] = new State(new int[10] { 42, -6, 47, -6, 8593, 9, 8595, -6, 41, -6 });
    states[7] = new State(new int[6] { 8596, 15, 8597, 12, 40, 17 }, new int[4] { -2, 8, -3, 16 });
    states[8] = new State(new int[10] { 42, -7, 47, -7, 8593, 9, 8595, -7, 41, -7 });
    states[9] = new State(new int[2] { 8597, 12 }, new int[2] { -3, 10 });
    states[10] = new State(new int[2] { 8592, 11 });
    states[11] = new State(-8);
    states[12] = new State(new int[12] { 47, 13, 8595, -9, 42, -9, 8593, -9, 41, -9, 8592, -9 });
    states[13] = new State(new int[2] { 8597, 14 });
    states[14] = new State(-10);
    states[15] = new State(-3);
    states[16] = new State(-4);
    states[17] = new State(new int[6] { 8596, 15, 8597, 12, 40, 17 }, new int[4] { -2, 18, -3, 16 });
    states[18] = new State(new int[8] { 41, 19, 42, 5, 47, 7, 8593, 9 });
    states[19] = new State(-5);
    for (int index = 0; index < states.Length; ++index)
      states[index].number = index;
    // Each Rule takes the left-side nonterminal and the right-side symbols, with nonterminals
    // negative and terminal codes positive.
    rules[1] = new Rule(-4, new int[2] { -1, 8595 });
    rules[2] = new Rule(-1, new int[2] { -2, 8595 });
    rules[3] = new Rule(-2, new int[1] { 8596 });
    rules[4] = new Rule(-2, new int[1] { -3 });
    rules[5] = new Rule(-2, new int[3] { 40, -2, 41 });
    rules[6] = new Rule(-2, new int[3] { -2, 42, -2 });
    rules[7] = new Rule(-2, new int[3] { -2, 47, -2 });
    rules[8] = new Rule(-2, new int[4] { -2, 8593, -3, 8592 });
    rules[9] = new Rule(-3, new int[1] { 8597 });
    rules[10] = new Rule(-3, new int[3] { 8597, 47, 8597 });
  }

  protected override void Initialize()
  {
    this.InitSpecialTokens(8594, 8595);
    this.InitStates(states);
    this.InitRules(rules);
    this.InitNonTerminals(nonTerms);
  }

  /// <summary>
  /// Case numbers are rule numbers. ValueStack holds one entry per right-side symbol, so for an
  /// n-symbol rule Depth-1 is the last symbol and Depth-n the first.
  /// </summary>
  protected override void DoAction(int action)
  {
    switch (action)
    {
      case 2:
        // Rule 2 ends the parse: it evaluates the finished tree once via GetResult, stores it in
        // Result and calls Accept.
        Result= ValueStack[ValueStack.Depth-2].UO.GetResult();
        Accept();
        break;
      case 3:
        CurrentSemanticValue.UO = BaseUnits.GetBaseUnit(ValueStack[ValueStack.Depth-1].S);
        break;
      case 4:
        CurrentSemanticValue.UO = new UO_Number((double)ValueStack[ValueStack.Depth-1].D);
        break;
      case 5:
        CurrentSemanticValue.UO = ValueStack[ValueStack.Depth-2].UO;
        break;
      case 6:
        CurrentSemanticValue.UO = new UO_Multiple(ValueStack[ValueStack.Depth-3].UO,ValueStack[ValueStack.Depth-1].UO);
        break;
      case 7:
        CurrentSemanticValue.UO = new UO_Divide(ValueStack[ValueStack.Depth-3].UO,ValueStack[ValueStack.Depth-1].UO);
        break;
      case 8:
        // The base is the first symbol (Depth-4) and the exponent is the third symbol (Depth-2).
        CurrentSemanticValue.UO = new UO_Power(ValueStack[ValueStack.Depth-4].UO,(double)ValueStack[ValueStack.Depth-2].D);
        break;
      case 9:
        CurrentSemanticValue.D = (double)ValueStack[ValueStack.Depth-1].D;
        break;
      case 10:
        // Fraction of two numbers, so 1 / 2 gives 0.5. As double division, a zero divisor gives
        // infinity or NaN rather than an exception.
        CurrentSemanticValue.D = (double)ValueStack[ValueStack.Depth-3].D / (double)ValueStack[ValueStack.Depth-1].D;
        break;
    }
  }

  protected override string TerminalToString(int terminal)
  {
    // A code with a Tokens name prints as that name. For any other code Enum.ToString returns the
    // number, and the code is printed as a character instead.
    if (((Tokens)terminal).ToString() != terminal.ToString(System.Globalization.CultureInfo.InvariantCulture))
      return ((Tokens)terminal).ToString();
    else
      return CharToString((char)terminal);
  }

#region Constructors
  public TUnitParser(TUnitLexer L) : base(L) {}
#endregion
}
}
