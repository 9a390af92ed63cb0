using System;
using System.Runtime.InteropServices;

namespace DesktopAgents.WinApi
{
    /// <summary>
    /// The COM class factory that CoRegisterClassObject publishes; COM calls CreateInstance when a
    /// client creates the registered CLSID. Both methods return an HRESULT.
    /// </summary>
    [ComImport]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IClassFactory
    {
        [PreserveSig]
        int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);

        [PreserveSig]
        int LockServer([MarshalAs(UnmanagedType.Bool)] bool fLock);
    }
}
