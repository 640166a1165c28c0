/*
 * Base class for drawable instructions: an ID, a position where Y is the baseline, a size split
 * into Up and Down around Y, per-set style settings and an optional normative reference.
 * ReCalculatePosition places a component relative to the previous one, or the one named in its
 * settings, according to the style's alignment. Because several cases subtract the component's own
 * size, GetSize should run before it. The default members do nothing, and DrawBMP returns PrevVC
 * unchanged. Subclasses replace them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace Ralnotec
{
  public class VisualComponent : Instruction
  {
    public string VC_ID;
    public float X, Y;
    public VCSize Size;
    public TVCSetting Settings;
    public TNormReference NormReference;

    //###########################################################################

    public VisualComponent() { }

    public VisualComponent(XmlNode VC, TUserStyles UserStyles)
    {
      // An ID whose length does not match the current format is upgraded before use.
      VC_ID = VC.Attributes["ID"].Value;
      if (VC_ID.Length != VCID.IdLength) 
      {
        // Upgrade missing 00 in 2.0.5 & older project ID to '00' in 3.0.0
        VC_ID = VCID.UpdatePreviousID(VC_ID);
      }

      Settings = new TVCSetting(VC, UserStyles);
    }

    //###########################################################################

    internal void SaveToXml(XmlNode VCs, TUserStyles UserStyles)
    {
      XmlElement VC = VCs.AppendChild(VCs.OwnerDocument.CreateElement("VC")) as XmlElement;
      VC.SetAttribute("ID", VC_ID);
      Settings.SaveToXml(VC, UserStyles);

    }
    /// <summary>
    /// Writes nothing; each subclass writes its own record with its own type tag.
    /// </summary>
    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) { }

    //###########################################################################

    internal override void GetCode(TCSCompileContext Context) { }

    //###########################################################################

    internal void ReCalculatePosition(TContext Context, VisualComponent PrevVC, int ActiveSet)
    {

      // A Previous component named in the settings overrides the one passed in.
      if (Settings[ActiveSet].Previous != null) PrevVC = Settings[ActiveSet].Previous;            //Pokud je uvedeno "Previous", nastavime PrevVC odpovidajici VC
      if (PrevVC != null)           //Horizontalni pozice
      {                             //Pokud je dostupna informace o predchozi VC, vypocteme polohu
        switch (Settings[ActiveSet].Style.HAlignment)
        {
          case eHAlignment.None: X = Settings[ActiveSet].Style.FixX + Context.ExternCLCOrigin.Peek().X; break;
          // Example: previous X 10, width 50, SpacingX 5 gives X = 65, just after the previous
          // component.
          case eHAlignment.Follow: X = PrevVC.X + PrevVC.Size.Width + Settings[ActiveSet].Style.SpacingX; break;
          case eHAlignment.Left: X = PrevVC.X + Settings[ActiveSet].Style.SpacingX; break;
          case eHAlignment.Right: X = PrevVC.X + PrevVC.Size.Width - Size.Width + Settings[ActiveSet].Style.SpacingX; break;
          // Centres on the previous component: X 10, width 50, own width 20, no spacing gives X =
          // 25.
          case eHAlignment.Center: X = (2 * PrevVC.X + PrevVC.Size.Width - Size.Width) / 2 + Settings[ActiveSet].Style.SpacingX; break;
        }

        switch (Settings[ActiveSet].Style.VAlignment)         //Vertikalni pozice
        {
          case eVAlignment.None: Y = Settings[ActiveSet].Style.FixY + Context.ExternCLCOrigin.Peek().Y; break;
          // Puts this component's top edge directly under the previous one's bottom edge, plus
          // spacing.
          case eVAlignment.Follow: Y = PrevVC.Y + PrevVC.Size.Down + Size.Up + Settings[ActiveSet].Style.SpacingY; break;
          case eVAlignment.LineUp: Y = PrevVC.Y + Settings[ActiveSet].Style.SpacingY; break;
          case eVAlignment.Top: Y = PrevVC.Y - PrevVC.Size.Up + Size.Up + Settings[ActiveSet].Style.SpacingY; break;
          case eVAlignment.Bottom: Y = PrevVC.Y + PrevVC.Size.Down - Size.Down + Settings[ActiveSet].Style.SpacingY; break;
        }
      }
      else
      {                                    //Pokud predchozi VC nemame, uvazujeme, ze zobrazeni zacina v bode 0,0
        // Without a previous component, layout starts at 0,0: X is just the spacing, and Y is set
        // so that the top edge lies at the spacing. Fixed alignment still uses the origin on top
        // of the ExternCLCOrigin stack.
        X = Settings[ActiveSet].Style.HAlignment == eHAlignment.None ? Settings[ActiveSet].Style.FixX + Context.ExternCLCOrigin.Peek().X : Settings[ActiveSet].Style.SpacingX;
        Y = Settings[ActiveSet].Style.VAlignment == eVAlignment.None ? Settings[ActiveSet].Style.FixY + Context.ExternCLCOrigin.Peek().Y : Size.Up + Settings[ActiveSet].Style.SpacingY;
      }
    }

    //###########################################################################

    public virtual void GetSize(TContext Context, int ActiveSet, int Language) { }

    public override void Calculate(TContext Context) { }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC) { return PrevVC; }


    public virtual XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
    {
      // Plain blocks produce no element; collapsible blocks do, and their override depends on this
      // base element.
      if ((this is TBlock) && (!(this is TCollapsibleBlock))) return null;
      XmlElement Item = ParentNode.AppendChild(ParentNode.OwnerDocument.CreateElement("VC")) as XmlElement;

      Item.SetAttribute("Type", this.GetType().Name);
      // A default style with no name is written as a "StyleName" attribute holding the default
      // name; any other is written as "Style".
      if ((Settings[ActiveSet].StyleName == "") && (Settings[ActiveSet].Style.IsDefault))
        Item.SetAttribute("StyleName", TUserStyles.DefaultStyleName);
      else Item.SetAttribute("Style", Settings[ActiveSet].StyleName);

      return Item;
    }

    public override void Visit(Func<object, TStack<TOperation>, object[],bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams) { }

    public virtual VisualComponent Clone()
    {
      // Only the ID and a clone of the settings are copied; position, size and the normative
      // reference start empty.
      return new VisualComponent() { VC_ID = this.VC_ID, Settings = this.Settings.Clone() };
    }
  }
}
