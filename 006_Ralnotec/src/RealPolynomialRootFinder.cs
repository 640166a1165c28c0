using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Ralnotec
{
    /// <summary>
    /// Roots of a polynomial with real coefficients, highest power first (TMath), found by
    /// MathNet.Numerics as eigenvalues of the companion matrix.
    /// </summary>
    public static class RealPolynomialRootFinder
    {
        public static List<Complex> FindRoots(double[] Coefficients)
        {
            // MathNet takes the lowest power first.
            return MathNet.Numerics.FindRoots.Polynomial(Enumerable.Reverse(Coefficients).ToArray()).ToList();
        }
    }
}
