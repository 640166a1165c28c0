/*
 * Wraps an expression whose result may itself be a visual component, and forwards calculation,
 * drawing, XML export, visiting and schema drawing to that result. When the result is not visual,
 * drawing passes the previous component through unchanged and export yields nothing. Size is reset
 * in GetSize and rebuilt in DrawBMP from what the result draws inside a SizeStack block. Records
 * older than format 42000 are converted on load into a "Draw" method call on the loaded
 * expression.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;

namespace Ralnotec
{
  public class TContainer : VisualComponent
  {
    /// <summary>
    /// Evaluated in Calculate and GetSize; everything else inspects Content.Result, so it must have
    /// been evaluated first.
    /// </summary>
    public TSDFExpression Content;

    public override string SchemaText { get { return CodeLine.ToString() + ": Container"; } }

    public override string TraceDescription { get { return Content.ToString(); } }


    #region Create & Destroy

    //###########################################################################
    //  Nacitani ze streamu

    public TContainer(TLoadContext LoadContext)
    {
      // Newer records store the content expression directly. Only records from 51005 on carry a
      // code line; below that CodeLine keeps its default.
      if (LoadContext.Version >= 42000)
      {
        if (LoadContext.Version >= 51005)
          CodeLine = LoadContext.BR.ReadInt32();
        Content = Loader.LoadOp(LoadContext) as TSDFExpression;
        VC_ID = LoadContext.ReadVCID();
        Settings = new TVCSetting(LoadContext);
      }
      else
      {
        TSDFExpression SDFContent = Loader.LoadOp(LoadContext) as TSDFExpression;
        ExpressionList ParamList = Loader.LoadOp(LoadContext) as ExpressionList;
        // The old format kept an object and a parameter list separately; they are joined into a
        // GetMethod call named "Draw".
        Content = new GetMethod(SDFContent, "Draw", ParamList, false) as TSDFExpression;
        VC_ID = LoadContext.ReadVCID();
        Settings = new TVCSetting(LoadContext);
      }
    }

    //###########################################################################

    public TContainer(int _CodeLine, TSDFExpression _Content, string _VC_ID, TVCSetting _Settings)
    {
      CodeLine = _CodeLine;
      Content = _Content;
      VC_ID = _VC_ID;
      Settings = _Settings;
    }
    #endregion

    #region Operations
    internal override void GetCode(TCSCompileContext Context)
    {
      // A bare VarPointer produces no code; any other content is emitted as a statement ending in
      // ";".
      if (!(Content is VarPointer))
      {
        Content.GetCode(Context);
        Context.SB.AppendLine(";");
      }
    }
    #endregion

    #region Save & Export

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOperationType.otContainer);
      BW.Write(CodeLine);
      Content.SaveToStream(BW, SaveContext);
      BW.Write(VC_ID);
      Settings.SaveToStream(BW, SaveContext);
    }
    #endregion

    //###########################################################################
    #region Calculate
    public override void Calculate(TContext Context)
    {
      Content.GetResult(Context);
      // Only a visual result is calculated further; other results stop after evaluation.
      if (Content.Result is IVisualComponent)
        (Content.Result as IVisualComponent).Calculate(Context);
    }

    //###########################################################################

    public override void GetSize(TContext Context, int ActiveSet, int Language)
    {
      // The call's parameters are flagged as coming from a container before evaluation, for
      // GetMethod and CallFunction content alike.
      if (Content is GetMethod)
        (Content as GetMethod).Params.CallFromContainer = true;
      if (Content is CallFunction)
        (Content as CallFunction).Params.CallFromContainer = true;
      Content.GetResult(Context);
      // The container itself reports no size here; DrawBMP fills Size from what the embedded
      // component draws.
      Size.Reset();
    }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      if (Content.Result is IVisualComponent)
      {
        Context.SizeStack.PushBlock(X, Y);
        (Content.Result as IVisualComponent).DrawBMP(Context, ActiveSet, Language, this);
        // The true flag is passed to PopBlock here, where TCollapsibleBlock passes false.
        Context.SizeStack.PopBlock(ref Size, true);
        return this;
      }
      // Nothing was drawn, so the incoming PrevVC is returned and the next component positions
      // itself against that one instead.
      return PrevVC;
    }

    public override XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
    {
      if (Content.Result is IVisualComponent)
      {
        // Extern calculations and CallFunction results produce no element, nor does any non-visual
        // result.
        if (Content.Result is TExternCLC)
          return null;
        if (Content.Result is CallFunction)
          return null;
        XmlElement Item = base.ExportToXML(Context, ActiveSet, Language, ParentNode);
        (Content.Result as IVisualComponent).ExportToXML(Context, ActiveSet, Language, Item);
        return Item;
      }
      return null;
    }

    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      // The visitor decides whether to descend. If it does, both the expression and the embedded
      // component are visited with this container on the Parents stack.
      if (VisitorAction(this, Parents, ActionParams))
      {
        Content.Visit(VisitorAction, Parents, Visited, ActionParams);
        if (Content.Result is IVisualComponent)
          (Content.Result as IVisualComponent).Visit(VisitorAction, Parents, Visited, ActionParams);
      }
      // Popped whether or not the visitor descended, keeping the stack balanced.
      Parents.Pop();
    }

    #endregion

    //###########################################################################
    #region Schema
    public override void GetSchemaSize(System.Drawing.Font F)
    {
      // The embedded component gets this container as its owner; without a visual result the base
      // schema box is used.
      if (Content.Result is IVisualComponent)
        (Content.Result as IVisualComponent).GetSchemaSize(F, this);
      else base.GetSchemaSize(F);
    }

    public override void DrawSchema(System.Drawing.Graphics G, System.Drawing.Font F, float X, float Y)
    {
      if (Content.Result is IVisualComponent)
        (Content.Result as IVisualComponent).DrawSchema(G, F, X, Y, this);
      else base.DrawSchema(G, F, X, Y);
    }

    /// <summary>
    /// Draws a labelled frame in the schema rectangle colour, with the text inset 3 units from the
    /// box's top-left corner.
    /// </summary>
    internal void DrawSchema(System.Drawing.Graphics G, System.Drawing.Font F, float X, float Y, string Text)
    {
      System.Drawing.Color C = GetSchemaRectColor();
      G.DrawString(Text, F, new System.Drawing.SolidBrush(C), X - InstInfo.SchemaSize.Left + 3, Y + 3);
      G.DrawRectangle(new System.Drawing.Pen(C, 0), X - InstInfo.SchemaSize.Left, Y, InstInfo.SchemaSize.Width, InstInfo.SchemaSize.Height);
    }
    #endregion
  }
}
