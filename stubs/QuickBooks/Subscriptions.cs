// Stand-in for QuickBooks Desktop's request processor: the subscription message set
// (UIEvent/UIExtension/DataEvent subscriptions of a callback application). Subscriptions are kept
// in the state file, so a later run sees them.
namespace Interop.QBXMLRP2;

using System;
using System.Linq;
using System.Xml.Linq;

internal static partial class QbXmlProcessor
{
    private static XElement HandleSubscription(XElement subscriptions, XElement rq, ref bool changed)
    {
        switch (rq.Name.LocalName)
        {
            case "UIEventSubscriptionAddRq":
                changed |= AddSubscription(subscriptions, Required(rq, "UIEventSubscriptionAdd"), "UIEventSubscriptionRet");
                return Ok(rq);
            case "UIExtensionSubscriptionAddRq":
                changed |= AddSubscription(subscriptions, Required(rq, "UIExtensionSubscriptionAdd"), "UIExtensionSubscriptionRet");
                return Ok(rq);
            case "DataEventSubscriptionAddRq":
                changed |= AddSubscription(subscriptions, Required(rq, "DataEventSubscriptionAdd"), "DataEventSubscriptionRet");
                return Ok(rq);
            case "UIEventSubscriptionQueryRq":
                return QuerySubscriptions(subscriptions, rq, "UIEventSubscriptionRet");
            case "UIExtensionSubscriptionQueryRq":
                return QuerySubscriptions(subscriptions, rq, "UIExtensionSubscriptionRet");
            case "DataEventSubscriptionQueryRq":
                return QuerySubscriptions(subscriptions, rq, "DataEventSubscriptionRet");
            case "SubscriptionDelRq":
                var type = Required(rq, "SubscriptionType").Value;
                var retName = type switch
                {
                    "Data" => "DataEventSubscriptionRet",
                    "UI" => "UIEventSubscriptionRet",
                    "UIExtension" => "UIExtensionSubscriptionRet",
                    _ => throw new StatusError("3110", $"\"{type}\" is not a SubscriptionType."),
                };
                var subscriberId = SubscriberId(Required(rq, "SubscriberID").Value);
                var existing = subscriptions.Elements(retName).Where(s => SubscriberId((string)s.Element("SubscriberID")) == subscriberId).ToList();
                if (existing.Count == 0)
                    throw new StatusError("3120", $"There is no {type} subscription of the subscriber {rq.Element("SubscriberID").Value}.");
                existing.Remove();
                changed = true;
                return Ok(rq);
            default:
                throw new StatusError("1030", $"The subscription request {rq.Name.LocalName} is not supported by QuickBooks.");
        }
    }

    private static bool AddSubscription(XElement subscriptions, XElement add, string retName)
    {
        var subscriberId = SubscriberId(Required(add, "SubscriberID").Value);
        var callback = Required(add, "COMCallbackInfo");
        Required(callback, "AppName");
        if (callback.Element("CLSID") == null && callback.Element("ProgID") == null)
            throw new StatusError("3150", "COMCallbackInfo needs a CLSID or a ProgID.");
        if (callback.Element("CLSID") != null)
            SubscriberId(callback.Element("CLSID").Value);
        if (subscriptions.Elements(retName).Any(s => SubscriberId((string)s.Element("SubscriberID")) == subscriberId))
            throw new StatusError("3180", $"The subscriber {add.Element("SubscriberID").Value} already has this kind of subscription; delete it first.");
        subscriptions.Add(new XElement(retName, add.Elements().Select(e => new XElement(e))));
        return true;
    }

    private static XElement QuerySubscriptions(XElement subscriptions, XElement rq, string retName)
    {
        var ids = rq.Elements("SubscriberID").Select(e => SubscriberId(e.Value)).ToList();
        var found = subscriptions.Elements(retName)
            .Where(s => ids.Count == 0 || ids.Contains(SubscriberId((string)s.Element("SubscriberID"))))
            .Select(s => new XElement(s))
            .ToList();
        return found.Count == 0 ? NoMatch(rq) : Ok(rq, found);
    }

    /// <summary>Subscriber ids and CLSIDs are GUIDs, in braces.</summary>
    private static Guid SubscriberId(string value)
    {
        if (value == null || !value.StartsWith("{", StringComparison.Ordinal) || !Guid.TryParse(value, out var id))
            throw new StatusError("3330", $"\"{value}\" is not a GUID in braces.");
        return id;
    }
}
