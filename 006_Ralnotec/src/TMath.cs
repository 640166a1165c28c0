/*
 * Math helpers exposed as an object: a few constants, polynomial root finding, and closed-form
 * quadratic and cubic solvers. Every root-finding method passes its coefficients to
 * RealPolynomialRootFinder.FindRoots. The "0" variants first reverse the coefficient order and
 * drop zero leading entries, and the real-root variants keep only roots whose imaginary part is
 * exactly zero, sorted ascending and boxed as object. The quadratic and cubic solvers return a
 * TStructure with keys rootOne, rootTwo (and rootThree for cubics) plus an "error" status text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Ralnotec
{
	[IsConstAttribute]
	public class TMath
	{
		/// <summary>
		/// These are public instance fields that are not readonly, so any holder of a TMath
		/// instance can change them.
		/// </summary>
		public double PI = 3.141592653589793;
		public double E = 2.7182818284590450;
		public double NaN = double.NaN;
		public double FB_DEFNOT = 9.99e+20;

		public List<object> GetPolynomRoots(System.Collections.IList Coefficients)   // IList => gibt es kein OfType<double>, daher .Cast<object>() bzw. .Cast<double>()
		{
			// Coefficients go to FindRoots in the given order, with no reversal or trimming.
			// Cast<double> needs every element to be a boxed double, so a boxed int throws
			// InvalidCastException. A root whose imaginary part is rounding noise rather than
			// exactly 0 is excluded.
			return RealPolynomialRootFinder.FindRoots(Coefficients.Cast<double>().ToArray())
				.Where(c => c.Imaginary == 0)
				.Select(c => c.Real)
				.OrderBy(d => d)
				.Cast<object>()
				.ToList();
		}

		public List<System.Numerics.Complex> GetPolynomComplexRoots(System.Collections.IList Coefficients)   // IList => gibt es kein OfType<double>, daher .Cast<object>() bzw. .Cast<double>()
		{
			return RealPolynomialRootFinder.FindRoots(Coefficients.Cast<double>().ToArray());
		}

		public List<object> GetPolynomRoots0(System.Collections.IList Coefficients)   // IList => gibt es kein OfType<double>, daher .Cast<object>() bzw. .Cast<double>()
		{
			// This applies the same real-root filter and sorting as GetPolynomRoots, but to the
			// reversed and trimmed coefficients.
			return GetPolynomComplexRoots0(Coefficients)
				.Where(c => c.Imaginary == 0)
				.Select(c => c.Real)
				.OrderBy(d => d)
				.Cast<object>()
				.ToList();
		}

		public List<System.Numerics.Complex> GetPolynomComplexRoots0(System.Collections.IList Coefficients)   // IList => gibt es kein OfType<double>, daher .Cast<object>() bzw. .Cast<double>()
		{
			// Example: {-1, 0, 1, 0, 0, 0, 0} reverses to {0, 0, 0, 0, 1, 0, -1}, and the loop
			// removes the leading zeros to leave {1, 0, -1}.
			List<double> Values = Coefficients.Cast<double>().Reverse().ToList();
			while (Values.Count > 0 && Values[0] == 0)
				Values.RemoveAt(0);
			// An empty or all-zero input leaves nothing after trimming, so no root search is
			// attempted.
			if (Values.Count == 0)
				throw new System.Exception("All coefficients are zero!");

			return RealPolynomialRootFinder.FindRoots(Values.ToArray());
		}

		public List<object> GetPolynomRoots(double X0, double X1, double X2, double X3, double X4, double X5, double X6)
		{
			// The seven arguments are packed in order X0 to X6 and then go through the reversal in
			// GetPolynomComplexRoots0, so X6 ends up first.
			return GetPolynomRoots0(new double[] { X0, X1, X2, X3, X4, X5, X6 });
		}

		public List<Complex> GetPolynomComplexRoots(double X0, double X1, double X2, double X3, double X4, double X5, double X6)
		{
			return GetPolynomComplexRoots0(new double[] { X0, X1, X2, X3, X4, X5, X6 });
		}

		//http://www.mathsisfun.com/quadratic_equation_solver.html
		//http://de.wikipedia.org/wiki/Kubische_Gleichung
		public TStructure SolveQuadraticEquation(double A, double B, double C /*ax_2 + bx + c*/)
		{
			string error;
			double radicand = B * B - 4 * A * C;
			double rootOne = 0;
			double rootTwo = 0;

			// Example: A=1, B=-3, C=2 gives radicand 9 - 8 = 1, so rootOne = (3+1)/2 = 2 and
			// rootTwo = (3-1)/2 = 1, with "OK".
			if (A == 0)
				throw new System.Exception(@"Exception: Linear equation.");
			if (radicand > 0)
			{
				rootOne = (-B + System.Math.Sqrt(radicand)) / (2 * A);
				rootTwo = (-B - System.Math.Sqrt(radicand)) / (2 * A);
				error = "OK";
			}
			else if (radicand == 0)
			{
				rootOne = rootTwo = (-B) / (2 * A);
				error = "Roots are the same.";
			}
			else
			{
				// Only the real parts are stored, so both roots equal -B/(2A). Example: A=1, B=2,
				// C=5 gives radicand -16 and roots -1±2i, and both entries hold -1.
				Complex complexrootOne = (-B + Complex.Sqrt(radicand)) / (2 * A);
				Complex complexrootTwo = (-B - Complex.Sqrt(radicand)) / (2 * A);
				rootOne = complexrootOne.Real;
				rootTwo = complexrootTwo.Real;
				error = "Complex roots.";
			}

			// The status goes in the "error" key even on success, so callers read the roots and
			// the status from the same structure.
			TStructure Result = new TStructure("");
			Result["rootOne"] = rootOne;
			Result["rootTwo"] = rootTwo;
			Result["error"] = error;

			return Result;
		}

		public TStructure SolveCubicEquation(double A, double B, double C, double D)
		{
			string error;
			TStructure Result = new TStructure("");
			double discriminant = (18 * A * B * C * D) - (4 * B * B * B * D) + (B * B * C * C) - (4 * A * C * C * C) - (27 * A * A * D * D);
			double D_0 = (B * B) - (3 * A * C);
			double D_1 = (2 * B * B * B) - (9 * A * B * C) + (27 * A * A * D);
			double rootOne = 0;
			double rootTwo = 0;
			double rootThree = 0;

			// With A zero the result comes from SolveQuadraticEquation, so it has no rootThree
			// key, and it throws when B is also zero.
			if (A == 0) return SolveQuadraticEquation(B, C, D);

			if (discriminant == 0)
			{
				// Example: (x-1)³ gives A=1, B=-3, C=3, D=-1. The discriminant is 162 - 108 + 81 -
				// 108 - 27 = 0 and D_0 = 9 - 9 = 0, so all three roots are 3/3 = 1.
				if (D_0 == 0)
				{
					double root = -B / (3 * A);
					rootThree = root;
					rootTwo = root;
					rootOne = root;
					error = "Roots are the same.";
				}
				else
				{
					// Example: (x-1)²(x-2) gives A=1, B=-4, C=5, D=-2 and D_0 = 1. Then rootOne =
					// rootTwo = (-18+20)/2 = 1 and rootThree = -80 + 18 + 64 = 2.
					rootOne = rootTwo = (9.0 * A * D - B * C) / (2.0 * D_0);	// {9AD - BC} / 2*delta
					rootThree = (4 * A * B * C - 9 * A * A * D - B * B * B) / (A * D_0);	// {4ABC - 9A²D - B³} / {Aδ}
					error = "RootOne and RootTwo are the same.";
				}
			}
			else
			{
				double SQRT3 = System.Math.Sqrt(3);
				List<System.Numerics.Complex> Complexvalues = new List<Complex>(3) {	// Einheitswurzeln n = 3 zu berechnen
					new Complex(1, 0),
					new Complex(-0.5, -SQRT3/2),	// = {-1-sqrt(3)*i}/2
					new Complex(-0.5,SQRT3/2),		// = {-1+sqrt(3)*i}/2
				};

				// When the discriminant is negative, NumExp is positive and SqrtNum is real. When
				// it is positive, NumExp is negative and SqrtNum is imaginary.
				Complex NumExp = -27 * A * A * discriminant;
				// This is the cube root of (D_1 + sqrt(-27A²·disc))/2. Multiplying it by the three
				// cube roots of unity gives the three roots. The sign of the square root giving the
				// larger magnitude is used, so the D_0/TempC term does not divide by zero.
				Complex SqrtNum = Complex.Pow(NumExp, 0.5);
				Complex Inner = (Complex.Abs(D_1 - SqrtNum) > Complex.Abs(D_1 + SqrtNum) ? D_1 - SqrtNum : D_1 + SqrtNum) / 2;
				// For a negative discriminant, Inner is real, and this branch takes its real cube
				// root, keeping the sign, in place of the principal complex cube root that
				// Complex.Pow would return.
				Complex WurN3 = (discriminant < 0)
					? new Complex(System.Math.Sign(Inner.Real) * System.Math.Pow(System.Math.Abs(Inner.Real), 1.0 / 3.0), 0)
					: Complex.Pow(Inner, (1.0 / 3.0));

				List<Complex> TempList = new List<Complex>(3);
				for (int i = 0; i < 3; i++)
				{
					// Each cube root of unity times WurN3 gives one root. The roots come out in
					// the order of Complexvalues and are not sorted.
					Complex TempC = Complexvalues[i] * WurN3;
					Complex TempRoot = (-1.0 / (3.0 * A)) * (B + TempC + D_0 / TempC);
					TempList.Add(TempRoot);
				}

				// Both branches store the real parts of the same three values and differ only in
				// the status text. For a negative discriminant, the i=0 entry is the one real
				// root.
				if (discriminant > 0)
				{
					rootOne = TempList[0].Real;
					rootTwo = TempList[1].Real;
					rootThree = TempList[2].Real;
					error = @"OK.";
				}
				else
				{
					rootOne = TempList[0].Real;
					rootTwo = TempList[1].Real;
					rootThree = TempList[2].Real;
					error = @"Complex roots.";
				}
			}
			Result["rootOne"] = rootOne;
			Result["rootTwo"] = rootTwo;
			Result["rootThree"] = rootThree;
			Result["error"] = error;

			return Result;
		}
	}
}
