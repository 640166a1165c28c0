/*
 * Raises a unit to an exponent, bracketing a compound base first.
 */
using System;

namespace Ralnotec.UnitParser
{
    internal class UO_Power : UnitOperation
    {
        public UO_Power(UnitOperation Base, double Exponent) : base(Bracketed(Base).Pow(Exponent))
        {
        }
    }
}
