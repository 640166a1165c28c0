using System;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal Use Only.<br/>
    /// </summary>
    public class XEP_SdfEnumConventor
    {
        private static readonly object s_myLock = new object();
        private static XEP_SdfEnumConventor s_mySingleton = null;

        private XEP_SdfEnumConventor() { }

        public static XEP_SdfEnumConventor Instance()
        {
            return XEP_FactoryHelp.Instance<XEP_SdfEnumConventor>(ref s_mySingleton, s_myLock,
                () =>
                {
                    return new XEP_SdfEnumConventor();
                });
        }

        /// <summary>
        /// Internal Use Only.<br/>
        /// </summary>
        public double Convert(Object enumValue)
        {
            return System.Convert.ToDouble(enumValue);
        }
    }
}
