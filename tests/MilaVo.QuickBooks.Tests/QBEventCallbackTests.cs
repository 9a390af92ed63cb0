using DesktopAgents.QBW.Subscriptions;
using Strongbox.QBW.Types;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// The callback QuickBooks informs of events, called in-process; Dispose waits for the queued events.
/// </summary>
public class QBEventCallbackTests
{
    private const string Host = "<HostInfo><ProductName>QuickBooks Pro 2024</ProductName><MajorVersion>34</MajorVersion><MinorVersion>0</MinorVersion><Country>US</Country></HostInfo>";

    private static string Events(string body) => $"<?xml version=\"1.0\"?><QBXML><QBXMLEvents>{body}</QBXMLEvents></QBXML>";

    private readonly Handlers _handlers = new();

    private QBEventCallback NewCallback(params IQBUIEventHandler[] uiHandlers) =>
        new(uiHandlers.Append(_handlers), new[] { _handlers }, new[] { _handlers });

    [Fact]
    public void A_file_open_event_and_a_menu_event_reach_their_handlers_even_after_one_handler_throws()
    {
        using (var callback = NewCallback(new ThrowingHandler()))
        {
            callback.inform(Events($"<UIEvent><CompanyFilePath>C:\\Birch.qbw</CompanyFilePath>{Host}<CompanyFileEvent><CompanyFileEventOperation>Open</CompanyFileEventOperation></CompanyFileEvent></UIEvent>"));
            callback.inform(Events($"<UIExtensionEvent><CompanyFilePath>C:\\Birch.qbw</CompanyFilePath>{Host}<EventTag>connect</EventTag><CurrentWindow /></UIExtensionEvent>"));
        }

        Assert.Equal(new[] { "UI Open C:\\Birch.qbw", "UIExtension connect" }, _handlers.Received);
    }

    [Fact]
    public void A_file_close_event_asks_the_server_to_stop_once_its_handlers_have_run()
    {
        using (var callback = NewCallback())
        {
            callback.CompanyFileClosed += () => _handlers.Received.Add("Stop");
            callback.inform(Events($"<UIEvent><CompanyFilePath>C:\\Birch.qbw</CompanyFilePath>{Host}<CompanyFileEvent><CompanyFileEventOperation>Open</CompanyFileEventOperation></CompanyFileEvent></UIEvent>"));
            callback.inform(Events($"<UIEvent><CompanyFilePath>C:\\Birch.qbw</CompanyFilePath>{Host}<CompanyFileEvent><CompanyFileEventOperation>Close</CompanyFileEventOperation></CompanyFileEvent></UIEvent>"));
        }

        Assert.Equal(new[] { "UI Open C:\\Birch.qbw", "UI Close C:\\Birch.qbw", "Stop" }, _handlers.Received);
    }

    [Fact]
    public void A_malformed_or_unknown_event_is_dropped_without_an_exception()
    {
        using (var callback = NewCallback())
        {
            callback.inform("<QBXML><QBXMLEvents><UIEvent>");
            callback.inform(Events("<OtherEvent />"));
            callback.inform(Events("<UIEvent><CompanyFileEvent><CompanyFileEventOperation>Opened</CompanyFileEventOperation></CompanyFileEvent></UIEvent>"));
        }

        Assert.Empty(_handlers.Received);
    }

    private class Handlers : IQBUIEventHandler, IQBUIExtensionEventHandler, IQBDataEventHandler
    {
        public List<string> Received { get; } = new();

        public void Receive(UIEvent uiEvent) => Received.Add($"UI {uiEvent.CompanyFileEvent.CompanyFileEventOperation} {uiEvent.CompanyFilePath}");

        public void Receive(UIExtensionEvent uiExtensionEvent) => Received.Add($"UIExtension {uiExtensionEvent.EventTag}");

        public void Receive(DataEvent dataEvent) => Received.Add("Data");
    }

    private class ThrowingHandler : IQBUIEventHandler
    {
        public void Receive(UIEvent uiEvent) => throw new InvalidOperationException("handler failed");
    }
}
