/*
 * Keeps a single player window. It creates the window on demand, shows a spinner page while a
 * pending unload task finishes, then installs the player page and sets size, title bar colours and
 * a close handler. The Window setter keeps the window presenter service associated with whichever
 * window is current. The close handler sets Window back to null, so the next ActivateWindowAsync
 * builds a new one, and may exit the app when no other window is showing. Playback and queue calls
 * go to a PlaybackMessenger, and queue lookups are refused while no live window exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using WinUIEx;
using App.Callbacks;
using Evtavo.Services;
using Evtavo.Views;
using Evtavo.ViewModels;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Factories;
using CommunityToolkit.WinUI;

namespace Evtavo.Converters.Extra;

internal class MainWindowManager
{
    private WindowEx playWindow;
    private PlaybackMessenger messenger;
    /// <summary>
    /// Created on first forced show and reused, so repeated forced shows share one debounce.
    /// </summary>
    private DispatcherQueueTimer forceTopTimer;
    /// <summary>
    /// Cancels the delayed exit check started by a close handler; creating a new window cancels it
    /// so that a quick reopen keeps the app running.
    /// </summary>
    private CancellationTokenSource forceTopCts;
    private Guid sessionId;

    /// <summary>
    /// Assigning null unassociates the presenter service, which is what the close handler relies
    /// on.
    /// </summary>
    public WindowEx Window
    {
        get => playWindow;
        set {
            playWindow = value;
            if (playWindow is not null)
            {
                App.GetService<IWindowPresenterService>().AssociateWindow(playWindow);
            }
            else
            {
                App.GetService<IWindowPresenterService>().UnAssociateWindow();
            }
        }
    }

    public Guid InstanceId
    {
        get => sessionId;
        private set => sessionId = value;
    }

    public MainWindowManager()
    {
        messenger = new();
        InstanceId = Guid.NewGuid();
    }

    protected async Task CreateAndShowWindowAsync()
    {
        // A live window is reused, so at most one player window is built at a time.
        if (WindowHelper.IsWindowStillActive(Window))
        {
            return;
        }

        forceTopCts?.Cancel();

        WindowEx newWindow = WindowHelper.CreateWindow();
        newWindow.ExtendsContentIntoTitleBar = true;
        Window = newWindow;

        // When this task source is present, a dark page with a centred spinner is shown and
        // activated first. The player page is built only after its task completes, so the await
        // lasts as long as that task stays pending.
        TaskCompletionSource loadTask = PlayerElement.PlayerUnloadTcs;
        if (loadTask != null)
        {
            BlankPage playerLoadPage = new();
            playerLoadPage.RequestedTheme = ElementTheme.Dark;

            ProgressRing progressRing = new();
            progressRing.IsActive = true;
            progressRing.Width = 58d;
            progressRing.Height = 58d;
            progressRing.IsHitTestVisible = false;
            progressRing.HorizontalAlignment = HorizontalAlignment.Center;
            progressRing.VerticalAlignment = VerticalAlignment.Center;

            playerLoadPage.Content = new Grid { Children = { progressRing } };
            try
            {
                newWindow.Content = playerLoadPage;
            }
            catch (COMException ex)
            {
                LogService.Log("[LifecycleService] 初始化载入页面资源调用失败 " + ex.Message);
                return;
            }

            try
            {
                Window?.Activate();
            }
            catch (COMException ex)
            {
                LogService.Log("[LifecycleService] 呼请本窗口激活始终失败 " + ex.Message);
                return;
            }

            await loadTask.Task;

            ((Grid)playerLoadPage.Content).Children.Remove(progressRing);
            playerLoadPage = null;
            progressRing = null;
        }

        PlayerPage playerPage;
        try
        {
            playerPage = new PlayerPage();
        }
        catch (XamlParseException ex)
        {
            LogService.Log("[LifecycleService] 载入目标播放器页面资源失败 " + ex.Message);
            return;
        }

        playerPage.RequestedTheme = ElementTheme.Dark;
        try
        {
            newWindow.Content = playerPage;
        }
        catch (COMException ex)
        {
            LogService.Log("[LifecycleService] 完整展示播放器页面失败 " + ex.Message);
            return;
        }

        AppWindow appWin = WindowHelper.GetAppWindow(newWindow);
        appWin.SetIcon(Path.Combine(AppContext.BaseDirectory, "Assets/WindowIcon.ico"));
        var miniSize = new Windows.Foundation.Size(480f, 270f);
        var dpiScale = WindowPresenterService.GetDpiScale();
        // At dpiScale 1.0 this gives 480+19−3 = 496 by 270+11−2 = 279; at 1.5 it gives 494.5 by
        // 278.
        double dynamicMinW = miniSize.Width + 19.0 - 3f * dpiScale,
        dynamicMinH = miniSize.Height + 11.0 - 2.0f * dpiScale;
        // 控制播放窗口的最小尺寸
        newWindow.MinWidth = dynamicMinW;
        newWindow.MinHeight = dynamicMinH;
        newWindow.Width = 640.0;
        newWindow.Height = 360.0;
        newWindow.CenterOnScreen();
        newWindow.Closed += async (sender, args) =>
        {
            // The queue is cleared through the manager resolved from the service container.
            App.GetService<MainWindowManager>().ClearQueue();
            Window = null;

            // The exit path runs only when the main window is hidden without being minimized, or
            // in silent mode before the main window was ever activated; otherwise closing the
            // player leaves the app running.
            bool mainWindowHidden = !App.MainWindow.Visible && !(App.MainWindow.WindowState == WindowState.Minimized);
            bool silentStart = CommandLineHelper.IsSilentMode && !App.MainWindowEverActivated;
            if (!(mainWindowHidden || silentStart))
            {
                return;
            }

            // Any earlier pending check is cancelled. After 500 ms the app exits only if no live
            // window has appeared in the meantime.
            forceTopCts?.Cancel();
            forceTopCts = new CancellationTokenSource();
            var token = forceTopCts.Token;

            try
            {
                await Task.Delay(500, token);
            }
            catch (TaskCanceledException)
            {
                LogService.Log("[LifecycleService] 唤醒程序任务被窗口侧确立的取消。");
                return;
            }

            if (!WindowHelper.IsWindowStillActive(Window))
            {
                Application.Current.Exit();
            }
        };
        appWin.TitleBar.ButtonForegroundColor = Colors.White;
        appWin.TitleBar.ButtonHoverForegroundColor = Colors.White;
        appWin.TitleBar.ButtonHoverBackgroundColor = Windows.UI.Color.FromArgb(51, 255, 255, 255);
        appWin.TitleBar.ButtonPressedBackgroundColor = Windows.UI.Color.FromArgb(102, 255, 255, 255);
        appWin.TitleBar.BackgroundColor = Colors.Transparent;
        // The page's DataContext must be a PlayerPageViewModel, or this cast throws.
        Window.Activated += ((PlayerPageViewModel)playerPage.DataContext).OnPlayerWindowActive;
    }

    public WindowEx GetWindow()
    {
        return playWindow;
    }

    public static MediaViewModel CreateMediaViewModel(string containerId, PlayRelatedInfo playRelatedInfo)
    {
       return App.GetService<MediaViewModelFactory>().CreateNewMediaViewModel(containerId, playRelatedInfo);
    }

    public static MediaViewModel CreateMediaViewModel(Uri uri, PlayRelatedInfo playRelatedInfo)
    {
       return App.GetService<MediaViewModelFactory>().CreateNewMediaViewModel(uri, playRelatedInfo);
    }

    public static MediaViewModel CreateEmptyMediaViewModel(PlayRelatedInfo playRelatedInfo)
    {
       return App.GetService<MediaViewModelFactory>().CreateEmptyMediaViewModel(playRelatedInfo);
    }

    /// <summary>
    /// A failed activation is logged, not thrown. With forceShow, the window is pinned on top and a
    /// timer unpins it half a second later.
    /// </summary>
    public async Task ActivateWindowAsync(bool forceShow = false)
    {
       await CreateAndShowWindowAsync();
       try
       {
            Window?.Activate();
       }
       catch (COMException ex)
       {
           LogService.Log($"[LifecycleService] 呼请结束玩家面板进程激活被拒绝 {ex.Message}");
       }

       if (forceShow && Window is not null)
       {
           Window.SetIsAlwaysOnTop(true);

           // DispatcherQueue.GetForCurrentThread needs a UI thread the first time this runs.
           forceTopTimer = forceTopTimer ?? DispatcherQueue.GetForCurrentThread().CreateTimer();

           // Stopping before Debounce restarts the half-second wait, so each forced show keeps the
           // window on top for a full 0.5 s.
           forceTopTimer.Stop();

           forceTopTimer.Debounce(SetForceTopFalse, TimeSpan.FromSeconds(0.5));
       }
    }

    public void PlayMedia(MediaViewModel mediaItem)
    {
        messenger?.PlayMedia(mediaItem);
    }

    public void SetQueue(IReadOnlyList<MediaViewModel> videoQueue)
    {
        messenger?.ClearQueue();
        messenger?.SetQueue(videoQueue);
    }

    // 检查播放窗口是否仍然有效
    public bool IsWindowActive()
    {
        return WindowHelper.IsWindowStillActive(Window);
    }

    /// <summary>
    /// Returns false for an empty id or no live window. Returns true when the file is the current
    /// item, optionally resuming it. A failed window activation still returns true.
    /// </summary>
    public bool ActivateItem(string fileId, bool bringMediaToFront = true)
    {
        if (string.IsNullOrEmpty(fileId)) return false;
        if (!WindowHelper.IsWindowStillActive(Window)) return false;

        if (messenger != null && messenger.TryTogglePlayback(fileId, bringMediaToFront))
        {
            try
            {
                Window?.Activate();
            }
            catch (COMException ex)
            {
                LogService.Log("[LifecycleService] 激活播放窗口失败 " + ex.Message);
            }
            return true;
        }

        return false;
    }

    public MediaViewModel FindQueuedItem(string fileId, string collectionId)
    {
        // Without a live window, null is returned without asking the queue.
        if(!WindowHelper.IsWindowStillActive(Window)) return null;
        return messenger?.FindQueuedItem(fileId, collectionId);
    }

    // 清空播放队列
    public void ClearQueue()
    {
        messenger?.ClearQueue();
    }

    /// <summary>
    /// Runs from the debounce timer; a window closed in the meantime is skipped.
    /// </summary>
    private void SetForceTopFalse()
    {
        if (Window is not null)
        {
            Window.SetIsAlwaysOnTop(false);
        }
    }
}
