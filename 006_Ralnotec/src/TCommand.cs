/*
 * Runs a single expression as a statement, computing its value for side effects and discarding it.
 * This happens both in calculation and in drawing, where it produces no visual output and passes
 * the previous component on. Code generation writes the expression followed by a semicolon and a
 * line end.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ralnotec
{
  public class TCommand : Instruction
  {
    /// <summary>
    /// The expression run as the statement, whose result is not kept.
    /// </summary>
    public TSDFExpression E;

    public TCommand(TSDFExpression _E)
    {
      E = _E;
    }

    internal override void GetCode(TCSCompileContext Context)
    {
      E.GetCode(Context);
      Context.SB.AppendLine(";");
    }
    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((Int32)eInstType.iCommand);
      E.SaveToStream(BW, SaveContext);
    }
    public override void Calculate(TContext Context)
    {
      E.GetResult(Context);
    }
    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      E.GetResult(Context);
      return PrevVC;
    }
    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited , object[] ActionParams)
    {
      Parents.Push(this);
      VisitorAction(this, Parents, ActionParams);
      // The operand is always visited, whatever the action returns.
      E.Visit(VisitorAction, Parents, Visited, ActionParams);
        Parents.Pop();
    }
  }
}
