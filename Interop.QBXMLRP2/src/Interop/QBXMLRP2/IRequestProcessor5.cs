/*
 * Declares the COM dual interface through which managed code calls the native request processor,
 * either through its vtable or through IDispatch using DispIds 1 to 17. Interop does not place an
 * imported interface's inherited members in its vtable. Every base member is therefore redeclared
 * with new, in native slot order, and GetQBLastError is the one member added.
 */
namespace Interop.QBXMLRP2;

using System;
using System.Runtime.InteropServices;
using System.Security;

[ComImport()]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("9F44A4C6-B26E-4277-B514-F776243FFC01")]
[SuppressUnmanagedCodeSecurity]
public interface IRequestProcessor5 : IRequestProcessor4, IRequestProcessor3
{
    /// <summary>
    /// The result has no MarshalAs, so the caller gets the raw native pointer unconverted rather
    /// than a managed string.
    /// </summary>
    [DispId(1)]
    public new IntPtr ProcessRequest([In, MarshalAs(UnmanagedType.BStr)] string ticket, [In, MarshalAs(UnmanagedType.BStr)] string inputRequest);

    [DispId(2)]
    public new void OpenConnection([In, MarshalAs(UnmanagedType.BStr)] string appID, [In, MarshalAs(UnmanagedType.BStr)] string appName);

    [DispId(3)]
    public new void CloseConnection();

    [DispId(4)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public new string BeginSession([In, MarshalAs(UnmanagedType.BStr)] string qbFileName, [In] QBFileMode reqFileMode);

    [DispId(5)]
    public new void EndSession([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    [DispId(6)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public new string GetCurrentCompanyFileName([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    [DispId(7)]
    public new short MajorVersion { [DispId(7)] get; }

    [DispId(8)]
    public new short MinorVersion { [DispId(8)] get; }

    [DispId(9)]
    public new QBXMLRPReleaseLevel ReleaseLevel { [DispId(9)] get; }

    [DispId(10)]
    public new short ReleaseNumber { [DispId(10)] get; }

    /// <summary>
    /// This is a method rather than a property because it takes a ticket argument. The returned
    /// SAFEARRAY of BSTR arrives as a managed string array.
    /// </summary>
    [DispId(11)]
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public new string[] get_QBXMLVersionsForSession([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    [DispId(12)]
    public new QBXMLRPConnectionType ConnectionType { [DispId(12)] get; }

    [DispId(13)]
    public new IntPtr ProcessSubscription([In, MarshalAs(UnmanagedType.BStr)] string inputRequest);

    [DispId(14)]
    public new string[] QBXMLVersionsForSubscription { [DispId(14)] [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] get; }

    /// <summary>
    /// Ids 15 and 16 come from IRequestProcessor4 and 17 goes past the inherited set; the native
    /// object must expose them or calls fail.
    /// </summary>
    [DispId(15)]
    public new void OpenConnection2([In, MarshalAs(UnmanagedType.BStr)] string appID, [In, MarshalAs(UnmanagedType.BStr)] string appName, [In] QBXMLRPConnectionType connPref);

    [DispId(16)]
    public new IAuthPreferences AuthPreferences { [DispId(16)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// Any member added later must follow this one so that existing slots keep their positions.
    /// </summary>
    [DispId(17)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public string GetQBLastError();
}
