/*
 * View model for a video detail page. It holds observable text fields for title, score, file and
 * playback information, plus flags for loading state and for the left/right scroll buttons of the
 * actor and episode lists. The constructor sizes the header poster from the work area of the
 * display showing the main window. While the page is shown, IsActive is true, which lets
 * ObservableRecipient deliver ProgressChangedMessage to Receive. Receive moves to the UI
 * dispatcher, forwards each episode's progress through UpdateEpisodeTimeProgressHandler and
 * rewrites StartPlayTimeSpan for the current file.
 */
using System.Net.Http.Headers;
using System.Net.Http;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Text.Json;
using Evtavo.Contracts.ViewModels;
using System.Web;
using Microsoft.UI.Xaml.Shapes;
using CommunityToolkit.WinUI;
using CommunityToolkit.WinUI.Converters;
using Windows.System;
using Evtavo.Core.Contracts.Services;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media;
using Evtavo.Services;
using Microsoft.UI.Xaml.Input;
using System.Runtime.CompilerServices;
using Evtavo.Helpers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Animation;
using Evtavo.Messages;
using Microsoft.Graphics.Display;
using Microsoft.Extensions.DependencyInjection;
using Sentry;
using Microsoft.UI;
using Microsoft.UI.Windowing;

namespace Evtavo.ViewModels;

public partial class FnosVideoDetailViewModel : ObservableRecipient, INavigationApiCall, INavigationAware,IRecipient<ProgressChangedMessage>
{
    [ObservableProperty]
    private string? _videoTitle;
    [ObservableProperty]
    public string? _VideoBgImage;
    [ObservableProperty]
    private string? _videoScore;
    [ObservableProperty]
    private string? _videoDate;
    [ObservableProperty]
    private string? _videoCategoryLabel;
    [ObservableProperty]
    private string? _videoDescription;
    [ObservableProperty]
    private string? _fileSize;
    [ObservableProperty]
    private string? _fileName;
    [ObservableProperty]
    private string? _fileSrcInfo;
    [ObservableProperty]
    private string? _videoTimeSpan;
    /// <summary>
    /// Prefix placed before the formatted position in StartPlayTimeSpan; if it is still null,
    /// interpolation treats it as empty.
    /// </summary>
    public string _StartPlayTimeSpanFormat;

    [ObservableProperty]
    private string? _startPlayTimeSpan;
    [ObservableProperty]
    private string? _episodeTotalShow;
    [ObservableProperty]
    private string? _videoResolution;
    [ObservableProperty]
    private bool isShowLoadingProgress;

    [ObservableProperty]
    private bool _isDataloadOk; //数据加载完成

    [ObservableProperty]
    private int _headCoverGridMaxHeight;

    [ObservableProperty]
    private bool _isCanLeftSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _isCanRightSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _isShowLeftRightSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _isCanLeftSwichSeasonEpisodeList = true;

    [ObservableProperty]
    private bool _isCanRightSwichSeasonEpisodeList = true;

    [ObservableProperty]
    private bool _isShowLeftRightSwichSeasonEpisodeList = true;

    /// <summary>
    /// 当前页面的激活宽度，和页面宽度不同。比如多窗口时，当前窗口只作用了一半的宽度此时，激活宽度是窗口一半，但是页面宽度是整个窗口实际宽度
    /// </summary>
    [ObservableProperty]
    private double _pageActualWidth;

    /// <summary>
    /// 当前选中的季数更多按钮的显示内容
    /// </summary>
    [ObservableProperty]
    private string _currentSeasonText;
    /// <summary>
    /// Receive compares each message's file id with this one, and StartPlayTimeSpan changes only
    /// when they match.
    /// </summary>
    public string _CurrVideoFileId;
    public FnosVideoDetailViewModel()
    {
        IsShowLoadingProgress = true;
        // Writes the backing field directly, so no PropertyChanged is raised during construction.
        _isDataloadOk = false;

        // Finds the display area that holds the main window, falling back to the primary display.
        var displayArea = DisplayArea.GetFromWindowId(Win32Interop.GetWindowIdFromWindow(WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow)), DisplayAreaFallback.Primary);

        //设置海报高度
        _headCoverGridMaxHeight = (int)(displayArea.WorkArea.Height * 0.8 / WindowPresenterService.GetDpiScale());
        // Sets a floor of 100. For example, a 1040-pixel work area with a scale of 1.25 gives 1040
        // × 0.8 / 1.25 = 665.6, which truncates to 665.
        if (_headCoverGridMaxHeight < 100)
        {
            _headCoverGridMaxHeight = 100;
        }
    }

    /// <summary>
    /// 刷新页面数据
    /// </summary>
    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }

    #region INavigationApiCall 实现
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;
    #endregion

    #region INavigationAware 实现
    /// <summary>
    /// 导航到当前VM时触发
    /// </summary>
    /// <param name="parameter"></param>
    public void OnNavigatedTo(object parameter)
    {
        // Activating an ObservableRecipient registers it with the messenger, so progress messages
        // start arriving here.
        this.IsActive = true;
    }

    /// <summary>
    /// 从当前VM导航离开时触发
    /// </summary>
    public void OnNavigatedFrom()
    {
        // Deactivating unregisters it, so no progress updates reach a page the user has left.
        this.IsActive = false;
    }
    #endregion

    #region  更新剧集进度事件处理
    /// <summary>
    /// The arguments are the file id, the playback offset reached, and the media's total duration.
    /// </summary>
    public delegate void UpdateEpisodeTimeProgressEventHandler(string? fileid, TimeSpan timespan, TimeSpan naturalDuration);
    public event UpdateEpisodeTimeProgressEventHandler UpdateEpisodeTimeProgressHandler;

    public void Receive(ProgressChangedMessage message)
    {
        // Messages can be sent from any thread, so the UI-bound updates are queued at low priority
        // on the UI dispatcher.
        UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () =>
        {
            var fileId = message.PlayRelatedInfo?.Base_File_Info?.id;
            // A message without a file id is dropped completely; neither the episode event nor the
            // text is updated.
            if (string.IsNullOrEmpty(fileId))
            {
                return;
            }

            //更新当前影片对应剧集的进度
            if (message.OffsetDuration.TotalSeconds > 0)
                UpdateEpisodeTimeProgressHandler?.Invoke(fileId, message.OffsetDuration, message.NaturalDuration);

            // The episode event above fires for any file with a positive offset. The
            // start-position text, however, follows only the video shown on this page. For
            // example, a 90-second offset is passed to ToDuration4 as 90000 milliseconds.
            if (fileId == _CurrVideoFileId)
            {
                StartPlayTimeSpan = $"{_StartPlayTimeSpanFormat}{Humanizer.ToDuration4(message.OffsetDuration.TotalSeconds * 1000)}";
            }
        });
    }

    #endregion
}
