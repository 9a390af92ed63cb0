/*
 * Manages a Windows notification-area icon through a hidden popup window that a dedicated
 * background thread creates and pumps messages for. Public setters change NotifyIconData or the
 * requested-state flags, then call Update, which starts that thread on first use and sends
 * ICON_UPDATE_MESSAGE. The shell add, modify and delete calls, and showing or hiding the
 * notification window, therefore happen inside Window_Proc on the message thread. Shell clicks on
 * the icon arrive as ICON_EVENT_MESSAGE: a left click shows the current notification in a window
 * placed beside the taskbar, and a right click opens a context menu whose choice returns as
 * WM_COMMAND and runs its handler on a new thread. A low-level mouse hook hides the notification
 * when a click lands outside it. Disposal removes the icon, then closes the window so the message
 * loop ends and releases the class, the class-name memory and the hook.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Serilog;
using Strongbox.Services;
using Strongbox.Services.Implementation;

namespace DesktopAgents.UI.Win32
{
    public class StatusIcon : ServiceBase, IStatusIcon
    {
        /// <summary>
        /// Shared by all instances and bumped with Interlocked, so the first icon gets 1 and each
        /// StatusIcon gets its own uID within the process.
        /// </summary>
        internal static int iconIdNext = 0;
        /// <summary>
        /// Starts at -1 so the first Interlocked.Increment yields 0; the counter is static, so menu
        /// ids are unique across all instances.
        /// </summary>
        private static int menuOptionIdNext = -1;
        /// <summary>
        /// Gap in logical pixels between the notification window and the taskbar, or the screen
        /// edges in the fallback case.
        /// </summary>
        public const int MessageWindowMargin = 15;
        public const int NOTIFYICON_VERSION_4 = 4;

        /// <summary>
        /// Uses a real MouseHook; the internal constructor accepts any IMouseHook.
        /// </summary>
        public StatusIcon(ILogger logger = null) : this(new MouseHook(), logger)
        {
        }

        /// <summary>
        /// Set twice by the message thread: once after its window exists, which StartMessageLoop
        /// waits up to 15 s for, and once after its loop ends, which Dispose waits up to 5 s for.
        /// </summary>
        private readonly AutoResetEvent _messageThreadEvent = new AutoResetEvent(false);
        /// <summary>
        /// Filled in by CreateIconData on the message thread, later changed by setters on any
        /// thread, and passed by ref to Shell_NotifyIcon in Window_Proc.
        /// </summary>
        internal NOTIFYICONDATA NotifyIconData;

        /// <summary>
        /// Whether the shell currently holds the icon; _userAdded is the requested state, and
        /// Window_Proc brings the two into line.
        /// </summary>
        private bool _added;
        private INotification _currentNotification;
        /// <summary>
        /// Zero until the first SetWindowPos in HandleNotification.
        /// </summary>
        private int _lastX;
        private int _lastY;
        private Size _lastSize;
        private Thread _messageThread;
        private readonly IMouseHook _mouseHook;
        private WindowsHook _mouseHookHandle;
        /// <summary>
        /// Whether the window is actually shown; _userNotificationVisible is the requested state.
        /// </summary>
        private bool _notificationVisible;
        private bool _started;
        /// <summary>
        /// Guards creation of the message thread in StartMessageLoop.
        /// </summary>
        private readonly object _startLock = new object();

        private bool _userAdded;
        private bool _userNotificationVisible;
        /// <summary>
        /// Kept in a field so the delegate stays reachable while native code holds the function
        /// pointer made from it.
        /// </summary>
        private WndProc _wndProc;

        internal StatusIcon(IMouseHook mouseHook, ILogger logger = null) : base(logger)
        {
            _mouseHook = mouseHook;
        }

        /// <summary>
        /// Runs the same cleanup path as Dispose when the object is finalized without being
        /// disposed.
        /// </summary>
        ~StatusIcon() => Dispose(false);

        IReadOnlyCollection<ContextMenuOption> IStatusIcon.MenuOptions => MenuOptions;

        /// <summary>
        /// Read only when a right click arrives; with false, no context menu is shown.
        /// </summary>
        public bool MenuEnabled { get; set; } = true;
        /// <summary>
        /// Used to register the window class, to create the window and to unregister the class when
        /// the loop ends.
        /// </summary>
        protected internal nint HInstance { get; private set; } = Marshal.GetHINSTANCE(typeof(StatusIcon).Module);
        /// <summary>
        /// Taken once per instance from the shared counter and used as the shell uID.
        /// </summary>
        protected internal int IconId { get; private set; } = Interlocked.Increment(ref iconIdNext);
        /// <summary>
        /// Each instance gets its own GUID-named window class; the unmanaged string is freed by the
        /// message thread after its loop ends.
        /// </summary>
        private nint WindowClassNamePointer { get; } = Marshal.StringToHGlobalUni(Guid.NewGuid().ToString());
        /// <summary>
        /// Replaced whole by AddMenuOption and RemoveMenuOption rather than edited in place.
        /// </summary>
        private List<ContextMenuOption> MenuOptions { get; set; } = new List<ContextMenuOption>();

        public int AddMenuOption(string label, Action<int, string> onClick, int? sortOrder = null)
        {
            int menuOptionId = Interlocked.Increment(ref menuOptionIdNext);
            // A missing sortOrder becomes int.MaxValue, so those options sort after all explicit
            // ones. The list is replaced, never changed, as the message thread may be reading it.
            MenuOptions = MenuOptions.Append(new ContextMenuOption(menuOptionId, label, onClick, sortOrder ?? int.MaxValue)).ToList();
            // OrderBy is stable, so equal sort orders keep insertion order; options added with 5,
            // none and 2 end up ordered 2, 5, then the one with no order.
            MenuOptions = MenuOptions.OrderBy(o => o.SortOrder).ToList();

            return menuOptionId;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records the request; the NIM_ADD, or NIM_MODIFY if already added, happens in
        /// Window_Proc when Update's message arrives.
        /// </summary>
        public void EnsureAdded()
        {
            _userAdded = true;
            Update();
        }

        /// <summary>
        /// Unlike Update, this doesn't start the message loop; NIM_DELETE happens in Window_Proc
        /// only if the icon was added.
        /// </summary>
        public void Remove()
        {
            ILogger logger = Logger.ForContext("MethodName", "Remove");
            try
            {
                _userAdded = false;
                // SendMessage returns only after Window_Proc has handled the message on the
                // message thread.
                User32.SendMessage(NotifyIconData.hwnd, (uint) ActionMessages.ICON_UPDATE_MESSAGE, 0,
                    IntPtr.Zero);
            }
            catch (Exception e)
            {
                logger.Error(e, "An exception occurred when attempting to remove the status icon.");
            }
        }

        public void RemoveMenuOption(int id)
        {
            // An unknown id is ignored.
            ContextMenuOption menuOption = MenuOptions.FirstOrDefault(o => o.Id == id);
            if (menuOption != null)
            {
                // A new list is built for the same reason as in AddMenuOption.
                MenuOptions = MenuOptions.Where(o => o != menuOption).ToList();
            }
        }

        public void SetIconPath(string iconPath)
        {
            ILogger logger = Logger.ForContext("MethodName", "SetIconPath");

            // Both checks throw before hIcon is touched, so a bad path leaves the current icon in
            // place.
            if (string.IsNullOrEmpty(iconPath))
            {
                throw new ArgumentException("iconPath cannot be null or empty.");
            }

            if (!File.Exists(iconPath))
            {
                throw new FileNotFoundException("The path to the icon file was invalid.", iconPath);
            }

            var previousIcon = NotifyIconData.hIcon;
            try
            {
                // A failed load is only logged, and Update still runs. The 16x16 handle is this
                // icon's own, so the one it replaces is destroyed once the tray shows the new one.
                NotifyIconData.hIcon = LoadIcon(iconPath);
            }
            catch (Exception e)
            {
                logger.Error(e, "Failed to load the icon file for the StatusIcon due to an exception.");
            }

            Update();
            // Update's SendMessage is synchronous, so by now the shell has the new handle; if
            // LoadIcon threw, hIcon is unchanged and the equality check keeps the icon in use.
            if (previousIcon != IntPtr.Zero && previousIcon != NotifyIconData.hIcon) User32.DestroyIcon(previousIcon);
        }

        /// <summary>
        /// With visible false only the stored notification changes; nothing reaches the window
        /// until the next Update or tray left click.
        /// </summary>
        public void SetNotification(INotification notification, bool visible = false)
        {
            _currentNotification = notification;
            if (visible)
            {
                _userNotificationVisible = true;
                Update();
            }
        }

        public void SetTooltip(string tooltip)
        {
            // Shown as the hover text, since NIF_TIP and NIF_SHOWTIP are set in CreateIconData.
            NotifyIconData.szTip = tooltip;
            Update();
        }

        /// <summary>
        /// Callable from any thread; the first call can block up to 15 s while the message thread
        /// creates its window, and exceptions are logged, not thrown.
        /// </summary>
        public void Update()
        {
            ILogger logger = Logger.ForContext("MethodName", "Update");
            try
            {
                StartMessageLoop();
                User32.SendMessage(NotifyIconData.hwnd, (uint) ActionMessages.ICON_UPDATE_MESSAGE, 0,
                    IntPtr.Zero);
            }
            catch (Exception e)
            {
                logger.Error(e, "An exception occurred when attempting to update the status icon.");
            }
        }

        /// <summary>
        /// Must run right after the failing Win32 call, before another call can replace the
        /// thread's last-error value.
        /// </summary>
        private static (int code, string message) GetLastError()
        {
            Win32Exception error = new Win32Exception(Marshal.GetLastWin32Error());
            return (error.ErrorCode, error.Message);
        }

        private static IntPtr GetMainWindowHandle() => Process.GetCurrentProcess().MainWindowHandle;

        /// <summary>
        /// Loads the file from disk as a 16x16 icon and returns the new handle.
        /// </summary>
        private static IntPtr LoadIcon(string iconPath) =>
            User32.LoadImage(GetMainWindowHandle(), iconPath, ImageType.IMAGE_ICON, 16,
                16, LoadImageFlags.LR_LOADFROMFILE);

        /// <summary>
        /// Runs on the message thread, because a window's messages are delivered to the thread that
        /// created it and that thread runs the GetMessage loop.
        /// </summary>
        private void CreateIconData()
        {
            IntPtr hWndMain = GetMainWindowHandle();
            _wndProc = Window_Proc;
            WNDCLASSEX wndClass = WNDCLASSEX.Create();
            wndClass.lpfnWndProc = Marshal.GetFunctionPointerForDelegate(_wndProc);
            wndClass.lpszClassName = WindowClassNamePointer;
            wndClass.style = WindowClassStyles.CS_HREDRAW | WindowClassStyles.CS_VREDRAW;
            wndClass.cbClsExtra = 0;
            wndClass.cbWndExtra = 0;
            wndClass.hInstance = HInstance;
            wndClass.hCursor = User32.LoadCursor(IntPtr.Zero, CursorResource.IDC_ARROW);
            wndClass.hbrBackground = Gdi32.CreateSolidBrush(0xb48245);

            // A failed registration is only logged; CreateWindowEx is still attempted.
            if (User32.RegisterClassEx(ref wndClass) == 0)
            {
                (int code, string message) = GetLastError();
                Logger.Error("Failed to register window class due to an error: {@error}", (code, message));
            }

            // WS_EX_TOOLWINDOW keeps the window off the taskbar and WS_EX_TOPMOST keeps it above
            // other windows; it starts at zero size, owned by the process's main window, until
            // SetWindowPos sizes it.
            IntPtr notifyHwnd = User32.CreateWindowEx(
                WindowStylesEx.WS_EX_TOOLWINDOW | WindowStylesEx.WS_EX_TOPMOST,
                WindowClassNamePointer,
                IntPtr.Zero,
                WindowStyles.WS_POPUPWINDOW,
                0,
                0,
                0,
                0,
                hWndMain,
                IntPtr.Zero,
                HInstance,
                IntPtr.Zero);

            // The shell reads cbSize to know which layout of the structure it was given.
            NotifyIconData.cbSize = Marshal.SizeOf(typeof(NOTIFYICONDATA));
            NotifyIconData.hwnd = notifyHwnd;
            NotifyIconData.uID = IconId;
            // The shell reports mouse events on the icon to hwnd as this message, with the event
            // in lParam.
            NotifyIconData.uCallbackMessage = (uint) ActionMessages.ICON_EVENT_MESSAGE;
            // Marks which fields the shell should read: callback message, icon and tooltip, with
            // NIF_SHOWTIP for the tooltip.
            NotifyIconData.uFlags = NotifyIconFlags.NIF_MESSAGE | NotifyIconFlags.NIF_ICON |
                                    NotifyIconFlags.NIF_TIP | NotifyIconFlags.NIF_SHOWTIP;
            NotifyIconData.szInfo = null;
            NotifyIconData.szInfoTitle = null;
            NotifyIconData.dwInfoFlags = NotifyIconInfoFlags.NIIF_NOSOUND;
        }

        /// <summary>
        /// Remove runs first so NIM_DELETE is handled while the window still exists; WM_CLOSE then
        /// leads to WM_DESTROY and PostQuitMessage, ending the loop, and the wait is for the
        /// thread's final signal. All exceptions are swallowed so disposal and finalization never
        /// throw.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                Remove();
                if (_started)
                {
                    User32.SendMessage(NotifyIconData.hwnd, (uint) WM.CLOSE, 0, IntPtr.Zero);
                    _messageThreadEvent.WaitOne(5000);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the message thread from ICON_UPDATE_MESSAGE: it places the window against the
        /// taskbar, moves and shows it only when asked, and repaints it on every call.
        /// </summary>
        private void HandleNotification(INotification notification)
        {
            ILogger logger = Logger.ForContext("MethodName", "HandleNotification");
            if (notification == null)
            {
                return;
            }

            int x;
            int y;
            // Figure out where to put the message window.
            if (TryGetTaskBarCoordinates(out int logicalRight, out int logicalLeft, out int logicalTop,
                out int logicalBottom))
            {
                // A bottom taskbar at (left 0, top 1040, right 1920, bottom 1080) takes the else
                // branch, and being wider than tall counts as bottom; a 300x100 notification goes
                // to x = 1920-15-300 = 1605, y = 1040-15-100 = 925.
                if (logicalLeft == 0 && logicalTop == 0) // screen top-left corner
                {
                    if (logicalRight - logicalLeft < logicalBottom - logicalTop) // docked to the left
                    {
                        x = logicalRight + MessageWindowMargin;
                        y = logicalBottom - MessageWindowMargin - notification.Height;
                    }
                    else // docked to the top
                    {
                        x = logicalRight - MessageWindowMargin - notification.Width;
                        y = logicalBottom + MessageWindowMargin;
                    }
                }
                else
                {
                    if (logicalRight - logicalLeft < logicalBottom - logicalTop) // docked to the right
                    {
                        x = logicalLeft - MessageWindowMargin - notification.Width;
                        y = logicalBottom - MessageWindowMargin - notification.Height;
                    }
                    else // docked to the bottom
                    {
                        x = logicalRight - MessageWindowMargin - notification.Width;
                        y = logicalTop - MessageWindowMargin - notification.Height;
                    }
                }
            }
            else // fall back to the top left of the screen
            {
                logger.Warning(
                    "Failed to get task bar logical coordinates. Falling back to the top left of the screen.");
                x = MessageWindowMargin;
                y = MessageWindowMargin;
            }

            // Without a request the window isn't moved or shown, but it is still painted below.
            if (_userNotificationVisible)
            {
                // The position and size are cached so an unchanged window skips SetWindowPos.
                // _lastX/_lastY are also the bounds used by the outside-click test.
                if (x != _lastX || y != _lastY || _lastSize != new Size(notification.Width, notification.Height))
                {
                    _lastX = x;
                    _lastY = y;
                    _lastSize = new Size(notification.Width, notification.Height);
                    User32.SetWindowPos(NotifyIconData.hwnd, IntPtr.Zero, x, y, notification.Width,
                        notification.Height, SetWindowPosFlags.DoNotChangeOwnerZOrder);
                }

                if (!_notificationVisible)
                {
                    User32.ShowWindow(NotifyIconData.hwnd, ShowWindowCommands.Normal);
                    _notificationVisible = true;
                }
            }

            using Graphics graphics = Graphics.FromHwnd(NotifyIconData.hwnd);
            // The notification draws into an off-screen bitmap, and the finished image is copied
            // to the window's top-left corner in one DrawImage call.
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            using Bitmap img = new Bitmap(_currentNotification.Width, _currentNotification.Height);
            using Graphics gfx = Graphics.FromImage(img);
            gfx.SmoothingMode = SmoothingMode.HighQuality;
            
            notification.Render(NotifyIconData.hwnd, gfx);
            gfx.Flush();
            
            graphics.DrawImage(img, 0, 0);
            graphics.Flush();
        }

        /// <summary>
        /// Called by DispatchMessage and, for SendMessage from other threads, on the message
        /// thread; any exception is logged and the message then goes to DefWindowProc.
        /// </summary>
        private IntPtr Window_Proc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                WM msgCode = (WM) msg;

                switch (msgCode)
                {
                    // PostQuitMessage makes GetMessage return 0, which ends the loop in
                    // StartMessageLoop.
                    case WM.DESTROY:
                        User32.PostQuitMessage(wParam.ToInt32());
                        return IntPtr.Zero;
                    case WM.ACTIVATE:
                    {
                        // A zero wParam means the window is being deactivated, so focus moving
                        // elsewhere hides it and clears the request.
                        if (wParam == IntPtr.Zero)
                        {
                            User32.ShowWindow(hWnd, ShowWindowCommands.Hide);
                            _userNotificationVisible = false;
                        }

                        return User32.DefWindowProc(hWnd, msg, wParam, lParam);
                    }
                    case WM.CLOSE:
                        // Destroying the window sends WM_DESTROY, which ends the message loop.
                        User32.DestroyWindow(hWnd);
                        return IntPtr.Zero;
                    case WM.COMMAND:
                    {
                        int menuOptionId = wParam.ToInt32();
                        Logger.Verbose("The system tray menu option with id={optionId} was clicked.", menuOptionId);
                        // The lookup uses the current MenuOptions list, so an option removed while
                        // the menu was open is logged as not found.
                        ContextMenuOption option = MenuOptions.Where(o => o.Id == menuOptionId).SingleOrDefault();
                        if (option?.OnClick == null)
                        {
                            Logger.Warning(
                                "Received a click for a menu option with id={optionId}, but no such menu option object was found or no click handler.",
                                menuOptionId);
                        }
                        else
                        {
                            Logger.Information("The system tray menu option '{optionLabel}' was selected.",
                                option.Label);
                            // A foreground thread keeps a slow handler off the message loop, and
                            // the process stays alive until the handler returns.
                            new Thread(() =>
                            {
                                try
                                {
                                    option.OnClick(option.Id, option.Label);
                                }
                                catch (Exception e)
                                {
                                    Logger?.Error(e, "The click handler for '{optionLabel}' threw an exception.",
                                        option.Label);
                                }
                            }) {IsBackground = false}.Start();
                           
                        }

                        return User32.DefWindowProc(hWnd, msg, wParam, lParam);
                    }
                    case (WM) ActionMessages.ICON_EVENT_MESSAGE:
                    {
                        // lParam carries the mouse message that happened on the icon.
                        int eventCode = lParam.ToInt32();
                        WM eventMessage = (WM) (uint) eventCode;

                        switch (eventMessage)
                        {
                            case WM.LBUTTONDOWN:
                                if (_currentNotification != null)
                                {
                                    // SetNotification calls Update, whose SendMessage to this
                                    // thread's own window runs this procedure again, now with the
                                    // show request set.
                                    SetNotification(_currentNotification, true);
                                }

                                break;
                            case WM.RBUTTONDOWN:
                                // The menu is shown only when enabled and non-empty.
                                if (MenuEnabled && MenuOptions.Count > 0)
                                {
                                    ContextMenu contextMenu = new ContextMenu(hWnd, Logger);
                                    contextMenu.Show(MenuOptions);
                                }

                                break;
                        }

                        return User32.DefWindowProc(hWnd, msg, wParam, lParam);
                    }
                    case (WM) ActionMessages.ICON_UPDATE_MESSAGE:
                    {
                        // Each update re-sends the icon data: NIM_ADD the first time, NIM_MODIFY
                        // afterwards.
                        if (_userAdded)
                        {
                            if (_added)
                            {
                                Shell32.Shell_NotifyIcon(NotifyIconMessage.NIM_MODIFY, ref NotifyIconData);
                            }
                            else
                            {
                                Shell32.Shell_NotifyIcon(NotifyIconMessage.NIM_ADD, ref NotifyIconData);
                                _added = true;
                            }

                            // && binds tighter than ||, so the window hides when it is shown but
                            // no longer requested, or whenever there is no notification.
                            if (_notificationVisible && !_userNotificationVisible || _currentNotification == null)
                            {
                                User32.ShowWindow(hWnd, ShowWindowCommands.Hide);
                                _notificationVisible = false;
                            }

                            if (_currentNotification != null)
                            {
                                HandleNotification(_currentNotification);
                            }
                        }
                        else if (_added)
                        {
                            // With the icon no longer requested, it is deleted from the shell and
                            // the window is hidden.
                            Shell32.Shell_NotifyIcon(NotifyIconMessage.NIM_DELETE, ref NotifyIconData);
                            _added = false;

                            User32.ShowWindow(hWnd, ShowWindowCommands.Hide);
                            _notificationVisible = false;
                        }

                        // A private message, so it is answered here without DefWindowProc.
                        return IntPtr.Zero;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Warning(e, "An error occrured in the StatusIcon message loop.");
                // drop anything that throws
            }

            return User32.DefWindowProc(hWnd, msg, wParam, lParam);
        }

        /// <summary>
        /// A click outside [_lastX, _lastX+Width] x [_lastY, _lastY+Height] dismisses the
        /// notification; with the window at (1605, 925) and 300x100, a click at (1000, 500) hides
        /// it, while (1700, 950) is inside and ignored.
        /// </summary>
        private void MouseEventCallback(MouseEvent mouseEvent)
        {
            ILogger logger = Logger.ForContext("MethodName", "MouseEventCallback");
            try
            {
                if (mouseEvent.Clicked && _currentNotification != null && _added && _notificationVisible)
                {
                    if (mouseEvent.X < _lastX || mouseEvent.X > _lastX + _currentNotification.Width ||
                        mouseEvent.Y < _lastY || mouseEvent.Y > _lastY + _currentNotification.Height)
                    {
                        _userNotificationVisible = false;
                        User32.SendMessage(NotifyIconData.hwnd, (uint) ActionMessages.ICON_UPDATE_MESSAGE, 0,
                            IntPtr.Zero);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error handling a mouse event.");
            }
        }

        /// <summary>
        /// Double-checked locking so only one caller creates the thread; that caller waits for the
        /// window-created signal, so hwnd is set before Update sends its message.
        /// </summary>
        private void StartMessageLoop()
        {
            if (!_started)
            {
                lock (_startLock)
                {
                    if (!_started)
                    {
                        _messageThread = new Thread(() =>
                        {
                            CreateIconData();

                            _messageThreadEvent.Set();

                            // The hook is installed from this thread, which keeps pumping messages
                            // below; its result isn't read.
                            _mouseHook.TryHookLowLevelMouseEvents(MouseEventCallback, out _mouseHookHandle);

                            int getMessageResult;
                            // GetMessage returns 0 on WM_QUIT and -1 on error, and both end the
                            // loop.
                            while ((getMessageResult = User32.GetMessage(out MSG msg, IntPtr.Zero, 0, 0)) > 0)
                            {
                                User32.TranslateMessage(ref msg);
                                User32.DispatchMessage(ref msg);
                            }

                            // Cleanup runs on this thread after the loop ends; the Set that
                            // follows releases Dispose's wait.
                            User32.UnregisterClass(WindowClassNamePointer, HInstance);
                            Marshal.FreeHGlobal(WindowClassNamePointer);
                            _mouseHookHandle?.Dispose();
                            _messageThreadEvent.Set();
                            _started = false;
                        }) {IsBackground = true};

                        _messageThread.Start();
                        _messageThreadEvent.WaitOne(15000);
                        _started = true;
                    }
                }
            }
        }

        /// <summary>
        /// Scale is the display mode's pixel size divided by the monitor rectangle's size, and
        /// coordinates are divided by it; with 3840 mode pixels over a 2560-wide rect, horzScale is
        /// 1.5, and right = 3840 becomes 2560.
        /// </summary>
        private bool TryConvertToLogicalCoordinates(RECT physicalCoord, out int logicalRight, out int logicalLeft,
            out int logicalTop, out int logicalBottom)
        {
            ILogger logger = Logger.ForContext("MethodName", "TryConvertToLogicalCoordinates");
            // Outputs start as the unscaled values, so they hold something on every return path,
            // including failures.
            logicalRight = physicalCoord.right;
            logicalLeft = physicalCoord.left;
            logicalTop = physicalCoord.top;
            logicalBottom = physicalCoord.bottom;
            try
            {
                // get display scale
                IntPtr monitorHandle = User32.MonitorFromWindow(NotifyIconData.hwnd,
                    MonitorFromWindowFlags.MONITOR_DEFAULTTOPRIMARY);
                if (monitorHandle == IntPtr.Zero)
                {
                    logger.Warning("Failed to get monitor handle for notification window.");
                    return false;
                }

                MONITORINFOEX info = new MONITORINFOEX();
                info.cbSize = Marshal.SizeOf<MONITORINFOEX>();
                if (!User32.GetMonitorInfo(monitorHandle, ref info))
                {
                    logger.Warning("Failed to get monitor info.");
                    return false;
                }

                int monitorWidth = info.rcMonitor.right - info.rcMonitor.left;
                int monitorHeight = info.rcMonitor.bottom - info.rcMonitor.top;

                DEVMODE mode = new DEVMODE();
                mode.dmSize = (short) Marshal.SizeOf<DEVMODE>();
                mode.dmDriverExtra = 0;
                if (!User32.EnumDisplaySettingsA(info.szDevice, EnumDisplaySettings.ENUM_CURRENT_SETTINGS, ref mode))
                {
                    logger.Warning("Failed to get device settings for display.");
                    return false;
                }

                int actualWidth = mode.dmPelsWidth;
                int actualHeight = mode.dmPelsHeight;

                double horzScale = (double) actualWidth / monitorWidth;
                double vertScale = (double) actualHeight / monitorHeight;

                if (horzScale != 1.0 || vertScale != 1.0)
                {
                    logger.Debug("The user's display is being scaled by VerticalScale={vertScale} and HorizontalScale={horzScale}",
                        vertScale, horzScale);
                }

                logicalRight = (int) Math.Round(1.0 / horzScale * physicalCoord.right, 0, MidpointRounding.AwayFromZero);
                logicalLeft = (int) Math.Round(1.0 / horzScale * physicalCoord.left, 0, MidpointRounding.AwayFromZero);
                logicalTop = (int) Math.Round(1.0 / vertScale * physicalCoord.top, 0, MidpointRounding.AwayFromZero);
                logicalBottom =
                    (int) Math.Round(1.0 / vertScale * physicalCoord.bottom, 0, MidpointRounding.AwayFromZero);
                return true;
            }
            catch (Exception e)
            {
                logger.Warning(e, "Failed to get logical coordinates for display.");
            }

            return false;
        }

        /// <summary>
        /// Outputs stay zero on any failure; on success they come from the taskbar rectangle after
        /// scaling.
        /// </summary>
        private bool TryGetTaskBarCoordinates(out int logicalRight, out int logicalLeft, out int logicalTop,
            out int logicalBottom)
        {
            ILogger logger = Logger.ForContext("MethodName", "TryGetTaskBarCoordinates");
            logicalRight = 0;
            logicalLeft = 0;
            logicalTop = 0;
            logicalBottom = 0;
            try
            {
                // Get physical positions (with scale)
                APPBARDATA appBarData = new APPBARDATA();
                appBarData.cbSize = Marshal.SizeOf(typeof(APPBARDATA));
                uint dispositionCode = 5; // get task bar position
                // A zero return is treated as failure; otherwise appBarData.rc holds the taskbar
                // rectangle.
                if (Shell32.SHAppBarMessage(dispositionCode, ref appBarData) == IntPtr.Zero)
                {
                    logger.Warning("Failed to get task bar position via the Win32 API.");
                    return false;
                }

                return TryConvertToLogicalCoordinates(appBarData.rc, out logicalRight, out logicalLeft, out logicalTop,
                    out logicalBottom);
            }
            catch (Exception e)
            {
                logger.Warning(e, "Failed to get task bar coordinates due to an exceptional scenario.");
            }

            return false;
        }

        /// <summary>
        /// Private window messages: ICON_EVENT_MESSAGE is the shell's callback for the icon, and
        /// ICON_UPDATE_MESSAGE is sent by this class to make the message thread apply the requested
        /// state.
        /// </summary>
        internal enum ActionMessages
        {
            ICON_EVENT_MESSAGE = 1025, // WM_USER+1
            ICON_UPDATE_MESSAGE = 1026, // WM_USER+2
        }
    }
}
