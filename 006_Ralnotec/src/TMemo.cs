/*
 * Holds a calculation's header metadata and its result views, and moves both to and from a
 * versioned binary stream and an XML form. THeader keeps per-language name, description and
 * document arrays whose positions follow the key order of its Languages dictionary. It maps a UI
 * language code to one of those positions through a cached fallback search. Its binary reader
 * branches on the file version to skip or default fields that older layouts lack, while the writer
 * always emits the newest layout. Result views store ordered variable lists as
 * "name|index|visible" strings, and result groups also store positions into the calculation's
 * result tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Ralnotec.Strings;
using System.IO;
using System.Xml;

namespace Ralnotec
{
	public class THeader : INotifyPropertyChanged, IDisposable
	{
		public object Tag;

		/// <summary>
		/// Picks the name for the current UI culture's three-letter Windows code through
		/// GetLanguageIndex, so an unknown code falls back to position 0.
		/// </summary>
		public string LocalFormName
		{
			get
			{
				return GetCalcName(System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName);
			}
		}

		public string FormName
		{
			get
			{
				// Position 0 is also the fallback position of GetLangIndex, so this is the name
				// shown when no language matches.
				return FormNames[0];
			}
			set
			{
				FormNames[0] = value;
			}
		}

		public string LocalFormDescription
		{
			get
			{
				return GetCalcDescription(System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName);
			}
		}

		public string FormDescription
		{
			get
			{
				return FormDescriptions[0];
			}
			set
			{
				FormDescriptions[0] = value;
			}
		}

		public string URL
		{
			get
			{
				return URLs[0];
			}
			set
			{
				URLs[0] = value;
			}
		}

		/// <summary>
		/// The enumeration order of the keys defines the positions used to index FormNames,
		/// FormDescriptions and URLs. Those arrays must hold an entry for each language, in the
		/// same order.
		/// </summary>
		public Dictionary<string, TLanguage> Languages = new Dictionary<string, TLanguage>();
		public string[] FormNames;
		public string[] FormDescriptions;
		public string[] URLs = new string[1];

		private string _FileName = "";
		public string FileName
		{
			get
			{
				return _FileName;
			}
			set
			{
				// Doubled backslashes, except a leading pair, and forward slashes become single
				// backslashes and the extension is forced, so "a/b\\c.xml" becomes "a\b\c.clc". A null
				// value throws.
				_FileName = Path.ChangeExtension((value.StartsWith(@"\\") ? @"\" : "") + value.Replace(@"\\", @"\").Replace(@"/", @"\"), ".clc");
				NotifyPropertyChanged(nameof(FileName));
			}
		}

		public eMaterial Material { get; set; }
		public eStructuralMember Member { get; set; }
		private eCheckType _CheckType;
		public eCheckType CheckType
		{
			get { return _CheckType; }
			// Every assignment raises deletePages_OnFinish, even when the value is unchanged. Only
			// TabDrawGroupVisible is notified, not CheckType itself.
			set
			{
				_CheckType = value;
				deletePages_OnFinish?.Invoke(this, new EventArgs());
				NotifyPropertyChanged(nameof(TabDrawGroupVisible));
			}
		}
		/// <summary>
		/// The drawing tab is hidden for the two check types listed and shown for all others.
		/// </summary>
		public Visibility TabDrawGroupVisible => CheckType == eCheckType.Ultimate_check || CheckType == eCheckType.Internal_check ? Visibility.Collapsed : Visibility.Visible;

		public event EventHandler deletePages_OnFinish;
		public eFormCodes CSType { get; set; }

		public eLimitState LimitState { get; set; }

		public eNormCode NormCode { get; set; }

		public System.Drawing.Image Icon { get; set; }

		public TPrerequisitiesCollection Prerequisities { get; set; }

		public eSubCombi SubCombi { get; set; }
		private int _LicenceID;
		public int LicenceID
		{
			get { return _LicenceID; }
			set
			{
				_LicenceID = value;
			}
		}

		private string _GUID = "";
		public string GUID
		{
			get { return _GUID; }
			set
			{
				if (_GUID != value)
				{
					_GUID = value;
					NotifyPropertyChanged(nameof(GUID));
				}
			}
		}

		private string _EWNSource = "";
		public string EWNSource
		{
			get { return _EWNSource; }
			set
			{
				// The folder depends on the CheckType at the moment of assignment. Both loaders
				// set EWNSource before they read the stored CheckType, so they use the previous
				// value. When the folder text occurs, a prefix of the folder's length is cut off,
				// turning a path under that folder into a relative one. A null value throws.
				if (value.ToLower().Contains(Constants.GetEWNFilesFolder(_CheckType).ToLower()))
					value = value.Remove(0, Constants.GetEWNFilesFolder(_CheckType).Length);

				if (_EWNSource != value)
				{
					_EWNSource = value;
					NotifyPropertyChanged(nameof(EWNSource));
				}
			}
		}

		private string _PluginNameSource = string.Empty;

		public string PluginNameSource
		{
			get { return _PluginNameSource ?? string.Empty; }
			set
			{
				string RootFolder = "ExtPlugins";
				// For example, "C:\Apps\ExtPlugins\My\p.dll" gives Position 8, and 8+10+1
				// characters are removed, leaving "My\p.dll". The +1 drops the separator. A match
				// at position 0 is not stripped.
				int Position = value.IndexOf(RootFolder, StringComparison.InvariantCultureIgnoreCase);
				if (Position > 0) value = value.Remove(0, Position + RootFolder.Length + 1);
				if (_PluginNameSource != value)
				{
					_PluginNameSource = value;
					NotifyPropertyChanged(nameof(PluginNameSource));
				}
			}
		}

		public string Autor { get; set; }

		public string Autor2 { get; set; }

		public int CalcType { get; set; }

		public DateTime Date { get; set; }

		public int SourceFileVersion { get; set; }

		public int CLCVersion { get; set; }

		/// <summary>
		/// Joins the display name, classification enums and licence id with "|" into a key string.
		/// Enums contribute their names.
		/// </summary>
		public string HashCode => string.Join("|", new object[] { FormName, Material, Member, CSType, LimitState, NormCode, LicenceID });

		public THeader()
		{
			Material = 0;
			Member = eStructuralMember.Member_1D;
			CSType = eFormCodes.Undefined;
			LimitState = eLimitState.Ultimate;
			NormCode = eNormCode.Invariant;
			Icon = CF.NoImage;
			LicenceID = 10000;
			Autor = "";
			Autor2 = "";
			CalcType = 1;

			Date = DateTime.Now.Date;
			SourceFileVersion = Constants.DataFileVersion;
			CLCVersion = 1;
			_GUID = Guid.NewGuid().ToString();

			Languages["ENU"] = new TLanguage("ENU");

			FormNames = new[] { "Calculation" };
			FormDescriptions = new[] { "" };
			URLs = new[] { "http://docs.example" };
			Prerequisities = new TPrerequisitiesCollection();

			// Assigned last through the property, so TabDrawGroupVisible is computed and
			// deletePages_OnFinish fires after the other defaults exist.
			CheckType = eCheckType.SDF_check;
		}

		public THeader(string _FileName)
		{
			// The setter normalises the path and forces the ".clc" extension before the file is
			// opened.
			FileName = _FileName;
			Prerequisities = new TPrerequisitiesCollection();

			BinaryReader BR = new BinaryReader(File.OpenRead(FileName));

			// The file starts with an int version that selects the field layout LoadFromStream
			// expects.
			SourceFileVersion = BR.ReadInt32();

			LoadFromStream(BR, SourceFileVersion);

			BR.Close();
		}


		public event PropertyChangedEventHandler PropertyChanged;
		public void Dispose()
		{
			PropertyChanged = null;
		}

		internal void LoadFromStream(BinaryReader BR, int Version)
		{
			// Version 51003 and later store CLCVersion first. Older files store it after Date, see
			// below.
			if (Version >= 51003)
				CLCVersion = BR.ReadInt32();

			SourceFileVersion = Version;

			// The check comes after CLCVersion has been read, so the stream position has already
			// advanced when the exception is thrown.
			if (Version > Constants.DataFileVersion) throw new Exception(Messages.NewerVersionException + "\n" + FileName);

			Languages.Clear();
			int LanguageCount = BR.ReadInt32();

			for (int i = 0; i < LanguageCount; i++)
			{
				TLanguage Language = new TLanguage(BR, Version);
				// Add throws on a duplicate language code, unlike the indexer used by LoadFromXml.
				Languages.Add(Language.Code, Language);
			}

			// Files up to version 152003 contain an extra string here, which is read and discarded
			// to keep the stream aligned.
			if (Version <= 152003)
				BR.ReadString();


			NormCode = (eNormCode)BR.ReadInt32();
			Member = (eStructuralMember)BR.ReadInt32();

			if (Version >= 51000)
				Material = (eMaterial)BR.ReadInt32();
			else
			{
				int _Material = BR.ReadInt32();
				// Older files store a 1-based ordinal, which becomes a single bit. For example, 3
				// becomes 2^2 = 4.
				Material = (eMaterial)Convert.ToInt32(Math.Pow(2, _Material - 1));
			}

			CSType = (eFormCodes)BR.ReadInt32();

			if (Version >= 51000)
				Icon = CF.LoadImageFromStream(BR, Version);
			else
				Icon = CF.NoImage;

			GUID = Version >= 51000 ? BR.ReadString() : "";

			EWNSource = Version >= 52002 ? BR.ReadString() : "";

			LimitState = Version >= 51000 ? (eLimitState)BR.ReadInt32() : eLimitState.Ultimate;

			if (Version >= 60002)
				SubCombi = (eSubCombi)BR.ReadInt32();

			Autor = BR.ReadString();
			Autor2 = BR.ReadString();
			Date = DateTime.FromOADate(BR.ReadDouble());
			if (Version < 51003)
				CLCVersion = BR.ReadInt32();

			int Len = BR.ReadInt32();
			FormNames = new string[Len];
			for (int j = 0; j < Len; j++)
			{
				FormNames[j] = BR.ReadString();
			}

			// Versions 52002 to 152003 carry a string list that is read and dropped.
			if (Version >= 52002 && Version <= 152003)
			{
				Len = BR.ReadInt32();
				for (int j = 0; j < Len; j++)
				{
					BR.ReadString();
				}
			}

			if (Version >= 60004)
			{
				Len = BR.ReadInt32();
				URLs = new string[Len];
				for (int j = 0; j < Len; j++)
				{
					URLs[j] = BR.ReadString();
				}
			}

			// The stored double is squared and rounded to int. For example, 100.0 gives 10000.
			// SaveToStream writes a square root at this position.
			LicenceID = Convert.ToInt32(Math.Pow(BR.ReadDouble(), 2));

			CalcType = BR.ReadInt32();

			if (Version >= 152000)
				Prerequisities.LoadFromStream(BR);

			CheckType = Version >= 170002 ? (eCheckType)BR.ReadInt32() : eCheckType.SDF_check;

			PluginNameSource = Version >= 170003 ? BR.ReadString() : "";

			if (Version >= 170004)
			{
				Len = BR.ReadInt32();
				FormDescriptions = new string[Len];
				for (int j = 0; j < Len; j++)
				{
					FormDescriptions[j] = BR.ReadString();
				}
			}
			else
			{
				// Files before 170004 have no descriptions, so an array of nulls the length of
				// FormNames is created. SaveToStream writes those nulls as "".
				int i = FormNames.Length;
				FormDescriptions = new string[i];
			}
		}

		/// <summary>
		/// NormCode, Member, Material, CSType, Autor and Version are required attributes, and a
		/// missing one throws. The others fall back to the constructor defaults. CalcType is reset
		/// to 1 because XML does not store it.
		/// </summary>
		internal void LoadFromXml(XmlElement Node, XmlDocument TransDoc, int Version)
		{
			SourceFileVersion = Version;
			CalcType = 1;

			NormCode = (eNormCode)CF.StrToInt(Node.Attributes["NormCode"].Value);
			Member = (eStructuralMember)CF.StrToInt(Node.Attributes["Member"].Value);

			if (Version >= 51000)
				Material = (eMaterial)CF.StrToInt(Node.Attributes["Material"].Value);
			else
			{
				int _Material = CF.StrToInt(Node.Attributes["Material"].Value);
				Material = (eMaterial)Convert.ToInt32(Math.Pow(2, _Material - 1));
			}

			CSType = (eFormCodes)CF.StrToInt(Node.Attributes["CSType"].Value);
			Autor = Node.Attributes["Autor"].Value;
			CLCVersion = CF.StrToInt(Node.Attributes["Version"].Value);
			Autor2 = Node.Attributes["Autor2"] != null ? Node.Attributes["Autor2"].Value : "";
			// Parsed with Convert.ToInt32 rather than CF.StrToInt, so the value must be a plain
			// integer string.
			LicenceID = Node.Attributes["LicenceID"] != null ? Convert.ToInt32(Node.Attributes["LicenceID"].Value) : 10000;
			Icon = Node.Attributes["Icon"] != null ? CF.StrToImage(Node.Attributes["Icon"].Value) : CF.NoImage;
			LimitState = Node.Attributes["LimitState"] != null ? (eLimitState)CF.StrToInt(Node.Attributes["LimitState"].Value) : eLimitState.Ultimate;
			EWNSource = Node.Attributes["EWNSource"] != null ? Node.Attributes["EWNSource"].Value : "";

			SubCombi = Node.Attributes["IFFilter"] != null ? (eSubCombi)CF.StrToInt(Node.Attributes["IFFilter"].Value) : eSubCombi.None;
			CheckType = Node.Attributes["CheckType"] != null ? (eCheckType)CF.StrToInt(Node.Attributes["CheckType"].Value) : eCheckType.SDF_check;
			PluginNameSource = Node.Attributes["PluginNameSource"] != null ? Node.Attributes["PluginNameSource"].Value : "";

			if (Node["Prereq"] != null)
				Prerequisities.LoadFromXML(Node["Prereq"]);
			else
				Prerequisities.Clear();
			
			Languages.Clear();
			// Codes from the calculation node come first, then codes from the translation document
			// are added. Using the indexer means repeated codes overwrite instead of throwing, and
			// key order decides the translation positions.
			foreach (XmlNode LangNode in Node["Languages"].ChildNodes)
			{
				Languages[LangNode.Attributes["Code"].Value] = new TLanguage(LangNode.Attributes["Code"].Value);
			}
			if (TransDoc != null && TransDoc["Root"]["Languages"] != null)
				foreach (XmlNode LangNode in TransDoc["Root"]["Languages"].ChildNodes)
				{
					Languages[LangNode.Attributes["Code"].Value] = new TLanguage(LangNode.Attributes["Code"].Value);
				}

			FormNames = CF.LoadTranslatesFromXml(Node["CalculationName"], TransDoc);
			FormDescriptions = CF.LoadTranslatesFromXml(Node["CalculationDescription"], TransDoc);
			if (Node["Document"] != null)
				URLs = CF.LoadTranslatesFromXml(Node["Document"], TransDoc);
			else
				URLs = CF.LoadTranslatesFromXml(Node.ParentNode.ParentNode["Document"], TransDoc);
				
			NotifyPropertyChanged(nameof(FormName), nameof(Autor), nameof(LicenceID), nameof(CLCVersion), nameof(GUID), nameof(EWNSource),
				nameof(URL), nameof(NormCode), nameof(Member), nameof(LimitState),
				nameof(Material), nameof(SubCombi), nameof(CheckType));
		}

		/// <summary>
		/// Writes the newest layout, starting at CLCVersion. The version int that the file
		/// constructor reads first must therefore be written before this call. The field order must
		/// match LoadFromStream's branches for the current version.
		/// </summary>
		internal void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write(CLCVersion);

			int Len = Languages.Count;
			BW.Write(Len);
			foreach (TLanguage L in Languages.Values)
			{
				L.SaveToStream(BW, SaveContext);
			}

			BW.Write((int)NormCode);
			BW.Write((int)Member);
			BW.Write((int)Material);
			BW.Write((int)CSType);
			CF.SaveImageToStream(Icon, BW);
			BW.Write(GUID);
			BW.Write(EWNSource ?? "");
			BW.Write((int)LimitState);
			BW.Write((int)SubCombi);

			BW.Write(Autor);
			BW.Write(Autor2);
			BW.Write(Date.ToOADate());

			BW.Write((int)FormNames.Length);
			foreach (string s in FormNames) BW.Write(s);

			BW.Write((int)URLs.Length);
			foreach (string s in URLs) BW.Write(s ?? "");

			// Writes the square root so that LoadFromStream's squaring restores the value.
			BW.Write(Math.Sqrt(CheckExportLicence()));
			BW.Write(CalcType);
			Prerequisities.SaveToStream(BW, SaveContext);
			BW.Write((int)CheckType);
			BW.Write(PluginNameSource ?? "");

			BW.Write(FormDescriptions.Length);
			foreach (string s in FormDescriptions) BW.Write(s ?? "");
		}

		/// <summary>
		/// Date, GUID and CalcType are not written. The loader resets CalcType and keeps the
		/// existing GUID.
		/// </summary>
		internal void SaveToXml(XmlNode CalcNode)
		{
			XmlElement HeaderNode = CF.AddNode(CalcNode, "Header", null);

			HeaderNode.SetAttribute("NormCode", CF.IntToStr((int)NormCode));
			HeaderNode.SetAttribute("Member", CF.IntToStr((int)Member));
			HeaderNode.SetAttribute("Material", CF.IntToStr((int)Material));
			HeaderNode.SetAttribute("CSType", CF.IntToStr((int)CSType));
			HeaderNode.SetAttribute("LimitState", CF.IntToStr((int)LimitState));
			// SubCombi is stored under the attribute name "IFFilter", which LoadFromXml reads
			// back.
			HeaderNode.SetAttribute("IFFilter", CF.IntToStr((int)SubCombi));
			HeaderNode.SetAttribute("LicenceID", CF.IntToStr(LicenceID));
			HeaderNode.SetAttribute("Autor", Autor);
			HeaderNode.SetAttribute("Autor2", Autor2);
			HeaderNode.SetAttribute("Version", CF.IntToStr(CLCVersion));
			HeaderNode.SetAttribute("EWNSource", EWNSource);
			HeaderNode.SetAttribute("CheckType", CF.IntToStr((int)CheckType));
			HeaderNode.SetAttribute("PluginNameSource", PluginNameSource);
			HeaderNode.SetAttribute("Icon", CF.ImageToStr(Icon));
			Prerequisities.SaveToXML(HeaderNode);

			XmlNode LanguagesNode = CF.AddNode(HeaderNode, "Languages", null);
			foreach (TLanguage L in Languages.Values)
			{
				XmlElement LanguageNode = CF.AddNode(LanguagesNode, "Language", null);
				LanguageNode.SetAttribute("Code", L.Code);
				LanguageNode.SetAttribute("LangName", L.LangName);
			}

			XmlElement UrlNode = CF.AddNode(HeaderNode, "Document", null);
			CF.SaveTranslatesToXml(UrlNode, true, "Document", URLs);

			XmlElement CalcNameNode = CF.AddNode(HeaderNode, "CalculationName", null);
			CF.SaveTranslatesToXml(CalcNameNode, true, "CalculationName", FormNames);

			XmlElement CalcDescriptionNode = CF.AddNode(HeaderNode, "CalculationDescription", null);
			CF.SaveTranslatesToXml(CalcDescriptionNode, true, "CalculationDescription", FormDescriptions);
		}

		public void Clear()
		{
			Languages.Clear();
			// The index cache is emptied only here. The loaders replace Languages without clearing
			// it, so indexes cached before a reload stay in use.
			LangIndexes.Clear();

			Prerequisities.Clear();

			// Several values are written to their backing fields, which skips change notifications
			// and the path handling of the FileName, GUID, EWNSource and PluginNameSource setters.
			_FileName = "";

			Material = 0;
			Member = eStructuralMember.Member_1D;
			CSType = eFormCodes.Undefined;
			LimitState = eLimitState.Ultimate;
			NormCode = eNormCode.Invariant;
			Icon = CF.NoImage;
			LicenceID = 10000;
			Autor = "";
			Autor2 = "";
			CalcType = 1;

			Date = DateTime.Now.Date;
			SourceFileVersion = Constants.DataFileVersion;
			CLCVersion = 1;
			_GUID = Guid.NewGuid().ToString();

			Languages["ENU"] = new TLanguage("ENU");

			FormNames = new[] { "Calculation" };
			FormDescriptions = new[] { "" };
			URLs = new[] { "http://docs.example" };

			_EWNSource = "";

			CheckType = eCheckType.SDF_check;
			_PluginNameSource = string.Empty;
		}

		/// <summary>
		/// Returns the code at a key-order position. Out-of-range indexes give "ENU".
		/// </summary>
		public string GetLanguageCode(int Index)
		{
			if (Index >= 0 && Index < Languages.Count)
				return Languages.Values.ElementAt(Index).Code;

			return "ENU";
		}

		private readonly Dictionary<string, int> LangIndexes = new Dictionary<string, int>();
		/// <summary>
		/// Results are cached per code, including the fallback 0, so a later change to Languages
		/// does not alter an answer already cached.
		/// </summary>
		public int GetLanguageIndex(string ThreeLetterWinCode)
		{
			if (LangIndexes.TryGetValue(ThreeLetterWinCode, out int Index))
				return Index;

			LangIndexes[ThreeLetterWinCode] = Index = GetLangIndex(ThreeLetterWinCode);
			return Index;
		}

		/// <summary>
		/// Tries an exact key match first. If none is found, it reduces the code's IETF tag to its
		/// language part and takes the first culture of that language whose three-letter name is a
		/// key. For example, "de-AT" is reduced to "de". An empty code, no match, or any exception
		/// gives 0.
		/// </summary>
		private int GetLangIndex(string ThreeLetterWinCode)
		{
			try
			{
				//exact match
				if (ThreeLetterWinCode == "") return 0;
				List<string> Languages = this.Languages.Keys.ToList();
				int Index = Languages.IndexOf(ThreeLetterWinCode);
				if (Index >= 0) return Index;

				System.Globalization.CultureInfo CI = CF.GetCulture_Win(ThreeLetterWinCode);
				string Lang = CI.IetfLanguageTag;
				Index = Lang.IndexOf("-");
				if (Index > 0) Lang = Lang.Substring(0, Index);

				foreach (System.Globalization.CultureInfo Info in CF.Cultures.Values.Where(ci => ci.IetfLanguageTag.StartsWith(Lang)))
				{
					Index = Languages.IndexOf(Info.ThreeLetterWindowsLanguageName);
					if (Index >= 0) return Index;
				}

				return 0;
			}
			catch
			{
				return 0;
			}
		}

		public string GetCalcName(string Code)
		{
			int Index = GetLanguageIndex(Code);
			// Throws when FormNames is shorter than the language position.
			return FormNames[Index];
		}

		public string GetCalcDescription(string Code)
		{
			int Index = GetLanguageIndex(Code);
			return FormDescriptions[Index];
		}


		int CheckExportLicence()
		{
			return 0;
		}

		private void NotifyPropertyChanged(params string[] PropNames)
		{
			if (PropertyChanged != null)
				foreach (string PropName in PropNames)
				{
					// Each name is raised as a separate event, in argument order.
					PropertyChanged(this, new PropertyChangedEventArgs(PropName));
				}
		}
	}

	public class TLanguage
	{
		public string Code;
		public string LangName;

		public TLanguage(string ThreeLetterWinCode)
		{
			Code = ThreeLetterWinCode;
			LangName = CF.GetCulture_Win(ThreeLetterWinCode).NativeName;
			if (LangName.IndexOf('(') > 0) LangName = LangName.Substring(0, LangName.IndexOf('('));
			// Cuts the native name at the first '(' and capitalises its first letter, so "deutsch
			// (Österreich)" becomes "Deutsch " with the trailing space kept. An empty native name
			// throws.
			LangName = LangName.Substring(0, 1).ToUpper() + LangName.Substring(1);
		}

		/// <summary>
		/// Version is not used. The layout is always code followed by display name.
		/// </summary>
		public TLanguage(BinaryReader BR, int Version)
		{
			Code = BR.ReadString();
			LangName = BR.ReadString();
		}

		public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write(Code);
			BW.Write(LangName);
		}

		public override string ToString()
		{
			return LangName;
		}
	}

	public class TResult
	{
		public string ESA_ID => Variable.ESA_ID;
		public string Name => Variable.Name;
		public TVariable Variable { get; set; }

		public int Index { get; set; }

		public bool Visible { get; set; }

		public TResult(TVariable _Variable, int _Index, bool _Visible)
		{
			Variable = _Variable;
			Index = _Index;
			Visible = _Visible;
		}

		public override string ToString()
		{
			// The "Name|Index|flag" form is parsed back by TResultView.ReadFromString. A name
			// containing '|' or ';' would not round-trip.
			return $"{Name}|{Index}|{(Visible ? "1" : "0")}";
		}
	}

	public abstract class TResultView : System.Collections.ObjectModel.ObservableCollection<TResult>
	{
		/// <summary>
		/// Reads and writes Names[0], so Names must be non-empty. The variable-list constructor
		/// leaves it null for subclasses to set.
		/// </summary>
		public string Name { get { return Names[0]; } set { Names[0] = value; } }
		public bool Visible { get; set; }
		public bool TranslateName = true;
		public string[] Names;
		/// <summary>
		/// For example, two results give "Fx|0|1;My|2|0".
		/// </summary>
		private string UsedVars => string.Join(";", this.Select(R => R.ToString()));

		/// <summary>
		/// Every variable becomes a visible result with index 0.
		/// </summary>
		public TResultView(IEnumerable<TVariable> Variables)
			: base(Variables.Select(V => new TResult(V, 0, true)))
		{
			Visible = true;
		}

		public TResultView(System.Xml.XmlNode GroupNode, System.Xml.XmlDocument TransDoc, TCalculation Calculation)
		{
			Visible = GroupNode.Attributes["Visible"].Value == "1";

			Names = CF.LoadTranslatesFromXml(GroupNode["Names"], TransDoc);
			// True only when a Names element exists and carries a TranslateID attribute.
			TranslateName = !(GroupNode["Names"] == null || GroupNode["Names"].Attributes["TranslateID"] == null);

			ReadFromString(GroupNode.Attributes["Vars"].Value, Calculation);
		}

		public TResultView(BinaryReader BR, TCalculation Calculation, int Version)
		{
			Visible = BR.ReadBoolean();

			int Count = BR.ReadInt32();
			Names = new String[Count];
			for (int i = 0; i < Count; i++) Names[i] = BR.ReadString();

			ReadFromString(BR.ReadString(), Calculation);
			// Streams before 170005 lack this flag, so TranslateName keeps its default of true.
			if (Version >= 170005)
				TranslateName = BR.ReadBoolean();

		}

		internal virtual void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			BW.Write(Visible);
			BW.Write(Names.Length);
			foreach (string N in Names) BW.Write(N);
			BW.Write(UsedVars);
			BW.Write(TranslateName);
		}

		internal virtual XmlElement SaveToXml(XmlNode CollectionNode)
		{
			// Every subclass is written as a "ResultTable" element. The Names translation key is
			// built from the current Name.
			XmlElement Element = (CollectionNode.AppendChild(CollectionNode.OwnerDocument.CreateElement("ResultTable")) as XmlElement);
			Element.SetAttribute("Visible", Visible ? "1" : "0");
			Element.SetAttribute("Vars", UsedVars);
			CF.SaveTranslatesToXml(Element.AppendChild(CollectionNode.OwnerDocument.CreateElement("Names")), TranslateName, "ResultGroup_" + Name, Names);
			return Element;
		}

		private void ReadFromString(string UsedVarNames, TCalculation Calculation)
		{
			foreach (string UsedVarName in UsedVarNames.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] Data = UsedVarName.Split('|');
				// Each entry is looked up by name in Calculation.Variables. The index and flag are
				// parsed from the second and third fields.
				Add(new TResult(Calculation.Variables[Data[0]], Convert.ToInt32(Data[1]), Data[2] == "1"));
			}
		}

		public override string ToString()
		{
			return $"{Name} ({string.Join(", ", this.Select(R => R.Name))})";
		}
	}

	public class TResultTable : TResultView
	{
		public TResultTable(IEnumerable<TVariable> Variables)
			: base(Variables)
		{
			Names = new[] { "New result table" };
		}

		public TResultTable(BinaryReader BR, TCalculation Calculation, int Version) : base(BR, Calculation, Version) { }

		public TResultTable(System.Xml.XmlNode GroupNode, System.Xml.XmlDocument TransDoc, TCalculation Calculation):base(GroupNode, TransDoc, Calculation)
		{
		}
	}

	public class TDrawingGroup : TResultView
	{
		public TDrawingGroup(IEnumerable<TVariable> Variables)
			: base(Variables)
		{
			Names = new[] { "New drawing group" };
		}

		public TDrawingGroup(BinaryReader BR, TCalculation Calculation, int Version) : base(BR, Calculation, Version) { }

		public TDrawingGroup(System.Xml.XmlNode GroupNode, System.Xml.XmlDocument TransDoc, TCalculation Calculation) : base(GroupNode, TransDoc, Calculation)
		{
		}
	}

	public class TResultGroup : TResultView
	{
		public TResultTableCollection UsedTables { get; set; }
		private TResultTableCollection AvailableTables { get; set; }
		/// <summary>
		/// Each used table is mapped to its position in the calculation's result tables. A table
		/// not in that collection yields -1.
		/// </summary>
		public int[] TableIndexes => UsedTables.Select(T => AvailableTables.IndexOf(T)).ToArray();
		/// <summary>
		/// For example, tables at positions 0 and 2 give "0|2".
		/// </summary>
		private string sTableIndexes => string.Join("|", TableIndexes);

		public TResultGroup(IEnumerable<TVariable> Variables, TCalculation Calculation)
			: base(Variables)
		{
			Names = new[] { "New result group" };
			AvailableTables = Calculation.ResultTables;
			UsedTables = new TResultTableCollection();
		}

		public TResultGroup(BinaryReader BR, TCalculation Calculation, int Version) : base(BR, Calculation, Version)
		{
			AvailableTables = Calculation.ResultTables;
			UsedTables = new TResultTableCollection();
			// The table list follows the base view data in the stream. AvailableTables must be set
			// first, so the calculation's result tables must already be loaded.
			ReadTablesFromString(BR.ReadString());
		}

		public TResultGroup(System.Xml.XmlNode GroupNode, System.Xml.XmlDocument TransDoc, TCalculation Calculation) : base(GroupNode, TransDoc, Calculation)
		{
			AvailableTables = Calculation.ResultTables;
			UsedTables = new TResultTableCollection();
			ReadTablesFromString(GroupNode.Attributes["Tables"].Value);
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			base.SaveToStream(BW, SaveContext);
			BW.Write(sTableIndexes);
		}

		internal override XmlElement SaveToXml(XmlNode CollectionNode)
		{
			XmlElement ResultGroupNode = base.SaveToXml(CollectionNode);
			ResultGroupNode.SetAttribute("Tables", sTableIndexes);
			return ResultGroupNode;
		}

		private void ReadTablesFromString(string TableIndexes)
		{
			foreach (string TableIndex in TableIndexes.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries))
				UsedTables.Add(AvailableTables[Convert.ToInt32(TableIndex)]);
		}
	}

	public abstract class TResultViewCollection : System.Collections.ObjectModel.ObservableCollection<TResultView>
	{
		internal void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
		{
			// Writes the view count and then each view's own layout. Subclasses append their extra
			// data after the base fields.
			BW.Write(Count);
			foreach (TResultView RG in this) RG.SaveToStream(BW, SaveContext);
		}

		internal void SaveToXml(XmlNode CalcNode, string NodeName)
		{
			// Creates one child element named by the caller and appends one element per view under
			// it.
			XmlNode Node = CalcNode.AppendChild(CalcNode.OwnerDocument.CreateElement(NodeName));
			foreach (TResultView RG in this) RG.SaveToXml(Node);
		}
	}
}
