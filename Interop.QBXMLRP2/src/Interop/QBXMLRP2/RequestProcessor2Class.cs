/*
 * Declares the creatable COM class that stands for the native request processor. Constructing it
 * makes the runtime create the native object from the class Guid. Every member is extern, so each
 * call goes straight to that object with no managed body. The first sixteen members carry DispIds
 * 1 to 16, matching IRequestProcessor5. The IRequestProcessor3_ prefixed set repeats the first
 * fourteen without DispIds, and its ProcessRequest and ProcessSubscription return marshalled
 * strings.
 */
namespace Interop.QBXMLRP2;

using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

/// <summary>
/// The Guid is the class id used when constructing the object. ClassInterfaceType.None means no
/// class interface is generated, so members are reached through the listed interfaces.
/// </summary>
[ComImport()]
[Guid("45F5708E-3B43-4FA8-BE7E-A5F1849214CB")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[SuppressUnmanagedCodeSecurity]
public class RequestProcessor2Class : IRequestProcessor4, IRequestProcessor3, RequestProcessor2
{
    /// <summary>
    /// Returns the native result pointer with no string conversion.
    /// IRequestProcessor3_ProcessRequest is the variant that returns a converted string.
    /// </summary>
    [DispId(1)]
    public virtual extern IntPtr ProcessRequest([In, MarshalAs(UnmanagedType.BStr)] string ticket, [In, MarshalAs(UnmanagedType.BStr)] string inputRequest);

    [DispId(2)]
    public virtual extern void OpenConnection([In, MarshalAs(UnmanagedType.BStr)] string appID, [In, MarshalAs(UnmanagedType.BStr)] string appName);

    [DispId(3)]
    public virtual extern void CloseConnection();

    /// <summary>
    /// reqFileMode crosses as the underlying int of QBFileMode, so passing 2 sends
    /// qbFileOpenDoNotCare.
    /// </summary>
    [DispId(4)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string BeginSession([In, MarshalAs(UnmanagedType.BStr)] string qbFileName, [In] QBFileMode reqFileMode);

    [DispId(5)]
    public virtual extern void EndSession([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    [DispId(6)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetCurrentCompanyFileName([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    [DispId(7)]
    public virtual extern short MajorVersion { [DispId(7)]get; }

    [DispId(8)]
    public virtual extern short MinorVersion { [DispId(8)]get; }

    [DispId(9)]
    public virtual extern QBXMLRPReleaseLevel ReleaseLevel { [DispId(9)]get; }

    [DispId(10)]
    public virtual extern short ReleaseNumber { [DispId(10)]get; }

    /// <summary>
    /// This is a method rather than a property because it takes a ticket argument. The SAFEARRAY of
    /// BSTR comes back as a managed string array.
    /// </summary>
    [DispId(11)]
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public virtual extern string[] get_QBXMLVersionsForSession([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    [DispId(12)]
    public virtual extern QBXMLRPConnectionType ConnectionType { [DispId(12)]get; }

    /// <summary>
    /// Like ProcessRequest, this hands back the raw pointer. Its prefixed counterpart returns a
    /// string instead.
    /// </summary>
    [DispId(13)]
    public virtual extern IntPtr ProcessSubscription([In, MarshalAs(UnmanagedType.BStr)] string inputRequest);

    [DispId(14)]
    public virtual extern string[] QBXMLVersionsForSubscription { [DispId(14)][return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]get; }

    /// <summary>
    /// The signature extends OpenConnection's with connPref, sent as the int value of
    /// QBXMLRPConnectionType; for example, 1 means localQBD.
    /// </summary>
    [DispId(15)]
    public virtual extern void OpenConnection2([In, MarshalAs(UnmanagedType.BStr)] string appID, [In, MarshalAs(UnmanagedType.BStr)] string appName, [In] QBXMLRPConnectionType connPref);

    /// <summary>
    /// The returned interface pointer is wrapped as an IAuthPreferences object.
    /// </summary>
    [DispId(16)]
    public virtual extern IAuthPreferences AuthPreferences { [DispId(16)][return: MarshalAs(UnmanagedType.Interface)]get; }

    /// <summary>
    /// This begins the prefixed set, which has no DispIds. Here the BSTR result is converted to a
    /// managed string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string IRequestProcessor3_ProcessRequest([In, MarshalAs(UnmanagedType.BStr)] string ticket, [In, MarshalAs(UnmanagedType.BStr)] string inputRequest);

    public virtual extern void IRequestProcessor3_OpenConnection([In, MarshalAs(UnmanagedType.BStr)] string appID, [In, MarshalAs(UnmanagedType.BStr)] string appName);

    public virtual extern void IRequestProcessor3_CloseConnection();

    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string IRequestProcessor3_BeginSession([In, MarshalAs(UnmanagedType.BStr)] string qbFileName, [In] QBFileMode reqFileMode);

    public virtual extern void IRequestProcessor3_EndSession([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string IRequestProcessor3_GetCurrentCompanyFileName([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    public virtual extern short IRequestProcessor3_MajorVersion { get; }

    public virtual extern short IRequestProcessor3_MinorVersion { get; }

    public virtual extern QBXMLRPReleaseLevel IRequestProcessor3_ReleaseLevel { get; }

    public virtual extern short IRequestProcessor3_ReleaseNumber { get; }

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public virtual extern string[] IRequestProcessor3_get_QBXMLVersionsForSession([In, MarshalAs(UnmanagedType.BStr)] string ticket);

    public virtual extern QBXMLRPConnectionType IRequestProcessor3_ConnectionType { get; }

    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string IRequestProcessor3_ProcessSubscription([In, MarshalAs(UnmanagedType.BStr)] string inputRequest);

    /// <summary>
    /// The getter converts the SAFEARRAY of BSTR into a string array, as the DispId 14 property
    /// does.
    /// </summary>
    public virtual extern string[] IRequestProcessor3_QBXMLVersionsForSubscription { [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] get; }
}
