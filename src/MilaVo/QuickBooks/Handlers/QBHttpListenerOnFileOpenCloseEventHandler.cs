using System;
using DesktopAgents.QBW.Subscriptions;
using MilaVo.QuickBooks.Services;
using Serilog;
using Strongbox.QBW.Types;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Handlers
{
    /// <summary>
    /// The HTTP server listener can be started and stopped in accordance with two events
    /// sent from QuickBooks. The two events are 
    /// * A user opens a company file. We should have started the server immediately when connected to 
    ///   QB and we only want to listen for localhost connections when a file is open.
    /// * If a user closes a company file, we should stop receiving anything.
    /// * Another important consideration to be taken here is that the user *could* open another company
    ///   file that requires another server port. 
    /// </summary>
    internal class QBHttpListenerOnFileOpenCloseEventHandler : ServiceBase, IQBUIEventHandler, IDisposable
    {
        public QBHttpListenerOnFileOpenCloseEventHandler(IConnectionListener listener, ILogger logger = null) : base(logger)
        {
            Listener = listener ?? throw new ArgumentNullException(nameof(listener));
        }
        protected IConnectionListener Listener { get; set; }
        public void Dispose()
        {
           // Stops the listener on disposal, so it does not outlive the handler.
           Listener.Stop();
        }

        public void Receive(UIEvent fileUiEvent)
        {
            const string MethodName = nameof(Receive);
            var log = Logger.ForContext(nameof(MethodName), MethodName);
            
            log.Information("Handling a UIEvent Event {@event}", fileUiEvent);

            try
            {
                // A missing event, missing company file event or missing operation is logged and
                // ignored.
                if (fileUiEvent?.CompanyFileEvent?.CompanyFileEventOperation == null)
                {
                    log.Warning("Unexpected company file event (null).");
                    return;
                }

                // Operations other than open and close are ignored.
                switch (fileUiEvent.CompanyFileEvent.CompanyFileEventOperation)
                {
                    case CompanyFileEventOperation.Close:
                        log.Information("Stopping HTTP listener in response to company file close event from QB.");
                        Listener.Stop();
                        break;
                    case CompanyFileEventOperation.Open:
                        log.Information("Starting HTTP listener in response to company file open event from QB.");
                        Listener.Listen();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so they do not propagate out of this handler.
                log.Error(ex, "Failed to handle a QuickBooks file open or close event due to an exception.");
            }
        }
    }
}
