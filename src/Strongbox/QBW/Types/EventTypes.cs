/*
 * Holds the event parts that XmlSerializer fills from delivered events. CurrentWindow, ListEvent
 * and TxnEvent declare no members, so none of their content is kept.
 */
using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// The parts of the events that QuickBooks delivers inside <QBXMLEvents> (UIEvent, DataEvent,
// UIExtensionEvent).

[System.Serializable]
[XmlType(AnonymousType = true)]
public class HostInfo
{
    public string ProductName { get; set; }

    public string MajorVersion { get; set; }

    public string MinorVersion { get; set; }

    public string Country { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class CompanyFileEvent
{
    public CompanyFileEventOperation CompanyFileEventOperation { get; set; }

    public string IsAutomaticLogin { get; set; }
}

/// <summary>
/// Read by member name: the text must be exactly Open or Close, or the serializer throws.
/// </summary>
[System.Serializable]
public enum CompanyFileEventOperation
{
    Open,
    Close,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class CurrentWindow
{
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class ListEvent
{
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class TxnEvent
{
}
