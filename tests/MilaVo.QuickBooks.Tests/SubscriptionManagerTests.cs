using DesktopAgents.QBW;
using Strongbox.QBW.Types;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// SubscriptionManager against the QuickBooks stand-in, through the program's QBConnectionManager.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class SubscriptionManagerTests : IDisposable
{
    private readonly QuickBooksStandIn _quickBooks = new();
    private readonly QBConnectionManager _connectionManager = new(new TestSettings());
    private readonly Guid _subscriberId = Guid.NewGuid();

    public void Dispose() => _quickBooks.Dispose();

    [Fact]
    public async Task A_file_event_subscription_is_added_replaced_for_another_CLSID_and_removed()
    {
        var manager = new SubscriptionManager(new TestSettings(), _connectionManager);
        var (first, second) = (Guid.NewGuid(), Guid.NewGuid());

        Assert.Equal("0", await manager.AddOrReplaceSubcriptionToFileEvents(_subscriberId, first, CompanyFileEventOperation.Close, CompanyFileEventOperation.Open));
        var ret = (await QuerySubscription()).UIEventSubscriptionRet;
        Assert.Equal((first.ToString("B"), "MilaVo QuickBooks tests"), (ret.COMCallbackInfo.Item, ret.COMCallbackInfo.AppName));
        Assert.Equal(new[] { CompanyFileEventOperation.Close, CompanyFileEventOperation.Open }, ret.CompanyFileEventSubscription);

        Assert.Equal("0", await manager.AddOrReplaceSubcriptionToFileEvents(_subscriberId, second, CompanyFileEventOperation.Close, CompanyFileEventOperation.Open));
        Assert.Equal(second.ToString("B"), (await QuerySubscription()).UIEventSubscriptionRet.COMCallbackInfo.Item);

        await manager.UnsubscribeFromFileEvents(_subscriberId);
        var gone = await QuerySubscription();
        Assert.Equal("1", gone.statusCode);
        Assert.Null(gone.UIEventSubscriptionRet);
    }

    private Task<UIEventSubscriptionQueryRsType> QuerySubscription() =>
        _connectionManager.UseConnection(s => s.ProcessRequest(new UIEventSubscriptionQueryRqType { requestID = "1", SubscriberID = _subscriberId.ToString("B") }, (3, 0)));
}
