/*
 * The data-bound half of the Emby video detail view model. It holds the title, file and playback
 * text the page shows, sizes the header cover from the current display's work area, and reacts to
 * playback progress messages while the page is active. Receive queues its work on UIDispatcher. It
 * then forwards progress for any file to UpdateEpisodeTimeProgressHandler subscribers and rewrites
 * the start-position text only for the file held in _CurrVideoFileId.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.Views;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using Newtonsoft.Json.Linq;
using WinRT.Interop;
using Windows.Foundation.Metadata;

namespace Evtavo.ViewModels;

public partial class EmbyVideoDetailViewModel : ObservableRecipient, INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
{
    [ObservableProperty]
    private string _VideoTitle;
    
    [ObservableProperty]
    public string _VideoBgImage;

    [ObservableProperty]
    private string _VideoScore;

    [ObservableProperty]
    private string _VideoDate;

    [ObservableProperty]
    private string _VideoCategoryLabel;

    [ObservableProperty]
    private string _VideoDescription;

    [ObservableProperty]
    private string _FileSize;

    [ObservableProperty]
    private string _FileName;

    [ObservableProperty]
    private string _FileSrcInfo;
    
    [ObservableProperty]
    private string _VideoTimeSpan;

    /// <summary>
    /// Plain public field, not observable: it is the prefix Receive puts before the formatted
    /// offset, so changing it alone does not update the UI.
    /// </summary>
    public string _StartPlayTimeSpanFormat;
    
    [ObservableProperty]
    private string _StartPlayTimeSpan;

    [ObservableProperty]
    private string _EpisodeTotalShow;

    [ObservableProperty]
    private string _VideoResolution;

    [ObservableProperty]
    private bool _IsShowLoadingProgress;

    [ObservableProperty]
    private bool _IsDataloadOk;

    [ObservableProperty]
    private int _HeadCoverGridMaxHeight;

    [ObservableProperty]
    private bool _IsCanLeftSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _IsCanRightSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _IsShowLeftRightSwichActorAvatarList = true;

    [ObservableProperty]
    private bool _IsCanLeftSwichSeasonEpisodeList = true;

    [ObservableProperty]
    private bool _IsCanRightSwichSeasonEpisodeList = true;

    [ObservableProperty]
    private bool _IsShowLeftRightSwichSeasonEpisodeList = true;

    [ObservableProperty]
    private double _PageActualWidth;

    
    [ObservableProperty]
    private string _currentSeasonText;

    /// <summary>
    /// Receive compares message file ids against this; only a match rewrites StartPlayTimeSpan.
    /// </summary>
    public string _CurrVideoFileId;

    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
    
    public delegate void UpdateEpisodeTimeProgressEventHandler(string fileid, TimeSpan timespan,TimeSpan naturalDuration);
    /// <summary>
    /// Raised for every file id with a positive offset, not only the current one, so subscribers
    /// can update progress on other episodes.
    /// </summary>
    public event UpdateEpisodeTimeProgressEventHandler UpdateEpisodeTimeProgressHandler;

    public EmbyVideoDetailViewModel()
    {
        IsShowLoadingProgress = true;
        // Assigns the backing field directly, so no PropertyChanged is raised during construction.
        _IsDataloadOk = false;
        IntPtr hWnd = WindowNative.GetWindowHandle(App.MainWindow);
        WindowId wndId = Win32Interop.GetWindowIdFromWindow(hWnd);
        var appWindow = DisplayArea.GetFromWindowId(wndId, DisplayAreaFallback.Primary);
        // Example: a work area 1040 high at DPI scale 1.25 gives 1040 * 0.8 / 1.25 = 665.6,
        // truncated to 665.
        _HeadCoverGridMaxHeight =
            (int)(appWindow.WorkArea.Height * 0.8 / WindowPresenterService.GetDpiScale());//80%的高度
        // A floor of 100 keeps the header usable on a very small work area or a large scale.
        if (_HeadCoverGridMaxHeight < 100)
        {
            _HeadCoverGridMaxHeight = 100;
        }
    }

    public void OnNavigatedTo(object parameter)
    {
        // Activating an ObservableRecipient registers it for messages and deactivating unregisters
        // it, so progress is handled only while this page is shown.
        IsActive = true;
    }
    
    public void OnNavigatedFrom()
    {
        IsActive = false;
    }


    public void Receive(ProgressChangedMessage message)
    {
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Low, () =>
        {
            string fileid = message.PlayRelatedInfo?.Base_File_Info?.id;
            if (string.IsNullOrEmpty(fileid))
            {
                return;
            }
            // A zero offset skips subscribers, but the current-file text below is still rewritten.
            if (message.OffsetDuration.TotalSeconds > 0)
            {
                UpdateEpisodeTimeProgressHandler?.Invoke(fileid,message.OffsetDuration,message.NaturalDuration);
            }

            if (fileid == _CurrVideoFileId)
            {
                // ToDuration4 is passed milliseconds, e.g. an offset of 90.5 s becomes 90500.
                StartPlayTimeSpan =
                    _StartPlayTimeSpanFormat + Humanizer.ToDuration4(message.OffsetDuration.TotalSeconds * 1000);
            }
        });
        
    }
}
