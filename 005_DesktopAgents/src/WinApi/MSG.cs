using System;
using System.Runtime.InteropServices;

namespace DesktopAgents.WinApi
{
    /// <summary>
    /// A thread message as GetMessage fills it in; pt is the cursor position in screen coordinates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MSG
    {
        public IntPtr hwnd;
        public uint message;
        public IntPtr wParam;
        public IntPtr lParam;
        public uint time;
        public DesktopAgents.UI.Win32.POINT pt;
    }
}
