/*
 * Runs an LR shift-reduce parse over tokens that the lexer reads from an editor text box, and
 * builds the program of a master calculation. A derived parser supplies the tables through
 * Initialize and the Init methods, and runs semantic actions in DoAction. Those actions use the
 * protected stacks, the scopes and the helpers here to declare variables, add properties and
 * resolve names. Three stacks move in step, holding states, semantic values and the tokens each
 * entry covers. Names that cannot be resolved when first seen are queued, then bound or reported
 * as errors in Finish once parsing stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Reflection;

namespace Parser
{
  public abstract class ShiftReduceParser
  {
    public Ralnotec.TMasterCLC MasterCLC;    
    public Ralnotec.TProgram Program;
    protected Ralnotec.TVCSetting VCSetting;
    protected string VC_ID;    

    ControlsLibrary.ExtendedTextBox ETB;

    public TLexer Lexer;

    /// <summary>
    /// Reduce seeds this with a default or with the top value and pushes it after DoAction, so an
    /// action produces the reduced value by assigning it.
    /// </summary>
    protected ValueType CurrentSemanticValue;
    /// <summary>
    /// A NextToken of 0 means no lookahead has been fetched yet. LastToken keeps the last fetched
    /// token so error recovery can restart from it.
    /// </summary>
    protected int LastToken, NextToken;
    State FsaState;

    int errorToken, endOfFileToken;

    string[] nonTerminals;
    State[] states;
    Rule[] rules;

    protected abstract void Initialize();
    protected abstract void DoAction(int actionNumber);
    protected abstract string TerminalToString(int terminal);

    /// <summary>
    /// Reads the entry just below the top of the value stack. It refers to a right-hand symbol only
    /// while a rule of two or more symbols is being reduced, because DoAction runs before Reduce
    /// pops.
    /// </summary>
    public Ralnotec.TOperation DotExpression
    {
      get { return ValueStack[ValueStack.Depth - 2].Op; }
    }

    /// <summary>
    /// CanCreateVariable gates every CreateVariable overload. CompilingResult is 0 while parsing, 1
    /// after Accept and -1 after Abort.
    /// </summary>
    bool CanCreateVariable;
    int CompilingResult;

    #region Parser Constructor
    protected ShiftReduceParser(TLexer _Lexer)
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

    protected void InitStateTable(int size)
    {
      states = new State[size];
    }

    protected void InitSpecialTokens(int err, int end)
    {
      errorToken = err;
      endOfFileToken = end;
    }

    protected void InitNonTerminals(string[] names)
    {
      nonTerminals = names;
    }
    #endregion

    /// <summary>
    /// UnknownVars is keyed by the pointer handed out for each unresolved occurrence. KnownVars
    /// holds the type an assignment implied for such a pointer, which lets NotifyUnknownVars create
    /// the variable.
    /// </summary>
    public List<TError> Errors = new List<TError>();
    Dictionary<Ralnotec.VarPointer, TUnknownVar> UnknownVars = new Dictionary<Ralnotec.VarPointer, TUnknownVar>();
    Dictionary<Ralnotec.VarPointer, Ralnotec.eOpType> KnownVars = new Dictionary<Ralnotec.VarPointer, Ralnotec.eOpType>();

    protected ParserScopes Scope = new ParserScopes();

    /// <summary>
    /// These stacks are pushed and popped together, so Depth - n refers to the same grammar symbol
    /// in each.
    /// </summary>
    PushdownPrefixState<State> StateStack = new PushdownPrefixState<State>();
    protected PushdownPrefixState<ValueType> ValueStack = new PushdownPrefixState<ValueType>();
    protected PushdownPrefixState<List<Token>> TokenListStack = new PushdownPrefixState<List<Token>>();
    /// <summary>
    /// Returns true only when the input is accepted and no error was recorded. The calculation's
    /// properties, user functions and user classes are cleared first, so the actions rebuild them
    /// during this parse.
    /// </summary>
    public bool Parse(ControlsLibrary.ExtendedTextBox _ETB, Ralnotec.TMasterCLC _MasterCLC, bool CheckParamsCount, bool _CreateVariable)
    {
      Initialize();

      ETB = _ETB;

      MasterCLC = _MasterCLC;
      MasterCLC.ParentCalc.Properties.Clear();
      MasterCLC.ParentCalc.UserFunctions.Clear();
      MasterCLC.ParentCalc.UserClasses.Clear();
      Errors.Clear();

      Scope.Reset(MasterCLC.ParentCalc);

      UnknownVars.Clear();
      KnownVars.Clear();

      ParserFunctions.CheckParamCount = CheckParamsCount;
      CanCreateVariable = _CreateVariable;
      CompilingResult = 0;

      Lexer.ReadTokens(ETB);

      NextToken = 0; FsaState = states[0];

      Errors.Clear();
      StateStack.Clear();
      StateStack.Push(FsaState);

      TokenListStack.Clear();
      TokenListStack.Push(new List<Token>());

      ValueStack.Clear();
      // The bottom entries stand for the start state and are never part of a reduction.
      ValueStack.Push(CurrentSemanticValue);     

      while (true)
      {
        // The default action applies when the state has no table, or has no entry for the
        // lookahead. A token is fetched only when a table has to be consulted.
        int action = FsaState.defaultAction;
        if (FsaState.ParserTable != null)
        {
          if (NextToken == 0)
          {
            NextToken = Lexer.GetNextToken();
            LastToken = NextToken;
          }
          if (FsaState.ParserTable.ContainsKey(NextToken))
          {
            action = FsaState.ParserTable[NextToken];
          }
        }

        // A positive action shifts, zero is a syntax error, and a negative one reduces by rule
        // -action; rule 1 ends the parse as accepted.
        if (action > 0)
          Shift(action);

        if (action == 0)
        {
          if (!ErrorRecovery(""))
            return Finish(false);
        }

        if (action < 0)
          try
          {
            Reduce(-action);
            // Accept or Abort called from a semantic action ends parsing at once.
            if (CompilingResult != 0)
              return Finish(CompilingResult == 1);

            if (action == -1)
              return Finish(true);
          }
          catch (Exception e)
          {
            // An exception from a semantic action, such as a type mismatch thrown by
            // CreateVariable, becomes an error entry, and the parse tries to continue from a
            // recovery state.
            if (!ErrorRecovery("Compiler error: " + e.Message))            
              return Finish(false);                        
          }
      }
    }

    /// <summary>
    /// Unknown names are resolved even after a failure, so their errors join the list. The program
    /// is stored on the calculation in both cases.
    /// </summary>
    private bool Finish(bool Result)
    {
      NotifyUnknownVars();
      MasterCLC.ParentCalc.Program = Program;
      return (Result && Errors.Count == 0);
    }

    /// <summary>
    /// Each queued name is looked up in its function's variables, its class's variables, the global
    /// variables and then the global properties. If none match but KnownVars holds a type for the
    /// pointer, a variable of that type is created in the innermost scope (function, class or
    /// global) and bound. Otherwise an "Unknown variable" error is added at the name's range. For
    /// example, x = 3 in a function with no declared x, with creation enabled, creates a numeric x
    /// in that function.
    /// </summary>
    private void NotifyUnknownVars()
    {
      foreach (TUnknownVar uv in UnknownVars.Values)
      {
        Ralnotec.TVariable v;
        if (uv.Function != null && uv.Function.Variables.TryGetValue(uv.VarName, out v))
        {
          uv.VP.SetVariable(v, uv.Function);
        }
        else if (uv.Class != null && uv.Class.Variables.TryGetValue(uv.VarName, out v))
        {
          uv.VP.SetVariable(v, uv.Class);
        }
        else if (Scope.Global.Variables.TryGetValue(uv.VarName, out v))
        {
          uv.VP.SetVariable(v, Scope.Global);
        }
        else
        {
          Ralnotec.TProperty p;
          if (Scope.Global.Properties.TryGetValue(uv.VarName, out p))
          {
            uv.VP.SetProperty(p, Scope.Global);
          }
          else
          {
            Ralnotec.eOpType vt;
            if (KnownVars.TryGetValue(uv.VP, out vt))
            {
              Ralnotec.TVarScope vs = (Ralnotec.TVarScope)uv.Function ?? (Ralnotec.TVarScope)uv.Class ?? Scope.Global;
              v = Ralnotec.CF.CreateVariable(uv.VarName, vt);
              vs.Variables.AddVariable(v);
              uv.VP.SetVariable(v, vs);
            }
            else
            {
              Errors.Add(new TError("Unknown variable '" + uv.VarName + "' !", uv.Start, uv.End, new LexLocation (uv.Start, uv.End)));
            }
          }
        }
      }      
    }

    protected void Accept()
    {
      CompilingResult = 1;
    }

    protected void Abort()
    {
      CompilingResult = -1;
    }

    /// <summary>
    /// Index counts down from the top of the value stack (1 is the top). The result is the end line
    /// of that symbol's token plus one.
    /// </summary>
    internal int GetCodeLine(int Index)
    {
      return ValueStack[ValueStack.Depth - Index].Token.End.iLine + 1;
    }    

    internal void CreateVariable(Ralnotec.TOperation Op1, Ralnotec.TOperation Op2, Ralnotec.eOpType VariableType)
    {      
      CreateVariable(Op1, VariableType);
      CreateVariable(Op2, VariableType);
    }

    /// <summary>
    /// Takes the variable type from the .NET return type of the right side. A return type that is
    /// not numeric, string or Boolean leaves the left side untouched.
    /// </summary>
    internal void CreateVariable(Ralnotec.TSDFExpression Left, Ralnotec.TSDFExpression Right)
    {
      if (Ralnotec.CF.IsNumericType(Right.ReturnType))
        CreateVariable(Left, Ralnotec.eOpType.Numeric);
      else if (Ralnotec.CF.IsStringType(Right.ReturnType))
        CreateVariable(Left, Ralnotec.eOpType.String);
      else if (Right.ReturnType == typeof(Boolean))
        CreateVariable(Left, Ralnotec.eOpType.Bool);      
    }

    /// <summary>
    /// For a bound variable this only checks the type (Undefined and Array skip the check) and
    /// throws on a mismatch. For an unbound pointer it records the type for NotifyUnknownVars.
    /// Other operations, or disabled creation, do nothing.
    /// </summary>
    internal void CreateVariable(Ralnotec.TOperation Op, Ralnotec.eOpType VariableType)
    {      
      if (CanCreateVariable && Op is Ralnotec.VarPointer)
      {
        var VP = Op as Ralnotec.VarPointer;
        if (VP.Variable != null)
        {
          switch (VariableType)
          {
            case Ralnotec.eOpType.Undefined:
            case Ralnotec.eOpType.Array:
              break;

            default:
              if (VP.Variable.VariableType != VariableType)
              {
                throw new Exception("Variable \"" + VP.Variable.Name + "\" is not valid type!");
              }
              break;
          }
        }
        else
        {
          KnownVars[VP] = VariableType;
        }
      }
    }

    /// <summary>
    /// Declares a variable in the innermost scope. The type may carry parameters in angle brackets:
    /// "double&lt;m,2&gt;" splits into Type "double" and Prms {"m","2"}, which gives a TDouble with
    /// unit m and precision 2.
    /// </summary>
    internal void CreateVariable(Ralnotec.eModifier Modifier, string Type, string Name)
    {
      if (CanCreateVariable)
      {
        int P;
        string[] Prms = null;
        if ((P = Type.IndexOf('<')) > 0 && Type[Type.Length - 1] == '>')
        {
          Prms = Type.Substring(P + 1, Type.Length - P - 2).Split(new char[] { ',' });
          Type = Type.Substring (0, P);
        }

        Ralnotec.TVariable V = null, v_old;
        // A variable of the same name decides whether a new one is made: it is replaced only when
        // its type differs, or, for double, when parameters are given. The new variable takes over
        // the old one's description and ESA_ID.
        Scope.Peek.Variables.TryGetValue(Name, out v_old);
        switch (Type.ToUpper())
        {
          case "DOUBLE":          
            if (Prms != null || v_old == null || v_old.VariableType != Ralnotec.eOpType.Numeric)
            {             
              if (Prms == null)              
                V = new Ralnotec.TDouble(Name);              
              else
              {
                Ralnotec.TUnit Unit;
                if (Ralnotec.UnitParser.UnitParser.Parse(Prms[0], out Unit))
                {
                  V = new Ralnotec.TDouble(Name) { Unit = Unit, Precision = Convert.ToInt32(Prms[1]) };
                }
                else
                {
                  throw new Exception("Unknow unit '" + Prms[0] + "' !");
                }
              }
            }
            break;

          case "STRING":
            if (v_old == null || v_old.VariableType != Ralnotec.eOpType.String)
              V = new Ralnotec.TString(Name);
            break;

          case "BOOL":
            if (v_old == null || v_old.VariableType != Ralnotec.eOpType.Bool)
              V = new Ralnotec.TBoolean(Name);
            break;

          case "OBJECT":
            if (v_old == null || (v_old.VariableType != Ralnotec.eOpType.Object && v_old.VariableType != Ralnotec.eOpType.Array && v_old.VariableType != Ralnotec.eOpType.Struct))
              V = new Ralnotec.TObject(Name);
            break;

          case "DOUBLE[]":
          case "STRING[]":
          case "BOOL[]":
          case "OBJECT[]":
            if (v_old == null || (v_old.VariableType != Ralnotec.eOpType.Object && v_old.VariableType != Ralnotec.eOpType.Array))
              V = new Ralnotec.TObject(Name);
            break;

          default:
            throw new Exception("Unknown variable type \"" + Type.ToUpper() + "\" !");
        }

        if (V != null)
        {
          V.Modifier = Modifier;          
          V.Description = v_old != null ? v_old.Description : new string[] { "" };
          V.ESA_ID = v_old != null ? v_old.ESA_ID : "";          
          Scope.Peek.Variables.AddVariable(V);
        }
      }      
    }

    /// <summary>
    /// Picks the visual-component ID for a construct that spans the top Depth values. KeyIndex
    /// selects the value whose token keeps the ID; 0 means the last token of the top token list.
    /// The IDs on the other tokens in the span are cleared. The matching component's settings, or
    /// new default settings, become VCSetting for the actions that follow.
    /// </summary>
    internal void GetVCSetting(int Depth, int KeyIndex)
    {
      var CurrToken = KeyIndex > 0 ? ValueStack[ValueStack.Depth - KeyIndex].Token : TokenListStack.TopElement()[TokenListStack.TopElement().Count - 1];

      for (int i = 1; i <= Depth; i++)
      {
        if (i != KeyIndex && ValueStack[ValueStack.Depth - i].Token != null)
          ValueStack[ValueStack.Depth - i].Token.VC_ID = "";
      }

      VC_ID = CurrToken.VC_ID = new ControlsLibrary.Range(ETB, CurrToken.Start, CurrToken.End).GetVC_ID(true);
      
      Ralnotec.VisualComponent VisComp;
      if (MasterCLC.ParentCalc.VisualComponents.TryGetValue(VC_ID, out VisComp))
        VCSetting = VisComp.Settings;
      else
        VCSetting = new Ralnotec.TVCSetting();
    }    
    
    /// <summary>
    /// Resolution order is: known static types, a fixed set of built-in names (case-insensitive),
    /// the innermost scope, then the enclosing class when inside a method. Any other name gets an
    /// empty VarPointer, queued in UnknownVars at the first token of the top token list.
    /// </summary>
    internal Ralnotec.TOperation GetPointer(string ID)
    {
      if (Ralnotec.StaticObject.KnownTypes.Contains (ID))
        return new Ralnotec.StaticObject (ID);

      switch (ID.ToUpper())
      {
        case "DB": return new Ralnotec.CalculationPointer("DB");
        case "IO": return new Ralnotec.CalculationPointer("IO");
        case "EWN": return new Ralnotec.CalculationPointer("EWN");
        case "DIALOG": return new Ralnotec.CalculationPointer ("Dialog");
        
        case "LINQ": return new Ralnotec.BuiltInObjectPointer (MasterCLC, "LINQ");
        case "MATH": return new Ralnotec.BuiltInObjectPointer (MasterCLC, "MATH");
        case "TOOLS": return new Ralnotec.BuiltInObjectPointer(MasterCLC, "TOOLS");
        case "CONCRETE": return new Ralnotec.BuiltInObjectPointer (MasterCLC, "CONCRETE");
        case "EUROCODE": return new Ralnotec.BuiltInObjectPointer (MasterCLC, "EUROCODE");
        case "SENMODIFICATOR": return new Ralnotec.BuiltInObjectPointer(MasterCLC, "SENMODIFICATOR");
        case "STEELSECTIONS": return new Ralnotec.BuiltInObjectPointer(MasterCLC, "STEELSECTIONS");
      }     

      Ralnotec.VarPointer VP;
      if (TryGetPointer(ID, Scope.Peek, out VP))
        return VP;
      else if (Scope.Function != null && Scope.UserClass != null && TryGetPointer(ID, Scope.UserClass, out VP))
        return VP;
      else
      {
        VP = new Ralnotec.VarPointer(null, null, null);
        var TL = TokenListStack.TopElement()[0];
        UnknownVars[VP] = new TUnknownVar(ID, VP, Scope.UserClass, Scope.Function, TL.Start, TL.End);
        return VP;
      }
    }

    internal Ralnotec.ThisPointer GetThisPointer()
    {
      return new Ralnotec.ThisPointer(Scope.UserClass != null ? Ralnotec.eScope.Class : Ralnotec.eScope.Global);
    }

    /// <summary>
    /// Turns pending accessor functions into the property. The functions stored as "SET|1" and
    /// "GET|0" take the property's name and leave the function list. Earlier unresolved references
    /// to that name inside the class are then bound to the property.
    /// </summary>
    internal void AddProperty(Ralnotec.TClass Class, Ralnotec.TProperty P)
    {
      if (Class.UserFunctions.TryGetValue("SET|1", out P.Setter))
      {
        P.Setter.Name = P.Name;
        Class.UserFunctions.Remove("SET|1");
      }

      if (Class.UserFunctions.TryGetValue("GET|0", out P.Getter))
      {
        P.Getter.Name = P.Name;
        Class.UserFunctions.Remove("GET|0");
      }
      
      Class.Properties.Add(P.Name, P);

      // The query is copied to an array first, because the loop removes entries from UnknownVars.
      foreach (var uv in (from uv in UnknownVars.Values where uv.Class == Class && uv.VarName == P.Name select uv).ToArray())
      {
        uv.VP.SetProperty(P, Class);
        UnknownVars.Remove(uv.VP);
      }
    }

    /// <summary>
    /// A variable wins over a property of the same name. Properties are searched only when the
    /// scope is a class.
    /// </summary>
    private bool TryGetPointer(string ID, Ralnotec.TVarScope VS, out Ralnotec.VarPointer VP)
    {
      if (VS != null)
      {
        Ralnotec.TVariable v;
        if (VS.Variables.TryGetValue(ID, out v))
        {
          VP = new Ralnotec.VarPointer(v, null, VS);
          return true;
        }          
        
        Ralnotec.TProperty p;
        if (VS is Ralnotec.TClass && (VS as Ralnotec.TClass).Properties.TryGetValue(ID, out p))
        {
          VP = new Ralnotec.VarPointer(null, p, VS);
          return true;
        }
      }

      VP = null;
      return false;
    }

    #region Parsing mechanism
    /// <summary>
    /// Pushes the lexer's current value and token with the new state. The lookahead is consumed,
    /// except at end of file, where it stays for the remaining reductions.
    /// </summary>
    private void Shift(int stateIndex)
    {
      FsaState = states[stateIndex];
      ValueStack.Push(Lexer.TokenValue);
      TokenListStack.Push(new List<Token> { Lexer.CurrentToken });
      StateStack.Push(FsaState);
      if (NextToken != endOfFileToken)
        NextToken = 0;
    }

    /// <summary>
    /// Pops one token list per right-hand symbol and pushes their concatenation before DoAction.
    /// Lists are appended from the top down, so the rightmost symbol's tokens come first. The value
    /// and state stacks are popped only after the action, so the action can still index the
    /// right-hand values. The state exposed after popping then follows its Goto for the left-hand
    /// side.
    /// </summary>
    private void Reduce(int ruleNumber)
    {
      DisplayRule(ruleNumber);
      Rule rule = rules[ruleNumber];
      // An empty rule starts from a default value; any other rule starts from the top value.
      if (rule.RightHandSide.Length == 1)
        CurrentSemanticValue = ValueStack.TopElement();
      else
        CurrentSemanticValue
            = rule.RightHandSide.Length == 0 ? new ValueType() : ValueStack.TopElement();

      var TL = new List<Token>();
      for (int i = 0; i < rule.RightHandSide.Length; ++i)
      {
        TL.AddRange(TokenListStack.TopElement());
        TokenListStack.Pop();
      }
      TokenListStack.Push(TL);
      DoAction(ruleNumber);

      for (int i = 0; i < rule.RightHandSide.Length; ++i)
      {
        StateStack.Pop();
        ValueStack.Pop();
      }

      FsaState = StateStack.TopElement();
      if (FsaState.Goto.ContainsKey(rule.LeftHandSide))
        FsaState = states[FsaState.Goto[rule.LeftHandSide]];

      StateStack.Push(FsaState);
      ValueStack.Push(CurrentSemanticValue);
    }

    /// <summary>
    /// For an IOPointer parent the member is appended to its path and the same object is returned,
    /// so a.b.c gives one pointer with path ".b.c". Any other parent gets a GetField node.
    /// </summary>
    protected Ralnotec.TSDFExpression ReduceGetProperty(Ralnotec.TSDFExpression Parent, string ID)
    {
      if (Parent is Ralnotec.IOPointer)
      {
        (Parent as Ralnotec.IOPointer).AddPath("." + ID);
        return Parent;
      }
      else
        return new Ralnotec.GetField(Parent, ID, false);
    }

    /// <summary>
    /// Only a numeric-literal index is folded into an IOPointer path (index 3 appends "[3]"). Any
    /// other index produces an ArrayPointer.
    /// </summary>
    protected Ralnotec.TSDFExpression ReduceGetArray(Ralnotec.TSDFExpression Parent, Ralnotec.TSDFExpression Index)
    {
      if (Parent is Ralnotec.IOPointer && Index is Ralnotec.NumericLiteral)
      {
        (Parent as Ralnotec.IOPointer).AddPath("[" + Convert.ToInt32(Index.Result).ToString ("0") + "]");
        return Parent;
      }
      else
        return new Ralnotec.ArrayPointer(Parent, Index);
    }

    /// <summary>
    /// Lists the expected tokens only when the state has fewer than 10 table entries, as in "Syntax
    /// error, unexpected X, expecting A, or B".
    /// </summary>
    string ErrorMessage()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("Syntax error, unexpected {0}",
                      TerminalToString(NextToken));
      if (FsaState.ParserTable != null && FsaState.ParserTable.Count < 10)
      {
        bool first = true;
        foreach (int k in FsaState.ParserTable.Keys)
        {
          if (first)
            sb.Append(", expecting ");
          else
            sb.Append(", or ");
          sb.Append(TerminalToString(k));
          first = false;
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Records the error over the top token list. The start comes from its last token and the end
    /// from its first, because Reduce stores the rightmost symbol's tokens first. It then unwinds
    /// to a state that can shift the error token, shifts it, and skips input up to token 59 or end
    /// of file. Returns false, which ends the parse, at end of file or when no recovery state
    /// exists.
    /// </summary>
    bool ErrorRecovery(string Message)
    {
      if (Message == "")
        Message = ErrorMessage();
      
      var TL = TokenListStack.IsEmpty ? new List<Token>() : TokenListStack.TopElement();
      Errors.Add(new TError(Message, 
        TL.Count > 0 ? TL[TL.Count - 1].Start : new ControlsLibrary.Place(0, 0), 
        TL.Count > 0 ? TL[0].End : new ControlsLibrary.Place(0, 0), Lexer.TokenLocation));

      if (NextToken == (int)Tokens.EOF)
        return false;

      if (!FindErrorRecoveryState())
        return false;

      ShiftErrorToken();

      NextToken = LastToken;
      while (NextToken != 59 && NextToken != (int)Tokens.EOF)
      {
        NextToken = Lexer.GetNextToken();
      }

      // Widens the error's end to the token where skipping stopped.
      Errors[Errors.Count - 1].CmdEnd = Lexer.TokenLocation.End;
      return true;
    }

    /// <summary>
    /// Shifts the error token while keeping the real lookahead, which is restored afterwards.
    /// </summary>
    private void ShiftErrorToken()
    {
      int savedToken = NextToken;
      NextToken = errorToken;
      Shift(FsaState.ParserTable[NextToken]);
      NextToken = savedToken;
    }

    /// <summary>
    /// Pops all three stacks together until the top state can shift the error token. Returns false
    /// if the stack runs empty.
    /// </summary>
    private bool FindErrorRecoveryState()
    {
      while (true)
      {
        if (FsaState.ParserTable != null
            && FsaState.ParserTable.ContainsKey(errorToken)
            && FsaState.ParserTable[errorToken] > 0)
        {
          return true;
        }

        StateStack.Pop();
        ValueStack.Pop();
        TokenListStack.Pop();

        DisplayStack();

        if (StateStack.IsEmpty)
          return false;

        FsaState = StateStack.TopElement();
      }
    }

    void DisplayStack()
    {
      for (int i = 0; i < StateStack.Depth; i++)
      {
      }
    }

    void DisplayRule(int ruleNumber)
    {
      DisplayProduction(rules[ruleNumber]);
    }

    void DisplayProduction(Rule rule)
    {
      if (rule.RightHandSide.Length != 0)
        foreach (int token in rule.RightHandSide)
        {
        }
    }

    /// <summary>
    /// Nonterminals are negative numbers: -1 maps to nonTerminals[0].
    /// </summary>
    string SymbolToString(int symbol)
    {
      if (symbol < 0)
        return nonTerminals[-symbol - 1];
      else
        return TerminalToString(symbol);
    }

    /// <summary>
    /// Control characters are shown as escape sequences so messages stay readable. Any other
    /// character is simply quoted.
    /// </summary>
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
          return string.Format(
              CultureInfo.InvariantCulture, "'{0}'", input);
      }
    }

    #endregion
  }
}
