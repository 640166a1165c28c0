/*
 * Holds description and solution texts keyed by code, read from and written to XML as a Root
 * element with Node children. The order of LangCodes is the index into every item's text arrays,
 * and SaveToXML writes languages back in that order. Lookups turn a language code into that index
 * and fill format placeholders with parameters resolved as codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Ralnotec
{
    public class TEWN_List : Dictionary<string, TEWN_Item>
    {
        /// <summary>
        /// Position i names the language of element i in every Description and Solution array.
        /// </summary>
        public List<string> LangCodes = new List<string>();

        public TEWN_List()
        {
        }

        public TEWN_List(string FileName)
        {
            LoadFromXML(FileName);
        }

        /// <summary>
        /// Hides the base Clear so language codes reset too; a call through a Dictionary reference
        /// clears only the entries.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            LangCodes.Clear();
        }

        public void LoadFromXML(string FileName)
        {
            Clear();

            try
            {
                XmlDocument Doc = new XmlDocument();

                // Languages come from the element names under the first Node's Desc. Any
                // exception, such as a missing element or Code attribute, ends loading silently
                // and keeps the entries read so far.
                Doc.Load(FileName);

                // Lang codes

                foreach (XmlNode n in Doc["Root"]["Node"]["Desc"].ChildNodes)
                    LangCodes.Add(n.Name);

                // Load

                foreach (XmlNode N in Doc["Root"])
                    this[N.Attributes["Code"].Value] = new TEWN_Item(CF.LoadTranslatesFromXml(N["Desc"], null), CF.LoadTranslatesFromXml(N["Sol"], null));
            }
            catch
            {
            }
        }

        public void SaveToXML(string Filename)
        {
            // Gives SaveTranslations at least one element name, since it names each value's
            // element by position.
            if (LangCodes.Count == 0)
                LangCodes.Add("ENU");

            XmlDocument Doc = new XmlDocument();
            XmlElement Root = Doc.AppendChild(Doc.CreateElement("Root")) as XmlElement;

            Root.SetAttribute("Type", "CustomLibrary");

            foreach (KeyValuePair<string, TEWN_Item> I in this)
            {
                XmlElement Entry = Root.AppendChild(Doc.CreateElement("Node")) as XmlElement;

                Entry.SetAttribute("Code", I.Key);

                SaveTranslations(Entry.AppendChild(Doc.CreateElement("Desc")), I.Key + "_Desc", I.Value.Description);
                SaveTranslations(Entry.AppendChild(Doc.CreateElement("Sol")), I.Key + "_Sol", I.Value.Solution);
            }

            Doc.Save(Filename);
        }

        public string GetDescription(string Code, string LangCode, string[] Params)
        {
            return GetDescription(Code, GetLangIndex(LangCode), Params);
        }

        private string GetDescription(string Code, int LangIndex, string[] Params)
        {
            // Unknown codes come back unchanged. Each parameter is looked up one level deep, so
            // unknown ones pass through as text: "File {0}" with Params ["X"] and no entry X gives
            // "File X".
            if (TryGetValue(Code, out TEWN_Item E))
            {
                if (Params == null)
                    return E.Description[LangIndex];

                object[] Args = Params.Select(P => GetDescription(P, LangIndex, null)).ToArray();

                return string.Format(E.Description[LangIndex], Args);
            }

            return Code;
        }

        public string GetSolution(string Code, string LangCode, string[] Params)
        {
            return GetSolution(Code, GetLangIndex(LangCode), Params);
        }

        private string GetSolution(string Code, int LangIndex, string[] Params)
        {
            if (TryGetValue(Code, out TEWN_Item E))
            {
                if (Params == null)
                    return E.Solution[LangIndex];

                object[] Args = Params.Select(P => GetSolution(P, LangIndex, null)).ToArray();

                return string.Format(E.Solution[LangIndex], Args);
            }

            return Code;
        }

        private int GetLangIndex(string LangCode)
        {
            // IndexOf returns -1 for an unknown code, so lookups fall back to the first language;
            // with [ENU, DEU], "FRA" gives 0.
            return Math.Max(0, LangCodes.IndexOf(LangCode));
        }

        private void SaveTranslations(XmlNode N, string TranslateID, string[] Values)
        {
            (N as XmlElement).SetAttribute("TranslateID", TranslateID);

            // Writes one child per value, named by the language at that position.
            for (int i = 0; i < Values.Length; i++)
                N.AppendChild(N.OwnerDocument.CreateElement(LangCodes[i])).InnerText = Values[i];
        }
    }
}
