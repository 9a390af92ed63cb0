using System.Buffers.Text;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using DesktopAgents;
using DesktopAgents.QBW;
using DesktopAgents.UI;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Caching.Memory;
using MilaVo.QuickBooks.Handlers;
using MilaVo.QuickBooks.Helpers;
using MilaVo.QuickBooks.Redux;
using MilaVo.QuickBooks.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Redux;
using Strongbox;
using Strongbox.Agents;
using Strongbox.QBW.Types;
using StrongboxApi;
using Xunit;
using static MilaVo.QuickBooks.Redux.CurrentJob;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// Connect or sync of the company file open in the QuickBooks stand-in: the command, the update
/// check, the company query, the sign-in through the stand-in browser, the work queue and the
/// upload to the web stand-in, with the store showing the job.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class ConnectOrSyncServiceTests : IAsyncLifetime
{
    private readonly WebStandIn _web = new();
    private ConnectKit _kit;

    public async Task InitializeAsync()
    {
        await _web.StartAsync();
        _kit = new ConnectKit(_web);
        _kit.Store.Dispatch(new CompanyFileOpened(_web.CompanyFile, "QuickBooks Pro", "34", "0", "US"));
    }

    public async Task DisposeAsync()
    {
        _kit.Dispose();
        await _web.DisposeAsync();
    }

    [Fact]
    public async Task Syncs_the_open_company_file_from_the_command_to_the_uploaded_job()
    {
        var connectionId = await _web.SignInAsync("company.xml");
        var jobId = await _web.QueueJobAsync(connectionId);

        await _kit.RunConnectOrSyncCommandAsync();

        Assert.Contains("<AccountQueryRs", (string)Assert.Single(await _web.GetAsync($"/stand-in/jobs/{jobId}/artifacts"))["content"]);
        Assert.Contains(await _web.GetAsync($"/stand-in/jobs/{jobId}/events"), e => (string)e["eventName"] == Events.DataCollection.Completion.Done);
        Assert.Contains(_kit.States, s => s.CurrentJob.HasValue && s.CurrentJob.Value.JobId == jobId
            && s.CurrentJob.Value.State == (JobState.Complete | JobState.Success) && s.CurrentJob.Value.Progress == 100);
        var metadata = await _web.GetAsync($"/stand-in/connections/{connectionId}/metadata");
        Assert.Equal("Blue Heron Landscaping", (string)metadata["datasetName"]);
        Assert.Equal((int)ConnectionListenerState.Disabled, (int)metadata["listenerState"]);
        Assert.Empty(_kit.MessageBox.Shown);
        var stored = await new QBCompanyFileService(new QBConnectionManager(_kit.Settings), _kit.Settings).GetLastSyncedTimestamp();
        Assert.Equal(stored.Value.ToUnixTimeSeconds(), _kit.States.Last().OpenCompany.Value.LastSyncedTimestamp.Value.ToUnixTimeSeconds());
    }

    [Fact]
    public async Task A_sign_in_that_does_not_finish_in_time_ends_the_run_with_a_warning()
    {
        ConnectionService.AuthPollingTimeout = TimeSpan.FromSeconds(1);
        _kit.Settings.WebBrowserLaunchUrl = _web.BaseUrl + "/no-sign-in-here";

        await _kit.RunConnectOrSyncCommandAsync();

        Assert.Contains("timed out while waiting for login", Assert.Single(_kit.MessageBox.Shown));
        Assert.False(_kit.States.Last().CurrentJob.HasValue);
        Assert.Empty(await _web.GetAsync("/stand-in/connections"));
    }

    [Fact]
    public async Task No_work_before_the_deadline_ends_the_run_and_marks_the_listener_inactive()
    {
        ConnectOrSyncService.WorkPollingTimeout = TimeSpan.FromSeconds(1);

        await _kit.RunConnectOrSyncCommandAsync();

        Assert.Contains(_kit.States, s => s.CurrentJob.HasValue && s.CurrentJob.Value.State == JobState.ListeningForWork);
        Assert.False(_kit.States.Last().CurrentJob.HasValue);
        var connection = Assert.Single(await _web.GetAsync("/stand-in/connections"));
        Assert.Equal("company.xml", (string)connection["metadata"]["datasetId"]);
        Assert.Equal((int)ConnectionListenerState.Disabled, (int)connection["metadata"]["listenerState"]);
        Assert.Empty(_kit.MessageBox.Shown);
    }

    [Fact]
    public async Task A_QuickBooks_error_reading_the_company_shows_its_message_and_opens_no_browser()
    {
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", Path.Combine(Path.GetTempPath(), "no-such-company.xml"));

        await _kit.RunConnectOrSyncCommandAsync();

        Assert.Contains("doesn't appear to be open anymore", Assert.Single(_kit.MessageBox.Shown));
        Assert.DoesNotContain(_kit.States, s => s.CurrentJob.HasValue && s.CurrentJob.Value.State == JobState.ListeningForWork);
        Assert.Empty(await _web.GetAsync("/stand-in/connections"));
    }

    [Fact]
    public async Task Keeps_the_last_sync_time_as_the_company_data_extension_of_the_app()
    {
        var companyFile = new QBCompanyFileService(new QBConnectionManager(_kit.Settings), _kit.Settings);
        var synced = new DateTimeOffset(2026, 3, 1, 9, 30, 0, TimeSpan.FromHours(-5));

        Assert.Null(await companyFile.GetLastSyncedTimestamp());
        await companyFile.SetLastSyncedTimestamp(synced);
        await companyFile.SetLastSyncedTimestamp(synced.AddDays(1));

        Assert.Equal(synced.AddDays(1), await companyFile.GetLastSyncedTimestamp());
    }

    [Fact]
    public async Task A_file_open_reads_the_last_sync_time_and_the_reminder_asks_as_the_option_says()
    {
        var synced = new DateTimeOffset(2026, 3, 1, 9, 30, 0, TimeSpan.FromHours(-5));
        await new QBCompanyFileService(new QBConnectionManager(_kit.Settings), _kit.Settings).SetLastSyncedTimestamp(synced);
        var settings = new TestSettings();
        var reminderSettings = new ReminderSettingsStore(settings);
        await reminderSettings.Save(new ReminderSettings(ReminderSettingOption.RemindIfItHasBeenOverAWeekSinceSync));
        var dialog = new ModalDialogDouble((100, -1));
        _kit.Store.Subscribe(new ReminderService(settings, reminderSettings, dialog, _kit.Commands, _kit.Commands, _kit.Store));
        try
        {
            new QBUISubscriptionEventHandler(_kit.Store, _kit.Commands).Receive(new UIEvent { CompanyFilePath = _web.CompanyFile,
                CompanyFileEvent = new CompanyFileEvent { CompanyFileEventOperation = CompanyFileEventOperation.Open } });

            for (var deadline = DateTime.UtcNow.AddSeconds(20); dialog.Shown.Count == 0 && DateTime.UtcNow < deadline;)
                await Task.Delay(20);
            Assert.Single(dialog.Shown);
            Assert.Equal(synced, _kit.States.Last().OpenCompany.Value.LastSyncedTimestamp);
        }
        finally
        {
            settings.DeleteUserFiles();
        }
    }
}

/// <summary>
/// The web service stand-in on a free port (work queue long polls of one second), the QuickBooks
/// stand-in's files and the stand-in browser on PATH; the static timeouts the tests shorten are
/// put back on dispose.
/// </summary>
internal sealed class WebStandIn : IAsyncDisposable
{
    private readonly string _stateFile = Path.Combine(Path.GetTempPath(), $"qbstub-{Guid.NewGuid():N}.xml");
    private readonly TimeSpan _authPollingTimeout = ConnectionService.AuthPollingTimeout;
    private readonly TimeSpan _workPollingTimeout = ConnectOrSyncService.WorkPollingTimeout;
    private readonly int _progressIntervalMs = JobEventHandler.ProgressIntervalMs;
    private readonly HttpClient _http = new();

    public WebApplication Server { get; private set; }
    public string BaseUrl { get; private set; }
    public string CompanyFile { get; } = Path.Combine(AppContext.BaseDirectory, "company.xml");

    public async Task StartAsync()
    {
        Environment.SetEnvironmentVariable("QBSTUB_STATE_FILE", _stateFile);
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", CompanyFile);
        var browser = FindStandInBrowser();
        var path = Environment.GetEnvironmentVariable("PATH") ?? "";
        if (!path.Split(Path.PathSeparator).Contains(browser))
            Environment.SetEnvironmentVariable("PATH", browser + Path.PathSeparator + path);
        JobEventHandler.ProgressIntervalMs = 0;

        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        Server = await StrongboxApiServer.StartAsync(BaseUrl, new[] { "--LongPollSeconds", "1" });
    }

    public async ValueTask DisposeAsync()
    {
        ConnectionService.AuthPollingTimeout = _authPollingTimeout;
        ConnectOrSyncService.WorkPollingTimeout = _workPollingTimeout;
        JobEventHandler.ProgressIntervalMs = _progressIntervalMs;
        _http.Dispose();
        await Server.DisposeAsync();
        Environment.SetEnvironmentVariable("QBSTUB_STATE_FILE", null);
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", null);
        File.Delete(_stateFile);
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static string FindStandInBrowser()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var browser = Path.Combine(dir.FullName, "stubs", "browser");
            if (File.Exists(Path.Combine(browser, "xdg-open")))
                return browser;
        }
        throw new DirectoryNotFoundException("stubs/browser is not above the test's folder.");
    }

    public async Task<JToken> GetAsync(string path) => JToken.Parse(await _http.GetStringAsync(BaseUrl + path));

    /// <summary>
    /// Opens the sign-in page for the challenge as the user's browser would.
    /// </summary>
    public async Task OpenSignInPageAsync(string challenge, string datasetId)
        => (await _http.GetAsync($"{BaseUrl}/signin?did={datasetId}&dni=quickbooksdesktop&c={challenge}")).EnsureSuccessStatusCode();

    public async Task<Guid> ConnectionOfAsync(string datasetId)
        => (Guid)(await GetAsync("/stand-in/connections")).Single(c => (string)c["metadata"]["datasetId"] == datasetId)["connectionId"];

    /// <summary>
    /// Signs the stand-in's user in for the dataset and returns the connection's access grant.
    /// </summary>
    public async Task<JObject> AuthorizeAsync(string datasetId)
    {
        var verifier = RandomNumberGenerator.GetBytes(32);
        await OpenSignInPageAsync(Base64Url.EncodeToString(SHA256.HashData(verifier)), datasetId);
        var response = await _http.PostAsync(BaseUrl + "/api/connections/authorize", new StringContent(
            JsonConvert.SerializeObject(new { codeVerifier = Base64Url.EncodeToString(verifier) }), Encoding.UTF8, "application/json"));
        return JObject.Parse(await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync());
    }

    public async Task<Guid> SignInAsync(string datasetId) => (Guid)(await AuthorizeAsync(datasetId))["connectionId"];

    /// <summary>
    /// Queues a job of one list query (the accounts) for the connection.
    /// </summary>
    public async Task<Guid> QueueJobAsync(Guid connectionId)
    {
        var connection = (await GetAsync("/stand-in/connections")).Single(c => (Guid)c["connectionId"] == connectionId);
        var job = new DataCollectionRequest
        {
            JobId = Guid.NewGuid(),
            EntityId = (string)connection["entityId"],
            JobConfigurationId = Guid.NewGuid(),
            JobConfigurationName = "QuickBooks collection",
            DatasourceNameId = "quickbooksdesktop",
            JobRequestItems = new[]
            {
                new RequestedItem
                {
                    ConfigurationItemId = Guid.NewGuid(),
                    ConfigurationItemName = "Accounts",
                    OfferingId = Guid.NewGuid(),
                    OfferingName = "AccountQueryRq",
                    OfferingMeta = JsonConvert.SerializeObject(new { RequestType = "AccountQueryRq" }),
                    ConfigurationItemParameters = JsonConvert.SerializeObject(new { RequestBody = "<ActiveStatus>All</ActiveStatus>" }),
                },
            },
        };
        (await _http.PostAsync($"{BaseUrl}/stand-in/connections/{connectionId}/jobs",
            new StringContent(JsonConvert.SerializeObject(job), Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
        return job.JobId;
    }
}

/// <summary>
/// The program's classes of a connect or sync as the container builds them, against the stand-ins,
/// with the message box as a double and every state the store pushes kept.
/// </summary>
internal sealed class ConnectKit : IDisposable, IObserver<ApplicationState>
{
    public ConnectKit(WebStandIn web)
    {
        Settings = new ConnectSettings(web.BaseUrl);
        Clients = new NexusClientFactory(Settings, Pool);
        Store.Subscribe(this);
        Commands = new CommandsService(Store);
        var quickBooks = new QBConnectionManager(Settings);
        var browser = new BrowserLauncher(Settings);
        Service = new ConnectOrSyncService(Settings,
            new UpdateService(Settings, Clients, MessageBox, browser, Store),
            new ConnectionService(browser, Clients),
            new QBCompanyFileService(quickBooks, Settings),
            new QBFaultHandler(Settings, MessageBox),
            new JobProcessor(Clients, quickBooks, new ICollectionEventHandler[] { new JobEventHandler(Store, new MemoryCache(new MemoryCacheOptions())) }),
            new JobListener(Clients),
            MessageBox, Store, Commands);
        Store.Subscribe(Service);
    }

    public ConnectSettings Settings { get; }
    public HttpHandlerPool Pool { get; } = new();
    public NexusClientFactory Clients { get; }
    public Store<ApplicationState> Store { get; } = new(ApplicationReducer.Reduce, new ApplicationState());
    public CommandsService Commands { get; }
    public ConnectOrSyncService Service { get; }
    public MessageBoxDouble MessageBox { get; } = new();
    public List<ApplicationState> States { get; } = new();

    /// <summary>
    /// Runs the menu command and waits for the run to release its lock.
    /// </summary>
    public async Task RunConnectOrSyncCommandAsync()
    {
        int started;
        lock (States) started = States.Count;
        Commands.Execute(QuickBooks.Commands.ConnectOrSyncOpenCompanyFile.Id);
        var deadline = DateTime.UtcNow.AddSeconds(20);
        while (!Started(started))
        {
            Assert.True(DateTime.UtcNow < deadline, "The command did not start a run.");
            await Task.Delay(20);
        }
        Assert.True(await Service.AsyncLock.WaitAsync(TimeSpan.FromSeconds(20)), "The run did not end.");
        Service.AsyncLock.Release();
    }

    private bool Started(int from)
    {
        lock (States) return States.Skip(from).Any(s => s.CurrentJob.HasValue);
    }

    public void OnNext(ApplicationState value)
    {
        lock (States) States.Add(value);
    }

    public void OnCompleted() { }
    public void OnError(Exception error) { }

    public void Dispose() => Pool.Dispose();
}

/// <summary>
/// What the program's AppSettings gives these classes, pointed at the stand-ins.
/// </summary>
internal sealed class ConnectSettings(string baseUrl) : IAppInfo, IConnectOrSyncConfig, IBrowserLaunchSettings, IQBDataExtConfig,
    IQBConnectionSettings, INexusSettings, Services.IConnectionListenerConfig
{
    public string AppId => "MilaVo.QuickBooks.Tests";
    public string AppName => "MilaVo QuickBooks tests";
    public string AppVariant => "tests";
    public string Version => "1.2.0.0";
    public bool IsFeatureEnabled(string featureName) => true;
    public string WebBrowserLaunchUrl { get; set; } = baseUrl + "/signin";
    public Guid DataOwnerId { get; } = new("5d3b8a8e-3c2f-4a43-9f7e-0a51c3a6c1d2");
    public Uri ApiUri { get; } = new(baseUrl + "/api");
    public Uri AuthUri { get; } = new(baseUrl + "/identity");
    public int PreferredPort { get; } = WebStandIn.FreePort();
    public int FallbackPort { get; } = WebStandIn.FreePort();
    public List<string> CorsOriginPatterns { get; } = new() { @"^https://app\.example$" };
}

/// <summary>
/// Records every message shown; questions are answered Cancel/No.
/// </summary>
internal sealed class MessageBoxDouble : IMessageBox
{
    public List<string> Shown { get; } = new();
    public int Error(string text, string title) { Shown.Add(text); return 0; }
    public void Information(string text, string title) => Shown.Add(text);
    public bool QuestionOkCancel(string text, string title) { Shown.Add(text); return false; }
    public bool QuestionYesNo(string text, string title) { Shown.Add(text); return false; }
    public int Warning(string text, string title) { Shown.Add(text); return 0; }
}
