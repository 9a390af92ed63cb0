using System;
using DesktopAgents.UI;
using Serilog;
using Strongbox.Services.Implementation;

namespace DesktopAgents.UI.Win32;

/// <summary>
/// Thin wrappers over the native message box, owned by no window, so each one is topmost and forced
/// to the foreground.
/// </summary>
public class MessageBox : ServiceBase, IMessageBox
{
    public MessageBox(ILogger? logger = null) : base(logger)
    {
    }

    /// <summary>
    /// Values match the native IDOK..IDNO return codes, so a result can be compared directly after
    /// casting to int.
    /// </summary>
    public enum Button : uint
    {
        OK = 0x00000001,
        Cancel = 0x00000002,
        Abort = 0x00000003,
        Retry = 0x00000004,
        Ignore = 0x00000005,
        Yes = 0x00000006,
        No = 0x00000007,
        None = 0x00000008, // None of the button's were shown.
    }

    /// <summary>
    /// Flags combine by OR: one button set, one icon, one modality and the extra window options.
    /// </summary>
    private enum Flags : uint
    {
        MB_OK = 0x00000000, // The message box contains one push button: OK. This is the default.
        MB_OKCANCEL = 0x00000001, // The message box contains two push buttons: OK and Cancel.
        MB_YESNO = 0x00000004, // The message box contains two push buttons: Yes and No.

        MB_ICON_HAND = 0x00000010, // A stop-sign icon appears in the message box.
        MB_ICON_QUESTION = 0x00000020, // A question-mark icon appears in the message box.
        MB_ICON_EXCLAMATION = 0x00000030, // An exclamation-point icon appears in the message box.
        MB_ICON_INFORMATION = 0x00000040, // An icon consisting of a lowercase letter i in a circle appears in the message box.

        MB_APPLMODAL = 0x00000000, // The user must respond to the message box before continuing work in the window identified by the hWnd parameter. However, the user can move to the windows of other applications and work in those windows.
        MB_SYSTEMMODAL = 0x00001000, // Same as MB_APPLMODAL except that the message box has the WS_EX_TOPMOST style. Use system-modal message boxes to notify the user of serious, potentially damaging errors that require immediate attention (for example, running out of memory). This flag has no effect on the user's ability to interact with windows other than those associated with hWnd.
        MB_TASKMODAL = 0x00002000, // Same as MB_APPLMODAL except that all the top-level windows belonging to the current task are disabled if the hWnd parameter is NULL. Use this flag when the calling application or library does not have a window handle available but still needs to prevent input to other windows in the current application without suspending other applications.

        MB_TOPMOST = 0x00040000, // The message box is created with the WS_EX_TOPMOST window style.
        MB_SETFOREGROUND = 0x00010000, // The message box becomes the foreground window. Internally, Windows calls the SetForegroundWindow function for the message box.
        Defaults = MB_OK | MB_TOPMOST | MB_SETFOREGROUND,
    }

    /// <summary>
    /// Returns the raw native result; with only an OK button that is OK unless the call fails,
    /// which yields 0.
    /// </summary>
    public int Error(string text, string title)
    {
        Logger
            .ForContext("MethodName", nameof(Error))
            .Information("Showing error message Title={title} and Message={message}", title, text);

        // MB_OK | MB_ICON_HAND | MB_TOPMOST | MB_SETFOREGROUND
        return User32.MessageBox(IntPtr.Zero, text, title, (uint)(Flags.Defaults | Flags.MB_ICON_HAND));
    }

    /// <summary>
    /// The result is discarded since an OK-only box has no choice to report.
    /// </summary>
    public void Information(string text, string title)
    {
        Logger
            .ForContext("MethodName", nameof(Information))
            .Information("Showing information message Title={title} and Message={message}", title, text);

        // MB_OK | MB_ICON_INFORMATION | MB_TOPMOST | MB_SETFOREGROUND
        User32.MessageBox(IntPtr.Zero, text, title, (uint)(Flags.Defaults | Flags.MB_ICON_INFORMATION));
    }

    /// <summary>
    /// Closing the box or pressing Escape returns Cancel, so anything other than OK counts as
    /// false.
    /// </summary>
    public bool QuestionOkCancel(string text, string title)
    {
        Logger
            .ForContext("MethodName", nameof(QuestionOkCancel))
            .Information("Prompting with Ok/Cancel. Title={title} and Message={message}", title, text);

        // MB_OKCANCEL | MB_ICON_QUESTION | MB_TOPMOST | MB_SETFOREGROUND
        var messageBoxResult = User32.MessageBox(IntPtr.Zero, text, title, (uint)(Flags.Defaults | Flags.MB_OKCANCEL | Flags.MB_ICON_QUESTION));

        // A failed call returns 0, which also maps to false.
        return messageBoxResult == (int)Button.OK;
    }

    /// <summary>
    /// Only an explicit Yes gives true; any other result, including failure, is false.
    /// </summary>
    public bool QuestionYesNo(string text, string title)
    {
        Logger
            .ForContext("MethodName", nameof(QuestionYesNo))
            .Information("Prompting with Yes/No. Title={title} and Message={message}", title, text);

        // MB_YESNO | MB_ICON_QUESTION | MB_TOPMOST | MB_SETFOREGROUND
        var messageBoxResult = User32.MessageBox(IntPtr.Zero, text, title, (uint)(Flags.Defaults | Flags.MB_YESNO | Flags.MB_ICON_QUESTION));

        return messageBoxResult == (int)Button.Yes;
    }

    /// <summary>
    /// Same as Error except the icon.
    /// </summary>
    public int Warning(string text, string title)
    {
        Logger
            .ForContext("MethodName", nameof(Warning))
            .Information("Showing warning message Title={title} and Message={message}", title, text);

        // MB_OK | MB_ICON_EXCLAMATION | MB_TOPMOST | MB_SETFOREGROUND
        return User32.MessageBox(IntPtr.Zero, text, title, (uint)(Flags.Defaults | Flags.MB_ICON_EXCLAMATION));
    }
}
