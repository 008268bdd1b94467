/*
 * Loads a Jellyfin media item's details into the page's view model when the page is opened with a
 * JellyfinImageFileInfo. The same load runs again whenever the view model raises its refresh
 * handler. ValidateImageFileAsync stores the file info and authorization headers in page fields,
 * fetches the item detail, and fills in genres, rating, date, description and the actor list. It
 * then branches: a TV series loads its season and episode lists, restores the next-up position and
 * builds the season menu, while a movie resolves its backdrop, source path, duration, resume
 * point, resolution and size. The two static loaders fetch images through the app image cache and
 * set a file URI on a BitmapImage on the UI dispatcher, whether the path comes back from the call
 * or arrives later through the success callback.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views;

public sealed partial class JellyfinVideoDetailPage : Page
{
    /// <summary>
    /// Returns false when the item detail or the season/episode lists cannot be fetched, and true
    /// otherwise. It writes the page fields currentImageFileInfo, imageTagMap, videoDetailInfo,
    /// tvSeriesSeasonInfo and TvEpisodeInfos, which later steps read in place of the parameter.
    /// </summary>
    private async Task<bool> ValidateImageFileAsync(JellyfinImageFileInfo imageFileInfo)
    {
        // Assigned first because the actor loop and the movie branch read currentImageFileInfo,
        // not imageFileInfo.
        currentImageFileInfo = imageFileInfo;

        // 构建封面图片及头像图片加载所需的请求头
        imageTagMap = new Dictionary<string, string>
        {
            [CommonIdentifier.HEADER_AUTHORIZATION] = imageFileInfo.JellyfinRelatedInfo.Credential.token,
            [CommonIdentifier.HEADER_X_EMBY_TOKEN] = CommonIdentifier.HEADER_X_EMBY_TOKEN_PREFIX + imageFileInfo.JellyfinRelatedInfo.Credential.jellyfin_user_id + CommonIdentifier.HEADER_X_EMBY_TOKEN_SUFFIX
        };

        // 加载视频详情信息
        ViewModel.IsShowLoadingProgress = true;
        // There is no catch, so an exception from a network or cache call reaches the caller; the
        // finally block still hides the loading indicator.
        try
        {
            var dbmediaItemDetailInfo = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(
                    imageFileInfo.JellyfinRelatedInfo.Credential, imageFileInfo.Base_File_Info.id, false);
            if (dbmediaItemDetailInfo is null)
            {
                Services.LogService.Log($$"""文件系统未找到视频项目详情信息。""");

                // The toast and the redirect only happen when IsCurrentPage() is true, and the
                // redirect hands OnRetryGetVideoDetailInfo to the network page as its retry
                // command.
                if (IsCurrentPage())
                {
                    // 发送消息显示气泡框
                    WeakReferenceMessenger.Default.Send(
                        new UpdateToastMessage(
                            "FileNotFoundTips".GetLocalized(),
                            100,
                            false
                        )
                    );

                    // 导航到接口无法连接时的页面
                    ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName!,
                        new RelayCommand<object>(OnRetryGetVideoDetailInfo), false);
                }

                // Returns before videoDetailInfo or any detail field is overwritten, so values
                // from an earlier load remain on screen.
                return false;
            }

            videoDetailInfo = dbmediaItemDetailInfo;

            // Categories
            if (videoDetailInfo.Genres != null)
            {
                // Genres are joined with single spaces, for example ["Drama", "Crime"] becomes
                // "Drama Crime"; when Genres is null the previous label is kept.
                ViewModel.VideoCategoryLabel = string.Join(' ', videoDetailInfo.Genres);
            }

            // Ratings
            ViewModel.VideoScore = videoDetailInfo.CommunityRating?.ToString("0.0") ?? "";

            // Year Date
            if (videoDetailInfo.PremiereDate.Ticks > 0)
            {
                // A default DateTime has zero Ticks, so an item without a premiere date leaves
                // VideoDate unchanged.
                ViewModel.VideoDate = videoDetailInfo.PremiereDate.ToString("yyyy-MM-dd");
            }

            // Description
            ViewModel.VideoDescription = videoDetailInfo.Overview;

            // 演员&角色列表清空
            GetRelatedActors().Clear();
            // Clearing the list and resetting the start index before the loop keeps a refresh from
            // duplicating actors.
            SetActorStartIndex(0);

            // Actors are handled one at a time: each waits for its image lookup and its UI
            // insertion before the next begins. A null People list yields no actors.
            foreach (var actor in videoDetailInfo.People ?? Enumerable.Empty<EmbyVideoDetailInfo.Actor>())
            {
                var itemActorImageUri = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(currentImageFileInfo.JellyfinRelatedInfo.Credential,
                    actor.Id, ImageType.Primary, actor.PrimaryImageTag, 185);

                // Type "1" is labeled CreatorAndAuthor; Type "2" puts VoiceActor in front of the
                // role, so Role "Narrator" becomes "VoiceActorNarrator"; any other type shows only
                // the role.
                bool isDirectorOrAuthor = actor.Type == "1";
                JellyfinRelatedActorInfo tmpActorInfo = new()
                {
                    Name = actor.Name,
                    Identity = isDirectorOrAuthor
                        ? "CreatorAndAuthor"
                        : ((actor.Type == "2" ? "VoiceActor" : "") + actor.Role)
                };

                // 缓存图片
                var imageFilePath = await App.AppImageCacheService.GetImageFileAsync(
                    itemActorImageUri,
                    imageTagMap,
                    ImageCacheService.ImageCacheType.EmActorHeadImageCache, true, false,
                    (path) => UIDispatcher.TryEnqueue(() => tmpActorInfo.ActorImageSource = new BitmapImage(new Uri(path))),
                    null);

                BitmapImage? bitmapImage = null;
                if (!string.IsNullOrEmpty(imageFilePath))
                {
                    // 将缓存图片设置为演员头像
                    bitmapImage = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(imageFilePath);
                }

                // Set even when no cached path was returned, in which case the source is null
                // until the cache callback assigns one on the UI thread.
                tmpActorInfo.ActorImageSource = bitmapImage;

                // 添加到演员列表（Dispatch）
                await UIDispatcher.EnqueueAsync(() =>
                {
                    if (isDirectorOrAuthor)
                    {
                        // Inserting at index 0 puts creators ahead of the cast, and several
                        // creators end up in reverse order of People.
                        GetRelatedActors().Insert(0, tmpActorInfo);
                    }
                    else
                    {
                        GetRelatedActors().Add(tmpActorInfo);
                    }
                }, DispatcherQueuePriority.Normal);
            }

            // 显示控制
            seasonPanel.Visibility = GetRelatedActors().Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            // 强制动态刷新行宽度边界
            actorListBox.UpdateLayout();
            // Runs after actorListBox.UpdateLayout() so the avatar grid is sized from the freshly
            // measured list.
            OnActorAvatarGridSizeChanged(this, null);

            // 加载选集网格
            if (Category.Value.TVSeries == videoDetailInfo.Type)
            {
                // 获取指定剧集番剧的 季&集 相关信息
                var (seasonInfo, episodeInfos) = await GetJellyfinTvSeriesRelatedInfo(
                    imageFileInfo.JellyfinRelatedInfo.Credential, videoDetailInfo.Id);

                // A null in either result aborts the load with false; the actor list filled above
                // stays in place.
                if (seasonInfo == null || episodeInfos == null)
                {
                    Services.LogService.Log(
                        $$"""获取剧集季/集基础信息失败 - Credential: {{imageFileInfo.JellyfinRelatedInfo.Credential}}, SeriesId: {{videoDetailInfo.Id}}。""");

                    if (IsCurrentPage())
                    {
                        // Notice user
                        WeakReferenceMessenger.Default.Send(
                            new UpdateToastMessage(
                                "FileNotFoundTips".GetLocalized(),
                                100,
                                false
                            )
                        );
                    }

                    return false;
                }

                // 季&集 related
                tvSeriesSeasonInfo = seasonInfo;
                // The season and episode collections are replaced before the indices are reset, so
                // the indices never point into old lists.
                TvEpisodeInfos = episodeInfos;

                // 清空
                SetCurrentSeasonIndex(0);
                // Season and episode both start at 0 and change only when next-up info with at
                // least one item is returned.
                SetCurrentEpisodeIndex(0);

                // 恢复进度
                // 获取自剧集进度详情
                var tvSeriesNextUpInfo = await NetDiskHelper.JellyfinNetDisk.GetTVSeriesNextUpInfo(
                    imageFileInfo.JellyfinRelatedInfo.Credential,
                    videoDetailInfo.Id);
                // Requiring TvEpisodeInfos.Count > 0 keeps the TvEpisodeInfos[...] lookup below
                // within range.
                if (tvSeriesNextUpInfo != null && tvSeriesNextUpInfo.Items.Count > 0 && TvEpisodeInfos.Count > 0)
                {
                    // ParentIndexNumber is converted to a zero-based list index, for example
                    // season 1 → 0 and season 3 → 2. Season 0 or lower is clamped to 0.
                    // IndexNumber stays the episode number: SwitchSeasonEpisodeSelectionAsync
                    // matches it against each episode's IndexNumber.
                    int curParentIndex = Math.Max(tvSeriesNextUpInfo.Items[0].ParentIndexNumber - 1, 0);
                    // A negative episode number is clamped to 0.
                    int curIndex = Math.Max(tvSeriesNextUpInfo.Items[0].IndexNumber, 0);

                    // A season index past the end of TvEpisodeInfos falls back to the first
                    // season. A null item list falls back to episode 0.
                    SetCurrentSeasonIndex((curParentIndex >= TvEpisodeInfos.Count) ? 0 : curParentIndex);
                    // The index is read back through GetCurrentSeasonIndex() so the lookup uses
                    // the value after the out-of-range fallback.
                    var curVals = TvEpisodeInfos[GetCurrentSeasonIndex()]?.Items;
                    SetCurrentEpisodeIndex((curVals == null) ? 0 : curIndex);
                }

                // 刷新集选择
                await UIDispatcher.EnqueueAsync(() => BuildSeasonMenu(tvSeriesNextUpInfo), DispatcherQueuePriority.Normal);
                // The season menu is built on the UI dispatcher and awaited first, so selecting
                // the season and episode runs after the menu exists. BuildSeasonMenu may receive
                // null next-up info.
                await this.SwitchSeasonEpisodeSelectionAsync(GetCurrentSeasonIndex(), GetCurrentEpisodeIndex());
            }
            else if (Category.Value.Movie == videoDetailInfo.Type)
            {
                // 电影标题
                ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbyDetailHeader(videoDetailInfo.Name);

                // 获取背景图片地址
                var (finalCoverImageUri, fanartUrl) = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrlWithFallback(
                    currentImageFileInfo.JellyfinRelatedInfo.Credential,
                    currentImageFileInfo.JellyfinRelatedInfo.Item,
                    ImageType.Backdrop,
                    1280);
                // The discarded task lets the backdrop download run in the background while the
                // rest of the movie fields are filled.
                _ = LoadViewModelDataAsync(finalCoverImageUri, fanartUrl, imageTagMap, ViewModel);

                // 增加封面图片加载失败回调处理
                backdropImage.ImageFailed -= CoverImageFailedRoutedEventHandler;
                // Removing each handler before adding it keeps repeated loads from attaching the
                // same handler more than once.
                backdropImage.ImageFailed += CoverImageFailedRoutedEventHandler;

                backdropImage.ImageOpened -= CoverImageOpenedRoutedEventHandler;
                backdropImage.ImageOpened += CoverImageOpenedRoutedEventHandler;

                // 源路径判断&转换
                string dir = string.Empty, filename = string.Empty;
                var removeSourceMetaString = string.Empty;

                // 验证找到回放源路径
                if (videoDetailInfo.MediaSources?.Count > 0)
                {
                    // 0号第一项为MediaSource媒体源项
                    removeSourceMetaString = videoDetailInfo.MediaSources[0].Path;

                    if (!string.IsNullOrEmpty(removeSourceMetaString))
                    {
                        if (Uri.TryCreate(removeSourceMetaString, UriKind.Absolute, out Uri? tempUri) == true)
                        {
                            removeSourceMetaString = tempUri.AbsolutePath;
                        }

                        removeSourceMetaString = Uri.UnescapeDataString(removeSourceMetaString);
                    }
                }

                // 如果没有回放源路径则使用视频路径
                if (string.IsNullOrEmpty(removeSourceMetaString))
                {
                    // Used when there is no media source or its path is empty.
                    removeSourceMetaString = videoDetailInfo.Path;
                }
                // 末尾再处理，获得需要加载的视频源路径
                if (!string.IsNullOrEmpty(removeSourceMetaString))
                    Humanizer.SplitFileSrcPath(removeSourceMetaString,
                        out dir, out filename);

                // 文件存储来源
                var jellyfin_username = currentImageFileInfo.JellyfinUserName;
                // dir stays empty when neither a media source path nor an item path exists.
                ViewModel.FileSrcInfo =
                    Humanizer.GetFileSrcInfo(Data.TranslateJellyfin, jellyfin_username, dir);

                // 文件名
                ViewModel.FileName = filename;
                // The item Id is recorded as the current video file id for later playback use.
                ViewModel._CurrVideoFileId = videoDetailInfo.Id;

                // 影视显示时长
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(videoDetailInfo, out uint moviePosTicksInSeconds,
                    out uint videoRunTimeInSeconds);
                // GetEmbyVideoDuration returns the resume position and the runtime in whole
                // seconds, and the same formatted runtime string fills both EpisodeTotalShow and
                // VideoTimeSpan.
                var videoRunCurMinusTimeSpan = Humanizer.ToDuration2(videoRunTimeInSeconds);

                ViewModel.EpisodeTotalShow = videoRunCurMinusTimeSpan;
                ViewModel.VideoTimeSpan = videoRunCurMinusTimeSpan;

                // 影视放映进度
                if (moviePosTicksInSeconds == 0)
                {
                    ViewModel.StartPlayTimeSpan = Data.TranslateStartAtZeroPoint;
                }
                else
                {
                    // The prefix format is stored separately so StartPlayTimeSpan can be rebuilt
                    // with the same wording.
                    ViewModel._StartPlayTimeSpanFormat = Data.TranslateStartPlayItemWithTimeSpan;

                    // The resume seconds are multiplied by 1000 before formatting, so 90 seconds
                    // is passed to ToDuration4 as 90000.
                    ViewModel.StartPlayTimeSpan = moviePosTicksInSeconds == 0
                        ? Data.TranslateStartAtZeroPoint
                        : Data.TranslateStartPlayItemWithTimeSpan + Humanizer.ToDuration4(moviePosTicksInSeconds * 1000);
                }

                // 影视详情规格
                ViewModel.VideoResolution =
                    Humanizer.GetFormatResolution((uint)videoDetailInfo.Width,
                        (uint)videoDetailInfo.Height);
                // Width and Height are cast to uint and Size to ulong before formatting.
                ViewModel.FileSize = Humanizer.ByteConversionGBMBKB((ulong)videoDetailInfo.Size);

                // 设置为上下文
                DataContext = this;

                // 强制动态网格边界刷新
                mainScrollViewer.UpdateLayout();
            }

            // 强制动态剧集、演员网格边界刷新
            OnEpisodeGridSizeChanged(this, null);
            // Both grid size handlers run for every item type, including types that match neither
            // branch.
            OnActorAvatarGridSizeChanged(this, null);
            return true;
        }
        finally
        {
            ViewModel.IsShowLoadingProgress = false;
        }
    }

    /// <summary>
    /// Does nothing without a download URI; coverImageUri appears only in the debug log. The
    /// BitmapImage is created once and reused, and its UriSource changes only when filePath parses
    /// as an absolute file URI.
    /// </summary>
    private static async Task LoadViewModelDataAsync(string coverImageUri, string imageDownloadUri, IReadOnlyDictionary<string, string> imageHeaders, JellyfinVideoDetailViewModel thisViewModel)
    {
        if (string.IsNullOrEmpty(imageDownloadUri))
        {
            return;
        }

        string filePath = string.Empty;

        // 使用统一的图片缓存服务
        filePath = await App.AppImageCacheService.GetImageFileAsync(
            imageDownloadUri,
            imageHeaders,
            ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache, true, false,
            (path) =>
            {
                Debug.WriteLine($"Jellyfin图片缓存成功: {coverImageUri} -> {path}");
                // filePath is captured by the local function, so a path delivered later by the
                // callback is the one applied to the image.
                filePath = path;
                UIDispatcher.TryEnqueue(poolUiHandlingImage);
            }, () => { Debug.WriteLine("Jellyfin图片流载入失败：触发重试机制。"); });

        // 立即更新（不要等Task完成）
        if (!string.IsNullOrEmpty(filePath))
        {
            // A path returned directly is applied right away without waiting for the callback, so
            // the image can be assigned twice, each time with the same kind of file URI.
            UIDispatcher.TryEnqueue(poolUiHandlingImage);
        }

        void poolUiHandlingImage()
        {
            thisViewModel.CoverImage ??= new BitmapImage();

            // 使用文件URI加载图片
            if (Uri.TryCreate(filePath, UriKind.Absolute, out Uri? uri) && uri.IsFile)
            {
                thisViewModel.CoverImage.UriSource = uri;
            }
        }
    }

    /// <summary>
    /// Same pattern as LoadViewModelDataAsync, but it uses the season-episode image cache and
    /// writes to the episode's EpisodeImageSource.
    /// </summary>
    private static async Task LoadSeasonEpisodeDataAsync(string coverImageUri, string imageDownloadUri, IReadOnlyDictionary<string, string> imageHeaders, JellyfinSeasonEpisodeInfo seasonobj)
    {
        if (string.IsNullOrEmpty(imageDownloadUri))
        {
            return;
        }

        string filePath = string.Empty;

        // 使用统一的图片缓存服务
        filePath = await App.AppImageCacheService.GetImageFileAsync(
            imageDownloadUri,
            imageHeaders,
            ImageCacheService.ImageCacheType.EmSeasonEpisodeImageCache, true, false,
            (path) =>
            {
                Debug.WriteLine($"Jellyfin图片缓存成功: {coverImageUri} -> {path}");
                filePath = path;
                UIDispatcher.TryEnqueue(_poolUiHandlingImage);
            }, () => { Debug.WriteLine("Jellyfin图片流载入失败：触发重试机制。"); });

        // 立即更新（不要等Task完成）
        if (!string.IsNullOrEmpty(filePath))
        {
            UIDispatcher.TryEnqueue(_poolUiHandlingImage);
        }

        void _poolUiHandlingImage()
        {
            seasonobj.EpisodeImageSource ??= new BitmapImage();

            // 使用文件URI加载图片
            if (Uri.TryCreate(filePath, UriKind.Absolute, out Uri? uri) && uri.IsFile)
            {
                seasonobj.EpisodeImageSource.UriSource = uri;
            }
        }
    }

    /// <summary>
    /// Does nothing when detailDialog is null; otherwise it gives the dialog this page's XamlRoot
    /// before showing it, which a WinUI ContentDialog needs in order to appear.
    /// </summary>
    private async void ProcessClickAsync(object sender, RoutedEventArgs e)
    {
        if (detailDialog != null)
        {
            detailDialog.XamlRoot = XamlRoot;
            await ContentDialogHelper.ShowAsync(detailDialog, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);
        }
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // Any other parameter type skips loading, but it is still stored and passed to the base
        // page's handler.
        var cookie = e.Parameter;
        if (cookie is JellyfinImageFileInfo imageFileInfo)
        {
            // The title, file name and drive path from the navigation parameter are shown at once,
            // before the detail load replaces them.
            ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbyDetailHeader(imageFileInfo.ImageName);
            ViewModel.FileName = imageFileInfo.ImageName;
            ViewModel.FileSrcInfo = imageFileInfo.Base_File_Info?.drive_path_info?.file_path ?? "";

            // Subscribe to events
            // 刷新页面
            refreshPageHandler = async () => await ValidateImageFileAsync(imageFileInfo);
            // A refresh runs the full load again with the same file info captured here.
            ViewModel.RefreshPageHandler += refreshPageHandler;

            // 动态刷新观看进度
            updateProgressHandler = (videoId, position, duration) => UpdateCurrentPlaybackProgress(videoId, position, duration);
            // Playback progress updates from the view model are forwarded to
            // UpdateCurrentPlaybackProgress.
            ViewModel.UpdateEpisodeTimeProgressHandler += updateProgressHandler;

            // 赋值数据到页面
            ViewModel.IsDataloadOk = false;
            // The returned bool is not checked; IsDataloadOk becomes true once the call finishes
            // without throwing.
            await ValidateImageFileAsync(imageFileInfo);

            // 标识加载数据成功
            ViewModel.IsDataloadOk = true;
        }

        // The parameter is stored only after the load has finished.
        navigationParameter = e.Parameter;
        base.OnNavigatedTo(e);
    }

}
