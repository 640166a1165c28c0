/*
 * Runs region calculations on a concrete cross section through a calculator that the
 * one-dimensional calculator supplies for the current CssId. Each public method follows the same
 * order. It first selects the cross section and load force with SetCssIdAndLoadForceId. It then
 * packs a cut-line stripe, a centre move and a rotation into Calculate4DataInternal. Finally it
 * reads results from Calculator using the same eEP_CSCHRegionCalcType. The whole-section methods
 * describe the full section with infinite stripe widths on both sides of a zero-angle cut line
 * through the origin. All methods share the single Calculator field, which RegenerateMembers sets.
 */
namespace Ralnotec.ConcreteDLL
{
    using Ralnotec.ConcreteDLL.Utils;
    using Interop.EP_ConcreteToolboxLib;
    using System;
    using System.Collections.Generic;

    [TInterfaceObject]
    public class TRegionData : TInterfaceObjectBase
    {
        /// <summary>
        /// Assigned with an "as" cast in RegenerateMembers, so it is null when the returned
        /// interface is not an EP_SectRegionDataCalcAndRes; every calculation and result read goes
        /// through it.
        /// </summary>
        internal EP_SectRegionDataCalcAndRes Calculator;

        /// <summary>
        /// Fetches the region-data interface for the current CssId; any failure is replaced by a
        /// generic exception naming that CssId.
        /// </summary>
        protected override void RegenerateMembers()
        {
            //Interface : IEP_Esa1DCalculator
            try
            {
                Calculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId, eEP_TypeResults1D.RD_CSCH_RESULTS)
                    as EP_SectRegionDataCalcAndRes;
            }
            catch
            {
                // The caught exception is dropped, so only CssId and the class name reach the
                // caller.
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, "TRegionData"));
            }
        }

        /// <summary>
        /// Passes the six components of ActLoadForce positionally in the order N, My, Mz, Vy, Vz,
        /// Mx, so this order has to match the calculator's parameter order.
        /// </summary>
        protected override void SetLoadForce()
        {
            try
            {
                Calculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, "TRegionData"));
            }
        }

        /// <summary>
        /// Fetching the calculator here means Calculator is set before any public method can use
        /// it.
        /// </summary>
        public TRegionData(TInterfaceObjectBaseContext _context) : base(_context)
        {
            RegenerateMembers();
        }

        /// <summary>
        /// Convert.ToInt32 rounds CSIndex to the nearest integer, with halves going to even: 2.5
        /// gives 2 and 3.5 gives 4. The centre move and rotation are fixed at zero for this
        /// reinforcement list.
        /// </summary>
        public List<object> RegionArrayOfReinforcement(double CSIndex, double AngleCutLine, double StripeWidthAboveCutLine, double StripeWidthUnderCutLine, double CoordYCutLine = 0.0, double CoordZCutLine = 0.0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            // The same calcType must be used for Calculate and for the size and item reads below,
            // so that the results come from this run.
            eEP_CSCHRegionCalcType calcType = eEP_CSCHRegionCalcType.RDCS_REINF_ARRAY;
            Calculate4DataInternal(
                AngleCutLine, StripeWidthAboveCutLine, StripeWidthUnderCutLine,
                CoordYCutLine, CoordZCutLine,
                0.0, 0.0,
                0.0,
                calcType
                );
            List<object> result = new List<object>();
            // Each item is wrapped in TArrayOfReinforcementItem and converted with ConvertSDF; an
            // empty region yields an empty list.
            for (int i = 0; i < Calculator.GetArrayOfReinforcementSize(calcType); i++)
                result.Add(new TArrayOfReinforcementItem(Calculator.GetArrayOfReinforcement(i, calcType)).ConvertSDF());
            return result;
        }

        public List<object> ArrayOfReinforcement(double CSIndex)
        {
            // Selects the whole section: angle 0, a positive infinite width above the line, a
            // negative infinite width below it, and CoordZCutLine left at its default of 0.
            return this.RegionArrayOfReinforcement(
                CSIndex,
                0, //AngleCutLine
                CHelpUtils.s_infiniteStripeWidth, //StripeWidthAboveCutLine
                -CHelpUtils.s_infiniteStripeWidth, //StripeWidthUnderCutLine
                0 //CoordYCutLine
                );
        }

        #region Individual evaluation

        /// <summary>
        /// Computes of geometrical characteristics for given CSS. The evaluation is defined by given plane
        /// that make a decomposition of CSS. Along this plane the new shape is created in the area of CSS. 
        /// The geometrical charakteristics are computed for the created shape.
        /// </summary>
        /// <remarks>Only one geometrical plane can be defined each time. For more geometrical planes the repeatative call of this method is needed.</remarks>
        /// <param name="CSIndex">Cross Section.</param>
        /// <param name="AngleCutLine">Plane direction in degrees (0 deg. is z axis, increments in anticlockwise).</param>
        /// <param name="CoordYCutLine">Offset in y direction.</param>
        /// <param name="CoordZCutLine">Offset in z direction.</param>
        /// <param name="StripeWidthAboveCutLine">Stripe Width above the plane.</param>
        /// <param name="StripeWidthUnderCutLine">Stripe Width beneath the plane.</param>
        /// <returns>Geometrical properties.</returns>
        public TStructure RegionCharacteristicCon(double CSIndex, double AngleCutLine = 0, double CoordYCutLine = 0, double CoordZCutLine = 0, double StripeWidthAboveCutLine = 0, double StripeWidthUnderCutLine = 0, double CSCH_dy_Center = 0, double CSCH_dz_Center = 0, double CSCH_alfa_rotation = 0)
        {
            // Concrete characteristics of the stripe, with the load force set to s_cssID_SDF_Base
            // and the flag true.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            eEP_CSCHRegionCalcType calcType = eEP_CSCHRegionCalcType.RDCS_CONCRETE;
            Calculate4DataInternal(
                AngleCutLine, StripeWidthAboveCutLine, StripeWidthUnderCutLine,
                CoordYCutLine, CoordZCutLine,
                CSCH_dy_Center, CSCH_dz_Center,
                CSCH_alfa_rotation,
                calcType
                );
            return CHelpUtils.GenerateResult(Calculator.GetRegionCSCH(calcType));
        }

        public TStructure RegionCharacteristicReinf(double CSIndex, double AngleCutLine = 0, double CoordYCutLine = 0.0, double CoordZCutLine = 0.0, double StripeWidthAboveCutLine = 0, double StripeWidthUnderCutLine = 0, double CSCH_dy_Center = 0, double CSCH_dz_Center = 0, double CSCH_alfa_rotation = 0)
        {
            // Unlike the other methods, this passes load force -1 and the flag false.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), -1, false);
            eEP_CSCHRegionCalcType calcType = eEP_CSCHRegionCalcType.RDCS_REINF;
            Calculate4DataInternal(
                AngleCutLine, StripeWidthAboveCutLine, StripeWidthUnderCutLine,
                CoordYCutLine, CoordZCutLine,
                CSCH_dy_Center, CSCH_dz_Center,
                CSCH_alfa_rotation,
                calcType
                );
            return CHelpUtils.GenerateResult(Calculator.GetRegionCSCH(calcType));
        }
        #endregion

        #region Global properties
        /// <summary>
        /// Whole-section concrete characteristics; only the centre move and rotation come from the
        /// caller, and the stripe is fixed to span the full section.
        /// </summary>
        public TStructure CssCharacteristicCon(double CSIndex, double CSCH_dy_Center = 0, double CSCH_dz_Center = 0, double CSCH_alfa_rotation = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            eEP_CSCHRegionCalcType calcType = eEP_CSCHRegionCalcType.RDCS_CONCRETE;
            Calculate4DataInternal(
                0, CHelpUtils.s_infiniteStripeWidth, -CHelpUtils.s_infiniteStripeWidth,
                0.0, 0.0,
                CSCH_dy_Center, CSCH_dz_Center,
                CSCH_alfa_rotation,
                calcType
                );
            return CHelpUtils.GenerateResult(Calculator.GetRegionCSCH(calcType));
        }

        public TStructure CssCharacteristicReinf(double CSIndex, double CSCH_dy_Center = 0, double CSCH_dz_Center = 0, double CSCH_alfa_rotation = 0)
        {
            // Same whole-section stripe as CssCharacteristicCon, but RDCS_REINF reads the
            // reinforcement characteristics.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            eEP_CSCHRegionCalcType calcType = eEP_CSCHRegionCalcType.RDCS_REINF;
            Calculate4DataInternal(
                0, CHelpUtils.s_infiniteStripeWidth, -CHelpUtils.s_infiniteStripeWidth,
                0.0, 0.0,
                CSCH_dy_Center, CSCH_dz_Center,
                CSCH_alfa_rotation,
                calcType
                );
            return CHelpUtils.GenerateResult(Calculator.GetRegionCSCH(calcType));
        }

        public TStructure RegionCharacteristicTransf(double CSIndex, double AngleCutLine = 0, double CoordYCutLine = 0, double CoordZCutLine = 0, double StripeWidthAboveCutLine = 0, double StripeWidthUnderCutLine = 0, double CSCH_dy_Center = 0, double CSCH_dz_Center = 0, double CSCH_alfa_rotation = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            // RDCS_TRANSFORM runs the caller's stripe with the transform calculation type and
            // reads GetRegionCSCH for that type.
            eEP_CSCHRegionCalcType calcType = eEP_CSCHRegionCalcType.RDCS_TRANSFORM;
            Calculate4DataInternal(
                AngleCutLine, StripeWidthAboveCutLine, StripeWidthUnderCutLine,
                CoordYCutLine, CoordZCutLine,
                CSCH_dy_Center, CSCH_dz_Center,
                CSCH_alfa_rotation,
                calcType
                );
            return CHelpUtils.GenerateResult(Calculator.GetRegionCSCH(calcType));
        }
        #endregion

        /// <summary>
        /// The parameter order here (angle, stripe widths, then cut-line coordinates) differs from
        /// the public methods, which take coordinates before widths, so callers must map arguments
        /// by position with care.
        /// </summary>
        private void Calculate4DataInternal(
            double AngleCutLine, double StripeWidthAboveCutLine, double StripeWidthUnderCutLine,
            double CoordYCutLine, double CoordZCutLine,
            double CSCH_dy_Center, double CSCH_dz_Center,
            double CSCH_alfa_rotation,
            eEP_CSCHRegionCalcType calcType
        )
        {
            var input = new SEP_RegionCalcInput();
            // Only the cut-line angle goes through CHelpUtils.ToRad; the public doc comment gives
            // it in degrees, while CSCH_alfa_rotation is stored exactly as given.
            input.dStripeDirAngle = CHelpUtils.ToRad(AngleCutLine);
            // The width above the line is the maximum stripe dimension and the width below is the
            // minimum, which is why the whole-section calls pass a negative infinite width below.
            input.dStripeDimMax = StripeWidthAboveCutLine;
            input.dStripeDimMin = StripeWidthUnderCutLine;
            input.dStripeCenterY = CoordYCutLine;
            input.dStripeCenterZ = CoordZCutLine;
            input.dMoveY = CSCH_dy_Center;
            input.dMoveZ = CSCH_dz_Center;
            input.dAlfaRotation = CSCH_alfa_rotation;
            // The input struct is passed by ref. Results are then read per calcType through
            // GetRegionCSCH or the reinforcement-array getters.
            Calculator.Calculate(ref input, calcType);
        }
    }
}
