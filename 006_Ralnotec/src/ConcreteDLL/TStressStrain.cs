/*
 * Reads stress, strain, fibre-count, fibre-position, limit and diameter results for a cross
 * section from the toolbox's stress-strain calculator. Calculator is bound to the stress-strain
 * results interface for the current CssId and receives the active load through SetLoadForce. Every
 * two- or three-argument query runs the same sequence: SetCssIdAndLoadForceId selects the section
 * and load, Calculate runs, then one getter reads the value, so each call recomputes. The shorter
 * overloads fill in CHelpUtils.s_cssID_SDF_Base for the indices they omit.
 */
using System;
using System.Windows.Forms;
using Interop.EP_ConcreteToolboxLib;
using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec.ConcreteDLL
{
    public class TStressStrain : TInterfaceObjectBase
    {
        /// <summary>
        /// Typed view of the stress-strain results interface. The as-cast leaves it null rather
        /// than throwing if the toolbox returns another interface type, so a mismatch only shows up
        /// at first use.
        /// </summary>
        internal EP_SectStressStrainCalcAndRes Calculator; 

        protected override void RegenerateMembers()
        {
            try
            {
                // Requests the stress-strain results kind, not the characteristic kind used for
                // area results, for the section currently in CssId.
                Calculator = ToolBoxContext.Calculator1D.GetCalculationAndResultsInterface(this.CssId, eEP_TypeResults1D.eEP_TypeStressStrain) as EP_SectStressStrainCalcAndRes;
            }
            catch
            {
                // Whatever the toolbox throws during the lookup, callers see this single message
                // carrying the section id and the class name.
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", this.CssId, "TStressStrain"));
            }
        }

        protected override void SetLoadForce()
        {
            try
            {
                // The components go in the order N, My, Mz, Vy, Vz, Mx, with Mx last rather than
                // beside My and Mz; reordering them would feed a different load into the
                // calculator.
                this.Calculator.SetLoadForces(this.ActLoadForce.N, this.ActLoadForce.My, this.ActLoadForce.Mz, this.ActLoadForce.Vy, this.ActLoadForce.Vz, this.ActLoadForce.Mx);
            }
            catch
            {
                // Uses the same wrapping as RegenerateMembers, so a failure while passing the load
                // also reports the section id.
                throw new Exception(string.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", this.CssId, "TStressStrain"));
            }
        }

        public TStressStrain(TInterfaceObjectBaseContext _context)
            : base(_context)
        {
            // Binds Calculator right after the base constructor, so queries on a fresh instance
            // already have an interface to call.
            RegenerateMembers();
        }


        /// <summary>
        /// Counts concrete fibres of the base section. Like every result in this class, the count
        /// is returned as a Double.
        /// </summary>
        public Double GetCountFibresConcrete()
        {
            return GetCountFibresConcrete(CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetCountFibresConcrete(double CSIndex)
        {
            // Queries that take no load index pass the base load id and true as the third
            // argument. Load-dependent queries pass the caller's load index and false instead.
            // CSIndex goes through Convert.ToInt32, which rounds with ties to even (1.5 gives 2,
            // 2.5 gives 2) and throws OverflowException outside the int range.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            // Calculate runs before every read, so calling several getters in a row repeats the
            // full calculation each time.
            Calculator.Calculate();
            return Calculator.GetCountFibresConcrete();
        }


        /// <summary>
        /// Only this two-argument form exists; no overload fills in the section index for the
        /// component id.
        /// </summary>
        public Double GetFibreComponentIDConcrete(double CSIndex, double fibreIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            // fibreIndex goes through Convert.ToInt32, which rounds, whereas methods taking Index
            // use an (int) cast, which truncates. For example, 2.7 selects fibre 3 here but fibre
            // 2 in those methods.
            return Calculator.GetFibreComponentIDConcrete(Convert.ToInt32(fibreIndex));
        }

        public Double GetCountFibresReinforcement()
        {
            return GetCountFibresReinforcement(CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// Reinforcement counterpart of the concrete fibre count.
        /// </summary>
        public Double GetCountFibresReinforcement(double CSIndex)
        {
            // Uses the same selection as the concrete count (base load id and true), so the caller
            // supplies only the section index.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            return Calculator.GetCountFibresReinforcement();
        }

        /// <summary>
        /// The parameterless extreme-value queries use the base id for both the section and the
        /// load.
        /// </summary>
        public Double GetExtremeStrainOfConcreteMax()
        {
            return GetExtremeStrainOfConcreteMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetExtremeStrainOfConcreteMax(double CSIndex, double ForceIndex)
        {
            // Extreme values pass the caller's load index with false, so, unlike the fibre counts,
            // the load index given here reaches the selection step.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStrainOfConcreteMax();
        }

        public Double GetExtremeStrainOfConcreteMin()
        {
            return GetExtremeStrainOfConcreteMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetExtremeStrainOfConcreteMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStrainOfConcreteMin();

        }

        public Double GetExtremeStrainOfReinfMax()
        {
            return GetExtremeStrainOfReinfMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// Calls GetExtremeStrainOfReinfMax, a different toolbox getter from the one behind
        /// GetReinfExtremeStrainMax further down, so the two methods are not interchangeable.
        /// </summary>
        public Double GetExtremeStrainOfReinfMax(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStrainOfReinfMax();


        }

        public Double GetExtremeStrainOfReinfMin()
        {
            return GetExtremeStrainOfReinfMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetExtremeStrainOfReinfMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStrainOfReinfMin();

        }

        public Double GetExtremeStressOfConcreteMax()
        {
            return GetExtremeStressOfConcreteMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// Stress extremes follow the same select, calculate and read order as the strain extremes
        /// above.
        /// </summary>
        public Double GetExtremeStressOfConcreteMax(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStressOfConcreteMax();

        }

        public Double GetExtremeStressOfConcreteMin()
        {
            return GetExtremeStressOfConcreteMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetExtremeStressOfConcreteMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStressOfConcreteMin();

        }

        public Double GetExtremeStressOfReinfMax()
        {
            return GetExtremeStressOfReinfMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// As with strain, this getter is separate from the one behind GetReinfExtremeStressMax
        /// below.
        /// </summary>
        public Double GetExtremeStressOfReinfMax(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStressOfReinfMax();
        }

        public Double GetExtremeStressOfReinfMin()
        {
            return GetExtremeStressOfReinfMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetExtremeStressOfReinfMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetExtremeStressOfReinfMin();

        }

        public Double GetFibreExtremeStrainMax()
        {
            return GetFibreExtremeStrainMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// Extreme strain over the fibres, read through its own toolbox getter after the same
        /// load-dependent selection.
        /// </summary>
        public Double GetFibreExtremeStrainMax(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetFibreExtremeStrainMax();

        }

        public Double GetFibreExtremeStrainMin()
        {
            return GetFibreExtremeStrainMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetFibreExtremeStrainMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetFibreExtremeStrainMin();

        }

        public Double GetFibreExtremeStressMax()
        {
            return GetFibreExtremeStressMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// Extreme fibre stress; it takes section and load indices like the other extreme queries.
        /// </summary>
        public Double GetFibreExtremeStressMax(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetFibreExtremeStressMax();

        }

        public Double GetFibreExtremeStressMin()
        {
            return GetFibreExtremeStressMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetFibreExtremeStressMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetFibreExtremeStressMin();

        }

        /// <summary>
        /// Uses the base section; Index picks a fibre in the concrete fibre list.
        /// </summary>
        public TStructure GetFibrePositionConcrete(double Index)
        {
            return GetFibrePositionConcrete(CHelpUtils.s_cssID_SDF_Base, Index);
        }
        public TStructure GetFibrePositionConcrete(double CSIndex, double Index)
        {
            // Fibre positions use the no-load selection: the base load id and true.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();

            double Y;
            double Z;

            // The (int) cast truncates, so an Index of 3.9 reads fibre 3. The toolbox returns the
            // two coordinates through out parameters.
            Calculator.GetFibrePositionConcrete((int)Index, out Y, out Z);

            // Packs the coordinates into a TStructure under the keys "Y" and "Z"; callers read
            // them by those names.
            TStructure _Result = new TStructure(string.Empty);

            _Result["Y"] = Y;
            _Result["Z"] = Z;

            return _Result;


        }

        public TStructure GetFibrePositionReinf(double Index)
        {
            return GetFibrePositionReinf(CHelpUtils.s_cssID_SDF_Base, Index);
        }
        public TStructure GetFibrePositionReinf(double CSIndex, double Index)
        {
            // Reinforcement positions use the same no-load selection as concrete positions.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            double Y;
            double Z;

            // The (int) cast truncates Index here as well before the reinforcement fibre is read.
            Calculator.GetFibrePositionReinf((int)Index, out Y, out Z);


            TStructure _Result = new TStructure(string.Empty);

            _Result["Y"] = Y;
            _Result["Z"] = Z;

            return _Result;


        }

        /// <summary>
        /// Limit values take only a section index and an item index; the one-argument form uses the
        /// base section.
        /// </summary>
        public Double GetLimitStrainOfConcrete(double Index)
        {
            return GetLimitStrainOfConcrete(CHelpUtils.s_cssID_SDF_Base, Index);
        }
        public Double GetLimitStrainOfConcrete(double CSIndex, double Index)
        {
            // Limit queries use the no-load selection (base load id and true), like the fibre
            // counts and positions.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            return Calculator.GetLimitStrainOfConcrete((int)Index);

        }

        public Double GetLimitStrainOfReinf(double Index)
        {
            return GetLimitStrainOfReinf(CHelpUtils.s_cssID_SDF_Base, Index);
        }
        /// <summary>
        /// Reinforcement limit strain; Index is truncated by the cast before it reaches the
        /// toolbox.
        /// </summary>
        public Double GetLimitStrainOfReinf(double CSIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            return Calculator.GetLimitStrainOfReinf((int)Index);
        }

        public Double GetLimitStressOfConcrete(double Index)
        {
            return GetLimitStressOfConcrete(CHelpUtils.s_cssID_SDF_Base, Index);
        }
        /// <summary>
        /// Concrete limit stress; it uses the same no-load selection and index truncation as the
        /// limit strains.
        /// </summary>
        public Double GetLimitStressOfConcrete(double CSIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            return Calculator.GetLimitStressOfConcrete((int)Index);
        }

        public Double GetLimitStressOfReinf(double Index)
        {
            return GetLimitStressOfReinf(CHelpUtils.s_cssID_SDF_Base, Index);
        }
        public Double GetLimitStressOfReinf(double CSIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            return Calculator.GetLimitStressOfReinf((int)Index);
        }

        public Double GetReinfExtremeStrainMax()
        {
            return GetReinfExtremeStrainMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// Calls GetReinfExtremeStrainMax, which is separate from GetExtremeStrainOfReinfMax above
        /// even though the two names are close.
        /// </summary>
        public Double GetReinfExtremeStrainMax(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetReinfExtremeStrainMax();

        }

        public Double GetReinfExtremeStrainMin()
        {
            return GetReinfExtremeStrainMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetReinfExtremeStrainMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetReinfExtremeStrainMin();

        }

        public Double GetReinfExtremeStressMax()
        {
            return GetReinfExtremeStressMax(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        /// <summary>
        /// Stress counterpart of the reinforcement extremes above; it takes section and load
        /// indices.
        /// </summary>
        public Double GetReinfExtremeStressMax(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetReinfExtremeStressMax();

        }

        public Double GetReinfExtremeStressMin()
        {
            return GetReinfExtremeStressMin(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base);
        }
        public Double GetReinfExtremeStressMin(double CSIndex, double ForceIndex)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetReinfExtremeStressMin();

        }

        /// <summary>
        /// The one-argument form uses the base id for both the section and the load, leaving only
        /// the fibre index to the caller.
        /// </summary>
        public Double GetStrainOfConcrete(double Index)
        {
            return GetStrainOfConcrete(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, Index);
        }
        /// <summary>
        /// Per-fibre strain needs section, load and fibre index together. The first two are rounded
        /// by Convert.ToInt32, while the fibre index is truncated by the cast.
        /// </summary>
        public Double GetStrainOfConcrete(double CSIndex, double ForceIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetStrainOfConcrete((int)Index);

        }

        public Double GetStrainOfReinf(double Index)
        {
            return GetStrainOfReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, Index);
        }
        /// <summary>
        /// Reinforcement fibre strain; it uses the same three-index selection as the concrete
        /// version.
        /// </summary>
        public Double GetStrainOfReinf(double CSIndex, double ForceIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetStrainOfReinf((int)Index);
        }

        public Double GetStressOfConcrete(double Index)
        {
            return GetStressOfConcrete(CHelpUtils.s_cssID_SDF_Base,CHelpUtils.s_cssID_SDF_Base, Index);
        }
        /// <summary>
        /// Per-fibre concrete stress, selected by section, load and truncated fibre index.
        /// </summary>
        public Double GetStressOfConcrete(double CSIndex, double ForceIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetStressOfConcrete((int)Index);
        }

        public Double GetStressOfReinf(double Index)
        {
            return GetStressOfReinf(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, Index);
        }
        /// <summary>
        /// Per-fibre reinforcement stress; it is read after a fresh Calculate, like every query
        /// here.
        /// </summary>
        public Double GetStressOfReinf(double CSIndex, double ForceIndex, double Index)
        {
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), Convert.ToInt32(ForceIndex), false);
            Calculator.Calculate();
            return Calculator.GetStressOfReinf((int)Index);

        }

        /// <summary>
        /// Bar diameter of one reinforcement fibre in the base section.
        /// </summary>
        public Double GetFiberReinfDiameter(double Index)
        {
            return GetFiberReinfDiameter(CHelpUtils.s_cssID_SDF_Base, Index);
        }
        public Double GetFiberReinfDiameter(double CSIndex, double Index)
        {
            // Uses the no-load selection with the base load id and true, and Index is truncated by
            // the cast before the diameter is read.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), CHelpUtils.s_cssID_SDF_Base, true);
            Calculator.Calculate();
            return Calculator.GetFiberReinfDiameter((int)Index);
        }

    }
}
