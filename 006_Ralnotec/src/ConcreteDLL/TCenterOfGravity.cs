using System;
using System.Drawing;
using Ralnotec.ConcreteDLL.Utils;
using System.Runtime.InteropServices;
using static Ralnotec.ConcreteDLL.ConcreteDLL;

namespace Ralnotec.ConcreteDLL
{
    // <summary>
    // This class provides functions for CenterOfGravity calculation
    // </summary>
    [ComVisible(true)]
    public class TCenterOfGravity : TInterfaceObjectBase
    {
        /// <summary>
        /// X and Y are overwritten by every getter call and read back by GenerateResult, so one
        /// instance cannot serve overlapping calls from several threads.
        /// </summary>
        private double X;
        private double Y;

        /// <summary>
        /// Both calculators are bound to the CssId current at RegenerateMembers time; they must be
        /// rebuilt whenever the cross-section changes.
        /// </summary>
        internal Interop.EP_ConcreteToolboxLib.EP_SectCharacteristicCalcAndRes SectCharsCalculator;
        internal Interop.EP_ConcreteToolboxLib.EP_GeneralCalcAndRes GeneralCalculator;

        // <summary>
        // Generates members according to context installed in the base constructor
        // </summary>
        protected override void RegenerateMembers()
        {
            try
            {
                // The "as" cast gives null, not an exception, if the interface returned is of
                // another type, so a null here only fails later at first use.
                SectCharsCalculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(CssId,
                        Interop.EP_ConcreteToolboxLib.eEP_TypeResults1D.eSectCharacteristicResults) as
                        Interop.EP_ConcreteToolboxLib.EP_SectCharacteristicCalcAndRes;
                GeneralCalculator = ToolBoxContext.Calculator1D.GetGeneralCalcAndRes();
            }
            catch
            {
                // Any failure, including a missing Calculator1D, is reported as an uncreated
                // cross-section; the original exception is discarded.
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
                                                  CssId, nameof(TCenterOfGravity)));
            }
        }

        // <summary>
        // Sets current load force in calculator according to context installed in the base constructor
        // </summary>
        protected override void SetLoadForce()
        {
            try
            {
                // Argument order is N, My, Mz, Vy, Vz, Mx, with torsion Mx last; reordering
                // silently swaps the load components passed to the engine.
                SectCharsCalculator.SetLoadForces(ActLoadForce.N, ActLoadForce.My, ActLoadForce.Mz, ActLoadForce.Vy, ActLoadForce.Vz, ActLoadForce.Mx);
            }
            catch
            {
                // The same message as in RegenerateMembers, because a calculator that was never
                // obtained is the usual cause of failure here.
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}",
                            CssId, nameof(TCenterOfGravity)));
            }
        }

        // <summary>
        //The main constructor.
        // </summary>
        // <param name="_context">The context.</param>
        public TCenterOfGravity(TInterfaceObjectBaseContext _context)
            : base(_context)
        {
            // The base constructor runs before this one, so the calculators are only filled here;
            // no getter may be called before construction ends.
            RegenerateMembers();
        }

        // <summary>
        // Centre of Gravity (CoG) of selected cross-section shape
        // </summary>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure Outline() //EP_GeneralCalcAndRes,GetGravityCenterOfPolygon
        {
            // Outline always uses the base cross-section id, with no load case chosen.
            return GetGravityCenterOfPolygon(CHelpUtils.s_cssID_SDF_Base);
        }

        // <summary>
        // Centre of Gravity (CoG) of selected cross-section shape
        // </summary>
        // <param name = "CSIndex">Index of cross-section</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure GetGravityCenterOfPolygon(double CSIndex) //EP_GeneralCalcAndRes,GetGravityCenterOfPolygon
        {
            // Convert.ToInt32 rounds to the nearest even integer, so 2.5 gives 2 and 3.5 gives 4.
            // The trailing true is passed only by geometry-only calls, which take no force index.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex),
                            CHelpUtils.s_cssID_SDF_Base, true);
            // The polygon centre comes from the general calculator, not from SectCharsCalculator,
            // so it does not depend on the load forces.
            GeneralCalculator.GetGravityCenterOfPolygon(out X, out Y);
            // GenerateResult reads the X and Y fields just written by the out parameters, so it
            // must be called after the getter.
            return GenerateResult();
        }

        //eConcCompressionArea = 0                   //Oblast betonu tlakove
        // <summary>
        // Centre of Gravity (CoG) of concrete compression area
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedConcrete(CharType CharType) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // CharType is ignored: the base id serves as both cross-section and force index, with
            // zero offset and zero rotation.
            return CompressedConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, 0, 0, 0);
        }

        // <summary>
        // Centre of Gravity (CoG) of concrete compression area
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedConcrete(double CSIndex, double ForceIndex) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // Zero dy, dz and rotation are passed explicitly; per the summary the engine's default
            // centre is the section CoG.
            return CompressedConcrete(CSIndex, ForceIndex, 0, 0, 0);
        }

        //eConcCompressionArea = 0                   //Oblast betonu tlakove
        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent [dy , dz] = via EP_CornerStruct. They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedConcrete(CharType CharType, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation)
        {
            // CharType is not used; only the offsets and angle reach the engine.
            return CompressedConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, CSCH_dy_Center, CSCH_dz_Center, CSCH_alfa_rotation);
        }

        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent [dy , dz] = via EP_CornerStruct. They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedConcrete(double CSIndex, double ForceIndex, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // Ids must be set before Calculate, because setting them may regenerate
            // SectCharsCalculator and reapply the load.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex),
                                Convert.ToInt32(ForceIndex));

            // The angle is given in degrees and converted here; passing radians would convert
            // twice.
            SectCharsCalculator.Calculate(Interop.EP_ConcreteToolboxLib.eEP_TypeCharacteristic.eConcCompressionArea, CSCH_dy_Center, CSCH_dz_Center,
                                            CHelpUtils.ToRad(CSCH_alfa_rotation));
            // This getter must match the eConcCompressionArea type given to Calculate just above,
            // or it would read a zone that was not calculated.
            SectCharsCalculator.GetCentreOfGravityConcreteCompressionArea(out X, out Y);
            return GenerateResult();
        }

        //eConcTensionArea = 1                       //Oblast betonu tazne
        // <summary>
        // Centre of Gravity (CoG) of concrete tension area
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionConcrete(CharType CharType) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // CharType is not used; base ids are used with zero offsets and zero rotation.
            return TensionConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, 0, 0, 0);
        }

        // <summary>
        // Centre of Gravity (CoG) of concrete tension area
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <param name="CharType">Characteristic type</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionConcrete(double CSIndex, double ForceIndex, CharType CharType) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // CharType is accepted for signature symmetry but not passed on.
            return TensionConcrete(CSIndex, ForceIndex, 0, 0, 0);
        }

        //eConcTensionArea = 1                       //Oblast betonu tazne
        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent [dy , dz] = via EP_CornerStruct. They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionConcrete(CharType CharType, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation)
        {
            return TensionConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, CSCH_dy_Center, CSCH_dz_Center, CSCH_alfa_rotation);
        }

        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent [dy , dz] = via EP_CornerStruct. They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionConcrete(double CSIndex, double ForceIndex, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // Ids must be set first, so Calculate runs against the chosen section and load.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex),
                                            Convert.ToInt32(ForceIndex));

            // The degree-to-radian conversion matches the compression overloads.
            SectCharsCalculator.Calculate(Interop.EP_ConcreteToolboxLib.eEP_TypeCharacteristic.eConcTensionArea, CSCH_dy_Center, CSCH_dz_Center,
                                CHelpUtils.ToRad(CSCH_alfa_rotation));
            // This getter must match the eConcTensionArea calculation.
            SectCharsCalculator.GetCentreOfGravityConcreteTensionArea(out X, out Y);
            return GenerateResult();
        }


        //eReinfCompressionArea = 3                  //Vyztuz tlakova
        // <summary>
        // Centre of Gravity (CoG) of reinforcment in compression area
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedReinf(CharType CharType) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // CharType is not used.
            return CompressedReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, 0, 0, 0);
        }

        // <summary>
        // Centre of Gravity (CoG) of reinforcment in compression area
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedReinf(double CSIndex, double ForceIndex) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            return CompressedReinf(CSIndex, ForceIndex, 0, 0, 0);
        }

        //eReinfCompressionArea = 3                  //Vyztuz tlakova
        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent [dy , dz] = via EP_CornerStruct. They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedReinf(CharType CharType, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation)
        {
            return CompressedReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, CSCH_dy_Center, CSCH_dz_Center, CSCH_alfa_rotation);
        }

        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent [dy , dz] = via EP_CornerStruct. They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure CompressedReinf(double CSIndex, double ForceIndex, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex),
                                            Convert.ToInt32(ForceIndex));

            // The degree-to-radian conversion is the same as in the other zones.
            SectCharsCalculator.Calculate(Interop.EP_ConcreteToolboxLib.eEP_TypeCharacteristic.eReinfCompressionArea, CSCH_dy_Center, CSCH_dz_Center,
                                CHelpUtils.ToRad(CSCH_alfa_rotation));
            // This getter must match eReinfCompressionArea.
            SectCharsCalculator.GetCentreOfGravityReinfCompressionArea(out X, out Y);
            return GenerateResult();
        }

        //eReinfTensionArea = 4                      //Vyztuz tazna
        // <summary>
        // Centre of Gravity (CoG) of reinforcment in tension area
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionReinf(CharType CharType) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            // CharType is not used.
            return TensionReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, 0, 0, 0);
        }

        // <summary>
        // Centre of Gravity (CoG) of reinforcment in tension area
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionReinf(double CSIndex, double ForceIndex) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            return TensionReinf(CSIndex, ForceIndex, 0, 0, 0);
        }

        //eReinfTensionArea = 4                      //Vyztuz tazna
        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent[dy, dz] = via EP_CornerStruct.They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CharType">Characteristic type</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionReinf(CharType CharType, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation)
        {
            return TensionReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, CSCH_dy_Center, CSCH_dz_Center, CSCH_alfa_rotation);
        }

        // <summary>
        // CSCH_dy_Center and CSCH_dz_Center represent [dy , dz] = via EP_CornerStruct. They are coordinates of the compression point.
        // The default position of CSCH_dy_Center and CSCH_dz_Center is set to the centre of gravity of the cross-section shape. However, there are some cases
        // when user needs to calculate effective area characteristics in the construction point, which doesn't comply with the gravity point.
        // CSCH_alfa_rotation represents alpha angle of rotation and defines the inclination of the neutral axis. Neutral axis represents an imaginary line about
        // which the rotation is determined in each loading state until the ultimate state of the structure is reached.
        // </summary>
        // <param name="CSIndex">Index of cross-section</param>
        // <param name="ForceIndex">Index of force</param>
        // <param name="CSCH_dy_Center">Datum (Gravity) Point on Y Axis</param>
        // <param name="CSCH_dz_Center">Datum (Gravity) Point on Z Axis</param>
        // <param name="CSCH_alfa_rotation">angle of inclination in degree of the Neutral Axis</param>
        // <returns>CoG - coordinates x and y</returns>
        public TStructure TensionReinf(double CSIndex, double ForceIndex, double CSCH_dy_Center, double CSCH_dz_Center, double CSCH_alfa_rotation) //EP_SectCharacteristicCalcAndRes,GetCenterOfGravity
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex),
                            Convert.ToInt32(ForceIndex));

            SectCharsCalculator.Calculate(Interop.EP_ConcreteToolboxLib.eEP_TypeCharacteristic.eReinfTensionArea, CSCH_dy_Center, CSCH_dz_Center,
                                CHelpUtils.ToRad(CSCH_alfa_rotation));
            // This getter must match eReinfTensionArea.
            SectCharsCalculator.GetCentreOfGravityReinfTensionArea(out X, out Y);
            return GenerateResult();
        }

        // <summary>
        // Generates the result.
        // </summary>
        // <returns>A TStructure with indices "X" and "Y".</returns>
        private TStructure GenerateResult()
        {
            // The keys are taken from the field names, so renaming X or Y changes the result keys
            // seen by callers.
            TStructure ret = new TStructure(TCategory.CoG.ToString());

            ret[nameof(X)] = X;
            ret[nameof(Y)] = Y;

            return ret;
        }
    }
}
