/*
 * Defines the instruction nodes of an interpreted script language: return, switch with its cases,
 * if, counted for, foreach, and a fixed text output component. Each instruction can run
 * (Calculate), run while laying out drawn components (DrawBMP), emit equivalent C# source into
 * Context.SB (GetCode), write itself to a binary stream as a tag followed by its parts
 * (SaveToStream), and pass a visitor through its children (Visit). The flow schema needs
 * GetSchemaSize to run before DrawSchema, because drawing reads the InstInfo.SchemaSize values
 * that sizing stores. Control leaves nested instructions through Context.Flag: Return sets it, and
 * both loops consume Break and Next but stop and keep Exit, Return and Restart for the code around
 * them.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml;

namespace Ralnotec
{
  // ####################################
  // ####       TCommandOutput       ####
  // ####################################
  public class TCommandOutput : IVisualComponent
  {
    /// <summary>
    /// Fixed text that is drawn on the bitmap and written as the XML element's inner text.
    /// </summary>
    public string Message;

    public TCommandOutput(string _Message)
    {
      Message = _Message;
    }

    /// <summary>
    /// Nothing is computed here, because the message is fixed when the object is constructed.
    /// </summary>
    void IVisualComponent.Calculate(TContext Context)
    { }

    void IVisualComponent.DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent Container)
    {
      // The text is measured before drawing so that SizeStack can grow to cover the whole box:
      // Width from X, and Up plus Down from Y.
      VCSize VCS = CF.GetTextSize(Container.Settings[ActiveSet].Style.Font2, Message);
      Context.SizeStack.Enlarge(Container.X, Container.Y, Container.X + VCS.Width, Container.Y + VCS.Up + VCS.Down);
      // Shifting Y by VCS.Up keeps the drawn text inside the box that was just added to SizeStack,
      // which spans Container.Y to Y + Up + Down.
      CF.DrawText(Context.MF, Container.Settings[ActiveSet].Style.Font2, Message, Container.X, Container.Y + VCS.Up, CF.BlackBrush.Value);
    }

    void IVisualComponent.ExportToXML(TContext Context, int ActiveSet, int Language, XmlElement E)
    { E.InnerText = Message; }

    /// <summary>
    /// Nothing is done here, and VisitorAction is not even called for this component.
    /// </summary>
    void IVisualComponent.Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    { }

    void IVisualComponent.GetSchemaSize(Font F, TContainer Container)
    {
      Container.InstInfo.SchemaSize = new TSchemaSize("Command", F);
    }

    void IVisualComponent.DrawSchema(Graphics G, Font F, float X, float Y, TContainer Container)
    {
      Container.DrawSchema(G, F, X, Y, "Command");
    }
  }


  /// <summary>
  /// Evaluates its expression, stores the value as the result of the function run on top of
  /// Context.FunctionRuns, and sets Context.Flag to Return so that the FOR and FOREACH loops below
  /// stop at once.
  /// </summary>
  public class Return : Instruction
  {
    TSDFExpression E;                                                         // The expression inside the Return statement

    /// <summary>
    /// E.Result holds the value from the last GetResult call, so this text is meaningful only after
    /// Calculate or DrawBMP has run.
    /// </summary>
    public override string TraceDescription
    { get { return "Return = " + CF.ObjectToCompString(E.Result, eOpType.Undefined); } }

    public Return(int _CodeLine, TSDFExpression _E)
    {
      CodeLine = _CodeLine;
      E = _E;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      Context.SB.Append("return ");
      E.GetCode(Context);
      Context.SB.AppendLine(";");
    }

    /// <summary>
    /// The write order is tag, code line, then expression, and the reading side must consume them
    /// in that order.
    /// </summary>
    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOpTag.Return);
      BW.Write(CodeLine);
      E.SaveToStream(BW, SaveContext);
    }

    public override void Calculate(TContext Context)
    {
      E.GetResult(Context);
      Context.FunctionRuns.Peek().Result = E.Result;
      Context.Flag = eInstFlag.Return;
    }

    /// <summary>
    /// Nothing is drawn here, and PrevVC is returned unchanged so the next instruction is placed
    /// after the same component.
    /// </summary>
    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      E.GetResult(Context);
      Context.FunctionRuns.Peek().Result = E.Result;
      Context.Flag = eInstFlag.Return;
      return PrevVC;
    }

    /// <summary>
    /// Pushing this node lets the visitor see the chain of ancestors, and the pop keeps Parents
    /// balanced whatever the action returns. Children are visited only when the action returns
    /// true.
    /// </summary>
    public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      if (VisitorAction(this, Parents, ActionParams))
      {
        E.Visit(VisitorAction, Parents, Visited, ActionParams);
      }
      Parents.Pop();
    }
  }


  /// <summary>
  /// Picks the first case whose value compares equal to the switcher (CF.Compare with argument 6
  /// returns 0), runs that case's list without falling through, and runs Default when no case
  /// matches.
  /// </summary>
  public class SWITCH : Instruction
  {
    internal PrimaryExpression Switcher;
    internal CaseList Cases;
    internal InstructionList Default;

    public SWITCH(int _CodeLine, PrimaryExpression _Switcher, CaseList _Cases, InstructionList _Default)
    {
      CodeLine = _CodeLine;
      Switcher = _Switcher;
      Cases = _Cases;
      // A missing default becomes an empty list, so later code can read
      // Default.Instructions.Length and call Default without checking for null.
      if (_Default != null) Default = _Default;
      else Default = new InstructionList();
    }

    /// <summary>
    /// There are three ways to translate. An int switch is used when every case value is an integer
    /// literal, and a string switch when the first case is a string literal. Otherwise an if/else
    /// chain using the same CF.Compare call as Calculate is emitted. With no cases, only a
    /// non-empty default body is written, and it is written without any condition.
    /// </summary>
    internal override void GetCode(TCSCompileContext Context)
    {
      if (Cases.Cases.Count > 0)
      {
        if (CasesAreInteger())
        {
          // The switcher goes through Convert.ToInt32 so that a non-int numeric value can match
          // the int case labels; for example, a switcher of 2.0 becomes 2.
          Context.SB.Append("switch((int)Convert.ToInt32(");
          Switcher.GetCode(Context);
          Context.SB.AppendLine(")) {");
          foreach (Case _Case in Cases)
            _Case.GetCode(Context);
          // The default label is written only when it has instructions, and it ends with break as
          // C# requires.
          if (Default.Instructions.Length > 0)
          {
            Context.SB.AppendLine("default: { ");
            Default.GetCode(Context);
            Context.SB.AppendLine("break; }");
          }
          Context.SB.AppendLine("}");
          return;
        }

        // Only the first case's expression decides this path. The switcher is turned into a string
        // with ToString so it can match string labels.
        if (Cases.Cases[0].E is StringLiteral)
        {
          Context.SB.Append("switch((string)(");
          Switcher.GetCode(Context);
          Context.SB.AppendLine(".ToString())) {");
          foreach (Case _Case in Cases)
            _Case.GetCode(Context);
          if (Default.Instructions.Length > 0)
          {
            Context.SB.AppendLine("default: { ");
            Default.GetCode(Context);
            Context.SB.AppendLine("break; }");
          }
          Context.SB.AppendLine("}");
        }
        else
        {
          // Each case emits "if (CF.Compare(switcher, value, 6)==0) { ... } else". Two cases A and
          // B with no default become if(A){..} else if(B){..} else { }. The switcher code is
          // repeated in each test, so the generated code evaluates it once per case.
          foreach (Case _Case in Cases)
          {
            Context.SB.Append("if (CF.Compare(");
            Switcher.GetCode(Context);
            Context.SB.Append(", ");
            _Case.E.GetCode(Context);
            Context.SB.AppendLine(", 6)==0) {");
            _Case.Instructions.GetCode(Context);
            Context.SB.AppendLine("} else");
          }
          if (Default.Instructions.Length > 0)
          {
            Context.SB.AppendLine("{");
            Default.GetCode(Context);
            Context.SB.AppendLine("}");
          }
          else
            Context.SB.AppendLine("{ }");
        }
      }
      else if (Default.Instructions.Length > 0)
      {
        Context.SB.AppendLine("// switch contains only default branch");
        Default.GetCode(Context);
      }
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOpTag.Switch);
      BW.Write(CodeLine);
      Switcher.SaveToStream(BW, SaveContext);
      Cases.SaveToStream(BW, SaveContext);
      Default.SaveToStream(BW, SaveContext);
    }

    /// <summary>
    /// The switcher is evaluated once, and case values are evaluated in list order only until the
    /// first match. If two cases hold the same value, only the earlier one can run.
    /// </summary>
    public override void Calculate(TContext Context)
    {
      Switcher.GetResult(Context);
      foreach (Case _Case in Cases)
      {
        if (CF.Compare(Switcher.Result, _Case.E.GetResult(Context), 6) == 0)
        {
          _Case.Instructions.Calculate(Context);
          return;
        }
      }
      Default.Calculate(Context);
    }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      Switcher.GetResult(Context);
      foreach (Case _Case in Cases)
      {
        if (CF.Compare(Switcher.Result, _Case.E.GetResult(Context), 6) == 0)
        {
          return _Case.Instructions.DrawBMP(Context, ActiveSet, Language, PrevVC);
        }
      }
      return Default.DrawBMP(Context, ActiveSet, Language, PrevVC);
    }

    /// <summary>
    /// Only each case's instruction list is visited, not its value expression; Case.Visit is empty,
    /// so the lists are reached directly.
    /// </summary>
    public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      if (VisitorAction(this, Parents, ActionParams))
      {
        Switcher.Visit(VisitorAction, Parents, Visited, ActionParams);
        foreach (Case _Case in Cases)
          _Case.Instructions.Visit(VisitorAction, Parents, Visited, ActionParams);
        Default.Visit(VisitorAction, Parents, Visited, ActionParams);
      }
      Parents.Pop();
    }

    private static bool SwitchCompare(object O1, object O2)
    {
      return CF.Compare(O1, O2, 6) == 0;
    }

    /// <summary>
    /// Returns true only if every case value is a NumericLiteral whose Result is a boxed int, so a
    /// literal such as 1.5 gives false. GetCode calls this only when at least one case exists.
    /// </summary>
    private bool CasesAreInteger()
    {
      foreach (Case _Case in Cases.Cases)
        if (!(_Case.E is NumericLiteral && (_Case.E as NumericLiteral).Result is int))
          return false;
      return true;
    }

    /// <summary>
    /// Cases sit side by side with a 3-unit gap between them, and a non-empty default is added as a
    /// last column. For example, case widths of 40 and 60 give 40 + 60 + 3 = 103, and a default of
    /// width 20 gives 103 + 20 + 3 = 126. The height is the tallest column plus 23 for the header.
    /// </summary>
    public override void GetSchemaSize(Font F)
    {
      float Width, Height;

      foreach (Object O in Cases)
        ((Case)O).Instructions.GetSchemaSize(F);
      Width = Cases.Cases.Sum(C => C.Instructions.InstInfo.SchemaSize.Width) + 3f * (Cases.Cases.Count - 1);
      Height = Cases.Cases.Count > 0 ? Cases.Cases.Max(C => C.Instructions.InstInfo.SchemaSize.Height) : 0f;
      if (Default.Instructions.Length > 0)
      {
        Default.GetSchemaSize(F);
        Width =  Width + Default.InstInfo.SchemaSize.Width + 3f;
        Height = Math.Max(Height, Default.InstInfo.SchemaSize.Height);
      }
      else
        Default.InstInfo.SchemaSize = new TSchemaSize(0, 0, 0);

      // The width is split evenly, so the schema is centred on the X that DrawSchema receives.
      InstInfo.SchemaSize = new TSchemaSize(Width / 2, Width / 2, Height + 23f);
    }

    public override void DrawSchema(Graphics G, Font F, float X, float Y)
    {
      // The code line number is centred on X and placed vertically inside the 20-unit-high header.
      SizeF sz = CF.MeasureText(CodeLine.ToString(), F); 
      G.DrawString(CodeLine.ToString(), F, CF.BlackBrush.Value, X - sz.Width / 2, Y + (20 - sz.Height) / 2);
      // These four lines draw the header trapezoid: a top edge 20 wide, a bottom edge 40 wide, and
      // a height of 20.
      G.DrawLine(CF.BlackPen.Value, X - 10, Y, X + 10, Y);
      G.DrawLine(CF.BlackPen.Value, X - 10, Y, X - 20, Y + 20);
      G.DrawLine(CF.BlackPen.Value, X - 20, Y + 20, X + 20, Y + 20);
      G.DrawLine(CF.BlackPen.Value, X + 10, Y, X + 20, Y + 20);

      // Xs is a cursor that starts at the schema's left edge. Left and Right record the outermost
      // branch anchors, so the joining bars span only from the first column to the last.
      float Xs = X - InstInfo.SchemaSize.Left, 
            UYs = Y + 20,
            LYs = Y + InstInfo.SchemaSize.Height,
            Left = X,
            Right = X;
      foreach (Case _Case in Cases)
      {
        // The cursor moves by a column's Left to reach its anchor, the column is drawn, and the
        // cursor then moves by its Right plus 3. For example, with X = 100 and a total Left of
        // 51.5, a case with Left 20 and Right 20 is anchored at 68.5, and the next column starts
        // at 91.5.
        Xs = Xs + _Case.Instructions.InstInfo.SchemaSize.Left;
        Left = Math.Min(Left, Xs);
        Right = Math.Max(Right, Xs);
        _Case.Instructions.DrawSchema(G, F, Xs, UYs);
        // A connector runs from the bottom of the column down to the shared lower bar, so shorter
        // columns still reach LYs.
        G.DrawLine(CF.BlackPen.Value, Xs, 
                                      UYs + _Case.Instructions.InstInfo.SchemaSize.Height, 
                                      Xs,
                                      LYs);
        Xs = Xs + _Case.Instructions.InstInfo.SchemaSize.Right + 3;
      }
      if (Default.Instructions.Length > 0)
      {
        Xs = Xs + Default.InstInfo.SchemaSize.Left;
        Left = Math.Min(Left, Xs);
        Right = Math.Max(Right, Xs);
        Default.DrawSchema(G, F, Xs, UYs);
        G.DrawLine(CF.BlackPen.Value, Xs,
                                      UYs + Default.InstInfo.SchemaSize.Height,
                                      Xs,
                                      LYs);
      }
      // The bars join all column anchors at the top (UYs) and bottom (LYs). With a single column
      // they collapse to a point, unless X lies outside it.
      G.DrawLine(CF.BlackPen.Value, Left, UYs, Right, UYs);
      G.DrawLine(CF.BlackPen.Value, Left, LYs, Right, LYs);
    }
  }


  /// <summary>
  /// Holds one switch case: a value expression and the instructions run when it matches. Visit is
  /// empty because SWITCH visits Instructions itself.
  /// </summary>
  public class Case : TOperation
  {
    public TSDFExpression E;
    public InstructionList Instructions;

    public Case(TSDFExpression _E, InstructionList _Instructions)
    {
      E = _E;
      Instructions = _Instructions;
    }

    /// <summary>
    /// A numeric literal is written through Convert.ToInt32, so a double literal of 3.0 prints as
    /// "3" and fits the int switch that SWITCH emits. Other values, such as string literals, emit
    /// their own code. Each case body is braced and ends with break, so there is no fall-through.
    /// </summary>
    internal override void GetCode(TCSCompileContext Context)
    {
      Context.SB.Append("case ");
      if (E is NumericLiteral)
        Context.SB.Append(Convert.ToInt32((E as NumericLiteral).Result).ToString());
      else
        E.GetCode(Context);
      Context.SB.AppendLine(": {");
      Instructions.GetCode(Context);
      Context.SB.AppendLine("break; }");
    }

    /// <summary>
    /// No code line is written for a case; the layout is tag, value expression, then instructions.
    /// </summary>
    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOpTag.Case);
      E.SaveToStream(BW, SaveContext);
      Instructions.SaveToStream(BW, SaveContext);
    }

    public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {}
  }


  /// <summary>
  /// An ordered list of cases. Order matters, because SWITCH runs the first case that matches.
  /// </summary>
  public class CaseList : TOperation
  {
    public List<Case> Cases;

    public CaseList()
    {
      Cases = new List<Case>();
    }

    /// <summary>
    /// Reads a count and then loads that many operations through Loader.LoadOp, in the order
    /// SaveToStream wrote them after the tag. Because of the 'as' cast, a loaded operation that is
    /// not a Case is stored as null.
    /// </summary>
    public CaseList(TLoadContext LoadContext)
    {
      Cases = new List<Case>();
      int Count = LoadContext.BR.ReadInt32();
      for (int i = 0; i < Count; i++)
        Cases.Add(Loader.LoadOp(LoadContext) as Case);
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOpTag.CaseList);
      BW.Write(Cases.Count);
      foreach (Case Case in Cases)
        Case.SaveToStream(BW, SaveContext);
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      foreach (Case Case in Cases) Case.GetCode(Context);
    }

    public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    { }

    public void AddCase(Case C)
    {
      Cases.Add(C);
    }

    /// <summary>
    /// This public GetEnumerator lets foreach run over a CaseList directly. Items come out as
    /// object, and each loop casts them to Case.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return Cases.GetEnumerator();
    }
  }


  /// <summary>
  /// Runs TrueBranch when the condition converts to true, and FalseBranch otherwise. Unlike SWITCH,
  /// the constructor keeps FalseBranch as given, and every method reads it directly, so an absent
  /// else must be passed as an empty list.
  /// </summary>
  public class IF : Instruction
  {
    public TSDFExpression Condition;
    public InstructionList TrueBranch;
    public InstructionList FalseBranch;

    /// <summary>
    /// Shows the condition value left by the last evaluation.
    /// </summary>
    public override string TraceDescription
    { get { return "IF(" + CF.ObjectToString(Condition.Result, eOpType.Undefined) + ")"; } }

    public IF(int _CodeLine, TSDFExpression _Condition, InstructionList _TrueBranch, InstructionList _FalseBranch)
    {
      CodeLine = _CodeLine;
      Condition = _Condition;
      TrueBranch = _TrueBranch;
      FalseBranch = _FalseBranch;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      Context.SB.Append("if(");
      Condition.GetCode(Context);
      Context.SB.AppendLine(") {");
      TrueBranch.GetCode(Context);
      // The else part is emitted only when the false branch has instructions.
      if (FalseBranch.Instructions.Length > 0)
      {
        Context.SB.AppendLine("} else {");
        FalseBranch.GetCode(Context);
      }
      Context.SB.AppendLine("}");
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOpTag.If);
      BW.Write(CodeLine);
      Condition.SaveToStream(BW, SaveContext);
      TrueBranch.SaveToStream(BW, SaveContext);
      FalseBranch.SaveToStream(BW, SaveContext);
    }

    public override void Calculate(TContext Context)
    {
      Condition.GetResult(Context);
      // Convert.ToBoolean treats any non-zero number as true. A string must read "True" or
      // "False", otherwise it throws.
      if (Convert.ToBoolean(Condition.Result))
        TrueBranch.Calculate(Context);
      else
        FalseBranch.Calculate(Context);
    }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      Condition.GetResult(Context);
      if (Convert.ToBoolean(Condition.Result))
        return TrueBranch.DrawBMP(Context, ActiveSet, Language, PrevVC);
      else
        return FalseBranch.DrawBMP(Context, ActiveSet, Language, PrevVC);
    }

    /// <summary>
    /// The false branch is placed to the left of the diamond and the true branch to the right, each
    /// 20 units past the diamond's centre. For example, true and false widths of 50 and 30 with
    /// heights of 40 and 60 give a left of 50, a right of 70 and a height of 60 + 23 = 83.
    /// </summary>
    public override void GetSchemaSize(Font F)
    {
      TrueBranch.GetSchemaSize(F);
      FalseBranch.GetSchemaSize(F);
      InstInfo.SchemaSize = new TSchemaSize(FalseBranch.InstInfo.SchemaSize.Width + 20,
                                            TrueBranch.InstInfo.SchemaSize.Width + 20,
                                            Math.Max(TrueBranch.InstInfo.SchemaSize.Height, FalseBranch.InstInfo.SchemaSize.Height) + 23f);
    }

    public override void DrawSchema(Graphics G, Font F, float X, float Y)
    {
      // A width of 0 makes GDI+ draw single-pixel lines. The diamond is 40 by 40, with its top
      // corner at (X, Y), and the code line number sits at its centre.
      Color Color = GetSchemaRectColor();
      Pen Pen = new Pen(Color, 0);
      SolidBrush Brush = new SolidBrush(Color);
      SizeF Size = CF.MeasureText(CodeLine.ToString(), F);
      G.DrawString(CodeLine.ToString(), F, Brush, X - Size.Width / 2, Y + 20 - Size.Height / 2);
      G.DrawLine(Pen, X, Y, X - 20, Y + 20);
      G.DrawLine(Pen, X, Y, X + 20, Y + 20);
      G.DrawLine(Pen, X, Y + 40, X - 20, Y + 20);
      G.DrawLine(Pen, X, Y + 40, X + 20, Y + 20);

      // Each branch anchor is offset by the branch's extent toward the diamond, so a branch column
      // never overlaps the diamond. For example, a false branch whose Right is 15 is anchored at X
      // - 35.
      float Left = X - 20 - FalseBranch.InstInfo.SchemaSize.Right,
            Right = X + 20 + TrueBranch.InstInfo.SchemaSize.Left,
            UpperY = Y + 23,
            LowerY = Y + InstInfo.SchemaSize.Height;
      // The true path runs right from the diamond's right corner to its anchor, down to UpperY,
      // through the branch, and then down from the branch's bottom to LowerY.
      G.DrawLine(Pen, X + 20, Y + 20, Right, Y + 20);
      G.DrawLine(Pen, Right, Y + 20, Right, UpperY);
      TrueBranch.DrawSchema(G, F, Right, Y + 20);
      G.DrawLine(Pen, Right, UpperY + TrueBranch.InstInfo.SchemaSize.Height, Right, LowerY);
      // With a false branch, the mirrored path is drawn and a bar joins both columns at LowerY.
      // Without one, the path drops straight from the diamond's bottom corner and turns right to
      // meet the true column.
      if (FalseBranch.Instructions.Length > 0)
      {
        G.DrawLine(Pen, X - 20, Y + 20, Left, Y + 20);
        G.DrawLine(Pen, Left, Y + 20, Left, UpperY);
        FalseBranch.DrawSchema(G, F, Left, Y + 20);
        G.DrawLine(Pen, Left, UpperY + FalseBranch.InstInfo.SchemaSize.Height, Left, LowerY);
        G.DrawLine(Pen, Left, LowerY, Right, LowerY);
      }
      else
      {
        G.DrawLine(Pen, X, Y + 40, X, LowerY);
        G.DrawLine(Pen, X, LowerY, Right, LowerY);
      }
    }

    public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      if (VisitorAction(this, Parents, ActionParams))
      {
        Condition.Visit(VisitorAction, Parents, Visited, ActionParams);
        TrueBranch.Visit(VisitorAction, Parents, Visited, ActionParams);
        FalseBranch.Visit(VisitorAction, Parents, Visited, ActionParams);
      }
      Parents.Pop();
    }
  }


  public class FOR : Instruction
  {
    /// <summary>
    /// Index is the loop variable. Iterator is the step instruction, which runs after each pass of
    /// the body.
    /// </summary>
    public VarPointer Index;
    public TSDFExpression InitValue;
    public TSDFExpression Condition;
    public Instruction Iterator;
    public InstructionList Instructions;

    /// <summary>
    /// A single container belongs to each FOR node. It is repositioned on every pass and given to
    /// the body as its container, so all passes and any re-entry of this node share it.
    /// </summary>
    private VisualComponent VC = new VisualComponent() { Settings = new TVCSetting(0, 0) };

    // FOR Constructor used by Export and by some Genetic Algorithms
    public FOR(int _CodeLine, VarPointer _Index, TSDFExpression _Start, TSDFExpression _End, InstructionList _Instructions)
    {
      CodeLine = _CodeLine;
      Index = _Index;
      InitValue = _Start;
      // The test and step follow from the bounds. If IsRising judges the range ascending, the test
      // is Index <= End and the step is NumOpAddR on Index. For example, start 1 and end 10 take
      // this branch.
      if (IsRising(_Start, _End))
      {
        Condition = new BoolOpLessOrEqual(Index, _End);
        Iterator = new TContainer(0, new NumOpAddR(Index), "", TVCSetting.Default);
      }
      else
      {
        // When the direction cannot be settled here (for example, start 10 and end 1, or an end
        // that cannot be evaluated), OE_CondExpression keyed on Start < End picks between the
        // ascending and descending test and step at run time.
        Condition = new OE_CondExpression(new BoolOpLess(_Start, _End),
                                                    new BoolOpLessOrEqual(Index, _End),
                                                    new BoolOpGreaterOrEqual(Index, _End));
        Iterator = new TContainer(0, new OE_CondExpression(new BoolOpLess(_Start, _End),
                                                                   new NumOpAddR(Index),
                                                                   new NumOpSubtractR(Index)), "", TVCSetting.Default);
      }
      Instructions = _Instructions;
    }

    // FOR Constructor used by Parser
    public FOR(int _CodeLine, VarPointer _Index, TSDFExpression _InitValue, TSDFExpression _Condition, Instruction _Iterator, InstructionList _Instructions)
    {
      CodeLine = _CodeLine;
      Index = _Index;
      InitValue = _InitValue;
      Condition = _Condition;
      Iterator = _Iterator;
      Instructions = _Instructions;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      // Writes "for(index = init; condition; step) {body}". The step written depends on the kind
      // of the Iterator instruction.
      Context.SB.Append("for(");
      Index.GetCode(Context);
      Context.SB.Append(" = ");
      InitValue.GetCode(Context);
      Context.SB.Append("; ");
      Condition.GetCode(Context);
      Context.SB.Append("; ");
      // The iterator must be a TAssignment, written as "left=right", or a TContainer or TCommand,
      // whose expression is emitted directly.
      if (Iterator is TAssignment)
      {
        (Iterator as TAssignment).Left.GetCode(Context);
        Context.SB.Append("=");
        (Iterator as TAssignment).Right.GetCode(Context);
      }
      else if (Iterator is TCommand)
        (Iterator as TCommand).E.GetCode(Context);
      else
        (Iterator as TContainer).Content.GetCode(Context);
      Context.SB.AppendLine(") {");
      Instructions.GetCode(Context);
      Context.SB.AppendLine("}");
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      // The write order is tag, code line, index, init, condition, step, then body, and loading
      // must follow the same order.
      BW.Write((int)eOpTag.For);
      BW.Write(CodeLine);
      Index.SaveToStream(BW, SaveContext);
      InitValue.SaveToStream(BW, SaveContext);
      Condition.SaveToStream(BW, SaveContext);
      Iterator.SaveToStream(BW, SaveContext);
      Instructions.SaveToStream(BW, SaveContext);
    }

    /// <summary>
    /// The init value is assigned once. The condition is tested before every pass, including the
    /// first, so the body can run zero times.
    /// </summary>
    public override void Calculate(TContext Context)
    {
      Index.SetValue(Context, InitValue.GetResult(Context));
      while (Convert.ToBoolean(Condition.GetResult(Context)))
      {
        if (Context.ExtendedInfo)
        {   // Used for Tracer
          Context.Trace.PushIteration(Instructions, Convert.ToDouble(Index.GetResult(Context)));
          Instructions.Calculate(Context);
          Context.Trace.PopInst(Instructions);
        }
        else
          Instructions.Calculate(Context);    // Normal iteration
        // Break is reset to Proceed and the loop ends. Next is reset and the loop continues with
        // the step, as continue does. Exit, Return and Restart end the loop but keep the flag, so
        // the enclosing code sees it.
        switch (Context.Flag)
        {
          case eInstFlag.Break:
            Context.Flag = eInstFlag.Proceed;
            return;
          case eInstFlag.Exit:
            return;
          case eInstFlag.Next:
            Context.Flag = eInstFlag.Proceed;
            break;
          case eInstFlag.Return:
            return;
          case eInstFlag.Restart:
            return;
          case eInstFlag.Proceed:
            break;
        }
        // The step also runs after a Next flag, so continuing still advances Index.
        Iterator.Calculate(Context);
      }
    }

    /// <summary>
    /// Follows the same loop as Calculate. On each pass the shared VC is placed after the last
    /// component, so the passes are laid out one after another. The body's last component becomes
    /// PrevVC for the next pass and is returned at the end.
    /// </summary>
    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      Index.SetValue(Context, InitValue.GetResult(Context));
      while (Convert.ToBoolean(Condition.GetResult(Context)))
      {
        VC.ReCalculatePosition(Context, PrevVC, ActiveSet);
        if (Context.ExtendedInfo)
        {
          Context.Trace.PushIteration(Instructions, Convert.ToDouble(Index.GetResult(Context)));
          PrevVC = Instructions.DrawBMP(Context, ActiveSet, Language, VC);
          Context.Trace.PopInst(Instructions);
        }
        else
          PrevVC = Instructions.DrawBMP(Context, ActiveSet, Language, VC);
        switch (Context.Flag)
        {
          case eInstFlag.Break:
            Context.Flag = eInstFlag.Proceed;
            return PrevVC;
          case eInstFlag.Exit:
            return PrevVC;
          case eInstFlag.Next:
            Context.Flag = eInstFlag.Proceed;
            break;
          case eInstFlag.Return:
            return PrevVC;
          case eInstFlag.Restart:
            return PrevVC;
          case eInstFlag.Proceed:
            break;
        }
        // The step runs through Calculate rather than DrawBMP, so it draws nothing.
        Iterator.Calculate(Context);
      }
      return PrevVC;
    }

    public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      if (VisitorAction(this, Parents, ActionParams))
      {
        Index.Visit(VisitorAction, Parents, Visited, ActionParams);
        InitValue.Visit(VisitorAction, Parents, Visited, ActionParams);
        Condition.Visit(VisitorAction, Parents, Visited, ActionParams);
        Iterator.Visit(VisitorAction, Parents, Visited, ActionParams);
        Instructions.Visit(VisitorAction, Parents, Visited, ActionParams);
      }
      Parents.Pop();
    }

    /// <summary>
    /// Nothing extends to the left. The body sits to the right at an offset of 20, so a body of
    /// width 50 and height 40 gives (0, 70, 63).
    /// </summary>
    public override void GetSchemaSize(Font F)
    {
      Instructions.GetSchemaSize(F);
      InstInfo.SchemaSize = new TSchemaSize(0, Instructions.InstInfo.SchemaSize.Width + 20, Instructions.InstInfo.SchemaSize.Height + 23);
    }

    public override void DrawSchema(Graphics G, Font F, float X, float Y)
    {
      SizeF Size = CF.MeasureText(CodeLine.ToString(), F);
      G.DrawString(CodeLine.ToString(), F, CF.BlackBrush.Value, X - Size.Width / 2, Y + 20 - Size.Height / 2);
      // These six lines draw a hexagon 40 wide and 40 tall, centred on X, with the code line
      // number inside it.
      G.DrawLine(CF.BlackPen.Value, X - 10, Y, X + 10, Y);
      G.DrawLine(CF.BlackPen.Value, X - 10, Y + 40, X + 10, Y + 40);
      G.DrawLine(CF.BlackPen.Value, X - 10, Y, X - 20, Y + 20);
      G.DrawLine(CF.BlackPen.Value, X - 10, Y + 40, X - 20, Y + 20);
      G.DrawLine(CF.BlackPen.Value, X + 10, Y, X + 20, Y + 20);
      G.DrawLine(CF.BlackPen.Value, X + 10, Y + 40, X + 20, Y + 20);
      float Right = X + 20 + Instructions.InstInfo.SchemaSize.Left,
            UY = Y + 23,
            LY = Y + InstInfo.SchemaSize.Height;
      // The body is drawn to the right of the hexagon. A return path drops from the hexagon's
      // bottom corner to LY and turns right to meet the body's column.
      G.DrawLine(CF.BlackPen.Value, X + 20, Y + 20, Right, Y + 20);
      G.DrawLine(CF.BlackPen.Value, Right, Y + 20, Right, UY);
      Instructions.DrawSchema(G, F, Right, Y + 20);
      G.DrawLine(CF.BlackPen.Value, Right, UY + Instructions.InstInfo.SchemaSize.Height, Right, LY);
      G.DrawLine(CF.BlackPen.Value, X, Y + 40, X, LY);
      G.DrawLine(CF.BlackPen.Value, X, LY, Right, LY);
    }

    /// <summary>
    /// Both bounds are evaluated with a null context, so only expressions that need no context,
    /// such as literals, yield a value. Any exception turns that bound into NaN.
    /// </summary>
    private bool IsRising(TSDFExpression Start, TSDFExpression End)
    {
      double StartValue;
      try
      {
        StartValue = Convert.ToDouble(Start.GetResult(null));
      }
      catch
      {
        StartValue = double.NaN;
      }
      double EndValue;
      try
      {
        EndValue = Convert.ToDouble(End.GetResult(null));
      }
      catch
      {
        EndValue = double.NaN;
      }
      // Any comparison with NaN is false. So 1 to 10 returns true here, a start of 0 or 1 with an
      // unknown end is treated as rising, and an unknown start, or a start of 5 with an unknown
      // end, returns false.
      if (StartValue <= EndValue)
        return true;
      if (StartValue == 0 && double.IsNaN(EndValue))
        return true;
      if (StartValue == 1)
      {  // For non deterministic EndValue
        if (double.IsNaN(EndValue))  // For indeterminacy, assume rising
          return true;
      }
      return false;
    }
  }


  /// <summary>
  /// Assigns each element of an enumerable result to the variable in VP and runs the body once per
  /// element, handling flags the same way FOR does.
  /// </summary>
  public class FOREACH : Instruction
  {
    public VarPointer VP;
    public TSDFExpression Collection;
    public InstructionList Instructions;

    /// <summary>
    /// A single container per node, repositioned on every pass, as in FOR.
    /// </summary>
    private VisualComponent VC = new VisualComponent() { Settings = new TVCSetting(0, 0) };

    public FOREACH(int _CodeLine, VarPointer _Variable, TSDFExpression _Collection, InstructionList _Instructions)
    {
      CodeLine = _CodeLine;
      VP = _Variable;
      Collection = _Collection;
      Instructions = _Instructions;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      // The loop variable is added to Context.HiddenVariables before the foreach header is
      // written.
      Context.HiddenVariables.Add(VP.Variable);
      Context.SB.Append("foreach(");
      VP.Variable.GetCode(Context, false, true, false, false);
      Context.SB.Append(" in ");
      Collection.GetCode(Context);
      Context.SB.AppendLine(") {");
      Instructions.GetCode(Context);
      Context.SB.AppendLine("}");
    }

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOpTag.ForEach);
      BW.Write(CodeLine);
      VP.SaveToStream(BW, SaveContext);
      Collection.SaveToStream(BW, SaveContext);
      Instructions.SaveToStream(BW, SaveContext);
    }

    public override void Calculate(TContext Context)
    {
      // A null result, or any value that is not IEnumerable, throws ArgumentException. A string is
      // IEnumerable, so it is iterated character by character.
      IEnumerable CollectionVar = Collection.GetResult(Context) as IEnumerable;
      if (CollectionVar == null)
        throw new ArgumentException("Expression is not enumerable. Unable to iterate through given collection.");
      foreach (object O in CollectionVar)
      {
        VP.SetValue(Context, O);
        if (Context.ExtendedInfo)
        {   // Used for Tracer
          // The iteration value given to the tracer is always 0, whereas FOR passes the current
          // Index.
          Context.Trace.PushIteration(Instructions, 0);
          Instructions.Calculate(Context);
          Context.Trace.PopInst(Instructions);
        }
        else
          Instructions.Calculate(Context);    // Normal iteration
        // There is no step here because the enumerator advances itself. Break and Next are reset
        // to Proceed, while Exit, Return and Restart end the loop with the flag kept.
        switch (Context.Flag)
        {
          case eInstFlag.Break:
            Context.Flag = eInstFlag.Proceed;
            return;
          case eInstFlag.Exit:
            return;
          case eInstFlag.Next:
            Context.Flag = eInstFlag.Proceed;
            break;
          case eInstFlag.Return:
            return;
          case eInstFlag.Restart:
            return;
          case eInstFlag.Proceed:
            break;
        }
      }
    }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      IEnumerable CollectionVar = Collection.GetResult(Context) as IEnumerable;
      if (CollectionVar == null)
        throw new ArgumentException("Expression is not enumerable. Unable to iterate through given collection.");
      foreach (object O in CollectionVar)
      {
        VP.SetValue(Context, O);
        // The variable is assigned before repositioning and drawing, so the body sees the current
        // element.
        VC.ReCalculatePosition(Context, PrevVC, ActiveSet);
        if (Context.ExtendedInfo)
        {
          Context.Trace.PushIteration(Instructions, 0);
          PrevVC = Instructions.DrawBMP(Context, ActiveSet, Language, VC);
          Context.Trace.PopInst(Instructions);
        }
        else
          PrevVC = Instructions.DrawBMP(Context, ActiveSet, Language, VC);
        switch (Context.Flag)
        {
          case eInstFlag.Break:
            Context.Flag = eInstFlag.Proceed;
            return PrevVC;
          case eInstFlag.Exit:
            return PrevVC;
          case eInstFlag.Next:
            Context.Flag = eInstFlag.Proceed;
            break;
          case eInstFlag.Return:
            return PrevVC;
          case eInstFlag.Restart:
            return PrevVC;
          case eInstFlag.Proceed:
            break;
        }
      }
      return PrevVC;
    }

    /// <summary>
    /// The variable, the collection expression and the body are visited in that order, inside the
    /// same push and pop of Parents.
    /// </summary>
    public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<String> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      if (VisitorAction(this, Parents, ActionParams))
      {
        VP.Visit(VisitorAction, Parents, Visited, ActionParams);
        Collection.Visit(VisitorAction, Parents, Visited, ActionParams);
        Instructions.Visit(VisitorAction, Parents, Visited, ActionParams);
      }
      Parents.Pop();
    }
  }
}
