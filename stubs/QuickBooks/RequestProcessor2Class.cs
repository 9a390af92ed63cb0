// Stand-in for QuickBooks Desktop's request processor: the managed RequestProcessor2Class, reached
// through IRequestProcessor4. It answers qbXML from the stand-in's company file (QbXmlProcessor).
namespace Interop.QBXMLRP2;

public class RequestProcessor2Class : RequestProcessorStandIn, IRequestProcessor4, IRequestProcessor3, RequestProcessor2
{
}
