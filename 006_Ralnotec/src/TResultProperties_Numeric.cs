/*
 * Extends the shared result settings with the display options of a numeric result. These are unit,
 * maximum or minimum, zero hiding, axis direction and two drawing limits. The limits are kept in
 * SI and exposed in the variable's unit through conversion properties. The binary reader follows
 * several stream layouts chosen by version, and SaveToStream writes only the newest one. The XML
 * reader and SaveToXml use the same attribute names.
 */
using System;
using System.IO;
using System.Xml;

namespace Ralnotec
{
    public class TResultProperties_Numeric : TResultProperties
    {
        /// <summary>
        /// Assumes the parent is a TDouble, which every constructor requires by its parameter type.
        /// </summary>
        public TUnit Unit => (ParentVariable as TDouble).Unit;

        public string NormReference { get; set; } // Just for displaying source of norm drawing symbols (defined by standard f sn Questions and Results)

        public eESAUnit ESAUnit { get; set; } // Units in which will be Value output

        public eExtrem Extrem { get; set; }// Ma se zobrazovat maximum, nebo minimum?

        public bool HideZeros { get; set; } // Don't draw limits and arrows, when U=0 

        public bool ReverseAxis { get; set; } // Direction of the ruler values

        public eDrawDirection DrawDirection { get; set; }

        /// <summary>
        /// Limits are stored in SI units. The plain constructor does not set them, so they start at
        /// 1 and 0.25.
        /// </summary>
        public double DrawLimitMaxSI = 1;
        public double DrawLimitMinSI = 0.25;
        /// <summary>
        /// The Dim properties divide or multiply by Unit.Coef and clamp so the minimum never
        /// exceeds the maximum. With Coef 1000 and DrawLimitMaxSI 1, setting DrawLimitMinDim to
        /// 0.002 gives 2 SI, which is clamped to 1; reading it back gives 0.001. DrawLimitMaxDim
        /// likewise never drops below the current minimum.
        /// </summary>
        public double DrawLimitMinDim { get => DrawLimitMinSI / Unit.Coef; set => DrawLimitMinSI = Math.Min(value * Unit.Coef, DrawLimitMaxSI); }
        public double DrawLimitMaxDim { get => DrawLimitMaxSI / Unit.Coef; set => DrawLimitMaxSI = Math.Max(value * Unit.Coef, DrawLimitMinSI); }


        public TResultProperties_Numeric(TDouble _ParentVariable) : base(_ParentVariable)
        {
            NormReference = "";
            ESAUnit = eESAUnit.Undefined;
            Extrem = eExtrem.Maximum;
            HideZeros = false;
            ReverseAxis = false;
            DrawDirection = eDrawDirection.Z;
        }

        public TResultProperties_Numeric(TDouble _ParentVariable, TLoadContext LoadContext) : base(_ParentVariable, LoadContext)
        {
            // Three layouts exist. From 16_00_00 the string comes first. Between 52_002 and
            // 16_00_00 an Int32 comes before the string and is skipped. Older streams have no
            // string.
            if (LoadContext.Version >= 16_00_00)
            {
                NormReference = LoadContext.BR.ReadString();
            }
            else if (LoadContext.Version >= 52_002)
            {
                LoadContext.BR.ReadInt32();
                NormReference = LoadContext.BR.ReadString();
            }
            else
            {
                NormReference = "";
            }

            ESAUnit = (eESAUnit)LoadContext.BR.ReadInt32();
            Extrem = (eExtrem)LoadContext.BR.ReadInt32();
            HideZeros = LoadContext.BR.ReadBoolean();
            ReverseAxis = LoadContext.BR.ReadBoolean();
            DrawDirection = (eDrawDirection)LoadContext.BR.ReadInt32();

            // Streams in this version range carry the older combined byte. It is decoded like the
            // XML ESADrawStyle attribute and sets the base settings, which the base constructor
            // did not read for these versions.
            if (LoadContext.Version >= 6_10_00 && LoadContext.Version < 15_20_04)
            {
                int ESADrawStyle_Int = LoadContext.BR.ReadByte();
                if (ESADrawStyle_Int == 0)
                {
                    ESAColorSchema = eESAColorSchema.Check;
                    ESADrawStyle = eESADrawStyle.Nothing;
                }
                else
                {
                    ESAColorSchema = (eESAColorSchema)(byte)ESADrawStyle_Int;
                    ESADrawStyle = eESADrawStyle.LabelAndLine;
                }
            }

            // The two limits are read raw into the SI fields, with no clamping, in the order
            // SaveToStream writes them.
            DrawLimitMaxSI = LoadContext.BR.ReadDouble();
            DrawLimitMinSI = LoadContext.BR.ReadDouble();
        }

        public TResultProperties_Numeric(TDouble _ParentVariable, XmlNode N) : base(_ParentVariable, N)
        {
            if (N.Attributes["Reference"] != null)
            {
                NormReference = N.Attributes["Reference"].Value;
            }
            else
            {
                NormReference = "";
            }

            // Only Reference has a fallback; these attributes must be present in the node.
            ESAUnit = (eESAUnit)CF.StrToInt(N.Attributes["ESAUnit"].Value);
            Extrem = (eExtrem)CF.StrToInt(N.Attributes["Extrem"].Value);
            HideZeros = CF.StrToBool(N.Attributes["HideZeros"].Value);
            ReverseAxis = CF.StrToBool(N.Attributes["ReverseAxis"].Value);
            DrawDirection = (eDrawDirection)CF.StrToInt(N.Attributes["DrawDirection"].Value);

            DrawLimitMaxSI = CF.StrToDouble(N.Attributes["DrawLimitMax"].Value);
            DrawLimitMinSI = CF.StrToDouble(N.Attributes["DrawLimitMin"].Value);
        }


        /// <summary>
        /// Writes the newest layout: base bytes, the reference string, the enums as Int32, the two
        /// flags, then the maximum and minimum limits.
        /// </summary>
        public override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            base.SaveToStream(BW, SaveContext);

            BW.Write(NormReference);

            BW.Write((int)ESAUnit);

            BW.Write((int)Extrem);
            BW.Write(HideZeros);
            BW.Write(ReverseAxis);
            BW.Write((int)DrawDirection);

            BW.Write(DrawLimitMaxSI);
            BW.Write(DrawLimitMinSI);
        }

        internal override XmlElement SaveToXml(XmlNode ParentNode)
        {
            XmlElement R = base.SaveToXml(ParentNode);

            R.SetAttribute("ESAUnit", CF.IntToStr((int)ESAUnit));
            R.SetAttribute("Reference", NormReference);

            R.SetAttribute("Extrem", CF.IntToStr((int)Extrem));
            R.SetAttribute("HideZeros", CF.BoolToStr((bool)HideZeros));
            R.SetAttribute("ReverseAxis", CF.BoolToStr((bool)ReverseAxis));
            R.SetAttribute("DrawDirection", CF.IntToStr((int)DrawDirection));

            // The limits are written in SI, matching the XML constructor, which reads them
            // straight into the SI fields.
            R.SetAttribute("DrawLimitMax", CF.DoubleToStr(DrawLimitMaxSI, 4));
            R.SetAttribute("DrawLimitMin", CF.DoubleToStr(DrawLimitMinSI, 4));

            return R;
        }


    }
}
