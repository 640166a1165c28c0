/*
 * Offers three toolbox utilities over the calculator passed in by T2DElemCalculator: principal
 * values with their direction, a value transformed to a direction, and a surface stress from
 * force, moment and thickness. Angles go in and come out in degrees, and any value the toolbox
 * calls return is not read.
 */
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Runtime.CompilerServices;

namespace Ralnotec.ConcreteDLL
{
	[IsConst]
	public class T2DElemHelper
	{
		internal IEP_Esa2DCalculator Calculator;

		public T2DElemHelper(IEP_Esa2DCalculator Calc)
		{
			Calculator = Calc;
		}

		public TStructure CalculatePrincipalValue(double X, double Y, double XY)
		{
			double firstValue = 0.0;
			double secondValue = 0.0;
			double angle = 0.0;
			Calculator.CalculatePrincipalValues(X, Y, XY, out firstValue, out secondValue);
			// A second call on the same X, Y and XY gives the direction; for example π/2 rad is
			// reported as 90.
			Calculator.CalculateAngleOfPrincipalValues(X, Y, XY, out angle);
			return new TStructure("")
			{
				["firstValue"] = firstValue,
				["secondValue"] = secondValue,
				["dirAngleOfFirstVal"] = angle * 180.0 / Math.PI
			};
		}

		public double RecalculateValueToDirection(double X, double Y, double XY, double angle)
		{
			double Xdir = 0.0;
			Calculator.RecalculateToDirection(X, Y, XY, angle * Math.PI / 180.0, out Xdir);
			return Xdir;
		}

		public double CalculateSurfaceStress(eEP_SurfaceType surface, double force, double moment, double thickness)
		{
			double stress = 0.0;
			Calculator.SurfaceStress(surface, force, moment, thickness, out stress);
			return stress;
		}
	}
}
