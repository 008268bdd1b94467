/*
 * Hosts a secondary window with a custom title bar, a localized title and an icon, and exposes the
 * most recently constructed instance through a static property. Once the root grid loads, a Mica
 * backdrop is attached when supported. From then on, activation and theme-change handlers keep its
 * input-active flag and theme in step with the window. Pressing Escape calls Close, but the Closed
 * handler cancels the close and hides the window instead, so the same instance stays alive.
 */
using Microsoft.UI;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using WinRT;

using WinUIEx;

using Page = Microsoft.UI.Xaml.Controls.Page;

namespace Evtavo.Views
{
    public sealed partial class ModelessMainWindow : Window
    {
        MicaController? _micaController;
        SystemBackdropConfiguration? _configurationSource;
        public bool _WindowClosed;

        /// <summary>
        /// Assigned in the constructor, so Instance refers to the last window built.
        /// </summary>
        private static ModelessMainWindow? _instance;
        /// <summary>
        /// Obtained from this window's native handle, because the title and icon are set through
        /// AppWindow rather than through the XAML Window.
        /// </summary>
        AppWindow appWindow;

        public ModelessMainWindow()
        {
            this.InitializeComponent();

            _WindowClosed = false;
            ExtendsContentIntoTitleBar = true;                      // 自定义标题栏
            this.SetTitleBar(AppTitleBar);

            #region 窗口标题和图标设置Icon
            // 获取AppWindow
            this.appWindow = GetAppWindowForCurrentWindow();
            appWindow.Title = Evtavo.Helpers.ResourceExtensions.GetLocalized("Title_ModelessWindow");  // 标题
            appWindow.SetIcon(Path.Combine(AppContext.BaseDirectory, "Assets/icon.ico"));

            Instance = this;
            #endregion

            // TrySetMicaBackdrop casts Content to FrameworkElement, so it is deferred until the
            // root grid has loaded.
            rootGrid.Loaded += ViewFrame_Loaded;
            rootGrid.KeyDown += ViewFrame_KeyDown;
            this.Activated += ModelessMainWindow_Activated;
            this.Closed += Window_Closed;       // 关闭事件
        }
        private void ModelessMainWindow_Activated(object sender, WindowActivatedEventArgs e)
        {
            //激活窗口的时刻, 聚焦当前页
            Page? currentPage = viewFrame.Content as Page;
            // Focusing the frame's page on activation lets keyboard input reach the page without
            // an extra click.
            if (currentPage is not null)
                currentPage?.Focus(FocusState.Pointer);
        }

        /// <summary>
        /// 获取当前页的Frame
        /// </summary>
        /// <returns></returns>
        public Frame GetMainWindowFram()
        {
            return viewFrame;
        }

        public static ModelessMainWindow? Instance
        {
            get => _instance;
            private set => _instance = value;
        }

        // 按键事件
        private void ViewFrame_KeyDown(object sender, Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
        {
            // esc退出窗口
            if (e.Key == Windows.System.VirtualKey.Escape)
            {
                // Close raises Closed, which Window_Closed turns into a hide.
                Close();
            }
        }

        // Mica 背景应用
        private void ViewFrame_Loaded(object sender, RoutedEventArgs e)
        {
            //awake with Default Mica Backdrop
            TrySetMicaBackdrop();
        }

        /// <summary>
        /// Subscribed only once Mica is set up, so the null check guards against a missing
        /// configuration.
        /// </summary>
        private void ViewFrame_ActualThemeChanged(FrameworkElement sender, object args)
        {
            if (_configurationSource != null)
            {
                SetConfigurationSourceTheme();
            }
        }

        private AppWindow GetAppWindowForCurrentWindow()
        {
            IntPtr hWnd = WinRT.Interop.WindowNative.GetWindowHandle(this);
            WindowId wndId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hWnd);
            return AppWindow.GetFromWindowId(wndId);
        }

        bool TrySetMicaBackdrop()
        {
            if (MicaController.IsSupported())
            {
                _configurationSource = new Microsoft.UI.Composition.SystemBackdrops.SystemBackdropConfiguration();
                ((FrameworkElement)this.Content).ActualThemeChanged += ViewFrame_ActualThemeChanged;

                this.Activated += Window_Activated;

                // Starts as active. Window_Activated then sets it to false on deactivation and to
                // true on any other activation state.
                _configurationSource.IsInputActive = true;

                SetConfigurationSourceTheme();

                _micaController = new MicaController();

                // As performs a WinRT interface cast so that the controller can draw behind this
                // window.
                _micaController.AddSystemBackdropTarget(this.As<Microsoft.UI.Composition.ICompositionSupportsSystemBackdrop>());
                _micaController.SetSystemBackdropConfiguration(_configurationSource);
                return true; // Mica is supported.
            }

            return false; // Mica is not supported.
        }

        private void Window_Activated(object sender, WindowActivatedEventArgs args)
        {
            _configurationSource!.IsInputActive = args.WindowActivationState != WindowActivationState.Deactivated;
        }

        private void Window_Closed(object sender, WindowEventArgs args)
        {
            // 在出现Closed后用Hide隐藏
            this.Hide();
            // Marking the event handled cancels the close, so the window is only hidden and can be
            // shown again.
            args.Handled = true;
        }

        private void SetConfigurationSourceTheme()
        {
            // Each ElementTheme value maps to the SystemBackdropTheme of the same name; for
            // example, Dark content gives a Dark backdrop.
            switch (((FrameworkElement)Content).ActualTheme)
            {
                case ElementTheme.Dark: _configurationSource!.Theme = SystemBackdropTheme.Dark; break;
                case ElementTheme.Light: _configurationSource!.Theme = SystemBackdropTheme.Light; break;
                case ElementTheme.Default: _configurationSource!.Theme = SystemBackdropTheme.Default; break;
            }
        }
    }
}
