/*
 * Shared base for objects that run toolbox calculations on a cross-section with a load force.
 * TInterfaceObjectBaseContext bundles the 1D calculator, the load force holder and the trace, and
 * the base class keeps the current section ID, force ID and active load force.
 * SetCssIdAndLoadForceId selects a section and a force, falling back to
 * CHelpUtils.s_cssID_SDF_Base when a lookup fails. It then calls RegenerateMembers and
 * SetLoadForce in that order, so subclasses rebuild their calculator state before receiving the
 * force.
 */
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Collections.Generic;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// </summary>
    public class TInterfaceObjectBaseContext
    {
        public EP_Esa1DCalculator Calculator1D
        {
            get;
            private set;
        }
        public XEP_LoadForceHolder ForceHolder
        {
            get;
            private set;
        }
        public TTraceInfo Trace;

        public TInterfaceObjectBaseContext(EP_Esa1DCalculator calculator1D, XEP_LoadForceHolder forceHolder, TTraceInfo trace)
        {
            Calculator1D = calculator1D;
            ForceHolder = forceHolder;
            Trace = trace;
        }
    }

    /// <summary>
    /// Internal use Only.<br/>
    /// </summary>
    [IsConst]
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public abstract class TInterfaceObjectBase
    {
        protected TInterfaceObjectBaseContext ToolBoxContext
        {
            get;
            private set;
        }
        protected int CssId
        {
            get;
            private set;
        }
        protected int ForceId
        {
            get;
            private set;
        }
        protected LoadForce ActLoadForce
        {
            get;
            private set;
        }
        protected List<TReinfBar> ReinfBars
        {
            get;
            set;
        }

        public TInterfaceObjectBase(TInterfaceObjectBaseContext _context)
        {
            ToolBoxContext = _context;

            // The initial force is read from the holder using the base ID as both array and force
            // index; the holder returns null when that array is absent.
            ActLoadForce = ToolBoxContext.ForceHolder.GetLoadForce(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, true);

            CssId = CHelpUtils.s_cssID_SDF_Base;
            ForceId = CHelpUtils.s_cssID_SDF_Base;
        }

        /// <summary>
        /// Restores the base IDs and force and empties ReinfBars if a list was set;
        /// RegenerateMembers and SetLoadForce are not called here.
        /// </summary>
        public void Clear()
        {
            ActLoadForce = ToolBoxContext.ForceHolder.GetLoadForce(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, true);

            CssId = CHelpUtils.s_cssID_SDF_Base;
            ForceId = CHelpUtils.s_cssID_SDF_Base;

            if (ReinfBars != null)
            {
                ReinfBars.Clear();
            }
        }

        protected void SetCssIdAndLoadForceId(int cssId, int forceId = -1, bool setOnlyCss = false)
        {
            // FindCrossSection returns an integer that is compared with eEP_True; any other answer
            // selects the base section instead of failing.
            if (ToolBoxContext.Calculator1D.FindCrossSection(cssId) == (Int32)eEP_Bool.eEP_True)
            {
                CssId = cssId;
            }
            else
            {
                CssId = CHelpUtils.s_cssID_SDF_Base;
            }

            // Runs before the force step so that a subclass such as TBaseForce holds a calculator
            // for the new CssId when SetLoadForce uses it.
            RegenerateMembers();

            // With forceId left at -1 the current ForceId and ActLoadForce stay; setOnlyCss skips
            // both the force lookup and SetLoadForce.
            if (forceId != -1 && !setOnlyCss)
            {
                XEP_LoadForceArray actArray = ToolBoxContext.ForceHolder.GetLoadForceArray(forceId);

                if (actArray != null)
                {
                    ForceId = forceId;
                }
                else
                {
                    ForceId = CHelpUtils.s_cssID_SDF_Base;
                }
                
                ActLoadForce = actArray != null ? actArray.GetLoadForce() : ToolBoxContext.ForceHolder.GetLoadForce(CHelpUtils.s_cssID_SDF_Base, CHelpUtils.s_cssID_SDF_Base, true);
            }

            if (!setOnlyCss)
            {
                SetLoadForce();
                if (ToolBoxContext.Trace.Active)
                {
                    // ActLoadForce may be null when the holder lacks the base array, so the trace
                    // then prints an empty string in its place.
                    ToolBoxContext.Trace.TraceInfo("CONCRETE: CssID=" + CssId.ToString() + "; ForceID=" + ForceId.ToString() + "; " + (ActLoadForce != null ? ActLoadForce.ToString() : string.Empty));
                }
            }
            else if (ToolBoxContext.Trace.Active)
            {
                ToolBoxContext.Trace.TraceInfo("CONCRETE: CssID=" + CssId.ToString() + "; ForceID= calculation does not need force !");
            }
        }
        protected abstract void RegenerateMembers();
        protected abstract void SetLoadForce();
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
