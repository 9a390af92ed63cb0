namespace DesktopAgents.UI.Win32;

/// <summary>
/// An installed Windows hook. Keeps the hook procedure reachable while installed and unhooks it on
/// Dispose.
/// </summary>
internal sealed class WindowsHook : IDisposable
{
    private IntPtr _handle;
    private readonly Delegate _hookProc;

    public WindowsHook(IntPtr handle, Delegate hookProc)
    {
        _handle = handle;
        _hookProc = hookProc;
    }

    public void Dispose()
    {
        if (_handle != IntPtr.Zero)
        {
            User32.UnhookWindowsHookEx(_handle);
            _handle = IntPtr.Zero;
        }

        GC.KeepAlive(_hookProc);
    }
}
