/*
 * Runs whole connect-or-sync flows through ConnectKit and records every ApplicationState the store
 * pushes. Each test first prepares the web side with a sign-in or a queued job, or shortens a
 * static timeout, or points QBSTUB_COMPANY_FILE elsewhere. It then clicks the QuickBooks menu item
 * and waits until the service's AsyncLock is free. Finally it checks the web side's connections,
 * jobs and metadata, the recorded states and the message boxes shown. The last test only reads and
 * writes the company file service's last-sync timestamp.
 */
using DesktopAgents;
using DesktopAgents.QBW.Subscriptions;
using MilaVo.QuickBooks.Handlers;
using MilaVo.QuickBooks.Redux;
using MilaVo.QuickBooks.Services;
using Redux;
using Strongbox.Agents;
using Xunit;
using static MilaVo.QuickBooks.Redux.CurrentJob;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// Connect or sync of the company file open in the QuickBooks stand-in: QuickBooks' menu item, the update
/// check, the company query, the sign-in through the stand-in browser, the work queue and the
/// upload to the web stand-in, with the store showing the job.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class ConnectOrSyncServiceTests : IAsyncLifetime
{
    private ConnectKit _kit;
    private WebStandIn _web => _kit.Web;

    public async Task InitializeAsync() => _kit = await ConnectKit.StartAsync();

    public Task DisposeAsync() => _kit.DisposeAsync().AsTask();

    [Fact]
    public async Task Syncs_the_open_company_file_from_the_QuickBooks_menu_to_the_uploaded_job()
    {
        // Signing in first creates the connection that the job is queued on, so the run started
        // from the menu has work waiting.
        var connectionId = (await _web.SignInAsync()).ConnectionId;
        var jobId = await _web.QueueJobAsync(connectionId);

        await _kit.SyncFromTheQuickBooksMenuAsync();

        // The single artifact holds the account query response read from the company file, and the
        // job's events include the Done completion event.
        Assert.Contains("<AccountQueryRs", (string)Assert.Single(await _web.JobAsync(jobId, "artifacts"))["content"]);
        Assert.Contains(await _web.JobAsync(jobId, "events"), e => (string)e["eventName"] == Events.DataCollection.Completion.Done);
        // All recorded states are searched, not the last one, because a finished job is later
        // cleared from the store; one of them must show this job complete and successful at 100.
        Assert.Contains(_kit.States, s => s.CurrentJob.HasValue && s.CurrentJob.Value.JobId == jobId
            && s.CurrentJob.Value.State == (JobState.Complete | JobState.Success) && s.CurrentJob.Value.Progress == 100);
        var metadata = await _web.GetAsync($"/stand-in/connections/{connectionId}/metadata");
        Assert.Equal("Blue Heron Landscaping", (string)metadata["datasetName"]);
        Assert.Equal((int)ConnectionListenerState.Disabled, (int)metadata["listenerState"]);
        Assert.Empty(_kit.MessageBox.Shown);
        var stored = await _kit.CompanyFile.GetLastSyncedTimestamp();
        // Compared in whole seconds, so sub-second differences between the stored value and the
        // state's copy do not fail the test.
        Assert.Equal(stored.Value.ToUnixTimeSeconds(), _kit.States.Last().OpenCompany.Value.LastSyncedTimestamp.Value.ToUnixTimeSeconds());
    }

    [Fact]
    public async Task A_sign_in_that_does_not_finish_in_time_ends_the_run_with_a_warning()
    {
        ConnectionService.AuthPollingTimeout = TimeSpan.FromSeconds(1);
        // The browser opens a page that never completes sign-in, so the wait for login runs until
        // the one-second timeout.
        _kit.Settings.WebBrowserLaunchUrl = _web.BaseUrl + "/no-sign-in-here";

        await _kit.SyncFromTheQuickBooksMenuAsync();

        Assert.Contains("timed out while waiting for login", Assert.Single(_kit.MessageBox.Shown));
        Assert.False(_kit.States.Last().CurrentJob.HasValue);
        // No connection exists on the web side, because sign-in never finished.
        Assert.Empty(await _web.GetAsync("/stand-in/connections"));
    }

    [Fact]
    public async Task No_work_before_the_deadline_ends_the_run_and_marks_the_listener_inactive()
    {
        // With no job queued, the one-second work deadline ends the run after a short period of
        // listening.
        ConnectOrSyncService.WorkPollingTimeout = TimeSpan.FromSeconds(1);
        // A company file name that is not URL-safe reaches the sign-in page whole.
        var companyFile = $"Smith & Sons+{Guid.NewGuid():N}.xml";
        // A unique name in the temp folder keeps runs apart, and QBSTUB_COMPANY_FILE is set to
        // that copy's path.
        File.Copy(QuickBooksStandIn.CompanyFile, Path.Combine(Path.GetTempPath(), companyFile));
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", Path.Combine(Path.GetTempPath(), companyFile));

        await _kit.SyncFromTheQuickBooksMenuAsync();

        Assert.Contains(_kit.States, s => s.CurrentJob.HasValue && s.CurrentJob.Value.State == JobState.ListeningForWork);
        Assert.False(_kit.States.Last().CurrentJob.HasValue);
        var connection = Assert.Single(await _web.GetAsync("/stand-in/connections"));
        // The datasetId is the file name exactly as given, with its spaces, ampersand and plus
        // sign intact.
        Assert.Equal(companyFile, (string)connection["metadata"]["datasetId"]);
        Assert.Equal((int)ConnectionListenerState.Disabled, (int)connection["metadata"]["listenerState"]);
        Assert.Empty(_kit.MessageBox.Shown);
    }

    [Fact]
    public async Task A_QuickBooks_error_reading_the_company_shows_its_message_and_opens_no_browser()
    {
        // A path to a file that does not exist makes reading the company fail before any sign-in
        // starts.
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", Path.Combine(Path.GetTempPath(), "no-such-company.xml"));

        await _kit.SyncFromTheQuickBooksMenuAsync();

        Assert.Contains("doesn't appear to be open anymore", Assert.Single(_kit.MessageBox.Shown));
        // The run never reached listening for work, and no connection was made on the web side.
        Assert.DoesNotContain(_kit.States, s => s.CurrentJob.HasValue && s.CurrentJob.Value.State == JobState.ListeningForWork);
        Assert.Empty(await _web.GetAsync("/stand-in/connections"));
    }

    [Fact]
    public async Task Keeps_the_last_sync_time_as_the_company_data_extension_of_the_app()
    {
        // A non-UTC offset checks that the stored value reads back equal to the DateTimeOffset
        // that was written.
        var synced = new DateTimeOffset(2026, 3, 1, 9, 30, 0, TimeSpan.FromHours(-5));

        // Nothing is stored at first, and the second write replaces the first, so the later day is
        // read back.
        Assert.Null(await _kit.CompanyFile.GetLastSyncedTimestamp());
        await _kit.CompanyFile.SetLastSyncedTimestamp(synced);
        await _kit.CompanyFile.SetLastSyncedTimestamp(synced.AddDays(1));

        Assert.Equal(synced.AddDays(1), await _kit.CompanyFile.GetLastSyncedTimestamp());
    }
}

/// <summary>
/// A connect or sync by the program's classes from its container (ProgramServices), against the web
/// stand-in (work queue long polls of one second), the QuickBooks stand-in with its company file open
/// in the store and the stand-in browser on PATH, with every state the store pushes kept; the static
/// timeouts the tests shorten are put back on dispose.
/// </summary>
internal sealed class ConnectKit : IAsyncDisposable, IObserver<ApplicationState>
{
    private readonly QuickBooksStandIn _quickBooks = new();
    /// <summary>
    /// These static values are captured when the kit is built, before any test changes them, so
    /// DisposeAsync can put them back.
    /// </summary>
    private readonly TimeSpan _authPollingTimeout = ConnectionService.AuthPollingTimeout;
    private readonly TimeSpan _workPollingTimeout = ConnectOrSyncService.WorkPollingTimeout;
    private readonly int _progressIntervalMs = JobEventHandler.ProgressIntervalMs;
    private readonly QBEventCallback _callback;

    private ConnectKit(ProgramServices services)
    {
        Services = services;
        // Prepending the browser folder to PATH, only if it is not already there, makes a lookup
        // of xdg-open find the script in stubs/browser before any other copy.
        var browserFolder = FindStandInBrowser();
        var path = Environment.GetEnvironmentVariable("PATH") ?? "";
        if (!path.Split(Path.PathSeparator).Contains(browserFolder))
            Environment.SetEnvironmentVariable("PATH", browserFolder + Path.PathSeparator + path);
        JobEventHandler.ProgressIntervalMs = 0;

        _callback = services.NewCallback();
        // Subscribing before CompanyFileOpened is dispatched makes States include the state with
        // the company open.
        Store.Subscribe(this);
        Store.Dispatch(new CompanyFileOpened(QuickBooksStandIn.CompanyFile, "QuickBooks Pro", "34", "0", "US"));
    }

    public static async Task<ConnectKit> StartAsync() => new(await ProgramServices.StartAsync("--LongPollSeconds", "1"));

    public async ValueTask DisposeAsync()
    {
        _callback.Dispose();
        ConnectionService.AuthPollingTimeout = _authPollingTimeout;
        ConnectOrSyncService.WorkPollingTimeout = _workPollingTimeout;
        JobEventHandler.ProgressIntervalMs = _progressIntervalMs;
        await Services.DisposeAsync();
        _quickBooks.Dispose();
    }

    private static string FindStandInBrowser()
    {
        // Climbs from the test's output folder toward the root and returns the first ancestor's
        // stubs/browser that holds an xdg-open file.
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var browser = Path.Combine(dir.FullName, "stubs", "browser");
            if (File.Exists(Path.Combine(browser, "xdg-open")))
                return browser;
        }
        throw new DirectoryNotFoundException("stubs/browser is not above the test's folder.");
    }

    public ProgramServices Services { get; }
    public WebStandIn Web => Services.Web;
    public AppSettings Settings => Services.Settings;
    public MessageBoxDouble MessageBox => Services.MessageBox;
    public IStore<ApplicationState> Store => Services.Resolve<IStore<ApplicationState>>();
    public IQBCompanyFileService CompanyFile => Services.Resolve<IQBCompanyFileService>();
    public ConnectOrSyncService Service => (ConnectOrSyncService)Services.Resolve<IConnectOrSyncService>();
    public List<ApplicationState> States { get; } = new();

    /// <summary>
    /// Clicks Sync Company File in QuickBooks' menu and waits for the run to release its lock.
    /// </summary>
    public async Task SyncFromTheQuickBooksMenuAsync()
    {
        int started;
        // The count of states before the click marks where to look, so a job from an earlier run
        // does not count as a new start.
        lock (States) started = States.Count;
        _callback.inform(QuickBooksStandIn.MenuEvent(QuickBooksEvents.Tags.ConnectOrSync));
        await Wait.UntilAsync(() => Started(started), "The menu item did not start a run.");
        // The lock can be taken only once the run has released it; it is released at once so later
        // runs can take it. A run still holding it after 20 seconds fails the test.
        Assert.True(await Service.AsyncLock.WaitAsync(TimeSpan.FromSeconds(20)), "The run did not end.");
        Service.AsyncLock.Release();
    }

    private bool Started(int from)
    {
        // States is locked on every access because OnNext adds to it from whichever thread the
        // store pushes on.
        lock (States) return States.Skip(from).Any(s => s.CurrentJob.HasValue);
    }

    public void OnNext(ApplicationState value)
    {
        lock (States) States.Add(value);
    }

    public void OnCompleted() { }
    public void OnError(Exception error) { }
}
