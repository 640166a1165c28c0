/*
 * Builds a product unit from both operands' results, adding no brackets.
 */
using System;

namespace Ralnotec.UnitParser
{
    internal class UO_Multiple : UnitOperation
    {
        public UO_Multiple(UnitOperation Left, UnitOperation Right) : base(Left.GetResult() * Right.GetResult())
        {
        }
    }
}
