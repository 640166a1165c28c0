/*
 * Holds one display setting of a visual component: visibility, the ID of the component it follows,
 * the draw style, a layout style and an equation style. The layout style is either owned
 * (StyleName empty) or the same object as a named entry in TUserStyles. A set whose owned style
 * equals the default is saved as the DefaultStyleName marker, and loading turns that marker into
 * an owned clone of UserStyles.DefaultStyle. Binary loading handles several stream versions, while
 * saving writes only the newest layout.
 */
using System;
using System.IO;

using System.Windows.Forms;
using System.Xml;

namespace Ralnotec
{
  [Serializable]
  public class TVCSet
  {
    /// <summary>
    /// Only the parameterless constructor applies this; the XML and binary constructors leave
    /// DrawStyle at its field default unless data supplies it.
    /// </summary>
    public static eDrawStyle DefaultDrawStyle;

    public bool Visible;
    /// <summary>
    /// Kept as loaded; binary saving writes Previous.VC_ID instead, so Previous must be resolved
    /// before saving.
    /// </summary>
    public string Previous_ID;
    [NonSerialized]
    public VisualComponent Previous;
    public eDrawStyle DrawStyle;
    public string StyleName = "";
    /// <summary>
    /// With a non-empty StyleName this is the shared user style, so changing it changes every set
    /// using that name.
    /// </summary>
    public TStyle Style;
    public TEqStyle EqStyle;


    public TVCSet()
    {
      StyleName = "";
      Visible = true;
      Previous_ID = "";
      DrawStyle = DefaultDrawStyle;
      Style = new TStyle();
      EqStyle = new TEqStyle();
    }

    public TVCSet(XmlNode N, TUserStyles UserStyles)
    {
      Visible = N.Attributes["Vis"].Value == "1";
      Previous_ID = VCID.UpdatePreviousID(N.Attributes["Prev"].Value);

      // DU is the older two-value form; a Style attribute, read afterwards, overrides it.
      if (N.Attributes["DU"] != null)
        DrawStyle = N.Attributes["DU"].Value == "1" ? eDrawStyle.UserWithDim : eDrawStyle.SI;

      if (N.Attributes["Style"] != null)
        DrawStyle = (eDrawStyle)Convert.ToByte(N.Attributes["Style"].Value);

      if (N.Attributes["StyleName"] != null)
        StyleName = N.Attributes["StyleName"].Value;
      else
        StyleName = "";

      // Empty name reads an inline style from this node; the default marker yields an owned clone
      // with the name cleared; any other name must exist in UserStyles, or the indexer throws
      // KeyNotFoundException.
      if (StyleName == "")
        Style = new TStyle(N);
      else if (StyleName == TUserStyles.DefaultStyleName)
      {
        Style = UserStyles.DefaultStyle.Clone();
        StyleName = "";
      }
      else
        Style = UserStyles[StyleName];

      EqStyle = new TEqStyle(N);
    }

    /// <summary>
    /// From 51002 on, an invisible set stores only its flag, so Previous_ID, Style and EqStyle stay
    /// null for it.
    /// </summary>
    public TVCSet(TLoadContext LoadContext)
    {
      if (LoadContext.Version >= 51002)
      {
        Visible = LoadContext.BR.ReadBoolean();
        if (Visible)
        {
          Previous_ID = LoadContext.ReadVCID();

          DrawStyle = (eDrawStyle)LoadContext.BR.ReadByte();

          StyleName = LoadContext.BR.ReadString();
          if (StyleName == "")
            Style = new TStyle(LoadContext, LoadContext.Calculation.UserStyles);
          else if (StyleName == TUserStyles.DefaultStyleName)
          {
            Style = LoadContext.Calculation.UserStyles.DefaultStyle.Clone();
            StyleName = "";
          }
          else
            Style = LoadContext.Calculation.UserStyles[StyleName];

          EqStyle = new TEqStyle(LoadContext);
        }
        return;
      }

      Visible = LoadContext.BR.ReadBoolean();
      // Streams older than 51000 carry this block even for invisible sets.
      if (Visible || LoadContext.Version < 51000)
      {
        Style = new TStyle();
        Style.FixX = LoadContext.BR.ReadSingle();
        Style.FixY = LoadContext.BR.ReadSingle();
        Previous_ID = LoadContext.ReadVCID();

        Style.HAlignment = (eHAlignment)LoadContext.BR.ReadInt32();
        Style.VAlignment = (eVAlignment)LoadContext.BR.ReadInt32();
        Style.SpacingX = Convert.ToInt16(LoadContext.BR.ReadInt32());
        Style.SpacingY = Convert.ToInt16(LoadContext.BR.ReadInt32());

        EqStyle = new TEqStyle();
        EqStyle.DrawFormula = LoadContext.BR.ReadBoolean();
        EqStyle.DrawSubst = LoadContext.BR.ReadBoolean();
        EqStyle.DrawResult = LoadContext.BR.ReadBoolean();

        // Draw style is a byte from 51001, a boolean from 41000, and absent before that.
        if (LoadContext.Version >= 51001)
          DrawStyle = (eDrawStyle)LoadContext.BR.ReadByte();
        else if (LoadContext.Version >= 41000)
          DrawStyle = LoadContext.BR.ReadBoolean() ? eDrawStyle.UserWithDim : eDrawStyle.SI;
        else
          DrawStyle = eDrawStyle.SI;

        // Wrap sits after the draw style in the stream, apart from the other equation flags, so
        // the read order must stay as is.
        EqStyle.Wrap = LoadContext.BR.ReadBoolean();

        Style.Font1 = CF.LoadFontFromStream(LoadContext.BR, LoadContext.Version);
        Style.Font2 = CF.LoadFontFromStream(LoadContext.BR, LoadContext.Version);
      }
    }


    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write(Visible);
      if (Visible == true)
      {
        if (Previous != null)
          BW.Write(Previous.VC_ID);
        else
          BW.Write("");
        BW.Write((byte)DrawStyle);
        // An owned default style is saved as the marker alone; a named style writes only its name,
        // since its data lives in TUserStyles.
        if (StyleName == "" && Style.IsDefault)
          BW.Write(TUserStyles.DefaultStyleName);
        else
        {
          BW.Write(StyleName);
          if (StyleName == "")
            Style.SaveToStream(BW, SaveContext);
        }
        EqStyle.SaveToStream(BW, SaveContext);
      }
    }

    /// <summary>
    /// Unlike SaveToStream, this tolerates a null Style or EqStyle, writing the marker or a default
    /// equation style.
    /// </summary>
    public XmlElement SaveToXml(XmlNode N, TUserStyles UserStyles)
    {
      XmlElement SetNode = N.AppendChild(N.OwnerDocument.CreateElement("Set")) as XmlElement;
      SetNode.SetAttribute("Vis", Visible ? "1" : "0");
      SetNode.SetAttribute("Prev", Previous_ID);
      SetNode.SetAttribute("Style", ((byte)DrawStyle).ToString());

      if (StyleName == "" && (Style == null || Style.IsDefault))
        SetNode.SetAttribute("StyleName", TUserStyles.DefaultStyleName);
      else
      {
        // A name missing from UserStyles is cleared on this object itself, and the style is then
        // written inline.
        if (!UserStyles.ContainsKey(StyleName))
          StyleName = "";
        SetNode.SetAttribute("StyleName", StyleName);
        if (StyleName == "")
          Style.SaveToXml(SetNode);
      }

      (EqStyle ?? new TEqStyle()).SaveToXml(SetNode);
      return SetNode;
    }

    /// <summary>
    /// A named style stays shared; an owned style is cloned so the copy can change it alone.
    /// </summary>
    public TVCSet Clone()
    {
      return new TVCSet
      {
        Visible = Visible,
        Previous = Previous,
        Previous_ID = Previous_ID,
        DrawStyle = DrawStyle,
        StyleName = StyleName,
        Style = Style != null ? (StyleName != "" ? Style : Style.Clone()) : null,
        EqStyle = EqStyle != null ? EqStyle.Clone() : null,
      };
    }

    /// <summary>
    /// Detaches from a named style by taking a private clone, so later edits no longer reach other
    /// sets.
    /// </summary>
    public void RemovePredefStyle()
    {
      if (StyleName != "")
      {
        StyleName = "";
        Style = Style.Clone();
      }
    }

  }
}
