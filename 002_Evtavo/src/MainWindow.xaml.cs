/*
 * Builds the main window: it sets the icon, the localized title and the persistence key, creates a
 * tray icon, and applies a Mica backdrop that falls back to acrylic and then to the default
 * colour. Tray events either bring the window forward or supply a one-item exit menu.
 * UninstallTrayIcon sets a flag that makes later tray events do nothing. Theme colour changes
 * arrive off the UI thread and are queued onto the dispatcher captured in the constructor. The
 * exit path asks for confirmation when the content has a XamlRoot, and IsForceExit is set only
 * when the user confirms.
 */
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.ViewManagement;
using WinUIEx;
using Evtavo.Helpers;
using Evtavo.Services;
using System.Runtime.CompilerServices;
using Evtavo.Contracts.Services;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml;
using Path = System.IO.Path;
using ContentDialogResult = Microsoft.UI.Xaml.Controls.ContentDialogResult;
using ContentDialog = Microsoft.UI.Xaml.Controls.ContentDialog;
using Button = Microsoft.UI.Xaml.Controls.Button;
using Microsoft.UI.Xaml.Controls.Primitives;
using SharpCompress.Readers;
using System.Net.Http.Headers;

// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace Evtavo;

/// <summary>
/// An empty window that can be used on its own or navigated to within a Frame.
/// </summary>
public sealed partial class MainWindow : WindowEx {
    /// <summary>
    /// Captured in the constructor on the UI thread and used to run theme refreshes raised from
    /// another thread.
    /// </summary>
    private DispatcherQueue _dispatcherQueue;
    /// <summary>
    /// Records which backdrop SetBackdrop actually applied, or DefaultColor when none was.
    /// </summary>
    private BackdropType backdropType;
    /// <summary>
    /// Kept in a field so the object, and with it the ColorValuesChanged subscription, stays
    /// referenced for the window's lifetime.
    /// </summary>
    private UISettings uISettings;
    /// <summary>
    /// Null when creation failed or after UninstallTrayIcon; UninstallTrayIcon and the menu handler
    /// check for this.
    /// </summary>
    private TrayIcon _trayIcon;

    /// <summary>
    /// Volatile so a write from UninstallTrayIcon is seen by tray handlers on whatever thread
    /// raises them. It is set before the handlers are detached, so a click already in flight
    /// returns early.
    /// </summary>
    private volatile bool _isTrayUninstalled;

    /// <summary>
    /// 标记是否强制退出
    /// </summary>
    public bool IsForceExit { get; private set; } = false;

    public MainWindow() {
        InitializeComponent();

        AppWindow.SetIcon(Path.Combine(AppContext.BaseDirectory, "Assets/Evtavo.ico"));

        // 默认界面为null，跳转到ShellPage页面.防止多窗口加载时的页面上下文混乱
        Content = null;
        // Set before the tray icon is created, because the tray icon is given Title.
        Title = "ShellPage_Title".GetLocalized();

        // Key under which WinUIEx saves and restores this window's placement.
        PersistenceId = "MainAppWindow";

        // 初始化托盘图标:右下角
        // Initialize the custom tray icon
        try {
            _trayIcon = new(0,
                            Path.Combine(AppContext.BaseDirectory, "Assets/Evtavo.ico"),
                            Title);
            _trayIcon.IsVisible = true;
            // One handler name serves three events; the compiler binds the overload whose
            // parameters match each event's delegate type.
            _trayIcon.ContextMenu += Trayicon_ClickHandler;
            _trayIcon.LeftDoubleClick += Trayicon_ClickHandler;
            _trayIcon.Selected += Trayicon_ClickHandler;
        } catch (Exception ex) {
            // Not fatal: with _trayIcon null, UninstallTrayIcon returns at once, the menu handler
            // does nothing, and the window opens without a tray icon.
            LogService.Log("Failed to initialize tray icon: " + ex.Message, "MainWindow", "Error");
            _trayIcon = null;
        }

        // 用于同步UI的数据状态
        _dispatcherQueue = DispatcherQueue.GetForCurrentThread();

        // 侦听当前主题模式的事件
        //https://blogs.windows.com/windowsdeveloper/2021/05/18/launching-the-winui-3-sdk-experimental-3-custom-titlebars-setting-app-icons-tray-menus/
        //https://learn.microsoft.com/windows/apps/design/style/acrylic#using-the-acrylic-effect-in-your-app
        uISettings = new UISettings();
        uISettings.ColorValuesChanged += UISettings_ColorValuesChanged;

        // Requests Mica; SetBackdrop falls back to acrylic and then to the default colour.
        SetBackdrop(this, BackdropType.Mica);
    }

    /// <summary>
    /// 主动卸载掉托盘上的图标
    /// </summary>
    public void UninstallTrayIcon() {
        // Repeated calls, or a call when no tray icon was created, return without doing anything.
        if (_trayIcon == null || _isTrayUninstalled) {
            return;
        }
        _isTrayUninstalled = true;
        // 卸载掉托盘上的图标
        _trayIcon.ContextMenu -= Trayicon_ClickHandler;
        _trayIcon.LeftDoubleClick -= Trayicon_ClickHandler;
        _trayIcon.Selected -= Trayicon_ClickHandler;
        // The handlers are detached first so tray events no longer reach this window once the icon
        // is disposed.
        _trayIcon.Dispose();
        _trayIcon = null;
    }


    /// <summary>
    /// Windows系统托盘图标事件处理器，点击任意图标都会触发该事件
    /// 用于处理托盘图标事件并弹出提示Windows系统托盘菜单
    /// </summary>
    private void Trayicon_ClickHandler(object? sender, EventArgs e) {
        // Once the icon is uninstalled, late tray events do not raise the window.
        if (_isTrayUninstalled) {
            return;
        }

        // 系统托盘菜单显示处理
        BringToFront();
        Activate();
    }

    /// <summary>
    /// 系统托盘上的右击菜单处理器
    /// </summary>
    private void Trayicon_ClickHandler(object sender, TrayIconEventArgs e) {
        // The null check also covers the case where the tray icon was never created.
        if (_isTrayUninstalled || _trayIcon == null) {
            return;
        }
        try {
            // 显示菜单
            var flyout = new MenuFlyout();
            // A fresh flyout with a single exit item is built on every call, so Last() returns
            // that item and its Click can be wired to OnEvtavoExitClicked.
            flyout.Items.Add(new MenuFlyoutItem { Text = "EvtavoExit".GetLocalized(), IsEnabled = true });
            ((MenuFlyoutItem)flyout.Items.Last()).Click += OnEvtavoExitClicked;
            // The flyout is handed back through the event arguments rather than shown here.
            e.Flyout = flyout;
        } catch (System.ObjectDisposedException) {
            // 忽略已释放对象的异常
        } catch (Exception ex) {
            LogService.Log("Trayicon_ClickHandler failed: " + ex.GetType().Name + ": " + ex.Message, "MainWindow", "Error");
        }
    }

    // 应用退出操作
    private async Task EvtavoForceExit() {
        BringToFront();
        Activate();

        FrameworkElement? rootElement = Content as FrameworkElement;
        // ContentDialog needs a XamlRoot. When the content is not a FrameworkElement, for example
        // while Content is still null, the window closes directly and IsForceExit stays false.
        if (rootElement?.XamlRoot == null) {
            Close();
            return;
        }

        var evtavoExitDialog = new ContentDialog {
            Content = "EvtavoExit_Title".GetLocalized(),
            CloseButtonText = "EvtavoExit_Cancel".GetLocalized(),
            IsPrimaryButtonEnabled = true,
            PrimaryButtonText = "EvtavoExit".GetLocalized(),
            XamlRoot = rootElement.XamlRoot,
        };
        // The red style is optional; when the resource is missing, the primary button keeps its
        // default style.
        if (Application.Current.Resources.TryGetValue("PrimaryButtonStyle_Red", out object? resource)) {
            evtavoExitDialog.PrimaryButtonStyle = (Style)resource;
        }

        try {
            ContentDialogResult result = await ContentDialogHelper.ShowAsync(evtavoExitDialog, ContentDialogHelper.ConflictBehavior.ReturnNone);

            // The cancel button leaves the window open. Only the primary button sets IsForceExit,
            // and it does so before Close is called.
            if (result == ContentDialogResult.Primary) {
                IsForceExit = true;
                Close();
            }
        } catch (Exception ex) {
            // If the dialog fails, the window closes anyway, with IsForceExit left false.
            LogService.Log("Failed to show exit dialog: " + ex.Message, "MainWindow", "Error");
            Close();
        }
    }

    /// <summary>
    /// 托盘菜单退出项的点击处理：激活主窗口，再经退出确认框强制退出
    /// </summary>
    private async void OnEvtavoExitClicked(object sender, RoutedEventArgs e) {
        Activate(); // 确保主窗口处于激活状态
        await EvtavoForceExit();
    }

    /// <summary>
    /// Raised off the UI thread, so the colour scheme refresh is queued onto the UI dispatcher
    /// instead of running here.
    /// </summary>
    private void UISettings_ColorValuesChanged(UISettings sender, object args) {
        // 注意:此事已在新线程中引发
        _dispatcherQueue.TryEnqueue(() => {
            global::App.Callbacks.ColorSchemeRefresher.Refresh();
        });
    }

    public void SetBackdrop(Window window, BackdropType type) {
        // Reset to default color. If the Mica or Acrylic is not supported,
        // it will fallback to default color.
        backdropType = BackdropType.DefaultColor;
        // Clears any earlier backdrop, so when every attempt fails the window shows the default
        // colour rather than an old effect.
        window.SystemBackdrop = null;

        if (type == BackdropType.Mica) {
            if (TrySetMicaBackdrop(window, false)) {
                backdropType = type;
            }
            else {
                // Changing type makes the DesktopAcrylic block below run. For example, Mica is
                // requested but unsupported, so type becomes DesktopAcrylic and acrylic is tried;
                // if that fails too, backdropType stays DefaultColor.
                type = BackdropType.DesktopAcrylic; // 如果Mica不可用，则回退到acrylic
                Console.WriteLine("Mica is not available.");
            }
        }

        // This is not an else-if: the blocks run in sequence, so a fallback chosen above is
        // handled by the next block.
        if (type == BackdropType.MicaAlt) {
            if (TrySetMicaBackdrop(window, true)) {
                Console.WriteLine("Mica Alt enabled.");
                backdropType = type;
            }
            else {
                type = BackdropType.DesktopAcrylic; // 如果Mica不可用，请回退到acrylic
                Console.WriteLine("MicaAlt is not available.");
            }
        }

        if (type == BackdropType.DesktopAcrylic) {
            if (TrySetAcrylicBackdrop(window)) {
                Console.WriteLine("Acrylic enabled.");
                backdropType = type;
            }
            else {
                Console.WriteLine("Acrylic is not available.");
            }
        }
    }

    /// <summary>
    /// 设置mica背景效果
    /// https://blogs.windows.com/windowsdeveloper/2021/11/10/using-mica-on-windows-10-for-a-subtle-dynamic-desktop-background/
    /// </summary>
    public static bool TrySetMicaBackdrop(Window window, bool useMicaAlt) {
        // When Mica is unsupported, the window's backdrop is left as it is and false is returned.
        if (MicaController.IsSupported()) {
            // BaseAlt is used for MicaAlt, Base otherwise.
            MicaBackdrop backdrop = new() {
                Kind = useMicaAlt
                                                            ? Microsoft.UI.Composition.SystemBackdrops.MicaKind.BaseAlt
                                                            : Microsoft.UI.Composition.SystemBackdrops.MicaKind.Base
            };
            window.SystemBackdrop = backdrop;

            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置Acrylic背景效果
    /// https://blogs.windows.com/windowsdeveloper/2021/11/10/using-acrylic-to-unleash-your-windows-app-magnificence/
    /// </summary>
    public static bool TrySetAcrylicBackdrop(Window window) {
        // When acrylic is unsupported, the window's backdrop is left as it is and false is
        // returned.
        if (DesktopAcrylicController.IsSupported()) {
            window.SystemBackdrop = new DesktopAcrylicBackdrop();
            return true;
        }

        return false;
    }

    // 设备使用的背景类型
    // 参考MicaSample：https://github.com/microsoft/WinUI-3-Demos/blob/master/src/XamlIslandsSamples/MicaSample/MainWindow.xaml.cs
    public enum BackdropType {
        Mica,
        MicaAlt,
        DesktopAcrylic,
        /// <summary>
        /// Value recorded in backdropType when no effect could be applied.
        /// </summary>
        DefaultColor,
    }
}
