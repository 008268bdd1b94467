/*
 * Loads a Zspace media item's details into the detail page and its view model, and returns whether
 * the load succeeded. GetZspaceVideoDetailInfoAsync fetches the item and fills the common fields.
 * A series then takes the season, episode and next-up path. The other two types fill file,
 * duration, resolution and size fields and start the backdrop load. Both paths end by rebuilding
 * the actor list. The two static helpers fetch a cover or episode image through the shared image
 * cache and queue its assignment on the UI dispatcher.
 */
using StringPool = Resources.StringPool;
using Windows.Storage.Streams;
using Windows.UI.WebUI;
using System.Drawing;
using WinUIWindow = Microsoft.UI.Xaml.Window;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Composition;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Newtonsoft.Json;
using Sentry;
using System.Net;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using CommunityToolkit.Mvvm.Messaging;

namespace Evtavo.Views;

public sealed partial class ZspaceVideoDetailPage : Page
{
    public async Task<bool> GetZspaceVideoDetailInfoAsync(ZspaceImageFileInfo ImageFile)
    {
        // The file info and this map are kept in fields because the actor loop and the backdrop
        // load reuse them. The map holds the credential token and a string built around
        // zspace_user_id, and it is passed as the headers argument of every image cache request.
        imageFileInfo = ImageFile;
        imageInfoMap = new() { { StringPool.VI(), ImageFile.ZspaceRelatedInfo.Credential.token },
                                { StringPool.Vi(), StringPool.Sj() + ImageFile.ZspaceRelatedInfo.Credential.zspace_user_id + StringPool.Sm() } };

        // The finally block turns this flag off again on every exit, including the early false
        // returns and any exception.
        ViewModel.IsShowLoadingProgress = true;

        try
        {
            var Id = ImageFile.Base_File_Info.id; 

            var (videoDetail, statusCode) =
                await NetDiskHelper.ZspaceNetDisk
                    .GetMediaItemDetailInfoWithStatus(
                        ImageFile.ZspaceRelatedInfo.Credential,
                        Id);

            // A null detail ends the load with false. The status code only chooses what the user
            // sees; a null status code is logged with a fallback string.
            if (videoDetail is null)
            {
                LogService.Log(
                    StringPool.YU()
                    + (statusCode?.ToString() ?? StringPool.Yn())
                    + StringPool.GetString2(),
                    StringPool.Vj());
                // When this page is no longer the current page, nothing is shown and nothing is
                // navigated, but the method still returns false.
                if (IsCurrentNavigatePage())
                {
                    // A 401 or 403 opens the auth-failure page, which gets the server display name
                    // and a retry command. Any other failure, including a missing status code,
                    // shows a toast and opens the network page with the same retry command.
                    if (statusCode == HttpStatusCode.Unauthorized
                        || statusCode == HttpStatusCode.Forbidden)
                    {
                        var navParam = new ZspaceAuthFailureNavParam(
                            Evtavo.Helpers.NetDiskHelper.ZspaceNetDisk
                                .GetZspaceServerDisplayName(
                                    ImageFile.ZspaceRelatedInfo.Credential),
                            new RelayCommand<object>(OnRetryGetVideoDetailInfo));

                        ShellPage.ShellNavigateToPage(
                            this,
                            typeof(ZspaceAuthFailureViewModel).FullName!,
                            navParam,
                            false);
                    }
                    else
                    {
                        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send(
                            new UpdateToastMessage(StringPool.Vd().GetLocalized(), 100));

                        ShellPage.ShellNavigateToPage(
                            this,
                            typeof(NetWorkUnConnectedViewModel).FullName!,
                            new RelayCommand<object>(OnRetryGetVideoDetailInfo),
                            false);
                    }
                }

                return false;
            }

            // The field is set only after a successful fetch, so a failed load leaves the earlier
            // detail in place.
            videoDetailInfo = videoDetail;

            if (videoDetailInfo.Genres is not null)
                ViewModel.VideoCategoryLabel = String.Join(' ', videoDetailInfo.Genres);
            ViewModel.VideoScore = videoDetailInfo.CommunityRating?.ToString(StringPool.VK()) ?? StringPool.GetString5();
            // A PremiereDate with zero ticks is the default DateTime, so the date field is left
            // untouched rather than showing that value.
            if (videoDetailInfo.PremiereDate.Ticks > 0)
                ViewModel.VideoDate = videoDetailInfo.PremiereDate.ToString(StringPool.Vk());

            ViewModel.VideoDescription = videoDetailInfo.Overview;

            var actors = videoDetailInfo.People;
            // The branch is chosen by the item type. A type that matches neither branch skips both
            // and still goes on to load actors.
            if (StringPool.Rd()==videoDetail.Type)
            {
                var imageEntry = new NextUpContext { OwnerPage = this };

                var (tvSeriesSeasonInfo, tvSeriesEpisodeInfoLIst) =
                    await GetZspaceTvSeriesRelatedInfo(
                        ImageFile.ZspaceRelatedInfo.Credential,
                        videoDetail.Id);

                // If either part is null, the series load fails. It logs the user id and item id
                // and shows a toast if the page is current, but it does not navigate as the detail
                // failure does.
                if (tvSeriesSeasonInfo is null || tvSeriesEpisodeInfoLIst is null)
                {
                    LogService.Log(
                        StringPool.wy()
                        + $"{ImageFile.ZspaceRelatedInfo.Credential.zspace_user_id}"
                        + StringPool.Vn()
                        + $"{videoDetail.Id}",
                        StringPool.Vj());

                    if (IsCurrentNavigatePage())
                    {
                        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send(
                            new UpdateToastMessage(StringPool.Vd().GetLocalized(), 100));
                    }

                    return false;
                }

                seasonInfo = tvSeriesSeasonInfo;
                EpisodeInfoList = tvSeriesEpisodeInfoLIst;

                var episodes = seasonInfo.Items;
                // The first episode's cast replaces the series cast only when it is non-empty. A
                // null or empty list keeps videoDetailInfo.People.
                List<EmbyVideoDetailInfo.Actor>? fist_episodes = episodes?.FirstOrDefault()?.People;
                actors = (fist_episodes is not null && fist_episodes.Count > 0) ?
                            fist_episodes : videoDetailInfo.People;

                // The current season and episode indexes are reset first, so a series with no
                // next-up item opens on the first season and first episode.
                SetCurrentSeasonIndex(0);
                SetCurrentEpisodeIndex(0);

                imageEntry.NextUpInfo = await NetDiskHelper.ZspaceNetDisk.GetTVSeriesNextUpInfo(
                        ImageFile.ZspaceRelatedInfo.Credential,
                        videoDetail.Id);

                if (imageEntry.NextUpInfo is not null &&
                    imageEntry.NextUpInfo.Items.Count > 0)
                {
                    // ParentIndexNumber is one-based, so season 3 gives index 2. A value of 0
                    // gives max(-1, 0) = 0, and a negative episode number is clamped to 0.
                    int SeasonIndex = Math.Max(imageEntry.NextUpInfo.Items[0].ParentIndexNumber - 1, 0);
                    int EpisoodeIndex = Math.Max(imageEntry.NextUpInfo.Items[0].IndexNumber, 0);
                    // A season index past the loaded list falls back to 0. The episode number is
                    // kept: SwitchSeasonEpisodeSelectionAsync matches it against IndexNumber.
                    SetCurrentSeasonIndex(SeasonIndex >= EpisodeInfoList.Count ?
                           0 : SeasonIndex);
                    SetCurrentEpisodeIndex(EpisoodeIndex);
                }

                // The season menu is built on the UI thread and awaited before the selection
                // switch, so that the menu already exists when a season and episode are selected.
                await UIDispatcher.EnqueueAsync(imageEntry.BuildSeasonMenu);
                await SwitchSeasonEpisodeSelectionAsync(GetCurrentSeasonIndex(), GetCurrentEpisodeIndex());
            }
            else if ((StringPool.VO()==  videoDetail.Type)
                || (StringPool.Wz()==  videoDetail.Type))
            {
                ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbyDetailHeader(videoDetail.Name);
                // The backdrop request asks for at most 1280 pixels wide and returns a primary URL
                // and a fallback URL. The fallback goes to the loader as its image key.
                var (posterUrl, fallbackPosterUrl) = NetDiskHelper.ZspaceNetDisk
                        .GetZspacePicUrlWithFallback(
                          ImageFile.ZspaceRelatedInfo.Credential,
                          ImageFile.ZspaceRelatedInfo.Item!,
                          ImageType.Backdrop,
                          maxWidth: 1280);
                // The backdrop load is not awaited, so it runs while the method goes on with the
                // file fields and actors, and its result reaches the page only through the
                // dispatcher.
                _ = LoadEpisodeListAsync(posterUrl, fallbackPosterUrl, imageInfoMap, ViewModel);
                // Each handler is removed before it is added, so a retry or repeated load never
                // leaves a handler attached twice.
                backdropImage.ImageFailed -= CoverImageFailedRoutedEventHandler;
                backdropImage.ImageFailed += CoverImageFailedRoutedEventHandler;
                backdropImage.ImageOpened -= CoverImageOpenedRoutedEventHandler;
                backdropImage.ImageOpened += CoverImageOpenedRoutedEventHandler;

                string libraryPath = string.Empty;
                string filePath = string.Empty;
                string srcMediaPath = string.Empty;

                // The first media source's path wins. If it parses as an absolute URI, only its
                // path part is kept, and it is then unescaped. For example, a path part of
                // /a%20b/c.mkv becomes /a b/c.mkv. When the result is empty, videoDetail.Path is
                // used instead.
                if (videoDetail.MediaSources?.Count > 0)
                {
                    srcMediaPath = videoDetail.MediaSources[0].Path;
                    if (!string.IsNullOrEmpty(srcMediaPath))
                    {
                        if (Uri.TryCreate(srcMediaPath, UriKind.Absolute, out var uri))
                        {
                            srcMediaPath = uri.AbsolutePath;
                        }
                        srcMediaPath = Uri.UnescapeDataString(srcMediaPath);
                    }
                }
                if (string.IsNullOrEmpty(srcMediaPath))
                {
                    srcMediaPath = videoDetail.Path;
                }
                if (!string.IsNullOrEmpty(srcMediaPath))
                {
                    // When no path is found, libraryPath and filePath stay empty strings, and the
                    // file info and file name fields get those empty values.
                    Humanizer.SplitFileSrcPath(
                        in srcMediaPath,
                        out libraryPath,
                        out filePath);
                }

                string? serverName = imageFileInfo.ZspaceUserName;

                ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(
                    StringPool.Sw(),
                    serverName,
                    libraryPath);

                ViewModel.FileName = filePath;

                ViewModel._CurrVideoFileId = videoDetail.Id;

                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(
                    videoDetail,
                    out uint playbackPositionTicks,
                    out uint runTimeTicks);

                // The same formatted run time fills both the episode total and the video time
                // span.
                string? durationStr = Humanizer.ToDuration2(runTimeTicks);

                ViewModel.EpisodeTotalShow = durationStr;
                ViewModel.VideoTimeSpan = durationStr;

                // Emby: PlaybackPositionTicks -> StartPlayTime
                if (playbackPositionTicks == 0)
                {
                    ViewModel.StartPlayTimeSpan = StringPool.Vo();
                }
                else
                {
                    ViewModel._StartPlayTimeSpanFormat = StringPool.VP();

                    // A non-zero position is multiplied by 1000 before formatting. The stored
                    // format prefix is also placed in front of the displayed text.
                    ViewModel.StartPlayTimeSpan =
                        playbackPositionTicks == 0
                            ? StringPool.Vo()
                            : StringPool.VP() + Humanizer.ToDuration4(
                                (double)(playbackPositionTicks * 1000));
                }

                // Width, height and size are cast to unsigned types before formatting.
                ViewModel.VideoResolution =
                    Humanizer.GetFormatResolution(
                        (uint)videoDetail.Width,
                        (uint)videoDetail.Height);

                ViewModel.FileSize =
                    Humanizer.ByteConversionGBMBKB(
                        (ulong)videoDetail.Size);

                // The DataContext is set to the page only on this branch; the series branch leaves
                // it as it was.
                DataContext = this;

                pageScrollViewer.UpdateLayout();
            }

            // The list is cleared and the page index reset so that a reload replaces the earlier
            // cast instead of adding to it.
            GetActorList().Clear();
            SetActorPageIndex(0); 

            foreach (EmbyVideoDetailInfo.Actor actor in actors ?? Enumerable.Empty<EmbyVideoDetailInfo.Actor>())
            {
                var actorContext = new ActorContext { OwnerPage = this };

                // Each actor's primary image is requested at size 185 with the actor's image tag.
                string img_url = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(
                    imageFileInfo.ZspaceRelatedInfo.Credential,
                    actor.Id,
                    ImageType.Primary,
                    actor.PrimaryImageTag, 
                    185);
                
                // Actors of the InsertAtTop type get only the fixed identity text, without their
                // role. The other actors get a prefix followed by actor.Role, and that prefix
                // depends on whether the type matches the second value.
                actorContext.InsertAtTop = actor.Type == StringPool.VL();
                actorContext.NewActor = new() 
                { Name = actor.Name,
                    Identity = actorContext.InsertAtTop ? StringPool.Vm() : (actor.Type == StringPool.Vl() ? StringPool.VM() : StringPool.GetString5()) + actor.Role };

                actorContext.ImageTarget = actorContext.NewActor;

                // A null or empty cache path leaves ActorImageSource null. EnqueueActorUpdate is
                // passed to the cache call as its update callback.
                string? pic_cache_path = await App.AppImageCacheService.GetImageFileAsync(img_url, imageInfoMap,
                    ImageCacheService.ImageCacheType.EmActorHeadImageCache, true, false, actorContext.EnqueueActorUpdate, null);

                BitmapImage? img = null;
                if (!string.IsNullOrEmpty(pic_cache_path))
                {
                    img = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(pic_cache_path);
                }
                actorContext.NewActor.ActorImageSource = img;
                
                // Each insert is awaited on the UI dispatcher before the next actor is fetched, so
                // actors are inserted one at a time in list order.
                await UIDispatcher.EnqueueAsync(actorContext.InsertActor);
            }
            actorPanel.Visibility = GetActorList().Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            actorListBox.UpdateLayout();
            // The size-changed handlers are called directly with null event args, so the episode
            // and actor grids are sized for the new content without waiting for a real size
            // change.
            OnEpisodeGridSizeChanged(this, null);
            OnActorAvatarGridSizeChanged(this, null);

            return true;
        }
        finally
        {
            ViewModel.IsShowLoadingProgress = false;
        }
    }

    /// <summary>
    /// The first argument is the image URL to fetch, and the second becomes the context's ImageKey.
    /// When the URL is empty, the method returns before any cache call. A non-empty cached path is
    /// applied by queuing AssignVideoBackground, which is not awaited.
    /// </summary>
    private static async Task LoadEpisodeListAsync(string imageTag, string coverKey, IReadOnlyDictionary<string, string> headers, ZspaceVideoDetailViewModel viewModel)
    {
        var context = new CoverImageContext
        {
            ViewModel = viewModel,
            ImageKey = coverKey,
            Labels = headers
        };

        if (string.IsNullOrEmpty(imageTag))
            return;

        context.BackgroundImage = await App.AppImageCacheService.GetImageFileAsync(imageTag, context.Labels,
            ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache, true, false,
            context.EnqueueVideoBackgroundUpdate, context.ApplyVideoBackground);

        if (!string.IsNullOrEmpty(context.BackgroundImage))
        {
            UIDispatcher.TryEnqueue(context.AssignVideoBackground);
        }
    }

    /// <summary>
    /// This works the same way as the backdrop loader, but for one season episode's image. It uses
    /// the episode image cache type, skips empty URLs, and queues LoadEpisodeImageAsync once a
    /// cached path is returned.
    /// </summary>
    private static async Task LoadSeasonEpisodesAsync(string imageTag, string seasonKey, IReadOnlyDictionary<string, string> headers, ZspaceSeasonEpisodeInfo seasonInfo)
    {
        var context = new EpisodeImageLoader
        {
            Episode = seasonInfo,
            ImageKey = seasonKey,
            Labels = headers
        };

        if (string.IsNullOrEmpty(imageTag))
            return;

        context.ImagePath = await App.AppImageCacheService.GetImageFileAsync(imageTag, context.Labels,
            ImageCacheService.ImageCacheType.EmSeasonEpisodeImageCache, true, false,
            context.EnqueueEpisodeImageUpdate, context.ApplyEpisodeImage);

        if (!string.IsNullOrEmpty(context.ImagePath))
        {
            UIDispatcher.TryEnqueue(context.LoadEpisodeImageAsync);
        }
    }
}
