/*
 * Holds the display settings used for normative reference texts, and writes them to XML under
 * their own "NormRef" element. By default each set places the reference on the owner's baseline,
 * with its right edge at a fixed X of 600 from the drawing origin. Loading from a stream or XML
 * and saving to a stream are left entirely to TVCSetting.
 */
using System.Xml;
using System.IO;

namespace Ralnotec
{
  public class TNormRefSettings : TVCSetting
  {
    public TNormRefSettings()
    {
      // With HAlignment None, TNormReference puts its right edge at FixX, so 600 marks where
      // references end; LineUp with SpacingY 0 keeps them on the owner's baseline.
      foreach (TVCSet Set in Settings)
      {
        Set.Style.HAlignment = eHAlignment.None;
        Set.Style.FixX = 600;
        Set.Style.VAlignment = eVAlignment.LineUp;
        Set.Style.SpacingY = 0;
      }
    }

    //###########################################################################

    public TNormRefSettings(XmlNode NormRefNode, TUserStyles UserStyles) : base(NormRefNode, UserStyles) { }

    //###########################################################################

    #region Save & Export

    public TNormRefSettings(TLoadContext LoadContext)
      : base(LoadContext)
    {
    }

    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      base.SaveToStream(BW, SaveContext);
    }

    public void SaveToXml(XmlNode CalcNode, TUserStyles UserStyles)
    {
      // A "NormRef" child is created under CalcNode and the base settings are written inside it.
      XmlNode NormRefNode = CalcNode.AppendChild(CalcNode.OwnerDocument.CreateElement("NormRef"));
      base.SaveToXml(NormRefNode, UserStyles);
    }
    #endregion
  }
}
