namespace Interop.QBXMLRP2;

using System.Runtime.InteropServices;

/// <summary>
/// The coclass interface of AuthPreferencesClass: it carries the IID of the class's default
/// interface, IAuthPreferences2, and `new AuthPreferences()` creates an AuthPreferencesClass.
/// </summary>
[ComImport]
[Guid("F810CC1A-151E-48A8-84C9-3F6978FB699C")]
[CoClass(typeof(AuthPreferencesClass))]
public interface AuthPreferences : IAuthPreferences2
{
}
