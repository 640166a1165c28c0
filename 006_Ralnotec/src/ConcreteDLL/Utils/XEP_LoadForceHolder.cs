using System.Collections.Generic;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// </summary>
    public class XEP_LoadForceHolder
    {
        #region Member_Sup

        /// <summary>
        /// Force arrays keyed by ID; key 0 always exists after construction and after Clear.
        /// </summary>
        Dictionary<int, XEP_LoadForceArray> _LoadForceArr;

        TTraceInfo _logger;

        #endregion

        #region Member

        public XEP_LoadForceHolder()
        {
            _LoadForceArr = new Dictionary<int, XEP_LoadForceArray>();
            _LoadForceArr[0] = new XEP_LoadForceArray();
        }
        /// <summary>
        /// Internal use Only.<br/>
        /// </summary>
        public void Clear()
        {
            _LoadForceArr.Clear();
            _LoadForceArr[0] = new XEP_LoadForceArray();
        }
        /// <summary>
        /// Internal use Only.<br/>
        /// </summary>
        public void AttachLogger(TTraceInfo logger)
        {
            _logger = logger;

            foreach (var actLoadForceArray in _LoadForceArr)
            {
                actLoadForceArray.Value.AttachLogger(logger);
            }
        }
        /// <summary>
        /// Internal use Only.<br/>
        /// For create LoadForceArray
        /// </summary>
        /// <param name="index">ID for LoadForceArray</param>
        /// <param name="log">Add Log Message</param>
        /// <returns></returns>
        public XEP_LoadForceArray AddLoadForceArray(int index, bool log = false)
        {
            _LoadForceArr[index] = new XEP_LoadForceArray();
            return _LoadForceArr[index];
        }
        /// <summary>
        /// Internal use Only.<br/>
        /// LoadForceArray is defaul value NULL BUT also new empty LoadForceArray.<br/>
        /// </summary>
        public XEP_LoadForceArray GetLoadForceArray(int index, bool log = false)
        {
            if (!_LoadForceArr.ContainsKey(index))
            {
                // The non-short-circuit & evaluates both sides, which is harmless here because
                // both are plain booleans.
                if(_logger != null & log)
                {
                    _logger.TraceError("CONCRETE: Force array with index" + index.ToString("0") + "was not created !");
                }
               
                return null;
            }
            return _LoadForceArr[index];
        }
        /// <summary>
        /// Internal use Only.<br/>
        /// </summary>
        public LoadForce GetLoadForce(int arrayIndex, int forceIndex, bool log = false)
        {
            XEP_LoadForceArray arr = GetLoadForceArray(arrayIndex, log);

            if (arr == null)
            {
                return null;
            }
            return arr.GetLoadForce(forceIndex, log);
        }
        #endregion
    }
}
