using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Result of the force sorting and the design type the sorting chose.
    /// </summary>
    public class CEP_SortMultiForceOut
    {
        public CEP_SortMultiForceOut()
        {
            DesTypeAfterSort = CEP_DesignReinf4MultiForceIn.eTypeDesign.eAuto;
        }

        public eEP_DesignReinfError Result;
        public CEP_DesignReinf4MultiForceIn.eTypeDesign DesTypeAfterSort;
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
