using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// A numeric variable. Values are held in SI; Unit and Precision say how they are shown.
    /// </summary>
    public class TDouble : TVariable
    {
        private double _DefaultValue = 0d;
        public override object DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                _DefaultValue = (double)ConvertValue(value);
                NotifyPropertyChanged("DefaultValue");
            }
        }

        public override eOpType VariableType
        {
            get { return eOpType.Numeric; }
        }

        private TUnit _Unit = new TUnit(SIUnit.Empty, 1d, "");
        public TUnit Unit
        {
            get { return _Unit; }
            set { _Unit = value; NotifyPropertyChanged("Unit"); }
        }

        /// <summary>
        /// Digits shown when the value is drawn.
        /// </summary>
        public int Precision = 4;

        /// <summary>
        /// Set for result variables (ESA_ID "RESULT.n"); saved with the variable.
        /// </summary>
        public TResultProperties_Numeric ResultProperties { get; set; }

        public TDouble(String _Name)
        {
            Name = _Name;
        }

        public TDouble(XmlNode N, XmlDocument TransDoc)
            : base(N, TransDoc)
        {
            if (N["Unit"] != null)
            {
                _Unit = new TUnit(N["Unit"]);
            }
            if (N.Attributes["Precision"] != null)
            {
                Precision = CF.StrToInt(N.Attributes["Precision"].Value);
            }
            if (N.Attributes["Value"] != null)
            {
                _DefaultValue = CF.StrToDouble(N.Attributes["Value"].Value);
            }
            if (N["ResultProperties"] != null)
            {
                ResultProperties = new TResultProperties_Numeric(this, N["ResultProperties"]);
            }
        }

        /// <summary>
        /// After the shared record: unit, precision, default value, then a flag and the result
        /// properties when the flag is set.
        /// </summary>
        public TDouble(TLoadContext LoadContext)
            : base(LoadContext)
        {
            _Unit = new TUnit(LoadContext);
            Precision = LoadContext.BR.ReadInt32();
            _DefaultValue = LoadContext.BR.ReadDouble();
            if (LoadContext.BR.ReadBoolean())
            {
                ResultProperties = new TResultProperties_Numeric(this, LoadContext);
            }
        }

        internal override void GetCode(TCSCompileContext Context, bool AddModifier, bool AddType, bool Value, bool Semicolon)
        {
            GetCode(Context, AddModifier, AddType ? "double " : null, Value ? " = " + DoubleCode(_DefaultValue) : null, Semicolon);
        }

        /// <summary>
        /// A C# literal for the value, e.g. "2.5d" or "double.NaN".
        /// </summary>
        private static string DoubleCode(double D)
        {
            if (double.IsNaN(D))
            {
                return "double.NaN";
            }
            if (double.IsPositiveInfinity(D))
            {
                return "double.PositiveInfinity";
            }
            if (double.IsNegativeInfinity(D))
            {
                return "double.NegativeInfinity";
            }
            return D.ToString("R", CultureInfo.InvariantCulture) + "d";
        }

        public override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eVariableType.Double);
            base.SaveToStream(BW, SaveContext);
            Unit.SaveToStream(BW, SaveContext);
            BW.Write(Precision);
            BW.Write(_DefaultValue);
            BW.Write(ResultProperties != null);
            if (ResultProperties != null)
            {
                ResultProperties.SaveToStream(BW, SaveContext);
            }
        }

        internal override XmlNode SaveToXml(XmlNode VarCollection, TXMLSaveContext SaveContext)
        {
            XmlElement V = base.SaveToXml(VarCollection, SaveContext) as XmlElement;
            V.SetAttribute("Type", "Double");
            V.SetAttribute("Precision", CF.IntToStr(Precision));
            if (SaveContext.SaveVariableValue)
            {
                V.SetAttribute("Value", _DefaultValue.ToString("R", CultureInfo.InvariantCulture));
            }
            Unit.SaveToXml(V);
            if (ResultProperties != null)
            {
                ResultProperties.SaveToXml(V);
            }
            return V;
        }

        /// <summary>
        /// Numbers, booleans and invariant-culture strings become double; null becomes 0.
        /// </summary>
        public override object ConvertValue(object Value)
        {
            return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// SI shows the stored value, User divides it by the unit coefficient, UserWithDim adds
        /// the unit text.
        /// </summary>
        protected override string ValueToString(object Value, eDrawStyle DrawStyle)
        {
            double D = Convert.ToDouble(Value, CultureInfo.InvariantCulture);
            switch (DrawStyle)
            {
                case eDrawStyle.User:
                    return CF.DoubleToCompString(D / Unit.Coef, Precision);
                case eDrawStyle.UserWithDim:
                    return CF.DoubleToCompString(D / Unit.Coef, Precision) + " " + Unit.Dim;
                default:
                    return CF.DoubleToCompString(D, Precision);
            }
        }

        /// <summary>
        /// The unit and precision belong to the declaration and are always copied; only a full
        /// clone copies the identifier, descriptions and local names. The value is never copied.
        /// </summary>
        public override TVariable Clone(bool FullClone)
        {
            TDouble MyClone = new TDouble(Name);
            MyClone.Unit = Unit;
            MyClone.Precision = Precision;
            return CloneIDs(MyClone, FullClone);
        }
    }
}
