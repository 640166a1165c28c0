/*
 * Defines user-written functions in the calculation language and the call expression that runs
 * them, along with parameter lists, a fixed set of named layouts, physical units, and an
 * object-typed variable. A TFunction keeps its parameters as local variables and holds a Program
 * of instructions. It loads and saves itself in a versioned binary format and can emit C# source.
 * A CallFunction names its target by the key "Name|ParamCount". On first use it resolves that key
 * against the class instance or calculation on top of the context stacks. It then evaluates the
 * arguments into a TFunctionRun, runs the program, writes out-parameters back to the caller and
 * clears any Return or Break flag. Each TUnit pairs a vector of seven SI base-unit exponents with
 * a scale coefficient and a display label, and unit arithmetic combines all three.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralnotec
{
  /// <summary>
  /// A user function: its signature, a local variable scope that also holds the parameters, and the
  /// instruction program that forms its body.
  /// </summary>
  public class TFunction : TVarScope
  {
    public eModifier Modifier;
    public eFunctionReturnType ResultType;
    public FunctionParamList ParamsDefinition;
    public string Name;
    public string UniqueName;
    internal bool HasOutParams;

    /// <summary>
    /// Stays -1 until a line number is assigned; the CodeLine getter treats any negative value as
    /// unset.
    /// </summary>
    int _Codeline = -1;

    public int CodeLine
    {
      get
      {
        // When no line was assigned, the line of the first instruction is used, or 0 if the body
        // has no instructions.
        if (_Codeline >= 0)
        {
          return _Codeline;
        }
        else
        {
          if (Program.IL.Instructions.Length == 0)
          {
            return 0;
          }
          else
          {
            return Program.IL.Instructions[0].CodeLine;
          }
        }
      }
      set
      {
        _Codeline = value;
      }
    }

    /// <summary>
    /// Each parameter is also added as a local variable, so the body reads arguments by name. For
    /// example, a function "Area" with two parameters gets UniqueName "Area|2". Overloads that
    /// differ only in parameter count therefore get distinct keys.
    /// </summary>
    public TFunction(int _CodeLine, eModifier _Modifier, eFunctionReturnType _ResultType, string _Name, FunctionParamList _ParamsDefinition)
    {
      CodeLine = _CodeLine;
      Modifier = _Modifier;
      ResultType = _ResultType;
      ParamsDefinition = _ParamsDefinition;
      Name = _Name;
      UniqueName = Name + "|" + ParamsDefinition.Count.ToString();
      foreach (FunctionParam FPV in ParamsDefinition)
      {
        Variables.AddVariable(CF.CreateVariable(FPV.ParamName, FPV.ParamType));
      }
      // Computed once, so callers can skip the out-parameter pass for functions that have none.
      HasOutParams = ParamsDefinition.Params.FirstOrDefault<FunctionParam>(P => P.IsOutParam) != null;
    }

    public TFunction(TLoadContext LoadContext)
    {
      // Streams older than 152003 carry no modifier byte, so such functions load as Public.
      Modifier = (LoadContext.Version < 152003) ? eModifier.Public : (eModifier)LoadContext.BR.ReadByte();
      if (LoadContext.Version >= 152000)
      {
        ResultType = (eFunctionReturnType)LoadContext.BR.ReadByte();
      }
      else
      {
        // Streams older than 152000 store the result type as a four-byte integer. Codes 5 and 6
        // are folded onto 4 before the value is narrowed to the byte-sized enum.
        int X = LoadContext.BR.ReadInt32();
        if (X == 5 || X == 6)
        {
          X = 4;
        }
        ResultType = (eFunctionReturnType)(byte)X;
      }
      Name = LoadContext.BR.ReadString();
      ParamsDefinition = new FunctionParamList(LoadContext);
      UniqueName = Name + "|" + ParamsDefinition.Count.ToString();
      // Parameters and locals are read before the body, and the body is only present in streams
      // from 50001 on.
      Variables.LoadFromStream(LoadContext);
      if (LoadContext.Version >= 50001)
      {
        try
        {
          // This function is on the VarScope stack while its instruction list is read. The finally
          // pops it even if loading throws, so the stack stays balanced for the caller.
          LoadContext.VarScope.Push(this);
          Program = new TProgram(Loader.LoadOp(LoadContext) as InstructionList);
        }
        finally
        {
          LoadContext.VarScope.Pop();
        }
      }
      HasOutParams = ParamsDefinition.Params.FirstOrDefault<FunctionParam>(P => P.IsOutParam) != null;
    }

    /// <summary>
    /// With AddHeader this wraps the body in a method declaration such as "public double
    /// Area(double w, double h) {". Constructors get no return type. The body itself comes from the
    /// other GetCode overload, which gets a call to InitializeClassFields as its first statement
    /// when the function is a constructor.
    /// </summary>
    internal void GetCode(TCSCompileContext Context, bool AddHeader)
    {
      if (AddHeader)
      {
        Context.SB.Append("public ");
        if (ResultType != eFunctionReturnType.Constructor)
        {
          // The enum name is lower-cased, so Double becomes "double" and Bool becomes "bool".
          Context.SB.Append(ResultType.ToString().ToLower() + " ");
        }
        Context.SB.Append(Name + "(");
        ParamsDefinition.GetCode(Context, Variables);
        Context.SB.AppendLine(") {");
      }
      // The parameter variables are passed in declaration order, looked up by name in this
      // function's own variable collection.
      GetCode(Context,
        ResultType == eFunctionReturnType.Constructor ? "InitializeClassFields();" : "",
        ParamsDefinition.Params.Select<FunctionParam, TVariable>(P => Variables[P.ParamName]));
      if (AddHeader)
      {
        Context.SB.AppendLine("}");
        Context.SB.AppendLine();
      }
    }

    /// <summary>
    /// Always writes the newest layout: modifier byte, result-type byte, name, parameters,
    /// variables, then instructions. This matches the loader's path for versions 152003 and above.
    /// </summary>
    internal void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((byte)Modifier);
      BW.Write((byte)ResultType);
      BW.Write(Name);
      ParamsDefinition.SaveToStream(BW, SaveContext);
      Variables.SaveToStream(BW, SaveContext);
      Program.IL.SaveToStream(BW, SaveContext);
    }

    /// <summary>
    /// Evaluates the arguments, runs the body, copies out-parameters back, and returns whatever the
    /// body left in FR.Result.
    /// </summary>
    public object GetResult(TContext Context, ExpressionList Params, TCalcInstance CalcInstance, TClassInstance ClassInstance)
    {
      TFunctionRun FR = GetFR(Context, Params);
      Program.Calculate(Context, CalcInstance, ClassInstance, FR);
      if (HasOutParams)
      {
        AssignOutParamValues(Context, Params, FR);
      }
      return FR.Result;
    }

    /// <summary>
    /// Argument values are stored by position and evaluated left to right in the caller's context,
    /// before the body starts.
    /// </summary>
    internal TFunctionRun GetFR(TContext Context, ExpressionList Params)
    {
      TFunctionRun FR = new TFunctionRun(this);
      for (int i = 0; i < Params.Count; i++)
      {
        FR.Values[i] = Params[i].GetResult(Context);
      }
      return FR;
    }

    /// <summary>
    /// Before drawing, each numeric out-parameter's local variable takes the unit of the caller's
    /// target variable. If the target is not a plain variable pointer, the local gets a
    /// dimensionless unit with coefficient 1 and an empty label.
    /// </summary>
    internal void AssignOutParamUnits(TContext Context, ExpressionList Params)
    {
      for (int i = 0; i < ParamsDefinition.Params.Count; i++)
      {
        if (ParamsDefinition[i].IsOutParam && ParamsDefinition[i].ParamType == eOpType.Numeric)
        {
          VarPointer Ptr = (Params[i] as TOutParam).Ptr as VarPointer;
          TDouble ParamVariable = Variables[ParamsDefinition[i].ParamName] as TDouble;
          if (Ptr != null && Ptr.IsVarPtr)
          {
            ParamVariable.Unit = (Ptr.Variable as TDouble).Unit;
          }
          else
          {
            ParamVariable.Unit = new TUnit(SIUnit.Empty, 1d, "");
          }
        }
      }
    }

    /// <summary>
    /// Checks that the 'out' keyword matches in both directions, giving 1-based argument numbers in
    /// the error. Write-back runs in parameter order, so when a mismatch throws at one position,
    /// out-parameters before it have already been assigned.
    /// </summary>
    internal void AssignOutParamValues(TContext Context, ExpressionList Params, TFunctionRun FR)
    {
      for (int i = 0; i < ParamsDefinition.Params.Count; i++)
      {
        if (ParamsDefinition[i].IsOutParam)
        {
          if (Params[i] is TOutParam)
          {
            (Params[i] as TOutParam).SetValue(Context, FR.Values[i]);
          }
          else
          {
            throw new Exception("Function argument " + (i + 1).ToString() + " must be passed with the 'out' keyword.");
          }
        }
        else if (Params[i] is TOutParam)
        {
          throw new Exception("Function argument " + (i + 1).ToString() + " is not marked with 'out' keyword.");
        }
      }
    }

    public override string ToString()
    {
      return Name;
    }
  }

  /// <summary>
  /// The expression node for a call to a user function. It can also act as a visual component that
  /// calculates or draws the function body inside a container.
  /// </summary>
  public class CallFunction : TSDFExpression, IVisualComponent
  {
    public ExpressionList Params;

    public TFunction Function;
    /// <summary>
    /// Key of the form "Name|ParamCount", used both to look the function up and to recover the bare
    /// name for C# output.
    /// </summary>
    internal string FunctionUniqueName;

    string ResultString;
    TCalcInstance CalcInstance;
    TClassInstance ClassInstance;

    /// <summary>
    /// Before the function is resolved the type is reported as Object. Void and Constructor also
    /// map to Object.
    /// </summary>
    public override Type ReturnType
    {
      get
      {
        if (Function == null)
        {
          return typeof(Object);
        }
        else
        {
          switch (Function.ResultType)
          {
            case eFunctionReturnType.Bool:
              return typeof(Boolean);
            case eFunctionReturnType.Double:
              return typeof(Double);
            case eFunctionReturnType.String:
              return typeof(String);
            case eFunctionReturnType.Void:
            case eFunctionReturnType.Object:
            case eFunctionReturnType.Constructor:
              return typeof(Object);
            default:
              throw new Exception("Inner exception in CallFunction.ReturnType. Unknown Function.ResultType: " + Function.ResultType.ToString());
          }
        }
      }
    }

    public override int Priority
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Only the key is known here. Function stays null until the first run resolves it through
    /// GetFunction.
    /// </summary>
    public CallFunction(string _FunctionUniqueName, ExpressionList _Params)
    {
      FunctionUniqueName = _FunctionUniqueName;
      Params = _Params;
    }

    public CallFunction(string _FunctionUniqueName, ExpressionList _Params,
      TFunction _Function, TCalcInstance _CalcInstance, TClassInstance _ClassInstance)
    {
      FunctionUniqueName = _FunctionUniqueName;
      Params = _Params;
      Function = _Function;
      CalcInstance = _CalcInstance;
      ClassInstance = _ClassInstance;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      // Drops the "|count" suffix from the key, so "Area|2" emits "Area(".
      Context.SB.Append(FunctionUniqueName.Substring(0, FunctionUniqueName.IndexOf("|")) + "(");
      Params.GetCode(Context);
      Context.SB.Append(")");
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eExp.CallFunction);
      BW.Write(FunctionUniqueName);
      Params.SaveToStream(BW, SaveContext);
    }

    /// <summary>
    /// Runs the body for its side effects only and does not keep the result. The finally clears
    /// Return or Break even when the body throws.
    /// </summary>
    void IVisualComponent.Calculate(TContext Context)
    {
      try
      {
        TFunctionRun FR = InitializeRun(Context);
        Function.Program.Calculate(Context, CalcInstance, ClassInstance, FR);
        if (Function.HasOutParams)
        {
          Function.AssignOutParamValues(Context, Params, FR);
        }
      }
      finally
      {
        FinaliseRun(Context);
      }
    }

    void IVisualComponent.DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent Container)
    {
      try
      {
        // The container's position is pushed before anything else in the try, so the finally's Pop
        // always has a matching Push.
        Context.ExternCLCOrigin.Push(new PointF(Container.X, Container.Y));
        TFunctionRun FR = InitializeRun(Context);
        // Units are copied into out-parameter locals before drawing, so the drawn body shows the
        // caller's units. The values are copied back only after the body has been drawn.
        if (Function.HasOutParams)
        {
          Function.AssignOutParamUnits(Context, Params);
        }
        Function.Program.DrawBMP(Context, ActiveSet, Container, CalcInstance, ClassInstance, FR);
        if (Function.HasOutParams)
        {
          Function.AssignOutParamValues(Context, Params, FR);
        }
      }
      finally
      {
        Context.ExternCLCOrigin.Pop();
        FinaliseRun(Context);
      }
    }

    void IVisualComponent.ExportToXML(TContext Context, int ActiveSet, int Language, XmlElement E)
    {
      E.SetAttribute("ContentType", "CallFunction");
    }

    void IVisualComponent.GetSchemaSize(Font F, TContainer Container)
    {
      Container.InstInfo.SchemaSize = new TSchemaSize(FunctionUniqueName, F);
    }

    void IVisualComponent.DrawSchema(Graphics G, Font F, float X, float Y, TContainer Container)
    {
      Container.DrawSchema(G, F, X, Y, FunctionUniqueName);
    }

    public override object GetResult(TContext Context)
    {
      // When the arguments say the call comes from a container, the node returns itself instead of
      // running the function.
      if (Params.CallFromContainer)
      {
        Result = this;
        return Result;
      }

      try
      {
        TFunctionRun FR = InitializeRun(Context);
        Function.Program.Calculate(Context, CalcInstance, ClassInstance, FR);
        // The result is saved in Result because GetSize later formats it for display.
        Result = FR.Result;
        if (Function.HasOutParams)
        {
          Function.AssignOutParamValues(Context, Params, FR);
        }
      }
      finally
      {
        FinaliseRun(Context);
      }

      return Result;
    }

    /// <summary>
    /// ResultString is refreshed on every call, and DrawBMP reads it, so GetSize must run before
    /// DrawBMP. When Dosadit is set the size is that of the result text. Otherwise it is the
    /// function name followed by its parenthesised arguments.
    /// </summary>
    internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
    {
      ResultString = CF.ObjectToCompString(Result, eOpType.Undefined);
      if (Dosadit)
      {
        Subs = CF.GetTextSize(F, ResultString);
      }
      else
      {
        Form = Parentheses.GetSize(Function.Name, Params, F, Dosadit, DrawStyle);
      }
    }

    internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
    {
      if (Dosadit)
      {
        CF.DrawText(G, F, ResultString, X, Y, CF.BlackBrush.Value);
      }
      else
      {
        Parentheses.DrawBMP(Function.Name, Params, G, F, Dosadit, X, Y, DrawStyle);
      }
    }

    /// <summary>
    /// The node is pushed as a parent while the visitor sees it and while its arguments are
    /// visited, then popped.
    /// </summary>
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      VisitorAction(this, Parents, ActionParams);
      Params.Visit(VisitorAction, Parents, Visited, ActionParams);
      Parents.Pop();
    }

    /// <summary>
    /// The resolved function is cached in the field, so later calls on this node skip the lookup
    /// and keep that binding.
    /// </summary>
    private TFunctionRun InitializeRun(TContext Context)
    {
      if (Function == null)
      {
        Function = GetFunction(Context);
      }
      return Function.GetFR(Context, Params);
    }

    /// <summary>
    /// A Return or Break raised inside the function body is consumed at the call boundary, so it
    /// does not end or break out of the caller's own instructions.
    /// </summary>
    private void FinaliseRun(TContext Context)
    {
      if (Context.Flag == eInstFlag.Return || Context.Flag == eInstFlag.Break)
      {
        Context.Flag = eInstFlag.Proceed;
      }
    }

    /// <summary>
    /// Looks first in the functions of the class instance on top of the stack, if any, then in the
    /// calculation on top of CLCs. For a key "Area|3" with no match, the message reads "No method
    /// 'Area' accepts 3 parameters!".
    /// </summary>
    private TFunction GetFunction(TContext Context)
    {
      TFunction Function;
      if (Context.ClassInstances.Count > 0 && Context.ClassInstances.Peek().ParentClass.UserFunctions.TryGetValue(FunctionUniqueName, out Function))
      {
        return Function;
      }
      if (Context.CLCs.Peek().ParentCalc.UserFunctions.TryGetValue(FunctionUniqueName, out Function))
      {
        return Function;
      }
      else
      {
        string[] S = FunctionUniqueName.Split('|');
        throw new Exception("No method '" + S[0] + "' accepts " + S[1] + " parameters!");
      }
    }
  }

  /// <summary>
  /// One declared parameter: its operand type, the name of the local variable it binds to, and
  /// whether it is passed with 'out'.
  /// </summary>
  public class FunctionParam
  {
    public eOpType ParamType;
    public string ParamName;
    public bool IsOutParam;

    public FunctionParam(eOpType _ParamType, string _ParamName, bool _IsOutParam)
    {
      ParamType = _ParamType;
      ParamName = _ParamName;
      IsOutParam = _IsOutParam;
    }

    public FunctionParam(TLoadContext LoadContext)
    {
      ParamType = (eOpType)LoadContext.BR.ReadInt32();
      ParamName = LoadContext.BR.ReadString();
      // Before version 152000 there were no out-parameters, so the flag is not stored and defaults
      // to false.
      IsOutParam = LoadContext.Version >= 152000 ? LoadContext.BR.ReadBoolean() : false;
    }

    /// <summary>
    /// Emits one C# parameter such as "out double x". Types other than numeric, string and bool
    /// become "dynamic". The name is read from the matching variable in the collection, not from
    /// ParamName directly.
    /// </summary>
    internal void GetCode(TCSCompileContext Context, TVariableCollection Variables)
    {
      if (IsOutParam)
      {
        Context.SB.Append("out ");
      }
      switch (ParamType)
      {
        case eOpType.Numeric:
          Context.SB.Append("double ");
          break;
        case eOpType.String:
          Context.SB.Append("string ");
          break;
        case eOpType.Bool:
          Context.SB.Append("bool ");
          break;
        default:
          Context.SB.Append("dynamic ");
          break;
      }
      Context.SB.Append(Variables[ParamName].Name);
    }

    internal void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((Int32)ParamType);
      BW.Write(ParamName);
      BW.Write(IsOutParam);
    }
  }

  /// <summary>
  /// An ordered parameter list. The public GetEnumerator lets foreach run over it directly, as the
  /// TFunction constructor does.
  /// </summary>
  public class FunctionParamList : TOperation
  {
    public List<FunctionParam>.Enumerator GetEnumerator()
    {
      return Params.GetEnumerator();
    }

    public FunctionParam this[int Index]
    {
      get
      {
        return Params[Index];
      }
      set
      {
        Params[Index] = value;
      }
    }

    public void Add(FunctionParam P)
    {
      Params.Add(P);
    }

    public int Count
    {
      get
      {
        return Params.Count;
      }
    }

    internal List<FunctionParam> Params = new List<FunctionParam>();

    public FunctionParamList()
      : base()
    {
    }

    public FunctionParamList(TLoadContext LoadContext)
    {
      // A parameter count is read first and then that many parameters, the same layout
      // SaveToStream writes.
      int ParamCount = LoadContext.BR.ReadInt32();
      for (int i = 0; i < ParamCount; i++)
      {
        Params.Add(new FunctionParam(LoadContext));
      }
    }

    public bool ContainsParam(string Name)
    {
      // Uses ordinal, case-sensitive string equality.
      return Params.FirstOrDefault(P => P.ParamName == Name) != null;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      // The overload without a variable collection cannot resolve parameter names, so it always
      // throws; code is produced through the overload below.
      throw new NotSupportedException("The parameter list needs the variable collection to produce code.");
    }

    internal void GetCode(TCSCompileContext Context, TVariableCollection Variables)
    {
      // Parameters are separated by ", ", with no separator before the first.
      for (int i = 0; i < Params.Count; i++)
      {
        if (i > 0)
        {
          Context.SB.Append(", ");
        }
        Params[i].GetCode(Context, Variables);
      }
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write(Params.Count);
      foreach (FunctionParam FP in Params)
      {
        FP.SaveToStream(BW, SaveContext);
      }
    }

    /// <summary>
    /// Does nothing, so visitors never descend into parameter declarations.
    /// </summary>
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {
    }
  }

  /// <summary>
  /// Always holds exactly LayoutCount layouts, each with one name per language.
  /// </summary>
  public class TLayoutList : List<TLayout>
  {
    /// <summary>
    /// Every constructor, loader and saver loops to this count, so with 6 layouts the stream and
    /// XML must carry 6 entries too.
    /// </summary>
    int LayoutCount = 6;

    public TLayoutList()
    {
      for (int i = 0; i < LayoutCount; i++)
      {
        // The defaults are "Layout 0" to "Layout 5", each with a single language entry, and only
        // the first one is active.
        this.Add(new TLayout("Layout " + i.ToString(), i == 0));
      }
    }

    public TLayoutList(TLoadContext LoadContext)
    {
      // The language count is stored once for the whole list and applies to every layout.
      int LanguageCount = LoadContext.BR.ReadInt32();
      for (int i = 0; i < LayoutCount; i++)
      {
        this.Add(new TLayout(LoadContext, LanguageCount));
      }
    }

    public void LoadFromXML(XmlElement Node, XmlDocument TransDoc)
    {
      // Existing layouts are discarded. The first LayoutCount child nodes are then read by
      // position, not by name.
      this.Clear();
      for (int i = 0; i < LayoutCount; i++)
      {
        this.Add(new TLayout(Node.ChildNodes[i] as XmlElement, TransDoc));
      }
    }

    public void SaveToXml(XmlNode CalcNode)
    {
      XmlNode Layouts = CalcNode.AppendChild(CalcNode.OwnerDocument.CreateElement("Layouts"));
      for (int i = 0; i < LayoutCount; i++)
      {
        base[i].SaveToXml(Layouts, i);
      }
    }

    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      // The first layout's name array sets the language count for all layouts. Every layout is
      // written with that many names, so none may have fewer entries than the first.
      int LanguageCount = this[0].Name.Length;
      BW.Write(LanguageCount);
      for (int i = 0; i < LayoutCount; i++)
      {
        base[i].SaveToStream(BW, LanguageCount);
      }
    }
  }

  /// <summary>
  /// One layout: an active flag and its name in each language, indexed by language.
  /// </summary>
  public class TLayout
  {
    public bool Active;
    public string[] Name;

    public TLayout(string Name0, bool _Active)
    {
      Active = _Active;
      Name = new string[] { Name0 };
    }

    public TLayout(XmlElement Node, XmlDocument TransDoc)
    {
      Active = CF.StrToBool(Node.Attributes["Active"].Value);
      Name = CF.LoadTranslatesFromXml(Node["Names"], TransDoc);
    }

    public TLayout(TLoadContext LoadContext, int LangCount)
    {
      Active = LoadContext.BR.ReadBoolean();
      Name = new string[LangCount];
      for (int i = 0; i < LangCount; i++)
      {
        Name[i] = LoadContext.BR.ReadString();
      }
    }

    public void SaveToStream(BinaryWriter BW, int LangCount)
    {
      BW.Write(Active);
      for (int i = 0; i < LangCount; i++)
      {
        BW.Write(Name[i]);
      }
    }

    public void SaveToXml(XmlNode LayoutsNode, int Index)
    {
      XmlElement LayoutNode = LayoutsNode.AppendChild(LayoutsNode.OwnerDocument.CreateElement("Layout")) as XmlElement;
      LayoutNode.SetAttribute("Active", CF.BoolToStr(Active));
      // The translation key is built from the position, so the third layout is stored under
      // "LAYOUT_2".
      CF.SaveTranslatesToXml(LayoutNode.AppendChild(LayoutsNode.OwnerDocument.CreateElement("Names")), true, "LAYOUT_" + Index.ToString(), Name);
    }
  }

  /// <summary>
  /// A physical unit: exponents of the seven SI base units, a factor relative to the SI
  /// combination, and a display label.
  /// </summary>
  public struct TUnit : IComparable
  {
    public SIUnit SI;
    public double Coef;
    public string Dim;

    public string Code
    {
      get
      {
        // Both dot glyphs used between factors in labels are turned into '*' for use in code.
        return Dim.Replace("•", "*").Replace("∙", "*");
      }
    }

    public TUnit(SIUnit _SI, double _Coef, string _Dim)
    {
      SI = _SI;
      Coef = _Coef;
      Dim = _Dim;
    }

    public TUnit(XmlNode N)
    {
      SI = new SIUnit(
        CF.StrToDouble(N.Attributes["m"].Value),
        CF.StrToDouble(N.Attributes["kg"].Value),
        CF.StrToDouble(N.Attributes["s"].Value),
        CF.StrToDouble(N.Attributes["A"].Value),
        CF.StrToDouble(N.Attributes["K"].Value),
        CF.StrToDouble(N.Attributes["cd"].Value),
        CF.StrToDouble(N.Attributes["mol"].Value));
      Coef = CF.StrToDouble(N.Attributes["Coef"].Value);
      Dim = N.Attributes["Dim"].Value;
    }

    public TUnit(TLoadContext LoadContext)
    {
      // From 42000 on, the exponents and coefficient are stored as doubles. Older streams store
      // them as single-precision floats.
      if (LoadContext.Version >= 42000)
      {
        SI = new SIUnit(
          LoadContext.BR.ReadDouble(),
          LoadContext.BR.ReadDouble(),
          LoadContext.BR.ReadDouble(),
          LoadContext.BR.ReadDouble(),
          LoadContext.BR.ReadDouble(),
          LoadContext.BR.ReadDouble(),
          LoadContext.BR.ReadDouble());
        Coef = LoadContext.BR.ReadDouble();
      }
      else
      {
        SI = new SIUnit(
          LoadContext.BR.ReadSingle(),
          LoadContext.BR.ReadSingle(),
          LoadContext.BR.ReadSingle(),
          LoadContext.BR.ReadSingle(),
          LoadContext.BR.ReadSingle(),
          LoadContext.BR.ReadSingle(),
          LoadContext.BR.ReadSingle());
        Coef = LoadContext.BR.ReadSingle();
        // A stored zero becomes 1, which also keeps Log10 below from receiving 0.
        if (Coef == 0)
        {
          Coef = 1d;
        }
        // Rounds away single-precision noise. For example, a float read as 0.30480000376 gives
        // Log10 of about -0.516, so 7 - (-0.516) rounds to 8 and Factor is 1e8. The product
        // 30480000.376 then rounds to 30480000, giving 0.3048.
        double Factor = Math.Pow(10d, Convert.ToInt32(Math.Round(7d - Math.Log10(Coef))));
        Coef = Math.Round(Coef * Factor) / Factor;
      }
      Dim = LoadContext.BR.ReadString();
    }

    /// <summary>
    /// Always writes doubles, as the 42000-and-later loader expects. A null label is saved as an
    /// empty string, so it loads back as "" and not null.
    /// </summary>
    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write(SI.m);
      BW.Write(SI.kg);
      BW.Write(SI.s);
      BW.Write(SI.A);
      BW.Write(SI.K);
      BW.Write(SI.cd);
      BW.Write(SI.mol);
      BW.Write(Coef);
      if (Dim != null)
      {
        BW.Write(Dim);
      }
      else
      {
        BW.Write("");
      }
    }

    public XmlNode SaveToXml(XmlNode VarCollection)
    {
      XmlElement U = VarCollection.AppendChild(VarCollection.OwnerDocument.CreateElement("Unit")) as XmlElement;
      U.SetAttribute("m", CF.DoubleToStr(SI.m, 6));
      U.SetAttribute("kg", CF.DoubleToStr(SI.kg, 6));
      U.SetAttribute("s", CF.DoubleToStr(SI.s, 6));
      U.SetAttribute("A", CF.DoubleToStr(SI.A, 6));
      U.SetAttribute("K", CF.DoubleToStr(SI.K, 6));
      U.SetAttribute("cd", CF.DoubleToStr(SI.cd, 6));
      U.SetAttribute("mol", CF.DoubleToStr(SI.mol, 6));
      U.SetAttribute("Coef", CF.DoubleToStr(Coef, 6));
      U.SetAttribute("Dim", Dim);
      return U;
    }

    /// <summary>
    /// Exponents add and coefficients multiply. For example, a unit with coefficient 1000 times one
    /// with coefficient 1 gives coefficient 1000, and the labels are joined with "∙".
    /// </summary>
    public static TUnit operator *(TUnit U1, TUnit U2)
    {
      return new TUnit(U1.SI * U2.SI, U1.Coef * U2.Coef, U1.Dim + "∙" + U2.Dim);
    }

    public static TUnit operator /(TUnit U1, TUnit U2)
    {
      // Exponents subtract and coefficients divide. For example, "km" with coefficient 1000 over
      // "h" with coefficient 3600 gives about 0.2778 and the label "km/h".
      return new TUnit(U1.SI / U2.SI, U1.Coef / U2.Coef, U1.Dim + "/" + U2.Dim);
    }

    public TUnit Pow(double E)
    {
      // Every exponent is multiplied by E and the coefficient is raised to E. For example, label
      // "cm" with coefficient 0.01 and m exponent 1 becomes m exponent 2, coefficient 0.0001, and
      // a label of "cm", "↑", "2", "←" joined; E is formatted with the current culture.
      return new TUnit(SI.Pow(E), Math.Pow(Coef, E), Dim + "↑" + E.ToString() + "←");
    }

    public override string ToString()
    {
      return Dim;
    }

    /// <summary>
    /// Orders units by label text alone, so units with equal labels but different coefficients
    /// compare as equal. Any object that is not a TUnit sorts before this unit.
    /// </summary>
    public int CompareTo(Object O)
    {
      if (O is TUnit)
      {
        return Dim.CompareTo(((TUnit)O).Dim);
      }
      else
      {
        return 1;
      }
    }
  }

  /// <summary>
  /// Exponents of the base units metre, kilogram, second, ampere, kelvin, candela and mole; all
  /// zero means dimensionless.
  /// </summary>
  public struct SIUnit
  {
    public double m;
    public double kg;
    public double s;
    public double A;
    public double K;
    public double cd;
    public double mol;

    public SIUnit(double _m, double _kg, double _s, double _A, double _K, double _cd, double _mol)
    {
      m = _m;
      kg = _kg;
      s = _s;
      A = _A;
      K = _K;
      cd = _cd;
      mol = _mol;
    }

    public static SIUnit Empty
    {
      get
      {
        return new SIUnit(0d, 0d, 0d, 0d, 0d, 0d, 0d);
      }
    }

    /// <summary>
    /// Multiplying units adds their exponent vectors, and dividing subtracts them.
    /// </summary>
    public static SIUnit operator *(SIUnit S1, SIUnit S2)
    {
      return new SIUnit(S1.m + S2.m, S1.kg + S2.kg, S1.s + S2.s, S1.A + S2.A, S1.K + S2.K, S1.cd + S2.cd, S1.mol + S2.mol);
    }

    public static SIUnit operator /(SIUnit S1, SIUnit S2)
    {
      return new SIUnit(S1.m - S2.m, S1.kg - S2.kg, S1.s - S2.s, S1.A - S2.A, S1.K - S2.K, S1.cd - S2.cd, S1.mol - S2.mol);
    }

    /// <summary>
    /// Compares each exponent exactly as doubles, so exponents reached by different arithmetic,
    /// such as 0.1 + 0.2 versus 0.3, count as different.
    /// </summary>
    public static bool operator ==(SIUnit S1, SIUnit S2)
    {
      return S1.m == S2.m && S1.kg == S2.kg && S1.s == S2.s && S1.A == S2.A && S1.K == S2.K && S1.cd == S2.cd && S1.mol == S2.mol;
    }

    public static bool operator !=(SIUnit S1, SIUnit S2)
    {
      return S1.m != S2.m || S1.kg != S2.kg || S1.s != S2.s || S1.A != S2.A || S1.K != S2.K || S1.cd != S2.cd || S1.mol != S2.mol;
    }

    public SIUnit Pow(double E)
    {
      // Raising a unit to a power scales every exponent. For example, m·s⁻² squared gives m
      // exponent 2 and s exponent -4.
      return new SIUnit(E * m, E * kg, E * s, E * A, E * K, E * cd, E * mol);
    }

    public override string ToString()
    {
      // Each exponent is shown with at most two decimals, so an exponent of 1/3 appears as 0.33.
      return "(" + m.ToString("0.##") + "; " + kg.ToString("0.##") + "; " + s.ToString("0.##") + "; " + A.ToString("0.##") + "; " + K.ToString("0.##") + "; " + cd.ToString("0.##") + "; " + mol.ToString("0.##") + ")";
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if (obj is SIUnit)
      {
        SIUnit S = (SIUnit)obj;
        return this.m == S.m && this.kg == S.kg && this.s == S.s && this.A == S.A && this.K == S.K && this.cd == S.cd && this.mol == S.mol;
      }
      return false;
    }
  }

  /// <summary>
  /// A variable of untyped object type, emitted as C# "dynamic" and always initialised to null in
  /// generated code.
  /// </summary>
  public class TObject : TVariable
  {
    private Object _DefaultValue;
    public override Object DefaultValue
    {
      // The getter returns null whatever was set. The value passed to the setter is kept in
      // _DefaultValue and is seen only through ValueType.
      get
      {
        return null;
      }
      set
      {
        _DefaultValue = value;
        NotifyPropertyChanged("DefaultValue");
      }
    }

    public override eOpType VariableType
    {
      get { return eOpType.Object; }
    }

    /// <summary>
    /// Gives the runtime type name of the stored value, or "null" when none has been set.
    /// </summary>
    public String ValueType
    {
      get
      {
        if (_DefaultValue == null)
        {
          return "null";
        }
        return _DefaultValue.GetType().Name;
      }
    }

    public TObject(String _Name)
    {
      Name = _Name;
    }

    public TObject(XmlNode N, XmlDocument TransDoc)
      : base(N, TransDoc)
    {
    }

    public TObject(TLoadContext LoadContext)
      : base(LoadContext)
    {
    }

    /// <summary>
    /// Each flag adds one part. With all flags set, a variable named total emits "public dynamic
    /// total = null;" plus a newline, the modifier lower-cased from its enum name.
    /// </summary>
    internal override void GetCode(TCSCompileContext Context, bool AddModifier, bool AddType, bool Value, bool Semicolon)
    {
      if (AddModifier)
      {
        Context.SB.Append(Modifier.ToString().ToLower() + " ");
      }
      if (AddType)
      {
        Context.SB.Append("dynamic ");
      }
      Context.SB.Append(Name);
      if (Value)
      {
        Context.SB.Append(" = null");
      }
      if (Semicolon)
      {
        Context.SB.Append(";");
        Context.SB.AppendLine();
      }
    }

    public override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      // The variable-kind tag is written before the shared variable data.
      BW.Write((int)eVariableType.Object);
      base.SaveToStream(BW, SaveContext);
    }

    internal override XmlNode SaveToXml(XmlNode VarCollection, TXMLSaveContext SaveContext)
    {
      XmlElement V = base.SaveToXml(VarCollection, SaveContext) as XmlElement;
      V.SetAttribute("Type", "Object");
      return V;
    }

    /// <summary>
    /// Values pass through unchanged, since an object variable accepts any value.
    /// </summary>
    public override object ConvertValue(object Value)
    {
      return Value;
    }

    /// <summary>
    /// By default only the name is copied. FullClone also copies ESA_ID and makes new arrays for
    /// Description and LocalNames, so the clone can change those arrays without touching the
    /// original's.
    /// </summary>
    public override TVariable Clone(bool FullClone)
    {
      TObject MyClone = new TObject(Name);
      if (FullClone)
      {
        MyClone.ESA_ID = ESA_ID;
        MyClone.Description = Description.Clone() as string[];
        MyClone.LocalNames = LocalNames.Clone() as string[];
      }
      return MyClone;
    }
  }
}
