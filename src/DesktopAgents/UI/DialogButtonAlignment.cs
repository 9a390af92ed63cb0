namespace DesktopAgents.UI;

/// <summary>
/// Right-aligned buttons fill from the dialog's right edge; the others from its left margin.
/// </summary>
[Flags]
public enum DialogButtonAlignment
{
    Middle = 1,
    Right = 2,
}
