/*
 * Holds five height values copied from the toolbox's effective-height struct. The constructor
 * zeroes all of them and Convert overwrites each one field for field, so an instance that was
 * never converted reports 0.0 everywhere.
 */
using System;

namespace Ralnotec.ConcreteDLL.General.PODdata
{
    public class XEP_EffectHeightDataWrapper
    {
        internal XEP_EffectHeightDataWrapper()
        {
            HeightX = 0.0;
            HeightD = 0.0;
            HeightZ = 0.0;
            HeightZplus = 0.0;
            HeightZminus = 0.0;
        }

        internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_EffectHeightData data)
        {
            HeightX = data.dheightX;
            HeightD = data.dheightD;
            HeightZ = data.dheightZ;
            HeightZplus = data.dheightZplus;
            HeightZminus = data.dheightZminus;
        }

        public double HeightX { get; set; }
        public double HeightD { get; set; }
        public double HeightZ { get; set; }
        public double HeightZplus { get; set; }
        public double HeightZminus { get; set; }
    }
}
