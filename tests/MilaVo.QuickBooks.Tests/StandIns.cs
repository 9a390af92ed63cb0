using System.Buffers.Text;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Autofac;
using DesktopAgents;
using DesktopAgents.QBW.Subscriptions;
using DesktopAgents.Services;
using DesktopAgents.UI;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Core;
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
/// The QuickBooks stand-in with company.xml open and a state file of its own (for tests in
/// QuickBooksStandInCollection).
/// </summary>
internal sealed class QuickBooksStandIn : IDisposable
{
    public static readonly string CompanyFile = Path.Combine(AppContext.BaseDirectory, "company.xml");
    private readonly string _stateFile = Path.Combine(Path.GetTempPath(), $"qbstub-{Guid.NewGuid():N}.xml");

    public QuickBooksStandIn()
    {
        Environment.SetEnvironmentVariable("QBSTUB_STATE_FILE", _stateFile);
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", CompanyFile);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("QBSTUB_STATE_FILE", null);
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", null);
        File.Delete(_stateFile);
    }

    /// <summary>
    /// QuickBooks' XML of an event.
    /// </summary>
    public static string Event(string body) => $"<?xml version=\"1.0\"?><QBXML><QBXMLEvents>{body}</QBXMLEvents></QBXML>";

    /// <summary>
    /// QuickBooks' XML of a company-file operation (Open, Close) on CompanyFile.
    /// </summary>
    public static string FileEvent(string operation) => Event($"<UIEvent>{About}<CompanyFileEvent><CompanyFileEventOperation>{operation}</CompanyFileEventOperation></CompanyFileEvent></UIEvent>");

    /// <summary>
    /// QuickBooks' XML of a click on the menu item of the tag, with CompanyFile open.
    /// </summary>
    public static string MenuEvent(string tag) => Event($"<UIExtensionEvent>{About}<EventTag>{tag}</EventTag><CurrentWindow /></UIExtensionEvent>");

    private static string About => $"<CompanyFilePath>{CompanyFile}</CompanyFilePath><HostInfo><ProductName>QuickBooks Pro 2024</ProductName><MajorVersion>34</MajorVersion><MinorVersion>0</MinorVersion><Country>US</Country></HostInfo>";
}

/// <summary>
/// The program's container as StartServices(true) builds it (AddCoreServices, AddUIServices), with
/// the web stand-in started for it. Registered after the program's own, so that they win, are only
/// what cannot run here: doubles of the Win32 tray icon, dialogs and message boxes and of the IPC
/// server over named shared memory, and the settings file's values with the web addresses, the local
/// listener's ports and the web app's origin at the stand-in.
/// </summary>
internal sealed class ProgramServices : IAsyncDisposable
{
    private readonly IContainer _container;

    private ProgramServices(WebStandIn web)
    {
        Web = web;
        Settings = new AppSettings
        {
            ApiUri = web.Settings.ApiUri,
            AuthUri = web.Settings.AuthUri,
            WebBrowserLaunchUrl = web.Settings.WebBrowserLaunchUrl,
            PreferredPort = WebStandIn.FreePort(),
            FallbackPort = WebStandIn.FreePort(),
            CorsOriginPatterns = new() { $"^{Regex.Escape(web.BaseUrl)}$" },
        };
        var builder = new ContainerBuilder().AddCoreServices(Logger.None).AddUIServices();
        builder.RegisterInstance(Settings).AsImplementedInterfaces();
        builder.RegisterInstance(StatusIcon).As<IStatusIcon>();
        builder.RegisterInstance(Dialog).As<IModalDialog>();
        builder.RegisterInstance(MessageBox).As<IMessageBox>();
        builder.RegisterInstance(IPC).As<IIPCServerFactory>();
        _container = builder.Build();
    }

    public WebStandIn Web { get; }
    public AppSettings Settings { get; }
    public StatusIconDouble StatusIcon { get; } = new();
    public ModalDialogDouble Dialog { get; } = new();
    public MessageBoxDouble MessageBox { get; } = new();
    public IPCServerDouble IPC { get; } = new();

    public static async Task<ProgramServices> StartAsync(params string[] webArgs) => new(await WebStandIn.StartAsync(webArgs));

    public async ValueTask DisposeAsync()
    {
        await _container.DisposeAsync();
        await Web.DisposeAsync();
    }

    public T Resolve<T>() => _container.Resolve<T>();

    /// <summary>
    /// The callback QuickBooks informs of events, built from the container's handlers as ComServer builds it.
    /// </summary>
    public QBEventCallback NewCallback() => new(Resolve<IEnumerable<IQBUIEventHandler>>(),
        Resolve<IEnumerable<IQBUIExtensionEventHandler>>(), Resolve<IEnumerable<IQBDataEventHandler>>(), Resolve<Serilog.ILogger>());
}

/// <summary>
/// The web service stand-in on a free 127.0.0.1 port, with the settings and the program's client
/// factory pointed at it.
/// </summary>
internal sealed class WebStandIn : IAsyncDisposable
{
    private readonly HttpClient _http = new();

    private WebStandIn()
    {
        Settings = new TestSettings(BaseUrl);
        Clients = new NexusClientFactory(Settings, Pool);
    }

    public string BaseUrl { get; } = $"http://127.0.0.1:{FreePort()}";
    public WebApplication Server { get; private set; }
    public TestSettings Settings { get; }
    public HttpHandlerPool Pool { get; } = new();
    public NexusClientFactory Clients { get; }

    public static async Task<WebStandIn> StartAsync(params string[] args)
    {
        var web = new WebStandIn();
        web.Server = await StrongboxApiServer.StartAsync(web.BaseUrl, args);
        return web;
    }

    public async ValueTask DisposeAsync()
    {
        Pool.Dispose();
        _http.Dispose();
        await Server.DisposeAsync();
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public async Task<JToken> GetAsync(string path) => JToken.Parse(await _http.GetStringAsync(BaseUrl + path));

    /// <summary>
    /// The artifacts or the events the job posted.
    /// </summary>
    public async Task<JArray> JobAsync(Guid jobId, string what) => (JArray)await GetAsync($"/stand-in/jobs/{jobId}/{what}");

    public async Task SendJsonAsync(HttpMethod method, string path, object body) =>
        (await _http.SendAsync(new HttpRequestMessage(method, BaseUrl + path)
        {
            Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"),
        })).EnsureSuccessStatusCode();

    /// <summary>
    /// Opens the sign-in page for the challenge and company.xml as the user's browser would.
    /// </summary>
    public async Task OpenSignInPageAsync(string challenge)
        => (await _http.GetAsync($"{BaseUrl}/signin?did=company.xml&dni=quickbooksdesktop&c={challenge}")).EnsureSuccessStatusCode();

    public async Task<Guid> ConnectionOfCompanyFileAsync()
        => (Guid)(await GetAsync("/stand-in/connections")).Single(c => (string)c["metadata"]["datasetId"] == "company.xml")["connectionId"];

    /// <summary>
    /// The browser sign-in with a code challenge, then the back-channel AuthorizeAsync with its verifier.
    /// </summary>
    public async Task<ConnectionAuthorization> SignInAsync()
    {
        var verifier = RandomNumberGenerator.GetBytes(32);
        await OpenSignInPageAsync(Base64Url.EncodeToString(SHA256.HashData(verifier)));
        var response = await Clients.CreateClient<IConnectionsClient>().AuthorizeAsync(Base64Url.EncodeToString(verifier));
        Assert.Equal(200, response.StatusCode);
        return response.Result;
    }

    /// <summary>
    /// Queues a job of the items (by default one list query, the accounts) for the connection.
    /// </summary>
    public async Task<Guid> QueueJobAsync(Guid connectionId, params RequestedItem[] items)
    {
        var connection = (await GetAsync("/stand-in/connections")).Single(c => (Guid)c["connectionId"] == connectionId);
        var job = new DataCollectionRequest
        {
            JobId = Guid.NewGuid(),
            EntityId = (string)connection["entityId"],
            JobConfigurationId = Guid.NewGuid(),
            JobConfigurationName = "QuickBooks collection",
            DatasourceNameId = "quickbooksdesktop",
            JobRequestItems = items.Length > 0 ? items : new[] { Item("Accounts", "AccountQueryRq", new { RequestBody = "<ActiveStatus>All</ActiveStatus>" }) },
        };
        await SendJsonAsync(HttpMethod.Post, $"/stand-in/connections/{connectionId}/jobs", job);
        return job.JobId;
    }

    public static RequestedItem Item(string name, string requestType, object parameters) => new RequestedItem
    {
        ConfigurationItemId = Guid.NewGuid(),
        ConfigurationItemName = name,
        OfferingId = Guid.NewGuid(),
        OfferingName = requestType,
        OfferingMeta = JsonConvert.SerializeObject(new { RequestType = requestType }),
        ConfigurationItemParameters = JsonConvert.SerializeObject(parameters),
    };
}

internal static class Wait
{
    /// <summary>
    /// Waits up to 20 seconds for the condition, failing with the message after that.
    /// </summary>
    public static async Task UntilAsync(Func<Task<bool>> condition, string failure)
    {
        for (var deadline = DateTime.UtcNow.AddSeconds(20); !await condition(); await Task.Delay(20))
            Assert.True(DateTime.UtcNow < deadline, failure);
    }

    public static Task UntilAsync(Func<bool> condition, string failure) => UntilAsync(() => Task.FromResult(condition()), failure);
}
