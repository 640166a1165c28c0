using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Result of the multi-force reinforcement design; HashKey names the design result for later
    /// reads.
    /// </summary>
    public class CEP_DesignReinf4MultiForceOut
    {
        public eEP_DesignReinfError Result;
        public int HashKey;
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
