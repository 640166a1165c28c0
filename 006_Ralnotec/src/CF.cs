using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// Common functions of the engine: text and number conversions (always invariant culture),
    /// value comparison, reflection calls on script objects, XML and stream helpers and point
    /// conversions for scripts. Generated C# calls many of them, so they are public. The drawing
    /// members are in CF.Drawing.cs.
    /// </summary>
    public static partial class CF
    {
        static readonly CultureInfo IC = CultureInfo.InvariantCulture;

        #region Numbers and text

        /// <summary>
        /// Fixed number of decimals, e.g. (0.5, 4) gives "0.5000". Used for files and messages.
        /// </summary>
        public static string DoubleToStr(double D, int Digits)
        {
            return D.ToString("F" + Math.Max(0, Digits).ToString(IC), IC);
        }

        public static string FloatToStr(float F, int Digits)
        {
            return F.ToString("F" + Math.Max(0, Digits).ToString(IC), IC);
        }

        public static string IntToStr(int I)
        {
            return I.ToString(IC);
        }

        /// <summary>
        /// True and False; StrToBool reads them back.
        /// </summary>
        public static string BoolToStr(bool B)
        {
            return B ? "True" : "False";
        }

        /// <summary>
        /// Throws FormatException on text that is not an integer, so a damaged file is reported.
        /// </summary>
        public static int StrToInt(string S)
        {
            return int.Parse(S.Trim(), NumberStyles.Integer, IC);
        }

        /// <summary>
        /// Invariant culture ("1.5", "1e-3", "NaN", "Infinity"). An empty text is a missing value
        /// and gives NaN; any other text that is not a number throws FormatException.
        /// </summary>
        public static double StrToDouble(string S)
        {
            if (string.IsNullOrWhiteSpace(S)) return double.NaN;
            return double.Parse(S.Trim(), NumberStyles.Float, IC);
        }

        public static float StrToFloat(string S)
        {
            if (string.IsNullOrWhiteSpace(S)) return float.NaN;
            return float.Parse(S.Trim(), NumberStyles.Float, IC);
        }

        /// <summary>
        /// Accepts True/False in any case and 1/0; anything else throws FormatException.
        /// </summary>
        public static bool StrToBool(string S)
        {
            switch (S.Trim().ToUpperInvariant())
            {
                case "TRUE": case "1": return true;
                case "FALSE": case "0": return false;
                default: throw new FormatException("'" + S + "' is not a boolean value !");
            }
        }

        /// <summary>
        /// Compact display text: at most Precision decimals and no trailing zeros, e.g. (2.50, 2)
        /// gives "2.5". A non-zero value too small for Precision decimals, or a huge one, is written
        /// with an exponent (6.674E-11) instead of showing as 0.
        /// </summary>
        public static string DoubleToCompString(double D, int Precision)
        {
            if (Precision < 0) Precision = 0;
            string Format = "0." + new string('#', Precision);
            double A = Math.Abs(D);
            if ((A > 0 && A < 0.5 * Math.Pow(10, -Precision)) || (A >= 1e15 && !double.IsInfinity(A)))
                Format += "E+0";
            string S = D.ToString(Format, IC);
            return S == "-0" ? "0" : S;
        }

        /// <summary>
        /// Text shown in reports, traces and string concatenation. Numbers are compact (up to 15
        /// significant digits), lists are written as [a, b], null as "null".
        /// </summary>
        public static string ObjectToCompString(object O, eOpType Type)
        {
            if (O == null) return "null";
            if (O is string) return (string)O;
            if (O is bool) return BoolToStr((bool)O);
            if (Type == eOpType.Numeric || IsNumber(O))
            {
                double D = Convert.ToDouble(O, IC);
                return D == 0 ? "0" : D.ToString("G15", IC);
            }
            if (O is TStructure) return O.ToString();
            if (O is IList) return "[" + string.Join(", ", (O as IList).Cast<object>().Select(I => ObjectToCompString(I, eOpType.Undefined))) + "]";
            if (O is IFormattable) return (O as IFormattable).ToString(null, IC);
            return O.ToString();
        }

        /// <summary>
        /// Exact text of a value: numbers round-trip ("R"), null gives "". A double quote inside a
        /// string is doubled, so the text can go into a C# verbatim string (StringLiteral.GetCode).
        /// </summary>
        public static string ObjectToString(object O, eOpType Type = eOpType.Undefined)
        {
            if (O == null) return "";
            if (O is string) return ((string)O).Replace("\"", "\"\"");
            if (O is bool) return BoolToStr((bool)O);
            if (O is double) return ((double)O).ToString("R", IC);
            if (O is float) return ((float)O).ToString("R", IC);
            if (O is TStructure) return O.ToString();
            if (O is IList) return "[" + string.Join(", ", (O as IList).Cast<object>().Select(I => ObjectToString(I, eOpType.Undefined))) + "]";
            if (O is IFormattable) return (O as IFormattable).ToString(null, IC);
            return O.ToString();
        }

        /// <summary>
        /// "Name;Size;Style;Unit" with the size in invariant culture.
        /// </summary>
        public static string FontToStr(Font F)
        {
            return F.Name + ";" + F.Size.ToString("R", IC) + ";" + ((int)F.Style).ToString(IC) + ";" + ((int)F.Unit).ToString(IC);
        }

        public static Font StrToFont(string S)
        {
            string[] P = S.Split(';');
            return new Font(P[0], float.Parse(P[1], NumberStyles.Float, IC), (FontStyle)int.Parse(P[2], IC), (GraphicsUnit)int.Parse(P[3], IC));
        }

        /// <summary>
        /// Base64 of the PNG bytes; no image gives "".
        /// </summary>
        public static string ImageToStr(Image IMG)
        {
            return IMG == null ? "" : Convert.ToBase64String(ImageToBytes(IMG));
        }

        public static Image StrToImage(string S)
        {
            return string.IsNullOrEmpty(S) ? null : BytesToImage(Convert.FromBase64String(S));
        }

        #endregion

        #region Stream format (fonts and images)

        /// <summary>
        /// Name, Size, Style and Unit; LoadFontFromStream reads the same four fields.
        /// </summary>
        public static void SaveFontToStream(Font F, BinaryWriter BW)
        {
            BW.Write(F.Name);
            BW.Write(F.Size);
            BW.Write((int)F.Style);
            BW.Write((int)F.Unit);
        }

        public static Font LoadFontFromStream(BinaryReader BR, int Version)
        {
            string Name = BR.ReadString();
            float Size = BR.ReadSingle();
            FontStyle Style = (FontStyle)BR.ReadInt32();
            GraphicsUnit Unit = (GraphicsUnit)BR.ReadInt32();
            return new Font(Name, Size, Style, Unit);
        }

        /// <summary>
        /// Byte count, then the PNG bytes; no image is written as count 0 and loads as null.
        /// </summary>
        public static void SaveImageToStream(Image IMG, BinaryWriter BW)
        {
            byte[] B = IMG == null ? new byte[0] : ImageToBytes(IMG);
            BW.Write(B.Length);
            BW.Write(B);
        }

        public static Image LoadImageFromStream(BinaryReader BR, int Version)
        {
            int Len = BR.ReadInt32();
            return Len == 0 ? null : BytesToImage(BR.ReadBytes(Len));
        }

        static byte[] ImageToBytes(Image IMG)
        {
            using (MemoryStream MS = new MemoryStream())
            {
                IMG.Save(MS, ImageFormat.Png);
                return MS.ToArray();
            }
        }

        /// <summary>
        /// GDI+ reads the image lazily, so the stream is left open for the image's lifetime.
        /// </summary>
        static Image BytesToImage(byte[] B)
        {
            return Image.FromStream(new MemoryStream(B));
        }

        #endregion

        #region Values and types

        public static bool IsNumber(object O)
        {
            return O is double || O is float || O is int || O is long || O is short || O is byte || O is decimal
                || O is sbyte || O is uint || O is ulong || O is ushort;
        }

        public static bool IsNumericType(Type T)
        {
            return T == typeof(double) || T == typeof(float) || T == typeof(int) || T == typeof(long) || T == typeof(short)
                || T == typeof(byte) || T == typeof(decimal) || T == typeof(sbyte) || T == typeof(uint) || T == typeof(ulong) || T == typeof(ushort);
        }

        public static bool IsStringType(Type T)
        {
            return T == typeof(string);
        }

        /// <summary>
        /// Type both branches of a conditional fit into: the same type, double for two numbers,
        /// otherwise object.
        /// </summary>
        public static Type GetCommonType(Type T1, Type T2)
        {
            if (T1 == T2) return T1;
            if (IsNumericType(T1) && IsNumericType(T2)) return typeof(double);
            return typeof(object);
        }

        /// <summary>
        /// Simple values (numbers, strings, bools, enums, structs) that a report shows as their
        /// value instead of the expression.
        /// </summary>
        public static bool IsValueType(object O)
        {
            return O is ValueType || O is string;
        }

        public static eOpType GetOpType(object O)
        {
            if (O == null) return eOpType.Undefined;
            if (IsNumber(O)) return eOpType.Numeric;
            if (O is string) return eOpType.String;
            if (O is bool) return eOpType.Bool;
            if (O is TStructure) return eOpType.Struct;
            if (O is IList) return eOpType.Array;
            return eOpType.Object;
        }

        /// <summary>
        /// Value stored after a failed evaluation: NaN for numbers, null for the other types.
        /// </summary>
        public static object ErrorValue(eOpType Type)
        {
            return Type == eOpType.Numeric ? (object)double.NaN : null;
        }

        public static TVariable CreateVariable(string Name, eOpType Type)
        {
            switch (Type)
            {
                case eOpType.Numeric: return new TDouble(Name);
                case eOpType.String: return new TString(Name);
                case eOpType.Bool: return new TBoolean(Name);
                default: return new TObject(Name);
            }
        }

        /// <summary>
        /// Script comparison, returns -1, 0 or 1. Numbers are equal when they differ by less than
        /// 10^-Precision (Precision 6: 1.0000001 equals 1); NaN equals only NaN and is below any
        /// number. Strings compare ordinally; other values by Equals, by CompareTo for the same
        /// type, else by their texts.
        /// </summary>
        public static int Compare(object O1, object O2, double Precision)
        {
            if (O1 == null || O2 == null) return O1 == null ? (O2 == null ? 0 : -1) : 1;
            if (IsNumber(O1) && IsNumber(O2))
                return CompareNumbers(Convert.ToDouble(O1, IC), Convert.ToDouble(O2, IC), Precision);
            if (O1 is string && O2 is string) return Math.Sign(string.CompareOrdinal((string)O1, (string)O2));
            if (O1.Equals(O2)) return 0;
            if (O1.GetType() == O2.GetType() && O1 is IComparable) return Math.Sign((O1 as IComparable).CompareTo(O2));
            return Math.Sign(string.CompareOrdinal(ObjectToString(O1), ObjectToString(O2)));
        }

        /// <summary>
        /// The same number rule as Compare, to Digits decimals: 1.0000001.Compare(1, 6) is 0.
        /// </summary>
        public static int Compare(this double D1, double D2, int Digits)
        {
            return CompareNumbers(D1, D2, Digits);
        }

        static int CompareNumbers(double D1, double D2, double Digits)
        {
            if (double.IsNaN(D1) || double.IsNaN(D2)) return double.IsNaN(D1) ? (double.IsNaN(D2) ? 0 : -1) : 1;
            if (D1 == D2 || Math.Abs(D1 - D2) < Math.Pow(10, -Digits)) return 0;
            return D1 < D2 ? -1 : 1;
        }

        #endregion

        #region Reflection

        public const BindingFlags BindingFlags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy;

        /// <summary>
        /// Fallback for a method call on a script object that does not handle the name itself: the
        /// public method of the instance's type whose parameters fit the already evaluated argument
        /// types is invoked, and out arguments are written back to their targets.
        /// </summary>
        public static object CallMethod(TContext Context, string MethodName, object Instance, ExpressionList Params)
        {
            Type[] ParamTypes = Params.ResultTypes;
            MethodInfo MI = Instance.GetType().GetMethod(MethodName, BindingFlags, null, ParamTypes, null);
            if (MI == null) throw new Exception("No method '" + MethodName + "' accepts parameters (" + string.Join(", ", ParamTypes.Select(T => T.Name)) + ") !");
            object[] ParamResults = Params.Results;
            object Result = MI.Invoke(Instance, ParamResults);
            if (Params.HasOutParam)
                for (int i = 0; i < Params.Count; i++)
                    if (Params[i] is TOutParam)
                        (Params[i] as TOutParam).SetValue(Context, ParamResults[i]);
            return Result;
        }

        #endregion

        #region Points

        /// <summary>
        /// A point given as PointD, PointF, Point, a two-element list [X, Y] or an object with X and
        /// Y properties (a script structure).
        /// </summary>
        public static PointD ToPointD(object P)
        {
            if (P is PointD) return (PointD)P;
            if (P is PointF) return new PointD(((PointF)P).X, ((PointF)P).Y);
            if (P is Point) return new PointD(((Point)P).X, ((Point)P).Y);
            if (P is IList && (P as IList).Count >= 2) return new PointD(Convert.ToDouble((P as IList)[0], IC), Convert.ToDouble((P as IList)[1], IC));
            if (P is IReflection) return new PointD(Convert.ToDouble((P as IReflection).GetProperty(null, "X"), IC), Convert.ToDouble((P as IReflection).GetProperty(null, "Y"), IC));
            throw new Exception("'" + (P == null ? "null" : P.GetType().Name) + "' can not be converted to a point !");
        }

        /// <summary>
        /// No list gives an empty list.
        /// </summary>
        public static List<PointD> ToPointD(IList Points)
        {
            if (Points == null) return new List<PointD>();
            return Points.Cast<object>().Select(P => ToPointD(P)).ToList();
        }

        public static PointF ToPointF(object P)
        {
            if (P is PointF) return (PointF)P;
            PointD D = ToPointD(P);
            return new PointF((float)D.X, (float)D.Y);
        }

        public static List<PointF> ToPointF(IList Points)
        {
            if (Points == null) return new List<PointF>();
            return Points.Cast<object>().Select(P => ToPointF(P)).ToList();
        }

        public static List<PointF> ToPointF(object P1, object P2)
        {
            return new List<PointF> { ToPointF(P1), ToPointF(P2) };
        }

        public static double Dist(PointD P1, PointD P2)
        {
            return Math.Sqrt((P2.X - P1.X) * (P2.X - P1.X) + (P2.Y - P1.Y) * (P2.Y - P1.Y));
        }

        public static double Dist(PointF P1, PointF P2)
        {
            return Dist(new PointD(P1.X, P1.Y), new PointD(P2.X, P2.Y));
        }

        /// <summary>
        /// Perpendicular distance of P from the line through L1 and L2; when L1 and L2 coincide,
        /// the distance from that point.
        /// </summary>
        public static double DistPointFromLine(PointD P, PointD L1, PointD L2)
        {
            double Len = Dist(L1, L2);
            if (Len == 0) return Dist(P, L1);
            return Math.Abs((L2.X - L1.X) * (P.Y - L1.Y) - (L2.Y - L1.Y) * (P.X - L1.X)) / Len;
        }

        #endregion

        #region XML

        public static XmlElement AddNode(this XmlNode Parent, string Name, string Text = null)
        {
            XmlDocument Doc = Parent as XmlDocument ?? Parent.OwnerDocument;
            XmlElement E = Parent.AppendChild(Doc.CreateElement(Name)) as XmlElement;
            if (Text != null) E.InnerText = Text;
            return E;
        }

        /// <summary>
        /// The node's children as indented XML text, without the node itself.
        /// </summary>
        public static string ReformatXML(this XmlNode Node)
        {
            StringBuilder SB = new StringBuilder();
            XmlWriterSettings S = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
            using (XmlWriter W = XmlWriter.Create(SB, S))
                foreach (XmlNode Child in Node.ChildNodes)
                    Child.WriteTo(W);
            return SB.ToString();
        }

        /// <summary>
        /// Translations are kept as one child element per language, named by the language code,
        /// on a node that may carry a TranslateID. The texts come in child order; a translation
        /// document (same node format, languages in Root/Languages) adds the texts of its languages
        /// that the node lacks. No node gives an empty array.
        /// </summary>
        public static string[] LoadTranslatesFromXml(XmlNode Node, XmlDocument TransDoc)
        {
            if (Node == null) return new string[0];
            List<string> Result = new List<string>();
            List<string> Codes = new List<string>();
            foreach (XmlNode N in Node.ChildNodes)
                if (N is XmlElement)
                {
                    Result.Add(N.InnerText);
                    Codes.Add(N.Name);
                }

            XmlAttribute ID = Node.Attributes["TranslateID"];
            XmlElement Root = TransDoc?["Root"];
            if (ID != null && Root != null && Root["Languages"] != null)
            {
                XmlNode Trans = null;
                foreach (XmlNode N in TransDoc.SelectNodes("//*[@TranslateID]"))
                    if (N.Attributes["TranslateID"].Value == ID.Value) { Trans = N; break; }
                foreach (XmlNode LangNode in Root["Languages"].ChildNodes)
                {
                    string Code = LangNode.Attributes["Code"].Value;
                    if (Codes.Contains(Code)) continue;
                    Codes.Add(Code);
                    Result.Add(Trans?[Code] != null ? Trans[Code].InnerText : (Result.Count > 0 ? Result[0] : ""));
                }
            }
            return Result.ToArray();
        }

        /// <summary>
        /// Writes the texts as LoadTranslatesFromXml reads them. Child elements are named by the
        /// language codes of the document's Header/Languages, or "Text" without them. The
        /// TranslateID is written only when Translate is set.
        /// </summary>
        public static void SaveTranslatesToXml(XmlNode Node, bool Translate, string TranslateID, string[] Values)
        {
            if (Translate) (Node as XmlElement).SetAttribute("TranslateID", TranslateID);
            XmlNodeList Langs = Node.OwnerDocument.SelectNodes("//Header/Languages/Language");
            for (int i = 0; i < Values.Length; i++)
                Node.AddNode(i < Langs.Count ? Langs[i].Attributes["Code"].Value : "Text", Values[i]);
        }

        #endregion

        #region Cultures, files

        /// <summary>
        /// Cultures by their three-letter Windows code (ENU, CSY, DEU ...); the first culture of a
        /// code, the neutral one, is kept.
        /// </summary>
        public static readonly Dictionary<string, CultureInfo> Cultures = GetCultures();

        static Dictionary<string, CultureInfo> GetCultures()
        {
            Dictionary<string, CultureInfo> D = new Dictionary<string, CultureInfo>();
            foreach (CultureInfo CI in CultureInfo.GetCultures(CultureTypes.AllCultures))
                if (CI.Name != "" && !D.ContainsKey(CI.ThreeLetterWindowsLanguageName))
                    D.Add(CI.ThreeLetterWindowsLanguageName, CI);
            return D;
        }

        /// <summary>
        /// Culture of a three-letter Windows code; an empty or unknown code gives the invariant
        /// culture (neutral resources).
        /// </summary>
        public static CultureInfo GetCulture_Win(string ThreeLetterWinCode)
        {
            CultureInfo CI;
            if (ThreeLetterWinCode != null && Cultures.TryGetValue(ThreeLetterWinCode.ToUpperInvariant(), out CI)) return CI;
            return CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// A custom library table (CustomDataTable in scripts); a name without a folder is looked
        /// up in the custom library folder.
        /// </summary>
        public static TCustomLibraryDataTable GetCDT(string FileName)
        {
            if (!Path.IsPathRooted(FileName)) FileName = Path.Combine(Constants.CustomLibraryFolder, FileName);
            return new TCustomLibraryDataTable(FileName);
        }

        /// <summary>
        /// A new unique temporary file name. Path.GetTempFileName creates the file empty; with
        /// DeleteFile it is removed again, so only the free name is returned.
        /// </summary>
        public static string GetTempFileName(bool DeleteFile)
        {
            string FileName = Path.GetTempFileName();
            if (DeleteFile) File.Delete(FileName);
            return FileName;
        }

        #endregion
    }
}
