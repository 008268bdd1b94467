/*
 * Shows the detail page for one movie picked from a FilmImageFileInfo navigation parameter and
 * lets the user play one of its video files. OnNavigatedTo queries the movie details by TMDB id
 * through OnPageRefreshHandler, which stores the response in _data. It then fills the view model
 * through SetCoverAndBgImageAsync and builds the version list and the crew list, loading avatars
 * from the image cache. The crew strip pages horizontally by buttons or touch, using geometry
 * state that OnPageGridSizeChanged computes and that the scroll handlers and SetPageEnabled then
 * read. Failed loads navigate the shell to a network-error page with a retry command, or to the
 * logged-out page.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.ViewModels;
using Evtavo.Converters.Extra;
using Evtavo.Helpers;
using Evtavo.Models;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Evtavo.Views;

public sealed partial class FilmVideoDetailPage : Page
{
    /// <summary>
    /// Movie detail payload from the last successful refresh; null until OnPageRefreshHandler
    /// succeeds, and read by playback, version switching and SetCoverAndBgImageAsync.
    /// </summary>
    private Helpers.NtHelperRecord.Movies_Detail_RES.Data? _data;

    /// <summary>
    /// One entry per file in _data.files, in the same order, so an entry's Index is also its
    /// position in that list.
    /// </summary>
    private readonly ObservableCollection<VideoVersionInfo> _videoVersionList = [];// 视频版本/码率

    public ObservableCollection<VideoVersionInfo> VideoVersionList => _videoVersionList;

    /// <summary>
    /// One entry per crew member, added in response order; each entry's avatar width is rewritten
    /// on every resize.
    /// </summary>
    private readonly ObservableCollection<RelatedActorInfo> _relatedActorList = [];// 演职员列表显示

    public ObservableCollection<RelatedActorInfo> RelatedActorList => _relatedActorList;

    /// <summary>
    /// Position in _data.files of the selected version, shared by playback, the version buttons and
    /// SetCoverAndBgImageAsync; reset to 0 whenever it falls out of range.
    /// </summary>
    private int current_item_index
    {
        get; set;
    }

    /// <summary>
    /// /  当前展示的列表 数据集下标
    /// </summary>
    private int _nCurrentItemShowIndex
    {
        get; set;
    }

    /// <summary>
    /// Number of avatars shown per page, or the whole crew count when all of them fit; also the
    /// step used by the left and right scroll buttons.
    /// </summary>
    private int _nCurrentItemWidthCount
    {
        get; set;
    }

    /// <summary>
    /// 演职员头像条目宽度
    /// </summary>
    private double _ActorAvatarWidth
    {
        get; set;
    }

    /// <summary>
    /// Crew count captured by the last resize pass; ScrollRightClick clamps against it.
    /// </summary>
    private int __nItemsCount
    {
        get;
        set;
    }

    /// <summary>
    /// Refreshed for the selected file by SetCoverAndBgImageAsync and passed to GetFileSrcInfo.
    /// </summary>
    private string pixurl_prefix = string.Empty; // 网盘用户名
    /// <summary>
    /// Gap between avatars, used both to decide how many fit and as part of each slot's stride in
    /// FindClosestIndex.
    /// </summary>
    private readonly int _nForwardListItemSpacing = 16; // 前进演职员头像
    /// <summary>
    /// Nominal avatar width, used only to decide how many avatars fit; the real width is then
    /// stretched to fill the viewport.
    /// </summary>
    private readonly int _nForwardListItemWidth = 76; // 前进演职员头像
    private readonly int _nForwardListItemMarginLeftAndRight = 99; // 图片列表的左右边距
    /// <summary>
    /// Subtracted from the viewport width before it is shared among the avatars.
    /// </summary>
    private const double _nActorListViewportPadding = 4d;
    /// <summary>
    /// Collapses bursts of size changes so that the container-measured scroll offset is applied
    /// only 150 ms after the last one.
    /// </summary>
    private readonly DispatcherQueueTimer _resizeDebounceTimer;
    /// <summary>
    /// Saved so that a retry can navigate to this page again with the same parameter.
    /// </summary>
    private object _onNavigateToParam;
    public FilmVideoDetailViewModel ViewModel { get; }
    /// <summary>
    /// Kept so OnNavigatedFrom can remove exactly the delegate that was added.
    /// </summary>
    private INavigationApiCall.RefreshPageEventHandler? _refreshPageEventHandler;
    public FilmVideoDetailPage()
    {
        ViewModel = App.GetService<FilmVideoDetailViewModel>();
        InitializeComponent();
        // Created from the page's own DispatcherQueue, so the debounced action runs on the UI
        // thread.
        _resizeDebounceTimer = DispatcherQueue.CreateTimer();
    }


    private void DelListViewItemDoManipulationDelta(object sender, Microsoft.UI.Xaml.Input.ManipulationDeltaRoutedEventArgs e)
    {
        // Touch drag scrolls against the finger's horizontal movement, scaled by 5 so a short
        // swipe moves the strip further.
        ViewActorAvatarImagePreviewButton.ChangeView(ViewActorAvatarImagePreviewButton.HorizontalOffset - e.Delta.Translation.X * 5, null, null);
    }

    /// <summary>
    /// Maps a horizontal scroll offset to the nearest avatar, treating each slot as one avatar
    /// width plus spacing. For example, with width 80 and spacing 16 the stride is 96; for offset
    /// 130, i=2 gives z=192 and a threshold of 192-16-40=136, so the result is 1, while offset 140
    /// gives 2. An offset beyond every slot gives the last index.
    /// </summary>
    private int FindClosestIndex(double value)
    {
        if (value <= 0)
        {
            return 0;
        }
        int nIndex = ActorAvatarImagePreviewList.Items.Count - 1;
        for (int i = 1; i < ActorAvatarImagePreviewList.Items.Count; i++)
        {
            double z = i * (_ActorAvatarWidth + _nForwardListItemSpacing);
            if (z > value)
            {
                // z-spacing-width/2 is the midpoint of avatar i-1; once the offset passes it, the
                // strip snaps forward to i.
                nIndex = value > z - _nForwardListItemSpacing - _ActorAvatarWidth / 2 ? i : i - 1;
                break;
            }
        }
        if (nIndex <= 0)
        {
            return 0;
        }
        return nIndex;
    }


    private void DelListViewItemDoManipulationCompleted(object sender, Microsoft.UI.Xaml.Input.ManipulationCompletedRoutedEventArgs e)
    {
        // When a fling ends, the strip snaps to a whole avatar so that button paging stays aligned
        // to item boundaries.
        _nCurrentItemShowIndex = FindClosestIndex(ViewActorAvatarImagePreviewButton.HorizontalOffset);
        double x = _nCurrentItemShowIndex == 0 ? 0 : GetXOffset(_nCurrentItemShowIndex);
        ViewActorAvatarImagePreviewButton.ChangeView(x, null, null);
        SetPageEnabled();
    }


    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        try
        {
            // The movie is loaded only for a FilmImageFileInfo parameter; any other parameter is
            // still stored for retry.
            if (e.Parameter is FilmImageFileInfo imageInfo)
            {
                ViewModel.VideoTitle = MediaTitleBuilder.BuildLocalOtherHeader(imageInfo.ImageName);
                ViewModel.FileName = imageInfo.ImageName;
                ViewModel.FileSrcInfo = imageInfo.Base_File_Info?.drive_path_info?.file_path;
                // The closure captures the TMDB id, so a refresh raised by the view model reloads
                // the same movie.
                _refreshPageEventHandler = async () => await OnPageRefreshHandler(imageInfo.ImageTmdbId);
                ViewModel.RefreshPageHandler += _refreshPageEventHandler;
                var isFavForReady = await OnPageRefreshHandler(imageInfo.ImageTmdbId);
                ViewModel.PageActualWidth = ActualWidth;
            }
            base.OnNavigatedTo(e);
            // The parameter is stored only after the load finishes; OnRetryGetVideoDetailInfo
            // replays it.
            _onNavigateToParam = e.Parameter;
        }
        catch (Exception)
        {
            throw;
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        // Unsubscribing stops later view-model refreshes from reloading a page that is no longer
        // shown.
        if (_refreshPageEventHandler != null)
        {
            ViewModel.RefreshPageHandler -= _refreshPageEventHandler;
            _refreshPageEventHandler = null;
        }
        base.OnNavigatedFrom(e);
    }

    private async void PlayButtonClick(object sender, RoutedEventArgs e)
    {
        if (_data.files.Count == 0)
        {
            LogService.Log("没有版本数据", "PlayButtonClick");
            return;
        }

        // Falls back to the first file when the selected index is out of range.
        var index = _data.files.Count > current_item_index ? current_item_index : 0;

        string file_id = _data.files[index].id;
        // When a window already holds this file id, ActivateItem returning true ends the click
        // here without starting playback.
        if (App.GetService<MainWindowManager>().ActivateItem(file_id, true))
        {
            LogService.Log($"播放文件提示：Pop自身，{file_id} ", "PlayButtonClick");
            return;
        }
        // Otherwise the queue is cleared and the window activated before the media view model is
        // built.
        App.GetService<MainWindowManager>().ClearQueue();
        await App.GetService<MainWindowManager>().ActivateWindowAsync(false);

        var seriesInfo = MediaTitleBuilder.BuildLocalMovieTitles(_data);
        // Builds a film-type play request for the selected file; the background URI is passed as
        // null when the response has no background image.
        var mediaData = await NetDiskHelper.CreateNewMediaViewModel(
                new PlayRelatedInfo(EmMediaType.EmMediaType_FILM,
                                _data.files[index],
                                string.IsNullOrEmpty(_data.background_image) ? null : new Uri(_data.background_image),
                                seriesInfo.PlayerTitle,
                                _data.tmdb_id,
                                string.Empty,// 前一小节名字
                                _data.id,
                                0,
                                0,
                                false, null, null, null, null, seriesInfo.SessionTitle, seriesInfo.SessionSubtitle));
        // A null media model is only logged, and nothing is played.
        if (mediaData == null)
        {
            LogService.Log("播放文件提示：无效", "PlayButtonClick");
            return;
        }
        App.GetService<MainWindowManager>().PlayMedia(mediaData);
    }

    public async void OnRetryGetVideoDetailInfo(object sender)
    {
        try
        {
            // Navigating again with the saved parameter runs OnNavigatedTo and the whole load once
            // more.
            ShellPage.ShellNavigateToPage(sender, typeof(FilmVideoDetailViewModel).FullName, _onNavigateToParam);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Moves back one page and clamps at 0; for example, with 5 per page, start 7 becomes 2 and
    /// start 3 becomes 0.
    /// </summary>
    private void ScrollLeftClick(object sender, RoutedEventArgs e)
    {
        if (_nCurrentItemShowIndex - _nCurrentItemWidthCount <= 0)
        {
            _nCurrentItemShowIndex = 0;
        }
        else
        {
            _nCurrentItemShowIndex -= _nCurrentItemWidthCount;
        }
        double x = _nCurrentItemShowIndex == 0 ? 0 : GetXOffset(_nCurrentItemShowIndex);
        ViewActorAvatarImagePreviewButton.ChangeView(x, null, null);
        SetPageEnabled();
    }

    private void ScrollRightClick(object sender, RoutedEventArgs e)
    {
        // Jumps to the last full page when the next step would leave less than a full page after
        // it. For example, with 12 items and 5 per page, start 0 moves to 5, and start 5
        // (5+10>=12) moves to 12-5=7, which shows items 7–11.
        if (_nCurrentItemShowIndex + (_nCurrentItemWidthCount * 2) >= __nItemsCount)
        {
            _nCurrentItemShowIndex = __nItemsCount - _nCurrentItemWidthCount;
        }
        else
        {
            _nCurrentItemShowIndex += _nCurrentItemWidthCount;
        }
        double x = _nCurrentItemShowIndex == 0 ? 0 : GetXOffset(_nCurrentItemShowIndex);
        ViewActorAvatarImagePreviewButton.ChangeView(x, null, null);
        SetPageEnabled();
    }

    /// <summary>
    /// Measures the real offset of an item by transforming the containers of item 0 and item index
    /// into root coordinates and subtracting their X values. It gives 0 when a container is not a
    /// realized ListBoxItem.
    /// </summary>
    private double GetXOffset(int index)
    {
        double nOffsetX = 0.0f;
        if (ActorAvatarImagePreviewList.Items.Count == 0 || index < 0 || index >= ActorAvatarImagePreviewList.Items.Count - 1)// 最后一个跳过
        {
            return nOffsetX;
        }
        var topLeftPoint = new Windows.Foundation.Point(0, 0);
        if (ActorAvatarImagePreviewList.ContainerFromItem(ActorAvatarImagePreviewList.Items[0]) is ListBoxItem firstItem)
        {
            topLeftPoint = firstItem.TransformToVisual(firstItem.XamlRoot.Content).TransformPoint(new Windows.Foundation.Point(0, 0));
        }
        var imageItemWindowCoords = new Windows.Foundation.Point(0, 0);
        if (ActorAvatarImagePreviewList.ContainerFromItem(ActorAvatarImagePreviewList.Items[index]) is ListBoxItem currentItem)
        {
            imageItemWindowCoords = currentItem.TransformToVisual(currentItem.XamlRoot.Content).TransformPoint(new Windows.Foundation.Point(0, 0));
            nOffsetX = imageItemWindowCoords.X - topLeftPoint.X;
        }
        return nOffsetX;
    }

    /// <summary>
    /// SetPageEnabled
    /// </summary>
    private void SetPageEnabled()
    {
        // Left paging is possible once the strip is off its start; right paging is possible while
        // the visible window ends before the last crew entry.
        ViewModel.IsCanLeftSwichActorAvatarList = _nCurrentItemShowIndex != 0;
        ViewModel.IsCanRightSwichActorAvatarList = _nCurrentItemShowIndex + _nCurrentItemWidthCount < RelatedActorList.Count;
        ViewModel.IsShowLeftRightSwichActorAvatarList = ViewModel.IsCanLeftSwichActorAvatarList || ViewModel.IsCanRightSwichActorAvatarList;
    }

    /// <summary>
    /// Fits whole avatars into the viewport and stretches them to fill it. For example, viewport
    /// 500 gives (500+16)/(76+16)=5 avatars, each (500-4-4*16)/5=86.4 wide. It is also called
    /// directly with null args after a refresh.
    /// </summary>
    public void OnPageGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        try
        {
            ViewModel.PageActualWidth = ActualWidth;
            int nItemCount = RelatedActorList.Count;

            if (nItemCount == 0) return;

            double nPageWidth = ViewActorAvatarImagePreviewButton?.ViewportWidth ?? 0;
            // Before layout the viewport width is 0, so the pass is skipped until a later size
            // change.
            if (nPageWidth <= 0) return;

            double nForwardListItemSpacing = _nForwardListItemSpacing;
            double nForwardListItemWidth = (double)_nForwardListItemWidth;
            int nitemCountWidth = (int)((nPageWidth + nForwardListItemSpacing) / (nForwardListItemWidth + nForwardListItemSpacing));
            if (nitemCountWidth <= 0) return;

            double nActorAvatarWidth = (nPageWidth - _nActorListViewportPadding - (nitemCountWidth - 1) * nForwardListItemSpacing) / nitemCountWidth;
            __nItemsCount = nItemCount;
            _ActorAvatarWidth = nActorAvatarWidth;
            foreach (var item in RelatedActorList)
            {
                item.ActorAvatarGridWidth = nActorAvatarWidth;
            }
            // When everything fits there is a single page, so paging is reset to the start.
            if (nItemCount <= nitemCountWidth)
            {
                _nCurrentItemWidthCount = nItemCount;
                _nCurrentItemShowIndex = 0;
            }
            else
            {
                _nCurrentItemWidthCount = nitemCountWidth;
                int nMaxAllowedIndex = nItemCount - nitemCountWidth;
                // Widening the viewport can make the old start leave a partial last page, so the
                // start is clamped to the last full page.
                if (_nCurrentItemShowIndex > nMaxAllowedIndex)
                {
                    _nCurrentItemShowIndex = nMaxAllowedIndex;
                }
                // Scrolls at once using the computed geometry, then corrects the offset with real
                // container positions after the debounce.
                double x = _nCurrentItemShowIndex * (nActorAvatarWidth + nForwardListItemSpacing);
                ViewActorAvatarImagePreviewButton.ScrollToHorizontalOffset(x);

                // The index is copied so the debounced action uses the value from this resize.
                int nTargetIndex = _nCurrentItemShowIndex;
                _resizeDebounceTimer.Debounce(() =>
                {
                    double x = nTargetIndex == 0 ? 0 : GetXOffset(nTargetIndex);
                    ViewActorAvatarImagePreviewButton.ChangeView(x, null, null);
                }, TimeSpan.FromMilliseconds(150));
            }
            SetPageEnabled();
        }
        catch (Exception exp)
        {
            // Exceptions are logged and not rethrown, because this runs as an event handler.
            LogService.Log(nameof(OnPageGridSizeChanged) + exp.Message, nameof(FilmVideoDetailPage));
        }
    }

    private async void OnVideoInfoClickCommandHandler(object sender, RoutedEventArgs e)
    {
        if (PPPPPPContentDialog is not null)
        {
            // The dialog is given this page's XamlRoot before it is shown.
            PPPPPPContentDialog.XamlRoot = this.XamlRoot;
            await ContentDialogHelper.ShowAsync(PPPPPPContentDialog);
        }
    }

    private void VideoInfoContentDialogCloseButton(object sender, RoutedEventArgs e)
    {
        PPPPPPContentDialog.Hide();
    }

    /// <summary>
    /// Shows the loading state and queries the details, then handles three failure cases by
    /// navigating away and returning false. On success it fills all page data and returns true; the
    /// finally block hides the progress indicator on every path, including thrown exceptions, which
    /// still propagate.
    /// </summary>
    private async Task<bool> OnPageRefreshHandler(string tmdbId)
    {
        ViewModel.IsShowLoadingProgress = true;
        ViewModel.IsDataloadOk = false;

        try
        {
            var resp = await Helpers.NtHelper.Query_MoviesDetails(tmdbId);
            if (resp is null)
            {
                Console.WriteLine("无法从网络获取数据");
                // The retry command is bound to OnRetryGetVideoDetailInfo, which replays the saved
                // navigation parameter.
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoDetailInfo));
                return false;
            }
            else if (resp?.code == 10011)
            {
                // For this response code the account is logged out and the logged-out page is
                // shown instead of a retry.
                Console.WriteLine("账号已经在其他客户端登陆 请重新登陆");
                GlobalSetting.Instance.ExitLoginAccount();
                ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName);
                return false;
            }
            else if (resp?.data is null)
            {
                Console.WriteLine("无法从网络获取视频详情数据");
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoDetailInfo));
                return false;
            }
            // _data must be set before SetCoverAndBgImageAsync, which reads the selected file from
            // it.
            _data = resp.data;

            // 设置背景跟封面图
            await SetCoverAndBgImageAsync();
            // 初始化播放列表
            VideoVersionList.Clear();
            int nver = 0;
            foreach (var f in _data.files)
            {
                // 视频版本/码率；
                var tempvwr = Humanizer.GetFormatResolution(f.resolution_width, f.resolution_height);
                // The label comes from the file's width and height, with "+" appended to 4K; Index
                // follows the file order.
                var tempobj = new VideoVersionInfo()
                {
                    Resolution = tempvwr + (tempvwr == "4K" ? "+" : string.Empty),
                    Index = nver++,
                    IsSelected = false
                };
                VideoVersionList.Add(tempobj);
            }
            // The page is its own DataContext, so bindings to VideoVersionList and
            // RelatedActorList resolve against it.
            DataContext = this;
            // The version picker is shown only when there are at least two files.
            if (VideoVersionList.Count > 1)
            {
                VideoVersionListView.Visibility = Visibility.Visible;
            }
            else
            {
                VideoVersionListView.Visibility = Visibility.Collapsed;
            }
            if (VideoVersionList.Count > 0)
            {
                // On a refresh the previous selection is kept when it is still valid; otherwise
                // the first version is selected.
                if (VideoVersionList.Count > current_item_index)
                {
                    VideoVersionList[current_item_index].IsSelected = true;
                }
                else
                {
                    current_item_index = 0;
                    VideoVersionList[current_item_index].IsSelected = true;
                }
            }

            RelatedActorList.Clear();

            foreach (var crew in _data.crew)
            {
                // 添加视频人员 及 其头像数据
                var relatedActorInfo = new RelatedActorInfo() { Name = crew.name, IsDirectorRule = crew.rule == 1, Identity = crew.rule == 1 ? "导演" : $"{(crew.rule == 2 && !string.IsNullOrEmpty(crew.play_as) ? "饰" : string.Empty)}{crew.play_as}" };
                // Alias captured by the avatar callback below, so a late image update lands on
                // this crew entry.
                RelatedActorInfo view = relatedActorInfo;
                // Handed to the cache service, which calls it with a file path; it loads the
                // bitmap on the UI dispatcher and replaces the avatar, logging any failure.
                void setActorAvatarPathHandler(string avatarPath)
                {
                    Helpers.UIDispatcher.TryEnqueue(async () =>
                    {
                        try
                        {
                            var avatarImage = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(avatarPath);
                            if (avatarImage is not null)
                            {
                                view.ActorImageSource = avatarImage;
                            }
                        }
                        catch (Exception exp)
                        {
                            LogService.Log($"GetImageFileAsync error: {exp.Message}  path= {avatarPath}", "OnVideoInfoLoadedH1handler");
                        }
                    });
                }
                // May return an empty path; the callback above can still supply the image later.
                var filepath = await App.AppImageCacheService.GetImageFileAsync(crew.avatar, null, ImageCacheService.ImageCacheType.EmActorHeadImageCache, true, false, setActorAvatarPathHandler, null);
                BitmapImage? imageSource = null;
                if (!string.IsNullOrEmpty(filepath))
                {
                    imageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(filepath);
                }

                // With no cached bitmap, the remote avatar URL is loaded directly.
                if (imageSource is null && !string.IsNullOrEmpty(crew.avatar))
                {
                    imageSource = new BitmapImage(new Uri(crew.avatar));
                }
                relatedActorInfo.ActorImageSource = imageSource;
                void update()
                {
                    RelatedActorList.Add(view);
                }
                // Entries are added on the UI dispatcher one at a time, which keeps the crew
                // order.
                await Helpers.UIDispatcher.EnqueueAsync(update);
            }
            DataContext = this;// actor.data.crew 显示
            // The crew section is hidden when the response has no crew.
            RelatedActorsStackPanel.Visibility = RelatedActorList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            ViewModel.IsDataloadOk = true;
            // Forcing layout makes the strip's viewport width available for the sizing pass that
            // follows.
            VideoDetailScrollViewer.UpdateLayout();
            OnPageGridSizeChanged(this, null);
            return true;
        }
        finally
        {
            ViewModel.IsShowLoadingProgress = false;
        }
    }

    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image img)
        {
            // A cover that fails to load is replaced by the default image.
            img.Source = new BitmapImage(new Uri(NetDiskHelper.DEFAULT_NETDISK_PATH));
        }
    }

    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // Tag true records that a cover has opened; setVideoBgImagePathHandler checks it.
        VideoDefaultBgImageViewer.Tag = true;
        VideoDefaultBgImageViewer.Source = null;// 自动销毁以保证第一张背景图能够正常显示
    }

    private async void OnChangeVideoVersionClicked(object sender, RoutedEventArgs e)
    {
        // The old index is kept so that clicking the already selected version does not reload the
        // cover.
        int _nCurrentItemIndex_old = current_item_index;
        var button = (Button)sender;
        foreach (var item in VideoVersionList)
        {
            // The button's CommandParameter is cast to int and matched against each entry's Index.
            item.IsSelected = (item.Index == (int)button.CommandParameter);
            if (item.IsSelected)
            {
                current_item_index = item.Index;
            }
        }
        if (_nCurrentItemIndex_old != current_item_index)
        {
            await SetCoverAndBgImageAsync();
        }
    }
    private async Task SetCoverAndBgImageAsync()
    {
        // Clamped first because a refresh can return fewer files than before.
        if (current_item_index >= _data.files.Count)
        {
            current_item_index = 0;
        }

        if (_data.files.Count == 0) return;

        // The user name belongs to the selected file's drive, so it is looked up again on every
        // version change.
        var username = await Helpers.NetDiskHelper.GetNetDiskUserName(_data.files[current_item_index].drive_path_info.drive_type, _data.files[current_item_index].drive_path_info.drive_user_id);
        pixurl_prefix = username;

        // Removing before adding keeps each handler subscribed only once across repeated calls.
        VideoBgImageViewer.ImageFailed -= CoverImageFailedRoutedEventHandler;
        VideoBgImageViewer.ImageFailed += CoverImageFailedRoutedEventHandler;

        VideoBgImageViewer.ImageOpened -= CoverImageOpenedRoutedEventHandler;
        VideoBgImageViewer.ImageOpened += CoverImageOpenedRoutedEventHandler;

        // The background image is preferred, with the poster as fallback.
        string originalUrl = !string.IsNullOrEmpty(_data.background_image) ? _data.background_image : _data.poster_image;
        void setVideoBgImagePathHandler(string filepath)
        {
            Helpers.UIDispatcher.TryEnqueue(() =>
            {
                // A path delivered later is applied only when no cover has opened yet.
                if (VideoDefaultBgImageViewer.Tag == null || (bool)VideoDefaultBgImageViewer.Tag == false)
                {
                    ViewModel.VideoBgImage = filepath;
                }
            });
        }
        // The fallback uses the original remote URL as the background.
        void onLoadDefaultImage()
        {
            Helpers.UIDispatcher.TryEnqueue(() =>
            {
                ViewModel.VideoBgImage = originalUrl;
            });
        }

        var filepath = await App.AppImageCacheService.GetImageFileAsync(originalUrl, null, ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache, true, false, setVideoBgImagePathHandler, onLoadDefaultImage);
        if (!string.IsNullOrEmpty(filepath))
        {
            ViewModel.VideoBgImage = filepath;
        }
        ViewModel._VideoFileId = _data.files[current_item_index]?.id;
        ViewModel.VideoTitle = MediaTitleBuilder.BuildLocalMovieHeader(_data.name);
        ViewModel.VideoScore = _data.vote;

        ViewModel.IsDoubanProvide = _data.vote_provider == "douban";
        ViewModel.VideoDate = _data.date;
        ViewModel.VideoCategoryLabel = string.Join(' ', _data.type);
        ViewModel.VideoDescription = _data.desc;
        // The size is set only when it is positive; otherwise the previous value stays.
        if (_data.files[current_item_index].size > 0)
        {
            ViewModel.FileSize = Humanizer.ByteConversionGBMBKB(_data.files[current_item_index].size);
        }
        var videopath = _data.files[current_item_index].drive_path_info.file_path;
        // The file path is split so the folder feeds the source description and the file name is
        // shown separately.
        Humanizer.SplitFileSrcPath(in videopath, out string path, out string fileanme);
        ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(_data.files[current_item_index].drive_path_info.drive_type, pixurl_prefix, path);
        ViewModel.FileName = fileanme;
        ViewModel.VideoTimeSpan = Humanizer.ToDuration2(_data.files[current_item_index].total_duration);
        // Zero watched time shows the restart label; otherwise the duration is multiplied by 1000
        // before formatting, so 90 becomes 90000.
        ViewModel.StartPlayTimeSpan = _data.files[current_item_index].watched_duration == 0u ? "重新开始" : $"继续播放 {Humanizer.ToDuration4(_data.files[current_item_index].watched_duration * 1000)}";
        ViewModel.VideoResolution = Humanizer.GetFormatResolution(_data.files[current_item_index].resolution_width, _data.files[current_item_index].resolution_height);
    }

    /// <summary>
    /// One selectable version button; only IsSelected raises change notifications, and Index and
    /// Resolution are set once when the entry is created.
    /// </summary>
    public class VideoVersionInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public int Index { get; set; } = 0;
        public bool _isSelected { get; set; }
        public System.Windows.Input.ICommand? ClickCommand { get; set; }
        public string? Resolution { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }
    }
    /// <summary>
    /// One crew avatar entry; the image and grid width raise change notifications because both are
    /// updated after the entry is bound, while Name, Identity and IsDirectorRule are set once at
    /// creation.
    /// </summary>
    public class RelatedActorInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        private BitmapImage? _actorImageSource;
        public BitmapImage? ActorImageSource
        {
            get => _actorImageSource;
            set
            {
                if (_actorImageSource != value)
                {
                    _actorImageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActorImageSource)));
                }
            }
        }
        public string? Name { get; set; }
        public string? Identity { get; set; }
        public bool IsDirectorRule { get; set; }
        public double _actorAvatarGridWidth { get; set; }

        public double ActorAvatarGridWidth
        {
            get => _actorAvatarGridWidth;
            set
            {
                if (_actorAvatarGridWidth != value)
                {
                    _actorAvatarGridWidth = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActorAvatarGridWidth)));
                }
            }
        }
    }
}
