/*
 * Saves one sample collection of variables, one of each kind, as binary and as XML. Each test then
 * loads it into a new collection and compares it with a freshly built Sample(). The comparison
 * covers type, index, ESA_ID, descriptions and default value for every variable. It also checks
 * Ratio's unit, precision and extreme kind, and that Check's numeric link points at the loaded
 * Ratio object.
 */
using System.IO;
using System.Xml;
using Ralnotec;
using Xunit;

namespace Tests
{
    public class VariableTests
    {
        /// <summary>
        /// One variable of each kind; "Ratio" and "Check" are a numeric and a text result linked
        /// to each other.
        /// </summary>
        private static TVariableCollection Sample()
        {
            var Vars = new TVariableCollection();
            // The unit is given its dimension text "kN" and coefficient 1000 directly rather than
            // parsed; both must come back as given.
            var Ratio = new TDouble("Ratio") { Unit = new TUnit(SIUnit.Empty, 1000d, "kN"), Precision = 2, ESA_ID = "RESULT.1", Description = new[] { "Ratio", "Verhältnis" } };
            Ratio.DefaultValue = 2.5;
            Ratio.ResultProperties = new TResultProperties_Numeric(Ratio) { Extrem = eExtrem.Minimum };
            var Check = new TString("Check") { ESA_ID = "RESULT.2", Description = new[] { "Check", "Nachweis" } };
            // The quotes inside the value, the arrow characters in the name "b↓1←" and the ";" in
            // its ESA_ID all have to survive both formats.
            Check.DefaultValue = "OK \"1\"";
            // Check refers to Ratio as an object, so loading has to link it again to the newly
            // loaded Ratio rather than to a copy.
            Check.ResultProperties = new TResultProperties_String(Check) { Numeric = Ratio };
            var Flag = new TBoolean("b↓1←") { ESA_ID = "Member.Flag;Flag", Description = new[] { "flag", "" } };
            Flag.DefaultValue = true;
            Vars.AddVariable(Ratio);
            Vars.AddVariable(Check);
            Vars.AddVariable(Flag);
            Vars.AddVariable(new TObject("Obj"));
            return Vars;
        }

        private static void AssertSameAsSample(TVariableCollection Loaded)
        {
            // A new Sample() is built for comparison, so the asserts compare values, not the same
            // objects.
            TVariableCollection Expected = Sample();
            Assert.Equal(Expected.Count, Loaded.Count);
            foreach (TVariable E in Expected.Values)
            {
                // Loaded variables are looked up by name, and their Index is compared, so the
                // order must also be restored.
                TVariable L = Loaded[E.Name];
                Assert.Equal(E.GetType(), L.GetType());
                Assert.Equal(E.Index, L.Index);
                Assert.Equal(E.ESA_ID, L.ESA_ID);
                Assert.Equal(E.Description, L.Description);
                Assert.Equal(E.DefaultValue, L.DefaultValue);
            }
            var Ratio = (TDouble)Loaded["Ratio"];
            Assert.Equal(1000d, Ratio.Unit.Coef);
            Assert.Equal("kN", Ratio.Unit.Dim);
            Assert.Equal(2, Ratio.Precision);
            Assert.Equal(eExtrem.Minimum, Ratio.ResultProperties.Extrem);
            // The text result is linked again to the loaded numeric result.
            Assert.Same(Ratio, ((TString)Loaded["Check"]).ResultProperties.Numeric);
        }

        [Fact]
        public void VariablesComeBackFromStream()
        {
            var MS = new MemoryStream();
            Sample().SaveToStream(new BinaryWriter(MS), new TSaveContext(eExternCLCReferenceType.Embedded));
            MS.Position = 0;

            // The load context is given its reader and Version directly, not through a file.
            var LoadContext = new TLoadContext(null, null) { BR = new BinaryReader(MS), Version = 170005 };
            var Loaded = new TVariableCollection();
            Loaded.LoadFromStream(LoadContext);

            AssertSameAsSample(Loaded);
            // The load must consume exactly the bytes that were written, leaving none unread.
            Assert.Equal(MS.Length, MS.Position);
        }

        [Fact]
        public void VariablesComeBackFromXml()
        {
            var Doc = new XmlDocument();
            XmlNode Root = Doc.AppendChild(Doc.CreateElement("Calculation"));
            // SaveToXml adds a "Variables" element under the root, and that element is what
            // LoadFromXML reads back.
            Sample().SaveToXml(Root, new TXMLSaveContext());

            var Loaded = new TVariableCollection();
            Loaded.LoadFromXML(Root["Variables"], null);

            AssertSameAsSample(Loaded);
        }
    }
}
