using System;
using System.Runtime.InteropServices;

namespace DesktopAgents.WinApi
{
    public static class ConsoleUtil
    {
        /// <summary>
        /// True when the process has a console window, i.e. output written to the console can be seen.
        /// </summary>
        public static bool ConsoleIsAttached() => GetConsoleWindow() != IntPtr.Zero;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();
    }
}
