/*
 * Describes one value: its symbol, ESA_ID, unit, operand type, structure members and descriptions
 * keyed by language code. A property set is read from the Symbol, ESA_ID, Unit and Type attributes
 * of a PropertySet element, plus optional StructMembers and Description children. SaveToXML writes
 * that same layout. TStructMember holds the symbol, type and unit of one member of a Struct value,
 * and it is read and written the same way.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Ralnotec
{
	public class TPropertySet
	{
		public string Symbol = "";
		public string ESA_ID = "";
		/// <summary>
		/// Keyed by language code; GetDescription falls back to the "ENU" entry.
		/// </summary>
		public Dictionary<string, string> Descriptions = new Dictionary<string, string>();
		/// <summary>
		/// Default unit, also used whenever a Unit attribute fails to parse.
		/// </summary>
		public TUnit Unit = new TUnit(SIUnit.Empty, 1, "");
		public eOpType Type = eOpType.Numeric;
		public List<TStructMember> StructMembers { get; set; }

		public TPropertySet(string DescriptionENU)
		{
			StructMembers = new List<TStructMember>();
			Descriptions["ENU"] = DescriptionENU;
		}

		/// <summary>
		/// All four attributes must be present. Type must match an eOpType name exactly, because
		/// Enum.Parse is called with case-sensitive matching.
		/// </summary>
		public TPropertySet(XmlNode PropSetNode)
		{
			Symbol = PropSetNode.Attributes["Symbol"].Value;
			ESA_ID = PropSetNode.Attributes["ESA_ID"].Value;
			TUnit U;
			if (UnitParser.UnitParser.Parse(PropSetNode.Attributes["Unit"].Value, out U))
				Unit = U;
			else
				Unit = new TUnit(SIUnit.Empty, 1, "");
			Type = (eOpType)Enum.Parse(typeof(eOpType), PropSetNode.Attributes["Type"].Value, false);
			StructMembers = new List<TStructMember>();
			if (PropSetNode["StructMembers"] != null)
				foreach (XmlNode N in PropSetNode["StructMembers"].ChildNodes)
					StructMembers.Add(new TStructMember(N));
			// A Description element holds one child per language, named by its code. Without that
			// element, a Description attribute becomes the ENU text.
			if (PropSetNode["Description"] != null)
				foreach (XmlNode N in PropSetNode["Description"].ChildNodes)
					Descriptions[N.Name] = N.InnerText;
			else if (PropSetNode.Attributes["Description"] != null)
				Descriptions["ENU"] = PropSetNode.Attributes["Description"].Value;
		}

		/// <summary>
		/// Only symbol, unit and type are copied; ESA_ID stays empty and there are no descriptions.
		/// </summary>
		public TPropertySet(TStructMember SM)
		{
			Symbol = SM.Symbol;
			Unit = SM.Unit;
			Type = SM.Type;
			StructMembers = new List<TStructMember>();
		}

		public void SaveToXML(XmlNode HeaderNode, bool SaveDescription)
		{
			XmlElement XE = HeaderNode.AppendChild(HeaderNode.OwnerDocument.CreateElement("PropertySet")) as XmlElement;
			XE.SetAttribute("Symbol", this.Symbol);
			XE.SetAttribute("ESA_ID", this.ESA_ID);
			XE.SetAttribute("Unit", this.Unit.Code);
			XE.SetAttribute("Type", this.Type.ToString());
			if (this.StructMembers.Count > 0)
			{
				XmlElement XE2 = XE.AppendChild(HeaderNode.OwnerDocument.CreateElement("StructMembers")) as XmlElement;
				foreach (var SM in this.StructMembers)
					SM.SaveToXML(XE2);
			}
			// Descriptions are written as child elements named by language code, which is the form
			// the XML constructor reads back.
			if (SaveDescription && Descriptions.Count > 0)
			{
				XmlElement XE2 = XE.AppendChild(HeaderNode.OwnerDocument.CreateElement("Description")) as XmlElement;
				XE2.SetAttribute("TranslateID", ESA_ID);
				foreach (var Pair in Descriptions)
					XE2.AppendChild(HeaderNode.OwnerDocument.CreateElement(Pair.Key)).InnerText = Pair.Value;
			}
		}

		/// <summary>
		/// Falls back to ENU. If neither key exists, the lookup throws and "_Description_" is
		/// returned instead.
		/// </summary>
		public string GetDescription(string Code)
		{
			try
			{
				if (Descriptions.ContainsKey(Code))
					return Descriptions[Code];
				else
					return Descriptions["ENU"];
			}
			catch
			{
				return "_Description_";
			}
		}
	}


	public struct TStructMember
	{
		public string Symbol;
		public eOpType Type;
		public TUnit Unit;

		public TStructMember(string _Symbol, eOpType _Type, TUnit _Unit)
		{
			Symbol = _Symbol;
			Type = _Type;
			Unit = _Unit;
		}

		/// <summary>
		/// Follows the same attribute rules as the property-set constructor: Symbol, Type and Unit
		/// are required, and a unit that fails to parse is replaced by the fallback unit.
		/// </summary>
		public TStructMember(XmlNode N)
		{
			Symbol = N.Attributes["Symbol"].Value;
			Type = (eOpType)Enum.Parse(typeof(eOpType), N.Attributes["Type"].Value, false);
			TUnit U;
			if (UnitParser.UnitParser.Parse(N.Attributes["Unit"].Value, out U))
				Unit = U;
			else
				Unit = new TUnit(SIUnit.Empty, 1, "");
		}

		public void SaveToXML(XmlNode PropSetNode)
		{
			XmlElement XE = PropSetNode.AppendChild(PropSetNode.OwnerDocument.CreateElement("StructMember")) as XmlElement;
			XE.SetAttribute("Symbol", this.Symbol);
			XE.SetAttribute("Type", this.Type.ToString());
			XE.SetAttribute("Unit", this.Unit.ToString());
		}

    }

}
