/*
 * Wraps a creatable COM class, identified by its Guid attribute, in a managed type whose members
 * have no managed bodies: every call is forwarded by the runtime to the native object. Strings
 * cross the boundary as BSTRs, and string arrays as SAFEARRAYs of BSTR, so callers work with
 * ordinary .NET strings and arrays. BeginSession returns a string, and the members with a ticket
 * parameter take a string, which is how a session value is carried from one call to the next.
 * Nothing in managed code checks the order of calls, so any order the native object requires is
 * not enforced here. The IRequestProcessor4_ and IRequestProcessor3_ members repeat most of the
 * unprefixed set and differ mainly in how request results are marshaled.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Interop.QBXMLRP2;

/// <summary>
/// QBXML request processor.
/// </summary>
[Guid("71F531F5-8E67-4A7A-9161-15733FFC3206")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[SuppressUnmanagedCodeSecurity]
[ComImport]
public class RequestProcessor3Class : IRequestProcessor5, IRequestProcessor4, IRequestProcessor3, RequestProcessor3
{
    /// <summary>
    /// The result is marshaled as a native-sized integer, not as a string, so the caller receives a
    /// raw IntPtr and must interpret or free it. The IRequestProcessor4_ and IRequestProcessor3_
    /// versions return a managed string instead.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SysInt)]
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual IntPtr ProcessRequest([In][MarshalAs(UnmanagedType.BStr)] string ticket, [In][MarshalAs(UnmanagedType.BStr)] string inputRequest);


    /// <summary>
    /// Both arguments go in as BSTRs. Under the runtime's usual HRESULT translation, a failing
    /// native call surfaces as an exception rather than a return code.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void OpenConnection([In][MarshalAs(UnmanagedType.BStr)] string appID, [In][MarshalAs(UnmanagedType.BStr)] string appName);

    [DispId(3)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void CloseConnection();

    /// <summary>
    /// The returned BSTR becomes a managed string. This is the value the ticket parameters of
    /// ProcessRequest, EndSession, GetCurrentCompanyFileName and get_QBXMLVersionsForSession
    /// accept.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(4)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string BeginSession([In][MarshalAs(UnmanagedType.BStr)] string qbFileName, [In] QBFileMode reqFileMode);

    /// <summary>
    /// Takes the same ticket string that the other session-scoped calls use.
    /// </summary>
    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void EndSession([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(6)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string GetCurrentCompanyFileName([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    /// <summary>
    /// A read-only 16-bit value from the native object; MinorVersion and ReleaseNumber are the same
    /// width.
    /// </summary>
    [DispId(7)]
    extern public virtual short MajorVersion
    {
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    [DispId(8)]
    extern public virtual short MinorVersion
    {
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// A read-only value returned as the QBXMLRPReleaseLevel enum. Its numeric value is whatever
    /// the native side reports, even if that value has no named member.
    /// </summary>
    [DispId(9)]
    extern public virtual QBXMLRPReleaseLevel ReleaseLevel
    {
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    [DispId(10)]
    extern public virtual short ReleaseNumber
    {
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// Declared as a method rather than a property because it takes the ticket argument. The
    /// SAFEARRAY of BSTR is converted into a new managed string array on each call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    [DispId(11)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string[] get_QBXMLVersionsForSession([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    /// <summary>
    /// Read-only. Its type matches the connPref argument that OpenConnection2 accepts.
    /// </summary>
    [DispId(12)]
    extern public virtual QBXMLRPConnectionType ConnectionType
    {
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// Takes no ticket, unlike ProcessRequest. Like ProcessRequest, it returns a native-sized
    /// integer rather than a marshaled string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SysInt)]
    [DispId(13)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual IntPtr ProcessSubscription([In][MarshalAs(UnmanagedType.BStr)] string inputRequest);

    /// <summary>
    /// A read-only property whose getter converts a SAFEARRAY of BSTR into a managed string array.
    /// </summary>
    [DispId(14)]
    extern public virtual string[] QBXMLVersionsForSubscription
    {
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// Same as OpenConnection, plus a third argument of type QBXMLRPConnectionType that passes the
    /// caller's connection preference.
    /// </summary>
    [DispId(15)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void OpenConnection2([In][MarshalAs(UnmanagedType.BStr)] string appID, [In][MarshalAs(UnmanagedType.BStr)] string appName, [In] QBXMLRPConnectionType connPref);

    /// <summary>
    /// Its DispId is 17 although it is declared before the DispId 16 member. Dispatch IDs come from
    /// the attributes, not from declaration order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(17)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string GetQBLastError();

    /// <summary>
    /// The getter marshals a COM interface pointer and hands back a runtime wrapper typed as
    /// IAuthPreferences.
    /// </summary>
    [DispId(16)]
    extern public virtual IAuthPreferences AuthPreferences
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// Unlike the unprefixed ProcessRequest, the result is marshaled as a BSTR, so the caller gets
    /// a managed string and has nothing to free.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor4_ProcessRequest([In][MarshalAs(UnmanagedType.BStr)] string ticket, [In][MarshalAs(UnmanagedType.BStr)] string inputRequest);

    /// <summary>
    /// Carries no DispId attribute, as with every prefixed member.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void IRequestProcessor4_OpenConnection([In][MarshalAs(UnmanagedType.BStr)] string appID, [In][MarshalAs(UnmanagedType.BStr)] string appName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void IRequestProcessor4_CloseConnection();

    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor4_BeginSession([In][MarshalAs(UnmanagedType.BStr)] string qbFileName, [In] QBFileMode reqFileMode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void IRequestProcessor4_EndSession([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor4_GetCurrentCompanyFileName([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    extern public virtual short IRequestProcessor4_MajorVersion
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    extern public virtual short IRequestProcessor4_MinorVersion
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    extern public virtual QBXMLRPReleaseLevel IRequestProcessor4_ReleaseLevel
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    extern public virtual short IRequestProcessor4_ReleaseNumber
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string[] IRequestProcessor4_get_QBXMLVersionsForSession([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    extern public virtual QBXMLRPConnectionType IRequestProcessor4_ConnectionType
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// Returns the subscription result as a managed string, where the unprefixed
    /// ProcessSubscription returns a native-sized integer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor4_ProcessSubscription([In][MarshalAs(UnmanagedType.BStr)] string inputRequest);

    /// <summary>
    /// Converts a SAFEARRAY of BSTR into a managed string array, as the unprefixed property does.
    /// </summary>
    extern public virtual string[] IRequestProcessor4_QBXMLVersionsForSubscription
    {
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// Has the same parameters as OpenConnection2, including the connection preference.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void IRequestProcessor4_OpenConnection2([In][MarshalAs(UnmanagedType.BStr)] string appID, [In][MarshalAs(UnmanagedType.BStr)] string appName, [In] QBXMLRPConnectionType connPref);

    /// <summary>
    /// Marshals its result as a COM interface and exposes it as IAuthPreferences.
    /// </summary>
    extern public virtual IAuthPreferences IRequestProcessor4_AuthPreferences
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// The IRequestProcessor3_ set stops at QBXMLVersionsForSubscription. It has no
    /// OpenConnection2, AuthPreferences or GetQBLastError counterparts, so code using only these
    /// members cannot reach those features.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor3_ProcessRequest([In][MarshalAs(UnmanagedType.BStr)] string ticket, [In][MarshalAs(UnmanagedType.BStr)] string inputRequest);

    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void IRequestProcessor3_OpenConnection([In][MarshalAs(UnmanagedType.BStr)] string appID, [In][MarshalAs(UnmanagedType.BStr)] string appName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void IRequestProcessor3_CloseConnection();

    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor3_BeginSession([In][MarshalAs(UnmanagedType.BStr)] string qbFileName, [In] QBFileMode reqFileMode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual void IRequestProcessor3_EndSession([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor3_GetCurrentCompanyFileName([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    extern public virtual short IRequestProcessor3_MajorVersion
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    extern public virtual short IRequestProcessor3_MinorVersion
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    extern public virtual QBXMLRPReleaseLevel IRequestProcessor3_ReleaseLevel
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    extern public virtual short IRequestProcessor3_ReleaseNumber
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string[] IRequestProcessor3_get_QBXMLVersionsForSession([In][MarshalAs(UnmanagedType.BStr)] string ticket);

    extern public virtual QBXMLRPConnectionType IRequestProcessor3_ConnectionType
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }

    /// <summary>
    /// Returns a managed string, matching IRequestProcessor4_ProcessSubscription rather than the
    /// unprefixed IntPtr form.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    extern public virtual string IRequestProcessor3_ProcessSubscription([In][MarshalAs(UnmanagedType.BStr)] string inputRequest);

    /// <summary>
    /// This is the last declared member. Its getter turns a SAFEARRAY of BSTR into a managed string
    /// array.
    /// </summary>
    extern public virtual string[] IRequestProcessor3_QBXMLVersionsForSubscription
    {
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }
}
