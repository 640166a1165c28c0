/*
 * Checks UnitParser.Parse on the unit notation: "/" divides, "∙" multiplies, brackets group, and
 * "↑…←" encloses an exponent. Each case compares the seven SI exponents, whose first three are m,
 * kg and s, and the numeric coefficient Coef. Failing input must make Parse return false.
 */
using Ralnotec;
using Xunit;

namespace Tests
{
    public class UnitParserTests
    {
        /// <summary>
        /// Passes Text as the assert message, so a failing case names its input.
        /// </summary>
        private static TUnit Parse(string Text)
        {
            TUnit U;
            Assert.True(Ralnotec.UnitParser.UnitParser.Parse(Text, out U), Text);
            return U;
        }

        [Fact]
        public void KiloNewtonPerSquareMetreIsAPressureOfCoefficient1000()
        {
            // kN is kg·m·s⁻² with coefficient 1000. Dividing by m² leaves m¹⁻² = m⁻¹, giving (-1,
            // 1, -2) and Coef 1000.
            TUnit U = Parse("kN/m↑2←");
            Assert.Equal(new SIUnit(-1, 1, -2, 0, 0, 0, 0), U.SI);
            Assert.Equal(1000d, U.Coef);
        }

        [Theory]
        [InlineData("(kN/m)↑2←", 0, 2, -4, 1e6)]
        [InlineData("m↑1/2←", 0.5, 0, 0, 1)]
        [InlineData("1000∙kg", 0, 1, 0, 1000)]
        public void BracketsFractionalExponentsAndNumbersParse(string Text, double m, double kg, double s, double Coef)
        {
            TUnit U = Parse(Text);
            Assert.Equal(new SIUnit(m, kg, s, 0, 0, 0, 0), U.SI);
            Assert.Equal(Coef, U.Coef);
        }

        [Theory]
        [InlineData("kN/xyz")]
        [InlineData("(kN/m↑2←")]
        public void UnknownSymbolOrUnbalancedBracketFails(string Text)
        {
            TUnit U;
            Assert.False(Ralnotec.UnitParser.UnitParser.Parse(Text, out U));
        }

        [Fact]
        public void DimTextOfABuiltUnitParsesBackToAnEqualUnit()
        {
            // The unit is built with operators rather than parsed. Its Dim text must then parse
            // back to the same text and to a unit that Equals it.
            TUnit Built = Parse("kN") * Parse("m").Pow(2) / Parse("s").Pow(0.5);
            TUnit U = Parse(Built.Dim);
            Assert.Equal(Built.Dim, U.Dim);
            Assert.True(U.Equals(Built), U.Dim);
        }
    }
}
