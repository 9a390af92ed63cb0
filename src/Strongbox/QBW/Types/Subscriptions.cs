/*
 * Classes shaped for XmlSerializer that make up the event subscription messages: requests
 * implementing IQBSubscriptionRequest and responses implementing IQBSubscriptionResponse. An add
 * request carries an aggregate (UIEventSubscriptionAdd, UIExtensionSubscriptionAdd, or the
 * memberless DataEventSubscriptionAdd) built from COMCallbackInfo, DeliveryPolicy and the menu
 * types. The UI event and UI extension query responses return that same shape inside a Ret
 * element. Every response keeps requestID and the three status fields as XML attributes, not
 * elements. Property names and enum member names are used as the XML element names and values, so
 * renaming one changes what goes over the wire.
 */
using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// Event subscriptions (QBXMLSubscriptionMsgsRq/Rs): the aggregates that SubscriptionManager builds
// and reads, the query request the generated set lacks, and the responses.

[System.Serializable]
public class UIExtensionSubscriptionQueryRqType : IQBSubscriptionRequest
{
    public string SubscriberID { get; set; }

    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// With no members, this serializes as an empty element, and XmlSerializer skips any child elements
/// it meets when reading one.
/// </summary>
[System.Serializable]
[XmlType(AnonymousType = true)]
public class DataEventSubscriptionAdd
{
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class UIEventSubscriptionAdd
{
    public string SubscriberID { get; set; }

    public COMCallbackInfo COMCallbackInfo { get; set; }

    public DeliveryPolicy DeliveryPolicy { get; set; }

    /// <summary>
    /// XmlArray and XmlArrayItem nest the operations one level down: a CompanyFileEventSubscription
    /// element holding one CompanyFileEventOperation child per array entry.
    /// </summary>
    [XmlArray("CompanyFileEventSubscription")]
    [XmlArrayItem("CompanyFileEventOperation", IsNullable = false)]
    public CompanyFileEventOperation[] CompanyFileEventSubscription { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class UIEventSubscriptionRet
{
    public string SubscriberID { get; set; }

    public COMCallbackInfo COMCallbackInfo { get; set; }

    public DeliveryPolicy DeliveryPolicy { get; set; }

    /// <summary>
    /// Mapped the same way as in UIEventSubscriptionAdd, so a returned subscription reads back into
    /// the same shape that was sent.
    /// </summary>
    [XmlArray("CompanyFileEventSubscription")]
    [XmlArrayItem("CompanyFileEventOperation", IsNullable = false)]
    public CompanyFileEventOperation[] CompanyFileEventSubscription { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class UIExtensionSubscriptionAdd
{
    public string SubscriberID { get; set; }

    public COMCallbackInfo COMCallbackInfo { get; set; }

    public MenuExtensionSubscription MenuExtensionSubscription { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class UIExtensionSubscriptionRet
{
    public string SubscriberID { get; set; }

    public COMCallbackInfo COMCallbackInfo { get; set; }

    public MenuExtensionSubscription MenuExtensionSubscription { get; set; }
}

/// <summary>
/// The COM class QuickBooks starts to deliver the events: by ProgID or by CLSID, which
/// ItemElementName tells apart.
/// </summary>
[System.Serializable]
public class COMCallbackInfo
{
    public string AppName { get; set; }

    /// <summary>
    /// The two XmlElement attributes let one string be written as either a CLSID or a ProgID
    /// element. XmlChoiceIdentifier makes the serializer take the element name from ItemElementName
    /// when writing and set it when reading, so a writer must set both properties together.
    /// </summary>
    [XmlElement("CLSID", typeof(string))]
    [XmlElement("ProgID", typeof(string))]
    [XmlChoiceIdentifier("ItemElementName")]
    public string Item { get; set; }

    /// <summary>
    /// XmlIgnore keeps the choice value itself out of the XML; it only selects the element name for
    /// Item.
    /// </summary>
    [XmlIgnore]
    public ItemChoiceType ItemElementName { get; set; }
}

/// <summary>
/// Member names must match the element names in the XmlElement attributes on COMCallbackInfo.Item,
/// because XmlChoiceIdentifier pairs them by name. IncludeInSchema = false keeps the enum out of a
/// generated schema.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemChoiceType
{
    CLSID,
    ProgID,
}

/// <summary>
/// Members are written as their names, so DeliverOnlyIfRunning appears in the XML as exactly that
/// text.
/// </summary>
[System.Serializable]
public enum DeliveryPolicy
{
    /// <summary>QuickBooks starts the subscriber for the event even when it is not running.</summary>
    DeliverAlways,
    DeliverOnlyIfRunning,
}

/// <summary>
/// Chooses which kind of subscription a SubscriptionDelRqType removes.
/// </summary>
[System.Serializable]
public enum SubscriptionType
{
    Data,
    UI,
    UIExtension,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class MenuExtensionSubscription
{
    public AddToMenu AddToMenu { get; set; }

    /// <summary>
    /// XmlSerializer picks the element name from the runtime type: a MenuItem becomes MenuItem and
    /// a Submenu becomes Submenu. An object of any other type cannot be serialized.
    /// </summary>
    [XmlElement("MenuItem", typeof(MenuItem))]
    [XmlElement("Submenu", typeof(Submenu))]
    public object Item { get; set; }
}

[System.Serializable]
public enum AddToMenu
{
    File,
    Company,
    Customers,
    Vendors,
    Employees,
    Banking,
    Reports,
}

[System.Serializable]
public class Submenu
{
    public string MenuText { get; set; }

    /// <summary>
    /// One MenuItem element per entry, placed directly under Submenu with no wrapping array
    /// element.
    /// </summary>
    [XmlElement("MenuItem")]
    public MenuItem[] MenuItem { get; set; }

    public DisplayCondition DisplayCondition { get; set; }
}

[System.Serializable]
public class MenuItem
{
    public string MenuText { get; set; }

    public string EventTag { get; set; }

    public DisplayCondition DisplayCondition { get; set; }
}

/// <summary>
/// Memberless, like DataEventSubscriptionAdd: it serializes as an empty element, and reading
/// ignores any children.
/// </summary>
[System.Serializable]
public class DisplayCondition
{
}

/// <summary>
/// The status arrives as attributes. statusCode is held as a string even though its schema type is
/// integer, so compare it as text, for example against "0".
/// </summary>
[System.Serializable]
public class DataEventSubscriptionAddRsType : IQBSubscriptionResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

[System.Serializable]
public class DataEventSubscriptionQueryRsType : IQBSubscriptionResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

[System.Serializable]
public class SubscriptionDelRsType : IQBSubscriptionResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

[System.Serializable]
public class UIEventSubscriptionAddRsType : IQBSubscriptionResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

[System.Serializable]
public class UIEventSubscriptionQueryRsType : IQBSubscriptionResponse
{
    /// <summary>
    /// The only member read from element content; the rest of the response comes from attributes.
    /// </summary>
    public UIEventSubscriptionRet UIEventSubscriptionRet { get; set; }

    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

[System.Serializable]
public class UIExtensionSubscriptionAddRsType : IQBSubscriptionResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

[System.Serializable]
public class UIExtensionSubscriptionQueryRsType : IQBSubscriptionResponse
{
    public UIExtensionSubscriptionRet UIExtensionSubscriptionRet { get; set; }

    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}
