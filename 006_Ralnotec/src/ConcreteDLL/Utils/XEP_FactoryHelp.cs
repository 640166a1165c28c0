using System;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// </summary>
    public static class XEP_FactoryHelp
    {
        /// <summary>
        /// Creates the singleton once, under the lock, the first time it is asked for.
        /// </summary>
        public static T Instance<T>(ref T singleton, object myLock, Func<T> create) where T : class
        {
            if (singleton == null)
            {
                lock (myLock)
                {
                    if (singleton == null)
                    {
                        singleton = create();
                    }
                }
            }
            return singleton;
        }
    }
}
