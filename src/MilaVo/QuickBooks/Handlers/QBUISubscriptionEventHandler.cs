using System;

using static MilaVo.QuickBooks.Commands;
using MilaVo.QuickBooks.Redux;

using DesktopAgents.QBW.Subscriptions;

using Redux;

using Serilog;

using Strongbox.QBW.Types;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Handlers
{
    /// <summary>
    /// Turns host company-file UI events into store actions. Exceptions are logged and never
    /// rethrown to the event source.
    /// </summary>
    internal class QBUISubscriptionEventHandler
        : ServiceBase, IQBUIEventHandler
    {
        public QBUISubscriptionEventHandler(IStore<ApplicationState> store, ICommandExecutor commandExecutor, ILogger? logger = null)
            : base(logger)
        {
            Store = store ?? throw new ArgumentNullException(nameof(store));
            CommandExecutor = commandExecutor ?? throw new ArgumentNullException(nameof(commandExecutor));
        }

        protected ICommandExecutor CommandExecutor { get; set; }

        protected IStore<ApplicationState> Store { get; set; }

        /// <summary>
        /// A null event, or an operation other than Open or Close, matches neither branch and only
        /// logs.
        /// </summary>
        public void Receive(UIEvent fileUiEvent)
        {
            var logger = Logger.ForContext("MethodName", nameof(Receive));
            logger.Information("Handling a UIEvent Event {@event}", fileUiEvent);

            try
            {
                // The null-conditional chain makes a null event, a null CompanyFileEvent or an
                // unknown operation fall through silently.
                if (fileUiEvent?.CompanyFileEvent?.CompanyFileEventOperation == CompanyFileEventOperation.Open)
                {
                    logger.Information("Handling company file opened.");

                    logger.Information("QuickBooks company file opened. QuickBooksProduct={QBProductName} Version={QBVersion}.{QBMinorVersion} Country={QBCountry}.", fileUiEvent?.HostInfo?.ProductName, fileUiEvent?.HostInfo?.MajorVersion, fileUiEvent?.HostInfo?.MinorVersion, fileUiEvent?.HostInfo?.Country);

                    // NOTE: QBW creates QBW32.exe processes to open individual company files and keep them in memory. Each of these processes registers for the QB Event API. When QuickBooks is started, it creates an initial QBW process without a company file, this process creates a QB API session, opens a company file if a user wishes to do so, and then quits after a period of inactivity. If a user starts QuickBooks and opens a company file, we have multiple QBW processes in memory: 1) the initial QBW process that the user never plans to use and 2) the newly created QBW process containing the QuickBooks company file. Then, this remaining process doesn't close because it has the company file open and implicitly has a QB API session open. Upon process start, IProc::Process() will fire for both of these processes so we want to gracefully handle these duplicate events.
                    if (!bool.TryParse(fileUiEvent?.CompanyFileEvent?.IsAutomaticLogin ?? "", out bool isAutomaticLogin) || !isAutomaticLogin)
                    {
                        // Only the exact text "true" (any casing) suppresses the dispatch.
                        // Missing, empty, unparseable or "false" values all count as a user-driven
                        // open.
                        var companyFileOpenedAction = new CompanyFileOpened(fileUiEvent.CompanyFilePath, fileUiEvent.HostInfo?.ProductName, fileUiEvent.HostInfo?.MajorVersion, fileUiEvent.HostInfo?.MinorVersion, fileUiEvent.HostInfo?.Country);
                        Store.Dispatch(companyFileOpenedAction);
                    }

                    // PERF: Initiate fetching lastsync timestamp in the background while the user waits for the polling shortcut to complete OpenWindowEx. This shortcut will block for up to 3 seconds.
                    CommandExecutor.Execute(ReadLastSyncedTimestamp.Id);
                }
                else if (fileUiEvent?.CompanyFileEvent?.CompanyFileEventOperation == CompanyFileEventOperation.Close)
                {
                    logger.Information("Handling company file closed.");
                    // Unlike Open, Close has no automatic-login filter and always dispatches.
                    var companyFileClosedAction = new CompanyFileClosed(fileUiEvent.CompanyFilePath, fileUiEvent.HostInfo?.ProductName, fileUiEvent.HostInfo?.MajorVersion, fileUiEvent.HostInfo?.MinorVersion, fileUiEvent.HostInfo?.Country);
                    Store.Dispatch(companyFileClosedAction);
                }
            }
            catch (Exception ex)
            {
                // Swallowing here keeps one bad event from stopping later events from being
                // handled.
                logger.Error(ex, "Failed to handle a QuickBooks file open or close event due to an exception.");
            }
        }
    }
}
