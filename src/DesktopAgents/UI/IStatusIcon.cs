namespace DesktopAgents.UI;

/// <summary>
/// The tray icon: its image, tooltip, popup notification and right-click menu. Dispose removes it.
/// </summary>
public interface IStatusIcon : IDisposable
{
    IReadOnlyCollection<ContextMenuOption> MenuOptions { get; }
    bool MenuEnabled { get; set; }

    /// <summary>
    /// Returns the id the option's click handler receives and RemoveMenuOption takes.
    /// </summary>
    int AddMenuOption(string label, Action<int, string> onClick, int? sortOrder = null);
    void RemoveMenuOption(int id);
    void EnsureAdded();
    void Remove();
    void SetIconPath(string iconPath);
    void SetNotification(INotification notification, bool visible = false);
    void SetTooltip(string tooltip);
    void Update();
}
