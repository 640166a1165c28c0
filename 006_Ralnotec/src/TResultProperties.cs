/*
 * Holds the two drawing settings shared by every result variable, a color schema and a draw style,
 * and reads the rest from the owning variable. It can be built three ways: fresh with defaults,
 * from a binary stream, or from XML. The XML reader accepts either an older single attribute or
 * the newer pair. Subclasses extend both save methods by calling the base first, so the base
 * fields always lead the binary record and the XML element.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Ralnotec.Strings;

namespace Ralnotec
{
    public class TResultProperties : INotifyPropertyChanged
    {
        protected TVariable ParentVariable;

        public event PropertyChangedEventHandler PropertyChanged;

        public eESAColorSchema ESAColorSchema { get; set; }
        public eESADrawStyle ESADrawStyle { get; set; }

        public string Name => ParentVariable.Name;
        public string[] Descriptions => ParentVariable.Description;
        public string[] LocalNames => ParentVariable.LocalNames;
        public string ESA_ID => ParentVariable.ESA_ID;

        public TResultProperties(TVariable _ParentVariable)
        {
            ParentVariable = _ParentVariable;

            ESAColorSchema = eESAColorSchema.Check;
            ESADrawStyle = eESADrawStyle.LabelAndLine;
        }

        public TResultProperties(TVariable _ParentVariable, TLoadContext LoadContext)
        {
            ParentVariable = _ParentVariable;

            // Streams older than this carry no bytes for these settings, so both properties keep
            // their enum default of zero.
            if (LoadContext.Version >= 16_00_00)
            {
                ESAColorSchema = (eESAColorSchema)LoadContext.BR.ReadByte();
                ESADrawStyle = (eESADrawStyle)LoadContext.BR.ReadByte();
            }
        }

        public TResultProperties(TVariable _ParentVariable, XmlNode N)
        {
            ParentVariable = _ParentVariable;

            // The older format packs both settings into one number. 0 means draw nothing with the
            // Check schema. Any other value is the schema itself, drawn as LabelAndLine. For
            // example "3" gives schema 3 with LabelAndLine.
            if (N.Attributes["ESADrawStyle"] != null)
            {
                int ESADrawStyle_Int = CF.StrToInt(N.Attributes["ESADrawStyle"].Value);
                if (ESADrawStyle_Int == 0)
                {
                    ESAColorSchema = eESAColorSchema.Check;
                    ESADrawStyle = eESADrawStyle.Nothing;
                }
                else
                {
                    // The value is cast through byte, so a number above 255 wraps; 257 becomes
                    // schema 1.
                    ESAColorSchema = (eESAColorSchema)(byte)ESADrawStyle_Int;
                    ESADrawStyle = eESADrawStyle.LabelAndLine;
                }
            }
            else
            {
                // Newer XML stores each setting separately. A missing attribute falls back to the
                // same defaults the plain constructor uses.
                if (N.Attributes["ESAColor"] != null)
                {
                    ESAColorSchema = (eESAColorSchema)(byte)CF.StrToInt(N.Attributes["ESAColor"].Value);
                }
                else
                {
                    ESAColorSchema = eESAColorSchema.Check;
                }

                if (N.Attributes["ESAStyle"] != null)
                {
                    ESADrawStyle = (eESADrawStyle)(byte)CF.StrToInt(N.Attributes["ESAStyle"].Value);
                }
                else
                {
                    ESADrawStyle = eESADrawStyle.LabelAndLine;
                }
            }
        }

        /// <summary>
        /// Writes two bytes in the same order the stream constructor reads them.
        /// </summary>
        public virtual void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((byte)ESAColorSchema);
            BW.Write((byte)ESADrawStyle);
        }

        internal virtual XmlElement SaveToXml(XmlNode ParentNode)
        {
            // Always writes the separate ESAColor/ESAStyle pair, never the older combined
            // attribute.
            XmlElement R = ParentNode.AppendChild(ParentNode.OwnerDocument.CreateElement("ResultProperties")) as XmlElement;
            R.SetAttribute("ESAColor", CF.IntToStr((byte)ESAColorSchema));
            R.SetAttribute("ESAStyle", CF.IntToStr((byte)ESADrawStyle));
            return R;
        }

        /// <summary>
        /// Raises one PropertyChanged event per name, in the given order. Nothing happens when no
        /// handler is attached.
        /// </summary>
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
    }
}
