using System.Runtime.InteropServices;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// The interface QuickBooks calls on the subscribed CLSID to deliver an event as qbXML
    /// (QBSDKEVENTLib.IQBEventCallback, from the type library QuickBooks registers).
    /// </summary>
    [ComImport]
    [Guid("A3A4E33E-E747-48CF-947B-93FDE67FF72F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IQBEventCallback
    {
        void inform([MarshalAs(UnmanagedType.BStr)] string eventXML);
    }
}
