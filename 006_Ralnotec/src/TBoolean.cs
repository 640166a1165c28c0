/*
 * Holds a boolean variable of the calculation language and moves its default value between XML,
 * the binary stream and generated C# code. Every path that sets the value from outside the class
 * goes through ConvertValue. The binary constructor reads fields in the same order that
 * SaveToStream writes them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Ralnotec
{
    public class TBoolean : TVariable
    {
        private bool _DefaultValue = false;
        public override object DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                // Any input that Convert.ToBoolean accepts is stored. A string other than "true"
                // or "false" throws before anything is notified.
                _DefaultValue = (bool)ConvertValue(value);
                NotifyPropertyChanged("DefaultValue");
            }
        }

        public override eOpType VariableType
        {
            get { return eOpType.Bool; }
        }

        public TBoolean(String _Name)
        {
            Name = _Name;
        }

        public TBoolean(XmlNode N, XmlDocument TransDoc)
            : base(N, TransDoc)
        {
            // A missing attribute keeps the value false.
            if (N.Attributes["Value"] != null)
            {
                _DefaultValue = CF.StrToBool(N.Attributes["Value"].Value);
            }
        }

        /// <summary>
        /// After the shared record comes the default value.
        /// </summary>
        public TBoolean(TLoadContext LoadContext)
            : base(LoadContext)
        {
            // The loader has already read the type tag, so this constructor reads only the shared
            // record and then this bool, which SaveToStream writes last.
            _DefaultValue = LoadContext.BR.ReadBoolean();
        }

        internal override void GetCode(TCSCompileContext Context, bool AddModifier, bool AddType, bool Value, bool Semicolon)
        {
            // For example, with AddType and Value set and a default of true, the type text is
            // "bool " and the value text is " = true".
            GetCode(Context, AddModifier, AddType ? "bool " : null, Value ? (_DefaultValue ? " = true" : " = false") : null, Semicolon);
        }

        public override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // The type tag comes before the shared record.
            BW.Write((int)eVariableType.Boolean);
            base.SaveToStream(BW, SaveContext);
            BW.Write(_DefaultValue);
        }

        internal override XmlNode SaveToXml(XmlNode VarCollection, TXMLSaveContext SaveContext)
        {
            XmlElement V = base.SaveToXml(VarCollection, SaveContext) as XmlElement;
            V.SetAttribute("Type", "Boolean");
            // When the value is not saved, loading the XML back gives false.
            if (SaveContext.SaveVariableValue)
            {
                V.SetAttribute("Value", CF.BoolToStr(_DefaultValue));
            }
            return V;
        }

        /// <summary>
        /// Booleans, numbers (non-zero is true) and "true"/"false" become bool; null becomes false.
        /// </summary>
        public override object ConvertValue(object Value)
        {
            return Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only a full clone copies the identifier, descriptions and local names. The value is
        /// never copied.
        /// </summary>
        public override TVariable Clone(bool FullClone)
        {
            return CloneIDs(new TBoolean(Name), FullClone);
        }
    }
}
