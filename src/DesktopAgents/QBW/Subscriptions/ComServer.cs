using DesktopAgents.WinApi;
using Serilog;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// The out-of-process COM server QuickBooks starts (with -Embedding) to deliver subscribed
    /// events. Run publishes the class factory for the subscribed CLSID and serves until Stop, which
    /// the company file's Close asks for once its handlers have run.
    /// </summary>
    public class ComServer : Strongbox.Services.Implementation.ServiceBase<ComServer>
    {
        private const uint COINIT_APARTMENTTHREADED = 0x2;
        private const uint CLSCTX_LOCAL_SERVER = 0x4;
        private const uint REGCLS_MULTIPLEUSE = 0x1;
        private const uint REGCLS_SUSPENDED = 0x4;
        private const uint WM_QUIT = 0x0012;

        private uint _threadId;

        public ComServer(IQBSubscriptionConfig config, IEnumerable<IQBUIEventHandler> uiEventHandlers, IEnumerable<IQBUIExtensionEventHandler> uiExtensionEventHandlers, IEnumerable<IQBDataEventHandler> dataEventHandlers, ILogger logger = null)
            : base(logger)
        {
            Config = config ?? throw new ArgumentNullException(nameof(config));
            Callback = new QBEventCallback(uiEventHandlers, uiExtensionEventHandlers, dataEventHandlers, logger);
            Callback.CompanyFileClosed += Stop;
        }

        protected IQBSubscriptionConfig Config { get; private set; }

        protected QBEventCallback Callback { get; private set; }

        /// <summary>
        /// Blocks on the calling thread, which must be the STA thread of the process, until WM_QUIT
        /// reaches it. The registration is revoked before Run returns, so the next event starts a
        /// new server.
        /// </summary>
        public void Run()
        {
            var log = Logger.ForContext("MethodName", nameof(Run));

            // Main is [STAThread], so COM is already initialised and this gives S_FALSE.
            var hr = Ole32.CoInitializeEx(IntPtr.Zero, COINIT_APARTMENTTHREADED);
            Marshal.ThrowExceptionForHR(hr);
            try
            {
                _threadId = Kernel32.GetCurrentThreadId();

                var clsid = Config.CLSID;
                Marshal.ThrowExceptionForHR(Ole32.CoRegisterClassObject(ref clsid, new QBEventCallbackClassFactory(Callback),
                    CLSCTX_LOCAL_SERVER, REGCLS_MULTIPLEUSE | REGCLS_SUSPENDED, out var cookie));
                try
                {
                    Marshal.ThrowExceptionForHR(Ole32.CoResumeClassObjects());
                    log.Information("Serving QuickBooks events for CLSID={clsid}.", clsid);

                    // GetMessage gives 0 for WM_QUIT and -1 on an error; both end the loop.
                    while (User32.GetMessage(out var msg, IntPtr.Zero, 0, 0) > 0)
                    {
                        User32.TranslateMessage(ref msg);
                        User32.DispatchMessage(ref msg);
                    }
                }
                finally
                {
                    Ole32.CoRevokeClassObject(cookie);
                }

                log.Information("Stopped serving QuickBooks events. Handling the events still queued.");
                Callback.Dispose();
            }
            finally
            {
                Ole32.CoUninitialize();
            }
        }

        /// <summary>
        /// Ends Run's message loop; callable from any thread.
        /// </summary>
        public void Stop()
        {
            if (!User32.PostThreadMessage(_threadId, WM_QUIT, UIntPtr.Zero, IntPtr.Zero))
            {
                Logger.Warning("Failed to post WM_QUIT to the COM server thread {threadId}.", _threadId);
            }
        }
    }
}
