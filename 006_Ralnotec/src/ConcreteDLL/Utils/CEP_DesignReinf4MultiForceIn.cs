/*
 * Holds the script's input for a multi-force reinforcement design and turns it into the toolbox
 * struct. The enum mirrors the toolbox design type by value, so the instance Convert and the
 * static Convert can cast between the two directly, with no lookup.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Input of the multi-force reinforcement design: the design data, the force array and the
    /// design type.
    /// </summary>
    public class CEP_DesignReinf4MultiForceIn
    {
        /// <summary>
        /// Design type; scripts reach it as TypeDesign.
        /// </summary>
        public enum eTypeDesign
        {
            /// <summary>
            /// Each member takes the number of its toolbox value, which is what lets both Convert
            /// methods cast instead of mapping by name.
            /// </summary>
            eAuto = (int)eEP_DesignType4MultiForce.E_EP_DesignType4MultiForce_Auto,
            eUniaxialY = (int)eEP_DesignType4MultiForce.E_EP_DesignType4MultiForce_UniaxialY,
            eUniaxialZ = (int)eEP_DesignType4MultiForce.E_EP_DesignType4MultiForce_UniaxialZ,
            eBiaxial = (int)eEP_DesignType4MultiForce.E_EP_DesignType4MultiForce_Biaxial,
        }

        public CEP_DesignReinf4MultiForceIn()
        {
            // The type stays Auto unless the script picks another.
            TypeDesign = eTypeDesign.eAuto;
        }

        public double DesAddDataID;
        public bool SymmetricReinf;
        public double SetForceIndex;
        public eTypeDesign TypeDesign;

        public SEP_DesignReinf4MultiForceIn Convert()
        {
            // The id is cast to int, which drops any fraction, so 2.9 becomes 2. The bool becomes
            // the toolbox's true/false enum.
            return new SEP_DesignReinf4MultiForceIn()
            {
                m_idDesAddData = (int)DesAddDataID,
                m_symmetricReinf = SymmetricReinf ? eEP_Bool.eEP_True : eEP_Bool.eEP_False,
                m_typeDes = (eEP_DesignType4MultiForce)TypeDesign,
            };
        }

        public static eTypeDesign Convert(eEP_DesignType4MultiForce typeDes)
        {
            return (eTypeDesign)typeDes;
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
