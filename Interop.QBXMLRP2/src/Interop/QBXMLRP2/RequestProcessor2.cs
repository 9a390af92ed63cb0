namespace Interop.QBXMLRP2;

using System.Runtime.InteropServices;

/// <summary>
/// The coclass interface of RequestProcessor2Class: it carries the IID of the class's default
/// interface, IRequestProcessor4, and `new RequestProcessor2()` creates a RequestProcessor2Class.
/// </summary>
[ComImport]
[Guid("8DB91B17-D5A2-41DB-80A7-CC6F1E449A05")]
[CoClass(typeof(RequestProcessor2Class))]
public interface RequestProcessor2 : IRequestProcessor4
{
}
