/*
 * Runs QuickBooks desktop SDK traffic through a COM request processor on one dedicated foreground
 * worker thread per use. UseConnection and UseSession start that thread and wait up to a minute
 * for it to connect (and, for sessions, to begin a session). They then pass the caller a processor
 * object built on a shared BlockingCollection, from which the worker takes entries, fills each
 * entry's result and sets its event. The worker and EnsureAuthorized hold a static lock for their
 * whole run, so only one of them talks to QuickBooks at a time in the process. The Robust* methods
 * wrap each SDK call in recursive retries with separate counters per error kind, rebuilding the
 * processor, reconnecting, restarting the session or calling the fault handler as the error
 * requires.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Strongbox.Services;
using Strongbox.Services.Implementation;
using Serilog;
using Serilog.Context;
using Interop.QBXMLRP2;

namespace DesktopAgents.QBW.Implementation
{
    public class QBConnectionManagerV2 : ServiceBase, IQBConnectionManager
    {
        /// <summary>
        /// Compared with RequestProcessorVersion, which Connect builds as Major.Minor.Release; when
        /// the installed processor reports 29, 13 and 3 the strings match and the session worker
        /// skips EndSession before disconnecting.
        /// </summary>
        protected internal const string QB2019RequestProcessorBuggyVersion = "29.13.3";
        /// <summary>
        /// Static, so it is shared by every instance in the process: a worker thread from
        /// UseConnection or UseSession, and EnsureAuthorized, each hold it for their whole run, so
        /// a second caller waits until the first has disconnected.
        /// </summary>
        private static object Lock = new object();
        /// <summary>
        /// When true, every retry branch below sleeps for zero milliseconds instead of its
        /// scheduled delay; the number of attempts and the order of recovery steps stay the same.
        /// </summary>
        protected internal bool DisableRetryDelays = false;

        /// <summary>
        /// Passes a null factory, so the field initializer's default factory below stays in place,
        /// and retry delays stay enabled.
        /// </summary>
        public QBConnectionManagerV2(
            IQBConnectionSettings settings,
            Serilog.ILogger logger = null
        ) : this(settings, null, false, logger: logger) { }

        /// <summary>
        /// Default factory: it returns a tuple in which exactly one processor is set. It tries to
        /// build RequestProcessor3Class and, if that construction throws, for example because the
        /// COM class cannot be created, returns RequestProcessor2Class in the second slot instead.
        /// Code below uses RequestProcessor5 when it is set and RequestProcessor4 otherwise.
        /// </summary>
        private Func<ILogger, (IRequestProcessor5, IRequestProcessor4)> RequestProcessorFactory = (log) =>
        {
            log = log.ForContext("MethodName", "SetRequestProcessor");

            try
            {
                return (new RequestProcessor3Class(), null);
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Failed to construct RequestProcessor3Class. Failling back on RequestProcessor2Class.");
                return (null, new RequestProcessor2Class());
            }
        };

        /// <summary>
        /// Lets a different processor factory be supplied; a null factory keeps the default. Throws
        /// ArgumentNullException for null settings before any processor is built.
        /// </summary>
        internal QBConnectionManagerV2(
            IQBConnectionSettings settings,
            Func<ILogger, (IRequestProcessor5, IRequestProcessor4)> requestProcessorFactory,
            Boolean disableRetryDelays = false,
            Serilog.ILogger logger = null
        ) : base(logger)
        {
            this.Settings = settings ?? throw new ArgumentNullException(nameof(settings));

            if (requestProcessorFactory != null) { RequestProcessorFactory = requestProcessorFactory; }

            // Must run after the factory is chosen, because it calls RequestProcessorFactory; this
            // method itself opens no connection to QuickBooks.
            this.SetRequestProcessor();
            this.DisableRetryDelays = disableRetryDelays;
        }

        /// <summary>
        /// Company file of the current session. BeginSession sets it, replacing an empty path with
        /// the open file's name when QuickBooks reports it, and RobustEndSession clears it unless
        /// state is preserved.
        /// </summary>
        protected internal string CompanyFilePath { get; set; }
        /// <summary>
        /// Set by Connect only after the connection opened, and reused by every reconnect path;
        /// RobustDisconnect resets it to unknown unless state is preserved.
        /// </summary>
        protected internal QBXMLRPConnectionType ConnectionType { get; set; }
        /// <summary>
        /// Set by the worker thread from the caller's argument and cleared by a non-preserving
        /// disconnect, so it applies to one UseConnection or UseSession run only.
        /// </summary>
        protected internal IQBFaultHandler FaultHandler { get; set; }
        /// <summary>
        /// Written by the worker thread when it ends because of an exception, and read by
        /// UseConnection or UseSession on the caller's thread after their wait; the worker clears
        /// it once it holds the lock.
        /// </summary>
        protected internal Exception QuickBooksSdkException { get; set; }
        /// <summary>
        /// With the default factory exactly one of RequestProcessor4 and RequestProcessor5 is set;
        /// SetRequestProcessor assigns both from one tuple, and when both are set RequestProcessor5
        /// wins.
        /// </summary>
        protected internal IRequestProcessor4 RequestProcessor4 { get; set; }
        protected internal IRequestProcessor5 RequestProcessor5 { get; set; }
        /// <summary>
        /// Built by Connect; null before a connection succeeds and after a non-preserving
        /// disconnect.
        /// </summary>
        protected internal string RequestProcessorVersion { get; set; }
        /// <summary>
        /// QBXML versions the session supports, filled by BeginSession and passed to
        /// QBRequestProcessorV2.
        /// </summary>
        protected internal string[] SessionSdkVersions { get; set; }
        protected internal IQBConnectionSettings Settings { get; private set; }
        /// <summary>
        /// Filled by Connect and passed to QBSubscriptionProcessorV2; cleared by a non-preserving
        /// disconnect.
        /// </summary>
        protected internal string[] SubscriptionSdkVersions { get; set; }
        /// <summary>
        /// Session ticket from BeginSession, sent with every session request and with EndSession;
        /// RobustEndSession sets it to null once EndSession succeeds.
        /// </summary>
        protected internal string Ticket { get; set; }

        /// <summary>
        /// Runs synchronously under the static lock and returns a completed task whose value tells
        /// whether QuickBooks reported the requested preferences as obeyed. It connects, puts each
        /// preference whose argument has a value, begins a session on the open company file, where
        /// a refused authorization surfaces as a COMException, then ends the session and
        /// disconnects. Every exception is logged and swallowed, so any failure yields false rather
        /// than a faulted task.
        /// </summary>
        public Task<Boolean> EnsureAuthorized(
            Boolean? writeAccess = null,
            Boolean? requireUnattended = null,
            Boolean? requirePersonalData = null
        )
        {
            var log = Logger.ForContext("MethodName", nameof(EnsureAuthorized));
            // Stays false unless WasAuthPreferencesObeyed runs and returns true.
            var grantedPermissions = false;

            lock (Lock)
            {
                try
                {
                    this.Connect(QBXMLRPConnectionType.localQBD);

                    // A null argument leaves that preference as it is. Write access is stored
                    // inverted: writeAccess true puts IsReadOnly false.
                    if (writeAccess.HasValue)
                    {
                        if (this.RequestProcessor5 == null)
                            this.RequestProcessor4.AuthPreferences.PutIsReadOnly(!writeAccess.Value);
                        else
                            this.RequestProcessor5.AuthPreferences.PutIsReadOnly(!writeAccess.Value);
                    }

                    // true requires unattended mode and false makes it optional; personal data
                    // below uses the same mapping.
                    if (requireUnattended.HasValue)
                    {
                        if (this.RequestProcessor5 == null)
                            this.RequestProcessor4.AuthPreferences.PutUnattendedModePref(requireUnattended.Value ? QBXMLRPUnattendedModePrefType.umpRequired : QBXMLRPUnattendedModePrefType.umpOptional);
                        else
                            this.RequestProcessor5.AuthPreferences.PutUnattendedModePref(requireUnattended.Value ? QBXMLRPUnattendedModePrefType.umpRequired : QBXMLRPUnattendedModePrefType.umpOptional);
                    }

                    if (requirePersonalData.HasValue)
                    {
                        if (this.RequestProcessor5 == null)
                            this.RequestProcessor4.AuthPreferences.PutPersonalDataPref(requirePersonalData.Value ? QBXMLRPPersonalDataPrefType.pdpRequired : QBXMLRPPersonalDataPrefType.pdpOptional);
                        else
                            this.RequestProcessor5.AuthPreferences.PutPersonalDataPref(requirePersonalData.Value ? QBXMLRPPersonalDataPrefType.pdpRequired : QBXMLRPPersonalDataPrefType.pdpOptional);
                    }

                    try
                    {
                        // An empty path makes BeginSession target the company file currently open
                        // in QuickBooks. The preferences are put before this call, while only the
                        // connection is open.
                        this.BeginSession(String.Empty);
                        // The ticket just stored by BeginSession names the session whose
                        // preferences are checked.
                        grantedPermissions = this.RequestProcessor5 == null
                            ? this.RequestProcessor4.AuthPreferences.WasAuthPreferencesObeyed(this.Ticket)
                            : this.RequestProcessor5.AuthPreferences.WasAuthPreferencesObeyed(this.Ticket);
                    }
                    catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.AccessNotGrantedFromUi)
                    {
                        // Both refusal cases leave grantedPermissions false; any other exception
                        // goes to the outer catch after the finally has ended the session.
                        log.Warning("The QuickBooks user was presented with the authorization dialog and chose not to authorize the application.");
                    }
                    catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.AccessDenied)
                    {
                        log.Warning("The QuickBooks user has previously denied access for the application. Consequently, they were not prompted to authorize the application and must grant access via the 'Integrated Applications' preferences.");
                    }
                    finally
                    {
                        // Runs on every path once a session was attempted; preserveState false
                        // also clears CompanyFilePath and SessionSdkVersions. Failures here are
                        // only logged.
                        this.TryEndSession(preserveState: false);
                    }
                }
                catch (Exception ex)
                {
                    log.Warning(ex, "Failed to authorize the application due to an unexpected error.");
                }
                finally
                {
                    // Disconnects even when Connect itself failed, since a missing connection
                    // counts as already closed. Non-preserving, so FaultHandler and the version
                    // fields are cleared too.
                    this.TryDisconnect(preserveState: false);
                }
            }

            return Task.FromResult(grantedPermissions);
        }

        /// <summary>
        /// Wraps the action in a function that returns true so the generic overload does the work;
        /// the non-generic Task discards that value.
        /// </summary>
        public Task UseConnection(
            Action<IQBSubscriptionsProcessor> consumeConnection,
            IQBFaultHandler faultHandler = null
        ) => this.UseConnection(
            s => { consumeConnection(s); return true; },
            faultHandler
        );

        /// <summary>
        /// Runs consumeConnection on the calling thread while a dedicated worker thread owns the
        /// QuickBooks connection. The worker reads requests from requestQueue, which the caller's
        /// side receives inside a QBSubscriptionProcessorV2. Whether consumeConnection returns or
        /// throws, the finally block stops the worker and waits for it, so the connection is closed
        /// before this method returns unless the worker needs more than a minute.
        /// </summary>
        public Task<T> UseConnection<T>(
            Func<IQBSubscriptionsProcessor, T> consumeConnection,
            IQBFaultHandler faultHandler = null
        )
        {
            var log = Logger.ForContext("MethodName", nameof(UseConnection));
            // Set by the worker only in its finally block, after it has disconnected.
            var doneEvent = new ManualResetEvent(false);
            // Cancelled in the finally below; the worker's Take observes it and leaves its loop.
            var cancellation = new CancellationTokenSource();
            // Each entry pairs an event, the XML request and a result object; the worker fills the
            // result and then sets the event.
            var requestQueue = new BlockingCollection<(ManualResetEventSlim, string, QBXmlRequestResult)>();

            try
            {
                using (log.ForContext("DependencyName", "ThreadStart").BeginTimedOperation("Creating dedicated thread to interact with the QuickBooks SDK."))
                {
                    var readyEvent = new ManualResetEvent(false);
                    // The two events are passed in the worker's parameter order (readyEvent,
                    // doneEvent). As a result, index 0 below is the event the worker sets once
                    // connected, and index 1 is the one it sets only in its finally block when it
                    // ends.
                    var thread = new Thread(HandleQuickBooksConnection(
                        QBXMLRPConnectionType.localQBD, readyEvent, doneEvent, requestQueue, cancellation.Token, faultHandler
                    ).Invoke)
                    { IsBackground = false };
                    
                    // IsBackground false keeps the process alive while the worker runs, so its
                    // finally block can still disconnect from QuickBooks.
                    thread.Start();
                    // Anything but index 0 means the worker is not ready: index 1, it ended first,
                    // or the one-minute timeout. Its stored exception is then rethrown, with a
                    // generic exception used if none was recorded. The one-minute limit also covers
                    // time spent waiting on the static lock behind another connection.
                    var signalled = WaitHandle.WaitAny(new[] { readyEvent, doneEvent }, TimeSpan.FromMinutes(1));
                    if (signalled != 0) throw this.QuickBooksSdkException ?? new ApplicationException("Failed to connect to the QuickBooks SDK.");
                }

                // Reached only after the worker set readyEvent, so SubscriptionSdkVersions holds
                // what its Connect stored. The processor gets the same token and queue as the
                // worker.
                return Task.FromResult(consumeConnection(new QBSubscriptionProcessorV2(
                    this.SubscriptionSdkVersions,
                    cancellation.Token,
                    requestQueue,
                    Logger
                )));
            }
            catch (Exception) { throw; }
            finally
            {
                log.Information("Cancelling the dedicated background thread that was setup to handle QuickBooks SDK interaction.");
                // Cancelling makes a worker blocked in Take leave at once, and CompleteAdding ends
                // its loop once the queue is empty. If the caller timed out before the worker got
                // the lock, the worker later connects, finds the queue completed, skips the loop
                // and disconnects.
                cancellation.Cancel();
                requestQueue.CompleteAdding();
                // Waits at most one minute; if the worker has not finished by then, this method
                // returns while the worker still holds the lock.
                doneEvent.WaitOne(TimeSpan.FromMinutes(1));
            }
        }

        /// <summary>
        /// Same worker pattern as UseConnection, but the worker also begins a session on
        /// companyFilePath, and the caller's side gets a QBRequestProcessorV2. An empty path
        /// selects the company file currently open in QuickBooks.
        /// </summary>
        public Task<T> UseSession<T>(
            String companyFilePath,
            Func<IQBRequestProcessor, T> consumeConnection,
            IQBFaultHandler faultHandler = null
        )
        {
            var log = Logger.ForContext("MethodName", nameof(UseSession));
            var doneEvent = new ManualResetEvent(false);
            var cancellation = new CancellationTokenSource();
            var requestQueue = new BlockingCollection<(ManualResetEventSlim, string, QBXmlRequestResult)>();

            try
            {
                using (log.ForContext("DependencyName", "ThreadStart").BeginTimedOperation("Creating dedicated thread to interact with the QuickBooks SDK."))
                {
                    var readyEvent = new ManualResetEvent(false);
                    // As in UseConnection, index 1 of the WaitAny below is the worker's
                    // end-of-thread event.
                    var thread = new Thread(HandleQuickBooksSession(
                        QBXMLRPConnectionType.localQBD, companyFilePath, readyEvent, doneEvent, requestQueue, cancellation.Token, faultHandler
                    ).Invoke)
                    { IsBackground = false };

                    thread.Start();
                    var signalled = WaitHandle.WaitAny(new[] { readyEvent, doneEvent }, TimeSpan.FromMinutes(1));
                    // A session start that fails inside the worker ends the thread, and one that
                    // takes over a minute times out. The failure is then rethrown here on the
                    // caller's thread.
                    if (signalled != 0) throw this.QuickBooksSdkException ?? new ApplicationException("Failed to connect to the QuickBooks SDK.");
                }

                // CompanyFilePath is the value BeginSession stored on the worker, so an empty
                // argument arrives here as the open file's name when QuickBooks reported it.
                return Task.FromResult(consumeConnection(new QBRequestProcessorV2(
                    this.CompanyFilePath,
                    this.SessionSdkVersions,
                    cancellation.Token,
                    requestQueue,
                    Logger
                )));
            }
            catch (Exception) { throw; }
            finally
            {
                log.Information("Cancelling the dedicated background thread that was setup to handle QuickBooks SDK interaction.");
                // Same shutdown order as UseConnection; the worker ends the session in its own
                // finally before it disconnects.
                cancellation.Cancel();
                requestQueue.CompleteAdding();
                doneEvent.WaitOne(TimeSpan.FromMinutes(1));
            }
        }

        /// <summary>
        /// String.Empty selects the company file currently open in QuickBooks.
        /// </summary>
        public Task<T> UseSession<T>(
            Func<IQBRequestProcessor, T> consumeConnection,
            IQBFaultHandler faultHandler = null
        ) => this.UseSession(String.Empty, consumeConnection, faultHandler);

        /// <summary>
        /// Action overload; the wrapper returns true only so the generic overload can be reused.
        /// </summary>
        public Task UseSession(
            String companyFilePath,
            Action<IQBRequestProcessor> consumeConnection,
            IQBFaultHandler faultHandler = null
        ) => this.UseSession(
            companyFilePath,
            r => { consumeConnection(r); return true; },
            faultHandler
        );

        /// <summary>
        /// Combines the two conveniences: the open company file and an action that returns nothing.
        /// </summary>
        public Task UseSession(
            Action<IQBRequestProcessor> consumeConnection,
            IQBFaultHandler faultHandler = null
        ) => this.UseSession(
            r => { consumeConnection(r); return true; },
            faultHandler
        );

        /// <summary>
        /// Starts a session and stores its ticket, then fills CompanyFilePath for an open-file
        /// connection, logs the granted auth preferences and reads the session's QBXML versions.
        /// Only the session start and two name-lookup errors can throw; the later steps only log
        /// their failures. It expects an open connection, though RobustBeginSession reconnects once
        /// when there is none.
        /// </summary>
        protected internal void BeginSession(String companyFilePath)
        {
            var log = Logger.ForContext("MethodName", nameof(BeginSession));

            // Null is treated as empty, which asks QuickBooks for the open company file.
            this.CompanyFilePath = companyFilePath ?? String.Empty;
            var connectingToOpenCompanyFile = this.CompanyFilePath == String.Empty;

            using (LogContext.PushProperty("QBCompanyFilePath", this.CompanyFilePath))
            using (LogContext.PushProperty("ConnectingToOpenCompanyFile", connectingToOpenCompanyFile))
            {
                if (connectingToOpenCompanyFile) { log.Information("Attempting to connect to the company file that is currently open in QuickBooks."); }

                using (log
                    .ForContext("DependencyName", "IRequestProcessor5")
                    .BeginTimedOperation(
                        "Starting QB SDK session",
                        warningLimit: TimeSpan.FromSeconds(30)
                    )
                )
                {
                    try
                    {
                        // Single-user mode is tried first. RobustBeginSession rethrows the two
                        // file-mode errors untouched, so this catch can retry once with
                        // qbFileOpenDoNotCare; a failure of that second attempt propagates.
                        this.Ticket = RobustBeginSession(this.CompanyFilePath, QBFileMode.qbFileOpenSingleUser);
                    }
                    catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile_AlreadyOpenWithWrongFileMode_ReattemptWithFileModeDoNotCare || ex.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile_CannotOpenCompanyFileInSingleUserMode_ReattemptWithFileModeDoNotCare)
                    {
                        //QB_ERROR_WHEN_PRODUCT_FLAVOR_MISMATCH, QB_ERROR_WHEN_FILENAME_ERROR
                        log.Warning("Failed to connect to the QuickBooks company using QBFileMode={attemptedFileMode}. Attempting to connect using QBFileMode={fallbackFileMode}", QBFileMode.qbFileOpenSingleUser, QBFileMode.qbFileOpenDoNotCare);
                        this.Ticket = RobustBeginSession(this.CompanyFilePath, QBFileMode.qbFileOpenDoNotCare);
                    }
                }

                // Get the company file name if it was not provided.
                if (connectingToOpenCompanyFile)
                {
                    // Only for an empty path. Invalid-ticket and out-of-memory errors are
                    // rethrown; a name that cannot be determined, or any other failure, is logged
                    // and CompanyFilePath stays empty.
                    using (log
                        .ForContext("DependencyName", "IRequestProcessor5")
                        .BeginTimedOperation(
                            "Getting the current company file name.",
                            warningLimit: TimeSpan.FromMilliseconds(100)
                        )
                    )
                        try
                        {
                            this.CompanyFilePath = this.RequestProcessor5 == null
                                ? this.RequestProcessor4.GetCurrentCompanyFileName(this.Ticket)
                                : this.RequestProcessor5.GetCurrentCompanyFileName(this.Ticket);
                        }
                        catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.SessionTicketInvalid)
                        {
                            //QB_ERROR_WHEN_PARAMETER
                            log.Warning(ex, "The session ticket parameter is invalid.");
                            throw;
                        }
                        catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.OutOfMemory)
                        {
                            //QB_OUT_OF_MEMORY_ERROR
                            log.Warning(ex, "There is not enough memory to complete the request.");
                            throw;
                        }
                        catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.FailedToGetNameOfCurrentCompanyDataFile)
                        {
                            //QB_NOT_DETERMINED
                            log.Warning(ex, "Could not get the name of the current QuickBooks company data file.");
                        }
                        catch (Exception ex)
                        {
                            log.Warning(ex, "Unexpected error when attempting to get the name of the currently open company file. {qbLastError}", this.TryGetLastQBError());
                        }
                    log.Information("The company file that is currently open in QuickBooks is {QBCompanyFilePath}.", this.CompanyFilePath);
                }
                else
                {
                    log.Information("Connected to {QBCompanyFilePath}.", this.CompanyFilePath);
                }

                // Called for its logging; the returned tuple is not used here, and the call
                // catches its own exceptions.
                this.TryGetAuthPreferencesForSession();

                try
                {
                    // A failure leaves SessionSdkVersions at its previous value, which may be null
                    // after an earlier end-session.
                    this.SessionSdkVersions = this.RequestProcessor5 == null
                        ? this.RequestProcessor4.get_QBXMLVersionsForSession(this.Ticket)
                        : this.RequestProcessor5.get_QBXMLVersionsForSession(this.Ticket);

                    log.Information("XML SDK Versions available to session are: {@SDKVersions}", this.SessionSdkVersions);
                }
                catch (Exception ex)
                {
                    log.Warning(ex, "Failed to get SDK version information for the session. {qbLastError}", this.TryGetLastQBError());
                }
            }
        }

        /// <summary>
        /// Opens the connection through RobustConnect, then reads the subscription versions and the
        /// processor version; failures in that second step are logged and do not fail the
        /// connection.
        /// </summary>
        protected internal void Connect(QBXMLRPConnectionType connectionType)
        {
            var log = this.Logger.ForContext("MethodName", nameof(Connect)).ForContext(nameof(QBXMLRPConnectionType), connectionType);

            using (log
                .ForContext("DependencyName", "IRequestProcessor5")
                .BeginTimedOperation(
                    "Attempting to open a connection to QuickBooks.",
                    warningLimit: TimeSpan.FromMilliseconds(1500)
                ))
            {
                this.RobustConnect(this.Settings.AppId, this.Settings.AppName, connectionType);
                // Stored only after RobustConnect returned, so reconnect paths reuse the last type
                // that opened successfully.
                this.ConnectionType = connectionType;
            }

            try
            {
                // When RequestProcessor5 is set and returns a value, RequestProcessor4 is not
                // read.
                this.SubscriptionSdkVersions = this.RequestProcessor5?.QBXMLVersionsForSubscription
                    ?? this.RequestProcessor4.QBXMLVersionsForSubscription;

                log.Information("Supported QBXML Versions for subscriptions are {qbxmlVersions}", this.SubscriptionSdkVersions);

                // Example: major 29, minor 13 and release 3 join to "29.13.3".
                if (this.RequestProcessor5 == null)
                    this.RequestProcessorVersion = String.Join(".",
                        this.RequestProcessor4.MajorVersion.ToString(),
                        this.RequestProcessor4.MinorVersion.ToString(),
                        this.RequestProcessor4.ReleaseNumber.ToString()
                    );
                else this.RequestProcessorVersion = String.Join(".",
                    this.RequestProcessor5.MajorVersion.ToString(),
                    this.RequestProcessor5.MinorVersion.ToString(),
                    this.RequestProcessor5.ReleaseNumber.ToString()
                );

                log.Information("QuickBooks RequestProcessor version={requestProcessorVersion}.", this.RequestProcessorVersion);
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Failed to get information about the QuickBooks SDK connection. {qbLastError}", this.TryGetLastQBError());
            }
        }

        /// <summary>
        /// Begins a session and returns its ticket, retrying by calling itself with one counter
        /// raised per error kind while the other counters pass through unchanged, so each kind has
        /// its own limit. A retry's failure is handled by the nested call's catch clauses, not by
        /// this frame's. Limits: one processor rebuild, one reconnect, one forced end of an
        /// existing session, five tries while QuickBooks initializes and four for session-start
        /// errors.
        /// </summary>
        protected internal string RobustBeginSession(
            string companyFilePath,
            QBFileMode fileMode,
            int comNullReferenceAttempts = 0,
            int noConnectionAttempts = 0,
            int existingSessionAttempts = 0,
            int sessionStartErrorAttempts = 0,
            int faultHandlerAttempts = 0,
            int quickBooksInitializingAttempts = 0)
        {
            var log = this.Logger.ForContext("MethodName", nameof(RobustBeginSession));

            try
            {
                // The first catch below rethrows the two file-mode errors before the general
                // COMException clause can send them to the fault handler, so BeginSession can
                // retry them with qbFileOpenDoNotCare.
                return this.RequestProcessor5 == null
                    ? this.RequestProcessor4.BeginSession(companyFilePath, fileMode)
                    : this.RequestProcessor5.BeginSession(companyFilePath, fileMode);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile_AlreadyOpenWithWrongFileMode_ReattemptWithFileModeDoNotCare || ex.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile_CannotOpenCompanyFileInSingleUserMode_ReattemptWithFileModeDoNotCare)
            {
                // QB_ERROR_WHEN_PRODUCT_FLAVOR_MISMATCH, QB_ERROR_WHEN_FILENAME_ERROR
                throw;
            }
            catch (NullReferenceException ex)
            {
                //NOTE: CrashHandling -- The COM component probably crashed and QB.NET resolved the underlying request processor as a null reference. Try re-instantiating and reattempting.
                if (comNullReferenceAttempts > 0) throw;
                // A NullReferenceException from the call is taken as a crashed COM processor: it
                // is rebuilt once, and a second one propagates.
                log.Warning(ex, "The COM component seems to have crashed and resolved to a null reference. Attempting to reconstruct the request processor before reattempting to start a session.");
                this.SetRequestProcessor();
                return this.RobustBeginSession(companyFilePath, fileMode, comNullReferenceAttempts: comNullReferenceAttempts + 1, noConnectionAttempts: noConnectionAttempts, existingSessionAttempts: existingSessionAttempts, sessionStartErrorAttempts: sessionStartErrorAttempts, faultHandlerAttempts: faultHandlerAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.NoOpenConnection)
            {
                //Error No open connection
                if (noConnectionAttempts > 0) throw;
                // Opens a connection with the stored ConnectionType and retries once; a second
                // no-connection error propagates.
                log.Warning(ex, "No open connection. Attempting to open a connection before reattempting.");
                this.Connect(this.ConnectionType);
                return this.RobustBeginSession(companyFilePath, fileMode, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts + 1, existingSessionAttempts: existingSessionAttempts, sessionStartErrorAttempts: sessionStartErrorAttempts, faultHandlerAttempts: faultHandlerAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.FailedToStartSession_MustTerminateExistingSessionFirst)
            {
                //Error multiple connections not allowed
                log.Error(ex, "An attempt was made to start a session, but a session was already started!");

                // The first time, the existing session is ended with state preserved, which keeps
                // CompanyFilePath and SessionSdkVersions; a repeat is rethrown.
                if (existingSessionAttempts == 0) this.TryEndSession(true);
                else throw;

                return RobustBeginSession(companyFilePath, fileMode, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, existingSessionAttempts: existingSessionAttempts + 1, sessionStartErrorAttempts: sessionStartErrorAttempts, faultHandlerAttempts: faultHandlerAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.QuickBooksStillInitializing_CanReattempt)
            {
                // Err QBIsBusy: QBBusy, QuickBooks Busy
                if (quickBooksInitializingAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 2000);
                else if (quickBooksInitializingAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else if (quickBooksInitializingAttempts == 2 || quickBooksInitializingAttempts == 3) Thread.Sleep(this.DisableRetryDelays ? 0 : 10000);
                else throw;
                // Sleeps 2, 5, 10 and 10 seconds before tries two to five, 27 seconds in all, and
                // the fifth failure is rethrown. RobustConnect and both request methods use the
                // same schedule.
                log.Warning(ex, "QuickBooks is still initializing. Reattempting to start the session after delay.");
                return this.RobustBeginSession(companyFilePath, fileMode, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, existingSessionAttempts: existingSessionAttempts, sessionStartErrorAttempts: sessionStartErrorAttempts, faultHandlerAttempts: faultHandlerAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts + 1);
            }
            catch (COMException ex) when (
                ex.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile ||
                ex.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile_AnotherFileIsAlreadyOpen ||
                ex.GetHResult() == QBErrorCodes.ComHResults.FailedToLockCompanyFile_CanReattempt ||
                ex.GetHResult() == QBErrorCodes.ComHResults.QuickBooksErrorAccessingCompanyFile_CanReattempt || // Error when invalid ticket
                ex.GetHResult() == QBErrorCodes.ComHResults.UnexpectedError_CanReattempt
            )
            {
                //Error when setting up QBSession, the fault handler may resolve the issue on QB (ex. Abort trasaction in progress)
                if (sessionStartErrorAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 250);
                else if (sessionStartErrorAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 1000);
                else if (sessionStartErrorAttempts == 2) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else throw;
                // Delays of 0.25, 1 and 5 seconds, 6.25 seconds in all; the fourth failure is
                // rethrown.
                log.Warning(ex, "Failed to start QuickBooks SDK session. Reattempting after delay.");
                return this.RobustBeginSession(companyFilePath, fileMode, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, existingSessionAttempts: existingSessionAttempts, sessionStartErrorAttempts: sessionStartErrorAttempts + 1, faultHandlerAttempts: faultHandlerAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts);
            }
            catch (COMException ex)
            {
                // Any other COMException goes to the fault handler, whose task is waited on
                // synchronously. A true result retries with faultHandlerAttempts raised, and
                // retries go on for as long as the handler keeps returning true; false, or no
                // handler, rethrows.
                log.Warning("Unhandled exception. Forwarding to fault handler. User intervention could resolve the issue (ex User may need to close open modal).");

                if (this.FaultHandler == null) log.Warning("No fault handler configured.");
                if (this.FaultHandler != null && this.FaultHandler.Handle(ex).GetAwaiter().GetResult())
                    return this.RobustBeginSession(companyFilePath, fileMode, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, existingSessionAttempts: existingSessionAttempts, sessionStartErrorAttempts: sessionStartErrorAttempts, faultHandlerAttempts: faultHandlerAttempts + 1, quickBooksInitializingAttempts: quickBooksInitializingAttempts);

                throw;
            }
        }

        /// <summary>
        /// Opens the connection with OpenConnection2, retrying by recursion like
        /// RobustBeginSession; it returns nothing, so a nested call's success simply ends the outer
        /// call. Limits: one rebuild, one close of an existing connection, five tries while
        /// initializing, four for connect errors and one pass through the fault handler.
        /// </summary>
        protected internal void RobustConnect(
            string appId,
            string appName,
            QBXMLRPConnectionType connectionType,
            int comNullReferenceAttempts = 0,
            int connectionAlreadyOpenAttempts = 0,
            int quickBooksInitializingAttempts = 0,
            int connectErrorAttempts = 0,
            int faultHandlerAttempts = 0)
        {
            var log = this.Logger.ForContext("MethodName", nameof(RobustConnect));

            try
            {
                if (this.RequestProcessor5 == null)
                    this.RequestProcessor4.OpenConnection2(appId, appName, connectionType);
                else this.RequestProcessor5.OpenConnection2(appId, appName, connectionType);
            }
            catch (NullReferenceException ex)
            {
                //NOTE: CrashHandling -- The COM component probably crashed and QB.NET resolved the underlying request processor as a null reference. Try re-instantiating and reattempting.
                if (comNullReferenceAttempts > 0) throw;
                // Rebuilds the processor once after a NullReferenceException; a second one
                // propagates.
                log.Warning(ex, "The COM component seems to have crashed and resolved to a null reference. Attempting to reconstruct the request processor before reattempting to connect.");
                this.SetRequestProcessor();
                this.RobustConnect(appId, appName, connectionType, comNullReferenceAttempts: comNullReferenceAttempts + 1, connectionAlreadyOpenAttempts: connectionAlreadyOpenAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts, connectErrorAttempts: connectErrorAttempts, faultHandlerAttempts: faultHandlerAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenConnection_MustCloseExistingConnectionFirst)
            {
                //Err Connection Already Open Error Code
                if (connectionAlreadyOpenAttempts > 0) throw;
                // Closes the existing connection with state preserved, so ConnectionType, the
                // versions and FaultHandler survive, then retries once.
                log.Warning(ex, "A connection was already open. Attempting to close the existing connection.");
                this.RobustDisconnect(true);
                this.RobustConnect(appId, appName, connectionType, comNullReferenceAttempts: comNullReferenceAttempts, connectionAlreadyOpenAttempts: connectionAlreadyOpenAttempts + 1, quickBooksInitializingAttempts: quickBooksInitializingAttempts, connectErrorAttempts: connectErrorAttempts, faultHandlerAttempts: faultHandlerAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.QuickBooksStillInitializing_CanReattempt)
            {
                // Err QBIsBusy: QBBusy, QuickBooks Busy
                if (quickBooksInitializingAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 2000);
                else if (quickBooksInitializingAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else if (quickBooksInitializingAttempts == 2 || quickBooksInitializingAttempts == 3) Thread.Sleep(this.DisableRetryDelays ? 0 : 10000);
                else throw;
                log.Warning(ex, "QuickBooks is still initializing. Reattempting to open the connection after delay.");
                this.RobustConnect(appId, appName, connectionType, comNullReferenceAttempts: comNullReferenceAttempts, connectionAlreadyOpenAttempts: connectionAlreadyOpenAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts + 1, connectErrorAttempts: connectErrorAttempts, faultHandlerAttempts: faultHandlerAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.ConnectionFailed || ex.GetHResult() == QBErrorCodes.ComHResults.UnexpectedError_CanReattempt)
            {
                //Error when setting up connection, the fault handler may resolve the issue on QB (ex. Abort trasaction in progress)
                if (connectErrorAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 250);
                else if (connectErrorAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 1000);
                else if (connectErrorAttempts == 2) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else throw;
                // Connect errors back off 0.25, 1 and 5 seconds, and the fourth failure is
                // rethrown. The arguments below are positional, in parameter order.
                log.Warning(ex, "Attempting to handle a QuickBooks error when opening SDK connection.");
                this.RobustConnect(appId, appName, connectionType, comNullReferenceAttempts, connectionAlreadyOpenAttempts, quickBooksInitializingAttempts, connectErrorAttempts + 1, faultHandlerAttempts);
            }
            catch (COMException ex)
            {
                // A single pass through the fault handler: its result is not checked, the
                // connection is retried once, and a second unhandled COMException propagates.
                if (faultHandlerAttempts > 0) throw;
                log.Warning("Unhandled exception. Forwarding to fault handler. User intervention could resolve the issue (ex User may need to close open modal).");

                if (this.FaultHandler != null) this.FaultHandler.Handle(ex).GetAwaiter().GetResult();
                else log.Warning("No fault handler configured.");

                this.RobustConnect(appId, appName, connectionType, comNullReferenceAttempts, connectionAlreadyOpenAttempts, quickBooksInitializingAttempts, connectErrorAttempts, faultHandlerAttempts + 1);
            }
        }

        /// <summary>
        /// Closes the connection and, unless preserveState is true, clears ConnectionType,
        /// SubscriptionSdkVersions, RequestProcessorVersion and FaultHandler. A missing connection
        /// counts as success. A NullReferenceException rebuilds the processor once; other failures
        /// retry after 0.25, 1 and 5 seconds, and the fourth is logged and rethrown.
        /// </summary>
        protected internal void RobustDisconnect(bool preserveState, int nullReferenceAttempts = 0, int generalErrorAttempts = 0)
        {
            var log = this.Logger.ForContext("MethodName", nameof(RobustDisconnect));

            using (log
                .ForContext("DependencyName", "IRequestProcessor5")
                .BeginTimedOperation("Attempting to close the connection to QuickBooks.")
            )
                try
                {
                    if (this.RequestProcessor5 == null) this.RequestProcessor4.CloseConnection();
                    else this.RequestProcessor5.CloseConnection();

                    // preserveState true is used by the reconnect paths, which connect again with
                    // the same type and handler.
                    if (!preserveState)
                    {
                        this.ConnectionType = QBXMLRPConnectionType.unknown;
                        this.SubscriptionSdkVersions = null;
                        this.RequestProcessorVersion = null;
                        this.FaultHandler = null;
                    }
                }
                catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.NoOpenConnection)
                {
                    //Err No Connection Open
                    if (!preserveState)
                    {
                        // Same reset as after a successful close, so callers see the same state
                        // either way.
                        this.ConnectionType = QBXMLRPConnectionType.unknown;
                        this.SubscriptionSdkVersions = null;
                        this.RequestProcessorVersion = null;
                        this.FaultHandler = null;
                    }
                    log.Information("No open connection to close.");
                }
                catch (NullReferenceException ex)
                {
                    //NOTE: CrashHandling -- The COM component probably crashed and QB.NET resolved the underlying request processor as a null reference. Try re-instantiating and reattempting.
                    if (nullReferenceAttempts > 0) throw;
                    log.Warning(ex, "The COM component seems to have crashed and resolved to a null reference. Attempting to reconstruct the request processor before reattempting to close the connection.");
                    this.SetRequestProcessor();
                    this.RobustDisconnect(preserveState, nullReferenceAttempts: nullReferenceAttempts + 1, generalErrorAttempts: generalErrorAttempts);
                }
                catch (Exception ex)
                {
                    // This clause also receives COMExceptions with other codes, so any close
                    // failure follows this schedule.
                    if (generalErrorAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 250);
                    else if (generalErrorAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 1000);
                    else if (generalErrorAttempts == 2) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                    else
                    {
                        log.Warning(ex, "Failed to properly close a QB SDK connection. {qbLastError}", this.TryGetLastQBError());
                        throw;
                    }
                    this.RobustDisconnect(preserveState, nullReferenceAttempts: nullReferenceAttempts, generalErrorAttempts: generalErrorAttempts + 1);
                }
        }

        /// <summary>
        /// Ends the session for the current Ticket. On success Ticket becomes null and, unless
        /// preserveState is true, CompanyFilePath and SessionSdkVersions are cleared. The RPC
        /// branch and the general branch share generalErrorAttempts, so attempts spent in one count
        /// against the other.
        /// </summary>
        protected internal void RobustEndSession(
            bool preserveState,
            int nullReferenceAttempts = 0,
            int noConnectionAttempts = 0,
            int generalErrorAttempts = 0
        )
        {
            var log = this.Logger.ForContext("MethodName", nameof(RobustEndSession)).ForContext("QBSessionTicket", this.Ticket);

            using (log
                .ForContext("DependencyName", "IRequestProcessor5")
                .BeginTimedOperation("Attempting to end the QuickBooks SDK session.")
            )
            {
                // A null or whitespace ticket means there is no session to end: nothing is called
                // and nothing is thrown.
                if (String.IsNullOrWhiteSpace(this.Ticket))
                {
                    log.Warning("Attempted to end a session using a null or empty session ticket.");
                    return;
                }

                try
                {
                    if (this.RequestProcessor5 == null) this.RequestProcessor4.EndSession(this.Ticket);
                    else this.RequestProcessor5.EndSession(this.Ticket);

                    this.Ticket = null;
                    if (!preserveState)
                    {
                        this.CompanyFilePath = null;
                        this.SessionSdkVersions = null;
                    }
                }
                catch (NullReferenceException ex)
                {
                    //NOTE: CrashHandling -- The COM component probably crashed and QB.NET resolved the underlying request processor as a null reference. Try re-instantiating and reattempting.
                    if (nullReferenceAttempts > 0) throw;
                    log.Warning(ex, "The COM component seems to have crashed and resolved to a null reference. Attempting to reconstruct the request processor before reattempting to end the session.");
                    this.SetRequestProcessor();
                    this.RobustEndSession(preserveState, nullReferenceAttempts: nullReferenceAttempts + 1, noConnectionAttempts: noConnectionAttempts, generalErrorAttempts: generalErrorAttempts);
                }
                catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.NoOpenConnection)
                {
                    //Err No open connection
                    if (noConnectionAttempts > 0) throw;
                    log.Warning(ex, "No open connection. Attempting to open a connection before reattempting to end session.");
                    // Reconnects with the stored type and retries once with the same ticket.
                    this.Connect(this.ConnectionType);
                    this.RobustEndSession(preserveState, nullReferenceAttempts: nullReferenceAttempts, noConnectionAttempts: noConnectionAttempts + 1, generalErrorAttempts: generalErrorAttempts);
                }
                catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.OutOfMemory)
                {
                    //Err Out of Memory
                    throw;
                }
                catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.BeginSessionNotInvokedOrFailed)
                {
                    //Err Invalid Session Error Code
                    throw;
                }
                catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.SessionTicketInvalid)
                {
                    //Err Invalid Parameter passed in
                    log.Warning(ex, "Failed to properly end the QuickBooks SDK session because the session ticket is invalid. Not making another attempt to end the session. {qbLastError}", this.TryGetLastQBError());
                    // This clause and the two above it rethrow without a retry; listing them
                    // before the catch-all keeps them out of its retry schedule.
                    throw;
                }
                catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.RPCServerUnavailable)
                {
                    //Err RPC Server Unavailable
                    log.Warning(ex, "Failed to properly end the QuickBooks SDK session (RPC Server Unavailable). {qbLastError}", this.TryGetLastQBError());
                    // RPC server unavailable: the first failure reconnects with state preserved,
                    // the second rebuilds the processor and reconnects, the third waits 5 seconds,
                    // and the fourth is rethrown. Example: a failure at count 1 rebuilds and
                    // reconnects, then retries with count 2. A Reconnect failure propagates from
                    // here.
                    if (generalErrorAttempts == 0) this.Reconnect();
                    else if (generalErrorAttempts == 1)
                    {
                        this.SetRequestProcessor();
                        this.Reconnect();
                    }
                    else if (generalErrorAttempts == 2) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                    else throw;
                    this.RobustEndSession(preserveState, nullReferenceAttempts: nullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, generalErrorAttempts: generalErrorAttempts + 1);
                }
                catch (Exception ex)
                {
                    log.Warning(ex, "Failed to properly end the QuickBooks SDK session. {qbLastError}", this.TryGetLastQBError());
                    // General failures wait 0.25, 1, 5 and 5 seconds; without RPC errors the fifth
                    // failure is rethrown. A count already raised by the RPC branch starts further
                    // along this schedule.
                    if (generalErrorAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 250);
                    else if (generalErrorAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 1000);
                    else if (generalErrorAttempts == 2) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                    else if (generalErrorAttempts == 3)
                    {
                        Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                    }
                    else throw;
                    this.RobustEndSession(preserveState, nullReferenceAttempts: nullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, generalErrorAttempts: generalErrorAttempts + 1);
                }
            }
        }

        /// <summary>
        /// Sends one XML request with the session ticket and wraps the returned string in a
        /// BstrStream. Errors outside the listed kinds propagate to the worker loop, which stores
        /// them in the entry's result. Limits: one rebuild, one reconnect, one session restart,
        /// five tries while initializing and three for retryable errors.
        /// </summary>
        protected internal BstrStream RobustProcessRequest(string request, int comNullReferenceAttempts = 0, int quickBooksInitializingAttempts = 0, int noConnectionAttempts = 0, int invalidSessionAttempts = 0, int generalErrorAttempts = 0)
        {
            var log = this.Logger.ForContext("MethodName", nameof(RobustProcessRequest));

            try
            {
                return new BstrStream(this.RequestProcessor5 == null
                    ? this.RequestProcessor4.ProcessRequest(this.Ticket, request)
                    : this.RequestProcessor5.ProcessRequest(this.Ticket, request));
            }
            catch (NullReferenceException ex)
            {
                //NOTE: CrashHandling -- The COM component probably crashed and QB.NET resolved the underlying request processor as a null reference. Try re-instantiating and reattempting.
                if (comNullReferenceAttempts > 0) throw;
                log.Warning(ex, "The COM component seems to have crashed and resolved to a null reference. Attempting to reconstruct the request processor before reattempting to resend the request.");
                this.SetRequestProcessor();
                return this.RobustProcessRequest(request, comNullReferenceAttempts: comNullReferenceAttempts + 1, quickBooksInitializingAttempts: quickBooksInitializingAttempts, noConnectionAttempts: noConnectionAttempts, invalidSessionAttempts: invalidSessionAttempts, generalErrorAttempts: generalErrorAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.NoOpenConnection)
            {
                //Error No Open Connection
                if (noConnectionAttempts > 0) throw;
                log.Warning(ex, "No open connection. Attempting to open a connection before reattempting the SDK request.");
                // Reconnects with the stored type but keeps the current Ticket; if that ticket is
                // then rejected, the invalid-session branch can still start a new session, since
                // its counter is separate.
                this.Connect(this.ConnectionType);
                return this.RobustProcessRequest(request, comNullReferenceAttempts: comNullReferenceAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts, noConnectionAttempts: noConnectionAttempts + 1, invalidSessionAttempts: invalidSessionAttempts, generalErrorAttempts: generalErrorAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.BeginSessionNotInvokedOrFailed || ex.GetHResult() == QBErrorCodes.ComHResults.SessionTicketInvalid)
            {
                //Invalid Session, Invalid Session Code, Invalid Param: Reattempting to start a session first may correct this.
                if (invalidSessionAttempts > 0) throw;
                log.Warning(ex, "Session not started or invalid. Attempting to start a new session before reattempting the SDK request.");
                // BeginSession replaces Ticket and re-reads the session versions for the stored
                // path; its own exceptions propagate from here.
                this.BeginSession(this.CompanyFilePath);
                return this.RobustProcessRequest(request, comNullReferenceAttempts: comNullReferenceAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts, noConnectionAttempts: noConnectionAttempts, invalidSessionAttempts: invalidSessionAttempts + 1, generalErrorAttempts: generalErrorAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.QuickBooksStillInitializing_CanReattempt)
            {
                // Err QBIsBusy: QBBusy, QuickBooks Busy
                if (quickBooksInitializingAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 2000);
                else if (quickBooksInitializingAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else if (quickBooksInitializingAttempts == 2 || quickBooksInitializingAttempts == 3) Thread.Sleep(this.DisableRetryDelays ? 0 : 10000);
                else throw;
                log.Warning(ex, "QuickBooks is still initializing. Reattempting the SDK request after delay.");
                return this.RobustProcessRequest(request, comNullReferenceAttempts: comNullReferenceAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts + 1, noConnectionAttempts: noConnectionAttempts, invalidSessionAttempts: invalidSessionAttempts, generalErrorAttempts: generalErrorAttempts);
            }
            catch (COMException ex) when (
                ex.GetHResult() == QBErrorCodes.ComHResults.UnexpectedError_CanReattempt || // Error when setting up request
                ex.GetHResult() == QBErrorCodes.ComHResults.FailedToLockCompanyFile_CanReattempt ||
                ex.GetHResult() == QBErrorCodes.ComHResults.QuickBooksErrorAccessingCompanyFile_CanReattempt
            )
            {
                //Error when setting up request, the fault handler may resolve the issue on QB (ex. Abort trasaction in progress)
                if (generalErrorAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 250);
                else if (generalErrorAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else throw;
                // Waits 0.25 and then 5 seconds; the third failure is rethrown.
                log.Warning(ex, "An error occurred when making an SDK request that can be reattempted.");
                return this.RobustProcessRequest(request, comNullReferenceAttempts: comNullReferenceAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts, noConnectionAttempts: noConnectionAttempts, invalidSessionAttempts: invalidSessionAttempts, generalErrorAttempts: generalErrorAttempts + 1);
            }
        }

        /// <summary>
        /// Subscription counterpart of RobustProcessRequest: ProcessSubscription takes no ticket,
        /// so there is no session branch. Limits: one rebuild, one reconnect, five tries while
        /// initializing and three after an unexpected error; other exceptions propagate.
        /// </summary>
        protected internal BstrStream RobustProcessSubscriptionRequest(string request, int comNullReferenceAttempts = 0, int noConnectionAttempts = 0, int quickBooksInitializingAttempts = 0, int generalErrorAttempts = 0)
        {
            var log = this.Logger.ForContext("MethodName", nameof(RobustProcessSubscriptionRequest));

            try
            {
                return new BstrStream(this.RequestProcessor5 == null
                    ? this.RequestProcessor4.ProcessSubscription(request)
                    : this.RequestProcessor5.ProcessSubscription(request));
            }
            catch (NullReferenceException ex)
            {
                //NOTE: CrashHandling -- The COM component probably crashed and QB.NET resolved the underlying request processor as a null reference. Try re-instantiating and reattempting.
                if (comNullReferenceAttempts > 0) throw;
                log.Warning(ex, "The COM component seems to have crashed and resolved to a null reference. Attempting to reconstruct the request processor before reattempting to resend the subscription request.");
                this.SetRequestProcessor();
                return this.RobustProcessSubscriptionRequest(request, comNullReferenceAttempts: comNullReferenceAttempts + 1, noConnectionAttempts: noConnectionAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts, generalErrorAttempts: generalErrorAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.NoOpenConnection)
            {
                //Error No Open Connection
                if (noConnectionAttempts > 0) throw;
                log.Warning(ex, "No open connection. Attempting to open a connection before reattempting the SDK subscription request.");
                this.Connect(this.ConnectionType);
                return this.RobustProcessSubscriptionRequest(request, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts + 1, quickBooksInitializingAttempts: quickBooksInitializingAttempts, generalErrorAttempts: generalErrorAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.QuickBooksStillInitializing_CanReattempt)
            {
                // Err QBIsBusy: QBBusy, QuickBooks Busy
                if (quickBooksInitializingAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 2000);
                else if (quickBooksInitializingAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else if (quickBooksInitializingAttempts == 2 || quickBooksInitializingAttempts == 3) Thread.Sleep(this.DisableRetryDelays ? 0 : 10000);
                else throw;
                log.Warning(ex, "QuickBooks is still initializing. Reattempting the SDK subscription request after delay.");
                return this.RobustProcessSubscriptionRequest(request, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts + 1, generalErrorAttempts: generalErrorAttempts);
            }
            catch (COMException ex) when (ex.GetHResult() == QBErrorCodes.ComHResults.UnexpectedError_CanReattempt)
            {
                // Error when setting up request
                if (generalErrorAttempts == 0) Thread.Sleep(this.DisableRetryDelays ? 0 : 250);
                else if (generalErrorAttempts == 1) Thread.Sleep(this.DisableRetryDelays ? 0 : 5000);
                else throw;
                log.Warning(ex, "An error occurred when making an SDK subscription request that can be reattempted.");
                return this.RobustProcessSubscriptionRequest(request, comNullReferenceAttempts: comNullReferenceAttempts, noConnectionAttempts: noConnectionAttempts, quickBooksInitializingAttempts: quickBooksInitializingAttempts, generalErrorAttempts: generalErrorAttempts + 1);
            }
        }

        /// <summary>
        /// Replaces both processor fields from a single factory call, so a processor from an
        /// earlier call never stays beside the new one. Called at construction and whenever a
        /// NullReferenceException suggests the COM object is gone.
        /// </summary>
        protected internal void SetRequestProcessor()
        {
            var log = this.Logger.ForContext("MethodName", nameof(SetRequestProcessor));
            var (newRequestProcessor5, newRequestProcessor4) = this.RequestProcessorFactory(log);
            this.RequestProcessor5 = newRequestProcessor5;
            this.RequestProcessor4 = newRequestProcessor4;
        }

        /// <summary>
        /// Best-effort wrapper: any exception RobustDisconnect lets through is logged and
        /// swallowed, so cleanup in finally blocks cannot replace an exception already in flight.
        /// </summary>
        protected internal void TryDisconnect(bool preserveState)
        {
            var log = this.Logger.ForContext("MethodName", nameof(TryDisconnect));

            try
            {
                this.RobustDisconnect(preserveState);
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Failed to properly close a QB SDK connection. {qbLastError}", this.TryGetLastQBError());
            }
        }

        /// <summary>
        /// Best-effort like TryDisconnect; used in finally blocks and before a retried session
        /// start.
        /// </summary>
        protected internal void TryEndSession(bool preserveState)
        {
            var log = this.Logger.ForContext("MethodName", nameof(TryEndSession));

            try
            {
                this.RobustEndSession(preserveState);
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Failed to properly end the QuickBooks SDK session. {qbLastError}", this.TryGetLastQBError());
            }
        }

        /// <summary>
        /// Reads the three preferences granted for the current ticket and logs them. They are read
        /// one after another, so a failure part way leaves the earlier values set and the rest
        /// null; no exception escapes.
        /// </summary>
        protected internal (bool? ReadOnly, QBXMLRPUnattendedModePrefType? UnattendedMode, QBXMLRPPersonalDataPrefType? PersonalData) TryGetAuthPreferencesForSession()
        {
            var log = this.Logger.ForContext("MethodName", nameof(TryGetAuthPreferencesForSession)).ForContext("QBSessionTicket", this.Ticket);

            bool? isReadOnly = null;
            QBXMLRPUnattendedModePrefType? unattendedModePref = null;
            QBXMLRPPersonalDataPrefType? personalDataPref = null;

            try
            {
                using (log.ForContext("DependencyName", "IAuthPreferences").BeginTimedOperation("Getting the permissions that were granted to the application by the user.",
                    warningLimit: TimeSpan.FromMilliseconds(100)))
                {
                    // For these value types ?. yields a nullable that is non-null whenever
                    // RequestProcessor5 is set, so RequestProcessor4 is read only when it is not.
                    isReadOnly = this.RequestProcessor5?.AuthPreferences.GetIsReadOnly(this.Ticket) ?? this.RequestProcessor4.AuthPreferences.GetIsReadOnly(this.Ticket);
                    unattendedModePref = this.RequestProcessor5?.AuthPreferences.GetUnattendedModePref(this.Ticket) ?? this.RequestProcessor4.AuthPreferences.GetUnattendedModePref(this.Ticket);
                    personalDataPref = this.RequestProcessor5?.AuthPreferences.GetPersonalDataPref(this.Ticket) ?? this.RequestProcessor4.AuthPreferences.GetPersonalDataPref(this.Ticket);

                    log.Information("The user has granted the following authorization preferences: ReadOnly={QBPermissionsReadOnly} {QBPermissionsUnattendedMode} {QBPermissionsPersonalData}",
                        isReadOnly, unattendedModePref, personalDataPref);
                }
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Non-critical error when attempting to get auth preferences for the current session. {qbLastError}", this.TryGetLastQBError());
            }

            return (ReadOnly: isReadOnly, UnattendedMode: unattendedModePref, PersonalData: personalDataPref);
        }

        /// <summary>
        /// Returns the last QuickBooks error text for log messages, or null when only
        /// RequestProcessor4 is present or the call throws. It is called from catch blocks, so it
        /// catches its own exceptions.
        /// </summary>
        protected internal string TryGetLastQBError()
        {
            var log = this.Logger.ForContext("MethodName", nameof(TryGetLastQBError));

            if (this.RequestProcessor5 == null)
            {
                log.Verbose("The installed request processor does not support getting the last QuickBooks error message.");
                return null;
            }

            try
            {
                return this.RequestProcessor5.GetQBLastError();
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Failed to get last QuickBooks error.");
                return null;
            }
        }

        /// <summary>
        /// Builds the body of the subscription worker thread. Under the static lock it stores the
        /// fault handler, connects, sets readyEvent, then serves queue entries until the queue is
        /// completed or the token is cancelled. An exception from connecting or from the loop
        /// itself is stored in QuickBooksSdkException, and the finally block disconnects and sets
        /// doneEvent, which ends the caller's wait.
        /// </summary>
        private Action HandleQuickBooksConnection(
            QBXMLRPConnectionType connectionType,
            ManualResetEvent readyEvent,
            ManualResetEvent doneEvent,
            BlockingCollection<(ManualResetEventSlim, string, QBXmlRequestResult)> requestQueue,
            CancellationToken cancellationToken,
            IQBFaultHandler faultHandler = null
        )
        {
            var log = this.Logger.ForContext("MethodName", nameof(HandleQuickBooksConnection));

            return () =>
            {
                log.Information("QB SDK subscription thread started. Waiting for connection lock.");

                lock (Lock)
                {
                    log.Information("QB SDK connection lock obtained.");
                    
                    try
                    {
                        // Set before Connect so connection errors can reach the caller's handler;
                        // setting it under the lock keeps an earlier run's disconnect, which
                        // clears it, from undoing it.
                        this.FaultHandler = faultHandler;
                        this.QuickBooksSdkException = null;

                        this.Connect(connectionType);

                        // Set only after Connect succeeded; if Connect throws, the caller sees
                        // doneEvent from the finally below instead.
                        readyEvent.Set();
                        
                        log.Information("QB SDK thread ready for subscription requests.");

                        while (!requestQueue.IsCompleted)
                        {
                            // Each loop pass pauses 50 milliseconds before Take.
                            Thread.Sleep(50);

                            (ManualResetEventSlim signal, string request, QBXmlRequestResult result) entry;
                            // Take blocks until an entry arrives; it throws
                            // InvalidOperationException once the queue is completed and empty and
                            // OperationCanceledException once the token is cancelled, and both end
                            // the loop.
                            try { entry = requestQueue.Take(cancellationToken); }
                            catch (InvalidOperationException) { log.Information("No more QB SDK subscription requests to consume."); break; }
                            catch (OperationCanceledException) { log.Information("QB SDK subscriptions thread cancelled."); break; }

                            using (log.BeginTimedOperation("Handling QB Sdk subscription request"))
                            {
                                try
                                {
                                    // Failures are recorded in the entry rather than ending the
                                    // thread, so one failing request does not close the
                                    // connection.
                                    var responseStream = this.RobustProcessSubscriptionRequest(entry.request);
                                    log.Information("Subscription request was processed successfully.");
                                    
                                    entry.result.Success = true;
                                    entry.result.Response = responseStream;
                                    entry.result.Exception = null;
                                }
                                catch (Exception ex)
                                {
                                    log.Warning(ex, "There was an error when making an SDK subscription request. Handling.");
                                    entry.result.Success = false;
                                    entry.result.Response = null;
                                    entry.result.Exception = ex;
                                }
                                finally
                                {
                                    // The result fields are written before this Set, so whoever
                                    // waits on the event reads a finished result; the finally sets
                                    // it even if recording fails.
                                    entry.signal.Set();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warning(ex, "QB SDK subscription thread ending due to an exception.");
                        this.QuickBooksSdkException = ex;
                    }
                    finally
                    {
                        // Runs after any exit from the loop or a failed Connect; doneEvent is set
                        // afterwards so the caller's wait also covers the disconnect.
                        this.TryDisconnect(preserveState: false);
                        doneEvent.Set();
                        log.Information("QB SDK subscription thread ending.");
                    }
                }
            };
        }

        /// <summary>
        /// Session version of the worker: after connecting it begins a session on companyFilePath
        /// before setting readyEvent, and serves requests through RobustProcessRequest. The inner
        /// finally ends the session, unless the installed version equals
        /// QB2019RequestProcessorBuggyVersion, before the outer finally disconnects.
        /// </summary>
        private Action HandleQuickBooksSession(
            QBXMLRPConnectionType connectionType,
            string companyFilePath,
            ManualResetEvent readyEvent,
            ManualResetEvent doneEvent,
            BlockingCollection<(ManualResetEventSlim, string, QBXmlRequestResult)> requestQueue,
            CancellationToken cancellationToken,
            IQBFaultHandler faultHandler = null
        )
        {
            var log = this.Logger.ForContext("MethodName", nameof(HandleQuickBooksSession));

            return () =>
            {
                log.Information("QB SDK thread started. Waiting for connection lock.");

                lock (Lock)
                {
                    log.Information("QB SDK connection lock obtained.");

                    try
                    {
                        this.FaultHandler = faultHandler;
                        this.QuickBooksSdkException = null;

                        this.Connect(connectionType);
                        // If BeginSession throws, readyEvent is never set, the inner try is not
                        // entered, and the exception goes to the outer catch, so no EndSession is
                        // attempted.
                        this.BeginSession(companyFilePath);

                        try
                        {
                            readyEvent.Set();
                            log.Information("QB SDK thread ready for requests.");

                            while (!requestQueue.IsCompleted)
                            {
                                Thread.Sleep(50);

                                (ManualResetEventSlim signal, string request, QBXmlRequestResult result) entry;
                                try { entry = requestQueue.Take(cancellationToken); }
                                catch (InvalidOperationException) { log.Information("No more QB SDK requests to consume."); break; }
                                catch (OperationCanceledException) { log.Information("QB SDK thread cancelled."); break; }

                                using (log.BeginTimedOperation("Handling QB Sdk request"))
                                {
                                    try
                                    {
                                        try
                                        {
                                            // RobustProcessRequest may reconnect or restart the
                                            // session on this thread, updating Ticket as it goes.
                                            var responseStream = this.RobustProcessRequest(entry.request);
                                            log.Information("Request was processed successfully.");

                                            entry.result.Success = true;
                                            entry.result.Response = responseStream;
                                            entry.result.Exception = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Warning(ex, "There was an error when making an SDK request. Handling.");
                                            entry.result.Success = false;
                                            entry.result.Response = null;
                                            entry.result.Exception = ex;
                                        }
                                    }
                                    finally
                                    {
                                        entry.signal.Set();
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Compares against the string Connect built; if that read failed,
                            // RequestProcessorVersion is null, which does not match, and the
                            // session is ended normally.
                            if (this.RequestProcessorVersion != QB2019RequestProcessorBuggyVersion)
                            {
                                this.TryEndSession(preserveState: false);
                            }
                            else
                            {
                                log.Warning("Skipping end session call because the installed request processor version is broken (crashes with invalid pointer error).");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warning(ex, "QB SDK thread ending due to an exception.");
                        this.QuickBooksSdkException = ex;
                    }
                    finally
                    {
                        // Runs after the session has been ended or skipped; doneEvent follows so
                        // the caller's one-minute wait covers both steps.
                        this.TryDisconnect(preserveState: false);
                        doneEvent.Set();
                        log.Information("QB SDK thread ending.");
                    }
                }
            };
        }

        /// <summary>
        /// Disconnects with state preserved, so ConnectionType survives, and connects again with
        /// it; a disconnect failure is only logged, while a Connect failure propagates.
        /// </summary>
        private void Reconnect()
        {
            this.TryDisconnect(preserveState: true);
            this.Connect(this.ConnectionType);
        }

        /// <summary>
        /// Like Reconnect, but first ends the session with CompanyFilePath kept, then begins a new
        /// session on that path, which replaces Ticket.
        /// </summary>
        private void ReconnectAndRestartSession()
        {
            this.TryEndSession(preserveState: true);
            this.TryDisconnect(preserveState: true);
            this.Connect(this.ConnectionType);
            this.BeginSession(this.CompanyFilePath);
        }

        /// <summary>
        /// Mutable result slot shared by a requester and the worker: the worker sets Success with
        /// either Response or Exception, then signals the entry's event. The protected constructor
        /// leaves Empty and subclasses as the ways to create one, and Empty returns a new instance
        /// on every read.
        /// </summary>
        protected internal class QBXmlRequestResult
        {
            protected QBXmlRequestResult() { }

            public static QBXmlRequestResult Empty => new QBXmlRequestResult();

            public Exception Exception { get; set; }
            public BstrStream Response { get; set; }
            public bool Success { get; set; }
        }
    }
}
