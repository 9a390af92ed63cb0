namespace DesktopAgents.UI.Win32;

/// <summary>
/// Installs a system-wide low-level mouse hook on the calling thread, which must pump messages.
/// </summary>
internal interface IMouseHook
{
    /// <summary>
    /// On success hook removes the hook when disposed; on failure it is null.
    /// </summary>
    bool TryHookLowLevelMouseEvents(Action<MouseEvent> callback, out WindowsHook hook);
}
