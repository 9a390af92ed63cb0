namespace DesktopAgents.UI.Win32;

using global::System.Collections.Generic;
using DesktopAgents.UI;
using Serilog;
using Strongbox.Services.Implementation;

/// <summary>
/// Builds a popup menu at the cursor each time Show is called and destroys it afterwards.
/// </summary>
public class ContextMenu : ServiceBase, IContextMenu
{
    public ContextMenu(nint parentWindowHandle, ILogger? logger = null) : base(logger)
    {
        ParentWindowHandle = parentWindowHandle;
    }

    /// <summary>
    /// This is the native window handle for the main window which the menu will attach to.
    /// </summary>
    public nint ParentWindowHandle { get; set; }
    /// <summary>
    /// Holds the handle of the most recent menu even after it is destroyed.
    /// </summary>
    internal static nint LastHMENU { get; set; }

    public void Show(IEnumerable<ContextMenuOption> menuOptions)
    {
        var cursorPosition = new POINT();
        // The position is captured before building the menu so it opens where the user clicked.
        User32.GetCursorPos(ref cursorPosition);

        var menu = User32.CreatePopupMenu();
        LastHMENU = menu;

        foreach (var option in menuOptions)
        {
            // Option ids become menu command ids, so they reach the parent window as WM_COMMAND
            // identifiers.
            User32.AppendMenu(menu, MenuFlags.MF_STRING, option.Id, option.Label);
        }

        // The parent must be foreground or the popup will not dismiss on an outside click.
        User32.SetForegroundWindow(ParentWindowHandle);

        // Incantation required to have the menu close when clicking away from it.
        User32.SetWindowPos(menu, new IntPtr(-1), 0, 0, 0, 0, SetWindowPosFlags.IgnoreMove | SetWindowPosFlags.IgnoreResize);
        
        var result = new RECT();

        // Blocks until the menu closes; the chosen command is posted to the parent window, not
        // returned here.
        User32.TrackPopupMenu(menu, TPM_FLAGS.Default, cursorPosition.X, cursorPosition.Y, 0, ParentWindowHandle,
            ref result);

        // Destroyed on every path after tracking, so each Show call leaves no menu handle behind.
        User32.DestroyMenu(menu);
    }
}
