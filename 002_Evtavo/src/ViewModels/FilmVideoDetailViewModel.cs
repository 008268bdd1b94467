/*
 * Backs a video detail page with bindable fields for title, score, file and playback info, loading
 * flags, and a header height cap worked out from the screen at construction. Page refreshes go to
 * whoever subscribes to RefreshPageHandler. Navigating to the page activates the recipient so it
 * gets progress messages, and leaving deactivates it. While active, progress reports for the file
 * whose id matches _VideoFileId update the last-played text.
 */
using Evtavo.Messages;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Services;
using Microsoft.UI.Text;
using Path = System.IO.Path;

namespace Evtavo.ViewModels;

public partial class FilmVideoDetailViewModel : ObservableRecipient,  INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
{
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    public string _VideoFileId;

    public FilmVideoDetailViewModel()
    {
        // The view model starts in the loading state, with data marked as not loaded until
        // something sets these flags.
        this.IsShowLoadingProgress = true;
        this.IsDataloadOk = false;

        DisplayArea displayArea = DisplayArea.GetFromWindowId(
            Microsoft.UI.Win32Interop.GetWindowIdFromWindow(WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow)),
            DisplayAreaFallback.Primary);
        // Caps the header at 80% of the work-area height divided by the DPI scale, truncated to
        // int; for example 1040 px at scale 1.25 gives 832 / 1.25 = 665, and any result below 100
        // is raised to 100.
        this._HeadCoverGridMaxHeight = (int)(displayArea.WorkArea.Height*0.8 / WindowPresenterService.GetDpiScale());
        if (this._HeadCoverGridMaxHeight < 100)
        {
            this._HeadCoverGridMaxHeight = 100;
        }
    }
    public void RefreshPageData()
    {
        // The null check keeps the call from throwing when no page has subscribed.
        if (this.RefreshPageHandler != null)
        {
            this.RefreshPageHandler();
        }
    }
    [ObservableProperty]
    private string _VideoTitle;

    [ObservableProperty]
    public string _VideoBgImage;
    [ObservableProperty]
    private bool _IsDoubanProvide = false;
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
    [ObservableProperty]
    private string _StartPlayTimeSpan;
    [ObservableProperty]
    private string _VideoResolution;

    [ObservableProperty]
    private bool _IsShowLoadingProgress;
    [ObservableProperty]
    private bool _IsDataloadOk = false;
    [ObservableProperty] private int _HeadCoverGridMaxHeight = 0;

    [ObservableProperty]
    private bool _IsCanLeftSwichActorAvatarList = true;
    [ObservableProperty]
    private bool _IsCanRightSwichActorAvatarList = true;
    [ObservableProperty]
    private bool _IsShowLeftRightSwichActorAvatarList = true;
    [ObservableProperty]
    private double _PageActualWidth = 0;

    public void OnNavigatedTo(object parameter)
    {
        // Setting IsActive registers this recipient with the messenger so Receive starts getting
        // progress messages, and clearing it on leave unregisters it.
        this.IsActive = true;
    }

    public void OnNavigatedFrom()
    {
        this.IsActive = false;
    }

    public void Receive(ProgressChangedMessage message)
    {
        // The update is queued at low priority and applies only when the file id is present,
        // equals _VideoFileId and the offset is positive; a null anywhere in the info chain yields
        // a null id and the message is ignored.
        UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () =>
        {
            var file_id = message.PlayRelatedInfo?.Base_File_Info?.id;
            if (!string.IsNullOrEmpty(file_id) && (file_id == _VideoFileId) && (message.OffsetDuration.TotalSeconds > 0))
            {
                this.StartPlayTimeSpan = $"上次播放: {Humanizer.ToDuration4(message.OffsetDuration.TotalSeconds * 1000)}";
            }
        });
    }
}
