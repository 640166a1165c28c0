using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// Calculations that have to be run before this one (TMemo.Prerequisities), saved in the
    /// header from file version 152000 on.
    /// </summary>
    public class TPrerequisitiesCollection : List<TPrerequisite>
    {
        /// <summary>
        /// Count as Int32, then per item its CLC name and its type as one byte.
        /// </summary>
        internal void LoadFromStream(BinaryReader BR)
        {
            Clear();
            int Len = BR.ReadInt32();
            for (int i = 0; i < Len; i++)
            {
                string CLC = BR.ReadString();
                Add(new TPrerequisite(CLC, (ePrerequisiteType)BR.ReadByte()));
            }
        }

        internal void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(Count);
            foreach (var P in this)
            {
                BW.Write(P.CLC ?? "");
                BW.Write((byte)P.Type);
            }
        }

        internal void LoadFromXML(XmlElement Node)
        {
            Clear();
            foreach (XmlNode N in Node.ChildNodes)
                if (N is XmlElement)
                    Add(new TPrerequisite(N.Attributes["CLC"].Value, (ePrerequisiteType)CF.StrToInt(N.Attributes["Type"].Value)));
        }

        /// <summary>
        /// Writes a "Prereq" element with one "Item" per prerequisite, as LoadFromXML reads it.
        /// </summary>
        internal void SaveToXML(XmlNode HeaderNode)
        {
            XmlElement Node = CF.AddNode(HeaderNode, "Prereq", null);
            foreach (var P in this)
            {
                XmlElement Item = CF.AddNode(Node, "Item", null);
                Item.SetAttribute("CLC", P.CLC);
                Item.SetAttribute("Type", CF.IntToStr((int)P.Type));
            }
        }
    }

    /// <summary>
    /// One calculation to run first, and over which places and combinations (ePrerequisiteType).
    /// </summary>
    public class TPrerequisite
    {
        public string CLC;
        public ePrerequisiteType Type;

        public TPrerequisite(string _CLC, ePrerequisiteType _Type)
        {
            CLC = _CLC;
            Type = _Type;
        }
    }
}
