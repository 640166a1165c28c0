namespace Ralnotec.ConcreteDLL
{
    using Ralnotec.ConcreteDLL.Utils;
    using Interop.EP_ConcreteToolboxLib;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Interface: EP_SectShearCalcAndRes // Calculator_Shear
    /// </summary>
    [TInterfaceObject]
    public class TShear : TInterfaceObjectBase
    {
        /// <summary>
        /// Both calculators are refreshed together in RegenerateMembers. CalculatorGen serves the
        /// force-resultant helpers, which do not depend on the section.
        /// </summary>
        internal EP_SectShearCalcAndRes Calculator;
        internal EP_GeneralCalcAndRes CalculatorGen;

        protected override void RegenerateMembers()
        {
            //Interface : IEP_Esa1DCalculator
            try
            {
                Calculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId, eEP_TypeResults1D.RD_SHEAR)
                    as EP_SectShearCalcAndRes;
                // Only the section-specific interface can fail for a section that does not exist.
                // Any failure is still reported with the same message.
                CalculatorGen = ToolBoxContext.Calculator1D.GetGeneralCalcAndRes();
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, "TShear"));
            }
        }
        protected override void SetLoadForce()
        {
            try
            {
                Calculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", CssId, "TShear"));
            }
        }

        public TShear(TInterfaceObjectBaseContext _context) : base(_context)
        {
            RegenerateMembers();
        }

        /// <summary>
        /// CalcMode is ignored. Both the section index and the force index are set to the base SDF
        /// id, so this overload always works on the base section and base load.
        /// </summary>
        public double EffectiveHeigthProjection(double CalcMode,
                      double RotAngle,
                      double EffectHeithParam)
        {
            return this.EffectiveHeigthProjection(
                CHelpUtils.s_cssID_SDF_Base,
                CHelpUtils.s_cssID_SDF_Base,
                RotAngle,
                EffectHeithParam);
        }

        public double EffectiveHeigthProjection(double CSIndex, double ForceIndex, double RotAngle, double EffectHeithParam)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            // The effective height is always computed with Vy and Vz treated independently,
            // whatever mode the caller might have wanted.
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_EFFHEIGTH_PROJ,
                eEP_ShearCalculatorWidth4ShearCalculationMode.RDCSTreatment_VxyIndependent
                );
            // RotAngle comes in degrees and is converted to radians for the toolbox.
            return Calculator.EffectiveHeigthProjection(CHelpUtils.ToRad(RotAngle), EffectHeithParam);
        }

        /// <summary>
        /// CalcMode is ignored here as well. CalcType is forwarded and ends up used for two
        /// different enums.
        /// </summary>
        public double InnerleverArmProjection(double CalcMode,
                        double RotAngle,
                        double InnerLeverParam,
                        double CalcType)
        {
            return this.InnerleverArmProjection(
                CHelpUtils.s_cssID_SDF_Base,
                CHelpUtils.s_cssID_SDF_Base,
                RotAngle,
                InnerLeverParam,
                CalcType);
        }

        /// <summary>
        /// The same double, CalcType, is cast both to the width-calculation mode and to the
        /// inner-lever mode. Its numeric value must therefore be valid in both enums.
        /// </summary>
        public double InnerleverArmProjection(double CSIndex, double ForceIndex, double RotAngle, double InnerLeverParam, double CalcType)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_INNERLEVERARM_PROJ,
                (eEP_ShearCalculatorWidth4ShearCalculationMode)CalcType
                );
            // The double is first truncated to int before the cast. For example, 1.7 becomes 1.
            return Calculator.InnerleverArmProjection(CHelpUtils.ToRad(RotAngle), InnerLeverParam, (eEP_InnerLeverMode)(int)CalcType);
        }

        /// <summary>
        /// Gets width of the cross section in direction of given point perpendicular to given planes
        /// IEP_SectShearCalcAndRes in function WidthCssGeneral (inout r_Point2DProjOnCutLinePoints : TEP_Point2D; rotAngle : double) : double;.
        /// </summary>
        /// <remarks>The function does not consider the hole in the shape !!!</remarks>
        /// <param name="WidthPointY"></param>
        /// <param name="WidthPointZ"></param>
        /// <param name="RotAngle"></param>
        /// <returns>Width of the cross section in direction of given point perpendicular to given planes</returns>
        public double WidthCssGeneral(double WidthPointY, double WidthPointZ, double RotAngle)
        {
            // This always uses the base SDF section.
            return CssDimension(CHelpUtils.s_cssID_SDF_Base, WidthPointY, WidthPointZ, RotAngle);
        }

        /// <summary>
        /// Gets width of the cross section in direction of given point perpendicular to given angle
        /// </summary>
        /// <remarks>The function does not consider the hole in the shape !!!</remarks>
        /// <param name="CSIndex">Index of cross section.</param>
        /// <param name="WidthPointY">Offset in y direction.</param>
        /// <param name="WidthPointZ">Offset in z direction</param>
        /// <param name="RotAngle">Angle in degrees (0 deg. is z axis, increments in anticlockwise) is reference for shear axis rotation.</param>
        /// <returns>Width of the cross section.</returns>
        public double CssDimension(double CSIndex, double WidthPointY, double WidthPointZ, double RotAngle)
        {
            // The point fields are named dX and dY, but they carry the y and z coordinates of the
            // section.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            SEP_Point2D point = new SEP_Point2D();
            point.dX = WidthPointY;
            point.dY = WidthPointZ;
            return Calculator.WidthCssGeneral(ref point, CHelpUtils.ToRad(RotAngle));
        }

        /// <summary>
        /// Computes value of resultant of shear forces from given shear forces in x,y,z planes.
        /// </summary>
        /// <param name="VdEy">Shear force in y direction.</param>
        /// <param name="VdEz">Shear force in z direction.</param>
        /// <returns>Resultant of shear forces.</returns>
        public double ShearForceResultant(double VdEy, double VdEz)
        {
            return CalculatorGen.ShearForceResultant(VdEy, VdEz);
        }

        public double AngleShearForceResultant(double VdEy, double VdEz)
        {
            // The toolbox returns the angle in radians, and this converts it to degrees. This
            // keeps it consistent with the degree inputs elsewhere.
            return CHelpUtils.ToDeg(CalculatorGen.AngleShearForceResultant(VdEy, VdEz));
        }

        public double InnerLeverArmPartPosProjection(double CSIndex, double ForceIndex, double RotAngle, double InnerLeverParam, double CalcType)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_INNERLEVERARM_PROJ,
                (eEP_ShearCalculatorWidth4ShearCalculationMode)CalcType
                );
            // Here the double is cast straight to the enum without the int step that
            // InnerleverArmProjection uses.
            return Calculator.InnerLeverArmPartPosProjection(CHelpUtils.ToRad(RotAngle), InnerLeverParam, (eEP_InnerLeverMode)CalcType);
        }

        public double InnerLeverArmPartNegProjection(double CSIndex, double ForceIndex, double RotAngle, double InnerLeverParam, double CalcType)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_INNERLEVERARM_PROJ,
                (eEP_ShearCalculatorWidth4ShearCalculationMode)CalcType
                );
            return Calculator.InnerLeverArmPartNegProjection(CHelpUtils.ToRad(RotAngle), InnerLeverParam, (eEP_InnerLeverMode)CalcType);
        }

        /// <summary>
        /// Computes width of cross section. This width is perpendicular to angle of the computed effective height (EffectiveHeight property) or to inner lever arm (ShearInnerlLeverArm property).
        /// </summary>
        /// <param name="CSIndex">Index of cross section.</param>
        /// <param name="ForceIndex">Index of load force.</param>
        /// <param name="TypeOfArea">Mode of treatment for Vxy shear force.</param>
        /// <returns>Width of given cross section</returns>
        public double WidthCssForShear(double CSIndex, double ForceIndex, double TypeOfArea = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            // TypeOfArea is converted through EnumEx.ConvertDouble, not through a plain cast as in
            // the lever-arm methods.
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_WIDTH_FOR_VD,
                EnumEx.ConvertDouble<eEP_ShearCalculatorWidth4ShearCalculationMode>(TypeOfArea)
                );
            return Calculator.WidthCssForShear();
        }
        public class WidthCssForShearResultSDF
        {
            public double Bw { get; set; }
            public double BwOrig { get; set; }
            public double BwLimit { get; set; }
            public bool Modified { get; set; }
        }
        /// <summary>
        /// This runs the same calculation as WidthCssForShear but returns the whole breakdown.
        /// Modified is true only when the toolbox reports RDTRUE.
        /// </summary>
        public WidthCssForShearResultSDF WidthCssForShearDetailed(double CSIndex, double ForceIndex, double TypeOfArea = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_WIDTH_FOR_VD,
                EnumEx.ConvertDouble<eEP_ShearCalculatorWidth4ShearCalculationMode>(TypeOfArea)
                );
            var resf = Calculator.WidthCssForShearDetailed();
            var res = new WidthCssForShearResultSDF {
                Bw = resf.dBw,
                BwLimit = resf.dBwLimit,
                BwOrig = resf.dBwOrig,
                Modified = resf.bModified == eEP_Bool.RDTRUE,
            };
            return res;
        }
        /// <summary>
        /// Gets position (start) of width of cross section in the point of inner lever arm.
        /// </summary>
        /// <param name="CSIndex">Index of cross section.</param>
        /// <param name="ForceIndex">Index of load force.</param>
        /// <param name="TypeOfArea">Mode of treatment for Vxy shear force.</param>
        /// <returns>Point in cross section.</returns>
        public PointD PositionWidthCssForShear(double CSIndex, double ForceIndex, double TypeOfArea = 0)
        {
            // The position is read after an RDCS_POSITION_WIDTH_FOR_VD calculation, not the width
            // calculation. Reading it after a different calculation type would return results that
            // do not belong to this request.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_POSITION_WIDTH_FOR_VD,
                EnumEx.ConvertDouble<eEP_ShearCalculatorWidth4ShearCalculationMode>(TypeOfArea)
                );
            double yVal;
            double zVal;
            // The y and z coordinates come back through out parameters and are packed into a
            // PointD in the same order.
            Calculator.PositionWidthCssForShear2(out yVal, out zVal);
            return new PointD(yVal, zVal);
        }
        public IList<PointD> GetWidthCssForShearCutPoints(double CSIndex, double ForceIndex, double TypeOfArea = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            // The mode is kept in a local because the count and each point must be queried with
            // the same mode that was used in the calculation.
            eEP_ShearCalculatorWidth4ShearCalculationMode CalcType = EnumEx.ConvertDouble<eEP_ShearCalculatorWidth4ShearCalculationMode>(TypeOfArea);
            Calculator.Calculate(
                eEP_ShearCalcType.RDCS_POSITION_WIDTH_FOR_VD,
                CalcType
                );
            // The count is a long while the index is an int. A count of zero gives an empty list.
            long nPointCount = Calculator.GetWidthCssForShearCutPointsCount(CalcType);
            List<PointD> result = new List<PointD>();
            for (int i = 0; i < nPointCount; i++)
            {
                SEP_Point2D tPoints2D = Calculator.GetWidthCssForShearCutPoint(CalcType, i);
                result.Add(tPoints2D.Convert());
            }
            return result;
        }
    }
}
