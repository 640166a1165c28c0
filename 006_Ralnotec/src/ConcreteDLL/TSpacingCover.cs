/*
 * Wraps the toolbox spacing-and-cover calculator for one cross-section and exposes cover and
 * bar-spacing queries that take double arguments. Each public query selects the section and load
 * force with SetCssIdAndLoadForceId and fills a TReinfSpacingAndCoverInput with a calculation type
 * and its sub-input. It then runs Calculate and reads the result from the same Calculator. Numeric
 * codes are mapped to toolbox enums by the Convert* helpers, and an unrecognised code falls to a
 * default member. The constructor calls RegenerateMembers to fetch the calculator for the current
 * CssId, and SetLoadForce pushes ActLoadForce into it.
 */
using System;

using Ralnotec.ConcreteDLL.Utils;
using TReinfSpacingAndCoverInput = Interop.EP_ConcreteToolboxLib.SEP_ReinfSpacingAndCoverInput;
using TReinfSpacingInfoInput = Interop.EP_ConcreteToolboxLib.SEP_ReinfSpacingInfoInput;
using eSpacingDistanceExtreme = Interop.EP_ConcreteToolboxLib.eEP_SpacingDistanceExtreme;
using eSpacingDistanceType = Interop.EP_ConcreteToolboxLib.eEP_SpacingDistanceType;
using eMaxSpacingReinfType = Interop.EP_ConcreteToolboxLib.eEP_MaxSpacingReinfType;
using eDirSpacingReinfType = Interop.EP_ConcreteToolboxLib.eEP_DirSpacingReinfType;
using eSpacingAndCoverCalcType = Interop.EP_ConcreteToolboxLib.eEP_SpacingAndCoverCalcType;
using eCoverReinfIndex = Interop.EP_ConcreteToolboxLib.eEP_CoverReinfIndex;
namespace Ralnotec.ConcreteDLL
{
	[IsConst()]
	public class TSpacingCover : TInterfaceObjectBase
	{
		/// <summary>
		/// Set by RegenerateMembers with an 'as' cast, so it is null if the returned interface is
		/// not of this type.
		/// </summary>
		internal Interop.EP_ConcreteToolboxLib.EP_SectReinfSpacingAndCoverCalcAndRes Calculator;

		protected override void RegenerateMembers()
		{
			try
			{
				// Any exception from the lookup is replaced by a generic message naming CssId and
				// this class, and the original exception is not kept as an inner exception.
				this.Calculator = this.ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(this.CssId,
				    Interop.EP_ConcreteToolboxLib.eEP_TypeResults1D.eEP_SpacingAndCover) as Interop.EP_ConcreteToolboxLib.EP_SectReinfSpacingAndCoverCalcAndRes;
			}
			catch
			{
				throw new System.Exception(
				    string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
				                  this.CssId, nameof(TSpacingCover)));
			}
		}

		protected override void SetLoadForce()
		{
			try
			{
				// Components are passed in the order N, My, Mz, Vy, Vz, Mx, with torsion last,
				// which must match the calculator's parameter order.
				this.Calculator.SetLoadForces(this.ActLoadForce.N, this.ActLoadForce.My, this.ActLoadForce.Mz, this.ActLoadForce.Vy, this.ActLoadForce.Vz, this.ActLoadForce.Mx);
			}
			catch
			{
				throw new System.Exception(
				    string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
				                  this.CssId, nameof(TSpacingCover)));
			}
		}

		public TSpacingCover(TInterfaceObjectBaseContext _context): base(_context)
		{
			this.RegenerateMembers();
		}

		public double CoverReinf(double CSIndex, double DirAngle, double BarIndex = -1d)
		{
			// The load force id is fixed to CHelpUtils.s_cssID_SDF_Base with the flag true, while
			// spacing queries pass the caller's ForceIndex with false. Convert.ToInt32 rounds half
			// to even, so a CSIndex of 2.5 selects section 2.
			this.SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
			TReinfSpacingAndCoverInput reinfSpacingAndCoverInput = new TReinfSpacingAndCoverInput();
			reinfSpacingAndCoverInput.coverInput = new Interop.EP_ConcreteToolboxLib.SEP_ReinfCoverInput();
			reinfSpacingAndCoverInput.spacingAndCoverCalcType = eSpacingAndCoverCalcType.eEP_CoverCalc;
			// DirAngle is given in degrees and converted with CHelpUtils.ToRad before it reaches
			// the toolbox.
			reinfSpacingAndCoverInput.coverInput.dirAngle = CHelpUtils.ToRad(DirAngle);
			// The default -1 asks for cover with no specific bar. Any other value, such as 3,
			// selects the bar type and sets barIndex to 3.
			if (BarIndex == -1d)
			{
				reinfSpacingAndCoverInput.coverInput.coverReinfType = eCoverReinfIndex.eEP_CoverReinfIndex_None;
			}
			else
			{
				reinfSpacingAndCoverInput.coverInput.coverReinfType = eCoverReinfIndex.eEP_CoverReinfIndex_Bar;
				reinfSpacingAndCoverInput.coverInput.barIndex = Convert.ToInt32(BarIndex);
			}
			TReinfSpacingAndCoverInput calculateInput = reinfSpacingAndCoverInput;
			// Calculate must run before CoverReinf, which reads the cover for the direction and
			// bar held in coverInput.
			this.Calculator.Calculate(ref calculateInput);
			return this.Calculator.CoverReinf(ref reinfSpacingAndCoverInput.coverInput);
		}

		/// <summary>
		/// Uses the crack max-spacing calculation type instead of the plain spacing type and always
		/// requests the maximum extreme with the minimal distance type. It builds its own input and
		/// calls the five-argument SpacingReinf directly.
		/// </summary>
		public double MaxSpacingReinfCrack(double CSIndex, double ForceIndex, double ReinfType = 0d, double DirType = 0d)
		{
			TReinfSpacingAndCoverInput reinfSpacingAndCoverInput = new TReinfSpacingAndCoverInput();
			reinfSpacingAndCoverInput.spacingInput = new Interop.EP_ConcreteToolboxLib.SEP_ReinfSpacingInput();
			reinfSpacingAndCoverInput.spacingAndCoverCalcType = eSpacingAndCoverCalcType.eEP_CrackMaxSpacingCalc;
			reinfSpacingAndCoverInput.spacingInput.spacingReinfType = ConvertMaxSpacingReinfType(ReinfType);
			reinfSpacingAndCoverInput.spacingInput.dirSpacingReinfType = ConvertDirSpacingReinfType(DirType);
			return this.SpacingReinf(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex),
			                    eSpacingDistanceExtreme.eEP_SpacingExtreme_Max, eSpacingDistanceType.eEP_SpacingDistance_Minimal,
			                    reinfSpacingAndCoverInput);
		}

		public double MaxSpacingReinf(double CSIndex, double ForceIndex, double ReinfType = 0d, double DirType = 0d)
		{
			// Extreme is fixed to Max and distance type to Minimal; only the reinforcement and
			// direction codes vary.
			return this.SpacingReinf(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), eSpacingDistanceExtreme.eEP_SpacingExtreme_Max, ConvertMaxSpacingReinfType(ReinfType), ConvertDirSpacingReinfType(DirType), eSpacingDistanceType.eEP_SpacingDistance_Minimal);
		}

		public double MinSpacingReinf(double CSIndex, double ForceIndex, double ReinfType = 0d, double DirType = 0d)
		{
			// Same as MaxSpacingReinf except that the extreme is fixed to Min.
			return this.SpacingReinf(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), eSpacingDistanceExtreme.eEP_SpacingExtreme_Min, ConvertMaxSpacingReinfType(ReinfType), ConvertDirSpacingReinfType(DirType), eSpacingDistanceType.eEP_SpacingDistance_Minimal);
		}

		/// <summary>
		/// Every option comes from a code. All defaults of 0 give the Max extreme, the Minimal
		/// distance type, and None for reinforcement and direction.
		/// </summary>
		public double ReinfSpacingInfo(double CSIndex, double ForceIndex, double ReinfType = 0d, double DirType = 0d, double ExtremeType = 0d, double DistanceType = 0d)
		{
			return this.SpacingReinf(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), ConvertSpacingDistanceExtreme(ExtremeType), ConvertMaxSpacingReinfType(ReinfType), ConvertDirSpacingReinfType(DirType), ConvertSpacingDistanceType(DistanceType));
		}

		private double SpacingReinf(int cSIndex, int forceIndex, eSpacingDistanceExtreme minMaxType, eMaxSpacingReinfType reinfType, eDirSpacingReinfType dirType, eSpacingDistanceType distanceType)
		{
			TReinfSpacingAndCoverInput reinfSpacingAndCoverInput = new TReinfSpacingAndCoverInput();
			reinfSpacingAndCoverInput.spacingInput = new Interop.EP_ConcreteToolboxLib.SEP_ReinfSpacingInput();
			reinfSpacingAndCoverInput.spacingAndCoverCalcType = eSpacingAndCoverCalcType.eEP_SpacingCalc;
			reinfSpacingAndCoverInput.spacingInput.spacingReinfType = reinfType;
			reinfSpacingAndCoverInput.spacingInput.dirSpacingReinfType = dirType;
			return this.SpacingReinf(cSIndex, forceIndex, minMaxType, distanceType, reinfSpacingAndCoverInput);
		}

		/// <summary>
		/// Shared path for all spacing queries. It selects the section and load force, runs
		/// Calculate with the prepared input, then asks ReinfSpacingInfo for the chosen extreme and
		/// distance type and returns its m_retVal.
		/// </summary>
		private double SpacingReinf(int cSIndex, int forceIndex, eSpacingDistanceExtreme minMaxType, eSpacingDistanceType distanceType, TReinfSpacingAndCoverInput addData)
		{
			this.SetCssIdAndLoadForceId(cSIndex, forceIndex, false);
			this.Calculator.Calculate(ref addData);
			TReinfSpacingInfoInput reinfSpacingInfoInput = new TReinfSpacingInfoInput();
			reinfSpacingInfoInput.m_extremeType = minMaxType;
			reinfSpacingInfoInput.m_spacingType = distanceType;
			return this.Calculator.ReinfSpacingInfo(ref reinfSpacingInfoInput).m_retVal;
		}

		/// <summary>
		/// Codes are compared exactly: 1 is crack, 2 is bond and 3 is combination. Any other value,
		/// including 0 or 1.5, maps to None.
		/// </summary>
		private eMaxSpacingReinfType ConvertMaxSpacingReinfType(double reinfType)
		{
			if (reinfType == 1d)
				return eMaxSpacingReinfType.eEP_MaxSpacingReinfType_Crack;
			if (reinfType == 2d)
				return eMaxSpacingReinfType.eEP_MaxSpacingReinfType_Bond;
			if (reinfType == 3d)
				return eMaxSpacingReinfType.eEP_MaxSpacingReinfType_Combination;
			return eMaxSpacingReinfType.eEP_MaxSpacingReinfType_None;
		}

		/// <summary>
		/// 1 maps to minimum distance and 2 to the minimum column/row component distance; anything
		/// else maps to None.
		/// </summary>
		private eDirSpacingReinfType ConvertDirSpacingReinfType(double dirType)
		{
			if (dirType == 1d)
				return eDirSpacingReinfType.eEP_DirSpacingReinfType_SpacingUsingMinDist;
			if (dirType == 2d)
				return eDirSpacingReinfType.eEP_DirSpacingReinfType_SpacingUsingMinColRowComponentDistance;
			return eDirSpacingReinfType.eEP_DirSpacingReinfType_None;
		}

		/// <summary>
		/// Only exactly 0 maps to Max; every other value, including negatives, maps to Min.
		/// </summary>
		private eSpacingDistanceExtreme ConvertSpacingDistanceExtreme(double minMaxType)
		{
			if (minMaxType == 0d)
				return eSpacingDistanceExtreme.eEP_SpacingExtreme_Max;
			return eSpacingDistanceExtreme.eEP_SpacingExtreme_Min;
		}

		/// <summary>
		/// Only exactly 0 maps to Minimal; any other value maps to ColRow.
		/// </summary>
		private eSpacingDistanceType ConvertSpacingDistanceType(double distanceType)
		{
			if (distanceType == 0d)
				return eSpacingDistanceType.eEP_SpacingDistance_Minimal;
			return eSpacingDistanceType.eEP_SpacingDistance_ColRow;
		}
	}
}
