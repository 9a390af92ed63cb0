using MilaVo.QuickBooks.Helpers;
using MilaVo.QuickBooks.Redux;
using Redux;
using Xunit;
using static MilaVo.QuickBooks.Redux.UpdateCheckStatus;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// UpdateService asking the stand-in web service's installers API before a sync.
/// </summary>
public class UpdateServiceTests : IAsyncLifetime
{
    private readonly Store<ApplicationState> _store = new(ApplicationReducer.Reduce, new ApplicationState());
    private readonly LastState _state = new();
    private readonly MessageBoxDouble _messageBox = new();
    private WebStandIn _web;

    public async Task InitializeAsync()
    {
        _web = await WebStandIn.StartAsync();
        _store.Subscribe(_state);
    }

    public Task DisposeAsync() => _web.DisposeAsync().AsTask();

    /// <summary>
    /// A new service is built for each call, all sharing one store, so state from earlier calls
    /// stays visible.
    /// </summary>
    private Task<bool> WillUpdateNow() =>
        new UpdateService(_web.Settings, _web.Clients, _messageBox, new BrowserLauncher(_web.Settings), _store).WillUpdateNow();

    [Fact]
    public async Task With_no_newer_release_it_carries_on_up_to_date()
    {
        // With no installer published, the check finds nothing newer and the sync may go ahead.
        Assert.False(await WillUpdateNow());

        Assert.Equal(UpdateCheckState.UpToDate, _state.Value.UpdateCheck.State);
        // This is the Version from TestSettings.
        Assert.Equal("1.2.0.0", _state.Value.UpdateCheck.CurrentVersion);
        Assert.Empty(_messageBox.Shown);
    }

    [Fact]
    public async Task A_declined_optional_update_is_deferred()
    {
        await _web.SendJsonAsync(HttpMethod.Put, "/stand-in/installers/quickbooksdesktop",
            new { latestVersion = "1.3.0.0", downloadUrl = "https://downloads.example/setup.exe" });

        // MessageBoxDouble answers every question false, so the optional update counts as declined
        // and WillUpdateNow returns false.
        Assert.False(await WillUpdateNow());

        Assert.Equal(UpdateService.OptionalUpdateMessage, Assert.Single(_messageBox.Shown));
        Assert.Equal(UpdateCheckState.Deferred, _state.Value.UpdateCheck.State);
        Assert.Equal("1.3.0.0", _state.Value.UpdateCheck.UpdateVersion.Value);
    }
}
