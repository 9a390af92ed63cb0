namespace DesktopAgents.UI.Win32;

/// <summary>
/// Window messages handled by the tray and dialog window procedures.
/// </summary>
internal enum WM : uint
{
    CREATE = 0x0001,
    DESTROY = 0x0002,
    ACTIVATE = 0x0006,
    PAINT = 0x000F,
    CLOSE = 0x0010,
    BM_SETCHECK = 0x00F1,
    COMMAND = 0x0111,
    CTLCOLORSTATIC = 0x0138,
    LBUTTONDOWN = 0x0201,
    RBUTTONDOWN = 0x0204,
}

/// <summary>
/// Window styles, plus the button style BS_AUTORADIOBUTTON that the radio controls combine with them.
/// </summary>
[Flags]
internal enum WindowStyles : uint
{
    WS_NONE = 0x00000000,
    BS_AUTORADIOBUTTON = 0x00000009,
    WS_GROUP = 0x00020000,
    WS_VISIBLE = 0x10000000,
    WS_CHILD = 0x40000000,
    WS_POPUP = 0x80000000,
    WS_POPUPWINDOW = 0x80880000,
}

[Flags]
internal enum WindowStylesEx : uint
{
    WS_EX_NONE = 0x00000000,
    WS_EX_DLGMODALFRAME = 0x00000001,
    WS_EX_TOPMOST = 0x00000008,
    WS_EX_TOOLWINDOW = 0x00000080,
}

[Flags]
internal enum WindowClassStyles : uint
{
    CS_VREDRAW = 0x0001,
    CS_HREDRAW = 0x0002,
}

[Flags]
internal enum SetWindowPosFlags : uint
{
    IgnoreResize = 0x0001, // SWP_NOSIZE
    IgnoreMove = 0x0002, // SWP_NOMOVE
    ShowWindow = 0x0040, // SWP_SHOWWINDOW
    DoNotChangeOwnerZOrder = 0x0200, // SWP_NOOWNERZORDER
}

internal enum ShowWindowCommands
{
    Hide = 0,
    Normal = 1,
    Show = 5,
}

[Flags]
internal enum MenuFlags : uint
{
    MF_STRING = 0x00000000,
}

[Flags]
internal enum TPM_FLAGS : uint
{
    /// <summary>
    /// TPM_LEFTALIGN | TPM_TOPALIGN | TPM_LEFTBUTTON, without TPM_RETURNCMD, so the choice arrives
    /// as WM_COMMAND.
    /// </summary>
    Default = 0x0000,
}

internal enum NotifyIconMessage : uint
{
    NIM_ADD = 0x00000000,
    NIM_MODIFY = 0x00000001,
    NIM_DELETE = 0x00000002,
}

[Flags]
internal enum NotifyIconFlags : uint
{
    NIF_MESSAGE = 0x00000001,
    NIF_ICON = 0x00000002,
    NIF_TIP = 0x00000004,
    NIF_SHOWTIP = 0x00000080,
}

[Flags]
internal enum NotifyIconInfoFlags : uint
{
    NIIF_NOSOUND = 0x00000010,
}

internal enum ImageType : uint
{
    IMAGE_ICON = 1,
}

[Flags]
internal enum LoadImageFlags : uint
{
    LR_LOADFROMFILE = 0x00000010,
}

/// <summary>
/// System cursor resource ids (IDC_*), passed as MAKEINTRESOURCE.
/// </summary>
internal enum CursorResource : uint
{
    IDC_ARROW = 32512,
}

internal enum MonitorFromWindowFlags : uint
{
    MONITOR_DEFAULTTOPRIMARY = 0x00000001,
}

internal enum EnumDisplaySettings
{
    ENUM_CURRENT_SETTINGS = -1,
}
