/*
 * Keeps the named styles of a calculation in a string-keyed dictionary, together with a font list
 * that the binary style records index into. Binary loading reads the font list first and then each
 * named style, passing itself so that TStyle can resolve font indices. XML loading replaces the
 * whole contents. DefaultStyleName is the marker that TVCSet writes for the default style, and
 * DefaultStyle is the instance it clones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using System.Windows.Forms;
using System.Xml;

namespace Ralnotec
{
  public class TUserStyles : Dictionary<string, TStyle>
  {
    public static string DefaultStyleName = $"%Def";
    public List<Font> FontList;
    public TStyle DefaultStyle = new TStyle();
    public TUserStyles() { }
    /// <summary>
    /// FontList is created only for version 52001 and later; for older streams it stays null, and
    /// styles read their fonts inline.
    /// </summary>
    public TUserStyles(TLoadContext LoadContext)
    {
      if (LoadContext.Version >= 52001)
      {
        FontList = new List<Font>();
        int N = LoadContext.BR.ReadInt32();
        for (int i = 0; i < N; i++)
          FontList.Add(CF.LoadFontFromStream(LoadContext.BR, LoadContext.Version));
      }
      int L = LoadContext.BR.ReadInt32();

      for (int i = 0; i < L; i++)
      {
        string Name = LoadContext.BR.ReadString();
        // A repeated name overwrites the earlier entry instead of throwing.
        this[Name] = new TStyle(LoadContext, this);
      }
    }

    /// <summary>
    /// Clears first, so a null node leaves the collection empty; each child needs a Key attribute.
    /// </summary>
    public void LoadFromXML(XmlNode StylesNode)
    {
      Clear();
      if (StylesNode != null)
        foreach (XmlNode N in StylesNode.ChildNodes)
          this[N.Attributes["Key"].Value] = new TStyle(N);
    }

    public void SaveToXml(XmlNode CalculationNode)
    {
      XmlNode N = CalculationNode.AppendChild(CalculationNode.OwnerDocument.CreateElement("Styles"));
      foreach (KeyValuePair<string, TStyle> StylePair in this)
      {
        XmlElement SetNode = N.AppendChild(CalculationNode.OwnerDocument.CreateElement("Style")) as XmlElement;
        SetNode.SetAttribute("Key", StylePair.Key);
        StylePair.Value.SaveToXml(SetNode);
      }
    }

    /// <summary>
    /// Writes fonts before styles, matching the load order; FontList must not be null here.
    /// </summary>
    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write(FontList.Count);
      for (int i = 0; i < FontList.Count; i++)
        CF.SaveFontToStream(FontList[i], BW);

      BW.Write(Count);
      foreach (KeyValuePair<string, TStyle> StylePair in this)
      {
        BW.Write(StylePair.Key);
        StylePair.Value.SaveToStream(BW, SaveContext);
      }

    }
  }

}
