/*
 * Collects the reinforcement design settings as plain C# properties and converts them into the
 * interop structure. The coefficient is copied as is, and each bool becomes eEP_True or eEP_False.
 * The constructor defaults are a coefficient of 1, no improved results, bypassing the post-process
 * for uniaxial design, and no POD info for every step.
 */
using System;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Designer.Wrappers
{
    /// <summary>
    /// C#-compatible structure for SEP_ReinfDesignSettingIn
    /// original:
    /// IDL structure SEP_ReinfDesignSettingIn.
    /// </summary>
    public class XEP_ReinfDesignSettingInWrapper
    {

        #region Constructor

        public XEP_ReinfDesignSettingInWrapper()
        {
            // 1 leaves the reinforcement area unscaled, so a caller that never sets it passes the
            // neutral factor.
            ReinfAsMultiplicationCoeff = 1;

            ImprovedDesignResults = false;

            // Unlike the other flags, this one starts as true, so the bypass is on unless a caller
            // switches it off.
            ByPassDesignPostProcess4UniaxialDesign = true;

            CalculatePodInfo4EveryDesignStep = false;
        }


        #endregion Constructor

        #region Properties

        public double ReinfAsMultiplicationCoeff
        {
            get;
            set;
        }

        public bool ImprovedDesignResults
	    {
            get;
            set;
	    }

        public bool ByPassDesignPostProcess4UniaxialDesign
        {
            get;
            set;
        }

        public bool CalculatePodInfo4EveryDesignStep
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public SEP_ReinfDesignSettingIn Convert()
        {
            // Each C# bool is mapped with a conditional to eEP_True or eEP_False. For example,
            // ImprovedDesignResults = true gives m_improveDesignResults = eEP_True.
            var tResult = new SEP_ReinfDesignSettingIn()
            {
                m_reinfAsMultiplicationCoeff = ReinfAsMultiplicationCoeff,
                m_improveDesignResults = ImprovedDesignResults ? eEP_Bool.eEP_True : eEP_Bool.eEP_False,
                m_byPassDesignPostProcess4UniaxialDesign = ByPassDesignPostProcess4UniaxialDesign ? eEP_Bool.eEP_True : eEP_Bool.eEP_False,
                m_calculatePODInfo4EveryDesignStep = CalculatePodInfo4EveryDesignStep ? eEP_Bool.eEP_True : eEP_Bool.eEP_False
            };
            // A new structure is built on each call, so later property changes do not affect
            // structures already returned.
            return tResult;
        }                                             // Convert()

        #endregion Methods
    }
}
