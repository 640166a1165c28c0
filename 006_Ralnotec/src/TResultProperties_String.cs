/*
 * Extends the shared result settings for a text result. It adds a link to a companion numeric
 * variable, a SEN modifier flag and a label orientation. Loading keeps only the numeric variable's
 * name in NumericName, and Numeric must be set before either save method runs, because both throw
 * without it. Setting IsSenModificator to true also forces the draw style to Nothing.
 */
using System;
using System.IO;
using System.Xml;
using Ralnotec.Strings;


namespace Ralnotec
{
    public class TResultProperties_String : TResultProperties
    {
        /// <summary>
        /// Saving stores only this variable's Name, and loading fills NumericName rather than this
        /// property.
        /// </summary>
        public TDouble Numeric { get; set; }
        internal string NumericName;
        private bool _IsSenModificator;
        /// <summary>
        /// Setting it to true also sets ESADrawStyle to Nothing and announces both changes. Setting
        /// it to false leaves the draw style as it is.
        /// </summary>
        public bool IsSenModificator
        {
            get { return _IsSenModificator; }
            set
            {
                _IsSenModificator = value;
                if (value)
                {
                    ESADrawStyle = eESADrawStyle.Nothing;
                    NotifyPropertyChanged("ESADrawStyle");
                }
                NotifyPropertyChanged("IsSenModificator");
            }
        }

        public eLabelOrientation LabelOrientation { get; set; }

        public string Numeric_ESAID => Numeric.ESA_ID;


        public TResultProperties_String(TString _ParentVariable) : base(_ParentVariable)
        {
            LabelOrientation = eLabelOrientation.SEN_Standard;
        }

        public TResultProperties_String(TString _ParentVariable, TLoadContext LoadContext) : base(_ParentVariable, LoadContext)
        {
            NumericName = LoadContext.BR.ReadString();
            // Loaders write the backing field directly, so loading neither changes the draw style
            // nor raises events.
            _IsSenModificator = LoadContext.BR.ReadBoolean();

            // In older streams LabelOrientation keeps its enum default, while the XML and plain
            // constructors set SEN_Standard.
            if (LoadContext.Version >= 16_00_00)
            {
                LabelOrientation = (eLabelOrientation)(LoadContext.BR.ReadByte());
            }
        }

        public TResultProperties_String(TString _ParentVariable, XmlNode N) : base(_ParentVariable, N)
        {
            // The Numeric attribute must be present; SaveToXml always writes it.
            NumericName = N.Attributes["Numeric"].Value;
            if (N.Attributes["SenModif"] != null)
            {
                _IsSenModificator = CF.StrToBool(N.Attributes["SenModif"].Value);
            }
            else
            {
                _IsSenModificator = false;
            }

            if (N.Attributes["LabOri"] != null)
            {
                LabelOrientation = (eLabelOrientation)(byte)CF.StrToInt(N.Attributes["LabOri"].Value);
            }
            else
            {
                LabelOrientation = eLabelOrientation.SEN_Standard;
            }

        }


        public override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            base.SaveToStream(BW, SaveContext);

            // Throws when no numeric variable is linked, so a stream is never written without the
            // name the loader expects.
            if (Numeric != null)
            {
                BW.Write(Numeric.Name);
            }
            else
            {
                throw new Exception(string.Format(Messages.ResultProperties_String_RatioNotSet, Name, Name));
            }

            BW.Write(IsSenModificator);

            BW.Write((byte)LabelOrientation);
        }

        internal override XmlElement SaveToXml(XmlNode ParentNode)
        {
            XmlElement R = base.SaveToXml(ParentNode);

            // Same rule as the binary save: without a linked numeric variable the element is left
            // incomplete and an exception is thrown.
            if (Numeric != null)
            {
                R.SetAttribute("Numeric", Numeric.Name);
            }
            else
            {
                throw new Exception(string.Format(Messages.ResultProperties_String_RatioNotSet, Name, Name));
            }
            R.SetAttribute("SenModif", CF.BoolToStr(IsSenModificator));
            R.SetAttribute("LabOri", CF.IntToStr((byte)LabelOrientation));

            return R;
        }

    }
}
