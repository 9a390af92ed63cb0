using System.Drawing;

namespace DesktopAgents.UI;

/// <summary>
/// Content of the status icon's popup: its size in pixels and how it draws itself.
/// </summary>
public interface INotification
{
    int Width { get; }
    int Height { get; }

    void Render(IntPtr hwnd, Graphics graphics);
}
