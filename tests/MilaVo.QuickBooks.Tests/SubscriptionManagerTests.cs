using DesktopAgents.QBW;
using Strongbox.QBW.Types;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// SubscriptionManager against the QuickBooks stand-in, through the program's QBConnectionManager (adding and
/// removing are taken by ProgramTests' QBFileEvents actions).
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class SubscriptionManagerTests : IDisposable
{
    private readonly QuickBooksStandIn _quickBooks = new();
    private readonly QBConnectionManager _connectionManager = new(new TestSettings());
    private readonly Guid _subscriberId = Guid.NewGuid();

    public void Dispose() => _quickBooks.Dispose();

    [Fact]
    public async Task A_file_event_subscription_added_again_for_another_CLSID_replaces_the_first()
    {
        var manager = new SubscriptionManager(new TestSettings(), _connectionManager);
        var second = Guid.NewGuid();

        // The first subscription uses a random CLSID that the test later expects to be gone.
        await manager.AddOrReplaceSubscriptionToFileEvents(_subscriberId, Guid.NewGuid(), CompanyFileEventOperation.Close, CompanyFileEventOperation.Open);
        // A status code of "0" means the second add succeeded instead of conflicting with the
        // first.
        Assert.Equal("0", await manager.AddOrReplaceSubscriptionToFileEvents(_subscriberId, second, CompanyFileEventOperation.Close, CompanyFileEventOperation.Open));

        // The CLSID is compared in "B" format, a GUID in braces, which is the form the query
        // returns.
        Assert.Equal(second.ToString("B"), (await QuerySubscription()).UIEventSubscriptionRet.COMCallbackInfo.Item);
    }

    /// <summary>
    /// Queries at qbXML version 3.0, as subscription messages require.
    /// </summary>
    private Task<UIEventSubscriptionQueryRsType> QuerySubscription() =>
        _connectionManager.UseConnection(s => s.ProcessRequest(new UIEventSubscriptionQueryRqType { requestID = "1", SubscriberID = _subscriberId.ToString("B") }, (3, 0)));
}
