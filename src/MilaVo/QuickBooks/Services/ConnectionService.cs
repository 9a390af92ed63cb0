/*
 * Connects a dataset to the back end through a browser sign-in and back-channel polling, then
 * patches the connection's metadata. ConnectAsync creates a random verifier, passes its hashed
 * challenge to the browser launcher, and hands the raw verifier to
 * PollBackchannelForAuthCompletion. That method sends the verifier repeatedly until the server
 * answers 200 with a ConnectionAuthorization. The access token and connection id in that result
 * are what UpdateConnection and UpdateListenerState use to build authenticated clients. Waits
 * between polls grow with elapsed time, capped by AuthPollingMaxIntervalSeconds, and polling stops
 * after AuthPollingTimeout.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using DesktopAgents;

using MilaVo.QuickBooks.Crypto;
using MilaVo.QuickBooks.Helpers;

using Serilog;

using Strongbox;
using Strongbox.Dto;
using Strongbox.QBW.Types;
using Strongbox.Services;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Services
{
    public class ConnectionService
        : ServiceBase, IConnectionService
    {
        /// <summary>
        /// Serves both as the ceiling on GetDelay and, through AuthPollingIntervalError, as the
        /// fixed wait after unexpected statuses or retryable errors.
        /// </summary>
        internal static int AuthPollingMaxIntervalSeconds = 10;
        
        internal TimeSpan AuthPollingIntervalError => TimeSpan.FromSeconds(AuthPollingMaxIntervalSeconds);

        /// <summary>
        /// Overall limit on polling time, checked by the loop condition after each wait.
        /// </summary>
        internal static TimeSpan AuthPollingTimeout = TimeSpan.FromMinutes(60);

        public ConnectionService(
            IBrowserLauncher browserLauncher,
            INexusClientFactory nexusClientFactory,
            UrlSafeBase64Encoder? urlSafeBase64Encoder = null,
            ILogger? logger = null)
            : base(logger)
        {
            /* PERF: It's important to create a client, then re-use it for performance reasons
             * https://docs.microsoft.com/en-us/azure/architecture/antipatterns/improper-instantiation/
             * https://stackoverflow.com/questions/557540/do-i-have-to-dispose-of-resources-for-a-static-classs-static-field
             */
            BrowserLauncher = browserLauncher ?? throw new ArgumentNullException(nameof(browserLauncher));
            NexusClientFactory = nexusClientFactory ?? throw new ArgumentNullException(nameof(nexusClientFactory));
            // Without an injected encoder, one is created with the same logger.
            UrlSafeBase64Encoder = urlSafeBase64Encoder ?? new UrlSafeBase64Encoder(logger);
        }

        protected static HttpClient HttpClient = new HttpClient();

        protected IBrowserLauncher BrowserLauncher { get; set; }

        protected INexusClientFactory NexusClientFactory { get; set; }

        protected UrlSafeBase64Encoder UrlSafeBase64Encoder { get; set; }

        public async Task<ConnectionAuthorization> ConnectAsync(string datasetId, CompanyRet? companyProfile = null, CancellationToken cancellationToken = default)
        {
            var logger = Logger.ForContext("MethodName", nameof(ConnectAsync));
            logger.Information("Launching the user's default web browser to initiate the authentication flow.");

            // The raw 32 bytes stay local and are later sent only to the back channel, while the
            // browser receives only their hash, in the PKCE S256 shape.
            var codeVerifier = IdentifierGenerator.GenerateSecretBytes(32);
            var codeChallenge = IdentifierGenerator.GetUrlSafeSha256Hash(codeVerifier);

            try
            {
                // A launch failure aborts the flow before any polling starts and is surfaced as
                // BrowserLaunchException.
                BrowserLauncher.LaunchAuthenticationPage(datasetId, "quickbooksdesktop", codeChallenge, companyProfile, null);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to launch the user's web browser due to an exception.");
                throw new BrowserLaunchException($"Failed to launch the user's web browser due to an exception.", ex);
            }

            return await PollBackchannelForAuthCompletion(codeVerifier, cancellationToken);
        }

        /// <summary>
        /// Replaces DatasetId, DatasetName and ListenerState in a single JSON Patch, authorised
        /// with the bearer token from ConnectAsync. Failures are logged and rethrown.
        /// </summary>
        public async Task<ConnectionMetadata<T>> UpdateConnection<T>(ConnectionAuthorization connectionAuth, string datasetId, string datasetName, ConnectionListenerState listenerState)
        {
            var logger = Logger.ForContext("MethodName", nameof(UpdateConnection));
            try
            {
                var connectionClient = NexusClientFactory.CreateClient<IConnectionsClient>(connectionAuth.AccessToken, "Bearer");
                var patchDoc = new Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<ConnectionMetadata<T>>();
                patchDoc.Replace(c => c.DatasetId, datasetId);
                patchDoc.Replace(c => c.DatasetName, datasetName);
                patchDoc.Replace(c => c.ListenerState, listenerState);
                var connectionMetadataResponse = await connectionClient.UpdateMetadataAsync(connectionAuth.ConnectionId, patchDoc);
                return connectionMetadataResponse.Result;
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Failed to update connection metadata due to an exception.");
                throw;
            }
        }

        /// <summary>
        /// Unlike UpdateConnection, failures are only logged and never reach the caller.
        /// </summary>
        public async Task UpdateListenerState(ConnectionAuthorization connectionAuth, ConnectionListenerState listenerState)
        {
            var log = Logger.ForContext("MethodName", nameof(UpdateListenerState));
            try
            {
                var connectionClient = NexusClientFactory.CreateClient<IConnectionsClient>(connectionAuth.AccessToken, "Bearer");
                var patchDoc = new Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<ConnectionMetadata<object>>();
                patchDoc.Replace(c => c.ListenerState, listenerState);
                await connectionClient.UpdateMetadataAsync(connectionAuth.ConnectionId, patchDoc);
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Failed to update the connection listener state due to an exception.");
            }
        }

        /// <summary>
        /// Elapsed seconds x map to min(max, 1 + (0.05x)^1.05). At x = 0 the delay is 1 second, at
        /// x = 20 it is 1 + 1^1.05 = 2 seconds, and it reaches the 10-second cap at about x = 162.
        /// </summary>
        protected TimeSpan GetDelay(TimeSpan currentWaitTime)
        {
            // https://www.hanselman.com/blog/exponential-backoff-and-jitter
            // https://www.wolframalpha.com/input/?i=graph+min%28n%2C+1+%2B+pow%280.05x%2C+1.05%29%29+from+n+%3D+1+to+n+%3D++20
            return TimeSpan.FromSeconds(Math.Min(AuthPollingMaxIntervalSeconds, 1 + Math.Pow(0.05 * currentWaitTime.TotalSeconds, 1.05)));
        }

        protected async Task<ConnectionAuthorization> PollBackchannelForAuthCompletion(byte[] codeVerifier, CancellationToken cancellationToken = default)
        {
            var log = Logger.ForContext("MethodName", nameof(PollBackchannelForAuthCompletion));
            log.Information("Polling the server via back-channel request. This process will finish when user authentication is complete.");

            var codeVerifierApiArg = UrlSafeBase64Encoder.Encode(codeVerifier);
            // The empty token reflects that no access token exists yet; it only arrives in the
            // successful response of this loop.
            var client = NexusClientFactory.CreateClient<IConnectionsClient>(string.Empty, scheme: "Bearer");

            var timer = new Stopwatch();
            timer.Start();

            do
            {
                cancellationToken.ThrowIfCancellationRequested();

                // This 10-second default applies to every outcome except 202, which switches to
                // the growing backoff, and 200, which returns.
                var delay = AuthPollingIntervalError;

                try
                {
                    log.Information("Making request to complete authentication.");

                    // Linking to the caller's token lets the catch below tell caller cancellation
                    // apart from other cancellations, which are treated as request time-outs.
                    using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                    var authResult = await client.AuthorizeAsync(codeVerifierApiArg, cts.Token);
                    log.Debug("Got a response ({httpStatusCode})", authResult.StatusCode);

                    if (authResult.StatusCode == 200)
                    {
                        return authResult.Result!; // Success!
                    }
                    else if (authResult.StatusCode == 202)
                    {
                        log.Information("Pending user login on server. Will retry again.");
                        // Backoff is based on total time since polling began, not on the number of
                        // attempts.
                        delay = GetDelay(timer.Elapsed);
                    }
                }
                catch (OperationCanceledException)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        log.Information("PollBackchannelForAuthCompletion was terminated by caller.");
                        throw;
                    }
                    log.Warning("PollBackchannelForAuthCompletion request timed out. The server seems to be responding slower than expected. Will re-attempt.");

                    // In a do-while, continue jumps straight to the timeout check, so a timed-out
                    // request is retried without any delay.
                    continue; // Always loop when we time-out, as this is an unpredictable situation
                }
                catch (NexusException<BadRequest> ex)
                {
                    // A 400 is treated as final: polling stops and the user gets a support message
                    // instead of a retry.
                    log.Error(ex, "User authentication failed. The server returned 400 Bad Request.");
                    throw new ApplicationException("We're sorry, but an unexpected issue occured when connecting to your account.\n\nPlease don't hesitate to contact our support team. We're always happy to help.");
                }
                catch (NexusException ex)
                {
                    log.Error(ex, "Unexpected response from the server. Will reattempt.");
                }
                catch (HttpRequestException ex) when (ex.Message.Contains("No such host is known"))
                {
                    // Detected by message text; a host that cannot be resolved ends polling at
                    // once instead of retrying.
                    throw new DnsResolutionException("Failed to poll for authentication to complete due to DNS resolution failing for our back-end servers.", ex);
                }
                catch (HttpRequestException ex)
                {
                    log.Warning(ex, "An issue occured when making the network request. Will reattempt.");
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Exception while attempting to authenticate.");
                    throw new ApplicationException("We're sorry, but an unexpected issue occured when connecting to your account.\n\nPlease don't hesitate to contact our support team. We're always happy to help.");
                }

                // This wait is outside the try block, so caller cancellation here surfaces
                // directly as a cancellation exception.
                await Task.Delay(delay, cancellationToken);
            } while (timer.Elapsed < AuthPollingTimeout);

            // Reached only when elapsed time reaches AuthPollingTimeout. Because the check follows
            // the wait, the total can exceed 60 minutes by up to one delay.
            throw new TimeoutException("Timed out when waiting for user authentication to complete.");
        }
    }
}
