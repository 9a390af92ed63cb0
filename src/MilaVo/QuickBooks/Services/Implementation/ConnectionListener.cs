/*
 * Runs a local HTTP endpoint and an IPC server so that browser pages and other processes on the
 * machine can reach the app, with one process acting as primary. At start, a machine-wide mutex
 * orders startup while each process probes the preferred and fallback ports through /register. The
 * first process to find neither port answering binds one of them and becomes primary. Later
 * processes bind a dynamic port, register as secondaries and keep pinging the primary, taking over
 * when it stops answering. The primary keeps secondary heartbeats and connection-request-to-port
 * mappings briefly in memory and reports them on /ack. A /auth then /connect exchange authorizes a
 * connection through a code challenge and verifier, after which a sync runs on its own thread
 * behind a busy flag that makes /auth answer 503.
 */
using MilaVo.QuickBooks.Crypto;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using Serilog;
using Serilog.Context;
using Strongbox;
using Strongbox.Serilog;
using Strongbox.Services;
using Strongbox.Services.Implementation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace MilaVo.QuickBooks.Services.Implementation
{
    public class ConnectionListener : ServiceBase, IConnectionListener, IDisposable
    {
        /// <summary>
        /// Named mutex in the Global\ namespace, so it is shared by every session on the machine;
        /// StartOrRestartListener holds it while probing and binding ports, so two processes
        /// starting together do not both conclude that they are primary.
        /// </summary>
        protected const string ServerStartMutexName = "Global\\SBX_SERVER_START";
        /// <summary>
        /// One window used twice: a secondary's heartbeat is dropped from _secondaryInstances after
        /// 15 s without a ping, and a connection-request mapping expires from the cache 15 s after
        /// it is set. With pings every 5 s, about three pings must be missed before a secondary
        /// counts as gone.
        /// </summary>
        protected internal static TimeSpan SecondaryInstanceIdleTimeout = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Delay between a secondary's pings to the primary's /register endpoint; it is also how
        /// long a cancelled monitoring thread may sleep before it notices the cancellation.
        /// </summary>
        protected internal const int SecondaryInstancePollingIntervalMs = 5000;
        protected internal const string HttpClientName = nameof(ConnectionListener); // Needed by tests
        /// <summary>
        /// These paths and query argument names are used on both sides: TryConnectToPrimaryServer
        /// builds requests with them and HandleGetRequest parses them, so changing one changes the
        /// format spoken between instances.
        /// </summary>
        public const string RegisterUriPath = "/register";
        public const string AcknowledgeUriPath = "/ack";
        public const string AuthUriPath = "/auth";
        public const string ConnectUriPath = "/connect";
        public const string PortNumberQueryArg = "port";
        public const string ServerIdQueryArg = "sid";
        public const string ConnectionRequestIdQueryArg = "crid";

        /// <summary>
        /// Guards creation and teardown of _listener: Listen, Stop and the monitoring thread's
        /// restart all take it, so only one of them replaces the listener at a time.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// Code challenge and raw verifier bytes from the latest /auth; both are null until /auth
        /// is first called, which /connect checks. Each /auth replaces the pair, so /connect uses
        /// whichever pair was generated last.
        /// </summary>
        private (string codeChallenge, byte[] codeVerifier) _auth;
        /// <summary>
        /// 1 while Sync runs and 0 otherwise; Sync sets it with Interlocked and /auth reads it to
        /// answer 503 during a sync.
        /// </summary>
        private int _busy;
        /// <summary>
        /// Null when not listening; Listen relies on this to skip a second start, and Stop sets it
        /// back to null.
        /// </summary>
        private ILocalHostListener _listener = null;
        private DesktopAgents.Services.IIPCServer _ipcServer = null;
        /// <summary>
        /// Secondary server ids mapped to the UTC time of their latest /register ping;
        /// GetSecondaryInstances prunes entries older than SecondaryInstanceIdleTimeout.
        /// </summary>
        private ConcurrentDictionary<Guid, DateTimeOffset> _secondaryInstances { get; set; } = new ConcurrentDictionary<Guid, DateTimeOffset>();
        private Guid _serverInstanceId = Guid.NewGuid(); // Use a guid just in case the server gets restarted while previous sessions are active.
        private Thread _secondaryApplicationMonitoringThread = null;
        /// <summary>
        /// Stop cancels it to end the secondary monitoring loop; each call to
        /// RunAsSecondaryApplication creates a new one, which its thread captures.
        /// </summary>
        private CancellationTokenSource _secondaryApplicationCancellationTokenSource;

        /// <summary>
        /// Every dependency except the listener factory, the encoder and the logger is required and
        /// throws ArgumentNullException when null; the optional ones fall back to default
        /// implementations.
        /// </summary>
        public ConnectionListener(
            IAppInfo appInfo,
            IConnectionListenerConfig config,
            DesktopAgents.INexusClientFactory nexusClientFactory,
            ILocalHostAuthorizer authorizer,
            IConnectOrSyncService connectOrSyncService,
            IHttpHandlerPool httpHandlerPool,
            IMemoryCache memoryCache,
            DesktopAgents.Services.IIPCServerFactory ipcServerFactory,
            ILocalHostListenerFactory localHostListenerFactory = null,
            UrlSafeBase64Encoder urlSafeBase64Encoder = null,
            ILogger logger = null) : base(logger)
        {
            AppInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
            Config = config ?? throw new ArgumentNullException(nameof(config));
            NexusClientFactory = nexusClientFactory ?? throw new ArgumentNullException(nameof(nexusClientFactory));
            Authorizer = authorizer ?? throw new ArgumentNullException(nameof(authorizer));
            ConnectOrSyncService = connectOrSyncService ?? throw new ArgumentNullException(nameof(connectOrSyncService));
            HttpHandlerPool = httpHandlerPool ?? throw new ArgumentNullException(nameof(httpHandlerPool));
            MemoryCache = memoryCache ?? throw new ArgumentNullException(nameof(memoryCache));
            IPCServerFactory = ipcServerFactory ?? throw new ArgumentNullException(nameof(ipcServerFactory));
            ListenerFactory = localHostListenerFactory ?? new LocalHostListenerFactory(logger);
            UrlSafeBase64Encoder = urlSafeBase64Encoder ?? new UrlSafeBase64Encoder(logger);

            // Only logs: with an empty list, any request carrying an Origin header fails the CORS
            // check while requests without Origin still pass; with a null list the pattern test in
            // HandleCORS throws and ProcessRequest answers 500.
            if (config.CorsOriginPatterns == null || config.CorsOriginPatterns.Count == 0)
            {
                Logger.Warning("No CORS patterns configured!");
            }
            else
            {
                Logger.Information("CORS patterns are: {@corsPatterns}", Config.CorsOriginPatterns);
            }

            // Logger is replaced after the messages above, so only later log entries carry the
            // server instance id.
            Logger = Logger.ForContext(nameof(_serverInstanceId), _serverInstanceId, false);
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~ConnectionListener()
        {
            // Without an explicit Dispose, the finalizer still runs Stop on the listener and IPC
            // server.
            Dispose(false);
        }

        protected ILocalHostListenerFactory ListenerFactory { get; set; }
        protected IAppInfo AppInfo { get; set; }
        protected ILocalHostAuthorizer Authorizer { get; set; }
        protected IConnectionListenerConfig Config { get; set; }
        protected IConnectOrSyncService ConnectOrSyncService { get; set; }
        protected DesktopAgents.INexusClientFactory NexusClientFactory { get; set; }
        protected virtual DesktopAgents.Services.IIPCServerFactory IPCServerFactory { get; set; }
        protected IHttpHandlerPool HttpHandlerPool { get; set; }
        protected UrlSafeBase64Encoder UrlSafeBase64Encoder { get; set; }
        protected IMemoryCache MemoryCache { get; set; }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Both paths call Stop; only explicit disposal suppresses the finalizer, so Stop is not
        /// run again later by the finalizer.
        /// </summary>
        public void Dispose(bool disposing)
        {
            Stop();

            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Under _lock, a second call while a listener exists only logs and returns. Startup
        /// errors, such as failing to bind both ports, propagate to the caller.
        /// </summary>
        public void Listen()
        {
            var log = Logger.ForContext("MethodName", nameof(Listen));

            lock (_lock)
            {
                if (_listener != null)
                {
                    log.Debug("Already listening.");
                    return;
                }

                StartOrRestartListener();
            }
        }

        /// <summary>
        /// The monitoring thread also calls this to take over after the primary disappears, so any
        /// previous listener and IPC server are torn down first.
        /// </summary>
        private void StartOrRestartListener()
        {
            var log = Logger.ForContext("MethodName", nameof(StartOrRestartListener));

            // Stop - just in case this was called to restart an application.
            _listener?.Stop();
            _ipcServer?.Dispose();

            using (var mutex = new Mutex(false, ServerStartMutexName))
            {
                // Waits up to 10 s for the mutex, so a process starting at the same moment is held
                // back until this one has bound its port, and its probe then finds this listener.
                // On timeout, startup proceeds without the mutex.
                if (mutex.WaitOne(10000))
                {
                    try
                    {
                        log.Information("Mutex obtained.");

                        DoServerStart();
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
                else
                {
                    log.Warning("Timed out attempting to obtain system mutex for server start. Attempting to start server anyway");

                    DoServerStart();
                }
            }
        }

        /// <summary>
        /// Chooses the role. A successful /register probe on the preferred port, and then on the
        /// fallback port, means another instance is primary there, and this process becomes a
        /// secondary on a dynamic port. Otherwise it binds the preferred port; if that throws, it
        /// binds the fallback port, and a failure there escapes to the caller.
        /// </summary>
        private void DoServerStart()
        {
            var log = Logger.ForContext("MethodName", nameof(DoServerStart));

            var preferredPort = Config.PreferredPort;

            if (TryConnectToPrimaryServer(preferredPort))
            {
                RunAsSecondaryApplication(Config.PreferredPort);
            }
            else
            {
                var fallbackPort = Config.FallbackPort;

                if (TryConnectToPrimaryServer(fallbackPort))
                {
                    RunAsSecondaryApplication(Config.FallbackPort);
                }
                else
                {
                    try
                    {
                        log.Information("Attempting to start listening on PreferredPort={preferredPort}.", Config.PreferredPort);

                        _listener = ListenerFactory.CreateListener(Config.PreferredPort, OnRequestReceived);

                        log.Information("Server started on port={port}.", Config.PreferredPort);
                    }
                    catch (Exception ex)
                    {
                        log.Warning(ex, "Failed to listen on preferred port. Attempting to use fallback port={fallbackPort}.", Config.FallbackPort);

                        _listener = ListenerFactory.CreateListener(Config.FallbackPort, OnRequestReceived);

                        log.Information("Server started on port={port}.", Config.FallbackPort);
                    }
                }
            }

            // Both roles end with a listener, so the IPC server starts in either case.
            if (_listener != null)
            {
                _ipcServer = IPCServerFactory.Create();

                // IPC clients send a ConnectionRequestMessage, on a channel keyed by
                // AppInfo.AppId, to tie a connection request id to the HTTP port of this process;
                // any other message type gets a false response.
                _ipcServer.Start(AppInfo.AppId, (request) =>
                {
                    log.Information("Received IPC message for connection request.");

                    if (request is ConnectionRequestMessage crm)
                    {
                        // The primary stores the mapping in its own cache, pointing at its own id
                        // and port.
                        if (RunningAsPrimaryServer())
                        {
                            MapConnectionRequestToServer(crm.ConnectionRequestId, _serverInstanceId, _listener.Port);

                            return new ConnectionRequestMessageResponse(true);
                        }
                        else
                        {
                            // A secondary forwards its dynamic port and the request id to the
                            // primary's /register, trying the preferred port and, only if that
                            // fails, the fallback. Example: a secondary on port 53211 with crid
                            // abc sends /register?sid=<its id>&port=53211&crid=abc.
                            if (TryConnectToPrimaryServer(Config.PreferredPort, (_listener.Port, crm.ConnectionRequestId)) ||
                                TryConnectToPrimaryServer(Config.FallbackPort, (_listener.Port, crm.ConnectionRequestId)))
                            {
                                log.Information("Forwarded the connection request registration to the primary server.");

                                return new ConnectionRequestMessageResponse(true);
                            }

                            log.Error("Unable to register connection request id and port with the primary server.");

                            return new ConnectionRequestMessageResponse(false);
                        }
                    }

                    log.Error("Invalid request message received from client.");

                    return new ConnectionRequestMessageResponse(false);
                });
            }
        }

        /// <summary>
        /// A secondary always listens on a dynamic port, so a match with one of the two configured
        /// ports identifies the primary.
        /// </summary>
        private bool RunningAsPrimaryServer()
        {
            return _listener.Port == Config.PreferredPort || _listener.Port == Config.FallbackPort;
        }

        private void RunAsSecondaryApplication(int primaryApplicationPortNumber)
        {
            var log = Logger.ForContext("MethodName", nameof(RunAsSecondaryApplication));

            // Note: We are okay with getting a dynamic port number for this instance intentionally - it's up to the primary server to know that this port number is reserved for a specific crid.
            _listener = ListenerFactory.CreateListener(OnRequestReceived);

            log.Information("Running as a secondary application on port {secondaryApplicationPortNumber}.", _listener.Port);

            // The field lets Stop cancel this thread, and the thread checks the captured local, so
            // Stop clearing the field later does not affect it.
            var cancellation = _secondaryApplicationCancellationTokenSource = new CancellationTokenSource();
            // Pings the primary every 5 s. Once the primary stops answering, the thread takes the
            // lock and reruns startup, so this copy can become primary, unless it was stopped.
            // Cancellation is checked only between pings and before that restart.
            _secondaryApplicationMonitoringThread = new Thread(() =>
            {
                try
                {
                    // Each successful ping also refreshes this instance's heartbeat on the
                    // primary, because /register records the sid on every call.
                    while (TryConnectToPrimaryServer(primaryApplicationPortNumber))
                    {
                        if (cancellation.IsCancellationRequested)
                        {
                            log.Information("The thread was cancelled.");

                            return;
                        }

                        Thread.Sleep(SecondaryInstancePollingIntervalMs);
                    }

                    log.Information("Server no longer available on {primaryApplicationPortNumber}. Attempting to restart the server as the primary application instance.", primaryApplicationPortNumber);

                    lock (_lock)
                    {
                        // Checked under _lock so no restart happens once cancellation was
                        // requested. The restart repeats the mutex and port probe, so this process
                        // may again end up as a secondary if another instance claimed a port
                        // first.
                        if (!cancellation.IsCancellationRequested) StartOrRestartListener();
                    }
                }
                catch (Exception e)
                {
                    // Any exception, including one from a failed restart, ends the thread, and
                    // nothing further in this thread tries to become primary.
                    log.Information(e, "An unrecoverable exception occurred while running secondary application instance. Thread will shut-down.");
                }
            })
            { IsBackground = true };

            _secondaryApplicationMonitoringThread.Start();
        }

        /// <summary>
        /// The default connectionRequestInfo is (0, null) and sends a plain liveness ping. Any
        /// other value adds port and crid so the primary records the mapping, and an explicit (0,
        /// null) is treated as no value.
        /// </summary>
        private bool TryConnectToPrimaryServer(int primaryServerPort, (int listeningPort, string connectionRequestId) connectionRequestInfo = default)
        {
            var log = Logger.ForContext("MethodName", nameof(TryConnectToPrimaryServer));

            // Exploit the the fact that Windows will only allow a single process to listen on a given port at any
            // given time. If we can ping the endpoint below we know another instance of our application has an
            // active HTTP server instance running locally, and we can register our own connection request id
            // for the duration of our request without port conflicts

            try
            {
                var httpClient = HttpHandlerPool.CreateClient(HttpClientName);

                var uri = $"http://127.0.0.1:{primaryServerPort}{RegisterUriPath}?{ServerIdQueryArg}={_serverInstanceId}";

                if (!connectionRequestInfo.Equals(default(ValueTuple<int, string>)))
                {
                    uri += $"&{PortNumberQueryArg}={connectionRequestInfo.listeningPort}&{ConnectionRequestIdQueryArg}={connectionRequestInfo.connectionRequestId}";
                }

                var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, uri);
                // The primary's HandleGetRequest answers 401 to requests it does not authorize, so
                // the probe is signed with the machine key; an unauthorized answer makes the probe
                // return false.
                Authorizer.AuthorizeViaMachineKey(httpRequestMessage);

                // Blocks the calling thread (startup, IPC handler or monitoring thread) until the
                // response arrives.
                var response = httpClient.SendAsync(httpRequestMessage).GetAwaiter().GetResult();

                // Any non-success status, for example 400 for a malformed query, counts as no
                // primary; a refused connection, which is the usual result when nothing listens,
                // lands in the catch below and also returns false.
                return response.IsSuccessStatusCode;
            }
            catch (Exception e)
            {
                log.Information(e, "An exception occurred attempting to connect to an existing instance of the server running locally.");

                return false;
            }
        }

        private async Task OnRequestReceived(object sender, HttpRequestReceivedEventArg e)
        {
            await ProcessRequest(e.HttpContext);
        }

        /// <summary>
        /// The unlocked test skips all work when nothing is listening, including the cancellation.
        /// The test is repeated under _lock because the monitoring thread may be restarting the
        /// listener at the same time.
        /// </summary>
        public void Stop()
        {
            var log = Logger.ForContext("MethodName", nameof(Listen));

            if (_listener != null)
            {
                lock (_lock)
                {
                    if (_listener != null)
                    {
                        log.Information("Stopping HTTP server and IPC server.");

                        _listener.Stop();
                        _listener = null;

                        _ipcServer?.Dispose();
                        _ipcServer = null;

                        log.Information("Stopped HTTP server and IPC Server.");
                    }
                }

                // The monitoring thread is not joined. It sees the cancellation at its next check,
                // which can take up to one polling interval.
                _secondaryApplicationCancellationTokenSource?.Cancel();
                _secondaryApplicationCancellationTokenSource = null;
                _secondaryApplicationMonitoringThread = null;
            }
        }

        /// <summary>
        /// CORS check for incoming requests - all requests, regardless of the HTTP verb,
        /// pass through this chokepoint and receive the CORS response headers.
        /// </summary>
        /// <param name="context">The HTTP context of the request.</param>
        /// <returns>True if the request may be processed, otherwise false.</returns>
        private bool HandleCORS(HttpContext context)
        {
            var log = Logger.ForContext("MethodName", nameof(HandleCORS));

            // Authorization is handle in our HTTP verb handlers - the reason is because OPTIONS requests do not
            // require authorization.

            bool allowed;

            var headers = context.Request.Headers.ToDictionary();

            if (headers.TryGetValue("Origin", out var origin))
            {
                log.Information("Request origin is {origin}", origin);

                // The first matching pattern lets the exact request origin be echoed back, and
                // Vary: Origin keeps caches from reusing that answer for another origin.
                if (Config.CorsOriginPatterns.Any(p => Regex.IsMatch(origin, p)))
                {
                    context.Response.Headers.Add("Access-Control-Allow-Origin", origin);
                    context.Response.Headers.Add("Vary", "Origin");

                    allowed = true;
                }
                else
                {
                    // A mismatch only sets the result; the remaining headers are still added
                    // before ProcessRequest answers 403.
                    log.Warning("CORS pattern not matched.");

                    allowed = false;
                }

                if (headers.TryGetValue("Access-Control-Request-Method", out var requestMethod))
                {
                    // Only GET is advertised because ProcessRequest serves no other method apart
                    // from OPTIONS preflights.
                    context.Response.Headers.Add("Access-Control-Allow-Methods", "GET");
                }

                if (headers.TryGetValue("Access-Control-Request-Headers", out var requestHeaders))
                {
                    context.Response.Headers.Add("Access-Control-Allow-Headers", "Accept, Accept-Language, Authorization, Content-Type, Content-Length");
                }

                context.Response.Headers.Add("Access-Control-Allow-Credentials", "false");
                // A max age of 1 s makes browsers repeat the preflight almost every time instead
                // of caching it.
                context.Response.Headers.Add("Access-Control-Max-Age", "1");
                context.Response.Headers.Add("Cross-Origin-Resource-Policy", "cross-origin");
            }
            else
            {
                log.Information("Inbound request did not have an Origin request header meaning it was most likely not sent from a web browser (or it was sent from a legacy browser).");

                // Requests without Origin pass here; they still need the authorization check in
                // HandleGetRequest.
                allowed = true;
            }

            return allowed;
        }

        /// <summary>
        /// Every path needs headers that Authorizer.IsAuthorized accepts; that call also yields the
        /// connection auth request id that /connect compares with the id returned by the
        /// authorization service.
        /// </summary>
        private async Task HandleGetRequest(HttpContext context)
        {
            var log = Logger.ForContext("MethodName", nameof(HandleGetRequest));

            // A request with no path becomes an empty string and falls to the 404 branch.
            var localPath = context.Request.Path.HasValue ? context.Request.Path.Value : "";

            log.Information("Received request {localPath}", localPath);

            var headers = context.Request.Headers.ToDictionary();

            if (Authorizer.IsAuthorized(headers, out var connectionAuthRequestId))
            {
                switch (localPath)
                {
                    case RegisterUriPath:

                        log.Information("Request to register another instance of our application received.");

                        // The sid is recorded on every valid call, so a plain ping works as a
                        // heartbeat. A crid with a missing or non-numeric port gives 400, but the
                        // heartbeat is already stored by then.
                        if (context.Request.Query.TryGetValue(ServerIdQueryArg, out var sid) && Guid.TryParse(sid, out var guid))
                        {
                            // The lock on the dictionary matches the one in GetSecondaryInstances,
                            // so an update cannot interleave with pruning.
                            lock (_secondaryInstances)
                            {
                                _secondaryInstances[guid] = DateTimeOffset.UtcNow;
                            }

                            if (context.Request.Query.TryGetValue(ConnectionRequestIdQueryArg, out var crid))
                            {
                                if (context.Request.Query.TryGetValue(PortNumberQueryArg, out var p) && int.TryParse(p, out var portNumber))
                                {
                                    log.Information("Request to claim a connection request received from secondary application.");

                                    // Example: sid S, crid ABC and port 53211 store the key abc
                                    // mapped to (S, 53211) for 15 s.
                                    MapConnectionRequestToServer(crid, guid, portNumber);

                                    context.Response.StatusCode = 204;
                                }
                                else
                                {
                                    log.Warning($"Bad request. Missing or invalid query argument '{PortNumberQueryArg}'. Received value '{p}'.");

                                    context.Response.StatusCode = 400;
                                }
                            }
                            else
                            {
                                context.Response.StatusCode = 204;
                            }
                        }
                        else
                        {
                            log.Warning("Bad request. Missing 'sid' query argument.");

                            context.Response.StatusCode = 400;
                        }
                        break;
                    case AcknowledgeUriPath:
                        log.Information("Request to acknowledge received.");

                        if (context.Request.Query.TryGetValue(ConnectionRequestIdQueryArg, out var ackConnectionRequestId))
                        {
                            using (LogContext.PushProperty($"ConnectionAuthRequestId", ackConnectionRequestId))
                            {
                                // Pruning first means multipleInstancesRunning is true only if
                                // some secondary pinged within the last 15 s.
                                var secondaryInstances = GetSecondaryInstances();

                                // Without a mapping, serverInfo stays default and userPortNumber
                                // is written as null. The id check below only affects logging; the
                                // port is written whenever a mapping exists.
                                if (GetConnectionRequestToServer(ackConnectionRequestId, out var serverInfo))
                                {
                                    if (serverInfo.serverId == _serverInstanceId || secondaryInstances.Contains(serverInfo.serverId))
                                    {
                                        log.Information($"Port number for the secondary instance identified for the connection request has been identified ('{serverInfo.portNumber}').");
                                    }
                                }

                                context.Response.StatusCode = 200;

                                var encoding = Encoding.UTF8;

                                // Example with no secondaries and no mapping: {"installedVersion":
                                // "<version>","appVariant":
                                // "<variant>","multipleInstancesRunning": false,"userPortNumber":
                                // null}.
                                var bytes = encoding.GetBytes(@"{""installedVersion"": """ + AppInfo.Version + @""",""appVariant"": """ + AppInfo.AppVariant + @""",""multipleInstancesRunning"": " + (secondaryInstances.Count > 0).ToString().ToLowerInvariant() + @",""userPortNumber"": " + (serverInfo.portNumber?.ToString() ?? "null") + @"}");

                                context.Response.ContentType = "application/json; charset=UTF-8";
                                context.Response.ContentLength = bytes.Length;
                                context.Response.Body.Write(bytes, 0, bytes.Length);
                            }
                        }
                        else
                        {
                            log.Warning("Bad request. Missing 'crid' query argument.");

                            context.Response.StatusCode = 400;
                        }
                        break;
                    case AuthUriPath:
                        // While Sync holds _busy at 1, /auth answers 503 and leaves the current
                        // challenge and verifier in place.
                        if (_busy == 1)
                        {
                            log.Information("Job already in progress. Returning 503 unavailable.");

                            context.Response.StatusCode = 503;
                        }
                        else
                        {
                            log.Information("Request to authorize. Responding with code challenge.");

                            context.Response.StatusCode = 200;

                            // A fresh pair is made on every call; only the challenge is returned,
                            // and the verifier stays in _auth for /connect.
                            SetCodeVerifierAndChallenge();

                            var encoding = Encoding.UTF8;

                            var bytes = encoding.GetBytes(@"{""codeChallenge"": """ + _auth.codeChallenge + @"""}");

                            context.Response.ContentType = "application/json; charset=UTF-8";
                            context.Response.ContentLength = bytes.Length;
                            context.Response.Body.Write(bytes, 0, bytes.Length);
                        }
                        break;
                    case ConnectUriPath:

                        var (codeChallenge, codeVerifier) = _auth;

                        // Both parts are null only before the first /auth, so this is the check
                        // for a missing /auth call.
                        if (codeChallenge == null && codeVerifier == null)
                        {
                            log.Information("Bad request to connect. Caller must first invoke /auth.");

                            context.Response.StatusCode = 400;
                        }
                        else
                        {
                            log.Information("Request to connect. Attempting to authorize via code verifier.");

                            // The stored verifier bytes are sent URL-safe Base64 encoded; the
                            // challenge handed out by /auth was derived from these same bytes.
                            var codeVerifierNoPad = UrlSafeBase64Encoder.Encode(codeVerifier);

                            var desktopAgentsAuth = NexusClientFactory.CreateClient<DesktopAgents.IConnectionsClient>(string.Empty, "Bearer");

                            try
                            {
                                var authResponse = await desktopAgentsAuth.AuthorizeAsync(codeVerifierNoPad);

                                if (authResponse.StatusCode == 200) // Ok
                                {
                                    // The entity id from the service must equal, ignoring case,
                                    // the id that this request's authorization resolved to; on a
                                    // mismatch the response is 401 and no connection is made.
                                    if (authResponse.Result.EntityId.Equals(connectionAuthRequestId, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        var connectResult = await ConnectOrSyncService.ConnectAsync(authResponse.Result);

                                        if (connectResult.IsConnected)
                                        {
                                            context.Response.StatusCode = 200;

                                            // Run the import/sync operation on a new background worker thread:
                                            var thread = new Thread(() => Sync(authResponse.Result, connectResult.ConnectionMeta)) { IsBackground = false };

                                            thread.Start();

                                            var encoding = Encoding.UTF8;

                                            var bytes = encoding.GetBytes(@"{""datasetId"": """ + connectResult.ConnectionMeta.DatasetId + @"""}");

                                            context.Response.ContentType = "application/json; charset=UTF-8";
                                            context.Response.ContentLength = bytes.Length;
                                            context.Response.Body.Write(bytes, 0, bytes.Length);
                                        }
                                        else
                                        {
                                            context.Response.StatusCode = 500;
                                        }
                                    }
                                    else
                                    {
                                        log.Error("The entity id for the access token granted by the server did not match the entityId for which the request was authorized!");

                                        context.Response.StatusCode = 401;
                                    }
                                }
                                else if (authResponse.StatusCode == 202) // AcceptedButNotYetCompleted
                                {
                                    // 202 is passed on as 400, telling the caller the
                                    // authorization has not completed yet.
                                    context.Response.StatusCode = 400; // Bad request:
                                }
                                else
                                {
                                    context.Response.StatusCode = 500;
                                }
                            }
                            catch (Exception e)
                            {
                                log.Error(e, "Request to authorize via code verifier failed.");

                                context.Response.StatusCode = 500;
                            }
                        }
                        break;
                    default:
                        log.Warning("Unexpected local path={localPath} handled by server.", localPath);

                        context.Response.StatusCode = 404;
                        break;
                }
            }
            else
            {
                log.Warning("Unauthorized request to local path={localPath} received by server.", localPath);

                context.Response.StatusCode = 401;
            }
        }

        /// <summary>
        /// The id is lower-cased here and in GetConnectionRequestToServer, so lookups ignore case.
        /// A later call for the same id overwrites the entry and restarts its 15 s absolute expiry.
        /// </summary>
        private void MapConnectionRequestToServer(string connectionRequestId, Guid serverId, int portNumber)
        {
            MemoryCache.Set(connectionRequestId.ToLowerInvariant(), (serverId, (int?)portNumber), DateTimeOffset.UtcNow.Add(SecondaryInstanceIdleTimeout));
        }

        /// <summary>
        /// Returns false, leaving serverInfo as (empty Guid, null), when the id was never mapped or
        /// has expired.
        /// </summary>
        private bool GetConnectionRequestToServer(string connectionRequestId, out (Guid serverId, int? portNumber) serverInfo)
        {
            return MemoryCache.TryGetValue(connectionRequestId.ToLowerInvariant(), out serverInfo);
        }

        /// <summary>
        /// Loops over a copy so entries can be removed from the live dictionary while iterating.
        /// Example: with the 15 s timeout, an instance last seen 16 s ago is removed and one seen
        /// 10 s ago is kept.
        /// </summary>
        private HashSet<Guid> GetSecondaryInstances()
        {
            lock (_secondaryInstances)
            {
                foreach (var kvp in _secondaryInstances.ToDictionary(x => x.Key, x => x.Value))
                {
                    var now = DateTimeOffset.UtcNow;

                    if (now > kvp.Value.Add(SecondaryInstanceIdleTimeout))
                    {
                        _secondaryInstances.TryRemove(kvp.Key, out var _);
                    }
                }

                return new HashSet<Guid>(_secondaryInstances.Keys);
            }
        }

        /// <summary>
        /// CORS runs before method dispatch, so every request, including rejected ones and OPTIONS
        /// preflights, gets the CORS headers.
        /// </summary>
        private async Task ProcessRequest(HttpContext context)
        {
            var log = Logger.ForContext("MethodName", nameof(ProcessRequest));

            log.Information("Background thread for handling HTTP requests started.");

            try
            {
                if (!HandleCORS(context))
                {
                    log.Warning("Invalid CORS: Rejecting request w/ 403 status code.");

                    context.Response.StatusCode = 403;

                    return;
                }

                switch (context.Request.Method)
                {
                    // Preflights answer 204 without any authorization check; only GET reaches
                    // HandleGetRequest, and any other method gets 405.
                    case "OPTIONS":
                        log.Information("Received OPTIONS request. Responding w/ 204 status code.");

                        context.Response.StatusCode = 204;
                        break;
                    case "GET":
                        await HandleGetRequest(context);
                        break;
                    default:
                        context.Response.StatusCode = 405; // Method not allowed
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from CORS handling or a GET handler becomes a 500 response.
                log.Error(ex, "An error occurred when handling a request.");

                context.Response.StatusCode = 500;
            }
        }

        private void SetCodeVerifierAndChallenge()
        {
            // The verifier is the 32 bytes from GenerateSecretBytes, and the challenge is computed
            // from them by GetUrlSafeSha256Hash.
            var codeVerifier = IdentifierGenerator.GenerateSecretBytes(32);
            var codeChallenge = IdentifierGenerator.GetUrlSafeSha256Hash(codeVerifier);

            // Assigning the tuple in one step replaces the challenge and the verifier together.
            _auth = (codeChallenge, codeVerifier);
        }

        private void Sync(DesktopAgents.ConnectionAuthorization authorizedConnection, DesktopAgents.ConnectionMetadata<DesktopAgents.QBW.QBConnectionMeta> connectionMeta)
        {
            var log = Logger.ForContext("MethodName", nameof(Sync));

            // Sets _busy from 0 to 1 only when no sync is running; a second thread started
            // meanwhile only logs and exits.
            if (Interlocked.CompareExchange(ref _busy, 1, 0) == 0)
            {
                try
                {
                    using (log.BeginTimedOperation("Running sync operation on background thread."))
                    {
                        // Blocks this dedicated thread until the sync finishes; failures are
                        // logged and not rethrown.
                        ConnectOrSyncService.SyncAsync(authorizedConnection, connectionMeta).GetAwaiter().GetResult();
                    }
                }
                catch (Exception e)
                {
                    log.Error(e, "Sync operation failed.");
                }
                finally
                {
                    // Reset in finally, so a failed sync still lets /auth and later syncs proceed.
                    _busy = 0;
                }
            }
            else
            {
                log.Information("Sync operation already in progress.");
            }
        }
    }
}
