using System.Buffers.Text;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using DesktopAgents;
using DesktopAgents.QBW;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Strongbox;
using Strongbox.Agents;
using StrongboxApi;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// Tests that drive the QuickBooks stand-in, which reads its files from process-wide environment
/// variables, so they run one at a time.
/// </summary>
[CollectionDefinition(Name)]
public class QuickBooksStandInCollection
{
    public const string Name = "QuickBooks stand-in";
}

/// <summary>
/// JobProcessor collecting a job from the QuickBooks stand-in and handing it to the web stand-in.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class JobProcessorTests : IAsyncLifetime
{
    private readonly string _stateFile = Path.Combine(Path.GetTempPath(), $"qbstub-{Guid.NewGuid():N}.xml");
    private WebApplication _server;
    private string _baseUrl;
    private HttpHandlerPool _handlerPool;
    private NexusClientFactory _clientFactory;

    public async Task InitializeAsync()
    {
        Environment.SetEnvironmentVariable("QBSTUB_STATE_FILE", _stateFile);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _baseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();

        _server = await StrongboxApiServer.StartAsync(_baseUrl);
        _handlerPool = new HttpHandlerPool();
        _clientFactory = new NexusClientFactory(new NexusSettings(new Uri(_baseUrl + "/api"), new Uri(_baseUrl + "/identity")), _handlerPool);
    }

    public async Task DisposeAsync()
    {
        _handlerPool.Dispose();
        await _server.DisposeAsync();
        Environment.SetEnvironmentVariable("QBSTUB_STATE_FILE", null);
        File.Delete(_stateFile);
    }

    [Fact]
    public async Task Process_uploads_a_list_query_and_a_report_split_by_months_and_posts_the_job_events()
    {
        var accounts = Item("Accounts", "AccountQueryRq", new { RequestBody = "<ActiveStatus>All</ActiveStatus>" });
        var profitAndLoss = Item("Profit and loss", "GeneralSummaryReportQueryRq", new
        {
            RequestBody = "<GeneralSummaryReportType>ProfitAndLossStandard</GeneralSummaryReportType>"
                + "<ReportPeriod><FromReportDate>2026-01-15</FromReportDate><ToReportDate>2026-03-10</ToReportDate></ReportPeriod>",
            SplitByDate = new { StartDateArgument = "FromReportDate", EndDateArgument = "ToReportDate", PeriodSize = "Month" },
        });

        var (state, artifacts, events) = await RunJobAsync(accounts, profitAndLoss);

        Assert.Equal(2, state.AvailableArtifacts);
        Assert.Equal(0, state.FailedArtifacts);
        var accountsContent = Content(artifacts, accounts.Id);
        Assert.Contains("<AccountQueryRs", accountsContent);
        Assert.Contains("<Name>Checking</Name>", accountsContent);
        // One response per month, January 15-31, February and March 1-10, in one upload.
        var reportContent = Content(artifacts, profitAndLoss.Id);
        Assert.Equal(
            new[] { "January 15, 2026 - January 31, 2026", "February 1, 2026 - February 28, 2026", "March 1, 2026 - March 10, 2026" },
            Regex.Matches(reportContent, "<ReportSubtitle>(.*)</ReportSubtitle>").Select(m => m.Groups[1].Value));
        Assert.Equal(
            new[] { Events.DataCollection.Started, Events.DataCollection.Artifact.Started, Events.DataCollection.Artifact.Started, Events.DataCollection.Artifact.Available, Events.DataCollection.Artifact.Available, Events.DataCollection.Completion.Done },
            events.Select(e => (string)e["eventName"]).OrderBy(Order).ToArray());
    }

    [Fact]
    public async Task Process_marks_an_artifact_whose_response_has_an_error_status_as_failed()
    {
        var accounts = Item("Accounts", "AccountQueryRq", new { RequestBody = "<FromModifiedDate>yesterday</FromModifiedDate>" });

        var (state, artifacts, events) = await RunJobAsync(accounts);

        Assert.Equal(1, state.FailedArtifacts);
        Assert.Contains("statusCode=\"3020\"", Content(artifacts, accounts.Id));
        var error = Assert.Single(events, e => (string)e["eventName"] == Events.DataCollection.Artifact.Error);
        Assert.Contains("StatusCode=3020", (string)error["description"]);
        Assert.Equal(1, (int)events.Single(e => (string)e["eventName"] == Events.DataCollection.Completion.Done)["failedArtifacts"]);
    }

    private static RequestedItem Item(string name, string requestType, object parameters) => new RequestedItem
    {
        ConfigurationItemId = Guid.NewGuid(),
        ConfigurationItemName = name,
        OfferingId = Guid.NewGuid(),
        OfferingName = requestType,
        OfferingMeta = JsonConvert.SerializeObject(new { RequestType = requestType }),
        ConfigurationItemParameters = JsonConvert.SerializeObject(parameters),
    };

    private static int Order(string eventName) => Array.IndexOf(
        new[] { Events.DataCollection.Started, Events.DataCollection.Artifact.Started, Events.DataCollection.Artifact.Available, Events.DataCollection.Artifact.Error, Events.DataCollection.Completion.Done }, eventName);

    private static string Content(JArray artifacts, Guid artifactId)
        => (string)Assert.Single(artifacts, a => (Guid)a["artifactId"] == artifactId)["content"];

    /// <summary>
    /// Signs in, queues the job on the web stand-in, takes it from the work queue as the agent does
    /// and processes it against the company file open in the QuickBooks stand-in.
    /// </summary>
    private async Task<(DataCollectionState, JArray, JArray)> RunJobAsync(params RequestedItem[] items)
    {
        var auth = await SignInAsync();
        var job = new DataCollectionRequest
        {
            JobId = Guid.NewGuid(),
            JobConfigurationId = Guid.NewGuid(),
            JobConfigurationName = "QuickBooks collection",
            DatasourceNameId = "quickbooksdesktop",
            EntityId = auth.EntityId,
            JobRequestItems = items,
        };
        using var http = new HttpClient();
        (await http.PostAsync($"{_baseUrl}/stand-in/connections/{auth.ConnectionId}/jobs",
            new StringContent(JsonConvert.SerializeObject(job), Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
        var request = (await new JobListener(_clientFactory).PollForWorkAsync(auth, TimeSpan.FromSeconds(5))).Request;

        var processor = new JobProcessor(_clientFactory, new QBConnectionManager(new TestQBSettings()), null);
        var state = await processor.Process(auth, new ConnectionMetadata<QBConnectionMeta> { Data = new QBConnectionMeta(string.Empty) }, request, (IQBFaultHandler)null);

        var artifacts = JArray.Parse(await http.GetStringAsync($"{_baseUrl}/stand-in/jobs/{job.JobId}/artifacts"));
        var events = JArray.Parse(await http.GetStringAsync($"{_baseUrl}/stand-in/jobs/{job.JobId}/events"));
        return (state, artifacts, events);
    }

    private async Task<ConnectionAuthorization> SignInAsync()
    {
        var verifier = RandomNumberGenerator.GetBytes(32);
        using (var browser = new HttpClient())
        {
            var challenge = Base64Url.EncodeToString(SHA256.HashData(verifier));
            (await browser.GetAsync($"{_baseUrl}/signin?did=company.qbw&dni=quickbooksdesktop&c={challenge}")).EnsureSuccessStatusCode();
        }
        return (await _clientFactory.CreateClient<IConnectionsClient>().AuthorizeAsync(Base64Url.EncodeToString(verifier))).Result;
    }

    private sealed record NexusSettings(Uri ApiUri, Uri AuthUri) : INexusSettings;
}

internal sealed class TestQBSettings : IQBConnectionSettings
{
    public string AppId => "MilaVo.QuickBooks.Tests";
    public string AppName => "MilaVo QuickBooks tests";
}
