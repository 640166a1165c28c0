/*
 * Carries one set of six section forces between callers and the toolbox struct in both directions.
 * Convert(data) copies the struct into the properties, and Convert() builds a new struct from
 * them.
 */
using System;

namespace Ralnotec.ConcreteDLL.General
{
    public class XEP_ForceItemWrapper
    {
        internal XEP_ForceItemWrapper()
        {
            N = 0.0;
            My = 0.0;
            Mz = 0.0;
            Mx = 0.0;
            Vy = 0.0;
            Vz = 0.0;
        }

        internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_ForceItem data)
        {
            N = data.m_dN;
            My = data.m_dMy;
            Mz = data.m_dMz;
            Mx = data.m_dMx;
            Vy = data.m_dVy;
            Vz = data.m_dVz;
        }
        
        internal Interop.EP_ConcreteToolboxLib.SEP_ForceItem Convert()
        {
            // The struct is declared without new, so C# requires each of its fields to be assigned
            // below before it can be returned.
            Interop.EP_ConcreteToolboxLib.SEP_ForceItem target;

            target.m_dN = N;
            target.m_dMy = My;
            target.m_dMz = Mz;
            target.m_dMx = Mx;
            target.m_dVy = Vy;
            target.m_dVz = Vz;

            return target;
        }

        public double N { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }
        public double Mx { get; set; }
        public double Vy { get; set; }
        public double Vz { get; set; }
    }
}
