using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Ralnotec
{
    public class TString : TVariable
    {
        private string _DefaultValue = "";
        public override object DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                _DefaultValue = (string)ConvertValue(value);
                NotifyPropertyChanged("DefaultValue");
            }
        }

        public override eOpType VariableType
        {
            get { return eOpType.String; }
        }

        /// <summary>
        /// Set for result variables (ESA_ID "RESULT.n"); saved with the variable. Its Numeric
        /// link is restored by TVariableCollection after all variables are loaded.
        /// </summary>
        public TResultProperties_String ResultProperties { get; set; }

        public TString(String _Name)
        {
            Name = _Name;
        }

        public TString(XmlNode N, XmlDocument TransDoc)
            : base(N, TransDoc)
        {
            if (N.Attributes["Value"] != null)
            {
                _DefaultValue = N.Attributes["Value"].Value;
            }
            if (N["ResultProperties"] != null)
            {
                ResultProperties = new TResultProperties_String(this, N["ResultProperties"]);
            }
        }

        /// <summary>
        /// After the shared record: the default value, then a flag and the result properties
        /// when the flag is set.
        /// </summary>
        public TString(TLoadContext LoadContext)
            : base(LoadContext)
        {
            _DefaultValue = LoadContext.BR.ReadString();
            if (LoadContext.BR.ReadBoolean())
            {
                ResultProperties = new TResultProperties_String(this, LoadContext);
            }
        }

        /// <summary>
        /// The default is written as a verbatim string, with its quotes doubled.
        /// </summary>
        internal override void GetCode(TCSCompileContext Context, bool AddModifier, bool AddType, bool Value, bool Semicolon)
        {
            GetCode(Context, AddModifier, AddType ? "string " : null, Value ? " = @\"" + (_DefaultValue ?? "").Replace("\"", "\"\"") + "\"" : null, Semicolon);
        }

        public override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eVariableType.String);
            base.SaveToStream(BW, SaveContext);
            BW.Write(_DefaultValue ?? "");
            BW.Write(ResultProperties != null);
            if (ResultProperties != null)
            {
                ResultProperties.SaveToStream(BW, SaveContext);
            }
        }

        internal override XmlNode SaveToXml(XmlNode VarCollection, TXMLSaveContext SaveContext)
        {
            XmlElement V = base.SaveToXml(VarCollection, SaveContext) as XmlElement;
            V.SetAttribute("Type", "String");
            if (SaveContext.SaveVariableValue)
            {
                V.SetAttribute("Value", _DefaultValue ?? "");
            }
            if (ResultProperties != null)
            {
                ResultProperties.SaveToXml(V);
            }
            return V;
        }

        /// <summary>
        /// Null stays null; numbers are written in invariant culture.
        /// </summary>
        public override object ConvertValue(object Value)
        {
            return Value == null ? null : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only a full clone copies the identifier, descriptions and local names. The value is
        /// never copied.
        /// </summary>
        public override TVariable Clone(bool FullClone)
        {
            return CloneIDs(new TString(Name), FullClone);
        }
    }
}
