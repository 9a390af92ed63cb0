using System.Runtime.InteropServices;

namespace DesktopAgents.UI.Win32;

/// <summary>
/// gdi32.dll functions used for window backgrounds.
/// </summary>
internal static class Gdi32
{
    /// <summary>
    /// crColor is a COLORREF, 0x00BBGGRR.
    /// </summary>
    [DllImport("gdi32.dll")]
    internal static extern IntPtr CreateSolidBrush(uint crColor);

    [DllImport("gdi32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool DeleteObject(IntPtr hObject);
}
