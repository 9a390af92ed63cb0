/*
 * Shows a modal Win32 popup with an optional logo, a title label, optional radio options and
 * dialog buttons, and returns the clicked button id and the chosen radio id. Open validates the
 * ids and registers a window class with a GUID-based name. The window procedure for that class is
 * a closure over Open's local choice variables. Open then creates a topmost popup centred on the
 * monitor and pumps its own message loop until a button click sets done. AddContent builds the
 * child controls on the first activation, and DrawLogo redraws the logo on each paint. Afterwards
 * the window, the class, the class-name string, the logo and the static-control brush are released
 * in that order.
 */
namespace DesktopAgents.UI.Win32;

using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.Drawing.Drawing2D;
using global::System.Reflection;
using global::System.Runtime.InteropServices;
using global::System.Text;
using DesktopAgents.UI;
using Serilog;
using Strongbox.Services.Implementation;

public class ModalDialog : ServiceBase, IModalDialog
{
    /// <summary>
    /// Height of a control row, including margin space between.
    /// </summary>
    public const int RowHeight = 30;

    /// <summary>
    /// Spacing between logo and dialog buttons.
    /// </summary>
    public const int Margin = 15;

    /// <summary>
    /// Logo image width.
    /// </summary>
    public const int LogoWidth = 381;

    /// <summary>
    /// Logo image height.
    /// </summary>
    public const int LogoHeight = 41;

    /// <summary>
    /// Label height.
    /// </summary>
    public const int LabelHeight = 50;

    /// <summary>
    /// Gets the native window handle for this executable.
    /// </summary>
    protected internal nint HInstance { get; private set; } = Marshal.GetHINSTANCE(typeof(StatusIcon).Module);

    public ModalDialog(ILogger? logger = null) : base(logger)
    {
    }

    /// <summary>
    /// Returns int.MaxValue as buttonChoice when the loop ends without a button click. The radio
    /// part is -1 when options is empty; otherwise it is the last clicked radio id, or the starting
    /// choice if none was clicked.
    /// </summary>
    public (int buttonChoice, int radioOptionChoice) Open(string windowTitle, DialogButton[] buttons, int selectedOption,
        RadioOptionChoice[] options, string? logoPath = null)
    {
        var logger = Logger.ForContext("MethodName", nameof(Open));

        if (buttons.Length < 1)
            throw new ArgumentOutOfRangeException(nameof(buttons), "Must provide at least one button.");

        // Exactly one radio option is rejected; zero options, or two or more, are accepted.
        if (options.Length == 1)
            throw new ArgumentOutOfRangeException(nameof(options),
                "Must provide at least two radio options or none.");

        // These ids double as Win32 control ids, so the WM_COMMAND wParam is matched against these
        // arrays to tell a button click from a radio click.
        var buttonOptionIds = buttons.Select(b => b.Id).ToArray();
        var radioOptionsIds = options.Select(o => o.Id).ToArray();

        // ensure unique identifiers for return routing.
        var combinedIds = buttonOptionIds.Concat(radioOptionsIds).ToArray();

        // For example, button ids {1, 2} and option ids {2, 3} give 4 ids but only 3 distinct
        // ones, so this throws.
        if (combinedIds.Distinct().Count() != combinedIds.Length)
            throw new ArgumentOutOfRangeException(
                "The set of integer ids for buttons and options must be distinct.");

        // int.MaxValue is returned if uninterrupted
        var buttonChoice = int.MaxValue;

        int radioOptionChoice;
        // An unknown selectedOption falls back to the first option, which AddContent then checks.
        if (options.Any(o => o.Id == selectedOption))
            radioOptionChoice = selectedOption;
        else if (options.Length > 0)
        {
            logger.Warning(
                "The 'selectedOption' with id={radioOptionId} was not found in 'options'. Defaulting to the first option instead.",
                selectedOption);
            radioOptionChoice = options[0].Id;
        }
        else
            radioOptionChoice = -1;

        // A missing or unloadable logo file is only logged; the dialog then opens without a logo,
        // and the PAINT case falls through to default handling.
        Image? logoImage = null;
        if (logoPath != null)
        {
            if (!File.Exists(logoPath))
            {
                logger.Warning("No logo image found at {filePath}.", logoPath);
            }
            else
            {
                try
                {
                    logoImage = Image.FromFile(logoPath);
                }
                catch (Exception ex)
                {
                    logger.Warning(ex, "Failed to load the logo image from {filePath}.", logoPath);
                }
            }
        }

        var windowDimensions = GetDialogDimensions(buttons, options);
        // These locals are captured by the window procedure, so clicks handled inside
        // DispatchMessage update them directly, and the loop below sees done change.
        var done = false;
        var contentAdded = false;
        // One brush paints every static control and is deleted with the window.
        var staticBackground = Gdi32.CreateSolidBrush(0xFFFFFF); // white background

        // Win32 holds only the function pointer made from this delegate, so the delegate must stay
        // reachable while the window exists; the GC.KeepAlive at the end serves that.
        WndProc wndProc = (
            hWnd,
            msg,
            wParam,
            lParam) =>
        {
            switch ((WM)msg)
            {
                case WM.COMMAND:
                    // Dialog button ids are checked before radio ids; setting done ends the
                    // message loop once the current dispatch returns.
                    if (WParamIsIn(wParam, buttonOptionIds, out var newOption))
                    {
                        buttonChoice = newOption;
                        done = true;

                        // Clean up window directly, else needless lag until the dialog is closed via loop exit.
                        User32.ShowWindow(hWnd, ShowWindowCommands.Hide);

                        return IntPtr.Zero;
                    }

                    // Radio clicks only record the id; the BS_AUTORADIOBUTTON style moves the
                    // check mark itself.
                    if (WParamIsIn(wParam, radioOptionsIds, out var newRadioOption))
                    {
                        radioOptionChoice = newRadioOption;
                        return IntPtr.Zero;
                    }

                    break;
                case WM.CTLCOLORSTATIC:
                    // Returning the white brush makes static controls, such as the title label,
                    // paint on white to match the class background.
                    return staticBackground;
                case WM.ACTIVATE:
                    // WM_ACTIVATE can arrive more than once, but the child controls are created only
                    // the first time, with the radio choice that Open settled on.
                    if (!contentAdded) AddContent(hWnd, windowTitle, windowDimensions, buttons, radioOptionChoice, options);
                    contentAdded = true;
                    return IntPtr.Zero;
                case WM.CREATE: break;
                case WM.PAINT:
                    if (logoImage != null)
                    {
                        // The default handler erases the background and validates the update
                        // region first, so the logo drawn after it stays.
                        var painted = User32.DefWindowProc(hWnd, msg, wParam, lParam);
                        DrawLogo(logoImage, hWnd);
                        return painted;
                    }

                    break;
                case WM.DESTROY: return User32.DefWindowProc(hWnd, msg, wParam, lParam);
                default: return User32.DefWindowProc(hWnd, msg, wParam, lParam);
            }

            // Reached by a break from COMMAND with an unmatched id, from CREATE, and from PAINT
            // when there is no logo.
            return User32.DefWindowProc(hWnd, msg, wParam, lParam);
        };

        // Register window class
        var tries = 0;
        // Declared outside the loop so that the code after it uses the name, pointer and class
        // from the last attempt.
        Guid newClassGuid;
        IntPtr newClassPointer;
        WNDCLASSEX newClass;
        // Retries with a fresh GUID class name, up to 50 attempts in total, while RegisterClassEx
        // returns 0.
        do
        {
            tries++;
            newClassGuid = Guid.NewGuid();
            newClassPointer = Marshal.StringToHGlobalUni(newClassGuid.ToString());
            newClass = WNDCLASSEX.Create();
            // Every window of this class routes its messages into the wndProc closure above.
            newClass.lpfnWndProc = Marshal.GetFunctionPointerForDelegate(wndProc);
            newClass.lpszClassName = newClassPointer;
            newClass.style = WindowClassStyles.CS_HREDRAW | WindowClassStyles.CS_VREDRAW;
            newClass.cbClsExtra = 0;
            newClass.cbWndExtra = 0;
            newClass.hInstance = HInstance;
            newClass.hCursor = User32.LoadCursor(IntPtr.Zero, CursorResource.IDC_ARROW);
            newClass.hbrBackground = Gdi32.CreateSolidBrush(0xFFFFFF); // white background
        } while (User32.RegisterClassEx(in newClass) == 0 && tries < 50);

        // retrieve class pointer
        if (!User32.GetClassInfoEx(HInstance, newClass.lpszClassName, out var newClassInfoEx))
        {
            // A failure here is only logged; window creation still proceeds with the same class
            // name pointer.
            var error = GetLastError();
            logger.Error("Unable to get window class info for newly created window class due to an error: {@error}",
                error);
        }

        // Create window
        var hwnd = User32.CreateWindowEx(
            WindowStylesEx.WS_EX_DLGMODALFRAME | WindowStylesEx.WS_EX_TOPMOST,
            newClassPointer,
            IntPtr.Zero,
            WindowStyles.WS_POPUP,
            0,
            0,
            0,
            0,
            GetMainWindowHandle(),
            IntPtr.Zero,
            HInstance,
            IntPtr.Zero);

        // position and dimensions
        TryGetLogicalScreenSize(hwnd, out var logicalHeight, out var logicalWidth);
        // Centres using the monitor's right and bottom edges. For example, on a 1920x1080 monitor
        // with two options (height 226, width 421), the left edge is 960 - 210 = 750 and the top
        // is 540 - 113 = 427. Showing and activating the window here triggers AddContent through
        // WM_ACTIVATE.
        User32.SetWindowPos(
            hwnd,
            IntPtr.Zero,
            logicalWidth / 2 - windowDimensions.width / 2,
            logicalHeight / 2 - windowDimensions.height / 2,
            windowDimensions.width,
            windowDimensions.height,
            SetWindowPosFlags.ShowWindow);

        // Message loop
        do
        {
            // A result of 0 (WM_QUIT) or -1 (error) ends the loop even without a button click,
            // leaving buttonChoice at int.MaxValue.
            var result = User32.GetMessage(out var msg, hwnd, 0, 0);

            if (result <= 0)
                break;

            // DispatchMessage calls wndProc, which may set done before the loop condition is
            // tested.
            User32.TranslateMessage(ref msg);
            User32.DispatchMessage(ref msg);
        } while (!done);

        // cleanup
        if (!User32.DestroyWindow(hwnd))
        {
            var error = GetLastError();
            logger.Error("Failed to destroy dialog window due to an error: {@error}", error);
        }

        // UnregisterClass fails while a window of the class still exists, so it must come after
        // DestroyWindow.
        if (!User32.UnregisterClass(newClassPointer, HInstance))
        {
            var error = GetLastError();
            logger.Error("Failed to unregister dialog window class due to an error: {@error}", error);
        }

        // Freed only after unregistering, because UnregisterClass still reads the class name
        // through this pointer.
        Marshal.FreeHGlobal(newClassPointer);

        // keep variables alive until the window is gone
        GC.KeepAlive(wndProc);
        GC.KeepAlive(windowTitle);
        GC.KeepAlive(buttons);
        GC.KeepAlive(buttonOptionIds);
        GC.KeepAlive(selectedOption);
        GC.KeepAlive(radioOptionsIds);
        GC.KeepAlive(options);
        GC.KeepAlive(logoPath);
        GC.KeepAlive(logoImage);
        GC.KeepAlive(windowDimensions);

        // Disposed only after the window is destroyed, since PAINT handling reads logoImage until
        // then.
        logoImage?.Dispose();
        Gdi32.DeleteObject(staticBackground);

        return (buttonChoice, radioOptionChoice);
    }

    /// <summary>
    /// Opens without radio options and discards the radio part of the result, which is -1.
    /// </summary>
    public int Open(string windowTitle, DialogButton[] buttons, string? logoPath = null)
    {
        var r = Open(windowTitle, buttons, -1, Array.Empty<RadioOptionChoice>(), logoPath);
        return r.buttonChoice;
    }

    /// <summary>
    /// Reads the last error recorded by the marshaller, so it must run right after the failing
    /// call; the code is converted into its system message text.
    /// </summary>
    private static (int error, string description) GetLastError()
    {
        var exception = new Win32Exception(Marshal.GetLastWin32Error());
        return (exception.NativeErrorCode, exception.Message);
    }

    /// <summary>
    /// Process.MainWindowHandle is zero when the process has no visible main window, which leaves
    /// the dialog without an owner.
    /// </summary>
    private static IntPtr GetMainWindowHandle()
    {
        var process = Process.GetCurrentProcess();
        return process.MainWindowHandle;
    }

    /// <summary>
    /// Lays out controls top to bottom, advancing nextRowHeight per row. Radio buttons get their
    /// option id as control id, and dialog buttons get their button id, which is how WM_COMMAND
    /// routes clicks back to Open.
    /// </summary>
    private void AddContent(IntPtr windowHandle, string windowTitle, (int height, int width) windowDimensions,
        DialogButton[] buttons, int selectedOption, RadioOptionChoice[] options)
    {
        var controlProperties =
            WindowStyles.WS_CHILD | WindowStyles.WS_VISIBLE;

        // Starts below the logo, which DrawLogo places from y 15 to y 56 (Margin + LogoHeight).
        var nextRowHeight = 71;

        // title as label
        var title = User32.CreateWindowExW(WindowStylesEx.WS_EX_NONE, "STATIC", null, controlProperties,
            Margin,
            nextRowHeight + 5, windowDimensions.width - RowHeight, LabelHeight, windowHandle, IntPtr.Zero,
            HInstance,
            IntPtr.Zero);

        User32.SetWindowText(title, windowTitle);
        User32.ShowWindow(title, ShowWindowCommands.Show);
        nextRowHeight += RowHeight;

        // Adds a 5-pixel gap between the title and the radio group, only when the group exists.
        if (options.Length > 0) nextRowHeight += 5;

        // radio buttons
        for (var i = 0; i < options.Length; i++)
        {
            var o = options[i];
            var radioButton = User32.CreateWindowExW(WindowStylesEx.WS_EX_NONE, "BUTTON", o.Label,
                // grouping is required for radio buttons to function if writing my own message loop.
                // otherwise the DefWindowProc and DefDialogProc handles grouping behavior.
                // https://stackoverflow.com/a/3745721/7254915
                (i == 0
                    ? WindowStyles.WS_GROUP
                    : WindowStyles.WS_NONE) | controlProperties | WindowStyles.BS_AUTORADIOBUTTON,
                Margin, nextRowHeight, windowDimensions.width - RowHeight, RowHeight, windowHandle, o.Id,
                HInstance,
                IntPtr.Zero);

            // Open guarantees selectedOption is one of the option ids when options exist, and ids
            // are distinct, so exactly one radio starts checked. PostMessage queues the check
            // until the loop dispatches it.
            if (o.Id == selectedOption)
                User32.PostMessage(radioButton, (uint)WM.BM_SETCHECK, 1, IntPtr.Zero); // BST_CHECKED

            nextRowHeight += RowHeight;
        }

        // A 20-pixel gap separates the last content row from the dialog buttons.
        nextRowHeight += 20;

        // dialog buttons
        var nextRightButtonLeft = windowDimensions.width - Margin;
        var nextLeftButtonLeft = Margin;
        // Right-aligned buttons stack leftwards from the right margin, and others stack rightwards
        // from the left margin. For example, with width 421, two right-aligned 100-wide buttons
        // land at x 306 and 191, and a left-aligned 80-wide button lands at x 15, with the next
        // left position at 110.
        for (var i = 0; i < buttons.Length; i++)
        {
            var buttonOption = buttons[i];

            // Decremented only for right-aligned buttons, so the others don't shift them.
            if (buttonOption.Alignment.HasFlag(DialogButtonAlignment.Right))
                nextRightButtonLeft -= buttonOption.Width;

            var nextButtonLeft = buttonOption.Alignment.HasFlag(DialogButtonAlignment.Right)
                ? nextRightButtonLeft
                : nextLeftButtonLeft;

            // buttons
            var button = User32.CreateWindowExW(WindowStylesEx.WS_EX_NONE, "BUTTON", null,
                WindowStyles.WS_CHILD | WindowStyles.WS_GROUP | WindowStyles.WS_VISIBLE,
                nextButtonLeft,
                nextRowHeight, buttonOption.Width, RowHeight, windowHandle, buttonOption.Id,
                HInstance,
                IntPtr.Zero);

            // The button text is set after creation, because the label argument above is null.
            User32.SetWindowText(button, buttonOption.Label);

            if (buttonOption.Alignment.HasFlag(DialogButtonAlignment.Right))
                nextRightButtonLeft -= Margin;
            else
                nextLeftButtonLeft += buttonOption.Width + Margin;
        }
    }

    /// <summary>
    /// Stretches the logo to 381x41 at x 0, y 15, whatever the image's own size.
    /// </summary>
    private void DrawLogo(Image logo, IntPtr hWnd)
    {
        // Disposed when drawn, so each paint releases its device context.
        using var g = Graphics.FromHwnd(hWnd);
        g.SmoothingMode = SmoothingMode.HighQuality;
        g.DrawImage(logo, 0, Margin, LogoWidth, LogoHeight);
        g.Flush();
    }

    /// <summary>
    /// Height grows by RowHeight per radio option plus one row for the buttons. For example, two
    /// options give 30*3 + 50 + 41 + 45 = 226. Width is fixed at 421.
    /// </summary>
    private (int height, int width) GetDialogDimensions(DialogButton[] buttonOptions, RadioOptionChoice[] radioOptions)
    {
        var rows = radioOptions.Length;

        var height = (RowHeight * (rows + 1)) + LabelHeight + LogoHeight + 45;
        var width = 421; // constant, must fit both rows of buttons

        return (height, width);
    }

    /// <summary>
    /// Both outputs stay 0 unless GetMonitorInfo succeeds. The return value reports only whether a
    /// monitor handle was found, and Open ignores it. MONITOR_DEFAULTTOPRIMARY falls back to the
    /// primary monitor for the still zero-sized window.
    /// </summary>
    private bool TryGetLogicalScreenSize(IntPtr windowHandle, out int logicalHeight, out int logicalWidth)
    {
        logicalHeight = 0;
        logicalWidth = 0;
        var logger = Logger.ForContext("MethodName", nameof(TryGetLogicalScreenSize));
        var hMonitor = User32.MonitorFromWindow(windowHandle, MonitorFromWindowFlags.MONITOR_DEFAULTTOPRIMARY);

        if (hMonitor == IntPtr.Zero)
        {
            logger.Warning("Failed to get monitor handle for screen size.");
            return false;
        }

        // GetMonitorInfo requires cbSize to be set before the call; it also tells the function to
        // fill the extended structure.
        var monitorInfo = new MONITORINFOEX {cbSize = Marshal.SizeOf<MONITORINFOEX>()};

        if (User32.GetMonitorInfo(hMonitor, ref monitorInfo))
        {
            logicalHeight = monitorInfo.rcMonitor.bottom;
            logicalWidth = monitorInfo.rcMonitor.right;
        }

        return true;
    }

    /// <summary>
    /// Compares the whole wParam, so only notifications whose high word is zero, such as a
    /// BN_CLICKED button click, match a control id.
    /// </summary>
    private bool WParamIsIn(IntPtr wParam, int[] options, out int option)
    {
        var valueAsInt32 = wParam.ToInt32();

        if (options.Contains(valueAsInt32))
        {
            option = valueAsInt32;
            return true;
        }

        // On a miss, int.MaxValue matches the no-click sentinel that Open uses.
        option = int.MaxValue;
        return false;
    }
}
