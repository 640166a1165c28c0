/*
 * Exposes the toolbox's plane-of-deformation and compression-zone results for one cross section as
 * callable methods. RegenerateMembers fetches the results interface for CssId from the shared 1D
 * calculator, and SetLoadForce pushes the active load into it. Each public query follows the same
 * order: it selects the section and load with SetCssIdAndLoadForceId, runs Calculate, and then
 * reads one result, so every query calls Calculate again rather than reusing an earlier result.
 * The parameterless overloads pass CHelpUtils.s_cssID_SDF_Base as both indices. Indices arrive as
 * double and are turned into Int32 by Convert.ToInt32, which rounds to the nearest value with ties
 * to even.
 */
using System;
using System.Collections.Generic;
using Ralnotec.ConcreteDLL.Utils;
using TDim = Interop.EP_ConcreteToolboxLib;
using Ralnotec.ConcreteDLL.General;
using System.Text;

namespace Ralnotec.ConcreteDLL.PlaneDeformation
{
    public class TPOD : TInterfaceObjectBase
    {
        /// <summary>
        /// Set by RegenerateMembers and declared as the concrete class, so each use below casts it
        /// to IEP_SectPODAndHeightOfCalcAndRes.
        /// </summary>
        internal TDim.EP_SectPODAndHeightOfCalcAndRes Calculator;

        #region Constructor
        /// <summary>
        /// Asks the shared 1D calculator for the POD-and-height results interface of the current
        /// CssId. Any exception from that lookup is replaced by one whose message names CssId and
        /// TPOD; the caught exception itself is not passed on.
        /// </summary>
        protected override void RegenerateMembers()
        {
            try
            {
                Calculator = (ToolBoxContext.Calculator1D as TDim.IEP_Esa1DCalculator).GetCalculationAndResultsInterface(CssId,
                                                                                                                        TDim.eEP_TypeResults1D.eEP_POD_AND_HEIGHT_OF_CSS)
                                                                                                                            as TDim.EP_SectPODAndHeightOfCalcAndRes;
            }
            catch
            {
                throw new System.Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
                                                                                                                          CssId, 
                                                                                                                          nameof(TPOD)));
            }
        }
        #endregion

        #region protected members
        /// <summary>
        /// Passes the active load in the toolbox's argument order N, My, Mz, Vy, Vz, Mx, with Mx
        /// last; reordering these arguments would silently swap components.
        /// </summary>
        protected override void SetLoadForce()
        {
            try
            {
                (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
            }
            catch
            {
                throw new System.Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
                                                                                                                          CssId,
                                                                                                                          nameof(TPOD)));
            }
        }
        #endregion

        /// <summary>
        /// Calls RegenerateMembers after the base constructor has run, so Calculator is set before
        /// any query method can be used.
        /// </summary>
        public TPOD(TInterfaceObjectBaseContext _context) : base(_context)
		{
            RegenerateMembers();
        }

        public TStructure EquilibriumPlane()
        {
            return EquilibriumPlane(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        /// <summary>
        /// Returns the three equilibrium-plane values under the keys X, Y and Z, in the order
        /// GetEquilibriumOfPlane outputs them. For example, CSIndex 2.5 and ForceIndex 3.5 become 2
        /// and 4, because Convert.ToInt32 rounds halves to even.
        /// </summary>
        public TStructure EquilibriumPlane(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            double a, b, c;
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetEquilibriumOfPlane(out a, out b, out c);
            return new TStructure("")
            {
                ["X"] = a,
                ["Y"] = b,
                ["Z"] = c
            };
        }

        /// <summary>
        /// These single-value queries differ only in the getter they read after Calculate; none of
        /// them catches exceptions, so a toolbox failure reaches the caller.
        /// </summary>
        public double CurvatureRes(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).CurvatureRes();
        }

        public double TranslationX(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).TranslationX();
        }

        public double CurvatureY(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).CurvatureY();
        }

        public double CurvatureZ(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).CurvatureZ();
        }

        public double HeightOfCompressionZone()
        {
            return HeightOfCompressionZone(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        public double HeightOfCompressionZone(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetHeightOfCompressionZone();
        }

        public double BalanceHeighCompressionZone()
        {
            return BalanceHeighCompressionZone(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        public double BalanceHeighCompressionZone(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetBalanceHeighCompressionZone();
        }

        public double LimitHeighCompressionZone()
        {
            return LimitHeighCompressionZone(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        public double LimitHeighCompressionZone(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetLimitHeighCompressionZone();
        }

        public double EffectiveHeight(double EffectiveHeightParam)
        {
            return EffectiveHeight(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, EffectiveHeightParam);
        }

        public double EffectiveHeight(double CSIndex, double ForceIndex, double EffectiveHeightParam)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetEffectHeight4Param(EffectiveHeightParam);
        }

        public double InnerLevelArm()
        {
            return InnerLevelArm(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        public double InnerLevelArm(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetInnerLevelArm();
        }

        public double AngleOfNeutralAxis()
        {
            return AngleOfNeutralAxis(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        public double AngleOfNeutralAxis(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            // The angle is passed through CHelpUtils.ToDeg before it is returned; the other
            // single-value queries return the toolbox value unchanged.
            return CHelpUtils.ToDeg((Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetAlphaOfNeutralAxis());
        }

        public double GetIntersectionPointsCount()
        {
            return GetIntersectionPointsCount(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        /// <summary>
        /// Returns the count as a double. SetCssIdAndLoadForceId sits outside the try, so its
        /// errors still propagate. Any failure in Calculate or in the count read yields 0, so a
        /// caller sees 0 both when there are no points and when the toolbox call fails.
        /// </summary>
        public double GetIntersectionPointsCount(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            try
            {
                Int32 count = 0;
                (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
                (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetCountIntersectionPoints(out count);
                return count;
            }
            catch
            {
                return 0;
            }
        }

        public List<Object> GetIntersectionPoints()
        {
            return GetIntersectionPoints(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }

        /// <summary>
        /// Reads the count and then each point by index. On any failure after the section is set it
        /// returns null, while zero points give an empty list, so callers must check for both.
        /// </summary>
        public List<Object> GetIntersectionPoints(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            try
            {
                double x, y;
                Int32 count = 0;
                List<Object> list = new List<Object>();

                (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
                (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetCountIntersectionPoints(out count);

                // Indices run from 0 to count-1; a count of 0 or less skips the loop.
                for (int i = 0; i < count; i++)
                {
                    (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetIntersectionPointOfNeuAxisWithPolygon(i, out x, out y);
                    // Coordinates are rounded to six decimals, with ties to even by default, so
                    // 1.23456789 becomes 1.234568; TensilePartOfCss and CompressivePartOfCss do
                    // not round.
                    x = Math.Round(x, 6);
                    y = Math.Round(y, 6);
                    list.Add(new PointD(x, y));
                }
                return list;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// InnerleverParam goes straight to the toolbox. CalcType is turned into eEP_InnerLeverMode
        /// by EnumEx.ConvertDouble, so the default 0 selects whichever member that helper maps 0
        /// to. InnerLeverArmPartNeg uses the same defaults.
        /// </summary>
        public double InnerLeverArmPartPos(double CSIndex, double ForceIndex, double InnerleverParam = 0.5, double CalcType = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).InnerLeverArmPartPos(InnerleverParam,
                                                        EnumEx.ConvertDouble<TDim.eEP_InnerLeverMode>(CalcType));
        }

        public double InnerLeverArmPartNeg(double CSIndex, double ForceIndex, double InnerleverParam = 0.5, double CalcType = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).InnerLeverArmPartNeg(InnerleverParam,
                                                        EnumEx.ConvertDouble<TDim.eEP_InnerLeverMode>(CalcType));
        }

        /// <summary>
        /// Follows the same pattern as the part queries, but the lever parameter defaults to 0.9
        /// instead of 0.5.
        /// </summary>
        public double InnerLevelArm4Param(double CSIndex, double ForceIndex, double InnerleverParam = 0.9, double CalcType = 0)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();
            return (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetInnerLevelArm4Param(InnerleverParam,
                                                        EnumEx.ConvertDouble<TDim.eEP_InnerLeverMode>(CalcType));
        }

        /// <summary>
        /// Collects the outline points of the tensile part in the toolbox's index order, with no
        /// rounding and no catch, so errors propagate.
        /// </summary>
        public List<Object> TensilePartOfCss(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();

            List<Object> list = new List<Object>();
            Int32 countPoints = (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetCountTensilePartOfCssPoint();
            for (int i = 0; i < countPoints; i++)
            {
                TDim.SEP_Point2D pt;
                (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetTensilePartOfCssPoint(i, out pt);
                list.Add(new PointD(pt.dX, pt.dY));
            }
            return list;
        }

        /// <summary>
        /// Mirrors TensilePartOfCss for the compressive part, using the compressive count and point
        /// getters.
        /// </summary>
        public List<Object> CompressivePartOfCss(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();

            List<Object> list = new List<Object>();
            Int32 countPoints = (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetCountCompressivePartOfCssPoint();
            for (int i = 0; i < countPoints; i++)
            {
                TDim.SEP_Point2D pt;
                (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).GetCompressivePartOfCssPoint(i, out pt);
                list.Add(new PointD(pt.dX, pt.dY));
            }
            return list;
        }

        /// <summary>
        /// Runs the general inner lever arm calculation. It selects the section and load from the
        /// input's IDs and runs Calculate. It then builds the toolbox input through
        /// XEP_InnerLeverArmInWrapper and calls the toolbox with it by ref. Finally it maps the
        /// toolbox output back through XEP_InnerLeverArmOutWrapper into the public result.
        /// </summary>
        public XEP_InnerLeverArmGeneralOut InnerLeverArmGeneral(XEP_InnerLeverArmGeneralIn input)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(input.CsID), Convert.ToInt32(input.ForceID), false);
            (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).Calculate();

            XEP_InnerLeverArmInWrapper wrp = new XEP_InnerLeverArmInWrapper();
            // Prepare overwrites every wrapper field from input, so the constructor defaults never
            // reach the toolbox on this path.
            wrp.Prepare(input);

            TDim.SEP_InnerLeverArmOut tmp;
            TDim.SEP_InnerLeverArmIn param = wrp.Convert();

            // param is passed by ref, so the toolbox may change it, but it is not read again
            // afterwards.
            tmp = (Calculator as TDim.IEP_SectPODAndHeightOfCalcAndRes).InnerLeverArmGeneral(ref param);

            XEP_InnerLeverArmOutWrapper out_data = new XEP_InnerLeverArmOutWrapper();
            out_data.Convert(tmp);

            return out_data.Create();
        }
    }
}
