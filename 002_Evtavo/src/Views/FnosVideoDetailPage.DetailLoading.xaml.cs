/*
 * Loads a media item's details from the Fnos network disk into the page's view model and then
 * fills the actor list. CheckImageFileAsync stores the item and a header dictionary built from its
 * credential in page fields, fetches the detail record, and branches on the record's Type. One
 * branch loads season and episode lists and next-up info, picks a season and episode, and builds
 * the season menu. The other fills title, backdrop, source path, duration, resume position,
 * resolution and size. After either branch, actors are listed with avatars from the image cache.
 * The two static loaders use a cached file at once, or else rely on the cache's download-completed
 * callback.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using Evtavo.Controls;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.System;
using static Evtavo.ViewModels.FnosVideoDetailViewModel;
using Microsoft.UI.Dispatching;
using WinRT.Interop;

namespace Evtavo.Views
{
    /// <summary>
    /// Fnos 视频详情页面，用于展示电影、电视剧等视频的详细信息
    /// </summary>
    public sealed partial class FnosVideoDetailPage : Page
    {
        /// <summary>
        /// 加载视频详细信息的异步方法
        /// 获取视频元数据、背景图片和演员信息
        /// </summary>
        private async Task<bool> CheckImageFileAsync(FnosImageFileInfo fnosImageFileInfo)
        {
            // The item and the header dictionary are kept in fields because later steps and the
            // image cache requests read them again.
            imageFileInfo = fnosImageFileInfo;
            // The header values come from the credential: the token as is, and the user id placed
            // between two pooled strings.
            localizedStrings = new Dictionary<string, string>()
            {
                [global::Resources.StringPool.VI()] = fnosImageFileInfo.FnosRelatedInfo.Credential.token,
                [global::Resources.StringPool.Vi()] = global::Resources.StringPool.Sj() + fnosImageFileInfo.FnosRelatedInfo.Credential.fnos_user_id + global::Resources.StringPool.Sm()
            };

            // The progress indicator stays on for the whole load; the finally block at the end
            // turns it off on every exit.
            ViewModel.IsShowLoadingProgress = true;
            try
            {
                EmbyVideoDetailInfo? videoDetail = await NetDiskHelper.FnosNetDisk.GetMediaItemDetailInfo(fnosImageFileInfo.FnosRelatedInfo.Credential, fnosImageFileInfo.Base_File_Info.id, false);
                // A missing detail record ends the load with false before any view model field is
                // changed.
                if (videoDetail == null)
                {
                    LogService.Log(global::Resources.StringPool.VJ(), global::Resources.StringPool.Vj(), global::Resources.StringPool.NM(), 1241);

                    // The toast and the navigation happen only while this page is current, so a
                    // load that fails after the user has left returns false quietly.
                    if (IsCurrentPage())
                    {
                        WeakReferenceMessenger.Default.Send(new UpdateToastMessage(global::Resources.StringPool.Vd().GetLocalized(), 100, false));
                        // The shell shows the network-unconnected page and is handed
                        // OnRetryGetVideoDetailInfo as the retry command.
                        ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoDetailInfo), false);
                    }
                    return false;
                }

                videoDetailInfo = videoDetail;

                if (videoDetailInfo.Genres != null)
                {
                    ViewModel.VideoCategoryLabel = string.Join(' ', videoDetailInfo.Genres);
                }

                // A null rating falls back to the pooled GetString5 string instead of being
                // formatted.
                ViewModel.VideoScore = videoDetailInfo.CommunityRating?.ToString(global::Resources.StringPool.VK()) ?? global::Resources.StringPool.GetString5();
                // A default PremiereDate has zero ticks, so it is skipped and VideoDate keeps its
                // previous value.
                if (videoDetailInfo.PremiereDate.Ticks > 0)
                {
                    ViewModel.VideoDate = videoDetailInfo.PremiereDate.ToString(global::Resources.StringPool.Vk());
                }
                ViewModel.VideoDescription = videoDetailInfo.Overview;
                var actors = videoDetailInfo.People;

                // The season and episode branch is chosen when Type equals the pooled Rd() string.
                if (global::Resources.StringPool.Rd() == videoDetail.Type)
                {
                    var (seasonInfoResult, episodeInfos) = await GetFnosTvSeriesRelatedInfo(fnosImageFileInfo.FnosRelatedInfo.Credential, videoDetail.Id);

                    // If either list is null the load stops here; seasonInfo and
                    // SeasonEpisodeInfos keep their old values.
                    if (seasonInfoResult == null || episodeInfos == null)
                    {
                        LogService.Log(global::Resources.StringPool.WZ() + fnosImageFileInfo.FnosRelatedInfo.Credential.fnos_user_id + global::Resources.StringPool.Vn() + videoDetail.Id, global::Resources.StringPool.Vj(), global::Resources.StringPool.NM(), 1280);
                        if (IsCurrentPage())
                        {
                            WeakReferenceMessenger.Default.Send(new UpdateToastMessage(global::Resources.StringPool.Vd().GetLocalized(), 100, false));
                        }
                        return false;
                    }

                    seasonInfo = seasonInfoResult;
                    SeasonEpisodeInfos = episodeInfos;

                    // Actors from the first season item are preferred; if it has none, or the list
                    // is empty, the top-level People list is used.
                    var seasonActors = seasonInfo.Items?.FirstOrDefault()?.People;
                    var preferredActors = (seasonActors is { Count: > 0 }) ? seasonActors : videoDetailInfo.People;
                    actors = preferredActors;

                    // Both indices are reset to zero first, so the first season and episode stay
                    // selected when next-up info is missing or empty.
                    SetCurrentSeasonIndex(0);
                    SetCurrentEpisodeIndex(0);

                    Evtavo.Helpers.EmbyRecord.EmbyTVSeriesNextUpInfo? nextUpResult = await NetDiskHelper.FnosNetDisk.GetNextUp(fnosImageFileInfo.FnosRelatedInfo.Credential, videoDetail.Id);
                    EmbyTVSeriesNextUpInfo? nextUpInfo = nextUpResult;
                    if (nextUpInfo != null && nextUpInfo.Items.Count > 0)
                    {
                        // ParentIndexNumber is lowered by one and clamped at zero: 3 gives index
                        // 2, and 0 or 1 gives 0. IndexNumber is only clamped, not lowered.
                        var EpisodeSeasonIndexNumber = Math.Max(nextUpInfo.Items[0].ParentIndexNumber - 1, 0);
                        var EpisodeIndexNumber = Math.Max(nextUpInfo.Items[0].IndexNumber, 0);
                        // An out-of-range season falls back to the first season.
                        SetCurrentSeasonIndex(EpisodeSeasonIndexNumber < SeasonEpisodeInfos.Count ? EpisodeSeasonIndexNumber : 0);
                        // The episode number is kept: SwitchSeasonEpisodeSelectionAsync matches it
                        // against IndexNumber.
                        SetCurrentEpisodeIndex(EpisodeIndexNumber);
                    }

                    // The season menu is built on the UI dispatcher before the season and episode
                    // selection is switched below.
                    await UIDispatcher.EnqueueAsync(new EpisodeNextUpContext { Page = this, NextUpInfo = nextUpInfo }.BuildSeasonMenu);

                    // The selection is switched with the indices stored above, after the season
                    // menu exists.
                    await SwitchSeasonEpisodeSelectionAsync(GetCurrentSeasonIndex(), GetCurrentEpisodeIndex());
                }
                else if (global::Resources.StringPool.VO() == videoDetail.Type || global::Resources.StringPool.Wz() == videoDetail.Type)
                {
                    // This branch runs when Type equals either the VO() or the Wz() pooled string;
                    // other types skip straight to the actor list.
                    ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbyDetailHeader(videoDetail.Name);

                    // 使用支持备用图片的方法获取Backdrop图片URL
                    var (backdropUrl, fallbackBackdropUrl) = NetDiskHelper.FnosNetDisk.GetFnosPicUrlWithFallback(
                        imageFileInfo.FnosRelatedInfo.Credential, imageFileInfo.FnosRelatedInfo.Item, ImageType.Backdrop, 1280);
                    // The backdrop load is not awaited, so the rest of the details fill in while
                    // the image downloads.
                    _ = LoadVideoSourceAsync(
                        backdropUrl,
                        fallbackBackdropUrl,
                        localizedStrings,
                        ViewModel);

                    // Each handler is removed before it is added, so loading again never attaches
                    // it twice.
                    backdropImage.ImageFailed -= CoverImageFailedRoutedEventHandler;
                    backdropImage.ImageFailed += CoverImageFailedRoutedEventHandler;
                    backdropImage.ImageOpened -= CoverImageOpenedRoutedEventHandler;
                    backdropImage.ImageOpened += CoverImageOpenedRoutedEventHandler;

                    var fileDirectory = string.Empty;
                    var fileName = string.Empty;
                    var filePath = string.Empty;
                    if (videoDetail.MediaSources?.Count > 0)
                    {
                        filePath = videoDetail.MediaSources[0].Path;
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            if (Uri.TryCreate(filePath, UriKind.Absolute, out var uriResult))
                            {
                                filePath = uriResult.AbsolutePath;
                            }
                            filePath = Uri.UnescapeDataString(filePath);
                        }
                    }

                    // With no usable media source path, the record's own Path is used as it is.
                    if (string.IsNullOrEmpty(filePath))
                    {
                        filePath = videoDetail.Path;
                    }

                    if (!string.IsNullOrEmpty(filePath))
                    {
                        // For an empty path the directory and file name stay empty strings.
                        Humanizer.SplitFileSrcPath(filePath, out fileDirectory, out fileName);
                    }

                    var userName = imageFileInfo.FnosUserName;
                    ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(global::Resources.StringPool.SW(), userName, fileDirectory);
                    ViewModel.FileName = fileName;

                    ViewModel._CurrVideoFileId = videoDetail.Id;

                    // The duration and position are read with the Emby helper, since the Fnos
                    // detail uses the same record type.
                    NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(videoDetail, out var PlaybackPosition, out var RunTimeTicks);

                    var videoDuration = Humanizer.ToDuration2(RunTimeTicks);
                    ViewModel.EpisodeTotalShow = videoDuration;
                    ViewModel.VideoTimeSpan = videoDuration;
                    // A zero position shows the pooled Vo() text. Otherwise the VP() prefix is
                    // stored as the format and prepended to the position, which is multiplied by
                    // 1000 before formatting.
                    if (PlaybackPosition == 0)
                    {
                        ViewModel.StartPlayTimeSpan = global::Resources.StringPool.Vo();
                    }
                    else
                    {
                        ViewModel._StartPlayTimeSpanFormat = global::Resources.StringPool.VP();
                        ViewModel.StartPlayTimeSpan = (PlaybackPosition) == 0 ? global::Resources.StringPool.Vo() : (global::Resources.StringPool.VP() + Humanizer.ToDuration4(PlaybackPosition * 1000));
                    }

                    ViewModel.VideoResolution = Humanizer.GetFormatResolution((uint)videoDetail.Width, (uint)videoDetail.Height);
                    ViewModel.FileSize = Humanizer.ByteConversionGBMBKB((ulong)videoDetail.Size);

                    // Bindings in the markup resolve against the page itself.
                    DataContext = this;
                    rootScrollViewer.UpdateLayout();
                }

                // The actor collection and its index are reset before refilling, so a repeated
                // load does not add duplicates.
                GetActorItems().Clear();
                SetActorIndex(0);
                // emby 演员加载
                foreach (var actor in actors ?? Enumerable.Empty<EmbyVideoDetailInfo.Actor>())
                {
                    var actorImageSrc = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(imageFileInfo.FnosRelatedInfo.Credential, actor.Id,
                        ImageType.Primary, actor.PrimaryImageTag, 185);

                    // Identity is built by precedence. A director gets only the Vm() label, with
                    // no role added. Otherwise either the VM() label or the GetString5() string is
                    // joined to actor.Role.
                    var IsDirector = actor.Type == global::Resources.StringPool.VL();

                    var fnosRelatedActorInfo = new FnosRelatedActorInfo()
                    {
                        Name = actor.Name,
                        Identity = IsDirector ? global::Resources.StringPool.Vm() : (actor.Type == global::Resources.StringPool.Vl() ? global::Resources.StringPool.VM() : global::Resources.StringPool.GetString5()) + actor.Role,
                    };

                    // The callback captures this reference so that it can set the downloaded image
                    // as the source if no cached file is available yet.
                    var imageActorInfo = fnosRelatedActorInfo;

                    // The cache returns a path when the avatar file already exists; otherwise the
                    // ActorListUpdater callback applies the image once the download finishes.
                    var cachedCastImgPath = await App.AppImageCacheService.GetImageFileAsync(
                        actorImageSrc,
                        localizedStrings,
                        ImageCacheService.ImageCacheType.EmActorHeadImageCache,
                        success: true,
                        failure: false,
                        OnDownloadCompleted_: new ActorListUpdater { Page = this, ImageActor = imageActorInfo }.EnqueueActorImage);

                    BitmapImage? actorBitmap = null;
                    if (!string.IsNullOrEmpty(cachedCastImgPath))
                    {
                        actorBitmap = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(cachedCastImgPath);
                    }

                    // This assignment runs after the cache call; when the file was not cached yet it
                    // is null, and the download callback sets the image later.
                    fnosRelatedActorInfo.ActorImageSource = actorBitmap;

                    // Each add is awaited on the UI dispatcher, so actors keep the order of the
                    // source list.
                    await UIDispatcher.EnqueueAsync(() =>
                    {
                        GetActorItems().Add(fnosRelatedActorInfo);
                    });
                }

                // The seasonStackPanel visibility follows the actor count, so it collapses when no
                // actors were found.
                seasonStackPanel.Visibility = GetActorItems().Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                actorListBox.UpdateLayout();
                // Both size handlers are called directly with null event arguments to recompute
                // the grid layouts for the new content.
                OnEpisodeGridSizeChanged(this, null!);
                OnActorAvatarGridSizeChanged(this, null!);

                // True is returned only after the chosen branch and the actor list have completed.
                return true;
            }
            finally
            {
                // Runs on every return path and on exceptions, so the progress indicator never
                // stays on.
                ViewModel.IsShowLoadingProgress = false;
            }
        }

        /// <summary>
        /// 加载视频背景图片
        /// </summary>
        private static async Task LoadVideoSourceAsync(string? imageUrl, string? coverUrl, IReadOnlyDictionary<string, string> headers, FnosVideoDetailViewModel viewModel)
        {
            // An empty or null URL leaves the background unchanged.
            if (!string.IsNullOrEmpty(imageUrl))
            {
                // The download callback applies the file once it arrives; on a failed download
                // nothing runs, so the background stays as it was.
                var localImagePath = await App.AppImageCacheService.GetImageFileAsync(
                    imageUrl, headers, ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache,
                    success: true,
                    failure: false,
                    OnDownloadCompleted_: new VideoBackgroundUpdater { TargetViewModel = viewModel }.EnqueueBackgroundUpdate,
                    OnDownloadFailed_: () =>
                    {
                    });

                // A cached file is shown at once; the assignment is posted to the UI dispatcher.
                if (!string.IsNullOrEmpty(localImagePath))
                {
                    new VideoBackgroundUpdater { TargetViewModel = viewModel }.EnqueueBackgroundUpdate(localImagePath);
                }
            }
        }

        /// <summary>
        /// 加载剧集图片
        /// </summary>
        private static async Task LoadEpisodeSourceAsync(string? episodeImageUrl, string? coverUrl, IReadOnlyDictionary<string, string> headers, FnosSeasonEpisodeInfo seasonEpisodeInfo)
        {
            // Uses the same cache pattern as the backdrop loader, but the image goes to the given
            // episode entry.
            if (!string.IsNullOrEmpty(episodeImageUrl))
            {
                var localImagePath = await App.AppImageCacheService.GetImageFileAsync(
                    episodeImageUrl, headers, ImageCacheService.ImageCacheType.EmSeasonEpisodeImageCache,
                    success: true,
                    failure: false,
                    OnDownloadCompleted_: new EpisodeImageLoader { Episode = seasonEpisodeInfo }.EnqueueEpisodeImage,
                    OnDownloadFailed_: () =>
                    {
                    });

                // The image of a cached file is loaded on the UI dispatcher.
                if (!string.IsNullOrEmpty(localImagePath))
                {
                    new EpisodeImageLoader { Episode = seasonEpisodeInfo }.EnqueueEpisodeImage(localImagePath);
                }
            }
        }

        /// <summary>
        /// Shows the stored dialog, if one exists, without the caller awaiting it.
        /// </summary>
        private async void ShowContentDialog()
        {
            if (contentDialog != null)
            {
                // The dialog gets the page's XamlRoot, because a WinUI ContentDialog has to be
                // attached to a XAML root before it can be shown.
                contentDialog.XamlRoot = XamlRoot;
                await ContentDialogHelper.ShowAsync(contentDialog, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);
            }
        }
    }
}
