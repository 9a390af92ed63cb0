/*
 * Reacts to events raised from an extension window. Only the connect-or-sync tag is acted on, by
 * executing the matching command, and any other tag is logged as unrecognized. Handling is
 * serialized under one static lock. Repeat connect-or-sync events arriving within the debounce
 * interval of the last executed one are dropped. Exceptions are logged rather than rethrown to the
 * event source.
 */
using System;
using DesktopAgents.QBW.Subscriptions;
using Serilog;
using Strongbox.QBW.Types;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Handlers
{
    // This QuickBooks UX Event Handler responds to events initiated from within a UIExtension window.
    internal class QBUIExtensionSubscriptionEventHandler : ServiceBase, IQBUIExtensionEventHandler
    {
        /// <summary>
        /// Static, so it serializes handling across every instance, while the last-invoked time is
        /// kept per instance.
        /// </summary>
        internal static object EventLock = new object();
        
        internal static TimeSpan ConnectOrSyncDebounceInterval = TimeSpan.FromSeconds(10);

        protected ICommandExecutor CommandExecutor;
        /// <summary>
        /// MinValue lets the first event always pass the debounce check.
        /// </summary>
        protected DateTime ConnectOrSyncLastInvoked = DateTime.MinValue;

        public QBUIExtensionSubscriptionEventHandler(ICommandExecutor commandExecutor, ILogger logger = null) : base(logger)
        {
            CommandExecutor = commandExecutor ?? throw new ArgumentNullException(nameof(commandExecutor));
        }

        public void Receive(UIExtensionEvent uiExtensionEvent)
        {
            const string MethodName = nameof(Receive);
            var log = Logger.ForContext(nameof(MethodName), MethodName);
            
            try
            {
                lock (EventLock)
                {
                    log.Information("Handling a UIExtensionEvent Event= {@event}", uiExtensionEvent);

                    if (uiExtensionEvent.EventTag == QuickBooksEvents.Tags.ConnectOrSync)
                    {
                        // Runs inside the lock, so reading and updating the last-invoked time
                        // cannot race between two events.
                        if (ConnectOrSyncIsDebounced())
                        {
                            log.Information("Received the {QBEventTag} event. Running handler in the background.",
                                uiExtensionEvent.EventTag);
                            CommandExecutor.Execute(Commands.ConnectOrSyncOpenCompanyFile.Id);
                        }
                    }
                    else
                    {
                        log.Warning("Received an unrecognized = {QBEventTag}.", uiExtensionEvent.EventTag);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "Failed to handle a QuickBooks UI event due to an exception.");
            }
        }

        private bool ConnectOrSyncIsDebounced()
        {
            const string MethodName = nameof(ConnectOrSyncIsDebounced);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            var now = DateTime.Now;
            // Example with 10 s: after an execution at 0 s, an event at 5 s is dropped and does
            // not move the timestamp. An event at 10 s executes, since 10 s is not less than the
            // interval.
            if (now - this.ConnectOrSyncLastInvoked < ConnectOrSyncDebounceInterval)
            {
                log.Information("Debouncing Connect Or Sync click event. Debounce interval={debounceInterval}.",
                    ConnectOrSyncDebounceInterval);
                return false;
            }

            ConnectOrSyncLastInvoked = now;
            return true;
        }
    }
}
