/*
 * Holds five on/off switches for how an equation is drawn, and packs them into one byte. That byte
 * is the only form written to XML and binary. The XML and binary constructors still accept older
 * layouts that stored the first four switches one by one. Those constructors don't chain to the
 * parameterless one, so on the older paths DrawNormRef keeps the field default, false.
 */
using System;
using System.IO;

using System.Windows.Forms;
using System.Xml;

namespace Ralnotec
{
  [Serializable]
  public class TEqStyle
  {
    public bool DrawFormula;
    public bool DrawSubst;
    public bool DrawResult;
    public bool Wrap;
    public bool DrawNormRef;

    /// <summary>
    /// Bits: 1 formula, 2 substitution, 4 result, 8 wrap, 16 norm reference. For example, formula,
    /// result and norm reference on gives 1+4+16 = 21, and setting 21 turns exactly those three
    /// back on.
    /// </summary>
    public byte Code
    {
      get
      {
        return Convert.ToByte((DrawFormula ? 1 : 0) + (DrawSubst ? 2 : 0) + (DrawResult ? 4 : 0) + (Wrap ? 8 : 0) + (DrawNormRef ? 16 : 0));
      }
      set
      {
        DrawFormula = (value & 1) != 0;
        DrawSubst = (value & 2) != 0;
        DrawResult = (value & 4) != 0;
        Wrap = (value & 8) != 0;
        DrawNormRef = (value & 16) != 0;
      }
    }

    public TEqStyle()
    {
      DrawFormula = DrawSubst = DrawResult = true;
      Wrap = false;
      DrawNormRef = true;
    }

    /// <summary>
    /// The packed EqStyle attribute wins when present; otherwise DF, DS, DR and Wrap must all
    /// exist, or the Value access fails.
    /// </summary>
    public TEqStyle(XmlNode N)
    {
      if (N.Attributes["EqStyle"] != null)
        Code = Convert.ToByte(N.Attributes["EqStyle"].Value);
      else
      {
        DrawFormula = N.Attributes["DF"].Value == "1";
        DrawSubst = N.Attributes["DS"].Value == "1";
        DrawResult = N.Attributes["DR"].Value == "1";
        Wrap = N.Attributes["Wrap"].Value == "1";
      }
    }

    /// <summary>
    /// From version 51004 one packed byte is read; before that, four booleans in a fixed order.
    /// </summary>
    public TEqStyle(TLoadContext LoadContext)
    {
      if (LoadContext.Version >= 51004)
        Code = LoadContext.BR.ReadByte();
      else
      {
        DrawFormula = LoadContext.BR.ReadBoolean();
        DrawSubst = LoadContext.BR.ReadBoolean();
        DrawResult = LoadContext.BR.ReadBoolean();
        Wrap = LoadContext.BR.ReadBoolean();
      }
    }

    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write(Code);
    }

    public XmlElement SaveToXml(XmlElement SetNode)
    {
      SetNode.SetAttribute("EqStyle", CF.IntToStr(Code));
      return SetNode;
    }

    public TEqStyle Clone()
    {
      return new TEqStyle
      {
        DrawFormula = DrawFormula,
        DrawSubst = DrawSubst,
        DrawResult = DrawResult,
        Wrap = Wrap,
        DrawNormRef = DrawNormRef,
      };
    }
  }

}
