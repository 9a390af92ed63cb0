/*
 * Declares the COM runtime calls used to host class objects on a thread: initialize COM, register
 * class objects, resume them, revoke them, and uninitialize.
 */
using System;
using System.Runtime.InteropServices;

namespace DesktopAgents.WinApi
{
    class Ole32
    {
        /// <summary>
        /// Returns an HRESULT as Int32, where a negative value means failure.
        /// </summary>
        [DllImport("ole32.dll")]
        internal static extern Int32 CoInitializeEx(IntPtr pvReserved, uint dwCoInit);

        /// <summary>
        /// lpdwRegister receives the cookie that CoRevokeClassObject later takes.
        /// </summary>
        [DllImport("ole32.dll")]
        internal static extern Int32 CoRegisterClassObject(
            [In] ref Guid rclsid,
            [In, MarshalAs(UnmanagedType.IUnknown)]
            object pUnk,
            uint dwClsContext, uint flags,
            out uint lpdwRegister);

        [DllImport("ole32.dll")]
        internal static extern Int32 CoResumeClassObjects();

        [DllImport("ole32.dll")]
        internal static extern Int32 CoRevokeClassObject(uint dwRegister);

        [DllImport("ole32.dll")]
        internal static extern void CoUninitialize();
    }
}
