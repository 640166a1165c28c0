/*
 * Builds a quotient unit, bracketing the divisor when it is compound.
 */
using System;

namespace Ralnotec.UnitParser
{
    internal class UO_Divide : UnitOperation
    {
        public UO_Divide(UnitOperation Left, UnitOperation Right) : base(Left.GetResult() / Bracketed(Right))
        {
        }
    }
}
