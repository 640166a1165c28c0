/*
 * Wraps one expression so that it is emitted, saved and optionally drawn inside parentheses, while
 * taking its return type, priority and value from that expression. GetCode always writes the
 * brackets, but GetSize, DrawBMP and ToString follow DrawBracket: they either delegate to E or go
 * through the Parentheses helpers. GetSize must run before DrawBMP with the same Dosadit value,
 * because drawing reads the Subs or Form size that it stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec {
 public class Brackets :
  TSDFExpression {
  public TSDFExpression E;
  public eDrawBracket DrawBracket = eDrawBracket.Yes;

  public override Type ReturnType => E.ReturnType;

  public override int Priority => E.Priority;

  /// <summary>
  /// HideBracket true stores eDrawBracket.No. The brackets then disappear from drawing and
  /// ToString, but generated code keeps them.
  /// </summary>
  public Brackets(TSDFExpression _E, bool HideBracket) {
   E = _E;
   DrawBracket = HideBracket ? eDrawBracket.No :
                               eDrawBracket.Yes;
  }
  internal override void GetCode(TCSCompileContext Context) {
   Context.SB.Append("(");
   E.GetCode(Context);
   Context.SB.Append(")");
  }
  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   // The record is the tag 200, then E's own record, then a bool that is true when the brackets
   // are hidden.
   BW.Write(200);
   E.SaveToStream(BW, SaveContext);
   BW.Write(DrawBracket == eDrawBracket.No);
  }
  public override object GetResult(TContext Context) {
   Result = E.GetResult(Context);
   return Result;
  }
  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   // With the brackets hidden, E's size is copied unchanged into Subs or Form, whichever one
   // Dosadit selects.
   if (DrawBracket == eDrawBracket.No) {
    E.GetSize(F, Dosadit, DrawStyle);
    if (Dosadit) {
     Subs = E.Subs;
    } else {
     Form = E.Form;
    }
    return;
   }

   if (Dosadit) {
    Subs = Parentheses.GetSize(E, F, Dosadit, DrawStyle);
   } else {
    Form = Parentheses.GetSize(E, F, Dosadit, DrawStyle);
   }
  }
  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   if (DrawBracket == eDrawBracket.No) {
    E.DrawBMP(G,
              F,
              Dosadit,
              X,
              Y,
              DrawStyle);
    return;
   }

   Parentheses.DrawBMP(E,
                       G,
                       F,
                       Dosadit,
                       X,
                       Y,
                       DrawStyle);
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             List<string> Visited,
                             object[] ActionParams) {
   // This node stays on Parents while E is visited, so the visitor sees it as an ancestor of
   // everything inside it.
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   E.Visit(VisitorAction, Parents, Visited, ActionParams);

   Parents.Pop();
  }

  public override string ToString() {
   if (DrawBracket != eDrawBracket.No) {
    return "(" + E.ToString() + ")";
   }
   return E.ToString();
  }
 }
}
