using System;
using System.Runtime.InteropServices;
using MSG = DesktopAgents.UI.Win32.MSG;

namespace DesktopAgents.WinApi
{
    class User32
    {
        // User32.dll API calls
        [DllImport("user32.dll")]
        internal static extern IntPtr DispatchMessage([In] ref MSG lpmsg);

        /// <summary>
        /// Blocks until a message arrives and returns 0 on WM_QUIT, which ends the loop, and -1 on an error.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int GetMessage(out MSG lpMsg,
          IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        /// <summary>
        /// Posts to a thread's queue rather than a window, so the target thread must own a queue.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern Boolean PostThreadMessage(uint idThread,
          uint Msg, UIntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern Boolean TranslateMessage([In] ref MSG lpMsg);
    }
}
