/*
 * Holds the strain values Eps0, EpsY and EpsZ and a calculation status copied from the toolbox.
 * Until Convert runs, the status is NotDone; Convert takes it through Conventor.Convert, which
 * also maps any unknown toolbox status to NotDone.
 */
using System;
using System.Text;

namespace Ralnotec.ConcreteDLL.General.PODdata
{
    public class XEP_PODdataWrapper
    {
        internal XEP_PODdataWrapper()
        {
            Eps0 = 0.0;
            EpsY = 0.0;
            EpsZ = 0.0;
            Result = XEP_PODresult_IDLWrapper.eEP_PODresult_NotDone;
        }

        internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_PODdata data)
        {
            Eps0 = data.dEps0;
            EpsY = data.dEpsY;
            EpsZ = data.dEpsZ;
            Result = Conventor.Convert(data.result);
        }

        public double Eps0 { get; set; }
        public double EpsY { get; set; }
        public double EpsZ { get; set; }
        public XEP_PODresult_IDLWrapper Result { get; set; }
    }
}
