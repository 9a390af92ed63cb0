using System.Net;
using System.Net.Sockets;
using System.Text;
using DesktopAgents;
using DesktopAgents.UI;
using Microsoft.AspNetCore.Builder;
using MilaVo.QuickBooks.Helpers;
using MilaVo.QuickBooks.Redux;
using Redux;
using Strongbox;
using StrongboxApi;
using Xunit;
using static MilaVo.QuickBooks.Redux.UpdateCheckStatus;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// UpdateService asking the stand-in web service's installers API before a sync.
/// </summary>
public class UpdateServiceTests : IAsyncLifetime
{
    private readonly TestSettings _settings = new();
    private readonly HttpHandlerPool _handlerPool = new();
    private readonly Store<ApplicationState> _store = new(ApplicationReducer.Reduce, new ApplicationState());
    private readonly LastState _state = new();
    private readonly MessageBoxDouble _messageBox = new();
    private WebApplication _server;
    private string _baseUrl;

    public async Task InitializeAsync()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _baseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        _server = await StrongboxApiServer.StartAsync(_baseUrl);
        _store.Subscribe(_state);
    }

    public async Task DisposeAsync()
    {
        _handlerPool.Dispose();
        await _server.DisposeAsync();
    }

    private Task<bool> WillUpdateNow() =>
        new UpdateService(_settings, new NexusClientFactory(new NexusSettings(new Uri(_baseUrl + "/api")), _handlerPool),
            _messageBox, new BrowserLauncher(_settings), _store).WillUpdateNow();

    [Fact]
    public async Task With_no_newer_release_it_carries_on_up_to_date()
    {
        Assert.False(await WillUpdateNow());

        Assert.Equal(UpdateCheckState.UpToDate, _state.Value.UpdateCheck.State);
        Assert.Equal("1.2.0.0", _state.Value.UpdateCheck.CurrentVersion);
        Assert.Empty(_messageBox.Questions);
    }

    [Fact]
    public async Task A_declined_optional_update_is_deferred()
    {
        using (var http = new HttpClient())
        {
            (await http.PutAsync($"{_baseUrl}/stand-in/installers/quickbooksdesktop", new StringContent(
                "{\"latestVersion\":\"1.3.0.0\",\"downloadUrl\":\"https://downloads.example/setup.exe\"}",
                Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
        }

        Assert.False(await WillUpdateNow());

        Assert.Equal(UpdateService.OptionalUpdateMessage, Assert.Single(_messageBox.Questions));
        Assert.Equal(UpdateCheckState.Deferred, _state.Value.UpdateCheck.State);
        Assert.Equal("1.3.0.0", _state.Value.UpdateCheck.UpdateVersion.Value);
    }

    private sealed class NexusSettings(Uri apiUri) : INexusSettings
    {
        public Uri ApiUri { get; } = apiUri;
        public Uri AuthUri => null;
    }

    /// <summary>
    /// Answers No to every question, recording what was asked.
    /// </summary>
    private sealed class MessageBoxDouble : IMessageBox
    {
        public List<string> Questions { get; } = new();
        public int Error(string text, string title) => 0;
        public void Information(string text, string title) => Questions.Add(text);
        public bool QuestionOkCancel(string text, string title) { Questions.Add(text); return false; }
        public bool QuestionYesNo(string text, string title) { Questions.Add(text); return false; }
        public int Warning(string text, string title) => 0;
    }
}
