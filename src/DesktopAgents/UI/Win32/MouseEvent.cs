namespace DesktopAgents.UI.Win32;

/// <summary>
/// A mouse event seen by the low-level hook, in screen coordinates. Clicked is true for a button
/// press.
/// </summary>
internal class MouseEvent
{
    public MouseEvent(bool clicked, int x, int y)
    {
        Clicked = clicked;
        X = x;
        Y = y;
    }

    public bool Clicked { get; }
    public int X { get; }
    public int Y { get; }
}
