using System;
using System.Collections.Generic;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// The unit symbols a unit text may name, as SI exponents with the coefficient that turns a
    /// value in the unit into SI (kN is 1000 N). Symbols are case-sensitive (mm, Mm).
    /// </summary>
    internal static class BaseUnits
    {
        private static readonly Dictionary<string, TUnit> Units = new Dictionary<string, TUnit>();

        static BaseUnits()
        {
            SIUnit Length = new SIUnit(1, 0, 0, 0, 0, 0, 0);
            SIUnit Mass = new SIUnit(0, 1, 0, 0, 0, 0, 0);
            SIUnit Time = new SIUnit(0, 0, 1, 0, 0, 0, 0);
            SIUnit Force = Mass * Length / Time.Pow(2);
            SIUnit Stress = Force / Length.Pow(2);
            SIUnit Moment = Force * Length;

            Add(Length, 0.001, "mm");
            Add(Length, 0.01, "cm");
            Add(Length, 0.1, "dm");
            Add(Length, 1, "m");
            Add(Length, 1000, "km");
            Add(Mass, 0.001, "g");
            Add(Mass, 1, "kg");
            Add(Mass, 1000, "t");
            Add(Time, 1, "s");
            Add(Time, 60, "min");
            Add(Time, 3600, "h");
            Add(Time, 86400, "d");
            Add(Force, 1, "N");
            Add(Force, 1000, "kN");
            Add(Force, 1000000, "MN");
            Add(Stress, 1, "Pa");
            Add(Stress, 1000, "kPa");
            Add(Stress, 1000000, "MPa");
            Add(Stress, 1000000000, "GPa");
            Add(Moment, 1, "Nm");
            Add(Moment, 1000, "kNm");
            Add(Moment, 1000000, "MNm");
            Add(Moment, 1, "J");
            Add(Moment, 1000, "kJ");
            // Angles and ratios are dimensionless; the coefficient turns them into radians or a
            // plain ratio.
            Add(SIUnit.Empty, 1, "rad");
            Add(SIUnit.Empty, Math.PI / 180, "deg");
            Add(SIUnit.Empty, Math.PI / 180, "°");
            Add(SIUnit.Empty, 0.01, "%");
            Add(SIUnit.Empty, 0.001, "‰");
            // Celsius has the kelvin's step; the offset of 273.15 is not part of a TUnit.
            Add(new SIUnit(0, 0, 0, 0, 1, 0, 0), 1, "K");
            Add(new SIUnit(0, 0, 0, 0, 1, 0, 0), 1, "°C");
            Add(new SIUnit(0, 0, 0, 1, 0, 0, 0), 1, "A");
            Add(new SIUnit(0, 0, 0, 0, 0, 1, 0), 1, "cd");
            Add(new SIUnit(0, 0, 0, 0, 0, 0, 1), 1, "mol");
        }

        private static void Add(SIUnit SI, double Coef, string Symbol)
        {
            Units.Add(Symbol, new TUnit(SI, Coef, Symbol));
        }

        /// <summary>
        /// Throws for an unknown symbol; the parser turns that into a failed parse.
        /// </summary>
        public static UnitOperation GetBaseUnit(string Symbol)
        {
            TUnit U;
            if (!Units.TryGetValue(Symbol, out U))
            {
                throw new ArgumentException("Unknown unit '" + Symbol + "' !");
            }
            return new UnitOperation(U);
        }
    }
}
