namespace Interop.QBXMLRP2;

using System.Runtime.InteropServices;

/// <summary>
/// The coclass interface of RequestProcessor3Class: it carries the IID of the class's default
/// interface, IRequestProcessor5, and `new RequestProcessor3()` creates a RequestProcessor3Class.
/// </summary>
[ComImport]
[Guid("9F44A4C6-B26E-4277-B514-F776243FFC01")]
[CoClass(typeof(RequestProcessor3Class))]
public interface RequestProcessor3 : IRequestProcessor5
{
}
