/*
 * Marks a point where a page may break, and decides while drawing whether it takes effect.
 * Calculate clears the Active flag. DrawBMP sets it only when the position is far enough from
 * every break already recorded on the drawing surface, and then adds its Y to that list. The
 * component has zero size and is exported with its Active state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace Ralnotec
{
  public class TPageBreak : VisualComponent
  {
    public bool Active;


    #region Create & Destroy & Save & Export
    //###########################################################################

    public TPageBreak(int _CodeLine, string _VC_ID, TVCSetting _Settings)
    {
      CodeLine = _CodeLine;
      VC_ID = _VC_ID;
      Settings = _Settings;
      // Zero size, so it never pushes later components aside.
      Size.Width = Size.Down = Size.Up = 0;
    }

    //###########################################################################

    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((int)eOperationType.otPageBreak);
      BW.Write(CodeLine);
      BW.Write(VC_ID);
      Settings.SaveToStream(BW, SaveContext);
    }
    #endregion

    //###########################################################################

    public override void Calculate(TContext Context)
    {
      // Cleared on every calculation; only DrawBMP can set it.
      Active = false;
    }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      // Without earlier breaks, the distance is Y itself, measured from the top. Otherwise it is
      // the distance to the nearest recorded break. For example, with a break at 1000 and Y =
      // 1010, the break is only taken if CF.MinParHeight is below 10.
      if ((Context.MF.PageBreaks.Count == 0 ? Y : Context.MF.PageBreaks.Min(PB => Math.Abs(PB - Y))) > CF.MinParHeight)
      {
        Active = true;
        // Recording Y makes later breaks keep the same minimum distance from this one.
        Context.MF.PageBreaks.Add(Y);
        return this;
      }
      Active = false;
      // A rejected break returns PrevVC, so it is not used as a positioning anchor.
      return PrevVC;
    }

    #region Export

    public override XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
    {
      XmlElement Item = base.ExportToXML(Context, ActiveSet, Language, ParentNode);
      Item.SetAttribute("Active", Active ? "1" : "0");

      return Item;
    }
    #endregion

    //###########################################################################

    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      // There are no children, so the visitor's result is ignored.
      VisitorAction(this, Parents, ActionParams);
      Parents.Pop();
    }
  }
}
