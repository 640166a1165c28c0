/*
 * Creates stirrups through the toolbox stirrup creator and queries link counts and transverse
 * spacing through its calculator, both taken from Calculator1D once in the constructor. The two
 * creation methods fill a TStirrupPartAddData with the caller's diameter, angle, spacing and
 * strength plus fixed count, reinforcement and bar type codes. They pass it to the creator, feed
 * the outline points and call the matching create method. A result of 1 returns the given ID, and
 * any other result returns 0. The transverse-spacing methods forward directly to the calculator.
 */
using System;
using System.Collections.Generic;

using Ralnotec.ConcreteDLL.Utils;
using TStirrupPartAddData = Interop.EP_ConcreteToolboxLib.SEP_StirrupPartAddData;
using TPointD = Interop.EP_ConcreteToolboxLib.SEP_Point2D;

namespace Ralnotec.ConcreteDLL
{
	[IsConst()]
	public class TStirrup
	{
		internal Interop.EP_ConcreteToolboxLib.EP_StirrupCreator Creator;
		internal Interop.EP_ConcreteToolboxLib.EP_StirrupCalcAndRes	Calculator;

		public TStirrup(TInterfaceObjectBaseContext _context)
		{
			this.Creator = _context.Calculator1D.GetStirrupCreator();
			this.Calculator = _context.Calculator1D.GetStirrupCalcAndres();
		}

		/// <summary>
		/// Bar area is derived from the diameter with CHelpUtils.BarArea, and the angle is
		/// converted from degrees to radians. The points list is converted by CF.ToPointD. The
		/// return value is (long)StirrupID, which drops any fractional part.
		/// </summary>
		public Int64 CreateStirrup(double StirrupID, double Diameter, double AngleStirrup, double DistanceOfStirrup, double StirrupFyk, List<object> ArrayPointsStirrup)
		{
			TStirrupPartAddData stirrupPartAddData = new TStirrupPartAddData();
			stirrupPartAddData.m_lComponentItemID = Convert.ToInt32(StirrupID);
			stirrupPartAddData.m_dBarDiameter = Diameter;
			stirrupPartAddData.m_dBarArea = CHelpUtils.BarArea(stirrupPartAddData.m_dBarDiameter);
			stirrupPartAddData.m_lCount = 1;
			stirrupPartAddData.m_reinfType = 450;
			stirrupPartAddData.m_BarType = 1;
			stirrupPartAddData.m_dStirrupAngle = CHelpUtils.ToRad(AngleStirrup);
			stirrupPartAddData.m_dStirrupDistanceLongitudinal = DistanceOfStirrup;
			stirrupPartAddData.m_dStirrupFyk = StirrupFyk;
			this.Creator.SetAddData4Stirrups(ref stirrupPartAddData);
			foreach (PointD item in CF.ToPointD(ArrayPointsStirrup))
				this.Creator.AddStirrupPoint(item.X, item.Y);
			if (this.Creator.CreateStirrup() == 1L)
				return (long)StirrupID;
			return 0;
		}

		/// <summary>
		/// Each element of ArrOfArrPointsStirrup is one branch, and NewBranch is called after every
		/// branch's points, including the last one.
		/// </summary>
		public Int64 CreateStirrupForTorsion(double StirrupID, double Diameter, double AngleStirrup, double DistanceOfStirrup, double StirrupFyk, List<object> ArrOfArrPointsStirrup)
		{
			TStirrupPartAddData stirrupPartAddData = new TStirrupPartAddData();
			stirrupPartAddData.m_lComponentItemID = Convert.ToInt32(StirrupID);
			stirrupPartAddData.m_dBarDiameter = Diameter;
			stirrupPartAddData.m_dBarArea = CHelpUtils.BarArea(stirrupPartAddData.m_dBarDiameter);
			stirrupPartAddData.m_lCount = 1;
			stirrupPartAddData.m_reinfType = 450;
			stirrupPartAddData.m_BarType = 1;
			stirrupPartAddData.m_dStirrupAngle = CHelpUtils.ToRad(AngleStirrup);
			stirrupPartAddData.m_dStirrupDistanceLongitudinal = DistanceOfStirrup;
			stirrupPartAddData.m_dStirrupFyk = StirrupFyk;
			this.Creator.SetAddData4Stirrups(ref stirrupPartAddData);
			foreach (object arg in ArrOfArrPointsStirrup)
			{
				// A null or non-List<object> element throws ArgumentException, but only after the
				// add data and the points of earlier branches have already been passed to the
				// creator.
				if (arg == null || !(arg is List<object> list))
				{
					throw new ArgumentException("ArrOfArrPointsStirrup contains null or doesn't contain PointArray");
				}
				foreach (PointD item in CF.ToPointD(list))
					this.Creator.AddStirrupPoint(item.X, item.Y);
				this.Creator.NewBranch();
			}
			if (this.Creator.CreateStirrupForTorsion() == 1L)
				return (long)StirrupID;
			return 0L;
		}

		public Int64 NumberOfStirrupLinks(double StirrupID, double PointCoordY = 0d, double PointCoordZ = 0d, double Angle = 0d)
		{
			// The section's Y and Z coordinates go into the toolbox point's dX and dY fields, and
			// the angle is converted from degrees to radians.
			TPointD addPoint = new TPointD()
			{
				dX = PointCoordY,
				dY = PointCoordZ
			};
			return this.Calculator.NumberOfStirrupLinks(Convert.ToInt32(StirrupID), ref addPoint, CHelpUtils.ToRad(Angle));
		}

		public void ClearTransverseSpacing()
		{
			this.Calculator.ClearTransverseSpacing();
		}

		public void AddStirrupPoint4TransverseSpacing(double dX, double dY, double lLinkID)
		{
			this.Calculator.AddStirrupPoint4TransverseSpacing(dX, dY, Convert.ToInt32(lLinkID));
		}

		public double TransverseSpacingMax()
		{
			return this.Calculator.TransverseSpacingMax();
		}
	}
}
