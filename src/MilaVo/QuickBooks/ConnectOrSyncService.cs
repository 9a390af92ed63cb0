/*
 * Runs the agent's connect-and-sync flow against a QuickBooks company file: it asks the update
 * service whether an update will happen now, reads company info over COM, waits for the user to
 * authorize the connection, polls the server for one work request, processes it and records the
 * last sync time. ConnectOrSync runs the whole flow, ConnectAsync does only the company-info read
 * and connection update, and SyncAsync starts at the polling step from an authorization it is
 * given. Progress is reported by dispatching actions to the shared application store. Store state
 * comes back through OnNext, which tracks the open and last closed company files and cancels a
 * running connect when no file is open. ConnectOrSync and SyncAsync share one semaphore, so only
 * one of them runs at a time, and COM failures are turned into user messages by
 * HandleQuickBooksError.
 */
using DesktopAgents;
using DesktopAgents.QBW;
using MilaVo.QuickBooks.Redux;
using MilaVo.QuickBooks.Services;
using Redux;
using Serilog;
using Serilog.Context;
using Serilog.Events;
using Strongbox.Agents;
using Strongbox.QBW.Types;
using Strongbox.Services.Implementation;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace MilaVo.QuickBooks;

public class ConnectOrSyncService : ServiceBase, IConnectOrSyncService, IHaveFeature, IObserver<ApplicationState>
{
    /// <summary>
    /// Token source for the ConnectOrSync run now in progress. A new ConnectOrSync call cancels it
    /// before waiting on the lock, and OnNext cancels it and sets it to null when no company file
    /// is open. SyncAsync never reads it.
    /// </summary>
    protected internal CancellationTokenSource ConnectOrSyncCancellationTokenSource;
    /// <summary>
    /// Initial count of 1, so it works as a mutex. ConnectOrSync and SyncAsync both wait on it
    /// before doing any work and release it in their outer finally blocks. ConnectAsync does not
    /// take it.
    /// </summary>
    protected internal SemaphoreSlim AsyncLock = new SemaphoreSlim(1);
    /// <summary>
    /// Static, so every instance shares it. It is the longest a single poll for work waits before
    /// the listener gives up, which the callers see as a TimeoutException.
    /// </summary>
    internal static TimeSpan WorkPollingTimeout = TimeSpan.FromMinutes(15);

    /// <summary>
    /// Gets and sets the currently open company file, or null if no company file is currently open.
    /// </summary>
    protected internal Optional<CompanyFile> CurrentlyOpenCompanyFile { get; set; } = new Optional<CompanyFile>(null);

    /// <summary>
    /// Gets and sets the last known closed company file, or null if no company file has been closed in this session.
    /// </summary>
    protected internal Optional<CompanyFile> LastClosedCompanyFile { get; set; } = new Optional<CompanyFile>(null);

    /// <summary>
    /// Every dependency except the command registry and the logger is null-checked, so a missing
    /// service fails here rather than partway through a connect. The logger may be null and is
    /// passed to the base class.
    /// </summary>
    public ConnectOrSyncService(IConnectOrSyncConfig settings, IUpdateService updateService, IConnectionService connectionService, IQBCompanyFileService companyFileService, IQBFaultHandler qbFaultHandler,
        IJobProcessor jobProcessor, IJobListener listener, DesktopAgents.UI.IMessageBox messageBox, IStore<ApplicationState> store, ICommandRegistration commandRegistry, ILogger logger = null) : base(logger)
    {
        Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        UpdateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
        ConnectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
        CompanyFileService = companyFileService ?? throw new ArgumentNullException(nameof(companyFileService));
        QBFaultHandler = qbFaultHandler ?? throw new ArgumentNullException(nameof(qbFaultHandler));
        JobListener = listener ?? throw new ArgumentNullException(nameof(listener));
        JobProcessor = jobProcessor ?? throw new ArgumentNullException(nameof(jobProcessor));
        MessageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
        Store = store ?? throw new ArgumentNullException(nameof(store));

        // The open-file connect command is registered only when the feature is enabled, so with
        // the feature off that command never reaches this service. The timestamp-read command
        // below is registered in either case.
        if (Settings.IsFeatureEnabled(FeatureName))
        {
            commandRegistry.Register(Commands.ConnectOrSyncOpenCompanyFile, ConnectOrSyncOpenCompanyFileCommand);
        }

        commandRegistry.Register(Commands.ReadLastSyncedTimestamp, ReadLastSyncedTimestampCommand);
    }

    /// <summary>
    /// Also used as the key for the feature check in the constructor, so changing it changes which
    /// setting gates the connect command.
    /// </summary>
    public string FeatureName => "ConnectOrSyncLaunchBrowser";

    protected IConnectOrSyncConfig Settings { get; set; }
    protected IQBCompanyFileService CompanyFileService { get; set; }
    protected IConnectionService ConnectionService { get; set; }
    protected IJobListener JobListener { get; set; }
    protected IJobProcessor JobProcessor { get; set; }
    protected DesktopAgents.UI.IMessageBox MessageBox { get; set; }
    protected IQBFaultHandler QBFaultHandler { get; set; }
    protected IStore<ApplicationState> Store { get; set; }
    protected IUpdateService UpdateService { get; set; }

    /// <summary>
    /// Returns the connection metadata for whichever file is open, without the update check, the
    /// authorization wait or the polling that ConnectOrSync does. Every failure path returns
    /// (false, null) instead of throwing, and the outer catch covers anything the inner blocks
    /// miss, including failures while dispatching.
    /// </summary>
    public async Task<(bool IsConnected, ConnectionMetadata<QBConnectionMeta> ConnectionMeta)> ConnectAsync(DesktopAgents.ConnectionAuthorization authorizedConnection)
    {
        var log = Logger.ForContext("MethodName", nameof(ConnectAsync));

        try
        {
            log.Information("Running 'Connect' for the currently open company file");

            // Starting and pending actions are dispatched before any COM call, so the store shows
            // progress even when reading the company info fails straight away.
            Store.Dispatch(new ConnectOrSyncStarted(CurrentlyOpenCompanyFile.Value));
            Store.Dispatch(new JobPendingConnection());

            // Get the company file and file names
            (CompanyRet CompanyRet, string FileName) companyInfo = default;

            /* Attempts to retrieve the company info data while handling exceptions. Catches COMException for QuickBooks errors and updates the Store dispatching connection failure if encountered. Ensures resilience for accessing desktop company file details. */
            try
            {
                // Passes an empty path, the same value the open-file command passes to
                // ConnectOrSync, and the fault handler that the COM layer uses.
                companyInfo = await CompanyFileService.GetCompanyInfo(string.Empty, QBFaultHandler);
                Store.Dispatch(new JobCompanyInfoRead(companyInfo.FileName, string.Empty, companyInfo.CompanyRet));
            }
            catch (COMException comException)
            {
                // COM failures get a specific user message from HandleQuickBooksError. Other
                // exceptions fall through to the generic message box below.
                HandleQuickBooksError(comException);
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.UnableToConnectToCompanyFile));

                // Work has been enqueued but can't be processed
                return (IsConnected: false, ConnectionMeta: null);
            }
            catch (Exception e)
            {
                log.Error(e, "Failed to access company/file information due to an exception.");
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.UnableToConnectToCompanyFile));
                MessageBox.Error("An issue occurred when connecting to your company file.", Settings.AppName);

                // Work has been enqueued but can't be processed
                return (IsConnected: false, ConnectionMeta: null);
            }

            // It may be an existing or new connection
            // For existing we need to get the ID for polling, but for new we need to update and get the ID
            ConnectionMetadata<QBConnectionMeta> connectionMeta;

            // Unlike ConnectOrSync, a failure to update the connection here ends the call with
            // (false, null) instead of going on in a degraded state, and it shows no message box.
            try
            {
                // Get/udpate the connection
                connectionMeta = await ConnectionService.UpdateConnection<QBConnectionMeta>(authorizedConnection, companyInfo.FileName, companyInfo.CompanyRet.CompanyName ?? companyInfo.CompanyRet.LegalCompanyName, ConnectionListenerState.Enabled);
                connectionMeta.Data = new QBConnectionMeta("");
            }
            catch (Exception e)
            {
                log.Error(e, "Failed to update the quickbooks desktop connection (server call).");
                return (IsConnected: false, ConnectionMeta: null);
            }

            return (IsConnected: true, ConnectionMeta: connectionMeta);
        }
        catch (Exception e)
        {
            log.Error(e, "An error occured when attempting to Connect.");

            // Work has been enqueued but can't be processed
            return (IsConnected: false, ConnectionMeta: null);
        }
    }

    /// <summary>
    /// Returns nothing and reports every outcome through store actions, logs and message boxes.
    /// Each failure path dispatches its own failure or cancelled action and returns early, and the
    /// finally at the end releases the lock on every one of those paths.
    /// </summary>
    public async Task ConnectOrSync(string companyFilePath)
    {
        var log = Logger.ForContext("MethodName", nameof(ConnectOrSync));

        log.Information("Running 'Connect or sync' for {companyFilePath}.", companyFilePath ?? "the currently open company file");

        // Cancel an existing Connect/Sync operation if we may have one running... the user tried to connect/sync again
        // while we were already running through the connect/sync cycle, so we cancel the previous one
        if (ConnectOrSyncCancellationTokenSource != null)
        {
            log.Information("Cancelling existing 'Connect or sync' attempt if still running.");

            try
            {
                ConnectOrSyncCancellationTokenSource.Cancel();
            }
            catch (Exception e)
            {
                log.Warning(e, "Failed to cancel existing Connect or sync action.");
            }
        }

        // Only allow one connect or sync operation to run at a time
        await AsyncLock.WaitAsync();

        try
        {
            Store.Dispatch(new ConnectOrSyncStarted(CurrentlyOpenCompanyFile.Value));

            // Created after the lock is acquired, so the token belongs to this run. A later
            // ConnectOrSync call or OnNext cancels this run through it.
            ConnectOrSyncCancellationTokenSource = new CancellationTokenSource();

            Store.Dispatch(new JobCheckingForUpdates());

            // The update check comes before any company file access. When an update will run now,
            // the call returns and the finally still releases the lock.
            if (await UpdateService.WillUpdateNow())
            {
                log.Information("Done handling connect or sync event. User will install updates before proceeding.");

                Store.Dispatch(new JobAbortedInstallingUpdates());

                // We're done handling this event... the user will install updates now
                return;
            }

            Store.Dispatch(new JobPendingConnection());

            // Get the company file and file names
            (CompanyRet CompanyRet, string FileName) companyInfo;

            try
            {
                // A null or empty path is passed through unchanged. The open-file command passes
                // an empty string.
                companyInfo = await CompanyFileService.GetCompanyInfo(companyFilePath, QBFaultHandler);
                Store.Dispatch(new JobCompanyInfoRead(companyInfo.FileName, companyFilePath, companyInfo.CompanyRet));
            }
            catch (COMException comException)
            {
                HandleQuickBooksError(comException);
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.UnableToConnectToCompanyFile));

                // Work has been enqueued but can't be processed
                return;
            }
            catch (Exception e)
            {
                log.Error(e, "Failed to access company/file information due to an exception.");
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.UnableToConnectToCompanyFile));
                MessageBox.Error("An issue occurred when connecting to your company file.", Settings.AppName);

                // Work has been enqueued but can't be processed. Need a human to sort it out.
                return;
            }

            // Get/connect auth
            ConnectionAuthorization connectionAuth;

            try
            {
                log.Information("Waiting for user login/authorization to complete.");

                // Waits for the user's login and authorization, and can be stopped through this
                // run's token. A cancel from a newer call or from OnNext arrives as the
                // OperationCanceledException handled below.
                connectionAuth = await ConnectionService.ConnectAsync(companyInfo.FileName, companyInfo.CompanyRet, ConnectOrSyncCancellationTokenSource.Token);
            }
            catch (BrowserLaunchException browserLaunchException)
            {
                // The catch clauses are checked in order, so each specific exception above the
                // general Exception gets its own failure reason and message. Browser, DNS,
                // application and other errors are reported as ApplicationError, a timeout as
                // TimedOut, and a cancel as JobConnectionCancelled with no message box.
                log.Error(browserLaunchException, "Failed to complete authorization due to an exception while attempting to open the user's default web browser.");
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.ApplicationError));
                MessageBox.Error("Sorry, but we couldn't open your web browser.\n\nPlease set your default web browser in Windows Settings and try again.", Settings.AppName);
                return;
            }
            catch (DnsResolutionException dnsResolutionException)
            {
                log.Error(dnsResolutionException, "Failed to complete authorization due to an exception resolving DNS for our servers.");
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.ApplicationError));
                MessageBox.Error("Sorry, but we couldn't connect to our server using your internet connection. This may be due to your network or firewall settings.\n\nPlease work with our support team to resolve the issue.", Settings.AppName);
                return;
            }
            catch (ApplicationException applicationException)
            {
                // these are explicitly from a 500 or 400 or something... tell them about it
                log.Error(applicationException, "Failed to complete authorization of connection due to an exception.");
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.ApplicationError));
                // The exception's own message is shown to the user as it is.
                MessageBox.Error(applicationException.Message, Settings.AppName);
                return;
            }
            catch (TimeoutException timeout)
            {
                log.Warning(timeout, "Failed to authorize connection due to a timeout.");
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.TimedOut));
                MessageBox.Warning("Connecting to " + Settings.AppName + " timed out while waiting for login to the website.", Settings.AppName);
                return;
            }
            catch (OperationCanceledException operationCanceled)
            {
                log.Information(operationCanceled, "Connection attempt was cancelled programmatically.");
                Store.Dispatch(new JobConnectionCancelled());
                return; // work has been enqueued but can't be processed
            }

            catch (Exception e)
            {
                log.Error(e, "Failed to complete auth for Flight user due to an exception.");
                Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.ApplicationError));
                MessageBox.Error("An issue occurred when authenticating your account.", Settings.AppName);
                return;
            }

            // Update/get the connection
            ConnectionMetadata<QBConnectionMeta> connectionMeta;

            try
            {
                // Same name fallback as in ConnectAsync: CompanyName, or LegalCompanyName when
                // that is null.
                connectionMeta = await ConnectionService.UpdateConnection<QBConnectionMeta>(connectionAuth, companyInfo.FileName, companyInfo.CompanyRet.CompanyName ?? companyInfo.CompanyRet.LegalCompanyName, ConnectionListenerState.Enabled);
            }
            catch (Exception ex)
            {
                // For now, we can just log the exeception and proceed in a degraded state
                log.Warning(ex, "Failed to update the company file id for the connection.");
                // The empty metadata still gets its Data set below, so processing goes ahead with
                // at least the company file path.
                connectionMeta = new ConnectionMetadata<QBConnectionMeta>();
            }
            log.Information("Auth completed successfully. Accessing company/file information.");

            // Store the company file path so we don't need to open it again some other time
            connectionMeta.Data = new QBConnectionMeta(companyFilePath);

            // Dispatched before polling starts, so the store shows the agent as waiting for work
            // for up to WorkPollingTimeout.
            Store.Dispatch(new JobListening());

            DataCollectionRequest request;

            try
            {
                try
                {
                    // Uses this run's token, so a newer ConnectOrSync or a closed company file
                    // stops the poll. Every catch below returns, so request is always assigned by
                    // the time processing starts.
                    request = (await JobListener.PollForWorkAsync(connectionAuth, WorkPollingTimeout, ConnectOrSyncCancellationTokenSource.Token)).Request;
                    request.DatasetId = companyInfo.FileName; // Message bus event uses this ID
                }
                catch (OperationCanceledException operationCanceled)
                {
                    // This happens when Connect is called on another file before this completes
                    log.Information(operationCanceled, "Polling for work was cancelled programmatically.");
                    Store.Dispatch(new JobConnectionCancelled());
                    return; // work has been enqueued but can't be processed
                }
                catch (TimeoutException timeout)
                {
                    log.Error(timeout, "Polling for work failed after timing out.");
                    Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.TimedOut));

                    // Work has been enqueued but can't be processed
                    return;
                }
                catch (Exception e)
                {
                    log.Error(e, "Polling for work failed due to an error.");
                    Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.ApplicationError));
                    MessageBox.Error("A problem occurred when connecting to the server over your internet connection. Please work with our support team to resolve the issue.", Settings.AppName);

                    // Work has been enqueued but can't be processed
                    return;
                }
            }
            finally
            {
                // This runs whether polling returned work, failed or was cancelled, so the server
                // never keeps this connection marked as listening once the agent has stopped
                // waiting. A failed update is only logged there, so work already taken from the
                // queue is still processed.
                await ConnectionService.UpdateListenerState(connectionAuth, ConnectionListenerState.Disabled);
            }

            // Each pushed property is attached to log events written inside these scopes, when the
            // logger is enriched from the log context, and the scopes close in reverse order when
            // the block exits. A null Arguments gives a null JobFlags value instead of an
            // exception.
            using (LogContext.PushProperty("ConsumerId", request.ConsumerId))
            using (LogContext.PushProperty("JobId", request.JobId))
            using (LogContext.PushProperty("JobConfigurationId", request.JobConfigurationId))
            using (LogContext.PushProperty("JobConfigurationVersion", request.JobConfigurationVersion))
            using (LogContext.PushProperty("DatasourceId", request.DatasourceId))
            using (LogContext.PushProperty("DatasourceNameId", request.DatasourceNameId))
            using (LogContext.PushProperty("JobFlags", request.Arguments?.Flags))
            using (log.BeginTimedOperation("Processing work."))
            {
                try
                {
                    // The same cancellation token is passed on, so processing can also be stopped
                    // by a newer call or by OnNext.
                    var state = await JobProcessor.Process(connectionAuth, connectionMeta, request, QBFaultHandler, ConnectOrSyncCancellationTokenSource.Token);

                    // Any failed or pending artifact counts as an incomplete sync. For example,
                    // Failed=0 and Pending=2 logs the warning, shows the restart message and
                    // records no timestamp. Only a run with both counts at zero records the time.
                    if (state.FailedArtifacts > 0 || state.PendingArtifacts > 0)
                    {
                        log.Warning("One or more artifacts could not be collected. Pending={pendingArtifactCount}, Failed={failedArtifactCount}, Available={availableArtifactCount}, TotalToBeCollected={totalArtifactCount}.", state.PendingArtifacts, state.FailedArtifacts, state.AvailableArtifacts, state.TotalArtifacts);

                        MessageBox.Error($"One or more issues occurred connecting to your company file. Please restart QuickBooks and then try again.\n\nIf the issue persists, please work with our support team to resolve the problem.", Settings.AppName);
                    }
                    else
                    {
                        // The path may be empty when the run came from the open-file command. A
                        // COM failure while writing the timestamp is handled by the COMException
                        // catch below.
                        await RecordLastSyncedTimestamp(request.JobId, companyFilePath);
                    }
                }

                catch (COMException comException)
                {
                    // Covers COM failures from both processing and the timestamp write. None of
                    // the processing catches dispatch a store action.
                    HandleQuickBooksError(comException);
                    return;
                }
                catch (Exception e)
                {
                    log.Error(e, "Failed to process work due to an exception.");
                    MessageBox.Error("An issue occurred when syncing data from your company file.", Settings.AppName);
                    return;
                }
            }
        }
        catch (Exception e)
        {
            // Catches anything not handled inside, such as a failed store dispatch or an exception
            // from the listener-state update in the finally, so the method never throws to its
            // caller.
            log.Error(e, "An error occured when attempting to Connect or Sync.");

            // Work has been enqueued but can't be processed
            return;
        }
        finally
        {
            // The early returns inside the try still pass through here, so each path that acquired
            // the lock releases it exactly once.
            AsyncLock.Release();
        }
    }

    /// <summary>
    /// Completion of the store's state stream needs no handling; the last state received stays in
    /// place.
    /// </summary>
    public void OnCompleted()
    {
    }

    public void OnError(Exception error)
    {
    }

    /// <summary>
    /// Called with each new application state. It keeps the open and last-closed company files
    /// current for the open-file command and the started actions.
    /// </summary>
    public void OnNext(ApplicationState state)
    {
        CurrentlyOpenCompanyFile = state.OpenCompany;
        LastClosedCompanyFile = state.LastClosedCompany;

        // Cancel our operations if we don't have an open company file
        if (!CurrentlyOpenCompanyFile.HasValue && (ConnectOrSyncCancellationTokenSource != null))
        {
            ConnectOrSyncCancellationTokenSource.Cancel();
            ConnectOrSyncCancellationTokenSource = null;
        }
    }

    /// <summary>
    /// Starts at the polling step with an authorization and metadata the caller already holds. No
    /// cancellation token is used for polling or processing, so neither a newer ConnectOrSync nor
    /// OnNext can stop it, and it can only end by completing, failing or timing out.
    /// </summary>
    public async Task SyncAsync(DesktopAgents.ConnectionAuthorization authorizedConnection, DesktopAgents.ConnectionMetadata<DesktopAgents.QBW.QBConnectionMeta> connectionMeta)
    {
        var log = Logger.ForContext("MethodName", nameof(SyncAsync));

        log.Information("Running 'Sync' for the currently open company file");

        await AsyncLock.WaitAsync();
        try
        {
            // The lock is held from here on, so a ConnectOrSync started meanwhile waits until this
            // poll and its processing finish.
            Store.Dispatch(new JobListening());

            DataCollectionRequest request;
            try
            {
                try
                {
                    // Message bus event uses this ID
                    request = (await JobListener.PollForWorkAsync(authorizedConnection, WorkPollingTimeout)).Request;
                    // The dataset ID comes from the given metadata, not from a freshly read
                    // company file as in ConnectOrSync.
                    request.DatasetId = connectionMeta.DatasetId;
                }
                catch (OperationCanceledException operationCanceled)
                {
                    // This happens when Connect is called on another file before this completes
                    log.Information(operationCanceled, "Polling for work was cancelled programmatically.");
                    Store.Dispatch(new JobConnectionCancelled());
                    return; // work has been enqueued but can't be processed
                }
                catch (TimeoutException timeout)
                {
                    log.Error(timeout, "Polling for work failed after timing out.");
                    Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.TimedOut));

                    // Work has been enqueued but can't be processed
                    return;
                }
                catch (Exception e)
                {
                    log.Error(e, "Polling for work failed due to an error.");
                    Store.Dispatch(new JobConnectingFailed(JobConnectingFailed.ConnectFailureReason.ApplicationError));
                    MessageBox.Error("A problem occurred when connecting to the server over your internet connection. Please work with our support team to resolve the issue.", Settings.AppName);

                    // Work has been enqueued but can't be processed
                    return;
                }
            }
            finally
            {
                // The listener state is set to disabled whether polling returned work, failed or
                // timed out, the same as in ConnectOrSync.
                await ConnectionService.UpdateListenerState(authorizedConnection, ConnectionListenerState.Disabled);
            }

            using (LogContext.PushProperty("ConsumerId", request.ConsumerId))
            using (LogContext.PushProperty("JobId", request.JobId))
            using (LogContext.PushProperty("JobConfigurationId", request.JobConfigurationId))
            using (LogContext.PushProperty("JobConfigurationVersion", request.JobConfigurationVersion))
            using (LogContext.PushProperty("DatasourceId", request.DatasourceId))
            using (LogContext.PushProperty("DatasourceNameId", request.DatasourceNameId))
            using (LogContext.PushProperty("JobFlags", request.Arguments?.Flags))
            using (log.BeginTimedOperation("Processing work."))
            {
                try
                {
                    // Processed with a default token, so processing cannot be cancelled.
                    var state = await JobProcessor.Process(authorizedConnection, connectionMeta, request, QBFaultHandler, default(CancellationToken));

                    // Incomplete collection is only logged here, with no message box, unlike
                    // ConnectOrSync. The timestamp is recorded only when no artifact failed or is
                    // still pending.
                    if (state.FailedArtifacts > 0 || state.PendingArtifacts > 0)
                    {
                        log.Warning("One or more artifacts could not be collected. Pending={pendingArtifactCount}, Failed={failedArtifactCount}, Available={availableArtifactCount}, TotalToBeCollected={totalArtifactCount}.", state.PendingArtifacts, state.FailedArtifacts, state.AvailableArtifacts, state.TotalArtifacts);
                    }
                    else
                    {
                        // The timestamp is written to the path stored in the connection metadata,
                        // which ConnectOrSync set to the path it was given.
                        await RecordLastSyncedTimestamp(request.JobId, connectionMeta.Data.CompanyFilePath);
                    }
                }

                catch (COMException comException)
                {
                    HandleQuickBooksError(comException);
                    return;
                }
                catch (Exception e)
                {
                    log.Error(e, "Failed to process work due to an exception.");
                    MessageBox.Error("An issue occurred when syncing data from your company file.", Settings.AppName);
                    return;
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e, "An error occured when attempting to Connect or Sync.");

            // Work has been enqueued but can't be processed
            return;
        }
        finally
        {
            AsyncLock.Release();
        }
    }

    /// <summary>
    /// Command handler for the open-file connect. It checks for an open file because ConnectOrSync
    /// itself does not, and passes an empty path so the connect uses whichever file is open.
    /// </summary>
    protected internal async Task ConnectOrSyncOpenCompanyFileCommand(Guid commandId)
    {
        var log = Logger.ForContext("MethodName", nameof(ConnectOrSyncOpenCompanyFileCommand));

        if (CurrentlyOpenCompanyFile.HasValue)
        {
            await ConnectOrSync(string.Empty);
        }
        else
        {
            // Only a warning is logged; no message box is shown and no store action is dispatched.
            log.Warning("Attempted to connect to the currently open company file, but no file is open.");
        }
    }

    /// <summary>
    /// Run on every company file open: reads the open file's last sync time into the store.
    /// </summary>
    protected internal async Task ReadLastSyncedTimestampCommand(Guid commandId)
    {
        // The read result is dispatched straight to the store. An exception from the read is not
        // caught here and goes back to whatever invoked the command.
        Store.Dispatch(new LastSyncTimestampRead(await CompanyFileService.GetLastSyncedTimestamp(string.Empty, QBFaultHandler)));
    }

    /// <summary>
    /// A job that collected every artifact records its time in the company file and in the store.
    /// </summary>
    protected internal async Task RecordLastSyncedTimestamp(Guid jobId, string companyFilePath)
    {
        // One value is both written to the file and dispatched, so the store and the file hold the
        // same time. The file write comes first, so if it throws, nothing is dispatched and the
        // exception goes to the caller's processing catch blocks.
        var now = DateTimeOffset.Now;
        await CompanyFileService.SetLastSyncedTimestamp(now, companyFilePath, QBFaultHandler);
        Store.Dispatch(new LastSyncTimestampUpdated(jobId, now));
    }

    /// <summary>
    /// Maps each known HRESULT to a log entry and a user message. Most cases log a warning and show
    /// an error box. The multiple-instances case shows an information box instead, and the
    /// modal-dialog case only logs with no message. Any code not listed logs at Error level and
    /// shows the generic restart message.
    /// </summary>
    protected internal void HandleQuickBooksError(COMException comException)
    {
        var log = Logger.ForContext("MethodName", nameof(HandleQuickBooksError));

        // The HRESULT is read through the GetHResult extension, so the case labels compare as the
        // unsigned values of QBErrorCodes.ComHResults rather than as negative ints.
        switch (comException.GetHResult())
        {
            case QBErrorCodes.ComHResults.FailedToStartQuickBooks:
                log.Warning(comException, "Failed to access company/file information due to a QuickBooks error or limitation.");

                MessageBox.Error("Sorry, but QuickBooks can't connect us to your company file.\n\nThis is most likely because more than one person is using the company file, or more than one company file is open at a time.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.InstallationIncomplete:
                log.Warning(comException, "Failed to access company/file information because QuickBooks has not finished updating.");

                MessageBox.Error("Sorry, but we can't connect to your company file because there are pending updates for QuickBooks.\n\nPlease finish installing all updates for QuickBooks, restart your computer, and then try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.QuickBooksNotRunningAndNoCompanyFileSpecified:
                log.Warning(comException, "Failed to access company/file information because QuickBooks doesn't appear to be running anymore.");

                MessageBox.Error("Sorry, but we couldn't connect to your company file because QuickBooks is no longer running.\n\nPlease re-open your company file and try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.NoCompanyFileOpenAndNoCompanyFileSpecified:
                log.Warning(comException, "Failed to access company/file information because QuickBooks is reporting that no file is currently open.");

                MessageBox.Error("Sorry, but we couldn't connect to your QuickBooks company file because it doesn't appear to be open anymore.\n\nPlease re-open your company file and try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.QuickBooksAdminMustAuthorizeApplication:
                log.Warning(comException, "Failed to access company/file information because access has not yet been granted to our application.");

                MessageBox.Error($"Sorry, but we can't connect to your company file because a QuickBooks administrator user must first grant access to {Settings.AppName}.\n\nPlease have a QuickBooks administrator grant access and then try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.AccessDenied:
                log.Warning(comException, "Failed to access company/file information because the user has explicitly denied access for our application");

                MessageBox.Error($"Sorry, but we can't connect to your company file because {Settings.AppName} does not have the necessary permissions.\n\nPlease have a QuickBooks administrator grant access and then try again.", Settings.AppName);
                break;

            case 0x8004041E:
                //Handle the cert error exception:
                log.Error(comException, "Failed to access company/file information because our application certificate has expired.");

                MessageBox.Error($"Your {Settings.AppName} installation is out-of-date.\n\nPlease install our latest update and try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.QuickBooksBasicDoesNotSupportXmlRequests:
                log.Warning(comException, "Failed to access company/file information because the the legacy product QuickBooks Basic is being used.");

                MessageBox.Error("QuickBooks Basic is not supported.\n\nPlease upgrade QuickBooks and try again.", Settings.AppName);
                break;

            // This case only logs and shows no message box to the user.
            case QBErrorCodes.ComHResults.ModalDialogMustBeDismissedByUser:
                log.Warning(comException, "Failed to access company/file information because the user has more than one company file open (a 'secondary' file).");
                break;

            // The only case shown as an information box rather than an error.
            case QBErrorCodes.ComHResults.MultipleInstancesOfQuickBooksRunningNotSupported:
                log.Warning(comException, "Failed to access company/file information because the user has more than one company file open (a 'secondary' file).");

                MessageBox.Information($"Unfortunately we can't connect to your company file because a secondary file is also open.\n\nPlease close all open company files, then re-open the company file that you want to connect to and try again.", Settings.AppName);
                break;

            // Same user message as the AccessDenied case, with a different log entry.
            case QBErrorCodes.ComHResults.AccessNotGrantedFromUi:
                log.Warning(comException, "Failed to access company/file information because the user did not grant access when prompted just a moment ago.");

                MessageBox.Error($"Sorry, but we can't connect to your company file because {Settings.AppName} does not have the necessary permissions.\n\nPlease have a QuickBooks administrator grant access and then try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.OutOfMemory:
                log.Warning(comException, "Failed to access company/file information because QuickBooks is reporting that it ran out of memory.");

                MessageBox.Error("QuickBooks has run out of memory.\n\nPlease restart QuickBooks and try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.XmlSdkComponentsNotInstalled:
                log.Warning(comException, "Failed to access company/file information because QuickBooks XML SDK components are not installed.");

                MessageBox.Error("Sorry, but we couldn't connect to your company file because your QuickBooks installation is missing required components.\n\nPlease upgrade QuickBooks to the latest version and then try again.", Settings.AppName);
                break;

            case QBErrorCodes.ComHResults.UITimedOut:
                log.Warning(comException, "Failed to access company/file information because QuickBooks is reporting that it timed out starting up.");

                MessageBox.Error("Sorry, but we can't connect to your company file at the moment because QuickBooks has reported that it did not start up correctly.\n\nPlease restart QuickBooks and try again.", Settings.AppName);
                break;

            // Any HRESULT not listed above is logged at Error level rather than Warning, and the
            // user gets the generic restart message.
            default:
                log.Error(comException, "An error occurred when attempting to connect to QuickBooks.");
                MessageBox.Error($"An error occurred when connecting to your QuickBooks company file.  Please restart QuickBooks and then try again.\n\nIf the issue persists, please work with our support team to resolve the problem.", Settings.AppName);
                break;
        }
    }
}
