/*
 * Hosts a video view whose player is owned by a view model, and covers its creation, fallback and
 * teardown. On load it subscribes to clear requests, awaits view model initialization and attaches
 * the resulting LibVLC player. On unload it detaches the player, disposes it on a thread-pool
 * thread and signals completion through a public static task source. A swap chain failure shows a
 * toast and requests LibVLC mode, and the switch handler clears the view and reinitializes. Tap
 * and wheel input goes to an interaction manager only while the control is enabled.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Linq;
using System.Net.Http;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Evtavo.Messages;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Locales;
using WinUIEx;
using Evtavo.Controls.Managers;
using Microsoft.UI.Xaml.Controls;
using Evtavo.Helpers;
using XamlBindings;

namespace Evtavo.Controls;

public sealed partial class PlayerElement : UserControl, IDisposable
{
    // ViewModel
    internal PlayerElementViewModel viewModel;

    // 覆盖交互管理器
    private readonly PlayerElementInteractionManager _interactionManager;

    // 标记视图的播放器是否已清理
    private bool _libvlcSharpModeSwitched;

    // 资源是否已释放
    private bool _disposed;

    // 点击事件处理器
    public event RoutedEventHandler OnClickEvent;

    private TaskCompletionSource _playerReleaseTcs;
    /// <summary>
    /// Static, so it is shared by every instance. It holds the task of the unload in progress and
    /// is null otherwise.
    /// </summary>
    private static TaskCompletionSource _playerUnloadTcs;
    public static TaskCompletionSource PlayerUnloadTcs
    {
        get => _playerUnloadTcs;
        private set => _playerUnloadTcs = value;
    }

    // 当前播放时间刷新计时器
    private DispatcherTimer _hideOverlayTimer;

    /// <summary>
    /// 初始化 PlayerElement 类的新实例。
    /// </summary>
    public PlayerElement()
    {
        InitializeComponent();

        viewModel = App.GetService<PlayerElementViewModel>();
        var playerElementService = App.GetService<PlayerElementService>();

        _interactionManager = new PlayerElementInteractionManager(viewModel, this);

        // 订阅切换到 LibVLCSharp 模式的事件
        viewModel.OnSwitchLibVLCSharpModeEvent += OnSwitchLibVLCSharpModeEvent;

        // 重置切换状态
        GlobalSetting.Instance._IsLibVLCSharpModeSwitched = false;

        // False means the view may still hold a player, so the next OnClearViewRequested will
        // detach it.
        _libvlcSharpModeSwitched = false;
        VideoView.SwapChainCreationFailed += OnSwapChainCreationFailed;
        // The swap chain options of the view go to a LibVLC player that the element creates.
        VideoView.Initialized += (_, args) => viewModel.CurrSwapChainOptions = args.SwapChainOptions;
    }

    // 交换链创建失败的回调
    private void OnSwapChainCreationFailed(object sender, Exception e)
    {
        LogService.Log($"[PlayerElement]: {e.Message}", nameof(PlayerElement), nameof(OnSwapChainCreationFailed), 59);
        var msg = e.Message;
        // The toast is picked by substring match on the exception message. For example, a message
        // containing the localized resize text gets the resize toast, and a null message falls to
        // the default case.
        var toastMessage = msg switch
        {
            not null when msg.Contains(EvtavoLocales.SwapChainCreationFailureInvisible) => EvtavoLocales.SwapChainCreationFailureInvisibleMessage,
            not null when msg.Contains(EvtavoLocales.SwapChainCreationFailureResize) => EvtavoLocales.SwapChainCreationFailureResizeMessage,
            not null when msg.Contains(EvtavoLocales.SwapChainCreationFailureClosing) => EvtavoLocales.SwapChainCreationFailureClosingMessage,
            _ => EvtavoLocales.SwapChainCreationFailureOtherMessage
        };
        WeakReferenceMessenger.Default.Send(new UpdateToastMessage(toastMessage, 100, true));
        // The mode switch is requested whichever toast was chosen.
        WeakReferenceMessenger.Default.Send(new SwitchLibVLCModeMessage());
    }

    private async void OnSwitchLibVLCSharpModeEvent(object sender, EventArgs e)
    {
        LogService.Log(EvtavoLocales.SwitchLibVLCSharpModeFailureCalled, EvtavoLocales.SwitchLibVLCSharpModeFailure, nameof(OnSwapChainCreationFailed), 77);
        // Switches once, and only away from the player kit: the player is created again, now
        // through LibVLC, and its announcement reaches the view and the playlist.
        if (GlobalSetting.Instance._IsLibVLCSharpModeSwitched || viewModel.PlayerKitPlayer is null)
        {
            return;
        }
        // Set before the await, so a repeated event arriving during InitializeAsync returns early
        // at the guard.
        GlobalSetting.Instance._IsLibVLCSharpModeSwitched = true;
        // The old player is detached from the view before the view model builds its replacement.
        OnClearViewRequested(this, EventArgs.Empty);
        await viewModel.InitializeAsync();
    }

    private void OnVideoViewDoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
    {
        if (!IsEnabled)
        {
            return;
        }
        // Single and double taps share the same manager call and the same OnClickEvent.
        _interactionManager.HandleTap();
        OnClickEvent?.Invoke(sender, e);
    }

    private void OnVideoViewTapped(object sender, TappedRoutedEventArgs e)
    {
        if (!IsEnabled)
        {
            return;
        }
        _interactionManager.HandleTap();
        OnClickEvent?.Invoke(sender, e);
    }

    /// <summary>
    /// 处理鼠标滚轮事件（缩放或音量调节）。
    /// </summary>
    public void VideoView_OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        if (!IsEnabled)
        {
            return;
        }
        _interactionManager.HandlePointerWheel(sender, e);
    }

    /// <summary>
    /// 处理视图加载事件，初始化播放器。
    /// </summary>
    private async void OnVideoViewLoaded(object sender, RoutedEventArgs e)
    {
        // 订阅播放器清理请求
        viewModel.ClearViewRequested += OnClearViewRequested;
        // Awaited first so that MediaVlcPlayer is the instance created by initialization.
        await viewModel.InitializeAsync();
        // 设置视图的播放器实例
        VideoView.MediaPlayer = viewModel.MediaVlcPlayer;
        // 播放器清理完成标记为未完成
        _libvlcSharpModeSwitched = false;

        // 若处于最大化状态，显示控制条并启动播放时间刷新
        if (AppInfo.CheckMaxState())
        {
            _controlBar.Visibility = Visibility.Visible;
            StartAutoHideIfNeeded();
        }
        else
        {
            _controlBar.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// 处理 VideoView 卸载事件。
    /// </summary>
    private async void OnVideoViewUnloaded(object sender, RoutedEventArgs e)
    {
        StopAutoHide();
        // RunContinuationsAsynchronously stops code awaiting PlayerUnloadTcs from running inline
        // inside the finally block below.
        _playerReleaseTcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        PlayerUnloadTcs = _playerReleaseTcs;
        try
        {
            await UnloadPlayerAsync();
            // Reached only when unloading succeeds; an exception skips it and is logged.
            App.GetService<DisposeCollectHelper>().DisposeObjects();
        }
        catch (Exception ex)
        {
            LogService.Log($"[PlayerElement] 卸载播放器失败: {ex.Message}", nameof(OnVideoViewUnloaded), nameof(OnSwapChainCreationFailed), 137);
        }
        finally
        {
            // Runs in finally, so waiters are released even if unloading throws. The static
            // property is then reset to null.
            _playerReleaseTcs.TrySetResult();
            PlayerUnloadTcs = null;
        }
    }

    /// <summary>
    /// 卸载播放器并释放其资源。
    /// </summary>
    private async Task UnloadPlayerAsync()
    {
        // Unsubscribing first means clear requests raised during teardown no longer reach this
        // handler. The steps run in order: progress is sent, the player-changed message gets null,
        // view model events are unloaded, and the view is cleared. Only then is the player
        // disposed off the UI thread, so the view no longer references it.
        viewModel.ClearViewRequested -= OnClearViewRequested;
        viewModel.SendProgressChangedMessage();
        viewModel.SendMediaPlayerChangedMessage(null);
        viewModel.UnloadMediaPlayerEvent();
        OnClearViewRequested(this, EventArgs.Empty);
        await Task.Run(DisposeMediaPlayer);
    }

    /// <summary>
    /// 清除视图上的播放器实例。
    /// </summary>
    private void OnClearViewRequested(object sender, EventArgs e)
    {
        // Makes clearing idempotent. Only the first call after a load sets MediaPlayer to null,
        // until OnVideoViewLoaded resets the flag.
        if (!_libvlcSharpModeSwitched)
        {
            if (VideoView != null)
            {
                VideoView.MediaPlayer = null;
            }
            _libvlcSharpModeSwitched = true;
        }
    }

    /// <summary>
    /// 切换悬浮/悬停控制条（可用于快捷键触发）。
    /// </summary>
    private void OnToggleHoverBarInvoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        // Toggles visibility. Showing starts the refresh timer and hiding stops it.
        bool willShow = _controlBar.Visibility != Visibility.Visible;
        _controlBar.Visibility = willShow ? Visibility.Visible : Visibility.Collapsed;
        if (willShow)
        {
            StartAutoHideIfNeeded();
        }
        else
        {
            StopAutoHide();
        }

        args.Handled = true; // 标记事件已处理
    }

    /// <summary>
    /// 启动播放时间刷新计时器
    /// </summary>
    private void StartAutoHideIfNeeded()
    {
        // The timer is created once. Removing and re-adding the handler keeps exactly one
        // subscription across repeated starts.
        _hideOverlayTimer ??= new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        _hideOverlayTimer.Tick -= OnHideOverlayTimerTick;
        _hideOverlayTimer.Tick += OnHideOverlayTimerTick;
        _hideOverlayTimer.Start();

        // Fills the text immediately instead of waiting for the first 250 ms tick.
        OnHideOverlayTimerTick(this, null);
    }

    /// <summary>
    /// 停止播放时间刷新计时器
    /// </summary>
    private void StopAutoHide() => _hideOverlayTimer?.Stop();

    /// <summary>
    /// 计时器触发，刷新当前播放时间
    /// </summary>
    private void OnHideOverlayTimerTick(object sender, object e)
    {
        // With no PlayerKitPlayer, for example after switching to LibVLC, the text becomes empty.
        _currentTime.Text = viewModel?.PlayerKitPlayer?.GetStatusReport() ?? string.Empty;
    }

    /// <summary>
    /// 实现 IDisposable，释放资源。
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// 释放资源实现。
    /// </summary>
    private void Dispose(bool disposing)
    {
        // Only the interaction manager is disposed here. The media player is released by the
        // unload path.
        if (!_disposed && disposing)
        {
            _interactionManager?.Dispose();
            _disposed = true;
        }
    }

    /// <summary>
    /// 停止并释放媒体播放器
    /// </summary>
    private void DisposeMediaPlayer()
    {
        viewModel.StopMediaPlayer();
        // Blocks the calling thread until async disposal finishes. This is acceptable here because
        // UnloadPlayerAsync runs it through Task.Run, after StopMediaPlayer.
        viewModel.DisposeMediaPlayerAsync().GetAwaiter().GetResult();
    }

}
