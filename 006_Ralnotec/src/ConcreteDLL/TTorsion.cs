using System;
using System.Collections.Generic;
using Ralnotec.ConcreteDLL.Utils;
using System.Runtime.InteropServices;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// This class provides functions needed for the torsion analysis calculation.
    /// </summary>
    [ComVisible(true)]
    public class TTorsion : TInterfaceObjectBase
    {
        internal Interop.EP_ConcreteToolboxLib.EP_SectTorsionCalcAndRes Calculator;
        internal Interop.EP_ConcreteToolboxLib.EP_TorsionCalcAndRes CalculatorGen;

        /// <summary>
        /// Generates members according to context installed in the base constructor
        /// </summary>
        protected override void RegenerateMembers()
        {
            try
            {
                // The "as" cast leaves Calculator null if the interface returned is of another
                // type.
                Calculator =
                    ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId,
                        Interop.EP_ConcreteToolboxLib.eEP_TypeResults1D.eSectTorsionResults) as
                        Interop.EP_ConcreteToolboxLib.EP_SectTorsionCalcAndRes;
                // CalculatorGen is shared and not tied to the cross-section, so the polygon
                // methods use no ids.
                CalculatorGen = ToolBoxContext.Calculator1D.GetTorsionCalcAndres();
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
                                                                                        CssId, nameof(TTorsion)));
            }
        }

        /// <summary>
		/// Sets current load force in calculator according to context installed in the base constructor
		/// </summary>
		protected override void SetLoadForce()
        {
            try
            {
                Calculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
            }
            catch
            {
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
                                                                                        CssId, nameof(TTorsion)));
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="TTorsion"/> class.
		/// </summary>
		/// <param name="_context">The context.</param>
        public TTorsion(TInterfaceObjectBaseContext _context)
            : base(_context)
        {
            RegenerateMembers();
        }


        #region Torsion

        #region Parameter Uk = h*u

        // <summary>
        // Defines Parameter_Uk for selected cross - section properties - Only for polygon cross-section
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="EffectWallThickness">The effect wall thickness</param>
        // <returns>A double.</returns>
        public double ParameterUkFromEffRectCss(double CSIndex, double EffectWallThickness)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

            // Calculate must run before each parameter getter; the result depends on the
            // cross-section set just above.
            Calculator.Calculate();
            return Calculator.ParameterUkFromEffRectCss(EffectWallThickness);
        }

        // <summary>
        // Defines Parameter Ak for selected cross - section properties - Only for polygon cross-section
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="EffectWallThickness">The effect wall thickness</param>
        // <returns>A double.</returns>
        public double ParameterAkFromEffRectCSS(double CSIndex, double EffectWallThickness)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

            Calculator.Calculate();
            return Calculator.ParameterAkFromEffRectCss(EffectWallThickness);
        }

        // <summary>
        // Defines Parameter_Uk for selected cross - section properties - Only for polygon cross-section
        // </summary>
        // <param name = "CSIndex"> Index of cross-section</param>
        // <returns>A double.</returns>
        public double ParameterUkFromTorGenCss(double CSIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

            Calculator.Calculate();
            return Calculator.ParameterUkFromTorGenCss();
        }

        // <summary>
        // Defines Parameter Ak for selected cross - section properties - Only for polygon cross-section
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <returns>A double.</returns>
        public double ParameterAkFromTorGenCss(double CSIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

            Calculator.Calculate();
            return Calculator.ParameterAkFromTorGenCss();
        }

        #endregion

        #endregion

        #region  Reinforcment for Torsion

        // <summary>
        // Returns covering from TORSION reinforcement
        // </summary>
        // <param name="CSIndex">Cross-section index</param>
        // <param name="AddTensionForce">Tension force in Mpa</param>
        // <returns>A double.</returns>
        public double AdditionalStrainReinf(double CSIndex, double AddTensionForce)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

            Calculator.Calculate();
            return Calculator.AdditionalStrainReinf(AddTensionForce);
        }

        #endregion

        #region  Polygon to torsion

        // <summary>
        // Function calculates Parameter_Uk( h * u ) from torsion polygon.
        // h : Effective wall thickness
        // u : Shortest firm circuit consist of the uncased inwards edge of all faces of sloping compression concrete.
        // </summary>
        // <param name="PolygonPoints">Torsion polygon</param>
        // <returns>A double.</returns>
        public double ParameterUkFromPolygon(List<object> PolygonPoints) //EPS_CSCH_Torsion_UFromPolygon
        {
            // The shared polygon must be reset first, or points from an earlier call would be
            // added to this polygon.
            CalculatorGen.ResetPolygon_TorsionCalcAndRes();
            foreach (PointD P in CF.ToPointD(PolygonPoints))
            {
                // The third coordinate is always 0, so the polygon is planar.
                CalculatorGen.AddPolygonPoint_TorsionCalcAndRes(P.X, P.Y, 0);
            }
            return CalculatorGen.ParameterUkFromPolygon();
        }

        

        // <summary>
        // Function calculates Ak from torsion polygon.
        // </summary>
        // <param name="PolygonPoints">Torsion polygon</param>
        // <returns>A double.</returns>
        public double ParameterAkFromPolygon(List<object> PolygonPoints) //EPS_CSCH_Torsion_AFromPolygon
        {
            CalculatorGen.ResetPolygon_TorsionCalcAndRes();
            foreach (PointD P in CF.ToPointD(PolygonPoints))
            {
                CalculatorGen.AddPolygonPoint_TorsionCalcAndRes(P.X, P.Y, 0);
            }
            return CalculatorGen.ParameterAkFromPolygon();
        }


        #endregion

        #region  ECCH_CornerCSS_EffectiveThickness polygon for Torsion

        // <summary>
        // Function return value of CssID Target
        // </summary>
        // <param name="CssIDTarget">CSS ID Target</param>
        // <param name="CssIDSource">CSS ID Source</param> // polygon
        // <returns>A long.</returns>
        public long CreateEffRectCssForTorsion(double CssIDTarget, double CssIDSource)
        { //EPS_Polygon4Torsion_DefineEffectiveCss
            // Failure returns the s_errorCssCreation sentinel rather than throwing, so callers
            // must compare against it.
            if (CalculatorGen.CreateEffRectCssForTorsion(Convert.ToInt32(CssIDTarget), Convert.ToInt32(CssIDSource)) ==
                Interop.EP_ConcreteToolboxLib.eEP_CssCreationResult.eEP_CssCreationWasSuccessful)
            {
                return (long)CssIDTarget;
            }
            return CHelpUtils.s_errorCssCreation;
        }

        // <summary>
        // Function return value of CssID Target
        // </summary>
        // <param name="CssIDTarget">CSS ID Target</param> // Note: Source ID EffectiveRectangle is not allowed
        // <param name="CssIDSource">CSS ID Source</param>
        // <param name="StirrupID">Stirrup ID</param>
        // <param name="EffectWallThickness"> The effect wall thickness</param>
        // <returns>A long.</returns>
        public long CreateGeneralCssForTorsion(double CssIDTarget, double CssIDSource, double EffectWallThickness, double StirrupID = -1)
        { //EPS_Polygon4Torsion_Generate
            // StirrupID defaults to -1; it is converted like the ids and passed on as is.
            if (CalculatorGen.CreateGeneralCssForTorsion(Convert.ToInt32(CssIDTarget), Convert.ToInt32(CssIDSource), Convert.ToInt32(StirrupID), EffectWallThickness)
                == Interop.EP_ConcreteToolboxLib.eEP_CssCreationResult.eEP_CssCreationWasSuccessful)
            {
                return (long)CssIDTarget;
            }
            return CHelpUtils.s_errorCssCreation;
        }

        // <summary>
        // Provides polygon for torsion
        // </summary>
        // <param name="CSIndex">Index of CSS source</param>
        // <param name="PolygonType">Polygon type</param>
        // <param name="StirrupID">Stirrup ID</param>
        // <param name="EffectWallThickness">The effect wall thickness</param>
        // <returns><list type="List"><item>Cartesian point</item></list></returns>
        public List<object> PolygonCssForTorsion(double CSIndex, double EffectWallThickness, double PolygonType, double StirrupID = -1)
        {
            // Index of CSS source
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), -1, false);

            Interop.EP_ConcreteToolboxLib.eEP_Polygon4TorsionType type;

            // Any value other than 1 or 2, including a fractional one, falls back to
            // eNoPolygonType.
            if (PolygonType == 0)  // eNoPolygonType = 0,
            {
                type = Interop.EP_ConcreteToolboxLib.eEP_Polygon4TorsionType.eNoPolygonType;
            }
            else if (PolygonType == 1)  // ekMaximumPolygonPoints = 1,
            {
                type = Interop.EP_ConcreteToolboxLib.eEP_Polygon4TorsionType.ekMaximumPolygonPoints;
            }
            else if (PolygonType == 2)  //  ekLongitudinalReinfPoints = 2,
            {
                type = Interop.EP_ConcreteToolboxLib.eEP_Polygon4TorsionType.ekLongitudinalReinfPoints;
            }
            else
            {
                type = Interop.EP_ConcreteToolboxLib.eEP_Polygon4TorsionType.eNoPolygonType;
            }

            int cnt = 0;

            // CssId was set by the call above; cnt gives how many points can then be read by
            // index.
            CalculatorGen.PolygonCssForTorsion(CssId, Convert.ToInt32(StirrupID) , EffectWallThickness, type, out cnt);

            List<object> ret = new List<object>();
            for (int i = 0; i < cnt; i++)
            {
                Interop.EP_ConcreteToolboxLib.SEP_Point2D p = new Interop.EP_ConcreteToolboxLib.SEP_Point2D();
                // Points are read by index 0 to cnt-1 after PolygonCssForTorsion; the assignment
                // replaces the freshly constructed point.
                p = CalculatorGen.GetPointPolygonCssForTorsion(i);
                ret.Add(new PointD(p.dX, p.dY));
            }
            return ret;
        }

        #endregion

        #region  Torsion Reinforcment

        // <summary>
        // Provides minimal longitudinal reinforcment area for torsion calculation
        // </summary>
        // <param name="CSIndex">Cross-section</param>
        // <param name="StirrupID">Stirrup ID</param>
        // <param name="StripeWidth">The stripe width</param>
        // <returns>A double.</returns>
        public double LongReinAreaForTorsion(double CSIndex, double StirrupID, double StripeWidth = 0.05)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

            // The default StripeWidth of 0.05 applies when the caller omits it.
            return CalculatorGen.LongReinAreaForTorsion(CssId, Convert.ToInt32(StirrupID), StripeWidth);
        }

        // <summary>
        // Provides minimal distance of reinforcment inside the stirrup.
        // </summary>
        // <param name="CSIndex">Cross-section</param>
        // <param name="StirrupID">Stirrup ID</param>
        // <param name="StripeWidth">The stripe width</param>
        // <returns>A double.</returns>
        public double MinDistReinfInsideStirrup(double CSIndex, double StirrupID, double StripeWidth = 0.05)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);

            return CalculatorGen.MinDistReinfInsideStirrup(CssId, Convert.ToInt32(StirrupID), StripeWidth);
        }

        #endregion
    }
}
