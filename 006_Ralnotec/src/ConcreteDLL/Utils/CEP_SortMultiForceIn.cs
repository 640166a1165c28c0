/*
 * Collects the script's settings for sorting a force array and converts them into the toolbox's
 * sort input. The design type reuses the multi-force design enum, whose values match the toolbox
 * enum, so Convert casts it directly.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Input of the force sorting: the forces of ForceIndexSource are sorted into
    /// ForceIndexDestination.
    /// </summary>
    public class CEP_SortMultiForceIn
    {
        public CEP_SortMultiForceIn()
        {
            TypeDesign = CEP_DesignReinf4MultiForceIn.eTypeDesign.eAuto;
        }

        public double DesAddDataID;
        public double ForceIndexSource;
        public double ForceIndexDestination;
        public bool SymmetricReinf;
        public double LimitNormalForce;
        public CEP_DesignReinf4MultiForceIn.eTypeDesign TypeDesign;

        public SEP_SortMultiForceIn Convert()
        {
            // The id loses any fraction in the int cast, so 4.5 becomes 4. The bool maps to the
            // toolbox's true/false enum.
            return new SEP_SortMultiForceIn()
            {
                m_idDesAddData = (int)DesAddDataID,
                m_symmetricReinf = SymmetricReinf ? eEP_Bool.eEP_True : eEP_Bool.eEP_False,
                m_limitNormalForce = LimitNormalForce,
                m_typeDes = (eEP_DesignType4MultiForce)TypeDesign,
            };
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
