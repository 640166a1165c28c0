/*
 * Drives the toolbox stirrup calculator for stirrup zones along a member. ClearStirrupZones resets
 * the calculator, and CreateStirrupZone registers shape and position items and then the zone
 * itself. StirrupsAroundSection and StirrupsCharInSection evaluate stirrups near a position
 * Xsection within DeltaL and DeltaR and convert the results for the SDF side. Load forces play no
 * part, so SetLoadForce is empty. The calculator is fetched in RegenerateMembers, which the
 * constructor calls.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Ralnotec.ConcreteDLL;
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

using TArrayOfShapeOfStirrupItems = System.Collections.Generic.List<object>;
using TArrayOfPositionOfStirrupItems = System.Collections.Generic.List<object>;
using TArrayOfStirrupsAroundSectionItems = System.Collections.Generic.List<object>;
namespace Ralnotec.ConcreteDLL
{
	[IsConst()]
	public class TStirrupAsw : TInterfaceObjectBase
	{
		internal EP_StirrupCalculatorCalcAndRes Calculator;

		protected override void RegenerateMembers()
		{
			this.Calculator = this.ToolBoxContext.Calculator1D.GetStirrupCalculatorCalcAndRes();
		}

		protected override void SetLoadForce()
		{
		}

		public TStirrupAsw(TInterfaceObjectBaseContext _context): base(_context)
		{
			this.RegenerateMembers();
		}

		public string ClearStirrupZones()
		{
			// The returned message is fixed and does not depend on what
			// PrepareStirrupCalculatorCalcAndRes did.
			this.Calculator.PrepareStirrupCalculatorCalcAndRes();
			return "All zones were cleared";
		}

		public int CreateStirrupZone(double ZoneID, double Xbeg, double Xend, double NumberOfStirrupLinks, TArrayOfShapeOfStirrupItems ShapeOfStirrup, TArrayOfPositionOfStirrupItems PositionOfStirrup, double Fywk, double Angle4AutoStirrupLinks, double PointX4AutoStirrupLinks, double PointY4AutoStirrupLink)
		{
			// Each element is cast with 'as', so an element of another type becomes null and its
			// Convert call throws NullReferenceException. Shape and position items are added to
			// the calculator before CreateStirrupZone is called, and the calculator's return value
			// is passed back unchanged.
			foreach (object obj5 in ShapeOfStirrup)
			{
				TShapeOfStirrupItem tShapeOfStirrupItem = obj5 as TShapeOfStirrupItem;
				SEP_ShapeOfStirrupItem nativeValue = tShapeOfStirrupItem.Convert();
				this.Calculator.AddShapeOfStirrupItem(ref nativeValue);
			}
			foreach (object obj4 in PositionOfStirrup)
			{
				TPositionOfStirrupItem tPositionOfStirrupItem = obj4 as TPositionOfStirrupItem;
				var nativeValue = tPositionOfStirrupItem.Convert();
				this.Calculator.AddPositionOfStirrupItem(ref nativeValue);
			}
			TCreateStirrupZoneData createStirrupZoneData = new TCreateStirrupZoneData(Fywk, Convert.ToInt32(NumberOfStirrupLinks), Xbeg, Xend, Convert.ToInt32(ZoneID), Angle4AutoStirrupLinks, PointX4AutoStirrupLinks, PointY4AutoStirrupLink);
			{
				var nativeValue = createStirrupZoneData.Convert();
				return this.Calculator.CreateStirrupZone(ref nativeValue);
			}
		}

		public List<object> StirrupsAroundSection(double Xsection, double DeltaL, double DeltaR, double ZoneID)
		{
			TArrayOfStirrupsAroundSectionItems arrayOfStirrupsAroundSectionItems = new TArrayOfStirrupsAroundSectionItems();
			// The calculation returns the item count, and items are then read by index from 0 to
			// count - 1. A count of 0 or less gives an empty list.
			int num = this.Calculator.DoCalculateStirrupsAroundSection(Xsection, DeltaL, DeltaR, Convert.ToInt32(ZoneID));
			for (int _index = 0; _index < num; _index++)
			{
				this.Calculator.GetStirrupsAroundSectionItem(_index, out SEP_StirrupsAroundSectionItem stirrupsAroundSectionItem);
				TStirrupsAroundSectionItem tStirrupsAroundSectionItem = new TStirrupsAroundSectionItem(stirrupsAroundSectionItem);
				arrayOfStirrupsAroundSectionItems.Add(tStirrupsAroundSectionItem.ConvertSDF());
			}
			return arrayOfStirrupsAroundSectionItems;
		}

		public TStructure StirrupsCharInSection(double Xsection, double DeltaL, double DeltaR, double ZoneID, double CalcMethod = 0d, double IsisFirstOrLastSection = 0d)
		{
			// CalcMethod is turned into eEP_StirrupCalculatorMode by EnumEx.ConvertDouble.
			// IsisFirstOrLastSection is cast to int, which truncates, so 0.9 becomes 0.
			this.Calculator.GetStirrupsCharInSection(Xsection, DeltaL, DeltaR, Convert.ToInt32(ZoneID),
			                                         EnumEx.ConvertDouble<eEP_StirrupCalculatorMode>(CalcMethod), (int)IsisFirstOrLastSection, out SEP_StirrupsCharInSection stirrupsCharInSection);
			TStirrupsCharInSection tStirrupsCharInSection = new TStirrupsCharInSection(stirrupsCharInSection);
			return tStirrupsCharInSection.ConvertSDF();
		}
	}
}
