/*
 * Long-polls a remote work queue for one connection until a non-empty item arrives, then returns
 * it. PollForWorkAsync authorizes one client with the connection's bearer token and loops over
 * LongPollWorkQueueAsync. Each failure is sorted by exception type and HTTP status: some are
 * rethrown, others wait a fixed retry delay and poll again. The loop ends only with a returned
 * result, a thrown exception, a caller cancellation, or the optional overall time limit running
 * out.
 */
using Serilog;
using Serilog.Context;
using Strongbox.Services.Implementation;

namespace DesktopAgents;

public interface IJobListener
{
    /// <summary>
    /// A maximumWaitTime left at its default of zero means no overall time limit.
    /// </summary>
    Task<QueueItemResult> PollForWorkAsync(ConnectionAuthorization connectionAuth, TimeSpan maximumWaitTime = default, CancellationToken cancellationToken = default);
}

public class JobListener : ServiceBase, IJobListener
{
    /// <summary>
    /// Used after 408, 429 and 500 responses and after I/O errors.
    /// </summary>
    protected internal TimeSpan LongRetryWait { get; set; } = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Used after 425, 502, 503 and 504 responses and after the IIS unavailable page arrives with a
    /// 403. Both delays are settable from the same assembly or from subclasses.
    /// </summary>
    protected internal TimeSpan ShortRetryWait { get; set; } = TimeSpan.FromSeconds(10);

    /// <summary>
    /// A null clientFactory throws ArgumentNullException. The optional logger is passed to the base
    /// class.
    /// </summary>
    public JobListener(INexusClientFactory clientFactory, Serilog.ILogger logger = null) : base(logger)
    {
        ClientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
    }

    protected INexusClientFactory ClientFactory { get; set; }

    public async Task<QueueItemResult> PollForWorkAsync(ConnectionAuthorization connectionAuth, TimeSpan maximumWaitTime = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
    {
        var log = Logger.ForContext("MethodName", nameof(PollForWorkAsync));
        // Every log event written until the method exits carries ConnectionId. A null
        // connectionAuth fails here with a NullReferenceException.
        using var ctx = LogContext.PushProperty("ConnectionId", connectionAuth.ConnectionId);
        // Start time for the maximumWaitTime check at the bottom of the loop.
        var startTime = DateTime.UtcNow;
        log.Information("Starting listener.");

        // One client and its authorization are reused for every retry. The token is never
        // refreshed inside this method.
        var workQueueClient = ClientFactory.CreateClient<IConnectionsClient>(string.Empty, "Bearer");
        ((INexusApiClient)workQueueClient).SetAuthorization(connectionAuth.AccessToken, "Bearer");

        while (true)
        {
            try
            {
                using (log.BeginTimedOperation("Requesting work related to the connection from API."))
                {
                    // Linked only to the caller's token, and disposed on each pass through the
                    // loop.
                    using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                    var result = await workQueueClient.LongPollWorkQueueAsync(connectionAuth.ConnectionId, linkedTokenSource.Token);
                    // An empty result means the long poll ended with no work, so the loop polls
                    // again.
                    if (!result.Result.IsEmpty)
                    {
                        return result.Result;
                    }

                    log.Debug("No new work to do yet.");
                }
            }
            catch (OperationCanceledException)
            {
                // Only the caller's own token counts as termination. Any other cancellation is
                // treated as a slow server and retried at once, without a delay.
                if (cancellationToken.IsCancellationRequested)
                {
                    log.Information("Listener was terminated by caller.");
                    throw;
                }
                else
                {
                    log.Warning("Listener request timed out. The server seems to be responding slower than expected. Will re-attempt.");
                    // we'll fall through and re-try
                }
            }
            catch (NexusException<Strongbox.Dto.NotFound> ex)
            {
                log.Error(ex, "Unable to poll for work associated with connection because there is no connection with id={ConnectionId}", connectionAuth.ConnectionId);
                throw;
            }
            catch (NexusException<Strongbox.Dto.BadRequest> ex)
            {
                log.Error(ex, "Unable to poll for work associated with connection because the HTTP request message that we sent was invalid. BadRequest={badRequestMessage}", ex.Message);
                throw;
            }
            catch (NexusException ex)
            {
                if (ex.StatusCode == (int)System.Net.HttpStatusCode.Unauthorized)
                {
                    log.Warning(ex, "Unable to poll for work associated with connection because we don't have valid authentication credentials. This could be because they expired.");
                    // Leaves the loop without waiting. Unless cancellation was requested, the
                    // caller then receives the TimeoutException below.
                    break;
                }
                else if (ex.StatusCode == (int)System.Net.HttpStatusCode.Forbidden)
                {
                    // This can happen when the application running in the API service is down and IIS serves an error page. In such a case we need to wait a bit for the app pool to restart.
                    if (ex.Response?.Contains("<title>Web App - Unavailable</title>") ?? false)
                    {
                        log.Warning($"Handling IIS response that indicates our application is not available at the moment. Waiting {ShortRetryWait} before retrying.");
                        // The wait blocks the thread and does not observe cancellationToken.
                        // Cancellation is checked only after the wait, at the loop bottom. This
                        // holds for every Thread.Sleep in this method.
                        Thread.Sleep((int)ShortRetryWait.TotalMilliseconds);
                    }
                    else
                    {
                        log.Error(ex, "Unable to poll for work associated with connection because we're not authorized to call the API endpoint.");
                        // A 403 without the IIS unavailable title is treated as a real permission
                        // failure.
                        throw;
                    }
                }
                else if (ex.StatusCode == (int)System.Net.HttpStatusCode.RequestTimeout)
                {
                    // The client request has timed out. We can retry after some seconds.
                    log.Warning($"Rresponse indicates the request timed out on the server. Retrying in {LongRetryWait}.");
                    Thread.Sleep((int)LongRetryWait.TotalMilliseconds);
                }
                else if (ex.StatusCode == 425)
                {
                    log.Warning($"425 response. Waiting {ShortRetryWait} before retrying.");
                    Thread.Sleep((int)ShortRetryWait.TotalMilliseconds);
                }
                else if (ex.StatusCode == (int)System.Net.HttpStatusCode.TooManyRequests)
                {
                    // API says this means there are too many requests. We should wait a bit before retrying.
                    log.Warning($"Server response indicates too many requests. Retrying in {LongRetryWait}.");
                    Thread.Sleep((int)LongRetryWait.TotalMilliseconds);
                }
                else if (ex.StatusCode == (int)System.Net.HttpStatusCode.BadGateway)
                {
                    log.Warning($"Bad Gateway response. Waiting {ShortRetryWait} before retrying.");
                    Thread.Sleep((int)ShortRetryWait.TotalMilliseconds);
                }
                else if (ex.StatusCode == (int)System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    // be a good citizen
                    log.Warning($"The API service is currently unavailable. Waiting {ShortRetryWait} before retrying.");
                    Thread.Sleep((int)ShortRetryWait.TotalMilliseconds);
                }
                else if (ex.StatusCode == (int)System.Net.HttpStatusCode.GatewayTimeout)
                {
                    // be a good citizen
                    log.Warning($"Gateway timeout. Waiting {ShortRetryWait} before retrying.");
                    Thread.Sleep((int)ShortRetryWait.TotalMilliseconds);
                }
                else if (ex.StatusCode == (int)System.Net.HttpStatusCode.InternalServerError)
                {
                    // be a good citizen
                    log.Warning($"Internal Server error. Retrying in {LongRetryWait}.");
                    Thread.Sleep((int)LongRetryWait.TotalMilliseconds);
                }
                else
                {
                    // Statuses not listed above are logged and rethrown to the caller.
                    log.Warning(ex, "Unable to poll for work associated with connection because of an unexpected response.");
                    throw;
                }
            }
            catch (IOException ex)
            {
                // I/O failures are retried after the long delay.
                log.Warning(ex, $"IO exception. Retrying again in {LongRetryWait}.");
                // be a good citizen...
                Thread.Sleep((int)LongRetryWait.TotalMilliseconds);
            }
            catch (Exception ex)
            {
                // Rethrown even though the message mentions a retry.
                log.Error(ex, $"Unable to poll for work associated with connection because of an unexpected error. Retrying again in {LongRetryWait}.");
                throw;
            }

            // These checks run only after a pass that produced no result. So the method can run
            // past maximumWaitTime by up to one poll plus one delay. For example, with a 60 s
            // limit and an empty poll that ends at 61 s, the loop breaks there.
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }
            else if (maximumWaitTime != default(TimeSpan))
            {
                if (DateTime.UtcNow > startTime.Add(maximumWaitTime))
                {
                    break;
                }
            }
        }

        // Reached after a 401, a cancellation seen at the loop bottom, or an expired time limit.
        if (cancellationToken.IsCancellationRequested)
        {
            throw new TaskCanceledException($"{nameof(JobListener)}.{nameof(PollForWorkAsync)} was cancelled by the caller.");
        }
        else
        {
            // maximumWaitTime is zero here when the loop was left through the 401 branch with no
            // limit set.
            throw new TimeoutException($"{nameof(JobListener)}.{nameof(PollForWorkAsync)} timed out after {maximumWaitTime}.");
        }
    }
}
