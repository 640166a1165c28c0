/*
 * Loads a library table from XML, given either as a file path or as the XML text itself, into a
 * DataTable whose columns each carry a TPropertySet with symbol, ESA_ID, unit and type. The
 * constructor turns Root/Header into columns, with Category and Item always first, and Root/Items
 * into rows of raw strings. Convert builds a typed copy whose cells already hold the values
 * GetValue produces. The Converted flag then tells GetStructure and Select whether a cell still
 * needs converting or can be returned as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Data;




namespace Ralnotec
{
	public class TCustomLibraryDataTable : System.Data.DataTable
	{
		public System.Xml.XmlDocument XmlDoc;

		/// <summary>
		/// Built on first read from the distinct Category cells and kept from then on, so rows
		/// added later do not change it.
		/// </summary>
		private List<string> _Categories;
		public List<string> Categories 
		{
			get
			{
				if (_Categories == null) 
					_Categories = (from R in Rows.Cast<DataRow>() select R["Category"].ToString()).Distinct().ToList(); 
				return _Categories;
			}
		}

		private TCustomLibraryDataTable()
		{
		}


		public TCustomLibraryDataTable(string FileName) : this(FileName, true)
		{
		}

		/// <summary>
		/// When IsFile is false, FileName holds the XML text itself rather than a path.
		/// </summary>
		public TCustomLibraryDataTable(string FileName, bool IsFile)
		{
			try
			{
				XmlDoc = new System.Xml.XmlDocument();
				if (IsFile)
					XmlDoc.Load(FileName);
				else
					XmlDoc.LoadXml(FileName);
				
				LoadHeader(XmlDoc["Root"]["Header"]);
				LoadValues(XmlDoc["Root"]["Items"]);
			}
			catch(Exception E)
			{
				// On any load failure the columns are reset to plain Category and Item and the
				// exception is rethrown, so construction still fails.
				Rows.Clear();
				Columns.Clear();
				Columns.Add("Category");
				Columns.Add("Item");
				throw E;
			}
		}

		private void LoadHeader(XmlNode HeaderNode)
		{
			Columns.Add(new TCustomLibraryDataColumn("Category", new TPropertySet("Category") { Symbol = "Category", ESA_ID = "Category", Type = eOpType.String }));
			Columns.Add(new TCustomLibraryDataColumn("Item", new TPropertySet("Item") { Symbol = "Item", ESA_ID = "Item", Type = eOpType.String }));
			// Each header child becomes one column after Category and Item, in document order.
			foreach (XmlNode N in HeaderNode.ChildNodes)
				Columns.Add(new TCustomLibraryDataColumn(N));
		}

		/// <summary>
		/// Each item's child values fill the columns by position: the first child goes to Category,
		/// the second to Item, and the rest to the header columns in order.
		/// </summary>
		private void LoadValues(XmlNode ValuesNode)
		{
			foreach (XmlNode N in ValuesNode.ChildNodes)
				Rows.Add(ChildsValues(N));
		}

		private string[] ChildsValues(XmlNode N)
		{
			string[] V = new string[N.ChildNodes.Count];
			for (int I= 0; I < N.ChildNodes.Count; I++)
				V[I] = N.ChildNodes[I].InnerText;
			return V;
		}

		private bool Converted;

		/// <summary>
		/// The copy's columns get a DataType from each property set's Type, and every cell is
		/// passed through GetValue, so Numeric cells are multiplied by Unit.Coef and Struct cells
		/// become TStructure values.
		/// </summary>
		public TCustomLibraryDataTable Convert()
		{
			TCustomLibraryDataTable Res = new TCustomLibraryDataTable();
			foreach (TCustomLibraryDataColumn C in Columns)
				Res.Columns.Add(new TCustomLibraryDataColumn(C.ColumnName, C.PropertySet));
			foreach (DataRow R in Rows)
				Res.Rows.Add(R.ItemArray.Select((Item, Index) => GetValue((Columns[Index] as TCustomLibraryDataColumn).PropertySet, Item.ToString())).ToArray());
			Res.Converted = true;
			return Res;
		}

		/// <summary>
		/// Each column's ESA_ID splits at its last dot into a path and a member name. "Geometry.h"
		/// adds h under the Geometry structure made by CreatePath, while an ID without a dot adds
		/// the member at the root. A null row gives an empty structure.
		/// </summary>
		public TStructure GetStructure(DataRow Row)
		{
			TStructure Res = new TStructure("");
			if (Row == null)
				return Res;
			TStructure St;
			TPropertySet PS;
			string S;
			for (int I = 0; I < Row.ItemArray.Length; I++)
			{
				PS = (Columns[I] as TCustomLibraryDataColumn).PropertySet;
				S = PS.ESA_ID.Substring(PS.ESA_ID.LastIndexOf('.') + 1);
				St = PS.ESA_ID.Contains(".") ? Res.CreatePath(PS.ESA_ID.Substring(0, PS.ESA_ID.LastIndexOf("."))) : Res;
				if (Converted)
					St.AddChild(S, Row.ItemArray[I]);
				else 
					St.AddChild(S, GetValue(PS, Row.ItemArray[I].ToString()));
			}
			return Res;
		}


		/// <summary>
		/// A null ItemName is matched as an empty string, and single quotes are doubled for the
		/// filter, so "A'B" becomes Item='A''B'. Only the first matching row is used, and the first
		/// column whose Symbol matches decides the result. No matching row or column returns null.
		/// </summary>
		public object Select(string ItemName, string Symbol)
		{
			DataRow[] R = Select("Item='" + (ItemName ?? "").Replace("'", "''") + "'");
			if (R.Length == 0)
				return null;
			for (int I = 0; I < Columns.Count; I++)
			{
				TPropertySet PS = (Columns[I] as TCustomLibraryDataColumn).PropertySet;
				if (PS.Symbol == Symbol)
					if (Converted)
						return R[0].ItemArray[I];
					else if (PS.Type != eOpType.Numeric)
						return R[0].ItemArray[I];
					else
						return CF.StrToDouble(R[0].ItemArray[I].ToString()) * PS.Unit.Coef;
			}
			return null;
		}


		/// <summary>
		/// Struct text is split on ';' and the parts go to the members by position, so "x;y" with
		/// members a and b converts x by a's type and unit and y by b's. The text needs at least as
		/// many parts as there are members; extra parts are ignored.
		/// </summary>
		private object GetValue(TPropertySet PropSet, string S)
		{
			string ID = PropSet.ESA_ID.Substring(PropSet.ESA_ID.LastIndexOf('.') + 1);
			switch (PropSet.Type)
			{
				case eOpType.Numeric: 
					return CF.StrToDouble(S) * PropSet.Unit.Coef;
				case eOpType.String:
					return S;
				case eOpType.Bool:
					return CF.StrToBool(S);
				case eOpType.Struct: 
					string[] SA = S.Split(';');
					TStructure St = new TStructure("");
					for (int I = 0; I < PropSet.StructMembers.Count; I++)
						St[PropSet.StructMembers[I].Symbol] = GetValue(new TPropertySet(PropSet.StructMembers[I]), SA[I]);
					return St;
				default:
					throw new Exception("Unsupported variable type in CustomLibrary definition file!");
			}
		}

		public override string ToString()
		{
			return "CustomDataTable";
		}

	}


	public class TCustomLibraryDataColumn : DataColumn
	{
		public TPropertySet PropertySet;

		public TCustomLibraryDataColumn(string Name, TPropertySet PropertySet)
		{
			this.ColumnName = Name;
			DataType = GetDataType(PropertySet);
			this.PropertySet = PropertySet;
		}
		
		public TCustomLibraryDataColumn(XmlNode PropSetNode)
		{
			this.PropertySet = new TPropertySet(PropSetNode);
		}

		/// <summary>
		/// Maps the operand type to the cell type used by the typed copy, so Struct cells hold a
		/// TStructure.
		/// </summary>
		private Type GetDataType(TPropertySet P)
		{
			switch (P.Type)
			{
				case eOpType.Numeric:
					return typeof(double);
				case eOpType.String:
					return typeof(string);
				case eOpType.Bool:
					return typeof(bool);
				case eOpType.Struct:
					return typeof(TStructure);
				default:
					throw new Exception("Unknown CustomDataTable column type!");
			}
		}
	}

}
