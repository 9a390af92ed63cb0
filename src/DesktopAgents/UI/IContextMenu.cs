namespace DesktopAgents.UI;

/// <summary>
/// A popup menu shown at the cursor; the chosen option's id comes back to the owner window.
/// </summary>
public interface IContextMenu
{
    void Show(IEnumerable<ContextMenuOption> menuOptions);
}
