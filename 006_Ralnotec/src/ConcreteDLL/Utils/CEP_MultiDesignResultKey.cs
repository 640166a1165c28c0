using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Edge and layer of one designed reinforcement of the last multi-force design.
    /// </summary>
    public class CEP_MultiDesignResultKey
    {
        public int EdgeInx;
        public int LayerInx;

        public SEP_MultiDesignResultKey Convert()
        {
            return new SEP_MultiDesignResultKey()
            {
                m_edgeIndex = EdgeInx,
                m_layerIndex = LayerInx,
            };
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
