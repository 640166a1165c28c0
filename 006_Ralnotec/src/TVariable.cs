using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// Type tag written before each variable record. The numbers follow eOpType (Numeric 1,
    /// String 2, Bool 3, Object 6); TVariableCollection.LoadFromStream reads them back.
    /// </summary>
    public enum eVariableType
    {
        Double = 1,
        String = 2,
        Boolean = 3,
        Object = 6
    }

    /// <summary>
    /// A declared variable of a calculation, user class or function. Its value lives in the
    /// Values array of the running instance at position Index; the variable holds the
    /// declaration: name, ESA ID, descriptions per language and the default value.
    /// </summary>
    public abstract class TVariable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _Name;
        private string _ESA_ID = "";
        private string[] _Description = new string[] { "" };
        private string[] _LocalNames = new string[0];
        private string _DrawName;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// One or more IO paths separated by ';'. Empty means the variable is not linked; a
        /// "RESULT." prefix marks a result variable.
        /// </summary>
        public string ESA_ID
        {
            get { return _ESA_ID; }
            set { _ESA_ID = value; NotifyPropertyChanged("ESA_ID"); }
        }

        /// <summary>
        /// One description per language.
        /// </summary>
        public string[] Description
        {
            get { return _Description; }
            set { _Description = value; NotifyPropertyChanged("Description"); }
        }

        public string[] LocalNames
        {
            get { return _LocalNames; }
            set { _LocalNames = value; NotifyPropertyChanged("LocalNames"); }
        }

        public eModifier Modifier = eModifier.Public;

        /// <summary>
        /// Position of the value in the instance's Values array; set by
        /// TVariableCollection.AddVariable.
        /// </summary>
        public int Index;

        /// <summary>
        /// True until the running program assigns the variable.
        /// </summary>
        public bool IsInput;

        /// <summary>
        /// The name drawn in the report; RenameVariable changes it. Until set it is the name.
        /// </summary>
        public string DrawName
        {
            get { return _DrawName ?? Name; }
            set { _DrawName = value; }
        }

        /// <summary>
        /// Size measured by the last GetSize call.
        /// </summary>
        public VCSize Size;

        public abstract object DefaultValue { get; set; }

        public abstract eOpType VariableType { get; }

        protected TVariable()
        {
        }

        public TVariable(XmlNode N, XmlDocument TransDoc)
        {
            _Name = N.Attributes["Name"].Value;
            if (N.Attributes["ESA_ID"] != null)
            {
                _ESA_ID = N.Attributes["ESA_ID"].Value;
            }
            if (N.Attributes["Modifier"] != null)
            {
                Modifier = (eModifier)CF.StrToInt(N.Attributes["Modifier"].Value);
            }
            if (N["Descriptions"] != null)
            {
                _Description = CF.LoadTranslatesFromXml(N["Descriptions"], TransDoc);
            }
            if (N["LocalNames"] != null)
            {
                _LocalNames = CF.LoadTranslatesFromXml(N["LocalNames"], TransDoc);
            }
        }

        /// <summary>
        /// Reads the shared record written by SaveToStream; the type tag before it has already
        /// been read by TVariableCollection.LoadFromStream.
        /// </summary>
        public TVariable(TLoadContext LoadContext)
        {
            BinaryReader BR = LoadContext.BR;
            _Name = BR.ReadString();
            _ESA_ID = BR.ReadString();
            Modifier = (eModifier)BR.ReadByte();
            _Description = ReadStrings(BR);
            _LocalNames = ReadStrings(BR);
        }

        public abstract object ConvertValue(object Value);

        public abstract TVariable Clone(bool FullClone);

        /// <summary>
        /// Writes the variable as C#: "[modifier ][type ]Name[ = default][;]".
        /// </summary>
        internal abstract void GetCode(TCSCompileContext Context, bool AddModifier, bool AddType, bool Value, bool Semicolon);

        /// <summary>
        /// The body of GetCode for a C# Type and a ValueCode such as " = 2.5d"; each is left out
        /// when null.
        /// </summary>
        private protected void GetCode(TCSCompileContext Context, bool AddModifier, string Type, string ValueCode, bool Semicolon)
        {
            if (AddModifier)
            {
                Context.SB.Append(Modifier.ToString().ToLower() + " ");
            }
            Context.SB.Append(Type).Append(Name).Append(ValueCode);
            if (Semicolon)
            {
                Context.SB.AppendLine(";");
            }
        }

        /// <summary>
        /// Writes the shared record: name, ESA ID, modifier, descriptions, local names.
        /// Subclasses write their type tag first and their own data after it.
        /// </summary>
        public virtual void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(Name);
            BW.Write(ESA_ID ?? "");
            BW.Write((byte)Modifier);
            WriteStrings(BW, Description);
            WriteStrings(BW, LocalNames);
        }

        /// <summary>
        /// Appends a "Variable" element to VarCollection and returns it, so subclasses can add
        /// the type and their own data.
        /// </summary>
        internal virtual XmlNode SaveToXml(XmlNode VarCollection, TXMLSaveContext SaveContext)
        {
            XmlElement V = VarCollection.AppendChild(VarCollection.OwnerDocument.CreateElement("Variable")) as XmlElement;
            V.SetAttribute("Name", Name);
            V.SetAttribute("ESA_ID", ESA_ID ?? "");
            V.SetAttribute("Modifier", CF.IntToStr((int)Modifier));
            CF.SaveTranslatesToXml(V.AppendChild(V.OwnerDocument.CreateElement("Descriptions")), true, "VAR_" + Name, Description);
            CF.SaveTranslatesToXml(V.AppendChild(V.OwnerDocument.CreateElement("LocalNames")), false, "VARNAME_" + Name, LocalNames);
            return V;
        }

        #region Drawing

        /// <summary>
        /// The text drawn for a value in the substituted form.
        /// </summary>
        protected virtual string ValueToString(object Value, eDrawStyle DrawStyle)
        {
            return CF.ObjectToCompString(Value, VariableType);
        }

        /// <summary>
        /// Measures the value (Dosadit) or the drawn name into Size. Parts of the name between
        /// '↓' and '←' are subscripts in the index font.
        /// </summary>
        internal virtual void GetSize(object Value, Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                Size = CF.GetTextSize(F, ValueToString(Value, DrawStyle));
            }
            else
            {
                Size = DrawNameParts(null, F, 0, 0);
            }
        }

        internal virtual void DrawBMP(object Value, TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (Dosadit)
            {
                CF.DrawText(G, F, ValueToString(Value, DrawStyle), X, Y, CF.BlackBrush.Value);
            }
            else
            {
                DrawNameParts(G, F, X, Y);
            }
        }

        static Regex Regex_LowerIndex = new Regex("(↓.+?←)", RegexOptions.Compiled);

        /// <summary>
        /// Measures the drawn name and, when G is given, draws it with its baseline at Y. A
        /// subscript's baseline is lowered by half its own ascent.
        /// </summary>
        private VCSize DrawNameParts(TMetafile G, Font F, float X, float Y)
        {
            VCSize Result = new VCSize();
            Font IndexFont = null;
            foreach (string Part in Regex_LowerIndex.Split(DrawName))
            {
                if (Part.Length == 0)
                {
                    continue;
                }
                if (Part[0] == '↓' && Part[Part.Length - 1] == '←')
                {
                    if (IndexFont == null)
                    {
                        IndexFont = CF.GetIndexFont(F);
                    }
                    string Text = Part.Substring(1, Part.Length - 2);
                    VCSize S = CF.GetTextSize(IndexFont, Text);
                    float Shift = 0.5f * S.Up;
                    if (G != null)
                    {
                        CF.DrawText(G, IndexFont, Text, X + Result.Width, Y + Shift, CF.BlackBrush.Value);
                    }
                    Result.Width += S.Width;
                    Result.Up = Math.Max(Result.Up, S.Up - Shift);
                    Result.Down = Math.Max(Result.Down, S.Down + Shift);
                }
                else
                {
                    VCSize S = CF.GetTextSize(F, Part);
                    if (G != null)
                    {
                        CF.DrawText(G, F, Part, X + Result.Width, Y, CF.BlackBrush.Value);
                    }
                    Result.Width += S.Width;
                    Result.Up = Math.Max(Result.Up, S.Up);
                    Result.Down = Math.Max(Result.Down, S.Down);
                }
            }
            return Result;
        }

        #endregion

        /// <summary>
        /// Copies the identifier, descriptions and local names into a clone (the full-clone part
        /// that every subclass shares).
        /// </summary>
        protected TVariable CloneIDs(TVariable MyClone, bool FullClone)
        {
            if (FullClone)
            {
                MyClone.ESA_ID = ESA_ID;
                MyClone.Description = Description.Clone() as string[];
                MyClone.LocalNames = LocalNames.Clone() as string[];
            }
            return MyClone;
        }

        protected void NotifyPropertyChanged(params string[] PropNames)
        {
            if (PropertyChanged != null)
            {
                foreach (string s in PropNames)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(s));
                }
            }
        }

        private static string[] ReadStrings(BinaryReader BR)
        {
            string[] Result = new string[BR.ReadInt32()];
            for (int i = 0; i < Result.Length; i++)
            {
                Result[i] = BR.ReadString();
            }
            return Result;
        }

        private static void WriteStrings(BinaryWriter BW, string[] Strings)
        {
            BW.Write(Strings.Length);
            foreach (string S in Strings)
            {
                BW.Write(S ?? "");
            }
        }
    }
}
