/*
 * Exposes cut, projection and point-projection geometry for a cross-section held by the toolbox's
 * 1D calculator. RegenerateMembers runs from the constructor. It fetches the geometric interface
 * for the current CssId and the shared general interface. CutCse and GetProjectionPoints first
 * select the requested cross-section, then call the geometric interface, while GetPointProjection
 * goes straight to the general interface. Angles are passed through CHelpUtils.ToRad, and results
 * are wrapped into XEP_ output objects.
 */
using System;
using System.Runtime.CompilerServices;
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
	/// <summary>
	/// This class contains the necessary properties and methods to use the geometric calculations of a cross-section
	/// </summary>
	public class TCssGeometric : TInterfaceObjectBase
	{
		/// <summary>
		/// Geometric interface for the current cross-section; it is null if the 1D calculator
		/// returns an object of another type, since it is obtained with an as cast.
		/// </summary>
		internal EP_CssGeometric CssGeometricCalculator;
		internal EP_GeneralCalcAndRes GeneralCalculator;

		public TCssGeometric(TInterfaceObjectBaseContext context)
			: base(context)
		{
			RegenerateMembers();
		}
		
		/// <summary>
		/// Any failure while fetching either interface is replaced by a generic Exception naming
		/// CssId, and the original exception is not kept.
		/// </summary>
		protected override void RegenerateMembers()
		{
			try
			{
				//Assuming the context created calculators, at this point we should refresh the pointers
				CssGeometricCalculator	= ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId, eEP_TypeResults1D.erCssGeometric) as EP_CssGeometric;
				GeneralCalculator  = ToolBoxContext.Calculator1D.GetGeneralCalcAndRes();
			}
			catch
			{
				throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, nameof(TGeneral)));
			}
		}

		/// <summary>
		/// No load forces are passed on, because the geometric calls in this class take none.
		/// </summary>
		protected override void SetLoadForce() { }

		public XEP_CutCseInput CreateCutCseInput() => new XEP_CutCseInput();
		public XEP_ProjectionPointsInput CreateProjectionPointsInput() => new XEP_ProjectionPointsInput();
		public XEP_ProjectionPointInput CreateProjectionPointInput() => new XEP_ProjectionPointInput();

		public XEP_CutCseOutput CutCse(XEP_CutCseInput input)
		{
			// To select cross-section
			SetCssIdAndLoadForceId(Convert.ToInt32(input.CsIndex), CHelpUtils.s_cssID_SDF_Base, true);

			// The input PosY becomes dX and PosZ becomes dY of the cut point.
			SEP_Point2D point = default(SEP_Point2D);
			point.dX = input.PosY;
			point.dY = input.PosZ;
			XEP_CutCseOutput output = new XEP_CutCseOutput();
			SEP_CutCseOut cutCseOutput = CssGeometricCalculator.CutCse(ref point, CHelpUtils.ToRad(input.Angle));
			// GetPoint4CutCse reads the points of the cut just computed, so this loop must follow
			// CutCse; a pointsCount of 0 leaves CusPoints empty.
			for (int i = 0; i < cutCseOutput.pointsCount; i++)
			{
				SEP_Point2D CsePoint = CssGeometricCalculator.GetPoint4CutCse(i);
				output.CusPoints.Add(new PointD(CsePoint.dX, CsePoint.dY));
			}
			return output;
		}

		public XEP_ProjectionPointsOutput GetProjectionPoints(XEP_ProjectionPointsInput input)
		{
			// To select cross-section
			SetCssIdAndLoadForceId(Convert.ToInt32(input.CsIndex), CHelpUtils.s_cssID_SDF_Base, true);

			SEP_ProjectionPointsOut projection = default(SEP_ProjectionPointsOut);
			CssGeometricCalculator.GetProjectionPoints(CHelpUtils.ToRad(input.Angle), ref projection);
            return new XEP_ProjectionPointsOutput { Minimal = projection.first.Convert(), Maximal = projection.second.Convert() };
		}

		public XEP_ProjectionPointOutput GetPointProjection(XEP_ProjectionPointInput input)
		{
			// No cross-section is selected here, because the projection uses only the two supplied
			// points and the angle.
			SEP_Point2D point4Projection = default(SEP_Point2D);
			point4Projection.dX = input.Point4ProjectionPosX;
			point4Projection.dY = input.Point4ProjectionPosY;

			SEP_Point2D pointOnProjection = default(SEP_Point2D);
			pointOnProjection.dX = input.PointOnProjectionPosX;
			pointOnProjection.dY = input.PointOnProjectionPosY;

			SEP_Point2D pointProjection = default(SEP_Point2D);
			GeneralCalculator.GetPointProjection(ref point4Projection, CHelpUtils.ToRad(input.Angle), ref pointOnProjection, ref pointProjection);
			return new XEP_ProjectionPointOutput { PointProjection = pointProjection.Convert() };
		}
	}
}
