using System;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// The ids under which this application subscribes to QuickBooks events: the subscriber id that
    /// names the subscription, and the CLSID of the COM class QuickBooks creates to deliver them.
    /// </summary>
    public interface IQBSubscriptionConfig
    {
        Guid SubscriberId { get; }

        Guid CLSID { get; }
    }
}
