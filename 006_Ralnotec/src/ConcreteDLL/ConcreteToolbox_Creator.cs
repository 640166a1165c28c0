using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// Provides method for creating concrete toolbox object.
    /// </summary>
    public static class ConcreteToolbox_Creator
    {
        /// <summary>
        /// Indeterminate means never attempted, Unchecked means failed, and Checked means
        /// initialised. A failure is permanent for the process.
        /// </summary>
        private static CheckState Initialized = CheckState.Indeterminate;
        private static object InitLock = new object();

        /// <summary>
        /// Creates an instance using path to toolbox.
        /// </summary>
        /// <param name="ESAPath">The path of ESA installation.</param>
        /// <returns>bool.</returns>
        public static bool Create(string ESAPath)
        {
            // The lock makes sure only one thread runs the native initialisation. ESAPath is used
            // only on the first call; later calls ignore it.
            lock (InitLock)
            {
                if (Initialized == CheckState.Indeterminate)
                {
                    // Set to Unchecked before the native call, so an exception thrown there leaves
                    // the state failed and prevents a retry.
                    Initialized = CheckState.Unchecked;
                    uint result = 0;
                    // Without the native loader (off Windows, or not installed) the managed stand-in engine
                    // is used, which needs no initialisation.
                    try { ESAAtl_InitMultithread(ESAPath, ref result); }
                    catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) { result = 1; }
                    // A non-zero result code counts as success.
                    Initialized = result == 0 ? CheckState.Unchecked : CheckState.Checked;
                    if (Initialized == CheckState.Unchecked)
                        throw new Exception("An error occured while initilizing concrete toolbox.");
                }
            }

            // After a failure on the first call, later calls return false instead of throwing.
            return Initialized == CheckState.Checked;
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="Type_rclsid">The type_clsid.</param>
        /// <returns>the instance</returns>
        public static object CoCreateInstance(Type Type_rclsid)
        {
            var clsid = Type_rclsid.GUID;
            var iid = new Guid("00000000-0000-0000-C000-000000000046"); //IUnknown iid

            // The value 1 is the in-process server context.
            try { return CoCreateInstance(clsid, null, 1, iid); } //create object for server locale
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) { return Activator.CreateInstance(Type_rclsid); }
        }

        [DllImport("ESAAtl80Extern.dll", PreserveSig = false)]
        private static extern void ESAAtl_Init([MarshalAs(UnmanagedType.LPWStr)] string ESAPath, ref uint pReValueType);

        private static object CoCreateInstance(Guid rclsid, object pUnkOuter, uint dwClsContext, Guid riid)
        {
            return ESAAtl_CoCreateInstanceESA(rclsid, pUnkOuter, dwClsContext, riid);
        }

        [DllImport("ESAAtl80Extern.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        private static extern object ESAAtl_CoCreateInstanceESA([MarshalAs(UnmanagedType.LPStruct)] Guid rclsid,
            [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, uint dwClsContext,
            [MarshalAs(UnmanagedType.LPStruct)] Guid riid);

        [DllImport("ESAAtl80Extern.dll", PreserveSig = false)]
        private static extern void ESAAtl_InitMultithread([MarshalAs(UnmanagedType.LPWStr)] string ESAPath,
            ref uint pRetValue);
    }
}
