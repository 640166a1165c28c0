/*
 * Holds the tensile and compression areas read from the toolbox's area struct; both stay 0.0 until
 * Convert copies the two values over.
 */
using System;

namespace Ralnotec.ConcreteDLL.General.PODdata
{
    public class XEP_AreaDataWrapper
    {
        internal XEP_AreaDataWrapper()
        {
            TensileArea = 0.0;
            CompressionArea = 0.0;
        }

        internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_AreaData data)
        {
            TensileArea = data.dtensileArea;
            CompressionArea = data.dcompressionArea;
        }

        public double TensileArea { get; set; }
        public double CompressionArea { get; set; }
    }
}
