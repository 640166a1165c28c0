/*
 * Wraps a native concrete cross-section toolbox behind one facade object. The constructor finds
 * the toolbox libraries, creates the calculator objects and the cross-section creator, and
 * registers a square blank section under ID 0. It then builds a shared context (1D calculator,
 * force holder and trace) that most helper calculators receive. Callers create sections by sending
 * an ID, outline, material diagrams and bars to the creator in a fixed order before CreateCSE,
 * store internal forces per array index in the force holder, and query results through the
 * helpers. The last geometry sent is kept in public lists for tracing and the schema drawings, and
 * ClearConcreteToolbox resets the toolbox between calculations.
 */
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Ralnotec.ConcreteDLL
{
    public class ConcreteDLL
    {
        /// <summary>
        /// Stiffness variant that Characteristics hands unchanged to CharacteristicsCalculator;
        /// this class does not interpret it.
        /// </summary>
        public enum StiffnessType
        {
            No,
            Linear,
            Uncracked,
            Cracked
        };
        public enum CoverReinfIndex
        {
            CoverOfAllReinf,
            CoverOfSpecifiedReinf
        };
        /// <summary>
        /// Kind of result requested from Characteristics, forwarded together with the stiffness
        /// type to the characteristics helper, which decides its meaning.
        /// </summary>
        public enum CharType
        {
            CompressionCharConcrete,
            TensionCharConcrete,
            WholeCharConcrete,
            CompressionCharReinf,
            TensionCharReinf,
            WholeCharReinf,
            CssCharacteristicTransfEqulibrium,
            CssCharacteristicTransf,
            AxialStiff,
            BendingStiffY,
            BendingStiffZ,
            BendingStiff,
            BendingStiffGen
        }

        #region private
        /// <summary>
        /// Backing field for Available. It keeps the zero value of eAvailable until the constructor
        /// sets it to Available or Unavailable.
        /// </summary>
        private eAvailable m_available = 0;
        /// <summary>
        /// Obtained from Calculator1D. Outline, diagram, bar, fibre and region points are added to
        /// it one call at a time and consumed by CreateCSE or SetFibresToCSE, so one section's
        /// sequence must not be interleaved with another's.
        /// </summary>
        private EP_CSECreator cseCreator;
        /// <summary>
        /// Root toolbox object. Diagnostic, Designer, Calculator2D, IntDiagram, CalculatorCP and
        /// BarsPositionCalculator receive it directly instead of the shared context.
        /// </summary>
        private EP_EsaCalculators Calculators;
        private EP_Esa1DCalculator Calculator1D;
        /// <summary>
        /// The same instance is placed in ToolBoxContext, so the force methods below reach it
        /// through ToolBoxContext.ForceHolder and Clear empties it for every helper at once.
        /// </summary>
        private Utils.XEP_LoadForceHolder _forceHolder;
        /// <summary>
        /// Converted copy of the last outline sent to the toolbox. CreateCssInternal and
        /// CreateBlankCS replace the list object rather than filling it; GetSchema and tracing read
        /// it.
        /// </summary>
        public List<PointD> Polygon;
        /// <summary>
        /// Last concrete stress-strain points sent; GetConcreteDiagramSchema draws them.
        /// </summary>
        public List<PointD> ConcreteDiagram;
        /// <summary>
        /// Last bars sent, with position, diameter and area; GetSchema draws them as circles.
        /// </summary>
        public List<TReinfBar> ReinfBars;
        /// <summary>
        /// Last reinforcement diagram sent. Designer keeps the list object that was current when
        /// Init ran.
        /// </summary>
        public List<PointD> ReinfDiagram;
        /// <summary>
        /// Single context shared by the helper calculators, so they all use the same 1D calculator,
        /// force holder and trace.
        /// </summary>
        private Utils.TInterfaceObjectBaseContext ToolBoxContext;
        #endregion 

        /// <summary>
        /// When ThrowExceptions is false, a failed start is only traced and the object stays with
        /// Available = Unavailable. If the failure happens before Init, the helper properties also
        /// stay null.
        /// </summary>
        public ConcreteDLL(bool ThrowExceptions, TTraceInfo Trace)
        {
            try
            {
                // Initialize concrete toolbox class factory and check the factory path
                ConcreteToolbox_Creator.Create(GetToolBoxPath());
                Trace.TraceInfo(@"Concrete toolbox path: """ + GetToolBoxPath() + @"""");

                // Get required concrete toolbox support classes
                Calculators = ConcreteToolbox_Creator.CoCreateInstance(typeof(EP_EsaCalculatorsClass)) as EP_EsaCalculators;
                // Each object comes from the previous one: Calculators gives the 1D calculator,
                // which gives the creator. Reordering these lines would use a null reference.
                Calculator1D = Calculators.GetEsa1DCalculator();
                cseCreator = Calculator1D.GetCSECreator();

                // Create blank cross-section - it has to be done because following libraries need a CS to be initialized
                IsBlankCssInToolbox = false;
                // Null means no exception is raised after the square is built. It also sets
                // IsBlankCssInToolbox back to true, replacing the false written just above.
                CreateBlankCS(null);
                Trace.TraceInfo("Concrete toolbox initialized successfully.");
                // Init assigns new empty lists to Polygon and the diagram fields. Right after
                // construction those lists are therefore empty, although the blank square exists
                // in the toolbox.
                Init(Trace);
                // Set after Init so that the setter can forward the state to Creator, which Init
                // creates.
                Available = eAvailable.Available;
            }
            catch (Exception ex)
            {
                // The setter tolerates a null Creator, which is the case when the failure happened
                // before Init.
                Available = eAvailable.Unavailable;
                Trace.TraceError(@"An error occurred while initializing Concrete toolbox: " + ex.Message);
                if (ThrowExceptions)
                    throw ex;
            }
        }
        /// <summary>
        /// Creates the shared force holder and empty geometry lists, fetches the singleton factory
        /// and converter, and builds the context and every helper. An exception thrown here reaches
        /// the constructor's catch block.
        /// </summary>
        private void Init(TTraceInfo Trace)
        {
            _forceHolder = new Utils.XEP_LoadForceHolder();
            Polygon = new List<PointD>();
            ConcreteDiagram = new List<PointD>();
            ReinfBars = new List<TReinfBar>();
            ReinfDiagram = new List<PointD>();
            // Checked after the lists are created, so the lists exist even when this throws.
            if (Calculator1D == null)
                throw new ArgumentException("Parameter cannot be null");

            Factory = Utils.TFactory.Instance();
            Conventor = Utils.XEP_SdfEnumConventor.Instance();
            Diagnostic = new TDiagnostic(Calculators);

            // Must come after _forceHolder is assigned, because the context captures that
            // instance.
            ToolBoxContext = new Utils.TInterfaceObjectBaseContext(Calculator1D, _forceHolder, Trace);
            StirrupAsw = new TStirrupAsw(ToolBoxContext);
            ModfiAndCreate = new TModfiAndCreate(ToolBoxContext);
            CharacteristicsCalculator = new TCharacteristics(ToolBoxContext);
            Torsion = new TTorsion(ToolBoxContext);
            SpacingCover = new TSpacingCover(ToolBoxContext);
            Stirrup = new TStirrup(ToolBoxContext);
            RegionData = new TRegionData(ToolBoxContext);
            PODForce = new TPODForce(ToolBoxContext);
            CrackingForce = new TCrackingForce(ToolBoxContext);
            Response = new TResponse(ToolBoxContext);
            Area = new TArea(ToolBoxContext);
            StressStrain = new TStressStrain(ToolBoxContext);
            POD = new Ralnotec.ConcreteDLL.PlaneDeformation.TPOD(ToolBoxContext);
            CenterOfGravity = new TCenterOfGravity(ToolBoxContext);
            Shear = new TShear(ToolBoxContext);
            General = new TGeneral(ToolBoxContext);
            // Designer receives the list object ReinfDiagram refers to now. Later CreateCS calls
            // assign new lists to the field and do not fill this one.
            Designer = new Designer.TDesigner(Calculators, ReinfDiagram, ToolBoxContext);
            DesignerRectangle = new Designer.TDesigner_Rectangle();
            Calculator2D = new T2DElemCalculator(Calculators);
            IntDiagram = new TInteractionDiagram(Calculators);
            Creator = new Ralnotec.ConcreteDLL.CsCreator.XEP_CsCreator(cseCreator, ToolBoxContext);
            AddData4CrossSectionEngine = new Ralnotec.ConcreteDLL.AddData4CrossSectionEngine.XEP_AddData4CrossSectionEngine(ToolBoxContext);
            CalculatorCP = new BuiltInObjects.ConcreteDLL.ControlPerimeter.XEP_CPCalculator(Calculators);
            CssGeometric = new TCssGeometric(ToolBoxContext);
            BarsPositionCalculator = new Ralnotec.ConcreteDLL.BarsPositions.TBarsPositionsCalculator(Calculators);
        }

        /// <summary>
        /// Toolbox state is cleared first and the blank section rebuilt at once, because the
        /// toolbox needs a section to exist. The force holder and helpers are cleared afterwards.
        /// Designer is reset separately in ClearConcreteToolbox.
        /// </summary>
        private void Clear()
        {
            Calculator1D.ClearAndPrepareForNewCalculation();
            // Recreates ID 0, sets IsBlankCssInToolbox to true and resets the geometry lists to
            // the unit square.
            CreateBlankCS(null);
            _forceHolder.Clear();
            StirrupAsw.Clear();
            ModfiAndCreate.Clear();
            CharacteristicsCalculator.Clear();
            Torsion.Clear();
            SpacingCover.Clear();
            RegionData.Clear();
            PODForce.Clear();
            CrackingForce.Clear();
            Response.Clear();
            Area.Clear();
            StressStrain.Clear();
            POD.Clear();
            CenterOfGravity.Clear();
            General.Clear();
            Shear.Clear();
            BarsPositionCalculator.Clear();
            CssGeometric.Clear();
        }

        /// <summary>
        /// Has a public setter. Any object assigned here is the one the Available setter updates
        /// from then on.
        /// </summary>
        public Ralnotec.ConcreteDLL.CsCreator.XEP_CsCreator Creator { get; set; }

        #region public

        /// <summary>
        /// Every change is copied to Creator when Creator exists, so the two flags stay in step.
        /// </summary>
        private eAvailable Available
        {
            get
            {
                return m_available;
            }
            set
            {
                m_available = value;
                if (Creator != null)
                {
                    Creator.Available = m_available;
                }
            }
        }
        /// <summary>
        /// The helper properties below are assigned once in Init and can only be set privately.
        /// They stay null when construction failed before Init.
        /// </summary>
        public Utils.TFactory Factory { get; private set; }
        public Utils.XEP_SdfEnumConventor Conventor { get; private set; }
        public TDiagnostic Diagnostic { get; private set; }
        public TStirrupAsw StirrupAsw { get; private set; }
        public TModfiAndCreate ModfiAndCreate { get; private set; }
        public TCharacteristics CharacteristicsCalculator { get; private set; }
        public TTorsion Torsion { get; private set; }
        public TSpacingCover SpacingCover { get; private set; }
        public TStirrup Stirrup { get; private set; }
        public TRegionData RegionData { get; private set; }
        public TPODForce PODForce { get; private set; }
        public TCrackingForce CrackingForce { get; private set; }
        public TResponse Response { get; private set; }
        public TArea Area { get; private set; }
        public TStressStrain StressStrain { get; private set; }
        public Ralnotec.ConcreteDLL.PlaneDeformation.TPOD POD { get; private set; }
        public TCenterOfGravity CenterOfGravity { get; private set; }
        public TShear Shear { get; private set; }
        public TGeneral General { get; private set; }
        public Designer.XEP_IDesigner Designer { get; private set; }
        public Designer.TDesigner_Rectangle DesignerRectangle { get; private set; }
        public T2DElemCalculator Calculator2D { get; private set; }
        public TInteractionDiagram IntDiagram { get; private set; }
        public AddData4CrossSectionEngine.XEP_AddData4CrossSectionEngine AddData4CrossSectionEngine { get; private set; }
        public BuiltInObjects.ConcreteDLL.ControlPerimeter.IXEP_CPCalculator CalculatorCP { get; private set; }
        public TCssGeometric CssGeometric { get; private set; }
        public Ralnotec.ConcreteDLL.BarsPositions.TBarsPositionsCalculator BarsPositionCalculator { get; private set; }
        /// <summary>
        /// True after CreateBlankCS. CreateCssInternal resets it only when called with CSIndex
        /// exactly 0.0.
        /// </summary>
        public bool IsBlankCssInToolbox { get; set; }
        #endregion

        /// <summary>
        /// Checks the executable folder first, then its EP_ConcreteToolbox subfolder. Both DLLs
        /// must be present in the same folder. For example, with only ESAAtl80.dll beside the
        /// executable and both files in the subfolder, the subfolder path is returned.
        /// </summary>
        private string GetToolBoxPath()
        {
            string ExeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Off Windows there is no native toolbox to look for; ConcreteToolbox_Creator then uses the
            // managed stand-in engine.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return ExeFolder;

            // Backslash-joined paths are used only on the Windows branch.
            if (File.Exists(ExeFolder + @"\ESAAtl80.dll") && File.Exists(ExeFolder + @"\EP_ConcreteToolbox.dll"))
                return ExeFolder;

            if (File.Exists(ExeFolder + @"\EP_ConcreteToolbox\ESAAtl80.dll") && File.Exists(ExeFolder + @"\EP_ConcreteToolbox\EP_ConcreteToolbox.dll"))
                return ExeFolder + @"\EP_ConcreteToolbox";
            // The message lists both searched folders. The constructor catches this exception and
            // marks the toolbox unavailable.
            throw new Exception("Concrete toolbox libraries not found in any of the following folders:\n" + ExeFolder + "\n" + ExeFolder + @"\EP_ConcreteToolbox");
        }

        #region ConcreteDLLOperations

        /// <summary>
        /// Stores one force set in the array at the base section ID.
        /// </summary>
        public void SetForces(double N, double Vy, double Vz, double Mx, double My, double Mz)
        {
            SetForcesId(Utils.CHelpUtils.s_cssID_SDF_Base, N, Vy, Vz, Mx, My, Mz);
        }

        /// <summary>
        /// Convert.ToInt32 rounds half to even, so index 2.5 maps to array 2 and 3.5 to array 4. A
        /// missing array is created and an empty one gets one default entry. The values go to the
        /// entry looked up by s_cssID_SDF_Base, not by ForceIndex.
        /// </summary>
        public void SetForcesId(double ForceIndex, double N, double Vy, double Vz, double Mx, double My, double Mz)
        {
            int iForceIndex = Convert.ToInt32(ForceIndex);
            Utils.XEP_LoadForceArray LoadForceArray = ToolBoxContext.ForceHolder.GetLoadForceArray(iForceIndex, false);
            if (LoadForceArray == null)
            {
                LoadForceArray = ToolBoxContext.ForceHolder.AddLoadForceArray(iForceIndex, false);
            }

            if (LoadForceArray.Load == null)
            {
                LoadForceArray.Load = new List<Utils.LoadForce>();
            }

            // Gives the lookup below an entry to return when the array is new or was emptied.
            if (LoadForceArray.Load.Count == 0)
            {
                LoadForceArray.Load.Add(new Utils.LoadForce());
            }

            Utils.LoadForce LoadForce = LoadForceArray.GetLoadForce(Utils.CHelpUtils.s_cssID_SDF_Base, true);
            if (LoadForce == null)
            {
                // If no entry is found, the forces are dropped without any trace or exception.
                return;
            }
            // SetLoadForce takes the components in the order N, My, Mz, Mx, Vy, Vz, which differs
            // from this method's parameter order.
            LoadForce.SetLoadForce(N, My, Mz, Mx, Vy, Vz);
        }

        /// <summary>
        /// Replaces the whole Load list of the array with the converted forces. Both checks run
        /// before the holder is touched, so a rejected input leaves any existing array unchanged.
        /// </summary>
        public void SetArrayForcesId(double ForceIndex, IList forces)
        {
            if (forces == null)
                throw new Exception($"Argument '{nameof(forces)}' can not be null !");

            List<Utils.LoadForce> loadForces = CF.ToLoadForce(forces);
            if (loadForces.Any(item => (item == null)))
                throw new Exception($"Argument '{nameof(forces)}' can not contain item that is null !");

            int iForceIndex = Convert.ToInt32(ForceIndex);
            Utils.XEP_LoadForceArray LoadForceArray = ToolBoxContext.ForceHolder.GetLoadForceArray(iForceIndex, false);
            if (LoadForceArray == null)
            {
                LoadForceArray = ToolBoxContext.ForceHolder.AddLoadForceArray(iForceIndex, false);
            }
            LoadForceArray.Load = loadForces;
        }
        /// <summary>
        /// ForceIndex selects the array, and the entry read from it is the one at s_cssID_SDF_Base,
        /// matching SetForcesId. With no array, the result is zero forces with BiaxCoef 1.0, so
        /// callers always get all seven keys.
        /// </summary>
        public TStructure GetForces(double ForceIndex)
        {
            int iForceIndex = Convert.ToInt32(ForceIndex);
            TStructure Forces = new TStructure("");

            Utils.XEP_LoadForceArray LoadForceArray = ToolBoxContext.ForceHolder.GetLoadForceArray(iForceIndex, false);
            if (LoadForceArray != null)
            {
                Utils.LoadForce LoadForce = LoadForceArray.GetLoadForce(Utils.CHelpUtils.s_cssID_SDF_Base, true);
                Forces["N"] = LoadForce.N;
                Forces["Vy"] = LoadForce.Vy;
                Forces["Vz"] = LoadForce.Vz;
                Forces["Mx"] = LoadForce.Mx;
                Forces["My"] = LoadForce.My;
                Forces["Mz"] = LoadForce.Mz;
                Forces["BiaxCoef"] = LoadForce.BiaxCoef;
            }
            else
            {
                Forces["N"] = 0.0;
                Forces["Vy"] = 0.0;
                Forces["Vz"] = 0.0;
                Forces["Mx"] = 0.0;
                Forces["My"] = 0.0;
                Forces["Mz"] = 0.0;
                Forces["BiaxCoef"] = 1.0;
            }
            return Forces;
        }
        /// <summary>
        /// Both lookups pass false and never create anything. A missing array or entry is traced
        /// and raised as an exception instead of returning null.
        /// </summary>
        public Utils.LoadForce GetArrayForce(double ArrayIndex, double ForceIndex)
        {
            int iArrayIndex = Convert.ToInt32(ArrayIndex);
            Utils.XEP_LoadForceArray LoadForceArray = ToolBoxContext.ForceHolder.GetLoadForceArray(iArrayIndex, false);
            if (LoadForceArray == null)
            {
                ToolBoxContext.Trace.TraceError(@"CONCRETE: Invalid array index = " + iArrayIndex.ToString("0") + @" !");
                throw new Exception("ArrayIndex was not inputed");
            }
            int iForceIndex = Convert.ToInt32(ForceIndex);
            Utils.LoadForce LF = LoadForceArray.GetLoadForce(iForceIndex, false);
            if (LF == null)
            {
                ToolBoxContext.Trace.TraceError(@"CONCRETE: Invalid force index = " + iForceIndex.ToString("0") + @" !");
                throw new Exception("ForceIndex was not inputed");
            }
            return LF;
        }
        /// <summary>
        /// The array is fetched with the true flag, unlike the setters above. BiaxCoefs must not be
        /// null, because its Count is read without a check. Lengths must match exactly: 3 forces
        /// with 2 coefficients traces an error and changes nothing.
        /// </summary>
        public void SetBiaxialCoef(double ForceArrayIndex, IList BiaxCoefs)
        {
            Utils.XEP_LoadForceArray LoadForceArray = ToolBoxContext.ForceHolder.GetLoadForceArray((int)ForceArrayIndex, true);
            if (LoadForceArray == null)
            {
                return;
            }
            if (LoadForceArray.Load.Count != BiaxCoefs.Count)
            {
                ToolBoxContext.Trace.TraceError(@"CONCRETE: Force array size = " + LoadForceArray.Load.Count.ToString("0")
                    + @" , BiaxCoefs size = " + BiaxCoefs.Count.ToString("0") + " sizes has to be same !");
                return;
            }

            // Assign biaxial coefficients to the whole force array
            LoadForceArray.IsBiaxCoefValid = true;
            for (int i = 0; i < LoadForceArray.Load.Count; i++)
            {
                LoadForceArray.Load[i].BiaxCoef = Convert.ToDouble(BiaxCoefs[i]);
            }
        }
        /// <summary>
        /// Same pattern as SetBiaxialCoef, but a null list of portions returns quietly, and a
        /// length mismatch is traced and ignored.
        /// </summary>
        public void SetMaximalCompressedPortion(double forceArrayIndex, System.Collections.IList maximalCompressedPortions)
        {
            Utils.XEP_LoadForceArray loadForceArray = ToolBoxContext.ForceHolder.GetLoadForceArray((int)forceArrayIndex, true);
            
            if (loadForceArray == null || (maximalCompressedPortions == null))
                return;

            if (loadForceArray.Load.Count != maximalCompressedPortions.Count)
            {
                ToolBoxContext.Trace.TraceError("CONCRETE: Force array size = " + loadForceArray.Load.Count.ToString("0")
                    + " , MaximalCompressedPortions size = " + maximalCompressedPortions.Count.ToString("0") + " sizes has to be same !");
                return;
            }

            // Marks the array as carrying compression portions. Entries are then assigned by
            // position, i-th value to the i-th force.
            loadForceArray.IsMaximalCompressionPortionValid = true;
            for (int i = 0; i < loadForceArray.Load.Count; i++)
            {
                loadForceArray.Load[i].CompressionPortion = Convert.ToDouble(maximalCompressedPortions[i]);
            }
        }
        /// <summary>
        /// The toolbox signals a found section with 1. Any other return value counts as absent.
        /// </summary>
        public bool ExistsCSinToolBox(double cssID)
        {
            int iCssID = Convert.ToInt32(cssID);
            return ToolBoxContext.Calculator1D.FindCrossSection(iCssID) == 1;
        }
        /// <summary>
        /// These overloads default to the base section ID and pass empty bar and diagram lists.
        /// Empty bar lists pass the reinforcement check because their Count is 0.
        /// </summary>
        public int CreateCS(IList Polygon, IList ConcreteDiagram)
        {   
            return CreateCS(Utils.CHelpUtils.s_cssID_SDF_Base, Polygon, ConcreteDiagram, new List<object>(), new List<object>());
        }
        public int CreateCS(double CSIndex, IList Polygon, IList ConcreteDiagram)
        {          
            return CreateCS(CSIndex, Polygon, ConcreteDiagram, new List<object>(), new List<object>());
        }
        public int CreateCS(IList _Polygon, IList _ConcreteDiagram, IList _ReinfBars, IList _ReinfDiagram)
        {
            return CreateCS(Utils.CHelpUtils.s_cssID_SDF_Base, _Polygon, _ConcreteDiagram, _ReinfBars, _ReinfDiagram);
        }
        /// <summary>
        /// Links a stirrup ID to a section ID in the toolbox. Both doubles are rounded by
        /// Convert.ToInt32.
        /// </summary>
        public void SetStirrupToCS(double csIndex, double stirrupID)
        {
            cseCreator.SetStirrupToCSE(Convert.ToInt32(csIndex), Convert.ToInt32(stirrupID));
        }
        public void ClearStirrupsFromCS(double csIndex)
        {
            cseCreator.ClearStirrupsFromCSE(Convert.ToInt32(csIndex));
        }
        public int CreateCS(double CSIndex, IList _Polygon, IList _ConcreteDiagram, IList _ReinfBars, IList _ReinfDiagram)
        {
            return CreateCssInternal(CSIndex, ref _Polygon, ref _ConcreteDiagram, ref _ReinfBars, ref _ReinfDiagram);
        }
        /// <summary>
        /// Works only while the toolbox is available; otherwise it returns s_errorCssCreation. The
        /// creator's ID is set before validation, so a rejected call still leaves that ID set.
        /// Points are sent in a fixed order: outline, concrete diagram, bars, reinforcement
        /// diagram, optional region. CreateCSE then returns its own result code.
        /// </summary>
        private int CreateCssInternal(double CSIndex, ref IList _Polygon, ref IList _ConcreteDiagram, ref IList _ReinfBars, ref IList _ReinfDiagram, IList ArrayPointsRegion = null)
        {
            if (this.Available == eAvailable.Available)
            {
                cseCreator.SetCSEId(Convert.ToInt32(CSIndex));

                //Check cross-section validity
                if (_Polygon.Count < 3 || _ConcreteDiagram.Count < 2)
                {
                    // Reached, for example, with a two-point outline or a one-point concrete
                    // diagram. At least 3 outline points and 2 concrete diagram points are
                    // required, and nothing has been sent yet.
                    ToolBoxContext.Trace.TraceError($"CONCRETE: CSS was not created. Cross-section outline or material diagram not set.");
                    return Utils.CHelpUtils.s_errorCssCreation;
                }

                // Bars without a reinforcement diagram are rejected. A section with no bars may
                // omit the diagram.
                if (_ReinfBars != null && _ReinfBars.Count > 0 && _ReinfDiagram.Count == 0)
                {
                    ToolBoxContext.Trace.TraceError("CONCRETE: CSS was not created. Reinforcement material diagram not set.");
                    return Utils.CHelpUtils.s_errorCssCreation;
                }

                //Allocate data with support funcctions
                Polygon = CF.ToPointD(_Polygon);
                // The public lists now hold the converted copies, so GetSchema and the trace below
                // show exactly what was sent.
                foreach (PointD p in Polygon)
                {
                    cseCreator.AddCSEPoint(p.X, p.Y);
                }

                ConcreteDiagram = CF.ToPointD(_ConcreteDiagram);
                foreach (PointD cp in ConcreteDiagram)
                {
                    cseCreator.AddConcMaterialDiagramPoint(cp.X, cp.Y);
                }

                ReinfBars = CF.ToReinfBar(_ReinfBars);
                foreach (TReinfBar rp in ReinfBars)
                {
                    cseCreator.AddReinfBarWithArea(rp.X, rp.Y, rp.D, rp.Area);
                }

                ReinfDiagram = CF.ToPointD(_ReinfDiagram);
                foreach (PointD tp in ReinfDiagram)
                {
                    cseCreator.AddReinfMaterialDiagramPoint(tp.X, tp.Y);
                }

                // Previously stored region points are deleted first, so they do not accumulate
                // across calls.
                if (ArrayPointsRegion != null)
                {
                    cseCreator.DeleteAllPointsRegionCSS();
                    var pointd = CF.ToPointD(ArrayPointsRegion);
                    foreach (PointD p in pointd)
                    {
                        cseCreator.AddPoint4RegionCSS(p.X, p.Y);
                    }
                }

                int result = cseCreator.CreateCSE();

                // The blank section lives at ID 0, so a real section at 0 replaces it. The
                // comparison is exact: CSIndex 0.4 becomes toolbox ID 0 through Convert.ToInt32
                // but leaves the flag true.
                if (CSIndex == 0.0)
                {
                    IsBlankCssInToolbox = false;
                }


                // Trace 
                if (ToolBoxContext.Trace.Active)
                {
                    ToolBoxContext.Trace.TraceInfo("CONCRETE - CreateCSS");
                    ToolBoxContext.Trace.TraceInfo("CSS Shape: ");
                    foreach (PointD p in this.Polygon)
                        ToolBoxContext.Trace.TraceInfo(@"  [" + p.X.ToString("0.000") + @"; " + p.Y.ToString("0.000") + @"]");

                    ToolBoxContext.Trace.TraceInfo("Concrete Material Diagram: ");
                    foreach (PointD dp in this.ConcreteDiagram)
                        ToolBoxContext.Trace.TraceInfo(@"  [" + dp.X.ToString("0.000") + @"; " + dp.Y.ToString("0.000") + @"]");

                    ToolBoxContext.Trace.TraceInfo("Reinf bars: ");
                    foreach (TReinfBar rb in this.ReinfBars)
                        ToolBoxContext.Trace.TraceInfo(@"  [" + rb.X.ToString("0.000") + @"; " + rb.Y.ToString("0.000") + @"; " + rb.D.ToString("0.000") + @"]");

                    ToolBoxContext.Trace.TraceInfo("Reinf Diagram: ");
                    foreach (PointD dp in this.ReinfDiagram)
                        ToolBoxContext.Trace.TraceInfo(@"  [" + dp.X.ToString("0.000") + @"; " + dp.Y.ToString("0.000") + @"]");

                    // Region points appear in the trace only when a reinforcement diagram was also
                    // sent.
                    if (ArrayPointsRegion != null && ReinfDiagram.Count > 0)
                    {
                        ToolBoxContext.Trace.TraceInfo("CSS ArrayPointsRegion: Array of region (part of cross-section) for evaluation created");
                        var pointd = CF.ToPointD(ArrayPointsRegion);
                        foreach (PointD p in pointd)
                            ToolBoxContext.Trace.TraceInfo(@"  [" + p.X.ToString("0.000") + @"; " + p.Y.ToString("0.000") + @"]");
                    }

                    ToolBoxContext.Trace.TraceInfo("CONCRETE.CreateCSE result = " + result.ToString());
                }
                return result;
            }
            else { return Utils.CHelpUtils.s_errorCssCreation; }            
        }
        public int CreateCS(double CSIndex, IList ConCss, IList ConStressStrainDiagram, IList ArrayReinfBars, IList ReinfStressStrainDiagram, IList ArrayPointsRegion)
        {
            return CreateCssInternal(CSIndex, ref ConCss, ref ConStressStrainDiagram, ref ArrayReinfBars, ref ReinfStressStrainDiagram, ArrayPointsRegion);
        }

        /// <summary>
        /// The first item decides the mode and must be a TStructure, or the Contains call fails.
        /// With a ComponentID key, every item is read as a TStructure with X, Y and ComponentID.
        /// Otherwise the points are converted and component 0 is used. An empty list returns before
        /// SetFibresToCSE.
        /// </summary>
        public void SetFibresToCS(double CSIndex, IList FibresCS)
        {
            if (FibresCS.Count == 0)
                return;

            // Create cross-section with components
            if ((FibresCS[0] as TStructure).Contains("ComponentID"))
            {
                foreach (TStructure p in FibresCS)
                {
                    // The structure's X and Y keys feed the section's y and z coordinates.
                    double y = Convert.ToDouble(p["X"]);
                    double z = Convert.ToDouble(p["Y"]);
                    int compId = Convert.ToInt32(p["ComponentID"]);
                    cseCreator.AddFibre(y, z, compId);
                }
            }
            else // Create normal cross-section
            {
                List<PointD> pCoord = CF.ToPointD(FibresCS);
                foreach (PointD p in pCoord)
                {
                    cseCreator.AddFibre(p.X, p.Y, 0);
                }
            }

            cseCreator.SetFibresToCSE(Convert.ToInt32(CSIndex));
        }

        /// <summary>
        /// The toolbox reports failure through the out code, not by throwing. Any non-zero code is
        /// traced with the file name and then raised as an exception.
        /// </summary>
        public void CreateCSFromCS2File(double CssID, string fileName)
        {
            int errorCode;
            // A non-zero toolbox error code is traced and raised to the caller.
            cseCreator.CreateCSEFromCS2File(Convert.ToInt32(CssID), fileName, out errorCode);
            if (errorCode != 0)
            {
                ToolBoxContext.Trace.TraceError(@"CONCRETE: CSS was not created from file """ + fileName + @""", error code = " + errorCode.ToString());
                throw new Exception("CSS was not created from file, error code = " + errorCode.ToString());
            }
        }

        public void SaveCSToCS2File(double CssID, string fileName)
        {
        }
        /// <summary>
        /// Same as the full overload, with no rotation and no move.
        /// </summary>
        public List<object> CreateRegionFromCss(double CSIndex, double StripeCenterY, double StripeCenterZ, double StripeDirAngle,
                                          double StripeDimMax, double StripeDimMin)
        {
            return CreateRegionFromCss(CSIndex, StripeCenterY, StripeCenterZ, StripeDirAngle, StripeDimMax, StripeDimMin, 0, 0, 0);
        }
        /// <summary>
        /// Builds the region input from the arguments. Only the stripe direction is changed first:
        /// 180 degrees is added before ToRad, so 30 becomes 210. The toolbox returns a point count,
        /// and each point is read back by index. A count of zero or less gives an empty list.
        /// </summary>
        public List<object> CreateRegionFromCss(double CSIndex, double StripeCenterY, double StripeCenterZ, double StripeDirAngle,
                                                        double StripeDimMax, double StripeDimMin, double AlfaRotation, double MoveY, double MoveZ)
        {
            SEP_RegionCalcInput regionInput;
            regionInput = new SEP_RegionCalcInput();
            regionInput.dAlfaRotation = AlfaRotation;
            regionInput.dMoveY = MoveY;
            regionInput.dMoveZ = MoveZ;
            regionInput.dStripeCenterY = StripeCenterY;
            regionInput.dStripeCenterZ = StripeCenterZ;
            regionInput.dStripeDimMax = StripeDimMax;
            regionInput.dStripeDimMin = StripeDimMin;
            regionInput.dStripeDirAngle = Utils.CHelpUtils.ToRad(StripeDirAngle + 180.0);

            int Number = cseCreator.CreateRegionFromCss(Convert.ToInt32(CSIndex), ref regionInput);

            // Return points to user in list
            List<object> list = new List<object>();
            for (int i = 0; i < Number; i++)
            {
                SEP_Point2D point = cseCreator.GetPoint4IndexFromRegionCSS(i);
                list.Add(new PointD(point.dX, point.dY));
            }

            return list;
        }
        /// <summary>
        /// Replaces the stored region points, then builds the target section from the source. The
        /// toolbox call takes the source ID first, which is the reverse of this method's parameter
        /// order, and its result code is returned unchanged.
        /// </summary>
        public int CreateRegionOfCrossSection(double CssIDTarget, double CssIDSource, List<object> ArrayPointsRegion)
        {
            PointD[] pointd = CF.ToPointD(ArrayPointsRegion).ToArray();
            cseCreator.DeleteAllPointsRegionCSS();
            foreach (PointD p in pointd)
            {
                cseCreator.AddPoint4RegionCSS(p.X, p.Y);
            }

            return cseCreator.CreateCseFromRegionPoints(Convert.ToInt32(CssIDSource), Convert.ToInt32(CssIDTarget));
        }

        /// <summary>
        /// Builds a unit square at ID 0 with linear 0..1 concrete and reinforcement diagrams. A
        /// non-null ExceptionMessage is traced and thrown after the square exists, so the blank
        /// section is in place when the exception is raised.
        /// </summary>
        private void CreateBlankCS(string ExceptionMessage)
        {
            IsBlankCssInToolbox = true;

            // Create simple square (dummy) cross-section
            cseCreator.SetCSEId(0);
            cseCreator.AddCSEPoint(0.0, 0.0);
            cseCreator.AddCSEPoint(1.0, 0.0);
            cseCreator.AddCSEPoint(1.0, 1.0);
            cseCreator.AddCSEPoint(0.0, 1.0);
            // Repeating the first point closes the outline sent to the toolbox. The Polygon list
            // stored below keeps only the four corners.
            cseCreator.AddCSEPoint(0.0, 0.0);

            cseCreator.AddConcMaterialDiagramPoint(0.0, 0.0);
            cseCreator.AddConcMaterialDiagramPoint(1.0, 1.0);

            // Add dummy reinforcement material diagram
            cseCreator.AddReinfMaterialDiagramPoint(0.0, 0.0);
            cseCreator.AddReinfMaterialDiagramPoint(1.0, 1.0);

            // Create blank css
            cseCreator.CreateCSE();

            // Save data in all lists
            Polygon = (new List<PointD>() { new PointD(0.0, 0.0), new PointD(1.0, 0.0), new PointD(1.0, 1.0), new PointD(0.0, 1.0) });
            // The stored lists mirror the diagrams sent above. ReinfBars is empty because no bars
            // were added.
            ConcreteDiagram = (new List<PointD>() { new PointD(0.0, 0.0), new PointD(1.0, 1.0) });
            ReinfBars = new List<TReinfBar>();
            ReinfDiagram = (new List<PointD>() { new PointD(0.0, 0.0), new PointD(1.0, 1.0) });

            // In case of error, CSS had to be canceled and following exception has to be raised
            if (ExceptionMessage != null)
            {
                ToolBoxContext.Trace.TraceError(ExceptionMessage);
                throw new Exception(ExceptionMessage);
            }
        }
        /// <summary>
        /// The short overloads use the base ID for both the section and the force array, with Y, Z
        /// and Alpha set to 0.
        /// </summary>
        public TStructure Characteristics(CharType CharType, StiffnessType StiffnessType)
        {
            return Characteristics(Utils.CHelpUtils.s_cssID_SDF_Base, Utils.CHelpUtils.s_cssID_SDF_Base, CharType, StiffnessType, 0.0, 0.0, 0.0);
        }
        public object Characteristics(double CSIndex, double ForceIndex, CharType CharType, StiffnessType StiffnessType)
        {
            return Characteristics(CSIndex, ForceIndex, CharType, StiffnessType, 0.0, 0.0, 0.0);
        }
        public TStructure Characteristics(CharType CharType, StiffnessType StiffnessType, double Y, double Z, double Alpha)
        {
            return Characteristics(Utils.CHelpUtils.s_cssID_SDF_Base, Utils.CHelpUtils.s_cssID_SDF_Base, CharType, StiffnessType, Y, Z, Alpha);
        }
        /// <summary>
        /// All overloads end here, and the work is done by the characteristics helper.
        /// </summary>
        public TStructure Characteristics(double CSIndex, double ForceIndex, CharType CharType, StiffnessType StiffnessType, double Y, double Z, double Alpha)
        {
            return CharacteristicsCalculator.Characteristics(CSIndex, ForceIndex, CharType, StiffnessType, Y, Z, Alpha);
        }
        #endregion

        /// <summary>
        /// Edges join consecutive points only, so the outline appears closed only when its last
        /// point repeats the first. Bars are circles of radius D/2, for example 0.01 for D = 0.02.
        /// </summary>
        public DynamicGraphics.TGraphics GetSchema()
        {
            // Draw cross-section and re-bars - for testing purposes
            DynamicGraphics.TGraphics Graph = new DynamicGraphics.TGraphics();
            for (int i = 1; i < this.Polygon.Count; i++)
            {
                Graph.DrawLine("Black", 2.0, this.Polygon[i - 1].X, this.Polygon[i - 1].Y, this.Polygon[i].X, this.Polygon[i].Y);
            }
            for (int i = 0; i < this.ReinfBars.Count; i++)
            {
                Graph.DrawCircle("Red", 2.0, this.ReinfBars[i].X, this.ReinfBars[i].Y, this.ReinfBars[i].D / 2.0);
            }

            return Graph;
        }

        /// <summary>
        /// The diagram is drawn with X and Y negated. The axes span the point range scaled by -1.1,
        /// so xMin = -0.0035 and xMax = 0 give an axis from 0.00385 to 0. With no points, the
        /// extremes stay at double.MaxValue and MinValue and the axis ends overflow to infinity.
        /// </summary>
        public DynamicGraphics.TGraphics GetConcreteDiagramSchema()
        {
            // Draw concrete material diagram with axes
            DynamicGraphics.TGraphics Graph = new DynamicGraphics.TGraphics();
            double xMax = double.MinValue, xMin = double.MaxValue;
            double yMax = double.MinValue, yMin = double.MaxValue;
            for (int i = 0; i < this.ConcreteDiagram.Count; i++)
            {
                xMax = Math.Max(xMax, this.ConcreteDiagram[i].X);
                yMax = Math.Max(yMax, this.ConcreteDiagram[i].Y);
                xMin = Math.Min(xMin, this.ConcreteDiagram[i].X);
                yMin = Math.Min(yMin, this.ConcreteDiagram[i].Y);
            }
            for (int i = 1; i < this.ConcreteDiagram.Count; i++)
            {
                Graph.DrawLine("Black", 2.0, -this.ConcreteDiagram[i - 1].X, -this.ConcreteDiagram[i - 1].Y, -this.ConcreteDiagram[i].X, -this.ConcreteDiagram[i].Y);
            }
            Graph.DrawLine("Black", 1.0, -1.1f * xMin, 0, -1.1f * xMax, 0);
            Graph.DrawLine("Black", 1.0, 0, -1.1f * yMin, 0, -1.1f * yMax);

            return Graph;
        }
        /// <summary>
        /// Same as the concrete schema but not mirrored. The axes span 1.1 times the point range on
        /// each side.
        /// </summary>
        public DynamicGraphics.TGraphics GetReinfDiagramSchema()
        {
            // Draw reinforcement material diagram with axes
            DynamicGraphics.TGraphics Graph = new DynamicGraphics.TGraphics();
            double xMax = double.MinValue, xMin = double.MaxValue;
            double yMax = double.MinValue, yMin = double.MaxValue;
            for (int i = 0; i < this.ReinfDiagram.Count; i++)
            {
                xMax = Math.Max(xMax, this.ReinfDiagram[i].X);
                yMax = Math.Max(yMax, this.ReinfDiagram[i].Y);
                xMin = Math.Min(xMin, this.ReinfDiagram[i].X);
                yMin = Math.Min(yMin, this.ReinfDiagram[i].Y);
            }
            for (int i = 1; i < this.ReinfDiagram.Count; i++)
            {
                Graph.DrawLine("Black", 2.0, this.ReinfDiagram[i - 1].X, this.ReinfDiagram[i - 1].Y, this.ReinfDiagram[i].X, this.ReinfDiagram[i].Y);
            }
            Graph.DrawLine("Black", 1.0, 1.1f * xMin, 0, 1.1f * xMax, 0);
            Graph.DrawLine("Black", 1.0, 0, 1.1f * yMin, 0, 1.1f * yMax);

            return Graph;
        }

        #region FACADE
        /// <summary>
        /// The full Clear runs only when both flags are true, that is, for the first place of the
        /// first combination. Designer is reset on every call. Any exception from these steps is
        /// caught and discarded, so the caller is not told of it.
        /// </summary>
        internal void ClearConcreteToolbox(bool IsFirstPlace, bool IsFirstCombi)
        {
            try
            {
                if (ToolBoxContext.Trace.Active)
                    ToolBoxContext.Trace.TraceInfo(@"All data from previous calculation are cleared !");
                if (IsFirstPlace & IsFirstCombi)
                {
                    Clear();
                }
                Designer.ClearAndPrepareForNewCalculation();
            }
            catch (Exception) { }
        }
        #endregion
    }
}
