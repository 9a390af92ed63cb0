/*
 * Exposes the native call that returns the calling thread's identifier.
 */
using System.Runtime.InteropServices;

namespace DesktopAgents.WinApi
{
    public class Kernel32
    {
        [DllImport("kernel32")]
        public static extern uint GetCurrentThreadId();
    }
}
