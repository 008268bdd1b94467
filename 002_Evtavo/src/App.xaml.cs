/*
 * Builds the application's dependency-injection host, hooks the main window's lifecycle and global
 * exception handlers, and coordinates startup and shutdown. The constructor registers services and
 * subscribes to settings initialization. It then starts background cache, network-config and
 * update tasks. OnLaunched activates the shell, starts the HTTP bridge and schedules a delayed
 * action that brings the window forward after a layout pass. Closing the window either hides it
 * while a player or feedback window is still active, or removes the tray icon, stops the bridge,
 * deletes the debug tag file and signals AppClosing. Unhandled exceptions are logged and tagged
 * for Sentry, then either swallowed or escalated to a fail-fast on a separate thread.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.Extensions.Hosting;
using Microsoft.UI.Xaml.Navigation;
using FileAccess = System.IO.FileAccess;
using Microsoft.UI.Dispatching;
using Windows.Globalization;
using Evtavo.Activation;
using Evtavo.Contracts.Services;
using Evtavo.Converters.Extra;
using Evtavo.Core.Contracts.Services;
using Evtavo.Core.Services;
using Evtavo.Factories;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Models;
using Evtavo.Notifications;
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Events;
using WinUIEx;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Windows.ApplicationModel.DynamicDependency;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Views;
using Microsoft.UI.Xaml.Markup;
using Newtonsoft.Json;
using Sentry.Protocol;
using System.Threading;
using System.Diagnostics;

namespace Evtavo
{
    public partial class App : Application
    {
        /// <summary>
        /// Built once in the constructor; every GetService call resolves through its provider, so
        /// only types registered in ConfigureServices below can be obtained.
        /// </summary>
        private readonly IHost _host;
        /// <summary>
        /// Created by the static initializer rather than resolved from the host, and exposed
        /// unchanged through the static MainWindow property.
        /// </summary>
        private static readonly WindowEx _window = new MainWindow();

        /// <summary>Set true during app shutdown.</summary>
        public static volatile bool IsShuttingDown;
        /// <summary>
        /// Becomes true the first time OnCloseAsync hides the window instead of letting it close.
        /// </summary>
        public bool _bTrayIconHaveShowedTips { get; set; }

        /// <summary>
        /// Cancelled once by Shutdown; its token is handed out as AppClosing so background waits
        /// can end when shutdown begins.
        /// </summary>
        private static readonly CancellationTokenSource AppClosingCts = new();

        /// <summary>延迟启动任务要执行的操作</summary>
        private const LaunchAction StartupLaunchAction = LaunchAction.ShowWindow;

        /// <summary>
        /// Assigned from the host in the constructor; the null! initializer only satisfies nullable
        /// analysis, so reading it earlier yields null.
        /// </summary>
        public static ImageCacheService AppImageCacheService { get; set; } = null!;
        public static UpdateService AppUpdateService { get; set; } = null!;

        /// <summary>
        /// Set by the Activated handler the first time the window reaches any state other than
        /// Deactivated, and never reset; OnLayoutUpdated uses it to keep a silent start hidden.
        /// </summary>
        public static bool MainWindowEverActivated { get; private set; }

        public static UIElement? AppTitlebar { get; set; }
        public IHost Host => _host;
        /// <summary>
        /// Resolves T from the current App's host. A transient registration yields a new instance
        /// per call, a singleton the same one. It must not run before the constructor has built the
        /// host, because Host is read from the field assigned there.
        /// </summary>
        public static T GetService<T>()
            where T : class
        {
            if (Current == null)
            {
                throw new InvalidOperationException("Current is null");
            }

            // A missing registration, or one that resolves to something not assignable to T, gives
            // null from GetService and is reported as ArgumentException.
            if ((Current as App)!.Host.Services.GetService(typeof(T)) is not T service)
            {
                throw new ArgumentException($"{typeof(T)} needs to be registered in ConfigureServices within App.xaml.cs.");
            }

            return service;
        }

        public static WindowEx MainWindow { get; } = _window;

        /// <summary>Fires once when shutdown begins (used to unblock background waits).</summary>
        public static CancellationToken AppClosing => AppClosingCts.Token;

        internal static void Shutdown()
        {
            // Only the first call does anything; later calls return here, so OnCloseAsync and any
            // other caller can invoke it freely.
            if (IsShuttingDown)
            {
                return;
            }

            IsShuttingDown = true;
            try
            {
                // Cancel runs registered token callbacks synchronously, so an exception from one
                // of them surfaces here; it is swallowed so the close sequence continues.
                AppClosingCts.Cancel();
            }
            catch
            {
                // Ignore cancellation signal failures during shutdown
            }
        }

        public App()
        {
            if (RuntimeHelper.IsMSIX)
            {
                // Packaged runs force the UI language to Simplified Chinese before
                // InitializeComponent loads any XAML resources.
                ApplicationLanguages.PrimaryLanguageOverride = "zh-Hans";
            }
            InitializeComponent();
            // The default builder supplies configuration, logging and DI. Pinning the content root
            // to the base directory makes configuration files resolve next to the executable
            // rather than in the working directory.
            _host = Microsoft.Extensions.Hosting.Host.
                CreateDefaultBuilder().
                UseContentRoot(AppContext.BaseDirectory).
                ConfigureServices((context, services) =>
                {
                    ////// Default Activation Handler
                    services.AddTransient<ActivationHandler<LaunchActivatedEventArgs>,
                            DefaultActivationHandler>();

                    ////// Other Activation Handlers
                    services.AddTransient<IActivationHandler, AppNotificationActivationHandler>();

                    ////// Services
                    services.AddSingleton<IAppNotificationService, AppNotificationService>();
                    // Singletons live as long as the host; ILocalSettingsService is initialized
                    // right after the build, and its event drives Sentry setup.
                    services.AddSingleton<ILocalSettingsService, LocalSettingsService>();
                    services.AddSingleton<INetConfigsService, NetConfigsService>();
                    services.AddSingleton<IThemeSelectorService, ThemeSelectorService>();
                    // Transient registrations give each resolution a fresh instance, so every page
                    // or frame that asks gets its own.
                    services.AddTransient<IWebViewService, WebViewService>();
                    services.AddTransient<INavigationViewService, NavigationViewService>();

                    services.AddSingleton<IActivationService, ActivationService>();
                    services.AddSingleton<IPageService, PageService>();
                    services.AddSingleton<ConstantsService>();
                    services.AddSingleton<INavigationService, NavigationService>();

                    // Core Services
                    services.AddSingleton<IFileService, FileService>();

                    // Views and ViewModels
                    services.AddTransient<SettingsViewModel>();
                    // Pages and view models are transient, so each resolution creates a new pair.
                    // ShellPage is transient too, which lets CurrentInstance_Activated build a
                    // fresh shell when the window content is gone.
                    services.AddTransient<SettingsPage>();
                    services.AddTransient<SearchVideoViewModel>();
                    services.AddTransient<SearchVideoPage>();
                    services.AddTransient<OtherVideoDetailViewModel>();
                    services.AddTransient<FilmVideoDetailViewModel>();
                    services.AddTransient<TVSeriesVideoDetailViewModel>();
                    services.AddTransient<EmbyVideoDetailViewModel>();
                    services.AddTransient<JellyfinVideoDetailViewModel>();
                    services.AddTransient<FnosVideoDetailViewModel>();
                    services.AddTransient<ZspaceVideoDetailViewModel>();
                    services.AddTransient<LackResViewModel>();
                    services.AddTransient<LackResPage>();
                    services.AddTransient<NetWorkUnConnectedViewModel>();
                    services.AddTransient<NetWorkUnConnectedPage>();
                    services.AddTransient<ZspaceAuthFailureViewModel>();
                    services.AddTransient<ZspaceAuthFailurePage>();
                    services.AddTransient<LoadDataErrorViewModel>();
                    services.AddTransient<LoadDataErrorPage>();
                    services.AddTransient<FeedbackViewModel>();
                    services.AddTransient<FeedbackPage>();
                    services.AddTransient<UnLoggedViewModel>();
                    services.AddTransient<UnLoggedPage>();
                    services.AddTransient<EmbyMediaViewModel>();
                    services.AddTransient<EmbyItemViewModel>();
                    services.AddTransient<OthersViewModel>();
                    services.AddTransient<OthersPage>();
                    services.AddTransient<TVSeriesViewModel>();
                    services.AddTransient<TVSeriesPage>();
                    services.AddTransient<FilmViewModel>();
                    services.AddTransient<TVShowViewModel>();
                    services.AddTransient<AnineViewModel>();
                    services.AddTransient<CustomizeViewModel>();
                    services.AddTransient<FavoriteViewModel>();
                    services.AddTransient<DocumentaryViewModel>();
                    services.AddTransient<MusicViewModel>();
                    services.AddTransient<RecentPlayListSectionViewModel>();
                    services.AddTransient<VideoListSectionViewModel>();
                    services.AddTransient<EmbyMediaSimplifiedViewModel>();
                    services.AddTransient<JellyfinMediaSimplifiedViewModel>();
                    services.AddTransient<FnosMediaSimplifiedViewModel>();
                    services.AddTransient<ZspaceMediaSimplifiedViewModel>();
                    services.AddTransient<EmbyMediaDetailViewModel>();
                    services.AddTransient<SecondaryViewModel>();
                    services.AddTransient<EmbyItemListViewModel>();
                    services.AddTransient<JellyfinItemListViewModel>();
                    services.AddTransient<FnosItemListViewModel>();
                    services.AddTransient<ZspaceItemListViewModel>();
                    services.AddTransient<EmbyItemListPage>();
                    services.AddTransient<JellyfinItemListPage>();
                    services.AddTransient<FnosItemListPage>();
                    services.AddTransient<ZspaceItemListPage>();
                    services.AddTransient<BlankViewModel>();
                    services.AddTransient<BlankPage>();
                    services.AddTransient<UserGuidePage>();
                    services.AddTransient<UserGuideViewModel>();
                    services.AddTransient<FilmCategoryViewModel>();
                    services.AddTransient<FilmPage>();
                    services.AddTransient<TVShowPage>();
                    services.AddTransient<AninePage>();
                    services.AddTransient<DocumentaryPage>();
                    services.AddTransient<MusicPage>();
                    services.AddTransient<RecentPlayViewModel>();
                    services.AddTransient<RecentPlayPage>();
                    services.AddTransient<HomeViewModel>();
                    services.AddTransient<HomePage>();
                    services.AddTransient<ShellPage>();
                    services.AddTransient<ShellViewModel>();

                    // Configuration
                    services.Configure<LocalSettingsOptions>(context.Configuration.GetSection(nameof(LocalSettingsOptions)));

                    services.AddTransient<PlayerElementViewModel>();

                    services.AddTransient<AudioTrackViewModel>();
                    services.AddTransient<SubtitleTrackViewModel>();
                    services.AddTransient<SeekBarViewModel>();

                    services.AddTransient<PlayerControlsViewModel>();

                    services.AddTransient<PlayerPageViewModel>();
                    services.AddTransient<ToastNotifyViewModel>();
                    // Volume control and the player list are singletons, so their state is shared
                    // by every player page, unlike the transient player view models above.
                    services.AddSingleton<VolumeControlViewModel>();
                    services.AddSingleton<MediaPlayerListViewModel>();
                    services.AddSingleton<MainWindowManager>();
                    services.AddSingleton<DisposeCollectHelper>();

                    // Services
                    services.AddSingleton<MediaViewModelFactory>();
                    services.AddSingleton<MediaPlayerKitService>();
                    services.AddSingleton<MediaLibVlcService>();
                    services.AddSingleton<PlayerElementService>();
                    services.AddSingleton<SeekBarService>();

                    // Services
                    services.AddSingleton<IWindowPresenterService, WindowPresenterService>();
                    services.AddSingleton<ISystemMediaTransportControlsService, SystemMediaTransportControlsService>();

                    services.AddSingleton<MediaTrackService>();
                    services.AddSingleton<ImageCacheService>();
                    services.AddSingleton<UpdateService>();
                    // HttpBridgeService is started in OnLaunched and stopped in OnCloseAsync; as a
                    // singleton, both calls reach the same instance.
                    services.AddSingleton<HttpBridgeService>();
                    services.AddSingleton<AISkillsDownloadService>();
                    services.AddSingleton<AISkillInstallerService>();
                }).
                Build();

            // Subscribed before InitializeAsync is called below, so the handler is in place when
            // settings initialize. Both tasks it starts are discarded, so their failures only
            // reach TaskScheduler_UnobservedTaskException.
            LocalSettingsService.LocalSettingInitialized += (sender, e) =>
            {
                // Sentry setup receives the user name and ID carried by the event arguments and
                // runs on the thread pool.
                _ = Task.Run(() =>
                {
                    SentryHelper.InitSentry(e.UserName, e.UserID);
                });

                _ = Task.Run(async () =>
                {
                    await DataReportHelper.SendShenceEvent("15591d69-7144-4c67-88ea-0d8e2c0f7904", []);
                });
            };
            // The returned task is not awaited, so the constructor carries on while settings load.
            GetService<ILocalSettingsService>().InitializeAsync();

            // Three layers of handlers cover XAML-level exceptions on the UI thread, exceptions
            // that reach the AppDomain, and faulted tasks whose exceptions were never observed.
            UnhandledException += App_UnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // The notification service is resolved and initialized here, before OnLaunched runs
            // activation.
            GetService<IAppNotificationService>().Initialize();

            // Every close request passes through OnCloseAsync, which may veto it by setting
            // Handled.
            MainWindow.Closed += OnCloseAsync;

            MainWindow.Activated += (s, e) =>
            {
                if (e.WindowActivationState != WindowActivationState.Deactivated)
                {
                    MainWindowEverActivated = true;
                }
            };

            // Assigned first so the static property is populated before the background traversal
            // that reads it starts.
            AppImageCacheService = GetService<ImageCacheService>();

            // Cache traversal, network-config loading and the update check run concurrently on the
            // thread pool without being awaited; the constructor can return before any of them
            // finish.
            _ = Task.Run(async () =>
            {
                _ = await AppImageCacheService.TraversalCacheDirItemsTask();
            });

            _ = Task.Run(async () =>
            {
                await App.GetService<INetConfigsService>().InitNetConfigsSettings();
            });

            // Stored statically so other code can reach the same singleton the update check uses.
            AppUpdateService = GetService<UpdateService>();
            //触发应用更新
            _ = Task.Run(async () => await AppUpdateService.CheckUpdate());
        }

        /// <summary>启动操作</summary>
        private enum LaunchAction
        {
            CrashTest = 0,
            ShowWindow = 1,
            ThreadPoolFault = 2,
            AccessViolation = 3,
            StackOverflow = 4,
        }

        /// <summary>
        /// Fire-and-forget, so OnLaunched does not wait through the ten-second delay.
        /// </summary>
        private void ScheduleStartupAction()
        {
            _ = Task.Run(RunStartupActionAsync);
        }

        private async Task RunStartupActionAsync()
        {
            // After a fixed ten-second delay, logs and runs the action chosen by the
            // StartupLaunchAction constant, which is ShowWindow.
            await Task.Delay(TimeSpan.FromSeconds(10));
            LogService.Log($"延迟启动任务执行: {StartupLaunchAction}");
            RunLaunchAction(StartupLaunchAction);
        }

        private void RunLaunchAction(LaunchAction action)
        {
            // Only the branch matching the constant runs; values outside the enum fall to default
            // and do nothing.
            switch (action)
            {
                case LaunchAction.CrashTest:
                    NtHelper.CrashForTest();
                    return;
                case LaunchAction.ShowWindow:
                    // This runs on a thread-pool thread, so the UI work is queued to the window's
                    // dispatcher. TryEnqueue returns false instead of throwing when it cannot
                    // queue, and that result is ignored.
                    MainWindow.DispatcherQueue.TryEnqueue(WaitForContentLayout);
                    return;
                case LaunchAction.ThreadPoolFault:
                    ThreadPool.QueueUserWorkItem(ThrowOnThreadPool);
                    return;
                case LaunchAction.AccessViolation:
                    Marshal.WriteInt32(IntPtr.Zero, 0xDEAD);
                    return;
                case LaunchAction.StackOverflow:
                    RecurseForever(0L);
                    return;
                default:
                    return;
            }
        }

        /// <summary>Thread-pool work item for the ThreadPoolFault action: throws off the UI thread.</summary>
        private static void ThrowOnThreadPool(object? state)
        {
            throw new InvalidOperationException($"{nameof(LaunchAction.ThreadPoolFault)} test");
        }

        /// <summary>
        /// NoInlining keeps each recursive call as a real stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RecurseForever(long depth)
        {
            RecurseForever(depth + 1L);
        }

        /// <summary>
        /// Hooks LayoutUpdated and forces a measure pass so the handler fires on the next layout
        /// even if nothing else changed. If the content is not a FrameworkElement, it only logs and
        /// the window is not brought forward.
        /// </summary>
        private static void WaitForContentLayout()
        {
            if (MainWindow.Content is FrameworkElement element)
            {
                element.LayoutUpdated += OnLayoutUpdated;
                element.InvalidateMeasure();
                return;
            }

            LogService.Log("窗口内容为空，无法等待布局更新");
        }

        /// <summary>
        /// Runs once, after the first layout pass that follows the delay, and brings the main
        /// window forward; a /silent start whose window was never shown stays hidden.
        /// </summary>
        private static void OnLayoutUpdated(object? sender, object e)
        {
            // Unsubscribes first, because LayoutUpdated fires on every layout pass and would
            // otherwise keep raising the window.
            if (MainWindow.Content is FrameworkElement element)
            {
                element.LayoutUpdated -= OnLayoutUpdated;
            }

            // Example: a /silent launch whose window was never activated returns here. Once the
            // user has activated the window, the flag stays true and the window is raised.
            if (CommandLineHelper.IsSilentMode && !MainWindowEverActivated)
            {
                return;
            }

            MainWindow.BringToFront();
        }

        /// <summary>
        /// async void is forced by the override signature. Exceptions after the first await are not
        /// seen by any caller and reach App_UnhandledException instead.
        /// </summary>
        protected override async void OnLaunched(LaunchActivatedEventArgs args)
        {
            // Subscribed before activation so that activations redirected to this running instance
            // are handled by CurrentInstance_Activated.
            AppInstance.GetCurrent().Activated += CurrentInstance_Activated;

            base.OnLaunched(args);

            // Puts the ShellPage into the main window and shows it (not on a /silent start).
            await GetService<IActivationService>().ActivateAsync(args);
            // The bridge starts only after activation completes, and the delayed launch action is
            // scheduled after that.
            GetService<HttpBridgeService>().Start();
            ScheduleStartupAction();
        }

        private void CurrentInstance_Activated(object? sender, AppActivationArguments e)
        {
            // Only plain launch activations re-show the window; other kinds are ignored. The UI
            // work is queued on the dispatcher at low priority.
            if (e.Kind == ExtendedActivationKind.Launch)
            {
                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Low, () =>
                {
                    // If the window content was cleared, a new ShellPage is resolved, with a bare
                    // Frame as the alternative. A failure is logged and the window is still shown.
                    if (App.MainWindow.Content == null)
                    {
                        try
                        {
                            ShellPage shellPage = App.GetService<ShellPage>();
                            App.MainWindow.Content = shellPage != null ? shellPage : new Frame();
                            LogService.Log($"App.Content == null; 已重新创建 ShellPage 内容");
                        }
                        catch (Exception ex)
                        {
                            LogService.Log($"重新创建 ShellPage 失败: {ex.Message}");
                        }
                    }

                    // Show, set foreground, restore from minimized, bring to front and Activate
                    // run in that order so the window ends up visible, normal-sized and focused.
                    App.MainWindow.Show();
                    Helpers.WindowExtensions.SetForegroundWindow(App.MainWindow);
                    // 将窗口恢复到正常大小（如果它被最小化了）
                    if (App.MainWindow.WindowState == WindowState.Minimized)
                    {
                        App.MainWindow.Restore();
                    }
                    App.MainWindow.BringToFront();

                    MainWindow.Activate();
                });
            }
        }

        private void OnCloseAsync(object? sender, WindowEventArgs args)
        {
            // Without an explicit forced exit, a close is vetoed and turned into a hide while a
            // player window or the feedback window is active. Example: closing during playback
            // hides the window and returns before Shutdown runs.
            if (!((MainWindow)MainWindow).IsForceExit)
            {
                // 没有显式强制退出时，
                // 1. 若播放窗口仍处于活动状态
                // 2. 或仍处于保活等待（设置页内弹出的反馈窗口）
                // 都会拦截关闭事件，仅做隐藏，避免进程被提前退出。
                if (GetService<MainWindowManager>().IsWindowActive() || SettingsPage.IsFeedBackWindowStillActive())
                {
                    // Handled cancels the close, so the process and the player window keep
                    // running.
                    args.Handled = true;
                    MainWindow.Hide();

                    if (!_bTrayIconHaveShowedTips)
                    {
                        _bTrayIconHaveShowedTips = true;
                    }

                    return;
                }
            }

            // From here the close proceeds: the tray icon is removed, then AppClosing is
            // cancelled.
            if (MainWindow is MainWindow mainWindow)
            {
                mainWindow?.UninstallTrayIcon();
            }

            Shutdown();

            try
            {
                // Stop errors are ignored so the debug tag file is still deleted afterwards.
                GetService<HttpBridgeService>().Stop();
            }
            catch
            {
            }

            // File.Exists returns false for a null or empty path, so nothing is deleted in that
            // case.
            var tagFileFullName = GetService<ILocalSettingsService>().DebugTagFilePath;
            if (File.Exists(tagFileFullName))
            {
                File.Delete(tagFileFullName);
            }
        }

        /// <summary>AppDomain 的回调函数（第二参数不可更改）</summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        private static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // Runs on whichever thread threw. If the exception object is not an Exception, nothing
            // is logged or reported.
            try
            {
                var ex = e.ExceptionObject as Exception;
                if (ex != null)
                {
                    LogService.Log($"[致命] CurrentDomain_UnhandledException IsTerminating={e.IsTerminating} Exception={ex}");
                    try
                    {
                        // Marks the exception as unhandled and records its source in Data for
                        // Sentry. Writes to Data may be rejected, so failures are ignored and the
                        // crash is still sent.
                        ex.Data[Mechanism.HandledKey] = false;
                        ex.Data[Mechanism.MechanismKey] = "AppDomain.UnhandledException";
                    }
                    catch
                    {
                        // ignored
                    }
                    // IsTerminating is passed through; when it is true, the runtime ends the
                    // process after this handler returns.
                    SentryHelper.SendSentryCrash(ex, e.IsTerminating);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>对 Task 中未能捕获的异常进行统计</summary>
        private static void TaskScheduler_UnobservedTaskException(object? sender, UnobservedTaskExceptionEventArgs e)
        {
            try
            {
                var ex = e.Exception;
                LogService.Log($"TaskScheduler_UnobservedTaskException: {ex}");
                // Marks the exception observed so it is not escalated; it is only logged, not sent
                // to Sentry.
                e.SetObserved();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>XAML 绑定异常处理</summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        private static void App_UnhandledException(object d, Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
        {
            // XAML parse failures are always treated as recoverable. The exception is marked
            // handled, the user gets a toast, and it is sent to Sentry as non-fatal. Example: a
            // message containing "not found." selects the missing-component text, and any other
            // message selects the generic repair text.
            if (e.Exception is XamlParseException ex)
            {
                e.Handled = true;
                LogService.Log("App_UnhandledException" + ex.Message);

                try
                {
                    //判断，是否是能够修复的异常，toast提示用户重启App进行修复

                    string sMsg;
                    if (ex.Message.Contains("not found.") || ex.Message.Contains("找不到"))
                    {
                        sMsg = "未在当前集成环境中检测到联网云盘需要的组件，网上邻居或第三方网盘将无法使用，前往管理界面手动修复？";
                    }
                    else
                    {
                        sMsg = "未知问题尝试修复中，如问题仍然存在，请检查备份恢复状态或自助手册，亦可尝试重装以恢复问题";
                    }

                    // Sent through the weak-reference messenger with a 100 ms delay argument; if
                    // no recipient is registered, no toast appears.
                    IMessengerExtensions.Send(WeakReferenceMessenger.Default, message: new UpdateToastMessage(message: sMsg, _millisecondsDelay: 100, isPlayerToast: true));
                }
                catch
                {
                    //ignore
                }

                try
                {
                    SentryHelper.SendSentryCrash(ex, false);
                }
                catch
                {
                    // ignored
                }

                return;
            }
            // FileNotFoundException and NullReferenceException are swallowed only when they carry
            // no stack trace; with a trace they fall through to the fatal path below.
            if (e.Exception is FileNotFoundException fe)
            {
                if (fe.StackTrace == null)
                {
                    e.Handled = true;
                    LogService.Log("文件缺失异常: " + fe.Message + "， 文件哈希: " + fe.FileName);
                    return;
                }
            }
            if (e.Exception is NullReferenceException nreException)
            {
                if (nreException.StackTrace == null)
                {
                    e.Handled = true;
                    // Only the HResult is logged, but the full exception is sent to Sentry as
                    // non-fatal.
                    LogService.Log($"空引用异常: {nreException.HResult.ToString()}");

                    try
                    {
                        SentryHelper.SendSentryCrash(nreException, false);
                    }
                    catch
                    {
                        // ignored
                    }

                    return;
                }
            }

            // Any other exception is fatal. It is tagged, logged and marked handled so the XAML
            // message loop is not torn down inside this handler, then passed to a separate thread
            // that reports it and ends the process.
            if (e.Exception != null)
            {
                try
                {
                    e.Exception.Data[Mechanism.HandledKey] = false;
                    e.Exception.Data[Mechanism.MechanismKey] = "Application.UnhandledException";
                }
                catch (NotSupportedException)
                {
                    LogService.Log("[非托管异常]" + e.Exception.GetType().Name);
                }
                catch (InvalidCastException)
                {
                    LogService.Log($"[异常类型推断失败] Exception: {e.Exception.GetType().Name}");
                }

                try
                {
                    LogService.Log($"[严重错误]【捕获未处理异常】 Type={e.Exception.GetType().FullName} Message={e.Exception.Message} Details={e.Exception}");
                }
                catch
                {
                    // ignored
                }

                // 稍后终止程序，避免终止消息循环
                try
                {
                    e.Handled = true;
                    var exceptionToThrow = e.Exception;
                    // A foreground thread keeps the process alive until the report is sent and
                    // FailFast runs.
                    var exceptionThrowThread = new Thread(FailFastOnThread)
                    {
                        IsBackground = false,  // 标记为前台线程
                        Name = "ThrowExceptionThread"
                    };
                    exceptionThrowThread.Start(exceptionToThrow);
                }
                catch
                {
                    // ignored
                }

                return;
            }

            // Reached only when Exception is null; the event is logged and left unhandled.
            LogService.Log($"[未知错误]{e}");
        }

        /// <summary>
        /// Receives the exception through Thread.Start and reports it to Sentry as terminating
        /// before ending the process.
        /// </summary>
        private static void FailFastOnThread(object? data)
        {
            var e = (Exception)data!;
            // 先上报堆栈
            try
            {
                SentryHelper.SendSentryCrash(e, true);
            }
            catch
            {
                // ignored
            }

            // 终止程序
            try
            {
                // FailFast ends the process without running finally blocks or finalizers; if it
                // throws, the current process is killed instead.
                Environment.FailFast("【应用程序将关闭】" + e.GetType().FullName + "【错误描述】" + e.Message, e);
            }
            catch
            {
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
