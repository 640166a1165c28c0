/*
 * Groups the strain, effective-height and area results of one design step. The constructor creates
 * all three child wrappers so that Convert can fill them in place from the matching parts of the
 * toolbox struct.
 */
using System;
using System.Text;

namespace Ralnotec.ConcreteDLL.General.PODdata
{
    public class XEP_OneDesignStepPODDataWrapper
    {
        internal XEP_OneDesignStepPODDataWrapper()
        {
            PodData = new XEP_PODdataWrapper();
            EffectHeightData = new XEP_EffectHeightDataWrapper();
            AreaData = new XEP_AreaDataWrapper();
        }

        internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_OneDesignStepPODData data)
        {
            PodData.Convert(data.podData);
            EffectHeightData.Convert(data.effectHeightData);
            AreaData.Convert(data.concreteAreaData);
        }

        public XEP_PODdataWrapper PodData { get; set; }
        public XEP_EffectHeightDataWrapper EffectHeightData { get; set; }
        public XEP_AreaDataWrapper AreaData { get; set; }
    }
}
