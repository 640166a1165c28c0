/*
 * Holds design checker settings and converts them to the interop struct, mapping the TestPOD bool
 * to eEP_Bool.eEP_True or eEP_False. Defaults are a force compare precision of 0.1 and TestPOD
 * true; TFactory.CreateDesignCheckerSetting sets only the precision, so TestPOD stays true there.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    
    public class CEP_DesignCheckerSettingIn
    {
        public CEP_DesignCheckerSettingIn()
        {
            ForceComparePreccision = 0.1;
            TestPOD = true;
        }

        public SEP_DesignCheckerSettingIn Convert()
        {
            SEP_DesignCheckerSettingIn retVal = new SEP_DesignCheckerSettingIn()
            {
                m_forceComparePreccision = ForceComparePreccision,
                m_testPOD = TestPOD?eEP_Bool.eEP_True:eEP_Bool.eEP_False,
            };

            return retVal;
        }

        public double ForceComparePreccision;
        public bool TestPOD;
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
