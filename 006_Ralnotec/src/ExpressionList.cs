/*
 * Holds an ordered list of expressions and evaluates, emits, saves, measures and draws them in
 * list order. Generated code joins the items with ", ", while the drawn form separates them with
 * ";". After GetResult has run, Results and ResultTypes read each item's Result. SetOutParams
 * writes values back into the TOutParam items by position, so evaluation has to come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Ralnotec {
 public class ExpressionList :
  TSDFExpression,
  IEnumerable {
  public List<TSDFExpression> Expressions = new List<TSDFExpression>();
  internal bool CallFromContainer;
  public override Type ReturnType => typeof(object);
  public override int Priority => 99;

  /// <summary>
  /// Indeterminate means "not yet computed". The first read of HasOutParam scans the list once and
  /// caches Checked or Unchecked; the cached answer is not recomputed when items are added later.
  /// </summary>
  CheckState _HasOutParam = CheckState.Indeterminate;
  public bool HasOutParam {
   get {
    if (_HasOutParam == CheckState.Indeterminate) {
     _HasOutParam =
                  Expressions.Count(E => E is TOutParam) == 0
                   ? CheckState.Unchecked
                   : CheckState.Checked;
    }

    return _HasOutParam == CheckState.Checked;
   }
  }

  public int Count => Expressions.Count;

  public object[] Results {
   get {
    object[] Res = new object[Count];
    for (int Index = 0; Index < Res.Length; Index++) {
     Res[Index] = Expressions[Index].Result;
    }

    return Res;
   }
  }

  public Type[] ResultTypes {
   get {
    Type[] T = new Type[Count];
    for (int Index = 0; Index < T.Length; Index++) {
     // A null Result falls back to typeof(object), so Results [null, 2.0] give {object, double}.
     // TOutParam items get the by-ref form, such as double&, which is how reflection represents
     // ref and out parameter types.
     T[Index] = (Expressions[Index].Result ?? new object()).GetType();
     if (Expressions[Index] is TOutParam) {
      T[Index] = T[Index].MakeByRefType();
     }
    }

    return T;
   }
  }

  public ExpressionList() { }
  /// <summary>
  /// Reads an Int32 count and then that many operations. Any item that is not a TSDFExpression is
  /// stored as null because of the as cast. SaveToStream writes a tag 1 before the count, but this
  /// constructor starts reading at the count.
  /// </summary>
  public ExpressionList(TLoadContext LoadContext) {
   int Cnt = LoadContext.BR.ReadInt32();
   for (int Index = 0; Index < Cnt; Index++) {
    Expressions.Add(Loader.LoadOp(LoadContext) as TSDFExpression);
   }
  }
  internal override void GetCode(TCSCompileContext Context) {
   for (int Index = 0; Index < Expressions.Count; Index++) {
    if (Index > 0) {
     Context.SB.Append(", ");
    }

    Expressions[Index].GetCode(Context);
   }
  }

  /// <summary>
  /// Wraps the comma-separated items in an object array initializer; for example, items a and b
  /// become "new object[] {a, b}".
  /// </summary>
  internal void GetCodeOfArray(TCSCompileContext Context) {
   Context.SB.Append("new object[] {");
   GetCode(Context);
   Context.SB.Append("}");
  }

  internal override void SaveToStream(BinaryWriter BW,
                                      TSaveContext SaveContext) {
   BW.Write(1);
   BW.Write(Count);
   foreach (TSDFExpression E in Expressions) {
    E.SaveToStream(BW, SaveContext);
   }
  }

  /// <summary>
  /// The items' return values are discarded and the list itself yields null; callers read the
  /// values afterwards through Results.
  /// </summary>
  public override object GetResult(TContext Context) {
   foreach (TSDFExpression E in Expressions) {
    E.GetResult(Context);
   }

   return null;
  }

  internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
   // Width starts at zero, and height starts at half the separator height above and half below the
   // baseline, so an empty list still has a height. Each item then adds its own width plus one
   // separator width: widths 10 and 20 with a separator of 4 give 10+4+20+4 = 38.
   SizeF Separator = CF.MeasureText(";", F);
   if (Dosadit) {
    Subs.Width = 0;
    Subs.Up = Subs.Down = Separator.Height / 2;
   } else {
    Form.Width = 0;
    Form.Up = Form.Down = Separator.Height / 2;
   }

   foreach (TSDFExpression E in Expressions) {
    E.GetSize(F, Dosadit, DrawStyle);

    if (Dosadit) {
     Subs.Width += E.Subs.Width + Separator.Width;
     Subs.Up = Math.Max(Subs.Up, E.Subs.Up);
     Subs.Down = Math.Max(Subs.Down, E.Subs.Down);
    } else {
     Form.Width += E.Form.Width + Separator.Width;
     Form.Up = Math.Max(Form.Up, E.Form.Up);
     Form.Down = Math.Max(Form.Down, E.Form.Down);
    }
   }
  }

  internal override void DrawBMP(TMetafile G,
                                 Font F,
                                 bool Dosadit,
                                 float X,
                                 float Y,
                                 eDrawStyle DrawStyle) {
   SizeF Separator = CF.MeasureText(";", F);

   // Xcoord moves past a separator before every item after the first, then past that item's own
   // width, using the Subs or Form sizes left by the last GetSize call.
   float Xcoord = X;
   for (int Index = 0; Index < Expressions.Count; Index++) {
    if (Index > 0) {
     G.DrawStringCL(";",
                    F,
                    CF.BlackBrush.Value,
                    Xcoord,
                    Y,
                    Separator);
     Xcoord += Separator.Width;
    }

    Expressions[Index].DrawBMP(G, F, Dosadit, Xcoord, Y, DrawStyle);
    if (Dosadit) {
     Xcoord += Expressions[Index].Subs.Width;
    } else {
     Xcoord += Expressions[Index].Form.Width;
    }
   }
  }
  public override void Visit(Func<object, TStack<TOperation>, object[], bool>
                                 VisitorAction,
                             TStack<TOperation> Parents,
                             List<string> Visited,
                             object[] ActionParams) {
   Parents.Push(this);
   VisitorAction(this, Parents, ActionParams);

   foreach (TSDFExpression E in Expressions) {
    E.Visit(VisitorAction, Parents, Visited, ActionParams);
   }

   Parents.Pop();
  }
  public TSDFExpression this[int Index] => Expressions[Index];
  public void AddExpression(TSDFExpression E) {
   Expressions.Add(E);
  }
  public IEnumerator GetEnumerator() {
   return Expressions.GetEnumerator();
  }
  /// <summary>
  /// ParamResults is indexed by list position, so it needs at least as many entries as there are
  /// items; only TOutParam positions are written back.
  /// </summary>
  public void SetOutParams(TContext Context, object[] ParamResults) {
   for (int Index = 0; Index < Expressions.Count; Index++) {
    if (Expressions[Index] is TOutParam) {
     (Expressions[Index] as TOutParam).SetValue(Context,
                                                ParamResults[Index]);
    }
   }
  }

  public override string ToString() {
   return string.Join(", ",
                      Expressions.Select(E => E.ToString()));
  }
 }
}
