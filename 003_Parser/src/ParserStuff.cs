/*
 * Support types for the table-driven shift-reduce parser. ParserScopes tracks the global
 * calculation, the current user class and the current function, and picks the innermost scope for
 * variable lookup. State and Rule hold the parse tables, which are built from flat integer arrays.
 * PushdownPrefixState is the growable stack the parser uses for states, values and token lists.
 * TUnknownVar records a name that could not be resolved yet, together with its scope and source
 * range, and TError, Token and LexLocation carry editor positions for tokens and error reports.
 */
using System;
using System.Collections.Generic;
using Ralnotec;

namespace Parser
{
  public class ParserScopes
  {
    public TCalculation Global;
    public TUserClass UserClass;
    public TFunction Function;

    /// <summary>
    /// The scope that owns properties and functions: the user class being parsed, or the global
    /// calculation when no class is open.
    /// </summary>
    public TClass Class
    {
      get { return UserClass ?? (TClass)Global; }
    }

    /// <summary>
    /// Innermost variable scope, in the order function, user class, global. Inside a method of a
    /// user class this returns the function, so a declared variable goes into the method and not
    /// the class.
    /// </summary>
    public TVarScope Peek
    {
      get { return Function ?? (TVarScope)UserClass ?? Global; }
    }

    /// <summary>
    /// Clears the class and the function, so lookups start again at the given calculation.
    /// </summary>
    public void Reset (TCalculation ParentCalculation)
    {
      Global = ParentCalculation;
      UserClass = null;
      Function = null;
    }
  }

  /// <summary>
  /// A reference to a name that GetPointer could not resolve. It keeps the pointer to fill in
  /// later, the class and function that were open, and the source range used if the name stays
  /// unknown.
  /// </summary>
  struct TUnknownVar
  {
    public string VarName;
    public VarPointer VP;
    public TUserClass Class;
    public TFunction Function;

    public ControlsLibrary.Place Start, End;

    public TUnknownVar(string _VarName, VarPointer _VP, TUserClass _Class, TFunction _Function, ControlsLibrary.Place _Start, ControlsLibrary.Place _End)
    {
      VarName = _VarName;
      VP = _VP;
      Class = _Class;
      Function = _Function;
      Start = _Start;
      End = _End;
    }

    public override string ToString()
    {
      return VarName + "[" + Start.ToString() + "; " + End.ToString() + "]";
    }
  }

  /// <summary>
  /// One automaton state. In ParserTable a positive action shifts to that state, a negative one
  /// reduces by that rule and zero is a syntax error; Goto gives the next state after a reduction
  /// by a nonterminal. A state built from only a default action has a null ParserTable.
  /// </summary>
  public class State
  {
    internal int number;
    internal Dictionary<int, int> ParserTable;
    internal Dictionary<int, int> Goto;
    internal int defaultAction;

    /// <summary>
    /// Arrays are flat key/value pairs. For example {5, 12, 7, -3} means: on token 5 shift to state
    /// 12, and on token 7 reduce by rule 3. A repeated key throws from Dictionary.Add.
    /// </summary>
    public State(int[] actions, int[] goToList) : this(actions)
    {
      Goto = new Dictionary<int, int>();
      for (int i = 0; i < goToList.Length; i += 2)
        Goto.Add(goToList[i], goToList[i + 1]);
    }

    public State(int[] actions)
    {
      ParserTable = new Dictionary<int, int>();
      for (int i = 0; i < actions.Length; i += 2)
        ParserTable.Add(actions[i], actions[i + 1]);
    }

    public State(int defaultAction)
    {
      this.defaultAction = defaultAction;
    }

    public State(int defaultAction, int[] goToList) : this(defaultAction)
    {
      Goto = new Dictionary<int, int>();
      for (int i = 0; i < goToList.Length; i += 2)
        Goto.Add(goToList[i], goToList[i + 1]);
    }
  }

  /// <summary>
  /// A grammar production. Reduce pops one stack entry per right-hand symbol, then looks up
  /// LeftHandSide in the Goto table of the state that the pops expose.
  /// </summary>
  public class Rule
  {
    internal int LeftHandSide;
    internal int[] RightHandSide;

    public Rule(int left,
                               int[] right)
    {
      LeftHandSide = left;
      RightHandSide = right;
    }
  }

  /// <summary>
  /// Array-backed stack that can also be read by index from the bottom. The parser uses this to
  /// reach entries below the top as Depth - n.
  /// </summary>
  public class PushdownPrefixState<T>
  {
    T[] array = new T[8];
    public T this[int index] { get { return array[index]; } }

    int tos;
    public int Depth
    {
      get { return tos; }
    }

    /// <summary>
    /// Doubles the capacity when full (8, 16, 32, ...) and copies only the tos live entries.
    /// </summary>
    internal void Push(T value)
    {
      if (tos >= array.Length)
      {
        T[] larger = new T[array.Length * 2];
        System.Array.Copy(array, larger, tos);
        array = larger;
      }
      array[tos++] = value;
    }
    /// <summary>
    /// Resets the vacated slot so the stack stops referencing the popped value. Popping an empty
    /// stack throws.
    /// </summary>
    internal T Pop()
    {
      T result = array[--tos];
      array[tos] = default(T);
      return result;
    }
    internal T TopElement()
    {
      return array[tos - 1];
    }
    internal bool IsEmpty
    {
      get { return tos == 0; }
    }

    /// <summary>
    /// Replaces the array, so capacity also goes back to 8.
    /// </summary>
    internal void Clear()
    {
      array = new T[8];
      tos = 0;
    }
  }

  #region TError, Token, LexLocation
  /// <summary>
  /// A reported problem. The four-argument constructor is used for syntax errors; the
  /// three-argument one marks a compile error and builds ErrorLocation from the command range.
  /// </summary>
  public class TError
  {
    public string Message { get; set; }
    public LexLocation ErrorLocation;

    public ControlsLibrary.Place CmdStart, CmdEnd;   

    /// <summary>
    /// Column and line come from the command start, not from ErrorLocation.
    /// </summary>
    public Int32 Col { get { return CmdStart.iChar; } }    
    public Int32 Line { get { return CmdStart.iLine; } }

    public Boolean IsCompileError = false;

    public TError (string _Message, ControlsLibrary.Place _CmdStart, ControlsLibrary.Place _CmdEnd, LexLocation _ErrorLocation)
    {
      Message = _Message;
      CmdStart = _CmdStart;
      CmdEnd = _CmdEnd;
      ErrorLocation = _ErrorLocation;
    }

    public TError(string _Message, ControlsLibrary.Place _CmdStart, ControlsLibrary.Place _CmdEnd)
    {
      Message = _Message;
      CmdStart = _CmdStart;
      CmdEnd = _CmdEnd;      
      IsCompileError = true;
      ErrorLocation = new LexLocation(_CmdStart, _CmdEnd);
    }
  }

  public class Token
  {
    public string Type;
    public string VC_ID;
    public string Content;
    /// <summary>
    /// Adds an arrow and the visual-component ID in front of the content when an ID is set.
    /// </summary>
    public string ContentWithID { get { return string.IsNullOrEmpty(VC_ID) ? Content : "→" + VC_ID + Content; } }
    public ControlsLibrary.Place Start;
    public ControlsLibrary.Place End;

    public Token (string _Type, string _Content, ControlsLibrary.Range R, string _VC_ID)
    {
      Type = _Type;
      Content = _Content;
      Start = R.Start;
      End = R.End;
      VC_ID = _VC_ID;
    }

    public override string ToString()
    {
      return Type + "; " + ContentWithID;
    }
  }

  public class LexLocation
  {
    public ControlsLibrary.Place Start;
    public ControlsLibrary.Place End;   

    public LexLocation(ControlsLibrary.Place _Start, ControlsLibrary.Place _End)
    {
      Start = _Start;
      End = _End;     
    }

    public LexLocation Merge(LexLocation L)
    {
      return this + L;
    }

    /// <summary>
    /// Union of two ranges: the earlier start and the later end. For example 1:5–1:9 plus 1:2–1:7
    /// gives 1:2–1:9.
    /// </summary>
    public static LexLocation operator +(LexLocation L1, LexLocation L2)
    {
      var Start = L1.Start < L2.Start ? L1.Start : L2.Start;
      var End = L1.End > L2.End ? L1.End : L2.End;

      return new LexLocation(Start, End);
    }

    public override string ToString()
    {
      return Start.ToString() + ":" + End.ToString();
    }
  }
  #endregion
}
