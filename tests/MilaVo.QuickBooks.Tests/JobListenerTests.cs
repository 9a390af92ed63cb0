using System.Buffers.Text;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using DesktopAgents;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Strongbox;
using Strongbox.Agents;
using StrongboxApi;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// JobListener long-polling the stand-in web service through NexusClientFactory's clients.
/// </summary>
public class JobListenerTests : IAsyncLifetime
{
    private WebApplication _server;
    private string _baseUrl;
    private HttpHandlerPool _handlerPool;
    private NexusClientFactory _clientFactory;

    public async Task InitializeAsync()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _baseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();

        _server = await StrongboxApiServer.StartAsync(_baseUrl);
        _handlerPool = new HttpHandlerPool();
        _clientFactory = new NexusClientFactory(new Settings(new Uri(_baseUrl + "/api"), new Uri(_baseUrl + "/identity")), _handlerPool);
    }

    public async Task DisposeAsync()
    {
        _handlerPool.Dispose();
        await _server.DisposeAsync();
    }

    [Fact]
    public async Task PollForWorkAsync_returns_the_job_queued_for_the_connection()
    {
        var auth = await SignInAsync();
        var jobId = Guid.NewGuid();
        var request = new DataCollectionRequest { JobId = jobId, DatasourceNameId = "quickbooksdesktop", JobConfigurationId = Guid.NewGuid() };
        using (var http = new HttpClient())
        {
            var queued = await http.PostAsync($"{_baseUrl}/stand-in/connections/{auth.ConnectionId}/jobs",
                new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"));
            queued.EnsureSuccessStatusCode();
        }

        var result = await new JobListener(_clientFactory).PollForWorkAsync(auth, TimeSpan.FromSeconds(5));

        Assert.Equal(jobId, result.Request.JobId);
        Assert.Equal(auth.ConnectionId, result.Request.ConnectionId);
    }

    [Fact]
    public async Task PollForWorkAsync_rethrows_not_found_for_an_unknown_connection()
    {
        var auth = await SignInAsync();
        var unknown = new ConnectionAuthorization { ConnectionId = Guid.NewGuid(), EntityId = auth.EntityId, AccessToken = auth.AccessToken };

        await Assert.ThrowsAsync<NexusException<Strongbox.Dto.NotFound>>(() => new JobListener(_clientFactory).PollForWorkAsync(unknown));
    }

    [Fact]
    public async Task PollForWorkAsync_ends_with_a_timeout_when_the_token_is_refused()
    {
        var auth = await SignInAsync();
        var forged = new ConnectionAuthorization { ConnectionId = auth.ConnectionId, EntityId = auth.EntityId, AccessToken = auth.AccessToken + "x" };

        await Assert.ThrowsAsync<TimeoutException>(() => new JobListener(_clientFactory).PollForWorkAsync(forged));
    }

    [Fact]
    public async Task PollForWorkAsync_stops_when_the_caller_cancels_the_long_poll()
    {
        var auth = await SignInAsync();
        using var cancellation = new CancellationTokenSource(TimeSpan.FromMilliseconds(300));

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => new JobListener(_clientFactory).PollForWorkAsync(auth, default, cancellation.Token));
    }

    /// <summary>
    /// The browser sign-in with a code challenge, then the back-channel AuthorizeAsync with its verifier.
    /// </summary>
    private async Task<ConnectionAuthorization> SignInAsync()
    {
        var verifier = RandomNumberGenerator.GetBytes(32);
        using (var browser = new HttpClient())
        {
            var challenge = Base64Url.EncodeToString(SHA256.HashData(verifier));
            (await browser.GetAsync($"{_baseUrl}/signin?did=company.qbw&dni=quickbooksdesktop&c={challenge}")).EnsureSuccessStatusCode();
        }

        var response = await _clientFactory.CreateClient<IConnectionsClient>().AuthorizeAsync(Base64Url.EncodeToString(verifier));
        Assert.Equal(200, response.StatusCode);
        return response.Result;
    }

    private sealed class Settings : INexusSettings
    {
        public Settings(Uri apiUri, Uri authUri)
        {
            ApiUri = apiUri;
            AuthUri = authUri;
        }

        public Uri ApiUri { get; }

        public Uri AuthUri { get; }
    }
}
