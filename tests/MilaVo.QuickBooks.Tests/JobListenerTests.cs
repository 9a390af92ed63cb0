/*
 * Runs JobListener.PollForWorkAsync against a fresh WebStandIn that is started before each test
 * and disposed after it. The tests cover a queued job being returned, an unknown connection, a
 * refused token and a cancelled long poll.
 */
using DesktopAgents;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// JobListener long-polling the stand-in web service through NexusClientFactory's clients.
/// </summary>
public class JobListenerTests : IAsyncLifetime
{
    /// <summary>
    /// Set in InitializeAsync, and xUnit builds a new instance for each test, so a job queued in
    /// one test is never seen by another.
    /// </summary>
    private WebStandIn _web;

    public async Task InitializeAsync() => _web = await WebStandIn.StartAsync();

    public Task DisposeAsync() => _web.DisposeAsync().AsTask();

    [Fact]
    public async Task PollForWorkAsync_returns_the_job_queued_for_the_connection()
    {
        var auth = await _web.SignInAsync();
        var jobId = await _web.QueueJobAsync(auth.ConnectionId);

        var result = await new JobListener(_web.Clients).PollForWorkAsync(auth, TimeSpan.FromSeconds(5));

        Assert.Equal(jobId, result.Request.JobId);
        Assert.Equal(auth.ConnectionId, result.Request.ConnectionId);
    }

    [Fact]
    public async Task PollForWorkAsync_rethrows_not_found_for_an_unknown_connection()
    {
        var auth = await _web.SignInAsync();
        // The token and entity are valid, but the web side has never seen this connection id, so
        // its NotFound answer is expected to reach the caller as NexusException<NotFound>.
        var unknown = new ConnectionAuthorization { ConnectionId = Guid.NewGuid(), EntityId = auth.EntityId, AccessToken = auth.AccessToken };

        await Assert.ThrowsAsync<NexusException<Strongbox.Dto.NotFound>>(() => new JobListener(_web.Clients).PollForWorkAsync(unknown));
    }

    [Fact]
    public async Task PollForWorkAsync_ends_with_a_timeout_when_the_token_is_refused()
    {
        var auth = await _web.SignInAsync();
        // Appending one character makes the token invalid, and the listener is expected to end
        // with TimeoutException rather than an authorization error.
        var forged = new ConnectionAuthorization { ConnectionId = auth.ConnectionId, EntityId = auth.EntityId, AccessToken = auth.AccessToken + "x" };

        await Assert.ThrowsAsync<TimeoutException>(() => new JobListener(_web.Clients).PollForWorkAsync(forged));
    }

    [Fact]
    public async Task PollForWorkAsync_stops_when_the_caller_cancels_the_long_poll()
    {
        var auth = await _web.SignInAsync();
        using var cancellation = new CancellationTokenSource(TimeSpan.FromMilliseconds(300));

        // The timeout is left at its default and the token cancels after 300 ms, and
        // ThrowsAnyAsync also accepts subclasses such as TaskCanceledException.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => new JobListener(_web.Clients).PollForWorkAsync(auth, default, cancellation.Token));
    }
}
