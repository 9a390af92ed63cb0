using DesktopAgents.WinApi;
using System;
using System.Runtime.InteropServices;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// The class factory ComServer registers for the subscribed CLSID. Every instance QuickBooks
    /// creates is the one callback, so all events share its queue and keep their order.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class QBEventCallbackClassFactory : IClassFactory
    {
        private const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
        private const int S_OK = 0;

        private readonly QBEventCallback _callback;

        public QBEventCallbackClassFactory(QBEventCallback callback)
        {
            _callback = callback ?? throw new ArgumentNullException(nameof(callback));
        }

        public int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            if (pUnkOuter != IntPtr.Zero)
            {
                return CLASS_E_NOAGGREGATION;
            }

            // QueryInterface answers IUnknown and IQBEventCallback, and E_NOINTERFACE for the rest.
            var unknown = Marshal.GetIUnknownForObject(_callback);
            try
            {
                return Marshal.QueryInterface(unknown, in riid, out ppvObject);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        /// <summary>
        /// The server lives as long as ComServer's message loop, not as long as the locks.
        /// </summary>
        public int LockServer(bool fLock) => S_OK;
    }
}
