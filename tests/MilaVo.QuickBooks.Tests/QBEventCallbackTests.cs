/*
 * Checks the QuickBooks event callback from both ends. The first test resolves the program's
 * container, sends the callback a company-file Open and then a Close, and watches the results
 * through the store, the tray-icon and dialog doubles, and the local listener's /ack answer. The
 * second test builds the callback directly from two handlers and sends it malformed, foreign and
 * valid events.
 */
using System.Net;
using DesktopAgents.QBW.Subscriptions;
using MilaVo.QuickBooks.Redux;
using MilaVo.QuickBooks.Services;
using Redux;
using Strongbox.QBW.Types;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// QuickBooks' events, informed in-process to the callback that the COM server builds from the
/// container's handlers; Dispose waits for the queued events.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class QBEventCallbackTests
{
    [Fact]
    public async Task A_company_file_open_shows_the_tray_icon_reminds_and_listens_and_the_close_undoes_them_then_asks_the_server_to_stop()
    {
        using var quickBooks = new QuickBooksStandIn();
        await using var program = await ProgramServices.StartAsync();
        // The offset is not UTC, so the later tuple comparison checks that the stored timestamp
        // comes back as the same instant.
        var synced = new DateTimeOffset(2026, 3, 1, 9, 30, 0, TimeSpan.FromHours(-5));
        await program.Resolve<IQBCompanyFileService>().SetLastSyncedTimestamp(synced);
        var state = new LastState();
        program.Resolve<IStore<ApplicationState>>().Subscribe(state);
        // Holds one entry for each time the server is asked to stop, recording whether the store
        // still had a company open at that moment.
        var openWhenStopAsked = new List<bool>();

        using (var callback = program.NewCallback())
        {
            // The test later expects false here, so the store must clear OpenCompany before
            // CompanyFileClosed is raised.
            callback.CompanyFileClosed += () => openWhenStopAsked.Add(state.Value.OpenCompany.HasValue);
            callback.inform(QuickBooksStandIn.FileEvent("Open"));

            // The reminder and the listener start asynchronously, so this polls both, checking
            // every 20 ms for up to 20 seconds.
            await Wait.UntilAsync(async () => program.Dialog.Shown.Count > 0 && await AckAsync(program) == HttpStatusCode.OK,
                "The open company file got no reminder or no local listener.");
            Assert.Equal(ReminderService.ReminderDialog.Message, Assert.Single(program.Dialog.Shown));
            Assert.Equal((QuickBooksStandIn.CompanyFile, synced), (state.Value.OpenCompany.Value.FilePath, state.Value.OpenCompany.Value.LastSyncedTimestamp));
            Assert.True(program.StatusIcon.Added);
            // Sorted by SortOrder, because the order in which items are added is not what is
            // asserted.
            Assert.Equal(new[] { "Sync Company File", "Reminder Settings" }, program.StatusIcon.MenuOptions.OrderBy(o => o.SortOrder).Select(o => o.Label));
            Assert.Empty(openWhenStopAsked);

            // This is sent inside the using block so that Dispose waits for the Close to be
            // handled before the assertions below.
            callback.inform(QuickBooksStandIn.FileEvent("Close"));
        }

        // One entry means the stop was asked exactly once, and false means the company was already
        // cleared by then.
        Assert.Equal(new[] { false }, openWhenStopAsked);
        Assert.False(program.StatusIcon.Added);
        // Null means the connection itself failed, so the listener has stopped.
        Assert.Null(await AckAsync(program));
    }

    [Fact]
    public void Events_that_cannot_be_read_are_dropped_and_an_event_reaches_every_handler_even_after_one_throws()
    {
        var received = new List<UIEvent>();
        // The throwing handler comes first, so the second one receives events only if a failure in
        // one handler does not stop the rest.
        using (var callback = new QBEventCallback(new[] { new Handler(null), new Handler(received) }, [], []))
        {
            // Truncated XML, an unknown event element and the unknown operation "Opened" should
            // each be dropped, leaving only the final Open.
            callback.inform("<QBXML><QBXMLEvents><UIEvent>");
            callback.inform(QuickBooksStandIn.Event("<OtherEvent />"));
            callback.inform(QuickBooksStandIn.FileEvent("Opened"));
            callback.inform(QuickBooksStandIn.FileEvent("Open"));
        }

        Assert.Equal(CompanyFileEventOperation.Open, Assert.Single(received).CompanyFileEvent.CompanyFileEventOperation);
    }

    /// <summary>
    /// The local listener's answer to /ack with the machine key, or null when nothing listens.
    /// </summary>
    private static async Task<HttpStatusCode?> AckAsync(ProgramServices program)
    {
        using var http = new HttpClient();
        // The crid value is arbitrary; only the status code of the reply matters.
        var request = new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{program.Settings.PreferredPort}/ack?crid=a");
        // Adds the machine-key authorization that the listener expects, so an OK reflects the
        // listener's state rather than an auth failure.
        program.Resolve<ILocalHostAuthorizer>().AuthorizeViaMachineKey(request);
        try
        {
            return (await http.SendAsync(request)).StatusCode;
        }
        catch (HttpRequestException)
        {
            // Raised when nothing accepts the connection, as after shutdown.
            return null;
        }
    }

    /// <summary>
    /// Keeps the events it receives, or with no list throws.
    /// </summary>
    private sealed class Handler(List<UIEvent>? received) : IQBUIEventHandler
    {
        /// <summary>
        /// A null list throws before anything is added, which makes this the failing handler.
        /// </summary>
        public void Receive(UIEvent uiEvent) => (received ?? throw new InvalidOperationException("handler failed")).Add(uiEvent);
    }
}
