using System;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// A plain number: a dimensionless unit whose coefficient is the number.
    /// </summary>
    internal class UO_Number : UnitOperation
    {
        public UO_Number(double D) : base(new TUnit(SIUnit.Empty, D, D.ToString()))
        {
        }
    }
}
