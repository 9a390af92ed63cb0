namespace Strongbox.QBW
{
    /// <summary>
    /// A request of a qbXML message set (QBXMLMsgsRq); the request processor fills requestID.
    /// </summary>
    public interface IQBMessageRequest
    {
        string requestID { get; set; }
    }

    /// <summary>
    /// A response of a qbXML message set (QBXMLMsgsRs) with its status.
    /// </summary>
    public interface IQBMessageResponse
    {
        string statusCode { get; set; }

        string statusSeverity { get; set; }

        string statusMessage { get; set; }
    }

    /// <summary>
    /// A response to a report query.
    /// </summary>
    public interface IQBReportResponse
    {
    }

    /// <summary>
    /// A request of a subscription message set (QBXMLSubscriptionMsgsRq).
    /// </summary>
    public interface IQBSubscriptionRequest
    {
        string requestID { get; set; }
    }

    /// <summary>
    /// A response of a subscription message set (QBXMLSubscriptionMsgsRs).
    /// </summary>
    public interface IQBSubscriptionResponse
    {
    }

    /// <summary>
    /// An event that QuickBooks delivers to a subscriber (QBXMLEvents).
    /// </summary>
    public interface IQBEvent
    {
    }
}
