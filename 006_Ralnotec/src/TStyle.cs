/*
 * Describes the placement and fonts of a drawn component: fixed offsets, horizontal and vertical
 * alignment, spacing and two fonts. It loads from XML attributes or from a binary stream and saves
 * to both. Binary saving always uses the newer layout, where fonts are stored as indices into the
 * calculation's shared TUserStyles.FontList, not inline. Clone and TakeFrom copy values but share
 * the Font objects. IsDefault recognises the values the parameterless constructor sets, which lets
 * TVCSet write a short default marker instead of a full style.
 */
using System;
using System.Drawing;
using System.IO;

using System.Windows.Forms;
using System.Xml;

namespace Ralnotec
{
  [Serializable]
  public class TStyle
  {
    public float FixX;
    public float FixY;
    public eHAlignment HAlignment;
    public eVAlignment VAlignment;
    public short SpacingX;
    public short SpacingY;
    public Font Font1;
    public Font Font2;

    /// <summary>
    /// These values must stay in step with IsDefault, or unchanged styles will no longer be saved
    /// as the default marker.
    /// </summary>
    public TStyle()
    {
      FixX = 0;
      FixY = 0;
      HAlignment = eHAlignment.Left;
      VAlignment = eVAlignment.Follow;
      SpacingX = 0;
      SpacingY = 5;
      // Both fonts start as the same Font instance.
      Font1 = Font2 = new Font("Arial", 13, GraphicsUnit.Pixel);
    }


    public TStyle(XmlNode N)
    {
      FixX = CF.StrToFloat(N.Attributes["X"].Value);
      FixY = CF.StrToFloat(N.Attributes["Y"].Value);
      // Alignments are stored as their numeric values, the same numbers SaveToXml writes.
      HAlignment = (eHAlignment)Convert.ToInt32(N.Attributes["Hor"].Value);
      VAlignment = (eVAlignment)Convert.ToInt32(N.Attributes["Ver"].Value);
      SpacingX = Convert.ToInt16(N.Attributes["SpX"].Value);
      SpacingY = Convert.ToInt16(N.Attributes["SpY"].Value);
      Font1 = CF.StrToFont(N.Attributes["Font1"].Value);
      Font2 = CF.StrToFont(N.Attributes["Font2"].Value);
    }

    /// <summary>
    /// From version 52001, alignments are bytes, spacings are Int16, and fonts are UInt16 indices
    /// into UserStyles.FontList, so that list must already be loaded. Older streams use Int32
    /// fields and inline fonts; Convert.ToInt16 throws on a spacing outside the short range.
    /// </summary>
    public TStyle(TLoadContext LoadContext, TUserStyles UserStyles)
    {
      if (LoadContext.Version >= 52001)
      {
        FixX = LoadContext.BR.ReadSingle();
        FixY = LoadContext.BR.ReadSingle();
        HAlignment = (eHAlignment)LoadContext.BR.ReadByte();
        VAlignment = (eVAlignment)LoadContext.BR.ReadByte();
        SpacingX = LoadContext.BR.ReadInt16();
        SpacingY = LoadContext.BR.ReadInt16();
        Font1 = UserStyles.FontList[LoadContext.BR.ReadUInt16()];
        Font2 = UserStyles.FontList[LoadContext.BR.ReadUInt16()];
        return;
      }

      FixX = LoadContext.BR.ReadSingle();
      FixY = LoadContext.BR.ReadSingle();
      HAlignment = (eHAlignment)LoadContext.BR.ReadInt32();
      VAlignment = (eVAlignment)LoadContext.BR.ReadInt32();
      SpacingX = Convert.ToInt16(LoadContext.BR.ReadInt32());
      SpacingY = Convert.ToInt16(LoadContext.BR.ReadInt32());
      Font1 = CF.LoadFontFromStream(LoadContext.BR, LoadContext.Version);
      Font2 = CF.LoadFontFromStream(LoadContext.BR, LoadContext.Version);
    }

    /// <summary>
    /// Writes only the 52001 layout. Each font must be present in the FontList of the calculation
    /// on top of SaveContext.Calculations; otherwise IndexOf returns -1 and Convert.ToUInt16 throws
    /// OverflowException.
    /// </summary>
    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write(FixX);
      BW.Write(FixY);
      BW.Write((byte)HAlignment);
      BW.Write((byte)VAlignment);
      BW.Write(SpacingX);
      BW.Write(SpacingY);
      BW.Write(Convert.ToUInt16(SaveContext.Calculations.Peek().UserStyles.FontList.IndexOf(Font1)));
      BW.Write(Convert.ToUInt16(SaveContext.Calculations.Peek().UserStyles.FontList.IndexOf(Font2)));
    }

    public XmlElement SaveToXml(XmlElement SetNode)
    {
      SetNode.SetAttribute("X", CF.FloatToStr(FixX, 2));
      SetNode.SetAttribute("Y", CF.FloatToStr(FixY, 2));
      SetNode.SetAttribute("Hor", ((byte)HAlignment).ToString());
      SetNode.SetAttribute("Ver", ((byte)VAlignment).ToString());
      SetNode.SetAttribute("SpX", SpacingX.ToString());
      SetNode.SetAttribute("SpY", SpacingY.ToString());
      SetNode.SetAttribute("Font1", CF.FontToStr(Font1));
      SetNode.SetAttribute("Font2", CF.FontToStr(Font2));
      return SetNode;
    }

    /// <summary>
    /// Fonts are copied by reference, not duplicated.
    /// </summary>
    public TStyle Clone()
    {
      return new TStyle
      {
        FixX = FixX,
        FixY = FixY,
        HAlignment = HAlignment,
        VAlignment = VAlignment,
        SpacingX = SpacingX,
        SpacingY = SpacingY,
        Font1 = Font1,
        Font2 = Font2,
      };
    }

    /// <summary>
    /// Overwrites this instance in place, so every holder of this same object sees the new values.
    /// </summary>
    public void TakeFrom(TStyle Template)
    {
      FixX = Template.FixX;
      FixY = Template.FixY;
      HAlignment = Template.HAlignment;
      VAlignment = Template.VAlignment;
      SpacingX = Template.SpacingX;
      SpacingY = Template.SpacingY;
      Font1 = Template.Font1;
      Font2 = Template.Font2;
    }

    /// <summary>
    /// Fonts are compared by name, size, unit and style rather than by reference, so an equal font
    /// loaded from a file still counts as default.
    /// </summary>
    public bool IsDefault =>
      FixX == 0 && FixY == 0 && HAlignment == eHAlignment.Left && VAlignment == eVAlignment.Follow &&
      SpacingX == 0 && SpacingY == 5 && Font1.Name == "Arial" && Font1.Size == 13 && Font1.Unit == GraphicsUnit.Pixel &&
      Font1.Style == FontStyle.Regular && Font2.Name == "Arial" && Font2.Size == 13 && Font2.Unit == GraphicsUnit.Pixel && Font2.Style == FontStyle.Regular;
  }

}
