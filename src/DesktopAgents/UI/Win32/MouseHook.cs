using System.Runtime.InteropServices;

namespace DesktopAgents.UI.Win32;

internal delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);

/// <summary>
/// WH_MOUSE_LL hook. The system calls the procedure on the installing thread through its message
/// loop, and the event is always passed on to the next hook.
/// </summary>
internal class MouseHook : IMouseHook
{
    private const int WH_MOUSE_LL = 14;

    bool IMouseHook.TryHookLowLevelMouseEvents(Action<MouseEvent> callback, out WindowsHook hook)
    {
        LowLevelMouseProc proc = (nCode, wParam, lParam) =>
        {
            if (nCode >= 0)
            {
                var data = Marshal.PtrToStructure<MSLLHOOKSTRUCT>(lParam);
                var message = (WM)(uint)wParam.ToInt64();
                callback(new MouseEvent(message == WM.LBUTTONDOWN || message == WM.RBUTTONDOWN, data.pt.X, data.pt.Y));
            }

            return User32.CallNextHookEx(IntPtr.Zero, nCode, wParam, lParam);
        };

        var handle = User32.SetWindowsHookEx(WH_MOUSE_LL, proc, Marshal.GetHINSTANCE(typeof(MouseHook).Module), 0);
        hook = handle == IntPtr.Zero ? null : new WindowsHook(handle, proc);
        return hook != null;
    }
}
