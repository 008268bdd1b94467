/*
 * Tracks open WinUIEx windows in a static list and maps an element's XamlRoot back to its window
 * or rasterization scale. It also resolves AppWindows and picks the app's local folder. The
 * disable and enable pair switches the close, minimize and maximize controls across three layers:
 * the Win32 system menu, the window style bits, and the AppWindow presenter with a Closing-event
 * handler. Disabling saves the pre-change style per handle and registers one Closing handler per
 * window. Enabling restores and forgets that style and clears the handler's flag instead of
 * detaching it. All state is static and unlocked.
 */
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage;
using WinRT.Interop;
using WinUIEx;

namespace Evtavo.Helpers
{
    public class WindowHelper
    {
        /// <summary>
        /// TrackWindow adds entries, and each window's own Closed event removes them, so the list
        /// holds windows that have not yet closed. Lookups scan it in insertion order.
        /// </summary>
        private static List<WindowEx> _activewindow = new List<WindowEx>();

        /// <summary>
        /// GWL_STYLE selects the style field for Get/SetWindowLong. Only the minimize and maximize
        /// bits are ever cleared; the system-menu bit is declared but not used.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;
        private const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// Combined for SetWindowPos so that position, size and z-order stay as they are and only
        /// the frame is recalculated after a style change.
        /// </summary>
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_FRAMECHANGED = 0x0020;

        /// <summary>
        /// The disable and enable paths pass the literals 1 and 0, which equal MF_GRAYED and
        /// MF_ENABLED here.
        /// </summary>
        private const uint MF_BYCOMMAND = 0x0000;
        private const uint MF_ENABLED = 0x0000;
        private const uint MF_GRAYED = 0x0001;
        private const uint MF_DISABLED = 0x0002;

        /// <summary>
        /// Holds each handle's style from before its first disable. The entry is removed when
        /// EnableSystemMenuItems restores it, so repeated disables keep the first original.
        /// </summary>
        private static Dictionary<IntPtr, int> _originalWindowStyles = new Dictionary<IntPtr, int>();
        /// <summary>
        /// Holds one Closing handler per window, plus the flag that handler reads when a close is
        /// attempted. The handler stays subscribed, so enabling only sets the flag to false.
        /// </summary>
        private static Dictionary<Microsoft.UI.Xaml.Window, (TypedEventHandler<AppWindow, AppWindowClosingEventArgs> Handler, bool IsDisabled)> _appWindowClosingHandlers = new Dictionary<Microsoft.UI.Xaml.Window, (TypedEventHandler<AppWindow, AppWindowClosingEventArgs> Handler, bool IsDisabled)>();

        /// <summary>
        /// New windows get an acrylic backdrop and are tracked at once, so GetWindowForElement and
        /// IsWindowStillActive recognise them.
        /// </summary>
        public static WindowEx CreateWindow()
        {
            WindowEx window = new WindowEx
            {
                SystemBackdrop = new DesktopAcrylicBackdrop()
            };
            TrackWindow(window);
            return window;
        }

        /// <summary>
        /// Each call attaches its own Closed handler and adds one entry. Tracking the same window
        /// twice lists it twice, and the two handlers each remove one copy on close.
        /// </summary>
        public static void TrackWindow(WindowEx window)
        {
            window.Closed += (sender, args) =>
            {
                _activewindow.Remove(window);
            };
            _activewindow.Add(window);
        }

        /// <summary>
        /// Goes from the XAML window to its HWND, then to a WindowId, then to the AppWindow.
        /// GetAppWindowFromHandle runs the same chain starting from an HWND.
        /// </summary>
        public static AppWindow GetAppWindow(WindowEx window)
        {
            var hWnd = WindowNative.GetWindowHandle(window);
            var winuiId = Win32Interop.GetWindowIdFromWindow(hWnd);
            return AppWindow.GetFromWindowId(winuiId);
        }

        public static AppWindow GetAppWindowFromHandle(IntPtr hWnd)
        {
            var winuiId = Win32Interop.GetWindowIdFromWindow(hWnd);
            return AppWindow.GetFromWindowId(winuiId);
        }

        /// <summary>
        /// Compares the element's XamlRoot by reference with each tracked window's content root. An
        /// element outside a visual tree (null XamlRoot) or inside an untracked window gives null.
        /// </summary>
        public static WindowEx GetWindowForElement(UIElement element)
        {
            if (element.XamlRoot != null)
            {
                foreach (var window in _activewindow)
                {
                    if (element.XamlRoot == window.Content.XamlRoot)
                    {
                        return window;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the element's own root scale only when that root belongs to a tracked window.
        /// Otherwise it returns 0.0, so a zero result means no tracked window matched.
        /// </summary>
        public static double GetRasterizationScaleForElement(UIElement element)
        {
            if (element.XamlRoot != null)
            {
                foreach (var window in _activewindow)
                {
                    if (element.XamlRoot == window.Content.XamlRoot)
                    {
                        return element.XamlRoot.RasterizationScale;
                    }
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Calling GetSystemMenu with bRevert false returns the window's current menu for
        /// modification rather than resetting it to the default.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// Uses the 32-bit Get/SetWindowLong forms with int values, which matches the int styles
        /// stored in _originalWindowStyles.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);


        /// <summary>
        /// Exposes the live list itself, so callers see later additions and removals and can change
        /// its contents.
        /// </summary>
        public static List<WindowEx> ActiveWindows => _activewindow;

        /// <summary>
        /// Unpackaged runs use the executable's folder, and MSIX-packaged runs use
        /// ApplicationData's LocalFolder. The folder lookup runs on a thread-pool task and is
        /// waited on with .Result, so the caller blocks and any failure arrives wrapped in an
        /// AggregateException.
        /// </summary>
        public static StorageFolder GetAppLocalFolder()
        {
            StorageFolder appFolder;

            if (!RuntimeHelper.IsMSIX)
            {
                appFolder = Task.Run(async () =>
                {
                    return await Windows.Storage.StorageFolder.GetFolderFromPathAsync(AppContext.BaseDirectory);
                }).Result;
            }
            else
            {
                appFolder = Windows.Storage.ApplicationData.Current.LocalFolder;
            }
            return appFolder;
        }

        /// <summary>
        /// Checks membership by reference and returns false once the window's Closed event has
        /// removed it.
        /// </summary>
        public static bool IsWindowStillActive(WindowEx window)
        {
            return _activewindow.Contains(window);
        }

        /// <summary>
        /// 窗口的系统菜单选项
        /// </summary>
        /// <param name="window"></param>
        /// <param name="disableClose"></param>
        /// <param name="disableMinimize"></param>
        /// <param name="disableMaximize"></param>
        public static void DisableSystemMenuItems(Microsoft.UI.Xaml.Window window, bool disableClose = true, bool disableMinimize = true, bool disableMaximize = true)
        {
            // Applies each layer in turn. Any exception is written to debug output and swallowed,
            // so a failure partway leaves the earlier layers already changed.
            try
            {
                var hWnd = WindowNative.GetWindowHandle(window);

                // Get system menu handle
                var hMenu = GetSystemMenu(hWnd, false);
                // A zero menu handle skips only the menu graying; the style and AppWindow steps
                // still run.
                if (hMenu != IntPtr.Zero)
                {
                    // 标准系统菜单项的ID
                    const uint SC_CLOSE = 0xF060;    // 61536 // 关闭按钮
                    const uint SC_MINIMIZE = 0xF020; // 61472 // 最小化按钮
                    const uint SC_MAXIMIZE = 0xF030; // 61488 // 最大化按钮

                    // Each flag grays only its own command. Passing false leaves that item in
                    // whatever state it already had rather than enabling it.
                    if (disableClose)
                        EnableMenuItem(hMenu, SC_CLOSE, 1); // 1 表示 MF_GRAYED

                    if (disableMinimize)
                        EnableMenuItem(hMenu, SC_MINIMIZE, 1);

                    if (disableMaximize)
                        EnableMenuItem(hMenu, SC_MAXIMIZE, 1);
                }

                // Get current window style
                int currentStyle = GetWindowLong(hWnd, GWL_STYLE);

                // Store original style if not already stored
                if (!_originalWindowStyles.ContainsKey(hWnd))
                {
                    // Only the first disable records the style, so a second disable cannot
                    // overwrite the saved original with an already stripped style.
                    _originalWindowStyles[hWnd] = currentStyle;
                }

                // Remove minimize and maximize styles
                if (disableMinimize)
                {
                    // Close has no style bit here. A call that only disables close therefore
                    // writes back the unchanged style and still forces a frame refresh.
                    currentStyle &= ~WS_MINIMIZEBOX; // Remove minimize button style
                }
                if (disableMaximize)
                {
                    currentStyle &= ~WS_MAXIMIZEBOX; // Remove maximize button style
                }
                // Apply the modified style
                SetWindowLong(hWnd, GWL_STYLE, currentStyle);

                // Force window to redraw its frame
                SetWindowPos(hWnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);

                // Also disable in the modern AppWindow API if needed
                var appWindow = GetAppWindowFromHandle(hWnd);
                // If no AppWindow is found for the handle, the presenter and Closing steps are
                // skipped.
                if (appWindow != null)
                {
                    // Modern API approach for title bar customization
                    var presenter = appWindow.Presenter as OverlappedPresenter;
                    // Only an OverlappedPresenter exposes these switches; any other presenter type
                    // leaves the minimize and maximize settings unchanged.
                    if (presenter != null)
                    {
                        if (disableMinimize)
                            presenter.IsMinimizable = false;

                        if (disableMaximize)
                            presenter.IsMaximizable = false;
                    }

                    // For close button, we can try to intercept closing event
                    if (disableClose && !_appWindowClosingHandlers.ContainsKey(window))
                    {
                        // Looks the flag up when a close is attempted instead of capturing it, so
                        // later calls can toggle blocking without subscribing again.
                        var handler = new TypedEventHandler<AppWindow, AppWindowClosingEventArgs>((s, args) =>
                        {
                            if (_appWindowClosingHandlers.TryGetValue(window, out var info) && info.IsDisabled)
                            {
                                args.Cancel = true;
                            }
                        });

                        appWindow.Closing += handler;
                        // Stored with the flag set to true, so the next close attempt on this
                        // window is cancelled.
                        _appWindowClosingHandlers[window] = (handler, true);
                    }
                    else if (disableClose && _appWindowClosingHandlers.ContainsKey(window))
                    {
                        // 更新状态为禁用
                        var info = _appWindowClosingHandlers[window];
                        // Keeps the existing handler and only sets the flag, so the Closing event
                        // never gets a second subscription.
                        _appWindowClosingHandlers[window] = (info.Handler, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches errors from every step and does not rethrow.
                System.Diagnostics.Debug.WriteLine(ex);
            }
        }


        /// <summary>
        /// Each flag re-enables only its own menu item and presenter switch. However, the saved
        /// style is restored in full, and then dropped, whichever flags are passed.
        /// </summary>
        public static void EnableSystemMenuItems(Microsoft.UI.Xaml.Window window, bool enableClose = true, bool enableMinimize = true, bool enableMaximize = true)
        {
            try
            {
                var hWnd = WindowNative.GetWindowHandle(window);

                // Get system menu handle
                var hMenu = GetSystemMenu(hWnd, false);
                if (hMenu != IntPtr.Zero)
                {
                    // 标准系统菜单项的ID
                    const uint SC_CLOSE = 0xF060;    // 61536 // 关闭按钮
                    const uint SC_MINIMIZE = 0xF020; // 61472 // 最小化按钮
                    const uint SC_MAXIMIZE = 0xF030; // 61488 // 最大化按钮

                    // Items are set to enabled even if they were never disabled.
                    if (enableClose)
                        EnableMenuItem(hMenu, SC_CLOSE, 0); // 0 表示 MF_ENABLED

                    if (enableMinimize)
                        EnableMenuItem(hMenu, SC_MINIMIZE, 0);

                    if (enableMaximize)
                        EnableMenuItem(hMenu, SC_MAXIMIZE, 0);
                }

                // Restore original window style
                if (_originalWindowStyles.TryGetValue(hWnd, out int originalStyle))
                {
                    // Apply the original style
                    SetWindowLong(hWnd, GWL_STYLE, originalStyle);

                    // Force window to redraw its frame
                    SetWindowPos(hWnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);

                    // Remove from dictionary as we've restored the style
                    _originalWindowStyles.Remove(hWnd);
                }

                // Also enable in the modern AppWindow API
                var appWindow = GetAppWindowFromHandle(hWnd);
                // The close flag is cleared only when an earlier disable registered a handler;
                // without one, nothing was blocking the close.
                if (appWindow != null)
                {
                    // Modern API approach for title bar customization
                    var presenter = appWindow.Presenter as OverlappedPresenter;
                    if (presenter != null)
                    {
                        if (enableMinimize)
                            presenter.IsMinimizable = true;

                        if (enableMaximize)
                            presenter.IsMaximizable = true;
                    }

                    // For close button, update the closing event handler state
                    if (enableClose && _appWindowClosingHandlers.TryGetValue(window, out var handlerInfo))
                    {
                        // 更新状态为启用
                        _appWindowClosingHandlers[window] = (handlerInfo.Handler, false);
                    }
                }

                // Logs the flags that were requested, not which changes actually took effect.
                System.Diagnostics.Debug.WriteLine($"Re-enabled system menu items - Close: {enableClose}, Minimize: {enableMinimize}, Maximize: {enableMaximize}");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
        }
    }
}
