/*
 * Declares managed views of native COM types so .NET code can call them: one creatable class for
 * authorization preferences and four dual interfaces for preferences and request processing. No
 * member has a managed body, so every call goes into the native object. Early-bound calls use
 * vtable slots, and late-bound calls go by DispId through IDispatch. Strings cross as BSTRs and
 * string arrays as SAFEARRAYs of BSTR, while ProcessRequest and ProcessSubscription return a raw
 * pointer-sized integer. Vtable slots follow declaration order, so each derived interface repeats
 * its base's members first, and member order and DispIds must stay as they are.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;


namespace Interop.QBXMLRP2;

/// <summary>
/// Constructing this class with new asks COM to create the object registered under the Guid above.
/// ClassInterfaceType.None stops the runtime from generating an extra class interface, so callers
/// reach the object only through the interfaces it lists.
/// </summary>
[SuppressUnmanagedCodeSecurity]
[Guid("3A61350B-7F27-46C4-847E-1089C4C3321B")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComImport]
public class AuthPreferencesClass : IAuthPreferences2, IAuthPreferences, AuthPreferences
{
    [DispId(2)]
    public virtual extern bool GetIsReadOnly([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(6)]
    public virtual extern QBXMLRPPersonalDataPrefType GetPersonalDataPref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(4)]
    public virtual extern QBXMLRPUnattendedModePrefType GetUnattendedModePref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    /// <summary>
    /// The IAuthPreferences_ prefixed members match the seven unprefixed getters and setters one
    /// for one and take the same arguments, but they carry no DispId.
    /// </summary>
    public virtual extern bool IAuthPreferences_GetIsReadOnly([MarshalAs(UnmanagedType.BStr), In] string ticket);

    public virtual extern QBXMLRPPersonalDataPrefType IAuthPreferences_GetPersonalDataPref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    public virtual extern QBXMLRPUnattendedModePrefType IAuthPreferences_GetUnattendedModePref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    public virtual extern void IAuthPreferences_PutIsReadOnly([In] bool isReadOnly);

    public virtual extern void IAuthPreferences_PutPersonalDataPref([In] QBXMLRPPersonalDataPrefType personalDataPref);

    public virtual extern void IAuthPreferences_PutUnattendedModePref([In] QBXMLRPUnattendedModePrefType unattendedModePref);

    public virtual extern bool IAuthPreferences_WasAuthPreferencesObeyed([MarshalAs(UnmanagedType.BStr), In] string ticket);

    /// <summary>
    /// This is the only member in this class with no IAuthPreferences counterpart. The int is
    /// passed through unchanged, so the native object alone gives its bits meaning.
    /// </summary>
    [DispId(8)]
    public virtual extern void PutAuthFlags([In] int authFlags);

    [DispId(3)]
    public virtual extern void PutIsReadOnly([In] bool isReadOnly);

    [DispId(7)]
    public virtual extern void PutPersonalDataPref([In] QBXMLRPPersonalDataPrefType personalDataPref);

    [DispId(5)]
    public virtual extern void PutUnattendedModePref([In] QBXMLRPUnattendedModePrefType unattendedModePref);

    [DispId(1)]
    public virtual extern bool WasAuthPreferencesObeyed([MarshalAs(UnmanagedType.BStr), In] string ticket);
}

/// <summary>
/// The DispIds 1 to 7 serve IDispatch callers, while vtable slots follow the declaration order
/// here. Inserting or reordering members shifts every later slot.
/// </summary>
[SuppressUnmanagedCodeSecurity]
[Guid("4277578A-9687-4EBC-8586-1CA4759B17C3")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[ComImport]
public interface IAuthPreferences
{
    /// <summary>
    /// Each ticket is sent as a BSTR and marked In, so nothing is copied back into the managed
    /// string.
    /// </summary>
    [DispId(1)]
    bool WasAuthPreferencesObeyed([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(2)]
    bool GetIsReadOnly([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(3)]
    void PutIsReadOnly([In] bool isReadOnly);

    [DispId(4)]
    QBXMLRPUnattendedModePrefType GetUnattendedModePref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(5)]
    void PutUnattendedModePref([In] QBXMLRPUnattendedModePrefType unattendedModePref);

    [DispId(6)]
    QBXMLRPPersonalDataPrefType GetPersonalDataPref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(7)]
    void PutPersonalDataPref([In] QBXMLRPPersonalDataPrefType personalDataPref);
}

/// <summary>
/// All seven IAuthPreferences members are redeclared with new, in the same order and with the same
/// DispIds, before PutAuthFlags. A ComImport interface does not inherit its base's vtable slots, so
/// removing these copies would put PutAuthFlags in the first slot and break early-bound calls.
/// </summary>
[SuppressUnmanagedCodeSecurity]
[Guid("F810CC1A-151E-48A8-84C9-3F6978FB699C")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[ComImport]
public interface IAuthPreferences2 : IAuthPreferences
{
    [DispId(1)]
    new bool WasAuthPreferencesObeyed([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(2)]
    new bool GetIsReadOnly([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(3)]
    new void PutIsReadOnly([In] bool isReadOnly);

    [DispId(4)]
    new QBXMLRPUnattendedModePrefType GetUnattendedModePref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(5)]
    new void PutUnattendedModePref([In] QBXMLRPUnattendedModePrefType unattendedModePref);

    [DispId(6)]
    new QBXMLRPPersonalDataPrefType GetPersonalDataPref([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(7)]
    new void PutPersonalDataPref([In] QBXMLRPPersonalDataPrefType personalDataPref);

    [DispId(8)]
    void PutAuthFlags([In] int authFlags);
}

[SuppressUnmanagedCodeSecurity]
[Guid("3B635BF7-6DA9-46C8-A1F6-F0C93F10D52F")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[ComImport]
public interface IRequestProcessor3
{
    /// <summary>
    /// No marshalling is applied to the result, so the caller gets a plain pointer-sized value.
    /// Whatever that value refers to is neither converted nor released by this declaration.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SysInt)]
    [DispId(1)]
    IntPtr ProcessRequest([MarshalAs(UnmanagedType.BStr), In] string ticket, [MarshalAs(UnmanagedType.BStr), In] string inputRequest);

    [DispId(2)]
    void OpenConnection([MarshalAs(UnmanagedType.BStr), In] string appID, [MarshalAs(UnmanagedType.BStr), In] string appName);

    [DispId(3)]
    void CloseConnection();

    /// <summary>
    /// The returned BSTR is turned into a managed string by the marshaller, which then frees the
    /// native copy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(4)]
    string BeginSession([MarshalAs(UnmanagedType.BStr), In] string qbFileName, [In] QBFileMode reqFileMode);

    [DispId(5)]
    void EndSession([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(6)]
    string GetCurrentCompanyFileName([MarshalAs(UnmanagedType.BStr), In] string ticket);

    /// <summary>
    /// Read-only properties repeat the DispId on the getter so that late-bound callers reach the
    /// accessor.
    /// </summary>
    [DispId(7)]
    short MajorVersion { [DispId(7)] get; }

    [DispId(8)]
    short MinorVersion { [DispId(8)] get; }

    [DispId(9)]
    QBXMLRPReleaseLevel ReleaseLevel { [DispId(9)] get; }

    [DispId(10)]
    short ReleaseNumber { [DispId(10)] get; }

    /// <summary>
    /// This is a method rather than a property because it needs the ticket argument, which a C#
    /// non-indexer property cannot take. The SAFEARRAY of BSTR comes back as a string array.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
    [DispId(11)]
    string[] get_QBXMLVersionsForSession([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(12)]
    QBXMLRPConnectionType ConnectionType { [DispId(12)] get; }

    [return: MarshalAs(UnmanagedType.SysInt)]
    [DispId(13)]
    IntPtr ProcessSubscription([MarshalAs(UnmanagedType.BStr), In] string inputRequest);

    /// <summary>
    /// It uses the same array marshalling as get_QBXMLVersionsForSession but takes no argument, so
    /// it can be an ordinary property.
    /// </summary>
    [DispId(14)]
    string[] QBXMLVersionsForSubscription { [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] [DispId(14)] get; }
}

/// <summary>
/// The fourteen IRequestProcessor3 members are repeated with new in their original order so that
/// OpenConnection2 and AuthPreferences occupy the slots after them.
/// </summary>
[SuppressUnmanagedCodeSecurity]
[Guid("8DB91B17-D5A2-41DB-80A7-CC6F1E449A05")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[ComImport]
public interface IRequestProcessor4 : IRequestProcessor3
{
    [return: MarshalAs(UnmanagedType.SysInt)]
    [DispId(1)]
    new IntPtr ProcessRequest([MarshalAs(UnmanagedType.BStr), In] string ticket, [MarshalAs(UnmanagedType.BStr), In] string inputRequest);

    [DispId(2)]
    new void OpenConnection([MarshalAs(UnmanagedType.BStr), In] string appID, [MarshalAs(UnmanagedType.BStr), In] string appName);

    [DispId(3)]
    new void CloseConnection();

    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(4)]
    new string BeginSession([MarshalAs(UnmanagedType.BStr), In] string qbFileName, [In] QBFileMode reqFileMode);

    [DispId(5)]
    new void EndSession([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(6)]
    [return: MarshalAs(UnmanagedType.BStr)]
    new string GetCurrentCompanyFileName([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(7)]
    new short MajorVersion { [DispId(7)] get; }

    [DispId(8)]
    new short MinorVersion { [DispId(8)] get; }

    [DispId(9)]
    new QBXMLRPReleaseLevel ReleaseLevel { [DispId(9)] get; }

    [DispId(10)]
    new short ReleaseNumber { [DispId(10)] get; }

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
    [DispId(11)]
    new string[] get_QBXMLVersionsForSession([MarshalAs(UnmanagedType.BStr), In] string ticket);

    [DispId(12)]
    new QBXMLRPConnectionType ConnectionType { [DispId(12)] get; }

    [DispId(13)]
    [return: MarshalAs(UnmanagedType.SysInt)]
    new IntPtr ProcessSubscription([MarshalAs(UnmanagedType.BStr), In] string inputRequest);

    [DispId(14)]
    new string[] QBXMLVersionsForSubscription { [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] [DispId(14)] get; }

    /// <summary>
    /// This works like OpenConnection with an extra connPref argument of the same
    /// QBXMLRPConnectionType enum that ConnectionType returns.
    /// </summary>
    [DispId(15)]
    void OpenConnection2([MarshalAs(UnmanagedType.BStr), In] string appID, [MarshalAs(UnmanagedType.BStr), In] string appName, [In] QBXMLRPConnectionType connPref);

    /// <summary>
    /// The object comes back as an IAuthPreferences pointer. Reaching PutAuthFlags needs a cast to
    /// IAuthPreferences2, which makes a QueryInterface call that succeeds only if the native object
    /// supports that interface.
    /// </summary>
    [DispId(16)]
    IAuthPreferences AuthPreferences { [return: MarshalAs(UnmanagedType.Interface)] [DispId(16)] get; }
}
