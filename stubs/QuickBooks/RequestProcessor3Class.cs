// Stand-in for QuickBooks Desktop's request processor: the managed RequestProcessor3Class, reached
// through IRequestProcessor5. It answers qbXML from the stand-in's company file (QbXmlProcessor).
namespace Interop.QBXMLRP2;

public class RequestProcessor3Class : RequestProcessorStandIn, IRequestProcessor5, IRequestProcessor4, IRequestProcessor3, RequestProcessor3
{
    /// <summary>The text of the last connection or session failure; empty when there was none.</summary>
    public virtual string GetQBLastError() => this.LastError;
}
