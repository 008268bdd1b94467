/*
 * Opens a detail page for a Zspace media item, plays it, and builds the player queue from the
 * loaded season and episode lists. On navigation it fills the view model's header fields and hooks
 * one PlaybackProgressUpdater to the refresh and progress events before loading detail data.
 * LoadDetailAsync resolves the film or current episode, then hands it to the player manager in one
 * of three ways: it activates an existing item, replays a queued item, or clears the queue, builds
 * a new MediaViewModel and plays it. For episodes, SetZspacePlayListQueueToPlayer then queues
 * every episode of every season. Season menu picks update the current season and episode indexes
 * before the episode list is switched and the grid layouts are recalculated.
 */
using System.Net;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Converters.Extra;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Windows.System;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.UI;
using WinRT;
using StringPool = Resources.StringPool;

namespace Evtavo.Views;

public sealed partial class ZspaceVideoDetailPage : Page
{
    /// <summary>
    /// Detail loading happens only when the parameter is a ZspaceImageFileInfo, but any parameter
    /// is still stored in navigationParameter. Because the method is async void, base.OnNavigatedTo
    /// runs only after the load finishes, and exceptions from the load do not reach the caller.
    /// </summary>
    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        if (e.Parameter is ZspaceImageFileInfo zspaceImageInfoOnDetail)
        {
            ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbyDetailHeader(zspaceImageInfoOnDetail.ImageName);
            ViewModel.FileName = zspaceImageInfoOnDetail.ImageName;
            ViewModel.FileSrcInfo = zspaceImageInfoOnDetail.Base_File_Info?.drive_path_info?.file_path ?? StringPool.GetString5();

            // One updater instance backs both handlers, so refresh and progress updates work on
            // the same image info. The delegates are kept in fields so that the same instances can
            // later be passed to -= on these events.
            var pageUpdater = new PlaybackProgressUpdater { OwnerPage = this, ImageInfo = zspaceImageInfoOnDetail };
            refreshPageHandler = pageUpdater.LoadDataAsync;
            ViewModel.RefreshPageHandler += refreshPageHandler;

            episodeProgressHandler = pageUpdater.UpdatePlaybackProgress;
            ViewModel.UpdateEpisodeTimeProgressHandler += episodeProgressHandler;

            // IsDataloadOk stays false for the whole load, and it also stays false if
            // GetZspaceVideoDetailInfoAsync throws.
            ViewModel.IsDataloadOk = false;
            await GetZspaceVideoDetailInfoAsync(zspaceImageInfoOnDetail);
            ViewModel.IsDataloadOk = true;
        }

        navigationParameter = e.Parameter;

        base.OnNavigatedTo(e);
    }

    /// <summary>
    /// Flattens all seasons into one queue, in season order and then episode order. The episode
    /// whose Id equals the current item's MediaId reuses currentMediaViewModel, so the playing item
    /// keeps its object in the queue. Every other episode gets a fresh empty view model.
    /// isSingleEpisode counts seasons, not episodes: one season of 10 episodes gives true.
    /// </summary>
    internal static async Task SetZspacePlayListQueueToPlayer(
        NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
        MediaViewModel currentMediaViewModel,
        IList<EmbyTVSeriesEpisodeInfo> targetMediaSeasons)
    {
        bool isSingleEpisode = targetMediaSeasons.Count <= 1;
        var mediaItemViewModelList = new List<MediaViewModel>();
        foreach (var episodeListInSeason in targetMediaSeasons)
        {
            // A null season is logged and skipped, and the remaining seasons are still queued.
            if (episodeListInSeason == null)
            {
                LogService.Log(StringPool.GetString2219(), StringPool.GetString2542());
                continue;
            }
            for (int episodeIndex = 0; episodeIndex < episodeListInSeason.Items.Count; episodeIndex++)
            {
                var embyTVSeriesEpisodeInfo = episodeListInSeason.Items[episodeIndex];
                if (embyTVSeriesEpisodeInfo.Id == currentMediaViewModel.PlayRelatedInfo.MediaId)
                {
                    mediaItemViewModelList.Add(currentMediaViewModel);
                    continue;
                }
                var itemTitles = MediaTitleBuilder.BuildEmbyEpisodeTitles(embyTVSeriesEpisodeInfo, targetMediaSeasons.Count);
                string playerPageTitle = itemTitles.PlayerTitle;
                // The episode's watched and total durations go into the file info, so each queued
                // entry carries its own resume progress.
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(embyTVSeriesEpisodeInfo, out uint MediaWatchedDuration, out uint MediaTotalDuration);

                Base_File_Info netDiskFileInfo = new()
                {
                    drive_path_info = new Drive_Path_Info()
                    {
                        drive_type = StringPool.GetString1917()
                    },
                    watched_duration = MediaWatchedDuration,
                    total_duration = MediaTotalDuration
                };

                netDiskFileInfo.id = embyTVSeriesEpisodeInfo.Id;

                string itemPicUrl = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(
                    credential,
                    embyTVSeriesEpisodeInfo,
                    imageType: ImageType.Primary,
                    maxWidth: 1280);

                // The user name is awaited once per episode inside the loop, so a season of 20
                // episodes makes 20 lookups.
                string netdiskUserName = await NetDiskHelper.GetNetDiskUserName(driveType: StringPool.GetString1917(), userId: credential.zspace_user_id);
                var itemZspaceRelatedInfo = new ZspaceRelatedInfo(credential, embyTVSeriesEpisodeInfo, netdiskUserName);
                // Both id slots take the episode Id, and TmdbId is inherited from the current
                // item. An empty picture URL becomes a null Uri instead of throwing in the Uri
                // constructor.
                var itemPlayRelatedInfo = new PlayRelatedInfo(EmMediaType.EmMediaType_TVEPISODE, netDiskFileInfo, string.IsNullOrEmpty(itemPicUrl) ? null : new Uri(itemPicUrl),
                playerPageTitle, currentMediaViewModel.PlayRelatedInfo.TmdbId, embyTVSeriesEpisodeInfo.Id, embyTVSeriesEpisodeInfo.Id,
                    embyTVSeriesEpisodeInfo.ParentIndexNumber, embyTVSeriesEpisodeInfo.IndexNumber, isSingleEpisode, null, null, null,
                    itemZspaceRelatedInfo, itemTitles.SessionTitle, itemTitles.SessionSubtitle);

                MediaViewModel itemMediaViewModel = MainWindowManager.CreateEmptyMediaViewModel(itemPlayRelatedInfo);
                mediaItemViewModelList.Add(itemMediaViewModel);
            }
        }
        // An empty result, for example when every season is null, leaves the existing queue
        // untouched instead of replacing it with nothing.
        if (mediaItemViewModelList.Count > 0)
        {
            App.GetService<MainWindowManager>().SetQueue(mediaItemViewModelList);
        }
    }

    /// <summary>
    /// Resolves what to play from the media type, then reuses or creates a player item. Every
    /// failed check logs and returns without starting playback.
    /// </summary>
    private async Task LoadDetailAsync()
    {
        int seasonIndex = 0;
        int episodeIndex = 0;
        bool isSingleEpisode = true;
        string playerTitle;
        string? sessionTitle = null;
        string? sessionSubtitle = null;
        string mediaId;

        var zspaceRelatedInfo = imageFileInfo.ZspaceRelatedInfo;
        if (zspaceRelatedInfo == null)
        {
            LogService.Log(StringPool.GetString2537(), StringPool.GetString2216());
            return;
        }
        var baseFileInfo = imageFileInfo.Base_File_Info;

        if (EmMediaType.EmMediaType_TVEPISODE == imageFileInfo.MediaType)
        {
            // The current season and episode indexes can fall out of step with the episode lists
            // after a season switch or lazy load, so each index is checked against every list it is
            // used with before any lookup.
            if (GetCurrentEpisodeIndex() < 0 || GetCurrentEpisodeIndex() >= GetLazyEpisodes().Count)
            {
                LogService.Log(StringPool.GetString2224() + GetCurrentEpisodeIndex() + StringPool.GetString2341() + episodeListBox.Items.Count, StringPool.GetString2216());
                return;
            }
            if (GetCurrentSeasonIndex() < 0 || GetCurrentSeasonIndex() >= EpisodeInfoList.Count)
            {
                LogService.Log(StringPool.GetString2217() + GetCurrentSeasonIndex() + StringPool.GetString2218() + EpisodeInfoList.Count, StringPool.GetString2216());
                return;
            }
            // The entry for the current season holds that season's episode Items.
            var targetEpisode = EpisodeInfoList[GetCurrentSeasonIndex()];
            if (targetEpisode == null)
            {
                LogService.Log(StringPool.GetString2219(), StringPool.GetString2216());
                return;
            }
            if (GetCurrentEpisodeIndex() >= targetEpisode.Items.Count)
            {
                LogService.Log(StringPool.GetString2217() + GetCurrentEpisodeIndex() + StringPool.GetString2220() + targetEpisode.Items.Count, StringPool.GetString2216());
                return;
            }
            var episodeItem = targetEpisode.Items[GetCurrentEpisodeIndex()];
            if (episodeItem == null)
            {
                LogService.Log(StringPool.GetString2221(), StringPool.GetString2216());
                return;
            }
            // The range is checked again here before indexing the display data.
            if (GetCurrentEpisodeIndex() < 0 || GetCurrentEpisodeIndex() >= GetLazyEpisodes().Count)
            {
                LogService.Log(StringPool.GetString2222() + GetCurrentEpisodeIndex() + StringPool.GetString2223() + GetLazyEpisodes().Count, StringPool.GetString2216());
                return;
            }
            // The lazy entry supplies the seasonIndex, episodeIndex and id that go to the player.
            // These can differ from the list positions used to reach it.
            var episodeValue = GetLazyEpisodes()[GetCurrentEpisodeIndex()].Value;
            if (episodeValue == null)
            {
                LogService.Log(StringPool.GetString2224() + GetCurrentEpisodeIndex() + StringPool.GetString2225() + GetCurrentEpisodeIndex() + StringPool.GetString2226(), StringPool.GetString2216());
                return;
            }
            seasonIndex = episodeValue.seasonIndex;
            episodeIndex = episodeValue.episodeIndex;
            // isSingleEpisode is true when there is at most one season.
            isSingleEpisode = EpisodeInfoList.Count <= 1;
            var tvTitles = MediaTitleBuilder.BuildEmbyEpisodeTitles(episodeItem, EpisodeInfoList.Count);
            playerTitle = tvTitles.PlayerTitle;
            sessionTitle = tvTitles.SessionTitle;
            sessionSubtitle = tvTitles.SessionSubtitle;
            mediaId = episodeValue.id;

            // The latest item info is fetched with refresh: false, to get a current Id and
            // MediaSources for the episode.
            var (latestEmbyMediaInfo, httpStatus) = await NetDiskHelper.ZspaceNetDisk.GetMediaItemDetailInfoWithStatus(imageFileInfo.ZspaceRelatedInfo.Credential, episodeValue.id, refresh: false);
            if (latestEmbyMediaInfo == null)
            {
                LogService.Log(StringPool.GetString2227() + imageFileInfo.ZspaceRelatedInfo.Credential + StringPool.GetString2179() + episodeValue.id + StringPool.GetString2538() + (httpStatus?.ToString() ?? StringPool.GetString2523()), StringPool.GetString2216());

                // Only 401 and 403 bring the window forward and show a toast naming the server.
                // Any other failure is just logged. In both cases playback is not started.
                if (httpStatus == HttpStatusCode.Unauthorized || httpStatus == HttpStatusCode.Forbidden)
                {
                    await App.GetService<MainWindowManager>().ActivateWindowAsync(false);
                    string ServerDisplayName = NetDiskHelper.ZspaceNetDisk.GetZspaceServerDisplayName(imageFileInfo.ZspaceRelatedInfo.Credential);
                    WeakReferenceMessenger.Default.Send(new UpdateToastMessage(string.Format(StringPool.GetString2539().GetLocalized(), ServerDisplayName), 100, true));
                }
                return;
            }

            // This changes the shared ZspaceRelatedInfo.Item in place, so later readers of
            // imageFileInfo.ZspaceRelatedInfo see the refreshed id and sources.
            zspaceRelatedInfo.Item.Id = latestEmbyMediaInfo.Id;
            zspaceRelatedInfo.Item.MediaSources = latestEmbyMediaInfo.MediaSources;

            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(item: episodeItem, out uint MediaWatchedDuration, out uint MediaTotalDuration);

            var netDiskFileInfo = new Base_File_Info()
            {
                drive_path_info = new Drive_Path_Info()
                {
                    drive_type = StringPool.GetString1917()
                },
                watched_duration = MediaWatchedDuration,
                total_duration = MediaTotalDuration
            };

            netDiskFileInfo.id = episodeItem.Id;

            // For an episode, the item's own file info is replaced by a record built for that
            // episode, with the episode's durations and Id.
            baseFileInfo = netDiskFileInfo;
        }
        else if (EmMediaType.EmMediaType_FILM == imageFileInfo.MediaType)
        {
            // ImageName is used as the title when PlayerTitle is null or empty.
            var moivieTitles = MediaTitleBuilder.BuildEmbyMovieTitles(!string.IsNullOrEmpty(imageFileInfo.PlayerTitle) ? imageFileInfo.PlayerTitle : imageFileInfo.ImageName);
            playerTitle = moivieTitles.PlayerTitle;
            sessionTitle = moivieTitles.SessionTitle;
            sessionSubtitle = moivieTitles.SessionSubtitle;
            mediaId = videoDetailInfo.Id;
            zspaceRelatedInfo.Item.MediaSources = videoDetailInfo.MediaSources;
            // Only the listed fields are carried into the new object; any other fields keep their
            // defaults.
            var netDiskFileInfo = new Base_File_Info() // 更新播放状态信息
            {
                drive_path_info = baseFileInfo.drive_path_info,
                watched_duration = baseFileInfo.watched_duration,
                total_duration = baseFileInfo.total_duration,
                size = baseFileInfo.size,
                resolution_width = baseFileInfo.resolution_width,
                resolution_height = baseFileInfo.resolution_height,
                id = baseFileInfo.id
            };
            baseFileInfo = netDiskFileInfo;
        }
        else
        {
            LogService.Log(StringPool.GetString2228() + imageFileInfo.MediaType, StringPool.GetString2216());
            return;
        }

        // Matching uses videoDetailInfo.Id, the detail page's item id, and not the resolved
        // episode mediaId. If the player manager reports an active match for it, nothing further
        // happens.
        string matchMediaId = videoDetailInfo.Id;
        if (App.GetService<MainWindowManager>().ActivateItem(matchMediaId, true))
        {
            LogService.Log(StringPool.GetString2229() + matchMediaId + StringPool.GetString2230(), StringPool.GetString2216());
            return;
        }
        // The same id is passed for both lookup arguments. A queued match is replayed as it is,
        // without rebuilding its view model.
        MediaViewModel? matchedMemoryCacheMediaVM = App.GetService<MainWindowManager>().FindQueuedItem(matchMediaId, matchMediaId);
        if (matchedMemoryCacheMediaVM != null)
        {
            LogService.Log(StringPool.GetString2540() + matchMediaId + StringPool.GetString2232(), StringPool.GetString2216());

            await App.GetService<MainWindowManager>().ActivateWindowAsync(false);

            App.GetService<MainWindowManager>().PlayMedia(matchedMemoryCacheMediaVM);
            return;
        }
        else
        {
            // With no match, the old queue is cleared before the window is activated. This keeps a
            // queue that belongs to another item from surviving alongside the new one.
            App.GetService<MainWindowManager>().ClearQueue();

            await App.GetService<MainWindowManager>().ActivateWindowAsync(false);
        }

        // The result is a MediaViewModel despite the variable name. Its first id slot gets
        // videoDetailInfo.Id and the second gets mediaId; for a film both are videoDetailInfo.Id.
        var playRelatedInfo = await NetDiskHelper.CreateNewMediaViewModel(playRelatedInfo: new(imageFileInfo.MediaType, baseFileInfo, imageFileInfo.ImageUri, playerTitle, imageFileInfo.ImageTmdbId, videoDetailInfo.Id, mediaId, seasonIndex, episodeIndex, isSingleEpisode, null, null, null, zspaceRelatedInfo, sessionTitle, sessionSubtitle));
        if (playRelatedInfo == null)
        {
            LogService.Log(StringPool.GetString2233(), StringPool.GetString2216());
            return;
        }

        App.GetService<MainWindowManager>().PlayMedia(playRelatedInfo);
        // The episode queue is built after PlayMedia, so playback starts without waiting for the
        // per-episode lookups in SetZspacePlayListQueueToPlayer.
        if (EmMediaType.EmMediaType_TVEPISODE == imageFileInfo.MediaType)
        {
            // If no credential exists, playback has already started, and only the queue is
            // skipped.
            var cred = imageFileInfo?.ZspaceRelatedInfo?.Credential;
            if (cred == null)
            {
                LogService.Log(StringPool.GetString2234(), StringPool.GetString2216());
                return;
            }
            await SetZspacePlayListQueueToPlayer(cred, playRelatedInfo, EpisodeInfoList);
        }
    }

    /// <summary>
    /// This async void wrapper lets a synchronous caller start the load. Exceptions from
    /// LoadDetailAsync are not returned to that caller.
    /// </summary>
    private async void InitializeDetail()
    {
        await LoadDetailAsync();
    }

    /// <summary>A season picked in the season menu.</summary>
    [RelayCommand]
    private Task SetSeasonContextMenuItemSelect(int seasonIndex) => SelectCurrentSeasonAndRefreshVideoInfo(seasonIndex);

    /// <summary>
    /// The season switch runs only when the index differs from the current one, but the grid
    /// layouts are recalculated in both cases.
    /// </summary>
    private async Task SelectCurrentSeasonAndRefreshVideoInfo(int selectedSeasonIndex)
    {
        if (selectedSeasonIndex != GetCurrentSeasonIndex())
        {
            ViewModel.CurrentSeasonText = ((MenuFlyoutItem)seasonMenuItems[selectedSeasonIndex]).Text;

            SetCurrentSeasonIndex(selectedSeasonIndex);

            int seasonNumber = 0;
            // An int Tag on the picked menu item becomes the current episode index; otherwise the
            // index is 0. For example, Tag 3 sets episode index 3 before the switch.
            if (((FrameworkElement)seasonMenuItems[selectedSeasonIndex]).Tag is int selectedSeasonIndexTag)
            {
                seasonNumber = selectedSeasonIndexTag;
            }
            SetCurrentEpisodeIndex(seasonNumber);

            // The switch must come after both indexes are set, because it reads them back through
            // the getters.
            await SwitchSeasonEpisodeSelectionAsync(GetCurrentSeasonIndex(), GetCurrentEpisodeIndex());
        }

        try
        {
            // The size handlers are called directly with null event args so the layouts are
            // recomputed for the current content. An ArgumentException from them is logged instead
            // of propagating.
            OnEpisodeGridSizeChanged(this, null);
            OnActorAvatarGridSizeChanged(this, null);
        }
        catch (ArgumentException ex)
        {
            LogService.Log(StringPool.GetString2541() + ex.Message, StringPool.GetString2237());
        }
    }
}
