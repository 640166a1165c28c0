/*
 * Draws a block of instructions under a caption that can be collapsed to just its caption line,
 * with a 16×16 expand/collapse button to its left. GetSize only measures the caption and zeroes
 * Size, and DrawBMP sets the real extent. While collapsed (on screen, with the caption shown), the
 * children are only calculated. Otherwise they are drawn inside a SizeStack block that grows Size
 * to cover them. A schema view draws the block as a framed box labelled "line: caption", sized
 * around the children's schema boxes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;

namespace Ralnotec
{
  public class TCollapsibleBlock : TBlock
  {
    /// <summary>
    /// One caption expression per language, indexed by the Language argument; the schema view
    /// always uses entry 0.
    /// </summary>
    public ExpressionList Caption;
    public bool Collapsed;
    /// <summary>
    /// Records how far the last pass got: Calculate sets Calculated, DrawBMP sets Drawn.
    /// </summary>
    public eBlockStatus Status;
    /// <summary>
    /// Hit area of the expand/collapse icon in drawing coordinates, set on each DrawBMP that draws
    /// the caption.
    /// </summary>
    public RectangleF ButtonRect;
    /// <summary>
    /// Shared by all instances: Expand is shown while collapsed, Collapse while expanded.
    /// </summary>
    private static Bitmap Expand = Images.Expand;
    private static Bitmap Collapse = Images.Collapse;

    //###########################################################################

    public TCollapsibleBlock(int _CodeLine, InstructionList _Instructions, string _VC_ID, bool _Collapsed, ExpressionList _Caption, TVCSetting _Settings)
      : base(_CodeLine, _Instructions, _VC_ID, _Settings)
    {
      this.Collapsed = _Collapsed;
      this.Caption = _Caption;
    }

    //###########################################################################
    #region Operations

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      // The field order written here is the layout of the block's stream record: type tag, line,
      // children, id, collapsed flag, caption, settings.
      BW.Write((int)eOperationType.otCollapsibleBlock);
      BW.Write(CodeLine);
      Instructions.SaveToStream(BW, SaveContext);
      BW.Write(VC_ID);
      BW.Write(Collapsed);
      Caption.SaveToStream(BW, SaveContext);
      Settings.SaveToStream(BW, SaveContext);
    }

    #endregion

    //###########################################################################
    #region Calculate

    public override void Calculate(TContext Context)
    {
      // Children are calculated even when the block is collapsed, so their results stay current.
      Status = eBlockStatus.Calculated;
      Instructions.Calculate(Context);
    }

    public override void GetSize(TContext Context, int ActiveSet, int Language)
    {
      Size.Width  = 0;
      Size.Up     = 0;
      Size.Down   = 0;
      // The caption must be evaluated before it is measured; GetSize on the caption fills its
      // Subs, which DrawBMP then reads.
      Caption[Language].GetResult(Context);
      Caption[Language].GetSize(Settings[ActiveSet].Style.Font2, true, Settings[ActiveSet].DrawStyle);
    }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      Status = eBlockStatus.Drawn;
      if (Settings[ActiveSet].EqStyle.DrawFormula)
      {
        // On screen the caption is shifted 16 units right to leave room for the button; exports
        // have no button and no shift.
        float X_HEADER = Context.IsExporting ? 0 : 16;
        // Passing Y + Subs.Up as the baseline puts the caption's top edge at Y.
        Caption[Language].DrawBMP(Context.MF, Settings[ActiveSet].Style.Font2, true, X + X_HEADER, Y + Caption[Language].Subs.Up, Settings[ActiveSet].DrawStyle);
        // The button is centred vertically on the caption baseline. For example, with Subs.Up = 10
        // the icon spans Y+2 to Y+18.
        ButtonRect = new RectangleF(X, Y + Caption[Language].Subs.Up - 8, 16, 16);
        if (!Context.IsExporting)
          Context.MF.DrawImage(Collapsed ? Expand : Collapse, ButtonRect.Left, ButtonRect.Top);
        // Example: caption width 80, Up 10, Down 4, on screen gives Width 96 and Down 14; Up stays
        // 0 from GetSize because Y is the top edge.
        Size.Width = X_HEADER + Caption[Language].Subs.Width;
        Size.Down = Caption[Language].Subs.Up + Caption[Language].Subs.Down;
      }

      // Exports always expand the block. With DrawFormula off there is no caption or button, so
      // the children are drawn whatever Collapsed says.
      if ((Collapsed) && (!Context.IsExporting) && (Settings[ActiveSet].EqStyle.DrawFormula))
      {
        Instructions.Calculate(Context);
      }
      else
      {
        // PushBlock/PopBlock bracket the children so that Size is enlarged to the area they cover,
        // on top of the caption size set above.
        Context.SizeStack.PushBlock(X, Y);
        Instructions.DrawBMP(Context, ActiveSet, Language, this);
        Context.SizeStack.PopBlock(ref Size, false);
      }
      return this;
    }

    public override XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
    {
      XmlElement Item = base.ExportToXML(Context, ActiveSet, Language, ParentNode);
      Item.SetAttribute("Collapsed", Collapsed ? "1" : "0");
      // The caption text is written only when the caption is drawn; otherwise the element is empty
      // but still carries the Collapsed flag.
      Item.InnerText = Settings[ActiveSet].EqStyle.DrawFormula ? Caption[Language].ToString() : "";
      if ((NormReference != null) && (Settings[ActiveSet].EqStyle.DrawNormRef))
        NormReference.ExportToXML(Context, ActiveSet, Language, Item);
      return Item;
    }
    #endregion

    //###########################################################################
    #region Schema

    public override void GetSchemaSize(Font F)
    {
      // Caption[0].Result must already hold a value, so this relies on the caption having been
      // evaluated earlier.
      SizeF text = CF.MeasureText(CodeLine.ToString() + ": " + Caption[0].Result.ToString(), F);
      Instructions.GetSchemaSize(F);
      // The box reaches half the label width plus 3 to each side of X, or further if the children
      // are wider, plus a 3-unit margin. Its height is label + children + 6.
      InstInfo.SchemaSize = new TSchemaSize(
        Math.Max(text.Width / 2 + 3, Instructions.InstInfo.SchemaSize.Left) + 3,
        Math.Max(text.Width / 2 + 3, Instructions.InstInfo.SchemaSize.Right) + 3,
        text.Height + Instructions.InstInfo.SchemaSize.Height + 6);
    }

    public override void DrawSchema(Graphics G, Font F, float X, float Y)
    {
      string text = CodeLine.ToString() + ": " + Caption[0].Result.ToString();
      SizeF textsize = G.MeasureString(text, F);
      // Green marks a block that got a width when last drawn; silver marks one with zero width.
      Pen BlockPen = Size.Width > 0 ? Pens.Green : Pens.Silver;
      // The frame starts half a label height below Y, so the label sits across the top border.
      G.DrawRectangle(BlockPen, X - InstInfo.SchemaSize.Left, Y + textsize.Height / 2, InstInfo.SchemaSize.Width, InstInfo.SchemaSize.Height - textsize.Height / 2);
      // The white fill masks the border line behind the label before the text is drawn.
      G.FillRectangle(Brushes.White, X - InstInfo.SchemaSize.Left + 6, Y, textsize.Width + 3, textsize.Height);
      G.DrawString(text, F, CF.BlackBrush.Value, X - InstInfo.SchemaSize.Left + 6, Y);
      // Children are placed 3 units below the label.
      Instructions.DrawSchema(G, F, X, Y + textsize.Height + 3 );
    }
    #endregion
  }
}
