using System;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// A node of a parsed unit. A base unit is a plain UnitOperation; numbers and operations are
    /// the UO_ classes. Each node computes its unit when the parser builds it.
    /// </summary>
    internal class UnitOperation
    {
        private TUnit Unit;

        public UnitOperation(TUnit _Unit)
        {
            Unit = _Unit;
        }

        public TUnit GetResult()
        {
            return Unit;
        }

        /// <summary>
        /// A product or quotient keeps its brackets in the text where it is a divisor or a base,
        /// so "m/(s∙s)" and "(kN/m)↑2←" read back as they were parsed.
        /// </summary>
        protected static TUnit Bracketed(UnitOperation UO)
        {
            TUnit U = UO.Unit;
            if (UO is UO_Multiple || UO is UO_Divide)
            {
                U.Dim = "(" + U.Dim + ")";
            }
            return U;
        }
    }
}
