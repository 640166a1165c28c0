/*
 * Draws a picture from the calculation's image list, either at its natural size, scaled by a
 * factor or stretched to a given width and height. The number of parameters picks the mode.
 * GetSize resolves the image by name and sets Size, and DrawBMP then draws the image scaled to
 * that Size. The image is vertically centred on the baseline Y.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace Ralnotec
{
  public class TImage : VisualComponent
  {
    /// <summary>
    /// Resolved in GetSize, so DrawBMP and ExportToXML need GetSize to have run; TraceDescription
    /// copes with it still being null.
    /// </summary>
    private TCalculationImage IMG;
    /// <summary>
    /// Params[0] is the image name; Params[1] and Params[2] are the optional scale or width and
    /// height.
    /// </summary>
    private ExpressionList Params;

    public override string TraceDescription { get { return "IMG(" + (IMG != null ? IMG.Name : "null") + ")"; } }


    #region Load & Create & Save & Export

    //###########################################################################

    /// <summary>
    /// Vytvori VC Image z obrazku v parse image listu.
    /// </summary>
    internal TImage(int _CodeLine, TSDFExpression _ImageName, string _VC_ID, TVCSetting _Settings)
    {
      CodeLine = _CodeLine;
      Params = new ExpressionList();
      // A plain image is stored as a one-element list, which GetSize treats as natural size.
      Params.Expressions.Add(_ImageName);
      VC_ID = _VC_ID;
      Settings = _Settings;
    }

    //###########################################################################

    /// <summary>
    /// Vytvori VC ImageScaleWidth/Height/Percent z obrazku v parse image listu a metoda GetSize.
    /// </summary>
    public TImage(int _CodeLine, ExpressionList _Params, string _VC_ID, TVCSetting _Settings)
    {
      CodeLine = _CodeLine;
      Params = _Params;
      VC_ID = _VC_ID;
      Settings = _Settings;
    }

    //###########################################################################

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      // Every mode is saved under one type tag; the parameter count saved with Params
      // distinguishes them.
      BW.Write((int)eOperationType.otCommandIMG);
      BW.Write(CodeLine);
      Params.SaveToStream(BW, SaveContext);
      BW.Write(VC_ID);
      Settings.SaveToStream(BW, SaveContext);
    }
    #endregion

    //###########################################################################

    public override void GetSize(TContext Context, int ActiveSet, int Language)
    {
      // The name is taken from the top calculation on the CLCs stack, so images come from that
      // calculation's own list.
      IMG = Context.CLCs.Peek().ParentCalc.Images.GetImage(Params[0].GetResult(Context).ToString());
      switch (Params.Count)
      {
        case 1: //Image
          Size.Width = IMG.IMG.Width;
          // Integer division: a height of 101 gives Up = Down = 50, so the drawn height is 100.
          Size.Down = Size.Up = IMG.IMG.Height / 2;
          break;

        case 2: //ImageScalePercent
          // Example: zoom 0.5 on a 200×100 image gives Width 100 and Up = Down = 25.
          float zoom = Convert.ToSingle(Params[1].GetResult(Context));
          Size.Width = zoom * IMG.IMG.Width;
          Size.Down = Size.Up = zoom * IMG.IMG.Height / 2;
          break;

        case 3: //ImageScaleWidth/Height
          Size.Width = Convert.ToSingle(Params[1].GetResult(Context));
          // The third parameter is the full height, split evenly: 40 gives Up = Down = 20.
          Size.Down = Size.Up = Convert.ToSingle(Params[2].GetResult(Context)) / 2;
          break;

        default: throw new Exception("No IMG command accepts " + Params.Count + " parameters!");
      }
    }

    //###########################################################################

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      // The top edge is Y - Up and the height is Up + Down, so the picture is stretched to the
      // size computed in GetSize.
      Context.MF.DrawImage(IMG.IMG, X, Y - Size.Up, Size.Width, Size.Up + Size.Down);

      return this;
    }

    //###########################################################################

    #region Export

    public override XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
    {
      XmlElement Item = base.ExportToXML(Context, ActiveSet, Language, ParentNode);
      Item.InnerText = IMG.Name;

      return Item;
    }
    #endregion

    //###########################################################################

    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      // Parameters are visited only if the visitor accepts this node.
      if (VisitorAction(this, Parents, ActionParams)) Params.Visit(VisitorAction, Parents, Visited, ActionParams);
      Parents.Pop();
    }
  }
}
