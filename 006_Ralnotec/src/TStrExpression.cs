/*
 * Defines the string expression base, which reports string, and the string nodes built on it.
 * These are concatenation, a wrapper that turns any value into text, a number formatted to a
 * computed precision, a variable's description, a choice from a list by language index, and two
 * index markers. Each node stores its value in Result during GetResult. StrOp_VAL,
 * StrOp_VarDescription and StrOp_Translated measure and draw that stored text, so for them
 * GetResult must run before GetSize and DrawBMP. Each node saves a numeric tag followed by its
 * children, and Visit pushes the node, calls the visitor, then walks the children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
namespace Ralnotec {
 public abstract class StringExpression : TSDFExpression {
  public override Type ReturnType => typeof(string);
 }

 public class StrOp_Join : StringExpression {
  TSDFExpression E1, E2;
  public override int Priority => 3;
  public StrOp_Join(TSDFExpression _E1,
                    TSDFExpression _E2)
 : base() {
   E1 = _E1;
   E2 = _E2;
  }
  internal override void GetCode(TCSCompileContext Context) {
   E1.GetCode(Context);
   // Generated code joins the operands with " + ", while ToString puts the two operand texts
   // together with no separator.
   Context.SB.Append(" + ");
   E2.GetCode(Context);
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(301);
   E1.SaveToStream(BW, SaveContext);
   E2.SaveToStream(BW, SaveContext);
  }
  public override object GetResult(TContext Context) {
   // Both operand values go through CF.ObjectToCompString before they are concatenated, so the
   // result is built from the two strings it returns.
   Result = CF.ObjectToCompString(E1.GetResult(Context), eOpType.Undefined)
            + CF.ObjectToCompString(E2.GetResult(Context), eOpType.Undefined);

   return Result;
  }
  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   E1.GetSize(F, Dosadit, DrawStyle);
   E2.GetSize(F, Dosadit, DrawStyle);

   // In Dosadit mode the operands are simply placed end to end. Otherwise an "&" sign is measured
   // and drawn between them, and only in that mode.
   if (Dosadit) {
    Subs.Width = E1.Subs.Width + E2.Subs.Width;
    Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
    Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
   } else {
    Form.Width = E1.Form.Width + E2.Form.Width +
                 CF.MeasureText("&", F).Width;
    Form.Up = Math.Max(E1.Form.Up, E2.Form.Up);
    Form.Down = Math.Max(E1.Form.Down, E2.Form.Down);
   }
  }
  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   E1.DrawBMP(G,
              F,
              Dosadit,
              X,
              Y,
              DrawStyle);
   if (Dosadit) {
    E2.DrawBMP(G,
               F,
               Dosadit,
               X + E1.Subs.Width,
               Y,
               DrawStyle);
   } else {
    SizeF Size = CF.MeasureText("&", F);
    G.DrawStringCL("&",
                   F,
                   CF.BlackBrush.Value,
                   X + E1.Form.Width,
                   Y,
                   Size);
    E2.DrawBMP(G,
               F,
               Dosadit,
               X + E1.Form.Width + Size.Width,
               Y,
               DrawStyle);
   }
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   E1.Visit(VisitorAction, Parents, Visited, ActionParams);
   E2.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   return E1.ToString() + E2.ToString();
  }
 }

 public class StrOp_Formula : StringExpression {
  TSDFExpression E1;
  public override int Priority => 0;
  public StrOp_Formula(TSDFExpression _E1) : base() {
   E1 = _E1;
  }
  internal override void GetCode(TCSCompileContext Context) {
   E1.GetCode(Context);
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(302);
   E1.SaveToStream(BW, SaveContext);
  }
  public override object GetResult(TContext Context) {
   Result = CF.ObjectToCompString(E1.GetResult(Context), eOpType.Undefined);

   return Result;
  }
  /// <summary>
  /// The child is always measured and drawn with Dosadit false, and its Form size is copied into
  /// both Subs and Form, so this node looks the same in either mode.
  /// </summary>
  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   E1.GetSize(F, false, DrawStyle);

   Subs.Width = Form.Width = E1.Form.Width;
   Subs.Up = Form.Up = E1.Form.Up;
   Subs.Down = Form.Down = E1.Form.Down;
  }
  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   E1.DrawBMP(G,
              F,
              false,
              X,
              Y,
              DrawStyle);
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   E1.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   return E1.ToString();
  }
 }

 public class StrOp_VAL : StringExpression {
  public TSDFExpression E;
  public TSDFExpression Precision;
  /// <summary>
  /// Caches the integer value of Precision from the last GetResult; Text holds the formatted number
  /// that is measured, drawn and returned by ToString.
  /// </summary>
  public int _Precision;
  public string Text;
  public override int Priority => 0;
  public StrOp_VAL(TSDFExpression _E,
                   TSDFExpression _Precision)
 : base() {
   E = _E;
   Precision = _Precision;
  }
  /// <summary>
  /// Only E is emitted as code, inside parentheses; Precision plays no part in the generated code.
  /// </summary>
  internal override void GetCode(TCSCompileContext Context) {
   Context.SB.Append("(");
   E.GetCode(Context);
   Context.SB.Append(")");
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(226);
   E.SaveToStream(BW, SaveContext);
   Precision.SaveToStream(BW, SaveContext);
  }
  /// <summary>
  /// If E or the precision conversion throws, Result becomes NaN and _Precision keeps its previous
  /// value, which is 0 on first use. A second try formats Result; if that fails, for example
  /// because Result is not numeric, Text becomes "". Result keeps E's raw value, so only Text
  /// carries the formatting.
  /// </summary>
  public override object GetResult(TContext Context) {
   try {
    Result = E.GetResult(Context);
    _Precision = Convert.ToInt32(Precision.GetResult(Context));
   } catch {
    Result = double.NaN;
   }
   try {
    Text = CF.DoubleToCompString(Convert.ToDouble(Result), _Precision);
   } catch {
    Text = "";
   }

   return Result;
  }
  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   // Measuring uses Text, which stays null until GetResult has run.
   if (Dosadit) {
    Subs = CF.GetTextSize(F, Text);
   } else {
    Form = CF.GetTextSize(F, Text);
   }
  }
  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   CF.DrawText(G, F, Text, X, Y, CF.BlackBrush.Value);
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   E.Visit(VisitorAction, Parents, Visited, ActionParams);
   Precision.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   return Text;
  }
 }

 public class StrOp_VarDescription : StringExpression {
  TCalculation Calculation;
  TSDFExpression VarName;
  string Text;

  public override int Priority => 0;
  public StrOp_VarDescription(TSDFExpression _VarName,
                              TCalculation _Calculation)
 : base() {
   VarName = _VarName;
   Calculation = _Calculation;
  }
  internal override void GetCode(TCSCompileContext Context) {
   // The generated code for this node is always the empty string literal "".
   Context.SB.Append("\"\"");
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   // Only the name expression is saved; Calculation is supplied through the constructor and is not
   // part of the record.
   BW.Write(303);
   VarName.SaveToStream(BW, SaveContext);
  }
  public override object GetResult(TContext Context) {
   // The name expression's value is turned into a string and looked up in Calculation.Variables. A
   // missing key gives "", and a found one gives its Description entry at Context.LangIndex. A
   // null name value throws from ToString.
   string V = VarName.GetResult(Context).ToString();
   Result = Text = Calculation.Variables.ContainsKey(V) ?
                   Calculation.Variables[V].Description[Context.LangIndex] :
                                                          "";

   return Result;
  }
  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   if (Dosadit) {
    Subs = CF.GetTextSize(F, Text);
   } else {
    Form = CF.GetTextSize(F, Text);
   }
  }
  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   CF.DrawText(G, F, Text, X, Y, CF.BlackBrush.Value);
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             System.Collections.Generic.List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   VarName.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   // Text stays null until GetResult has run, so ToString returns "" before the first evaluation.
   return Text ?? "";
  }
 }

 public class StrOp_Translated : StringExpression {
  public ExpressionList Values;
  public override int Priority => 0;
  public StrOp_Translated(ExpressionList _Values)
 : base() {
   Values = _Values;
  }
  internal override void GetCode(TCSCompileContext Context) {
   Context.SB.Append("\"\"");
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(304);
   Values.SaveToStream(BW, SaveContext);
  }
  public override object GetResult(TContext Context) {
   // Values is indexed by Context.LangIndex, so it needs an entry for every index in use; for
   // example, LangIndex 1 evaluates the second item. GetSize, DrawBMP and ToString call
   // Result.ToString(), so they need a non-null Result from GetResult first.
   Result = Values[Context.LangIndex].GetResult(Context);
   return Result;
  }
  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   if (Dosadit) {
    Subs = CF.GetTextSize(F, Result.ToString());
   } else {
    Form = CF.GetTextSize(F, Result.ToString());
   }
  }
  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   CF.DrawText(G, F, Result.ToString(), X, Y, CF.BlackBrush.Value);
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   Values.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   return Result.ToString();
  }
 }

 /// <summary>
 /// Derives from Function, so measuring, drawing and visiting come from Function and use its
 /// FunctionName and Params; the constructor sets only Ex.
 /// </summary>
 public class StrOp_LowIndex : Function {
  TSDFExpression Ex;
  public StrOp_LowIndex(TSDFExpression _Ex)
 : base() {
   Ex = _Ex;
  }
  internal override void GetCode(TCSCompileContext Context) {
   // Only Ex's code is emitted; the markers added by GetResult do not appear in generated code.
   Ex.GetCode(Context);
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(305);
   Ex.SaveToStream(BW, SaveContext);
  }
  public override object GetResult(TContext Context) {
   // Puts the text of Ex's value between "↓" and "←"; for example, a value of 2 gives "↓2←". A
   // null value throws from ToString.
   Result = "↓" + Ex.GetResult(Context).ToString() + "←";
   return Result;
  }
 }

 public class StrOp_UpIndex : Function {
  TSDFExpression Ex;
  public StrOp_UpIndex(TSDFExpression _Ex)
 : base() {
   Ex = _Ex;
  }

  internal override void GetCode(TCSCompileContext Context) {
   Ex.GetCode(Context);
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(306);
   Ex.SaveToStream(BW, SaveContext);
  }

  public override object GetResult(TContext Context) {
   // Works like StrOp_LowIndex but opens with "↑"; for example, a value of 2 gives "↑2←".
   Result = "↑" + Ex.GetResult(Context).ToString() + "←";
   return Result;
  }
 }
}
