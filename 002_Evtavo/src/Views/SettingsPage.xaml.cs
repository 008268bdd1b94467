/*
 * Drives the settings page: account login and logout, the feedback entry point, AI-skill and agent
 * controls, and a debug area that is shown only on a test server or when a debug tag file exists.
 * Click and toggle handlers read and write ILocalSettingsService and GlobalSetting, then push
 * results to the view model, the shell page and WeakReferenceMessenger listeners. The feedback
 * window and its navigation service are static, so every page instance shares one window and one
 * service. The inline feedback dialog reuses that service by pointing it at a different frame. The
 * AI-skill toggle uses two flags, set during Loaded and around programmatic changes, to ignore
 * events it did not come from a user.
 */
using Evtavo.ViewModels;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Dispatching;
using Windows.Storage;
using System.Linq;
using Windows.ApplicationModel;
using System;
using System.IO;
using Windows.Storage.Pickers;
using Microsoft.UI.Xaml;
using Windows.UI.Core;
using Evtavo.Helpers;
using WinUIEx;
using WinRT.Interop;
using System.Runtime.InteropServices;
using Evtavo.Services;
using Evtavo.Contracts.Services;
using System.Collections.Generic;
using Windows.Storage.AccessCache;
using Microsoft.UI.Xaml.Media;
using Evtavo.Controls;
using System.Threading.Tasks;
using Windows.Foundation.Metadata;
using Evtavo.Models;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using Evtavo.Messages;

namespace Evtavo.Views;

public sealed partial class SettingsPage : Page
{
    /// <summary>
    /// Static, so at most one feedback window exists across page instances;
    /// IsFeedBackWindowStillActive and OpenFeedbackWindow_Click both read this reference.
    /// </summary>
    private static WindowEx? FeedBackWindow = null;
    /// <summary>
    /// Created lazily by whichever feedback path runs first; each use reassigns its Frame before
    /// navigating, so it always targets the most recently opened host.
    /// </summary>
    private static NavigationService? FeedBackNavigationService = null;

    /// <summary>
    /// Feedback window size in units before DPI scaling; the centering math multiplies these by the
    /// DPI scale.
    /// </summary>
    private const int InitialContentHeight = 632;
    private const int InitialContentWidth = 790;
    /// <summary>
    /// Created once per page on first window open. Each open stops it and re-arms it, so only the
    /// latest always-on-top release is pending.
    /// </summary>
    public DispatcherQueueTimer? _cancelQAWindowTopMostTimer { get; set; }

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern nint SendMessage(nint hWnd, int msg, int wParam, nint lParam);

    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    public SettingsViewModel ViewModel
    {
        get;
    }
    private QRLoginDialog? _qrLoginDialog;
    private bool _isSettingLoaded;
    /// <summary>
    /// Set only around code that assigns ToggleSwitch.IsOn, so the Toggled event those assignments
    /// raise returns early instead of reopening the confirmation dialog.
    /// </summary>
    private bool _updatingToggleProgrammatically; // 防止 Toggled 事件循环的标志

    /// <summary>
    /// Resolves the view model before InitializeComponent, then touches controls such as
    /// AccountButton and expander, which exist only after InitializeComponent.
    /// </summary>
    public SettingsPage()
    {
        ViewModel = App.GetService<SettingsViewModel>();
        InitializeComponent();

        UpdateAccountStatus();

        // The feedback expander can be used only while an account is logged in; the logout path
        // recomputes this the same way.
        expander.IsEnabled = App.GetService<ILocalSettingsService>().IsUerAccountLogged;

        if (XamlBindings.AppInfo.GetServerType() == clr.wrapper.ServerType.Test || File.Exists(App.GetService<ILocalSettingsService>().DebugTagFilePath))
        {
            ScrollView.Visibility = Visibility.Visible;
            OpenMediaPlayer.IsChecked = GlobalSetting.Instance._bIsOpenNativeVLCPlayer;
        }

        // The nickname lookup does network work, so it is queued at low priority and does not hold
        // up construction; the stored name is shown until it completes.
        UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, InitializeComponentAsync);

        this.Loaded += SettingsPage_Loaded;
    }
    private async void SettingsPage_Loaded(object sender, RoutedEventArgs e)
    {
        // From here on, Toggled events are acted on; any raised before Loaded are ignored.
        _isSettingLoaded = true;
        // 初始化边框样式
        ChangeBorderState(isInitState: App.GetService<ILocalSettingsService>().EnableAISkills);

        // The agent list is refreshed only when AI skills are already enabled; enabling them later
        // refreshes it in Toggled.
        if (App.GetService<ILocalSettingsService>().EnableAISkills)
        {
            await ViewModel.RefreshAgentListAsync();
        }
    }

    /// <summary>
    /// The button text depends only on the stored login flag, so it must be called again after
    /// login state changes, as the logout path does.
    /// </summary>
    private void UpdateAccountStatus()
    {
        AccountButton.Content = App.GetService<ILocalSettingsService>().IsUerAccountLogged ?
            "ExitAccount".GetLocalized() :
            "GoToLoginButton".GetLocalized();
    }



    /// <summary>
    /// Reuses a single dialog instance for the page's lifetime rather than building one per click.
    /// </summary>
    private QRLoginDialog GetOrCreateQRLoginDialog()
    {
        return _qrLoginDialog ??= new QRLoginDialog();
    }

    /// <summary>
    /// When logged out, this shows the QR login dialog and stops. When logged in, it asks for
    /// confirmation and then logs out. Local state is cleared even if the server logout fails or
    /// returns null.
    /// </summary>
    private async void AccountButton_Click(object sender, RoutedEventArgs e)
    {
        // 检查本地是否有账户登录
        if (!App.GetService<ILocalSettingsService>().IsUerAccountLogged)
        {
            // 显示扫码登录对话框
            await GetOrCreateQRLoginDialog().ShowQRScanDialogAsync(XamlRoot);
            return;
        }

        // 用户选择继续执行退出操作
        var panel = new StackPanel
        {
            Margin = new Thickness(-25, -25, -25, -25),
            Orientation = Orientation.Horizontal,
            VerticalAlignment = VerticalAlignment.Center
        };


        // The 25-unit left margin offsets the panel's -25 margin, so the text sits at the dialog's
        // normal content edge.
        var textBlock = new TextBlock
        {
            Margin = new Thickness(25, 0, 0, 0),
            Text = "ExitAccountTips".GetLocalized(),
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            TextAlignment = TextAlignment.Left,
            TextWrapping = TextWrapping.Wrap,
            FontSize = 14,
        };

        panel.Children.Add(textBlock);
        var dialogIn = new ContentDialog
        {
            Content = panel,
            CloseButtonText = "CancelButton".GetLocalized(),
            CloseButtonStyle = (Style)Resources["InfoBarCloseButtonStyle"],
            IsPrimaryButtonEnabled = true,
            PrimaryButtonText = "ConfirmButton".GetLocalized(),
            PrimaryButtonStyle = (Style)Resources["InfoBarActionButtonStyle"],
            RequestedTheme = ViewModel.GetElementTheme(),
            XamlRoot = XamlRoot,
        };

        // On systems that report contract version 8, the dialog is rooted at the main window's
        // ShellPage content instead of this page.
        if (ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 8))
        {
            var window = (ShellPage)App.MainWindow.Content;
            dialogIn.XamlRoot = window.Content.XamlRoot;
        }

        // 显示带异常处理的消息框
        var toDialogResult = await ContentDialogHelper.ShowAsync(dialogIn, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);
        // None means the user cancelled, or that no result was produced; either way nothing is
        // logged out.
        if (toDialogResult == ContentDialogResult.None)
            return;

        var accountLogoutResult = await NtHelper.AccountLogout();
        // A null result and a non-zero code are only logged; neither stops the local logout steps
        // below.
        if (accountLogoutResult == null)
        {
            LogService.Log("Account_Logout_RES accountLogoutResult returned null.");
        }
        if (accountLogoutResult?.code != 0)
        {
            LogService.Log($"NtHelper.AccountLogout code:{accountLogoutResult?.code}");
        }
        // Settings are read back only after ExitLoginAccount, so the button, expander and view
        // model values reflect whatever that call changed.
        DataReportHelper.SetUserInfo("", "", 2);
        FeedbackHelper.ClearFeedbackToken();
        GlobalSetting.Instance.ExitLoginAccount();
        // The shell flag is cleared only when the main window is currently hosting a ShellPage.
        if ((App.MainWindow.Content as ShellPage) is not null)
            (App.MainWindow.Content as ShellPage)!.ViewModel.IsUserLoggedIn = false;
        UpdateAccountStatus();
        this.expander.IsEnabled = App.GetService<ILocalSettingsService>().IsUerAccountLogged;
        ViewModel.UserAccountName = App.GetService<ILocalSettingsService>().UserAccountName;
        ViewModel.IsUserLogin = App.GetService<ILocalSettingsService>().IsUerAccountLogged;
    }

    /// <summary>
    /// 反馈入口 Expander 加载后，隐藏默认箭头并添加自定义图标
    /// </summary>
    private void Expander_Loaded(object sender, RoutedEventArgs e)
    {
        // Runs after the template is applied, so the named template parts below can be found in
        // the visual tree.
        if (sender is Expander expanderControl)
        {
            if (FindChildByName(expanderControl, "ExpandCollapseChevron") is UIElement chevron)
            {
                // Opacity 0 hides the default chevron but leaves its layout space in place.
                chevron.Opacity = 0;
            }

            if (FindChildByName(expanderControl, "ToggleButtonGrid") is Grid headerGrid)
            {
                var isDisabled = !expanderControl.IsEnabled;
                var arrowIcon = new FontIcon
                {
                    Glyph = "\uE76C",
                    FontSize = 11,
                    FontFamily = new FontFamily("Segoe Fluent Icons"),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Foreground = isDisabled
                        ? (Brush)Application.Current.Resources["TextFillColorDisabledBrush"]
                        : new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 0, 0)),
                    IsHitTestVisible = false,
                    Margin = new Thickness(20, 0, 8, 0)
                };
                // The custom arrow goes into column 1 of the header grid. Its color follows
                // IsEnabled through the callback, because the login state can toggle the expander
                // after this runs.
                Grid.SetColumn(arrowIcon, 1);
                headerGrid.Children.Add(arrowIcon);
                expanderControl.RegisterPropertyChangedCallback(Control.IsEnabledProperty, (_, _) =>
                {
                    arrowIcon.Foreground = expanderControl.IsEnabled
                        ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 0, 0))
                        : (Brush)Application.Current.Resources["TextFillColorDisabledBrush"];
                });
            }
        }
    }

    /// <summary>
    /// 在可视树中按名称查找子元素
    /// </summary>
    private static DependencyObject? FindChildByName(DependencyObject parent, string name)
    {
        // Depth-first pre-order search: each child is tested, then its whole subtree, before the
        // next sibling. The first match wins, and null means no element has that name.
        var count = VisualTreeHelper.GetChildrenCount(parent);
        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is FrameworkElement element && element.Name == name)
            {
                return child;
            }

            var result = FindChildByName(child, name);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// 反馈入口不展开，改为打开反馈窗口
    /// </summary>
    private void Expander_Expanding(Expander sender, ExpanderExpandingEventArgs args)
    {
        // Collapsing is queued on the dispatcher rather than set inside the Expanding event, so it
        // runs after this handler returns and the expander never stays open.
        sender.DispatcherQueue.TryEnqueue(() => sender.IsExpanded = false);
        OpenFeedbackWindow_Click(this, null);
    }

    /// <summary>
    /// 在内嵌对话框中打开反馈页面
    /// </summary>
    private async void Background_InstallClick(object sender, RoutedEventArgs e)
    {
        // Shares the static navigation service with the feedback window. After this runs, the
        // service targets FeedbackFrame until a window open reassigns it.
        if (FeedBackNavigationService == null)
        {
            FeedBackNavigationService = new NavigationService(App.GetService<IPageService>());
        }
        FeedBackNavigationService.Frame = FeedbackFrame;
        // The current time string is passed as the navigation parameter each time.
        FeedBackNavigationService.NavigateTo(typeof(FeedbackViewModel).FullName!, DateTime.Now.ToString());

        // The dialog is skipped if ContentDialogHelper reports another dialog open, although the
        // frame has already navigated.
        if (!ContentDialogHelper.IsDialogOpen)
        {
            ConnectIdWaringDialog.XamlRoot = this.XamlRoot;
            await ContentDialogHelper.ShowAsync(ConnectIdWaringDialog, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);
        }
    }

    /// <summary>
    /// 反馈窗口是否仍处于活动状态
    /// </summary>
    public static bool IsFeedBackWindowStillActive()
    {
        return WindowHelper.IsWindowStillActive(FeedBackWindow);
    }

    /// <summary>
    /// 打开独立的反馈窗口，已打开时将其激活
    /// </summary>
    private void OpenFeedbackWindow_Click(object sender, RoutedEventArgs? e)
    {
        // A new window is built only when no live one exists; otherwise the existing window is
        // just activated below.
        if (!WindowHelper.IsWindowStillActive(FeedBackWindow))
        {
            var feedbackWindow = WindowHelper.CreateWindow();
            feedbackWindow.ExtendsContentIntoTitleBar = true;
            feedbackWindow.AppWindow.SetIcon(Path.Combine(AppContext.BaseDirectory, "Assets/WindowIcon.ico"));
            feedbackWindow.Title = "Feedback";
            feedbackWindow.IsMinimizable = false;
            feedbackWindow.IsMaximizable = false;
            feedbackWindow.IsResizable = false;
            feedbackWindow.Width = InitialContentWidth;
            feedbackWindow.Height = InitialContentHeight;

            if (FeedBackNavigationService == null)
            {
                FeedBackNavigationService = new NavigationService(App.GetService<IPageService>());
            }

            var frame = new Frame { Margin = new Thickness(0, 33, 0, 0) };
            UpdateTitleBar(feedbackWindow, ViewModel.GetElementTheme());
            feedbackWindow.Content = frame;
            frame.RequestedTheme = ViewModel.GetElementTheme();
            FeedBackNavigationService.Frame = frame;
            // The element theme is passed both as the navigation parameter and to the frame and
            // page, so the feedback page starts in the app's theme.
            FeedBackNavigationService.NavigateTo(typeof(FeedbackViewModel).FullName!, ViewModel.GetElementTheme());
            if (frame.Content is Page page)
            {
                page.RequestedTheme = ViewModel.GetElementTheme();
            }

            // 将反馈窗口居中于主窗口
            var dpiScale = WindowPresenterService.GetDpiScale();
            var mainPosition = App.MainWindow.AppWindow.Position;
            // Centers on the main window. Example: with main width 1200 and DPI scale 1.5,
            // (int)(1200*1.5/2)=900 and (int)(790*1.5/2)=592, so x = main X + 308. The height
            // works the same way.
            var x = mainPosition.X + (int)(App.MainWindow.Width * dpiScale / 2) - (int)(InitialContentWidth * dpiScale / 2);
            var y = mainPosition.Y + (int)(App.MainWindow.Height * dpiScale / 2) - (int)(InitialContentHeight * dpiScale / 2);
            feedbackWindow.Move(x, y);

            FeedBackWindow = feedbackWindow;
            // Topmost is set only briefly, so the new window appears above the main window. The
            // debounced action then clears it after 0.5 seconds.
            FeedBackWindow.SetIsAlwaysOnTop(true);
            if (_cancelQAWindowTopMostTimer == null)
            {
                _cancelQAWindowTopMostTimer = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread().CreateTimer();
            }
            _cancelQAWindowTopMostTimer.Stop();
            _cancelQAWindowTopMostTimer.Debounce(() =>
            {
                // Reads the static field when the timer fires, so it acts on whatever window is
                // stored at that moment.
                if (FeedBackWindow != null)
                {
                    FeedBackWindow.SetIsAlwaysOnTop(false);
                }
            }, TimeSpan.FromSeconds(0.5), false);
        }
        // Non-null here because the branch above either found a live window or assigned a new one.
        FeedBackWindow!.Activate();
    }

    /// <summary>
    /// 根据指定的主题设置更新标题栏
    /// </summary>
    public static void UpdateTitleBar(WindowEx Window, ElementTheme theme)
    {
        // The button colors below apply only to windows that draw their content under the title
        // bar.
        if (!Window.ExtendsContentIntoTitleBar)
            return;

        if (theme == ElementTheme.Default)
        {
            var uiSettings = new Windows.UI.ViewManagement.UISettings();
            // Default is resolved from the system background color: exactly White means Light, and
            // any other color means Dark.
            var isLightTheme = uiSettings.GetColorValue(Windows.UI.ViewManagement.UIColorType.Background) == Microsoft.UI.Colors.White;
            theme = isLightTheme
                            ? ElementTheme.Light
                            : ElementTheme.Dark;
        }

        // Change title bar text color based on theme
        Window.AppWindow.TitleBar.ButtonForegroundColor = theme switch
        {
            ElementTheme.Light => Microsoft.UI.Colors.Black,
            ElementTheme.Dark => Microsoft.UI.Colors.White,
            _ => Microsoft.UI.Colors.Transparent
        };

        // After Default is resolved, only Light and Dark reach these switches; the Transparent
        // arms apply only to other values.
        Window.AppWindow.TitleBar.ButtonHoverForegroundColor = theme switch
        {
            ElementTheme.Light => Microsoft.UI.Colors.Black,
            ElementTheme.Dark => Microsoft.UI.Colors.White,
            _ => Microsoft.UI.Colors.Transparent
        };

        Window.AppWindow.TitleBar.ButtonHoverBackgroundColor = theme switch
        {
            ElementTheme.Light => Windows.UI.Color.FromArgb(51, 0, 0, 0),      // #33000000 = 20% 不透明度的黑色
            ElementTheme.Dark => Windows.UI.Color.FromArgb(51, 255, 255, 255), // #33FFFFFF = 20% 不透明度的白色
            _ => Microsoft.UI.Colors.Transparent
        };

        Window.AppWindow.TitleBar.ButtonPressedBackgroundColor = theme switch
        {
            ElementTheme.Light => Windows.UI.Color.FromArgb(102, 0, 0, 0),    // 0x66000000
            ElementTheme.Dark => Windows.UI.Color.FromArgb(102, 255, 255, 255), // 0x66FFFFFF
            _ => Microsoft.UI.Colors.Transparent
        };

        // 忽略标题栏的背景颜色
        Window.AppWindow.TitleBar.BackgroundColor = Microsoft.UI.Colors.Transparent;

        // The two messages use message code 6. The final one carries wParam 1 when this window is
        // the active window and 0 when it is not.
        nint hWnd = WindowNative.GetWindowHandle(Window);
        if (hWnd == SettingsPage.GetActiveWindow())
        {
            SendMessage(hWnd, 6, 0, IntPtr.Zero);
            SendMessage(hWnd, 6, 1, IntPtr.Zero);
        }
        else
        {
            SendMessage(hWnd, 6, 1, IntPtr.Zero);
            SendMessage(hWnd, 6, 0, IntPtr.Zero);
        }
    }

    /// <summary>
    /// 硬件解码开关的 Toggled 事件处理
    /// </summary>
    private void HardwareDecoding_Toggled(object sender, RoutedEventArgs e)
    {
        if (sender is ToggleSwitch toggleSwitch)
        {
            // Forwards the switch state straight to the view model; no confirmation is asked for.
            ViewModel.SetIsEnableHardwareDecoding(toggleSwitch.IsOn);
        }
    }

    /// <summary>
    /// AI技能开关的 Toggled 事件处理
    /// </summary>
    /// <param name="sender">触发事件的 ToggleSwitch 控件</param>
    /// <param name="e">RoutedEventArgs 事件数据</param>
    private async void Toggled(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        // Enabling needs dialog confirmation; disabling applies at once and uninstalls skills in
        // the background.
        var toggleSender = sender as Microsoft.UI.Xaml.Controls.ToggleSwitch;
        // 防止事件循环：如果是程序设置的状态变化，直接返回；仅在设置已加载完成后响应
        if (toggleSender == null || _updatingToggleProgrammatically || !_isSettingLoaded)
            return;

        if (toggleSender.IsOn)
        {
            // 用户想要打开：需要确认
            // 先临时关闭，等待弹窗结果
            _updatingToggleProgrammatically = true;
            // The switch is forced back off while the dialog is open, so cancelling or a
            // non-Primary result leaves it off with nothing else to undo.
            toggleSender.IsOn = false;
            _updatingToggleProgrammatically = false;

            // 弹窗确认
            var dialog = new ContentDialog { Title = new TextBlock { Text = "ConfirmButton".GetLocalized(), FontSize = 20, FontWeight = Microsoft.UI.Text.FontWeights.Bold } };
            dialog.Content = new TextBlock
            {
                Text = "AISkillsConfirmMessage".GetLocalized(),
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 400
            };
            dialog.PrimaryButtonText = "TipsConfirmButton".GetLocalized();
            dialog.CloseButtonText = "CancelButton".GetLocalized();
            dialog.DefaultButton = ContentDialogButton.Primary;
            dialog.XamlRoot = this.XamlRoot;
            dialog.Style = Application.Current.Resources["DefaultContentDialogStyle"] as Microsoft.UI.Xaml.Style;
            InfoBarStyleHelper(dialog);


            var dialogResult = await ContentDialogHelper.ShowAsync(dialog, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);
            if (dialogResult == ContentDialogResult.Primary)
            {
                // 用户确认：打开开关
                _updatingToggleProgrammatically = true;
                // The flag stops this assignment from re-entering the handler and asking again.
                toggleSender.IsOn = true;
                _updatingToggleProgrammatically = false;

                ViewModel.SetIsEnableAISkills(true);
                // Turning on AI skills also sets IsHideAnnouncementNoticeTips to true.
                App.GetService<ILocalSettingsService>().IsHideAnnouncementNoticeTips = true;
                WeakReferenceMessenger.Default.Send(new AISkillsEnabledChangedMessage(true));
                await ViewModel.RefreshAgentListAsync();
                // Marks the border as attached, the same state SettingsPage_Loaded applies when
                // skills are enabled.
                ChangeBorderState(true);
                LogService.Log("User confirmed and enabled AI skills");
                return;
            }
            else
            {
                // 用户取消：保持关闭状态
                return;
            }
        }

        // 用户关闭：直接执行关闭逻辑
        ViewModel.SetIsEnableAISkills(false);
        // Listeners learn of the change before the uninstall starts, since that runs on a
        // thread-pool task and is not awaited.
        WeakReferenceMessenger.Default.Send(new AISkillsEnabledChangedMessage(false));
        ChangeBorderState(false);
        // 后台卸载所有已安装的 Agent 技能
        _ = Task.Run(async () =>
        {
            // Exceptions are caught inside the task and only logged; the switch stays off whether
            // or not the uninstall succeeds.
            try
            {
                await new AISkillInstallerService().UninstallAllAsync(
                    App.GetService<Contracts.Services.INetConfigsService>().GetSupportedAgents(),
                    App.GetService<ILocalSettingsService>().CustomSkillsDirs);
                LogService.Log("All Agent of installed skills has been removed");
            }
            catch (Exception ex)
            {
                LogService.Log(string.Concat("Failed to remove all Agent of installed skills", ex.Message));
            }
        });
    }

    /// <summary>
    /// 改变边框的按钮状态
    /// </summary>
    /// <param name="isInitState">是否为初始状态</param>
    private void ChangeBorderState(bool isInitState)
    {
        // Returns when the named border does not exist, so this can be called before the template
        // is ready.
        if (expanderBorder == null)
            return;
        if (isInitState)
        {
            // When true, only the top corners are rounded, so the border meets the area below it
            // with square corners; when false, all four corners are rounded.
            expanderBorder.CornerRadius = new CornerRadius(3, 3, 0, 0);
            expanderBorder.BorderThickness = new Thickness(1, 1, 1, 1);
        }
        else
        {
            expanderBorder.CornerRadius = new CornerRadius(3);
            expanderBorder.BorderThickness = new Thickness(1);
        }
    }

    /// <summary>
    /// 应用消息框的统一样式设置
    /// </summary>
    /// <param name="dialog">ContentDialog 对象</param>
    private static void InfoBarStyleHelper(ContentDialog dialog)
    {
        // The brushes are set in this dialog's own Resources, so the InfoBar button keys change
        // only for this dialog and not app-wide.
        var blackBrush = new SolidColorBrush(Microsoft.UI.Colors.Black);
        var whiteBrush = new SolidColorBrush(Microsoft.UI.Colors.White);
        var darkGrayBrush = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 51, 51, 51));
        // 应用按钮样式
        dialog.Resources["InfoBarActionButtonForeground"] = blackBrush;
        dialog.Resources["InfoBarActionButtonBackgroundPointerOver"] = darkGrayBrush;
        dialog.Resources["InfoBarActionButtonBackgroundPressed"] = darkGrayBrush;
        dialog.Resources["InfoBarCloseButtonBackgroundPointerOver"] = whiteBrush;
        dialog.Resources["InfoBarCloseButtonBackgroundPressed"] = whiteBrush;
        dialog.Resources["InfoBarCloseButtonForeground"] = whiteBrush;
        dialog.Resources["InfoBarCloseButtonForegroundPointerOver"] = blackBrush;
        dialog.Resources["InfoBarCloseButtonForegroundPressed"] = darkGrayBrush;
        dialog.Resources["InfoBarCloseButtonBorderBrushPressed"] = darkGrayBrush;
    }

    /// <summary>
    /// 确认后为 Agent 配置 AI 技能
    /// </summary>
    private async void Agent_ConfigChange_Click(object sender, RoutedEventArgs e)
    {

        // The agent comes from the button's Tag; clicks from other senders or with other tags do
        // nothing.
        if (sender is Button button && button.Tag is AgentConfigItem configItem)
        {
            var dialog = new ContentDialog { Title = new TextBlock { Text = "ConfigureAgentTitle".GetLocalized(), FontSize = 20, FontWeight = Microsoft.UI.Text.FontWeights.Bold } };
            dialog.Content = new TextBlock
            {
                Text = "ConfigureAgentMessage".GetLocalized(),
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 400
            };
            dialog.PrimaryButtonText = "ConfirmInstalledAgentButton".GetLocalized();
            dialog.CloseButtonText = "CancelButton".GetLocalized();
            dialog.DefaultButton = ContentDialogButton.Primary;
            dialog.XamlRoot = this.XamlRoot;
            dialog.Style = Application.Current.Resources["DefaultContentDialogStyle"] as Microsoft.UI.Xaml.Style;
            InfoBarStyleHelper(dialog);


            var result = await ContentDialogHelper.ShowAsync(dialog, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);

            if (result == ContentDialogResult.Primary)
            {
                // The toast reports whether the view model configured the agent; cancelling the
                // dialog shows no toast.
                if (await ViewModel.ConfigureAgentAsync(configItem))
                {
                    WeakReferenceMessenger.Default.Send(new UpdateToastMessage("ConfigureAssociationSuccessMessage".GetLocalized()));
                }
                else
                {
                    WeakReferenceMessenger.Default.Send(new UpdateToastMessage("ConfigureAssociationFailedMessage".GetLocalized()));
                }
            }
        }
    }

    /// <summary>
    /// 取消配置 Agent
    /// </summary>
    private async void Agent_Unconfigure_Click(object sender, RoutedEventArgs e)
    {

        if (sender is Button button && button.Tag is AgentConfigItem configItem)
        {
            // Unlike configuring, removing a configuration asks for no confirmation.
            if (await ViewModel.UnconfigureAgentAsync(configItem))
            {
                WeakReferenceMessenger.Default.Send(new UpdateToastMessage("CancelConfigureAssociationSuccessMessage".GetLocalized()));
            }
            else
            {
                WeakReferenceMessenger.Default.Send(new UpdateToastMessage("CancelConfigureAssociationFailedMessage".GetLocalized()));
            }
        }
    }

    /// <summary>
    /// 关闭反馈对话框
    /// </summary>
    private void CloseDialogButton_Click(object sender, RoutedEventArgs e)
    {
        ConnectIdWaringDialog.Hide();
    }

    private void QAButton_Click(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// 保存是否使用原生 VLC 播放器的调试设置
    /// </summary>
    private void OpenMediaPlayer_Click(object sender, RoutedEventArgs e)
    {
        // An indeterminate (null) check state is stored as false.
        GlobalSetting.Instance._bIsOpenNativeVLCPlayer = OpenMediaPlayer.IsChecked.GetValueOrDefault();
    }

    /// <summary>
    /// 调试用：故意触发异常以测试崩溃上报
    /// </summary>
    private void CrashTestButton_Click(object sender, RoutedEventArgs e)
    {
        // The string is not a number, so Convert.ToInt32 throws FormatException. Nothing here
        // catches it.
        Convert.ToInt32("Settings");
    }

    /// <summary>
    /// 将历史记录DB内容进行清除
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void ClearButton_Click(object sender, RoutedEventArgs e)
    {
        // Whatever string ClearRecentPlayList returns is shown to the user as the toast text.
        string message = await NtHelper.ClearRecentPlayList();
        WeakReferenceMessenger.Default.Send(new UpdateToastMessage(message));
    }

    private static async Task<string> GetNickName()
    {
        var name = App.GetService<ILocalSettingsService>().UserAccountName;
        // Text from the literal prefix to the end of the line is collapsed to the prefix alone;
        // for example, the prefix followed by "1234" becomes just the prefix.
        name = Regex.Replace(name, @"手机用户.*", "手机用户");
        var data=await NtHelper.Query_AccountInfo();
        // A null response also takes this branch, since null differs from 0, so the trimmed local
        // name is returned.
        if (data?.code != 0)
        {
            LogService.Log($"NtHelper.Query_AccountInfo code:{data?.code}");
            return name;
        }
        // Falls back to the trimmed local name when the response has no display name.
        return data.data?.user.display_name ?? name;
    }

    /// <summary>
    /// 异步获取并更新账户昵称
    /// </summary>
    private async void InitializeComponentAsync()
    {
        // The view model name is assigned when the lookup completes, so the remote name, or the
        // local fallback, replaces the initial value.
        ViewModel.UserAccountName = await GetNickName();
    }
}
