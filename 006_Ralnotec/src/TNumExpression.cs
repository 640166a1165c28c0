/*
 * Defines the numeric expression base, which reports double, and the binary Plus node. Plus
 * evaluates both operands, converts them to double and adds them, falling back to NaN when
 * anything fails. It emits "a+b" as code, saves the tag 201 followed by both operands, and lays
 * the operands out side by side around a "+" sign.
 */
using System;
using System.Drawing;
using System.IO;
namespace Ralnotec {
 public abstract class NumericExpression : TSDFExpression {
  public override Type ReturnType => typeof(double);
 }

 public class Plus : NumericExpression {
  TSDFExpression E1, E2;
  public override int Priority => 3;
  public Plus(TSDFExpression _E1,
              TSDFExpression _E2)
 : base() {
   E1 = _E1;
   E2 = _E2;
  }
  internal override void GetCode(TCSCompileContext Context) {
   E1.GetCode(Context);
   Context.SB.Append("+");
   E2.GetCode(Context);
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(201);
   E1.SaveToStream(BW, SaveContext);
   E2.SaveToStream(BW, SaveContext);
  }
  public override object GetResult(TContext Context) {
   try {
    Result = Convert.ToDouble(E1.GetResult(Context)) +
             Convert.ToDouble(E2.GetResult(Context));
    return Result;
   } catch {
    return Result = double.NaN;
   }
  }
  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   E1.GetSize(F, Dosadit, DrawStyle);
   E2.GetSize(F, Dosadit, DrawStyle);
   if (Dosadit) {
    // The width adds 4 units of spacing to the two operands and the "+" sign. DrawBMP places the
    // sign 2 units after E1 and right-aligns E2, so there are 2 units on each side of the sign.
    Subs.Width = E1.Subs.Width + CF.MeasureText("+", F).Width
     + E2.Subs.Width + 4;
    Subs.Up = Math.Max(E1.Subs.Up, E2.Subs.Up);
    Subs.Down = Math.Max(E1.Subs.Down, E2.Subs.Down);
   } else {
    Form.Width = E1.Form.Width + CF.MeasureText("+", F).Width
     + E2.Form.Width + 4;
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
   E1.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
   if (Dosadit) {
    G.DrawStringCL("+", F, CF.BlackBrush.Value, X + E1.Subs.Width + 2,
                   Y, CF.MeasureText("+", F));
    // E2 is right-aligned to this node's stored width: its x is X + total width - E2 width, which
    // equals X + E1 width + sign width + 4. This relies on GetSize having run with the same
    // Dosadit value.
    E2.DrawBMP(G, F, Dosadit, X + Subs.Width - E2.Subs.Width, Y, DrawStyle);
   } else {
    G.DrawStringCL("+", F, CF.BlackBrush.Value, X + E1.Form.Width + 2,
                   Y, CF.MeasureText("+", F));
    E2.DrawBMP(G, F, Dosadit, X + Form.Width - E2.Form.Width, Y, DrawStyle);
   }
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             System.Collections.Generic.List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   E1.Visit(VisitorAction, Parents, Visited, ActionParams);
   E2.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   return E1.ToString() + "+" + E2.ToString();
  }
 }
}
