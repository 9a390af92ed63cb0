using System.Runtime.InteropServices;

namespace DesktopAgents.UI.Win32;

/// <summary>
/// shell32.dll functions for the notification area icon and the taskbar position.
/// </summary>
internal static class Shell32
{
    [DllImport("shell32.dll", EntryPoint = "Shell_NotifyIconW", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool Shell_NotifyIcon(NotifyIconMessage dwMessage, ref NOTIFYICONDATA lpData);

    /// <summary>
    /// Returns a message-dependent value; for ABM_GETTASKBARPOS (5) zero means failure.
    /// </summary>
    [DllImport("shell32.dll")]
    internal static extern IntPtr SHAppBarMessage(uint dwMessage, ref APPBARDATA pData);
}
