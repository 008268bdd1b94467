/*
 * Holds the bindable state of a video detail page and follows playback progress. Navigation
 * toggles IsActive, which registers or unregisters this recipient for ProgressChangedMessage. Each
 * message is handled on the UI dispatcher. It is passed to UpdateEpisodeTimeProgressHandler, and
 * when it concerns _CurrVideoFileId it becomes StartPlayTimeSpan text. The constructor starts in
 * the loading state and sizes the cover area from the window's display.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using System.Text.Json;
using Windows.Graphics;

namespace Evtavo.ViewModels;

public partial class ZspaceVideoDetailViewModel : ObservableRecipient, INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
{

    /// <summary>
    /// 界面刷新回调
    /// </summary>
    public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;
    /// <summary>
    /// 当前视频放映时间回调
    /// </summary>
    public event UpdateEpisodeTimeProgressEventHandler? UpdateEpisodeTimeProgressHandler;
    /// <summary>
    /// Receives the file id, the current playback offset and the full media duration.
    /// </summary>
    public delegate void UpdateEpisodeTimeProgressEventHandler(string fileid, TimeSpan timespan, TimeSpan naturalDuration);

    /// <summary>
    /// Prefix text placed before the formatted offset in StartPlayTimeSpan.
    /// </summary>
    public string? _StartPlayTimeSpanFormat;

    /// <summary>
    /// Only progress messages carrying this file id update StartPlayTimeSpan.
    /// </summary>
    public string? _CurrVideoFileId;

    #region 属性列表区


    /// <summary>
    /// 视频名称
    /// </summary>
    [ObservableProperty]
    public partial string? VideoTitle { get; set; }
    /// <summary>
    /// 视频背景
    /// </summary>
    [ObservableProperty]
    public string? _VideoBgImage;
    /// <summary>
    /// 豆瓣评分
    /// </summary>
    [ObservableProperty]
    public partial string? VideoScore { get; set; }
    /// <summary>
    /// 发布日期
    /// </summary>
    [ObservableProperty]
    public partial string? VideoDate { get; set; }
    /// <summary>
    /// 视频类型/分类
    /// </summary>
    [ObservableProperty]
    public partial string? VideoCategoryLabel { get; set; }
    /// <summary>
    /// 视频简介
    /// </summary>
    [ObservableProperty]
    public partial string? VideoDescription { get; set; }
    /// <summary>
    /// 视频文件大小
    /// </summary>
    [ObservableProperty]
    public partial string? FileSize { get; set; }
    /// <summary>
    /// 视频文件名称
    /// </summary>
    [ObservableProperty]
    public partial string? FileName { get; set; }
    /// <summary>
    /// 视频信息
    /// </summary>
    [ObservableProperty]
    public partial string? FileSrcInfo { get; set; }

    /// <summary>
    /// 视频长度显示文本
    /// </summary>
    [ObservableProperty]
    public partial string? VideoTimeSpan { get; set; }

    /// <summary>
    /// 开始播放时长显示文本
    /// </summary>
    [ObservableProperty]
    public partial string? StartPlayTimeSpan { get; set; }

    /// <summary>
    /// 分集显示文本
    /// </summary>
    [ObservableProperty]
    public partial string? EpisodeTotalShow { get; set; }

    /// <summary>
    /// 视频分辨率显示文本
    /// </summary>
    [ObservableProperty]
    public partial string? VideoResolution { get; set; }

    /// <summary>
    /// 显示读取的过程动画
    /// </summary>
    [ObservableProperty]
    public partial bool IsShowLoadingProgress { get; set; }

    /// <summary>
    /// 数据加载是否完成
    /// </summary>
    [ObservableProperty]
    public partial bool IsDataloadOk { get; set; }
    /// <summary>
    /// 设置视频底部封面的最大高度
    /// </summary>
    [ObservableProperty]
    public partial int HeadCoverGridMaxHeight { get; set; }

    #region 视频演员头像列表


    /// <summary>
    /// Actor avatar list scroll flags start enabled until the view reports otherwise.
    /// </summary>
    [ObservableProperty]
    public partial bool IsCanLeftSwichActorAvatarList { get; set; } = true;
    [ObservableProperty]
    public partial bool IsCanRightSwichActorAvatarList { get; set; } = true;

    [ObservableProperty]
    public partial bool IsShowLeftRightSwichActorAvatarList { get; set; } = true;
    #endregion



    #region 影视剧季集表
    /// <summary>
    /// Season and episode list scroll flags also start enabled.
    /// </summary>
    [ObservableProperty]
    public partial bool IsCanLeftSwichSeasonEpisodeList { get; set; } = true;
    [ObservableProperty]
    public partial bool IsCanRightSwichSeasonEpisodeList { get; set; } = true;

    [ObservableProperty]
    public partial bool IsShowLeftRightSwichSeasonEpisodeList { get; set; } = true;

    [ObservableProperty]
    public partial double PageActualWidth { get; set; } = 0;

    [ObservableProperty]
    public partial string? CurrentSeasonText { get; set; }
    #endregion

    #endregion

    public ZspaceVideoDetailViewModel()
    {

        IsShowLoadingProgress = true;
        IsDataloadOk = false;


        //设置封面的最大高度是当前屏幕工作区高度的80%


        IntPtr hWnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hWnd);
        // Nearest fallback still yields a display area when the window is not on any display.
        var displayArea = Microsoft.UI.Windowing.DisplayArea.GetFromWindowId(windowId, Microsoft.UI.Windowing.DisplayAreaFallback.Nearest);

        // Work area height is in physical pixels, so dividing by the DPI scale gives view units; a
        // 1440 pixel work area at scale 1.5 gives 1440 × 0.8 / 1.5 = 768.
        HeadCoverGridMaxHeight = (int)(displayArea.WorkArea.Height * 0.8 / WindowPresenterService.GetDpiScale());

        // Keeps the cover at least 100 units high on very small or heavily scaled displays.
        if (HeadCoverGridMaxHeight < 100)
        {
            HeadCoverGridMaxHeight = 100;
        }
    }


    #region Actors列表区

    #region 界面刷新

    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }

    #endregion


    /// <summary>
    /// 注册视频详情更新时间进度消息
    /// </summary>
    /// <param name="parameter"></param>
    public void OnNavigatedTo(object parameter)
    {
        // Activating the ObservableRecipient registers Receive for ProgressChangedMessage, so
        // progress is tracked only while the page is shown.
        IsActive = true;
    }
    /// <summary>
    /// 注销视频详情更新时间进度消息
    /// </summary>
    public void OnNavigatedFrom()
    {
        // Deactivation unregisters the message handler so a page that is navigated away stops
        // receiving progress.
        IsActive = false;
    }

    /// <summary>
    /// 视频播放器定义的 进度条刷新消息
    /// </summary>
    /// <param name="message"></param>
    public void Receive(ProgressChangedMessage message)
    {
        // Low priority keeps frequent progress updates from delaying other UI work.
        UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () =>
        {
            var fileid = message.PlayRelatedInfo?.Base_File_Info?.id;
            // Messages without a file id cannot be matched to an episode and are dropped.
            if (string.IsNullOrEmpty(fileid)) return;
            // A zero offset is not forwarded, so the handler never receives a zero position.
            if (message.OffsetDuration.TotalSeconds > 0)
            {
                UpdateEpisodeTimeProgressHandler?.Invoke(fileid, message.OffsetDuration, message.NaturalDuration);
            }


            // The offset is converted to milliseconds for Humanizer.ToDuration4, e.g. 90.5 seconds
            // becomes 90500.
            if (fileid == _CurrVideoFileId)
            {
                //更新视频
                StartPlayTimeSpan = _StartPlayTimeSpanFormat + Humanizer.ToDuration4(message.OffsetDuration.TotalSeconds * 1000);
            }


        });
    }
    #endregion
}
