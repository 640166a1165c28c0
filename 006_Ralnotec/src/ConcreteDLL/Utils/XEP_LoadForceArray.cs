using System.Collections.Generic;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// A list of forces under one force array ID; a new array holds no force.
    /// </summary>
    public class XEP_LoadForceArray
    {
        public List<LoadForce> Load = new List<LoadForce>();
        /// <summary>
        /// Set when every force has got its biaxial coefficient (SetBiaxialCoef).
        /// </summary>
        public bool IsBiaxCoefValid;
        /// <summary>
        /// Set when every force has got its maximal compression portion.
        /// </summary>
        public bool IsMaximalCompressionPortionValid;

        TTraceInfo _logger;

        public void AttachLogger(TTraceInfo logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Null when there is no force at index.
        /// </summary>
        public LoadForce GetLoadForce(int index, bool log = false)
        {
            if (Load == null || index < 0 || index >= Load.Count)
            {
                if (_logger != null && log)
                {
                    _logger.TraceError("CONCRETE: Force with index " + index.ToString("0") + " was not created !");
                }
                return null;
            }
            return Load[index];
        }

        /// <summary>
        /// The base force, the one SetForces writes.
        /// </summary>
        public LoadForce GetLoadForce()
        {
            return GetLoadForce(CHelpUtils.s_cssID_SDF_Base);
        }
    }
}
