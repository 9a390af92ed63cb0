/*
 * Drives JobProcessor end to end. A job is queued on WebStandIn, taken through JobListener as the
 * agent would take it, and processed against the company file in QuickBooksStandIn, and then the
 * uploaded artifacts and posted job events are read back from the web side. The tests cover a list
 * query, a report split by month, an artifact whose response carries an error status, and events
 * for artifacts the request does not contain.
 */
using System.Text.RegularExpressions;
using DesktopAgents;
using DesktopAgents.QBW;
using Newtonsoft.Json.Linq;
using Strongbox.Agents;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// JobProcessor collecting a job from the QuickBooks stand-in and handing it to the web stand-in.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class JobProcessorTests : IAsyncLifetime
{
    private readonly QuickBooksStandIn _quickBooks = new();
    private WebStandIn _web;

    public async Task InitializeAsync() => _web = await WebStandIn.StartAsync();

    public async Task DisposeAsync()
    {
        await _web.DisposeAsync();
        _quickBooks.Dispose();
    }

    [Fact]
    public async Task Process_uploads_a_list_query_and_a_report_split_by_months_and_posts_the_job_events()
    {
        var accounts = WebStandIn.Item("Accounts", "AccountQueryRq", new { RequestBody = "<ActiveStatus>All</ActiveStatus>" });
        // The report period runs from January 15 to March 10, and SplitByDate names the two
        // elements that bound it and asks for one request per month.
        var profitAndLoss = WebStandIn.Item("Profit and loss", "GeneralSummaryReportQueryRq", new
        {
            RequestBody = "<GeneralSummaryReportType>ProfitAndLossStandard</GeneralSummaryReportType>"
                + "<ReportPeriod><FromReportDate>2026-01-15</FromReportDate><ToReportDate>2026-03-10</ToReportDate></ReportPeriod>",
            SplitByDate = new { StartDateArgument = "FromReportDate", EndDateArgument = "ToReportDate", PeriodSize = "Month" },
        });

        var (state, artifacts, events) = await RunJobAsync(accounts, profitAndLoss);

        // Both items count as available and none as failed, even though the report went to
        // QuickBooks as three requests.
        Assert.Equal(2, state.AvailableArtifacts);
        Assert.Equal(0, state.FailedArtifacts);
        var accountsContent = Content(artifacts, accounts.Id);
        Assert.Contains("<AccountQueryRs", accountsContent);
        Assert.Contains("<Name>Checking</Name>", accountsContent);
        // One response per month, January 15-31, February and March 1-10, in one upload.
        var reportContent = Content(artifacts, profitAndLoss.Id);
        // Each month's response keeps its own ReportSubtitle, so matching them in order shows that
        // the first and last pieces are clipped to the requested period.
        Assert.Equal(
            new[] { "January 15, 2026 - January 31, 2026", "February 1, 2026 - February 28, 2026", "March 1, 2026 - March 10, 2026" },
            Regex.Matches(reportContent, "<ReportSubtitle>(.*)</ReportSubtitle>").Select(m => m.Groups[1].Value));
        // The events are sorted by Order so the comparison does not depend on which artifact posts
        // first, and because OrderBy is stable, equal ranks keep their posted order.
        Assert.Equal(
            new[] { Events.DataCollection.Started, Events.DataCollection.Artifact.Started, Events.DataCollection.Artifact.Started, Events.DataCollection.Artifact.Available, Events.DataCollection.Artifact.Available, Events.DataCollection.Completion.Done },
            events.Select(e => (string)e["eventName"]).OrderBy(Order).ToArray());
    }

    [Fact]
    public async Task Process_marks_an_artifact_whose_response_has_an_error_status_as_failed()
    {
        // The non-date value "yesterday" makes the response carry statusCode 3020, and the
        // artifact is expected to be uploaded anyway, counted as failed and described in exactly
        // one Error event.
        var accounts = WebStandIn.Item("Accounts", "AccountQueryRq", new { RequestBody = "<FromModifiedDate>yesterday</FromModifiedDate>" });

        var (state, artifacts, events) = await RunJobAsync(accounts);

        Assert.Equal(1, state.FailedArtifacts);
        Assert.Contains("statusCode=\"3020\"", Content(artifacts, accounts.Id));
        var error = Assert.Single(events, e => (string)e["eventName"] == Events.DataCollection.Artifact.Error);
        Assert.Contains("StatusCode=3020", (string)error["description"]);
        // The completion event reports the same failed count as the returned state.
        Assert.Equal(1, (int)events.Single(e => (string)e["eventName"] == Events.DataCollection.Completion.Done)["failedArtifacts"]);
    }

    [Fact]
    public async Task An_error_or_timeout_of_an_artifact_not_yet_completed_is_posted_without_its_descriptor()
    {
        var auth = await _web.SignInAsync();
        var jobId = await _web.QueueJobAsync(auth.ConnectionId);
        var request = (await new JobListener(_web.Clients).PollForWorkAsync(auth, TimeSpan.FromSeconds(5))).Request;
        // Events are posted directly, outside JobProcessor, using the signed-in access token with
        // the Bearer scheme.
        var publisher = new JobEventPublisher(_web.Clients.CreateClient<IJobsClient>(auth.AccessToken, scheme: "Bearer"));
        var state = new DataCollectionState { TotalArtifacts = 1 };

        // Fresh Guids match no artifact in the request, so both events are expected to carry a
        // body of "null" instead of a descriptor.
        await publisher.OnArtifactError(Guid.NewGuid(), "Failed to read the configuration.", request, state);
        await publisher.OnArtifactTimeout(Guid.NewGuid(), "The artifact timed out.", request, state);

        var events = await _web.JobAsync(jobId, "events");
        Assert.Equal(new[] { Events.DataCollection.Artifact.Error, Events.DataCollection.Artifact.TimedOut }, events.Select(e => (string)e["eventName"]));
        Assert.All(events, e => Assert.Equal("null", (string)e["body"]));
    }

    /// <summary>
    /// Gives an event name's rank in the expected sequence, and names not listed, such as TimedOut,
    /// get -1 and sort first.
    /// </summary>
    private static int Order(string eventName) => Array.IndexOf(
        new[] { Events.DataCollection.Started, Events.DataCollection.Artifact.Started, Events.DataCollection.Artifact.Available, Events.DataCollection.Artifact.Error, Events.DataCollection.Completion.Done }, eventName);

    /// <summary>
    /// Returns the content of the one artifact uploaded for the item, and Assert.Single fails if
    /// the item has no upload or several.
    /// </summary>
    private static string Content(JArray artifacts, Guid artifactId)
        => (string)Assert.Single(artifacts, a => (Guid)a["artifactId"] == artifactId)["content"];

    /// <summary>
    /// Signs in, queues the job on the web stand-in, takes it from the work queue as the agent does
    /// and processes it against the company file open in the QuickBooks stand-in.
    /// </summary>
    private async Task<(DataCollectionState, JArray, JArray)> RunJobAsync(params RequestedItem[] items)
    {
        var auth = await _web.SignInAsync();
        var jobId = await _web.QueueJobAsync(auth.ConnectionId, items);
        var request = (await new JobListener(_web.Clients).PollForWorkAsync(auth, TimeSpan.FromSeconds(5))).Request;

        // Neither a third constructor argument nor a fault handler is given, and the cast gives
        // the null the IQBFaultHandler type.
        var processor = new JobProcessor(_web.Clients, new QBConnectionManager(_web.Settings), null);
        var state = await processor.Process(auth, new ConnectionMetadata<QBConnectionMeta> { Data = new QBConnectionMeta(string.Empty) }, request, (IQBFaultHandler)null);

        return (state, await _web.JobAsync(jobId, "artifacts"), await _web.JobAsync(jobId, "events"));
    }
}
