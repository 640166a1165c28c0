/*
 * Provides the shared base for named function-call expressions and the Parentheses helper, which
 * measures and draws an expression or argument list between bracket arcs. Function renders
 * FunctionName followed by its bracketed Params and visits Params as its only child; the typed
 * subclasses only fix the reported return type. Parentheses.GetSize asks the child to measure
 * itself and builds a size from the child's Subs or Form. Parentheses.DrawBMP later draws from
 * those same stored sizes, so each GetSize has to precede the matching DrawBMP. The bracket arcs
 * get wider as the enclosed height grows, with a minimum width of 6.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ralnotec {
 public abstract class Function : TSDFExpression {
  public string FunctionName = "";
  /// <summary>
  /// Params starts empty, so a function with no arguments measures and draws as FunctionName
  /// followed by "()".
  /// </summary>
  public ExpressionList Params = new ExpressionList();
  public override int Priority => 0;
  public override Type ReturnType => typeof(object);

  internal override void GetSize(Font F,
                                 bool Dosadit,
                                 eDrawStyle DrawStyle) {
   // Uses the string-and-list overload of Parentheses.GetSize, which adds the width of
   // FunctionName to the bracketed argument list.
   if (Dosadit) {
    Subs = Parentheses.GetSize(FunctionName,
                               Params,
                               F,
                               Dosadit,
                               DrawStyle);
   } else {
    Form = Parentheses.GetSize(FunctionName,
                               Params,
                               F,
                               Dosadit,
                               DrawStyle);
   }
  }
  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   Parentheses.DrawBMP(FunctionName,
                       Params,
                       G,
                       F,
                       Dosadit,
                       X,
                       Y,
                       DrawStyle);
  }
  /// <summary>
  /// Only Params is visited as a child, so FunctionName never reaches the visitor.
  /// </summary>
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   Params.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   return FunctionName + "(" + Params.ToString() + ")";
  }
 }

 public abstract class NumericFunction : Function {
  public override Type ReturnType => typeof(double);
 }

 public abstract class StringFunction : Function {
  public override Type ReturnType => typeof(string);
 }

 public abstract class BooleanFunction : Function {
  public override Type ReturnType => typeof(bool);
 }

 public static class Parentheses {
  /// <summary>
  /// Each bracket is max(6, height/6) wide, and the height is scaled by 1.1 on both sides of the
  /// baseline. For example, a child 40 wide with Up 12 and Down 6 gives a width of 40 + 2*max(6, 3)
  /// = 52, with Up 13.2 and Down 6.6.
  /// </summary>
  public static VCSize GetSize(TSDFExpression E,
                               Font F,
                               bool Dosadit,
                               eDrawStyle DrawStyle) {
   VCSize Res = new VCSize();

   E.GetSize(F, Dosadit, DrawStyle);
   if (Dosadit) {
    Res.Width = E.Subs.Width +
                2 * Math.Max(6, (E.Subs.Up + E.Subs.Down) / 6);
    Res.Up = E.Subs.Up * 1.1F;
    Res.Down = E.Subs.Down * 1.1F;
   } else {
    Res.Width = E.Form.Width +
                2 * Math.Max(6, (E.Form.Up + E.Form.Down) / 6);
    Res.Up = E.Form.Up * 1.1F;
    Res.Down = E.Form.Down * 1.1F;
   }

   return Res;
  }

  /// <summary>
  /// Adds the width of the leading text S to the bracketed size and leaves the height unchanged.
  /// </summary>
  public static VCSize GetSize(string S,
                               TSDFExpression E,
                               Font F,
                               bool Dosadit,
                               eDrawStyle DrawStyle) {
   VCSize Res = GetSize(E, F, Dosadit, DrawStyle);
   SizeF Size = CF.MeasureText(S, F);
   Res.Width += Size.Width;
   return Res;
  }

  /// <summary>
  /// This overload adds a single bracket width to the list's width. For example, a list 50 wide
  /// with Up+Down of 48 gives 50 + max(6, 8) = 58.
  /// </summary>
  public static VCSize GetSize(ExpressionList EL,
                               Font F,
                               bool Dosadit,
                               eDrawStyle DrawStyle) {
   VCSize Res = new VCSize();

   EL.GetSize(F, Dosadit, DrawStyle);
   if (Dosadit) {
    Res.Width = EL.Subs.Width +
                Math.Max(6, (EL.Subs.Up + EL.Subs.Down) / 6);
    Res.Up = EL.Subs.Up * 1.1F;
    Res.Down = EL.Subs.Down * 1.1F;
   } else {
    Res.Width = EL.Form.Width +
                Math.Max(6, (EL.Form.Up + EL.Form.Down) / 6);
    Res.Up = EL.Form.Up * 1.1F;
    Res.Down = EL.Form.Down * 1.1F;
   }

   return Res;
  }

  /// <summary>
  /// For an empty list, the list is not measured at all; S followed by "()" is measured as plain
  /// text, with half its height above the baseline and half below.
  /// </summary>
  public static VCSize GetSize(string S,
                               ExpressionList EL,
                               Font F,
                               bool Dosadit,
                               eDrawStyle DrawStyle) {
   VCSize Res;

   if (EL.Count > 0) {
    Res = GetSize(EL, F, Dosadit, DrawStyle);

    SizeF Size = CF.MeasureText(S, F);
    Res.Width += Size.Width;
   } else {
    Res = new VCSize();
    SizeF Size = CF.MeasureText(S + "()", F);
    Res.Width = Size.Width;
    Res.Up = Res.Down = Size.Height / 2;
   }

   return Res;
  }

  public static void DrawBMP(TSDFExpression E,
                             TMetafile G,
                             Font F,
                             bool Dosadit,
                             float X,
                             float Y,
                             eDrawStyle DrawStyle) {
   // Xcoord tracks the left edge through three steps: the opening arc of width Wdth, then the
   // child, then the closing arc. Wdth uses the same formula as GetSize, so the arcs fill the
   // space that was reserved. In Dosadit mode the opening arc and the child are drawn 2 units
   // right of Xcoord, and that offset is not added to Xcoord.
   float Xcoord = X;

   if (Dosadit) {
    float Wdth = Math.Max(6, (E.Subs.Up + E.Subs.Down) / 6);
    G.DrawArc(Pens.Black,
              Xcoord + 2,
              Y - E.Subs.Up,
              Wdth,
              E.Subs.Up + E.Subs.Down,
              90,
              180);
    Xcoord += Wdth;

    E.DrawBMP(G,
              F,
              Dosadit,
              Xcoord + 2,
              Y,
              DrawStyle);
    Xcoord += E.Subs.Width;

    G.DrawArc(Pens.Black,
              Xcoord,
              Y - E.Subs.Up,
              Wdth,
              E.Subs.Up + E.Subs.Down,
              270,
              180);
   } else {
    float Wdth = Math.Max(6, (E.Form.Up + E.Form.Down) / 6);
    G.DrawArc(Pens.Black,
              Xcoord,
              Y - E.Form.Up,
              Wdth,
              E.Form.Up + E.Form.Down,
              90,
              180);
    Xcoord += Wdth;

    E.DrawBMP(G,
              F,
              Dosadit,
              Xcoord,
              Y,
              DrawStyle);
    Xcoord += E.Form.Width;

    G.DrawArc(Pens.Black,
              Xcoord,
              Y - E.Form.Up,
              Wdth,
              E.Form.Up + E.Form.Down,
              270,
              180);
   }
  }

  /// <summary>
  /// Draws S at X and then the bracketed expression starting at X plus the width of S, matching the
  /// width that the string overload of GetSize adds.
  /// </summary>
  public static void DrawBMP(string S,
                             TSDFExpression E,
                             TMetafile G,
                             Font F,
                             bool Dosadit,
                             float X,
                             float Y,
                             eDrawStyle DrawStyle) {
   SizeF Size = CF.MeasureText(S, F);
   G.DrawStringCL(S,
                  F,
                  CF.BlackBrush.Value,
                  X, Y,
                  Size);
   DrawBMP(E,
           G,
           F,
           Dosadit,
           X + Size.Width,
           Y,
           DrawStyle);
  }

  public static void DrawBMP(ExpressionList EL,
                             TMetafile G,
                             Font F,
                             bool Dosadit,
                             float X,
                             float Y,
                             eDrawStyle DrawStyle) {
   // The opening arc starts 2 units right of X. The closing arc is drawn at Xcoord - Wdth, so it
   // ends at X + list width + Wdth, which is exactly the single bracket width that the list
   // overload of GetSize reserved.
   float Xcoord = X;

   if (Dosadit) {
    float Wdth = Math.Max(6, (EL.Subs.Up + EL.Subs.Down) / 6);
    G.DrawArc(Pens.Black,
              Xcoord + 2,
              Y - EL.Subs.Up,
              Wdth,
              EL.Subs.Up + EL.Subs.Down,
              90,
              180);
    Xcoord += Wdth;

    EL.DrawBMP(G,
               F,
               Dosadit,
               Xcoord,
               Y,
               DrawStyle);
    if (Dosadit) {
     Xcoord += EL.Subs.Width;
    } else {
     Xcoord += EL.Form.Width;
    }

    G.DrawArc(Pens.Black,
              Xcoord - Wdth,
              Y - EL.Subs.Up,
              Wdth,
              EL.Subs.Up + EL.Subs.Down,
              270,
              180);
   } else {
    float Wdth = Math.Max(6, (EL.Form.Up + EL.Form.Down) / 6);
    G.DrawArc(Pens.Black,
              Xcoord + 2,
              Y - EL.Form.Up,
              Wdth,
              EL.Form.Up + EL.Form.Down,
              90,
              180);
    Xcoord += Wdth;

    EL.DrawBMP(G,
               F,
               Dosadit,
               Xcoord,
               Y,
               DrawStyle);
    if (Dosadit) {
     Xcoord += EL.Subs.Width;
    } else {
     Xcoord += EL.Form.Width;
    }

    G.DrawArc(Pens.Black,
              Xcoord - Wdth,
              Y - EL.Form.Up,
              Wdth,
              EL.Form.Up + EL.Form.Down,
              270,
              180);
   }
  }

  public static void DrawBMP(string S,
                             ExpressionList EL,
                             TMetafile G,
                             Font F,
                             bool Dosadit,
                             float X,
                             float Y,
                             eDrawStyle DrawStyle) {
   // Mirrors the string-and-list GetSize: a non-empty list draws S and then the bracketed list,
   // and an empty list draws S + "()" as one string at X.
   if (EL.Count > 0) {
    SizeF Size = CF.MeasureText(S, F);
    G.DrawStringCL(S,
                   F,
                   CF.BlackBrush.Value,
                   X, Y,
                   Size);
    DrawBMP(EL,
            G,
            F,
            Dosadit,
            X + Size.Width,
            Y,
            DrawStyle);
   } else {
    G.DrawStringCL(S + "()",
                   F,
                   CF.BlackBrush.Value,
                   X, Y,
                   CF.MeasureText(S + "()", F));
   }
  }
 }
}
