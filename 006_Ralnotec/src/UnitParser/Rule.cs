using System;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// A grammar rule: the nonterminal on the left and the symbols it reduces on the right.
    /// </summary>
    internal class Rule
    {
        internal int LeftHandSide;
        internal int[] RightHandSide;

        public Rule(int left, int[] right)
        {
            LeftHandSide = left;
            RightHandSide = right;
        }
    }
}
