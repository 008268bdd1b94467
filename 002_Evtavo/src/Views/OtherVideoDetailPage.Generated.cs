/*
 * Shows the details of one video file and starts its playback. Navigation passes an
 * OtherVideosFileInfo, which LoadFileInfoAsync copies into the view model for display and into the
 * page's own fields. The play handler later reads those fields, so it depends on a load having
 * already run. A refresh delegate is subscribed on arrival and removed on departure, and lets the
 * view model ask the page to reload the same file info.
 */
namespace Evtavo.Views
{
    /// <summary>
    /// OtherVideoDetailPage.
    /// </summary>
    public sealed partial class OtherVideoDetailPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        /// <summary>
        /// Holds the exact delegate added to the view model, so OnNavigatedFrom can remove that
        /// same instance.
        /// </summary>
        private global::Evtavo.Contracts.ViewModels.INavigationApiCall.RefreshPageEventHandler refreshPageHandler;
        private readonly global::Evtavo.ViewModels.OtherVideoDetailViewModel viewModel;
        private string imageTmdbId;
        private string mediaId;
        /// <summary>
        /// Set only by LoadFileInfoAsync; OnPlayClick reads its id and passes it on, so a click
        /// before any load has run finds it null.
        /// </summary>
        private global::Evtavo.Helpers.NtHelperRecord.Base_File_Info baseFileInfo;

        /// <summary>
        /// Gets the ViewModel property.
        /// </summary>
        public global::Evtavo.ViewModels.OtherVideoDetailViewModel ViewModel
        {
            get => this.viewModel;
        }

        private string ImageTmdbId { get => this.imageTmdbId; set => this.imageTmdbId = value; }
        private string MediaId { get => this.mediaId; set => this.mediaId = value; }

        /// <summary>
        /// OtherVideoDetailPage.
        /// </summary>
        public OtherVideoDetailPage()
        {
            this.viewModel = App.GetService<global::Evtavo.ViewModels.OtherVideoDetailViewModel>();
            this.InitializeComponent();
        }

        protected override async void OnNavigatedTo(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            // Any other parameter type loads nothing and subscribes no handler, leaving the view
            // model's default values on screen.
            if (e.Parameter is global::Evtavo.Helpers.OtherVideosFileInfo newFileInfo)
            {
                // The lambda captures newFileInfo, so every refresh reloads the file info from
                // this navigation rather than fetching new data.
                this.refreshPageHandler = async () =>
                {
                    await this.LoadFileInfoAsync(newFileInfo);
                };
                // Subscribed before the first load, so a refresh can still be requested even if
                // that load throws below.
                this.ViewModel.RefreshPageHandler += this.refreshPageHandler;
                try
                {
                    await this.LoadFileInfoAsync(newFileInfo);
                }
                catch (global::System.Exception ex)
                {
                    global::Evtavo.Services.LogService.Log("Loading video details failed: " + ex.Message, "OtherVideoDetailPage", "OnNavigatedTo");
                }
            }
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            // The null check covers navigations that never subscribed; clearing the field
            // afterwards stops a second departure from removing it again.
            if (this.refreshPageHandler != null)
            {
                this.ViewModel.RefreshPageHandler -= this.refreshPageHandler;
                this.refreshPageHandler = null;
            }
            base.OnNavigatedFrom(e);
        }

        private async global::System.Threading.Tasks.Task LoadFileInfoAsync(global::Evtavo.Helpers.OtherVideosFileInfo fileInfo)
        {
            // The loading flag is raised first and dropped in the finally block, so the spinner
            // clears even when a helper call throws; the exception itself still reaches the
            // caller.
            this.ViewModel.IsShowLoadingProgress = true;
            this.ViewModel.IsDataloadOk = false;
            try
            {
                string? userName = await global::Evtavo.Helpers.NetDiskHelper.GetNetDiskUserName(fileInfo.Base_File_Info?.drive_path_info?.drive_type, fileInfo.Base_File_Info?.drive_path_info?.drive_user_id);
                string? file_path = fileInfo?.Base_File_Info?.drive_path_info?.file_path;
                // Splits the stored path into its folder part and its file name; the folder is
                // combined with the drive type and user name for FileSrcPath.
                global::Evtavo.Helpers.Humanizer.SplitFileSrcPath(in file_path, out var filePlace, out var fileName);
                this.ViewModel.VideoTitle = global::Evtavo.Helpers.MediaTitleBuilder.BuildLocalOtherHeader(fileInfo.ImageName);
                this.ViewModel.VideoQuality = fileInfo.VideoResolution;
                this.ViewModel.FileSize = fileInfo.VideoSize;
                this.ViewModel.FileName = fileName;
                this.ViewModel.FileSrcPath = global::Evtavo.Helpers.Humanizer.GetFileSrcInfo(fileInfo?.Base_File_Info?.drive_path_info?.drive_type, userName, filePlace);
                this.ViewModel.VideoTimeSpan = fileInfo.VideoTimeSpan;
                // A watched_duration of 0 shows a fixed label; any other value is multiplied by
                // 1000 before formatting, so 90 is passed to ToDuration4 as 90000.
                this.ViewModel.StartPlayTimeSpan = fileInfo.Base_File_Info.watched_duration == 0 ? "不记录观看进度" : "上次观看至:" + global::Evtavo.Helpers.Humanizer.ToDuration4(fileInfo.Base_File_Info.watched_duration * 1000);
                this.ViewModel.VideoResolution = this.ViewModel.VideoQuality;
                this.ViewModel.WatchedDuration = fileInfo.Base_File_Info.watched_duration;
                this.ViewModel._VideoFileId = fileInfo.Base_File_Info.id;
                this.ImageTmdbId = fileInfo.ImageTmdbId;
                this.MediaId = fileInfo.MediaId;
                this.baseFileInfo = fileInfo.Base_File_Info;
                // Set last, so the page reports success only when all the assignments above have
                // finished and both drive_path_info and id are present.
                this.ViewModel.IsDataloadOk = fileInfo?.Base_File_Info?.drive_path_info is not null && fileInfo?.Base_File_Info?.id is not null;
            }
            finally
            {
                this.ViewModel.IsShowLoadingProgress = false;
            }
        }

        private async void OnPlayClick(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            // When ActivateItem returns true, the click only logs and the current playback is
            // neither cleared nor reloaded.
            var isShowSessionUserFirstDo = App.GetService<global::Evtavo.Converters.Extra.MainWindowManager>().ActivateItem(this.baseFileInfo.id, true);
            if (isShowSessionUserFirstDo)
            {
                global::Evtavo.Services.LogService.Log("已经有影片[ID=" + this.baseFileInfo.id + "]播放了, 这次点击不会重新加载媒体", "OtherVideoDetailPage", "CheckAndRePlayNewVideo");
            }
            else
            {
                // Clears the queue and activates the window before the new media view model is
                // built, so the new item does not join earlier entries.
                App.GetService<global::Evtavo.Converters.Extra.MainWindowManager>().ClearQueue();
                await App.GetService<global::Evtavo.Converters.Extra.MainWindowManager>().ActivateWindowAsync(false);
                var videoTitles = global::Evtavo.Helpers.MediaTitleBuilder.BuildLocalOtherVideoTitles(this.ViewModel.VideoTitle);
                // Uses the ImageTmdbId, MediaId and baseFileInfo captured during the last load,
                // along with titles built from the displayed VideoTitle.
                var localMediaViewModel = await global::Evtavo.Helpers.NetDiskHelper.CreateNewMediaViewModel(new global::Evtavo.Helpers.PlayRelatedInfo(global::Evtavo.Helpers.EmMediaType.EmMediaType_OTHERS, this.baseFileInfo, null, videoTitles.PlayerTitle, this.ImageTmdbId, "0", this.MediaId, 0, 0, false, null, null, null, null, videoTitles.SessionTitle, videoTitles.SessionSubtitle));
                // A null result means the playback data could not be prepared; it is only logged
                // and nothing is played.
                if (localMediaViewModel is null)
                {
                    global::Evtavo.Services.LogService.Log("本地本播放, 播放失败, 缺少准备数据", "OtherVideoDetailPage", "CheckAndRePlayNewVideo");
                }
                else
                {
                    App.GetService<global::Evtavo.Converters.Extra.MainWindowManager>().PlayMedia(localMediaViewModel);
                }
            }
        }

        public async void OnRetryGetOtherMovieDetail()
        {
            // Asks the shell to navigate by the view model's full type name with a null parameter.
            ShellPage.ShellNavigateToPage(this, typeof(global::Evtavo.ViewModels.OtherVideoDetailViewModel).FullName, null, false);
        }

        private async void OnScrollViewerViewChanged(object sender, global::Microsoft.UI.Xaml.Controls.ScrollViewerViewChangedEventArgs e)
        {
        }

        private void OnCoverContainerSizeChanged(object sender, global::Microsoft.UI.Xaml.SizeChangedEventArgs e)
        {
            // Keeps the cover square and fitted to the shorter side: a 400 by 300 container gives
            // 300, so the image becomes 231 by 231.
            global::System.Double size = global::System.Math.Min(e.NewSize.Width, e.NewSize.Height);
            this.CoverImage.Width = size * 0.77; this.CoverImage.Height = size * 0.77;
        }
    }
}
