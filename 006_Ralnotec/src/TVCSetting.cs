/*
 * Groups exactly six TVCSet entries, indexed 0 to 5. Every constructor, save and clone walks all
 * six in the same order, so the XML and binary layouts are six consecutive set records.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Ralnotec
{
  [Serializable]
  public class TVCSetting
  {
    internal TVCSet[] Settings = new TVCSet[6];

    public TVCSet this[int Index] { get { return Settings[Index]; } set { Settings[Index] = value; } }

    /// <summary>
    /// One static instance shared by all users, so a change to it is seen everywhere it is read.
    /// </summary>
    public static TVCSetting Default = new TVCSetting();
    public TVCSetting() { for (int i = 0; i < 6; i++) Settings[i] = new TVCSet(); }
    /// <summary>
    /// Each of the six sets gets the given spacings on its own fresh TStyle.
    /// </summary>
    public TVCSetting(short SpaxingX, short SpacingY)
    {
      for (int i = 0; i < 6; i++)
      {
        Settings[i] = new TVCSet();
        Settings[i].Style.SpacingX = SpaxingX;
        Settings[i].Style.SpacingY = SpacingY;
      }
    }
    public TVCSetting(TLoadContext LoadContext) { for (int i = 0; i < 6; i++) Settings[i] = new TVCSet(LoadContext); }
    public TVCSetting(XmlNode VC, TUserStyles UserStyles)
    {
      // Reads the first six child nodes in order, the same order in which SaveToXml appends them;
      // extra children are ignored.
      for (int i = 0; i < 6; i++) Settings[i] = new TVCSet(VC.ChildNodes[i], UserStyles);
    }

    public void SaveToXml(XmlNode VC, TUserStyles UserStyles)
    {
      for (int i = 0; i < 6; i++) Settings[i].SaveToXml(VC, UserStyles);
    }

    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      for (int i = 0; i < 6; i++) Settings[i].SaveToStream(BW, SaveContext);
    }

    public IEnumerator GetEnumerator() { return Settings.GetEnumerator(); }

    /// <summary>
    /// Each set is cloned, so only named user styles remain shared with the original.
    /// </summary>
    public TVCSetting Clone()
    {
      TVCSetting Copy = new TVCSetting();
      for (int i = 0; i < 6; i++) Copy.Settings[i] = Settings[i].Clone();
      return Copy;
    }

  }

}
