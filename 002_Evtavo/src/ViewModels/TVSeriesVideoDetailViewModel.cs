/*
 * View model for a TV series detail page, holding the observable text, flags and sizes that the
 * page binds to. The constructor sizes the header cover from the screen's work area. Navigation
 * switches IsActive on and off, so ProgressChangedMessage is received only while the page is
 * shown. Receive passes each playback offset to the page through UpdateEpisodeTimeProgressHandler,
 * and refreshes StartPlayTimeSpan when the message concerns _CurrVideoFileId. RefreshPageData
 * raises RefreshPageHandler so the page can reload itself.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using System;

namespace Evtavo.ViewModels;

public partial class TVSeriesVideoDetailViewModel : ObservableRecipient, INavigationAware, INavigationApiCall, IRecipient<ProgressChangedMessage>
{
    public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;

    [ObservableProperty]
    private string? _VideoTitle;

    [ObservableProperty]
    public string? _VideoBgImage;

    [ObservableProperty]
    private bool _IsDoubanProvide = false;//是否豆瓣视频资源

    [ObservableProperty]
    private string? _VideoScore;

    [ObservableProperty]
    private string? _VideoDate;

    [ObservableProperty]
    private string? _VideoCategoryLabel;

    [ObservableProperty]
    private string? _VideoDescription;

    [ObservableProperty]
    private string? _FileSize;

    [ObservableProperty]
    private string? _FileName;

    [ObservableProperty]
    private string? _FileSrcInfo;

    [ObservableProperty]
    private string? _VideoTimeSpan;

    /// <summary>
    /// Prefix text that Receive puts in front of the humanized offset; it raises no change
    /// notification itself, so it must be set before progress messages arrive.
    /// </summary>
    public string _StartPlayTimeSpanFormat;
    [ObservableProperty]
    private string? _StartPlayTimeSpan;


    /*** 剧集顶部TopInfo Part***/
    [ObservableProperty]
    private string? _EpisodeTotalShow;

    [ObservableProperty]
    private string? _VideoResolution;


    /*** 视频Video TopInfo Part***/

    [ObservableProperty]
    private bool _IsShowLoadingProgress = false;

    [ObservableProperty]
    private bool _IsDataloadOk = false;

    [ObservableProperty]
    private int _HeadCoverGridMaxHeight;


    [ObservableProperty]
    private bool _IsCanLeftSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _IsCanRightSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _IsShowLeftRightSwichActorAvatarList = true;

    // 记录当前是否可以左右切换
    [ObservableProperty]
    private bool _IsCanLeftSwichSeasonEpisodeList = true;
    [ObservableProperty]
    private bool _IsCanRightSwichSeasonEpisodeList = true;

    // 记录当前是否显示左右切换按钮：当列表不足以滚动时，则不显示左右切换
    [ObservableProperty]
    private bool _isShowLeftRightSwichSeasonEpisodeList = true;

    [ObservableProperty]
    private double _pageActualWidth;


    [ObservableProperty]
    public string? _currentSeasonText;

    /// <summary>
    /// Receive compares a message's file id with this value, and only a match rewrites
    /// StartPlayTimeSpan.
    /// </summary>
    public string _CurrVideoFileId;

    public TVSeriesVideoDetailViewModel()
    {
        this.IsShowLoadingProgress = true;
        this.IsDataloadOk = false;

        // 获取屏幕活动区域的高度，并设置按照高度百分比来缩放HeadCoverGridMaxHeight
        DisplayArea displayArea = DisplayArea.GetFromWindowId(Win32Interop.GetWindowIdFromWindow(WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow)), DisplayAreaFallback.Primary);
        // Takes 80% of the work-area height and divides by the DPI scale; e.g. a 1040 px work area
        // at scale 1.25 gives 1040*0.8/1.25 = 665.6, truncated to 665.
        this.HeadCoverGridMaxHeight = (int)((double)displayArea.WorkArea.Height * 0.8 / WindowPresenterService.GetDpiScale());
        // Lower bound so a tiny work area or large scale still leaves a usable header height.
        if (this.HeadCoverGridMaxHeight < 100)
        {
            this.HeadCoverGridMaxHeight = 100;
        }
    }

    /// <summary>
    /// 刷新页面数据，用于搜刮后的刷新
    /// </summary>
    public void RefreshPageData()
    {
        this.RefreshPageHandler?.Invoke();
    }

    public void OnNavigatedTo(object parameter)
    {
        // On ObservableRecipient, setting IsActive to true registers this recipient with the
        // messenger, which is how Receive starts getting ProgressChangedMessage; setting it to
        // false unregisters it.
        base.IsActive = true;
    }

    public void OnNavigatedFrom()
    {
        base.IsActive = false;
    }

    /// <summary>
    /// 进度消息
    /// </summary>
    /// <param name="message">进度消息</param>
    public void Receive(ProgressChangedMessage message)
    {
        // The property update and handler calls are queued on the UI dispatcher at low priority
        // rather than run on the sender's thread, because both feed bound UI.
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Low, () =>
        {
            // 如果有播放记录，则更新播放进度
            if (message.PlayRelatedInfo?.Base_File_Info?.id is string videoFileId && !string.IsNullOrEmpty(videoFileId))
            {
                // A zero offset is not passed to the episode handler, but the StartPlayTimeSpan
                // text below is still rewritten.
                if (message.OffsetDuration.TotalSeconds > 0)
                {
                    this.UpdateEpisodeTimeProgressHandler?.Invoke(videoFileId, message.OffsetDuration, message.NaturalDuration);
                }

                if (videoFileId == this._CurrVideoFileId)
                {
                    // Offset goes to Humanizer.ToDuration4 in milliseconds; e.g. 90.5 s is passed
                    // as 90500.
                    this.StartPlayTimeSpan = this._StartPlayTimeSpanFormat + Humanizer.ToDuration4(message.OffsetDuration.TotalSeconds * 1000);
                }
            }

        });
    }

    /// <summary>
    /// Arguments are the file id, the current playback offset and the video's natural duration,
    /// taken from the message.
    /// </summary>
    public delegate void UpdateEpisodeTimeProgressEventHandler(string fileid, TimeSpan timespan, TimeSpan naturalDuration);
    public event UpdateEpisodeTimeProgressEventHandler? UpdateEpisodeTimeProgressHandler;
}
