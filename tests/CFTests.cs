/*
 * Checks the CF conversion and helper functions through their public calls. InCulture swaps the
 * current thread's culture and always restores it, so the culture tests cannot leak a decimal
 * comma into the tests that follow. The other tests cover bad input, compares to a number of
 * digits, font and image streams, translations in XML, method calls by argument types and points
 * built from script values.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Ralnotec;
using Xunit;

namespace Tests
{
    public class CFTests
    {
        /// <summary>
        /// Runs A under the named culture. The finally block puts the old culture back even when an
        /// assertion inside A throws.
        /// </summary>
        static void InCulture(string Name, Action A)
        {
            CultureInfo Old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Name);
            try { A(); }
            finally { Thread.CurrentThread.CurrentCulture = Old; }
        }

        [Fact]
        public void Conversions_KeepInvariantCulture()
        {
            // Czech culture uses a decimal comma, so each expected "." shows that the conversions
            // do not follow the thread's culture.
            InCulture("cs-CZ", () =>
            {
                Assert.Equal("0.5000", CF.DoubleToStr(0.5, 4));
                Assert.Equal("2.50", CF.FloatToStr(2.5f, 2));
                Assert.Equal(1e-3, CF.StrToDouble("1e-3"));
                Assert.Equal(2.25f, CF.StrToFloat("2.25"));
                // Unlike DoubleToStr, the compact form drops trailing zeros: 2.5 with 2 digits
                // gives "2.5", not "2.50".
                Assert.Equal("2.5", CF.DoubleToCompString(2.5, 2));
                Assert.Equal("1234.5", CF.ObjectToCompString(1234.5, eOpType.Undefined));
                Assert.Equal("0.1", CF.ObjectToString(0.1));
            });
        }

        [Fact]
        public void Style_XmlRoundTrip_InCzechCulture()
        {
            // TStyle writes its position with CF.FloatToStr and its fonts with CF.FontToStr.
            InCulture("cs-CZ", () =>
            {
                TStyle S = new TStyle { FixX = 12.5f, FixY = -3.25f, Font1 = new Font("Arial", 10.5f, FontStyle.Bold, GraphicsUnit.Pixel) };
                XmlDocument D = new XmlDocument();
                XmlElement N = S.SaveToXml(D.AppendChild(D.CreateElement("Style")) as XmlElement);
                // FixX of 12.5 comes back as an attribute with two decimals, "12.50", and reads
                // back as 12.5.
                Assert.Equal("12.50", N.GetAttribute("X"));
                TStyle L = new TStyle(N);
                Assert.Equal(12.5f, L.FixX);
                Assert.Equal(-3.25f, L.FixY);
                Assert.Equal(10.5f, L.Font1.Size);
                Assert.Equal(FontStyle.Bold, L.Font1.Style);
                // The font keeps its pixel unit through the round trip, not only its size and
                // style.
                Assert.Equal(GraphicsUnit.Pixel, L.Font1.Unit);
            });
        }

        [Fact]
        public void BadInput_AsCallersExpect()
        {
            // An empty number is a missing value; other bad text is a damaged file and throws.
            Assert.True(double.IsNaN(CF.StrToDouble("")));
            // A comma is rejected with FormatException rather than being read as a decimal point.
            Assert.Throws<FormatException>(() => CF.StrToDouble("1,5"));
            Assert.Throws<FormatException>(() => CF.StrToInt("x"));
            // Spaces around the digits are accepted.
            Assert.Equal(7, CF.StrToInt(" 7 "));
            Assert.True(CF.StrToBool(CF.BoolToStr(true)));
            Assert.False(CF.StrToBool("false"));
            Assert.Throws<FormatException>(() => CF.StrToBool("maybe"));
            // Too small for the precision: shown with an exponent instead of 0.
            Assert.Equal("6.674E-11", CF.DoubleToCompString(6.674e-11, 4));
            // A null value becomes the text "null", and a string has each quote doubled.
            Assert.Equal("null", CF.ObjectToCompString(null, eOpType.Undefined));
            Assert.Equal("say \"\"hi\"\"", CF.ObjectToString("say \"hi\""));
        }

        [Fact]
        public void Compare_WithDigits()
        {
            // With 6 digits, 1.0000001 differs from 1 only past the sixth digit and compares
            // equal, while 1.00001 differs at the fifth and compares as less.
            Assert.Equal(0, 1.0000001.Compare(1, 6));
            Assert.Equal(-1, 1.0.Compare(1.00001, 6));
            Assert.Equal(0, CF.Compare(1, 1.0000001, 6d));
            // NaN sorts below 0, strings compare case-sensitively, and two nulls are equal.
            Assert.Equal(-1, CF.Compare(double.NaN, 0.0, 6d));
            Assert.NotEqual(0, CF.Compare("abc", "ABC", 6d));
            Assert.Equal(0, CF.Compare(null, null, 6d));
        }

        [Fact]
        public void FontAndImage_StreamsAreSymmetric()
        {
            // Several values share one stream, so each Load must read exactly what its Save wrote.
            // The trailing "end" string proves that, and the null image writes something that
            // reads back as null.
            MemoryStream MS = new MemoryStream();
            BinaryWriter BW = new BinaryWriter(MS);
            CF.SaveFontToStream(new Font("Arial", 13, FontStyle.Italic, GraphicsUnit.Pixel), BW);
            CF.SaveImageToStream(new Bitmap(3, 2), BW);
            CF.SaveImageToStream(null, BW);
            BW.Write("end");
            MS.Position = 0;
            BinaryReader BR = new BinaryReader(MS);
            Font F = CF.LoadFontFromStream(BR, 170005);
            Image I = CF.LoadImageFromStream(BR, 170005);
            Assert.Null(CF.LoadImageFromStream(BR, 170005));
            Assert.Equal("end", BR.ReadString());
            Assert.Equal(13f, F.Size);
            Assert.Equal(FontStyle.Italic, F.Style);
            Assert.Equal(new Size(3, 2), I.Size);
            Assert.Equal(new Size(3, 2), CF.StrToImage(CF.ImageToStr(I)).Size);
        }

        [Fact]
        public void Translates_XmlRoundTrip()
        {
            XmlDocument D = new XmlDocument();
            // The languages are listed ENU then CSY. Translations are matched to them by index, so
            // "Nosnik", the second, lands under the CSY node.
            XmlElement Header = D.AppendChild(D.CreateElement("Calculation")).AddNode("Header");
            XmlElement Langs = Header.AddNode("Languages");
            Langs.AddNode("Language").SetAttribute("Code", "ENU");
            Langs.AddNode("Language").SetAttribute("Code", "CSY");
            XmlElement Names = Header.AddNode("CalculationName");
            CF.SaveTranslatesToXml(Names, true, "CalculationName", new[] { "Beam", "Nosnik" });
            Assert.Equal("Nosnik", Names["CSY"].InnerText);
            Assert.Equal(new[] { "Beam", "Nosnik" }, CF.LoadTranslatesFromXml(Names, null));
            // A null node yields an empty array rather than null.
            Assert.Empty(CF.LoadTranslatesFromXml(null, null));
        }

        [Fact]
        public void CallMethod_FindsMethodByArgumentTypes()
        {
            // TStructure has no case for "Add", so its script call goes to CF.CallMethod.
            TStructure S = new TStructure("S");
            // The arguments are a string and a number. CallMethod finds Add by those argument
            // types, so 2.5 is stored under key "b".
            ExpressionList P = new ExpressionList();
            P.Expressions.Add(new StringLiteral("b"));
            P.Expressions.Add(new NumericLiteral(2.5));
            (S as IReflection).CallMethod(null, "Add", P);
            Assert.Equal(2.5, S["b"]);
            // No ContainsKey takes two arguments, so the call throws an Exception whose message
            // names the method.
            Exception E = Assert.Throws<Exception>(() => CF.CallMethod(null, "ContainsKey", S, P));
            Assert.Contains("ContainsKey", E.Message);
            // With only the string left, the arguments match ContainsKey and the call returns
            // true.
            P.Expressions.RemoveAt(1);
            Assert.Equal(true, CF.CallMethod(null, "ContainsKey", S, P));
        }

        [Fact]
        public void Points_FromScriptValues()
        {
            // ToPointF accepts a list mixing double and int. ToPointD accepts a double array, and
            // the 3-4-5 triangle gives a distance of 5.
            Assert.Equal(new PointF(1, 2), CF.ToPointF((object)new System.Collections.Generic.List<object> { 1.0, 2 }));
            Assert.Equal(5, CF.Dist(CF.ToPointD(new PointF(0, 0)), CF.ToPointD((object)new double[] { 3, 4 })));
            // (1,2) lies 2 above the line through (0,0) and (5,0). Text that is no point throws.
            Assert.Equal(2, CF.DistPointFromLine(new PointD(1, 2), new PointD(0, 0), new PointD(5, 0)));
            Assert.Throws<Exception>(() => CF.ToPointD("x"));
        }
    }
}
