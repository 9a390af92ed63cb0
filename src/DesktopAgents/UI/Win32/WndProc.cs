namespace DesktopAgents.UI.Win32;

/// <summary>
/// A window procedure; its function pointer goes into WNDCLASSEX.lpfnWndProc.
/// </summary>
internal delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
