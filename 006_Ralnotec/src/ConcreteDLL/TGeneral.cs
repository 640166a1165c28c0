/*
 * Provides general cross-section queries: height, concrete and reinforcement fibre counts and
 * positions, outline points and reinforcement bars, plus polygon and stress-strain helpers.
 * RegenerateMembers runs from the constructor. It fetches the region-data and stress-strain
 * interfaces for the current CssId and the shared general interface. SetLoadForce pushes the
 * active load forces into the two cross-section interfaces. Each cross-section query selects a
 * section through SetCssIdAndLoadForceId and runs Calculate before reading results. Overloads
 * without a CSIndex use CHelpUtils.s_cssID_SDF_Base, and the polygon and diagram helpers rebuild
 * the general interface's state on each call without selecting a section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
	/// <summary>
	/// This class contains the necessary properties and methods to use the general calculations of a cross-section
	/// </summary>
	[IsConst]
	public class TGeneral : TInterfaceObjectBase
	{
		internal EP_SectRegionDataCalcAndRes SectRegionDataCalculator;
		internal EP_SectStressStrainCalcAndRes StressStrainCalculator;
		internal EP_GeneralCalcAndRes GeneralCalculator;

		/// <summary>
		/// Passed by ref to the region calculation and never assigned in this class, so it keeps
		/// its default value unless the calculator writes to it.
		/// </summary>
		private SEP_RegionCalcInput RegionCalcInput;
		/// <summary>
		/// Shared out targets for point reads; each method copies them at once into a new PointD or
		/// TReinfBar, so they only ever hold the last point read.
		/// </summary>
		private double Y, Z;
		/// <summary>
		/// Any failure while fetching the interfaces becomes a generic Exception naming CssId; an
		/// interface of another type ends up null through the as cast instead of throwing.
		/// </summary>
		protected override void RegenerateMembers()
		{
			try
			{
				//Assuming the context created calculators, at this point we should refresh the pointers
				SectRegionDataCalculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId, eEP_TypeResults1D.erSectRegionData) as EP_SectRegionDataCalcAndRes;
				StressStrainCalculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId, eEP_TypeResults1D.erSectStressStrain) as EP_SectStressStrainCalcAndRes;
				GeneralCalculator = ToolBoxContext.Calculator1D.GetGeneralCalcAndRes();
			}
			catch
			{
				throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, nameof(TGeneral)));
			}
		}
		protected override void SetLoadForce()
		{
			try
			{
				// Both interfaces receive the forces in the order N, My, Mz, Vy, Vz, Mx, and any
				// failure is rethrown as the same generic Exception.
				SectRegionDataCalculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
				StressStrainCalculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
			}
			catch
			{
				throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, nameof(TGeneral)));
			}
		}

		public TGeneral(TInterfaceObjectBaseContext _context) : base(_context)
		{
			RegenerateMembers();
		}

		/// <summary>
		/// Gets a cross-section's height.
		/// </summary>
		/// <param name="RotAngle">
		/// Cross-section's rotation angle in units [DEG].
		/// </param>
		/// <returns>
		/// Cross-section's height in units [m].
		/// </returns>
		public double GetCssHeight(double RotAngle)
		{
			return GetCssHeight((double)CHelpUtils.s_cssID_SDF_Base, RotAngle);
		}

		/// <summary>
		/// Gets a cross-section's height.
		/// </summary>
		/// <param name="CSIndex">
		/// Cross-section's index.
		/// </param>
		/// <param name="RotAngle">
		/// Cross-section's rotation angle in units [DEG].
		/// </param>
		/// <returns>
		/// Cross-section's height in units [m].
		/// </returns>
		public double GetCssHeight(double CSIndex, double RotAngle)
		{
			// Convert.ToInt32 rounds the double index to the nearest integer, with ties going to
			// the even value, so 2.5 selects section 2 and 3.5 selects section 4.
			SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

			// The region data is calculated with the Vsd calculation type before the height is
			// read for the angle converted to radians.
			SectRegionDataCalculator.Calculate(ref RegionCalcInput, eEP_CSCHRegionCalcType.eEP_CSCHRCT_Vsd);
			return SectRegionDataCalculator.GetCssHeigth(CHelpUtils.ToRad(RotAngle));
		}

        public double GetCountFibresConcrete()
        {
            return GetCountFibresConcrete((double)CHelpUtils.s_cssID_SDF_Base);
        }

        public double GetCountFibresConcrete(double CSIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            // Calculate is rerun on every call, even when only a count is read afterwards.
            StressStrainCalculator.Calculate();
            return StressStrainCalculator.GetCountFibresConcrete();
        }

        public double GetCountFibresReinforcement()
        {
            return GetCountFibresReinforcement((double)CHelpUtils.s_cssID_SDF_Base);
        }

        public double GetCountFibresReinforcement(double CSIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            StressStrainCalculator.Calculate();
            return StressStrainCalculator.GetCountFibresReinforcement();
        }

        public List<Object> GetOutline()
        {
            return GetOutline((double)CHelpUtils.s_cssID_SDF_Base);
        }

        public List<Object> GetOutline(double CSIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            StressStrainCalculator.Calculate();
            // Outline points are added in calculator order, for indexes 0 to count minus 1; a
            // count of 0 gives an empty list.
            List<Object> points = new List<Object>();
            int iCountCsePoints = StressStrainCalculator.GetCountCsePoints();
            for (int i = 0; i < iCountCsePoints; i++)
            {
                StressStrainCalculator.GetPointCsePosition(i, out Y, out Z);
                points.Add(new PointD(Y, Z));
            }
            return points;
        }

        public List<Object> GetFibresConcrete(double CSIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            StressStrainCalculator.Calculate();
            List<Object> points = new List<Object>();
            // This count sets how many concrete fibre positions are fetched, giving one PointD per
            // fibre.
            int iCountFiberConcrete = StressStrainCalculator.GetCountFibresConcrete();
            for (int i = 0; i < iCountFiberConcrete; i++)
            {
                StressStrainCalculator.GetFibrePositionConcrete(i, out Y, out Z);
                points.Add(new PointD(Y, Z));
            }
            return points;
        }

        /// <summary>
        /// The point index is rounded to int in the same way as CSIndex and passed to the
        /// calculator with no range check here.
        /// </summary>
        public PointD GetCsePointPosition(double CSIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            StressStrainCalculator.Calculate();
            StressStrainCalculator.GetPointCsePosition(Convert.ToInt32(Index), out Y, out Z);
            return new PointD(Y, Z);
        }

        public PointD GetFibrePositionConcrete(double Index)
        {
            return GetFibrePositionConcrete((double)CHelpUtils.s_cssID_SDF_Base, Index);
        }

        public PointD GetFibrePositionConcrete(double CSIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            StressStrainCalculator.Calculate();
            StressStrainCalculator.GetFibrePositionConcrete(Convert.ToInt32(Index), out Y, out Z);
            return new PointD(Y, Z);
        }

        public List<Object> GetReinfBars()
        {
            return GetReinfBars((double)CHelpUtils.s_cssID_SDF_Base);
        }

        public List<Object> GetReinfBars(double CSIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            StressStrainCalculator.Calculate();
            List<Object> fibers = new List<Object>();
            int iCountFiberReinf = StressStrainCalculator.GetCountFibresReinforcement();
            for (int i = 0; i < iCountFiberReinf; i++)
            {
                StressStrainCalculator.GetFibrePositionReinf(i, out Y, out Z);
                // Each bar combines the fibre's position with the diameter read for the same
                // index.
                fibers.Add(new TReinfBar(Y, Z, StressStrainCalculator.GetFiberReinfDiameter(i)));
            }
            return fibers;
        }

        public PointD GetFibrePositionReinf(double Index)
        {
            return GetFibrePositionReinf((double)CHelpUtils.s_cssID_SDF_Base, Index);
        }

        public PointD GetFibrePositionReinf(double CSIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            StressStrainCalculator.Calculate();
            StressStrainCalculator.GetFibrePositionReinf(Convert.ToInt32(Index), out Y, out Z);
            return new PointD(Y, Z);
        }

        /// <summary>
        /// Returns true only when the calculator reports pppIn, and any other position result gives
        /// false.
        /// </summary>
        public bool PointInPolygon(IList Polygon, double PointCoordY, double PointCoordZ)
        {
            // The polygon is held in the shared general interface, so it is cleared first to keep
            // points from earlier calls out of this one.
            GeneralCalculator.ResetPolygon();
            foreach (PointD p in CF.ToPointD(Polygon))
            {
                // Each point's X and Y are passed as the first two coordinates, with 0 as the
                // third.
                GeneralCalculator.AddPolygonPoint(p.X, p.Y, 0);
            }
            if (GeneralCalculator.IsPointInGeneralCalcAndResPolygon(PointCoordY, PointCoordZ) == eEP_PointPositionInPolygon.pppIn)
            {
                return true;
            }
            return false;
        }

        public PointD CentreOfPolygon(IList Polygon)
        {
            GeneralCalculator.ResetPolygon();
            foreach (PointD p in CF.ToPointD(Polygon))
            {
                GeneralCalculator.AddPolygonPoint(p.X, p.Y, 0);
            }
            // These locals hide the Y and Z fields, so computing the centre leaves those fields
            // untouched.
            double Y = 0, Z = 0;
            GeneralCalculator.GetGravityCenterOfPolygon(out Y, out Z);
            return new PointD(Y, Z);
        }

        public double StressFromStrain(IList StressStrainDaigram, double Strain)
        {
            // The diagram is cleared and rebuilt from the given points on every call, then queried
            // for the stress at the given strain.
            GeneralCalculator.ResetDiagram();
            foreach (PointD p in CF.ToPointD(StressStrainDaigram))
            {
                GeneralCalculator.AddDiagramPoint(p.X, p.Y, 0);
            }
            return GeneralCalculator.GetStressFromStrain(Strain);
        }
    }
}
