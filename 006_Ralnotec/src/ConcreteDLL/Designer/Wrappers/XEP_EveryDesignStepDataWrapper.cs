/*
 * Holds the data of one design step: sorted and unsorted force indexes, a calculated flag, POD
 * data and the force item. The constructor creates the nested wrappers, and Convert copies the
 * scalar fields before delegating to the nested wrappers' own Convert methods.
 */
using System;
using System.Text;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Designer.Wrappers
{
    /// <summary>
    /// IDL structure XEP_EveryDesignStepDataWrapper.
    /// </summary>
    public class XEP_EveryDesignStepDataWrapper
    {

        #region Constructor

        internal XEP_EveryDesignStepDataWrapper()
        {
            // -1 in both indexes marks that the step has not been filled from interop data yet.
            ForceIndex = -1;
            ForceIndexUnsorted = -1;

            Calculated = General.XEP_BoolWrapper.eEP_False;
            
			// The nested wrappers are created here because Convert fills them in place instead of
			// allocating new ones.
			PodData = new General.PODdata.XEP_OneDesignStepPODDataWrapper();
            
            Force = new General.XEP_ForceItemWrapper();
        }

        #endregion Constructor

        internal void Convert(SEP_EveryDesignStepData data)
        {
            ForceIndex = data.forceIndex;
            ForceIndexUnsorted = data.forceIndexUnsorted;
            // The interop bool is mapped through General.Conventor, so Calculated keeps the
            // wrapper enum rather than a C# bool.
            Calculated = General.Conventor.Convert(data.bCalculated);

            // If a caller has set PodData or Force to null, these calls throw a
            // NullReferenceException, since they are invoked on the existing objects.
            PodData.Convert(data.podData);
            Force.Convert(data.force);
        }

        #region Properties

        public int ForceIndex
        {
            get;
            set;
        }

        public int ForceIndexUnsorted
        {
            get;
            set;
        }

        public General.XEP_BoolWrapper Calculated
        {
            get;
            set;
        }

		public General.PODdata.XEP_OneDesignStepPODDataWrapper PodData
        {
            get;
            set;
        }

        public General.XEP_ForceItemWrapper Force
        {
            get;
            set;
        }

        #endregion Properties
    }
}
