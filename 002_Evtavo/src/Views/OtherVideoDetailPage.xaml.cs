/*
 * Shows the details of a video file that arrives as the navigation parameter, and starts its
 * playback. OnNavigatedTo loads the file once and attaches a refresh handler that runs the same
 * load again. OnNavigatedFrom detaches that handler. LoadFileInfoAsync copies the file's fields
 * into the view model and stores the ids and base file info that OnPlayClick later reads. Playback
 * therefore depends on a finished load.
 */
using Evtavo.Contracts.ViewModels;
using Evtavo.Converters.Extra;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views;

public sealed partial class OtherVideoDetailPage : Page
{
    /// <summary>
    /// The refresh delegate attached to the view model while this page is shown; null otherwise.
    /// </summary>
    private INavigationApiCall.RefreshPageEventHandler? refreshPageHandler;
    /// <summary>
    /// These three fields are set by LoadFileInfoAsync and passed by OnPlayClick into the
    /// PlayRelatedInfo it builds.
    /// </summary>
    private string imageTmdbId;
    private string mediaId;
    /// <summary>
    /// OnPlayClick also uses its id to test whether a window already plays this file.
    /// </summary>
    private NtHelperRecord.Base_File_Info baseFileInfo;

    public OtherVideoDetailViewModel ViewModel { get; }

    public OtherVideoDetailPage()
    {
        // The view model is set before InitializeComponent, so bindings that read ViewModel find
        // it.
        ViewModel = App.GetService<OtherVideoDetailViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // Any other parameter loads nothing and attaches no handler, so refreshPageHandler stays
        // null.
        if (e.Parameter is OtherVideosFileInfo newFileInfo)
        {
            // The handler reloads the same file and is kept so OnNavigatedFrom detaches exactly it.
            refreshPageHandler = async () => await LoadFileInfoAsync(newFileInfo);
            ViewModel.RefreshPageHandler += refreshPageHandler;
            // OnNavigatedTo is async void, so an exception here would reach no caller; a failed
            // load is only logged.
            try
            {
                await LoadFileInfoAsync(newFileInfo);
            }
            catch (Exception ex)
            {
                LogService.Log("Loading video details failed: " + ex.Message);
            }
        }
        base.OnNavigatedTo(e);
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        // The handler is null when the parameter was not a file info, or after an earlier detach.
        if (refreshPageHandler != null)
        {
            ViewModel.RefreshPageHandler -= refreshPageHandler;
            refreshPageHandler = null;
        }
        base.OnNavigatedFrom(e);
    }

    private async Task LoadFileInfoAsync(OtherVideosFileInfo fileInfo)
    {
        // Play stays disabled for the whole load; the spinner is hidden even if a lookup throws.
        ViewModel.IsShowLoadingProgress = true;
        ViewModel.IsDataloadOk = false;
        try
        {
            string? userName = await NetDiskHelper.GetNetDiskUserName(fileInfo.Base_File_Info?.drive_path_info?.drive_type, fileInfo.Base_File_Info?.drive_path_info?.drive_user_id);
            string? filePath = fileInfo.Base_File_Info?.drive_path_info?.file_path;
            // filePlace feeds FileSrcPath below, and fileName is shown on its own.
            Humanizer.SplitFileSrcPath(in filePath, out var filePlace, out var fileName);
            ViewModel.VideoTitle = MediaTitleBuilder.BuildLocalOtherHeader(fileInfo.ImageName);
            ViewModel.VideoQuality = fileInfo.VideoResolution;
            ViewModel.FileSize = fileInfo.VideoSize;
            ViewModel.FileName = fileName;
            ViewModel.FileSrcPath = Humanizer.GetFileSrcInfo(fileInfo.Base_File_Info?.drive_path_info?.drive_type, userName, filePlace);
            ViewModel.VideoTimeSpan = fileInfo.VideoTimeSpan;
            // watched_duration is in seconds; zero means no progress is recorded.
            ViewModel.StartPlayTimeSpan = fileInfo.Base_File_Info.watched_duration == 0 ? "不记录观看进度" : "上次观看至:" + Humanizer.ToDuration4(fileInfo.Base_File_Info.watched_duration * 1000);
            ViewModel.VideoResolution = ViewModel.VideoQuality;
            // WatchedDuration stays in seconds. The text above passes milliseconds to ToDuration4,
            // so 90 seconds goes in as 90000.
            ViewModel.WatchedDuration = fileInfo.Base_File_Info.watched_duration;
            ViewModel._VideoFileId = fileInfo.Base_File_Info.id;
            imageTmdbId = fileInfo.ImageTmdbId;
            mediaId = fileInfo.MediaId;
            baseFileInfo = fileInfo.Base_File_Info;
            // OnPlayClick needs both the drive path info and the file id.
            ViewModel.IsDataloadOk = fileInfo.Base_File_Info?.drive_path_info is not null && fileInfo.Base_File_Info?.id is not null;
        }
        finally
        {
            ViewModel.IsShowLoadingProgress = false;
        }
    }

    private async void OnPlayClick(object sender, RoutedEventArgs e)
    {
        var windowManager = App.GetService<MainWindowManager>();
        // True when this file is already playing: that window is brought forward instead.
        if (windowManager.ActivateItem(baseFileInfo.id, true))
        {
            LogService.Log("已经有影片[ID=" + baseFileInfo.id + "]播放了, 这次点击不会重新加载媒体", "OtherVideoDetailPage", "CheckAndRePlayNewVideo");
            return;
        }

        windowManager.ClearQueue();
        await windowManager.ActivateWindowAsync(false);
        var videoTitles = MediaTitleBuilder.BuildLocalOtherVideoTitles(ViewModel.VideoTitle);
        // The request combines the file info, the built titles and the ids stored by the load. A
        // null view model is only logged, and nothing plays.
        var localMediaViewModel = await NetDiskHelper.CreateNewMediaViewModel(new PlayRelatedInfo(EmMediaType.EmMediaType_OTHERS, baseFileInfo, null, videoTitles.PlayerTitle, imageTmdbId, "0", mediaId, 0, 0, false, null, null, null, null, videoTitles.SessionTitle, videoTitles.SessionSubtitle));
        if (localMediaViewModel is null)
        {
            LogService.Log("本地本播放, 播放失败, 缺少准备数据", "OtherVideoDetailPage", "CheckAndRePlayNewVideo");
        }
        else
        {
            windowManager.PlayMedia(localMediaViewModel);
        }
    }

    public void OnRetryGetOtherMovieDetail()
    {
        // Navigates the shell with the view model's full type name as the page key and no
        // parameter.
        ShellPage.ShellNavigateToPage(this, typeof(OtherVideoDetailViewModel).FullName, null, false);
    }

    private void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
    {
    }

    private void OnCoverContainerSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // The cover stays square at 77% of the container's smaller side.
        var size = Math.Min(e.NewSize.Width, e.NewSize.Height);
        // The size is the smaller side times 0.77. For example, a 400 × 300 container gives a 231
        // × 231 cover.
        CoverImage.Width = size * 0.77;
        CoverImage.Height = size * 0.77;
    }
}
