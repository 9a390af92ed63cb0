/*
 * Runs Program through its argument parsing against QuickBooksStandIn. It covers Main's usage and
 * error output, QBFileEvents subscribe and unsubscribe, and QBUIMenuExtension add, remove and
 * toggle. Each action is invoked through PowerArgs with the arguments Main would get. Its effect
 * is then read back with UIEventSubscriptionQuery or UIExtensionSubscriptionQuery requests sent
 * through QBConnectionManager. Results are compared with the SubscriberId, CLSID and AppName of
 * AppSettings, and extra subscriptions are set up beforehand through SubscriptionManager.
 */
using DesktopAgents.QBW;
using PowerArgs;
using Serilog;
using Strongbox.QBW.Types;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// The program's usage, and its QBFileEvents and QBUIMenuExtension actions, parsed from its arguments as Main does, with the settings
/// file beside the program, against the QuickBooks stand-in.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class ProgramTests : IDisposable
{
    private readonly QuickBooksStandIn _quickBooks = new();
    /// <summary>
    /// Serves the query helpers below and the SubscriptionManager instances that the tests build.
    /// </summary>
    private readonly QBConnectionManager _connectionManager = new(new TestSettings());
    /// <summary>
    /// Holds the values the actions are expected to register, which are compared with what
    /// QuickBooks reports.
    /// </summary>
    private readonly AppSettings _settings = new();

    public void Dispose()
    {
        // Flushes and closes Serilog's static logger, so a logger set up during one test does not
        // carry into the next.
        Log.CloseAndFlush();
        _quickBooks.Dispose();
    }

    [Fact]
    public void Main_prints_the_usage_for_help_and_the_reason_for_a_missing_action_or_a_bad_subscriber_id()
    {
        // Console output is captured so the printed usage and errors can be checked, and the
        // finally block restores it even if Main throws.
        var (console, output) = (Console.Out, new StringWriter());
        Console.SetOut(output);
        try
        {
            Program.Main(["--help"]);
            // The first call lacks the required action argument and the next passes a subscriber
            // id that is not a Guid, and each should print the error line followed by its reason.
            Program.Main(["QBFileEvents"]);
            Program.Main(["QBFileEvents", "unsubscribe", "--subscriber-ids", "nope"]);
        }
        finally
        {
            Console.SetOut(console);
        }

        var printed = output.ToString();
        Assert.Contains("QBFileEvents <a> [<s>]", printed);
        Assert.Contains("QBUIMenuExtension <a> [<s>]", printed);
        var error = "Incorrect program arguments. Use '--help' for usage." + Environment.NewLine;
        Assert.Contains(error + "The argument 'a' is required", printed);
        Assert.Contains(error + "value must be a Guid: nope", printed);
    }

    [Fact]
    public async Task QBFileEvents_subscribe_adds_the_configured_file_event_subscription_and_unsubscribe_removes_it()
    {
        Args.InvokeAction<Program>("QBFileEvents", "subscribe");

        var ret = (await QuerySubscription(_settings.SubscriberId)).UIEventSubscriptionRet;
        // The callback item is the CLSID in braced "B" form, and the subscription covers both
        // Close and Open file events.
        Assert.Equal((_settings.CLSID.ToString("B"), _settings.AppName), (ret.COMCallbackInfo.Item, ret.COMCallbackInfo.AppName));
        Assert.Equal(new[] { CompanyFileEventOperation.Close, CompanyFileEventOperation.Open }, ret.CompanyFileEventSubscription);

        Args.InvokeAction<Program>("QBFileEvents", "unsubscribe");

        Assert.Null((await QuerySubscription(_settings.SubscriberId)).UIEventSubscriptionRet);
    }

    [Fact]
    public async Task QBFileEvents_unsubscribe_with_subscriber_ids_removes_those_and_keeps_the_configured_one()
    {
        var (first, second) = (Guid.NewGuid(), Guid.NewGuid());
        var manager = new SubscriptionManager(new TestSettings(), _connectionManager);
        // Three subscriptions are added: two to remove and the configured one, which must survive.
        foreach (var id in new[] { first, second, _settings.SubscriberId })
            await manager.AddOrReplaceSubscriptionToFileEvents(id, Guid.NewGuid(), CompanyFileEventOperation.Open);

        // The ids are passed as one comma-separated argument.
        Args.InvokeAction<Program>("QBFileEvents", "unsubscribe", "--subscriber-ids", $"{first},{second}");

        Assert.Null((await QuerySubscription(first)).UIEventSubscriptionRet);
        Assert.Null((await QuerySubscription(second)).UIEventSubscriptionRet);
        Assert.NotNull((await QuerySubscription(_settings.SubscriberId)).UIEventSubscriptionRet);
    }

    [Fact]
    public async Task QBUIMenuExtension_add_puts_the_connect_menu_item_in_QuickBooks_and_toggle_removes_it()
    {
        await QBUIMenuExtension("add");

        var ret = (await QueryMenu(_settings.SubscriberId)).UIExtensionSubscriptionRet;
        Assert.Equal(_settings.CLSID.ToString("B"), ret.COMCallbackInfo.Item);
        // The added menu must hold exactly one item, tagged ConnectOrSync.
        Assert.Equal(QuickBooksEvents.Tags.ConnectOrSync, Assert.Single(((Submenu)ret.MenuExtensionSubscription.Item).MenuItem).EventTag);

        // Toggle removes the menu when it is present and adds it back when it is absent.
        await QBUIMenuExtension("toggle");
        Assert.Null((await QueryMenu(_settings.SubscriberId)).UIExtensionSubscriptionRet);

        await QBUIMenuExtension("toggle");
        Assert.NotNull((await QueryMenu(_settings.SubscriberId)).UIExtensionSubscriptionRet);
    }

    [Fact]
    public async Task QBUIMenuExtension_remove_with_subscriber_ids_removes_those_menus_and_keeps_the_configured_one()
    {
        var (first, second) = (Guid.NewGuid(), Guid.NewGuid());
        var manager = new SubscriptionManager(new TestSettings(), _connectionManager);
        foreach (var id in new[] { first, second, _settings.SubscriberId })
            await manager.AddUIMenu(id, Guid.NewGuid(), AddToMenu.Company, new MenuItem { MenuText = "m", EventTag = "connect" });

        await QBUIMenuExtension("remove", "--subscriber-ids", $"{first},{second}");

        Assert.Null((await QueryMenu(first)).UIExtensionSubscriptionRet);
        Assert.Null((await QueryMenu(second)).UIExtensionSubscriptionRet);
        Assert.NotNull((await QueryMenu(_settings.SubscriberId)).UIExtensionSubscriptionRet);
    }

    // The action's body after UACHelper.EnsureProcessElevated (Windows only), with the arguments
    // parsed from the command line as Main does.
    private static Task QBUIMenuExtension(params string[] args) =>
        Program.ChangeUIMenuExtension((QBUIMenuExtensionArguments)Args.ParseAction<Program>(["QBUIMenuExtension", .. args]).ActionArgs);

    /// <summary>
    /// Sends SubscriberID in braced "B" form, and a null Ret in the response means there is no
    /// subscription for that id.
    /// </summary>
    private Task<UIExtensionSubscriptionQueryRsType> QueryMenu(Guid subscriberId) =>
        _connectionManager.UseConnection(s => s.ProcessRequest(new UIExtensionSubscriptionQueryRqType { requestID = "1", SubscriberID = subscriberId.ToString("B") }, (3, 0)));

    private Task<UIEventSubscriptionQueryRsType> QuerySubscription(Guid subscriberId) =>
        _connectionManager.UseConnection(s => s.ProcessRequest(new UIEventSubscriptionQueryRqType { requestID = "1", SubscriberID = subscriberId.ToString("B") }, (3, 0)));
}
