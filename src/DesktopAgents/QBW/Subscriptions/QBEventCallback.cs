using Serilog;
using Strongbox.QBW;
using Strongbox.QBW.Types;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// The object QuickBooks calls with each subscribed event. inform returns as soon as the event
    /// is parsed and queued: the handlers run one event at a time, in the order received, on a
    /// thread of their own, because they may block on dialogs while the COM thread has to keep
    /// pumping messages.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class QBEventCallback : Strongbox.Services.Implementation.ServiceBase<QBEventCallback>, IQBEventCallback, IDisposable
    {
        private readonly BlockingCollection<IQBEvent> _events = new BlockingCollection<IQBEvent>();
        private readonly Thread _dispatchThread;

        public QBEventCallback(IEnumerable<IQBUIEventHandler> uiEventHandlers, IEnumerable<IQBUIExtensionEventHandler> uiExtensionEventHandlers, IEnumerable<IQBDataEventHandler> dataEventHandlers, ILogger logger = null)
            : base(logger)
        {
            UIEventHandlers = uiEventHandlers?.ToArray() ?? throw new ArgumentNullException(nameof(uiEventHandlers));
            UIExtensionEventHandlers = uiExtensionEventHandlers?.ToArray() ?? throw new ArgumentNullException(nameof(uiExtensionEventHandlers));
            DataEventHandlers = dataEventHandlers?.ToArray() ?? throw new ArgumentNullException(nameof(dataEventHandlers));

            _dispatchThread = new Thread(DispatchEvents) { IsBackground = true, Name = "QuickBooks event handlers" };
            _dispatchThread.Start();
        }

        protected IQBUIEventHandler[] UIEventHandlers { get; private set; }

        protected IQBUIExtensionEventHandler[] UIExtensionEventHandlers { get; private set; }

        protected IQBDataEventHandler[] DataEventHandlers { get; private set; }

        /// <summary>
        /// Raised on the handlers' thread once every handler has received a company-file Close.
        /// </summary>
        public event Action CompanyFileClosed;

        /// <summary>
        /// Called by QuickBooks. No exception leaves this method, so QuickBooks always gets S_OK;
        /// an event that cannot be read is logged and dropped.
        /// </summary>
        public void inform(string eventXML)
        {
            var log = Logger.ForContext("MethodName", nameof(inform));

            try
            {
                var qbEvent = new QBXmlSerializer().DeserializeEvent(eventXML);
                if (qbEvent == null)
                {
                    log.Warning("Ignoring a QuickBooks event that is not a known event type. EventXML={eventXML}", eventXML);
                    return;
                }

                _events.Add(qbEvent);
            }
            catch (Exception ex)
            {
                log.Error(ex, "Failed to receive a QuickBooks event. EventXML={eventXML}", eventXML);
            }
        }

        /// <summary>
        /// Stops taking events and waits until the queued ones have been handled.
        /// </summary>
        public void Dispose()
        {
            _events.CompleteAdding();
            _dispatchThread.Join();
        }

        private void DispatchEvents()
        {
            foreach (var qbEvent in _events.GetConsumingEnumerable())
            {
                switch (qbEvent)
                {
                    case UIEvent uiEvent:
                        Deliver(UIEventHandlers, h => h.Receive(uiEvent));
                        if (uiEvent.CompanyFileEvent?.CompanyFileEventOperation == CompanyFileEventOperation.Close)
                        {
                            CompanyFileClosed?.Invoke();
                        }
                        break;
                    case UIExtensionEvent uiExtensionEvent:
                        Deliver(UIExtensionEventHandlers, h => h.Receive(uiExtensionEvent));
                        break;
                    case DataEvent dataEvent:
                        Deliver(DataEventHandlers, h => h.Receive(dataEvent));
                        break;
                }
            }
        }

        /// <summary>
        /// Every handler gets the event, even when one before it throws.
        /// </summary>
        private void Deliver<THandler>(IEnumerable<THandler> handlers, Action<THandler> receive)
        {
            foreach (var handler in handlers)
            {
                try
                {
                    receive(handler);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "The QuickBooks event handler {handler} failed.", handler.GetType().Name);
                }
            }
        }
    }
}
