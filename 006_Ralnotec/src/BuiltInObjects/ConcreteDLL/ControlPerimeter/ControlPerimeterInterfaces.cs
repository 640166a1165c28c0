/*
 * Contracts for the control perimeter calculation. An IXEP_CPCalculator takes an IXEP_CPInput
 * holding slab and cross-section point lists, a shape, an offset and a segment test diameter. It
 * returns an XEP_ICPResults, which gives the status, a segments criterion flag and the perimeters
 * found, each an IXEP_CPerimeter.
 */
using System.Collections;
using System.Collections.Generic;
using Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter.Abstract;

namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter
{
	public interface IXEP_CPCalculator
	{
		XEP_ICPResults Calculate(IXEP_CPInput input);
	}

	public interface XEP_ICPResults
	{
		eCPCalcResult CalcResult { get; }
		bool SegmentsCriterion { get; }

		IXEP_CPerimeter GetMinimalPerimeter();
		IXEP_CPerimeter GetMinimalPerimeter(ePerimeterType type);
		IList<IXEP_CPerimeter> GetAllPerimeters();
	}
}

namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter.Abstract
{
	public interface IXEP_CPInput
	{
		/// <summary>
		/// These are non-generic lists, so the type of their points is not checked at compile time.
		/// </summary>
		IList SlabPointsArray { get; }
		IList CssPointsArray { get; }
		eCssShapeType CssShapeType { get; }
		double Offset { get; }
		double SegmentTestDiameter { get; }
	}

	public interface IXEP_CPerimeter
	{
		ePerimeterType Type { get; }
		double Length { get; }
		IList<IList<PointD>> Curves { get; }
		double Area { get; }
		double Wx { get; }
		double Wy { get; }
		double Ex { get; }
		double Ey { get; }
		PointD CurveCentroid { get; }
	}
}
