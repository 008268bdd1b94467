/*
 * Turns the Jellyfin movie or TV episode selected on the detail page into playback in the main
 * window's player. For episodes, it also fills the player queue with every episode of the loaded
 * seasons. LoadDetailAsync checks the page's season and episode selection against both the season
 * lists and the display list, then fetches episode detail from the server and builds title and
 * file info. It then either re-activates an open player, reuses a queued view model, or clears the
 * queue and creates a new one. SetJellyfinPlayListQueueToPlayer builds one view model per episode,
 * reusing the playing one, and SetCurrentSeaon updates the season selection and re-lays out the
 * episode and actor grids.
 */
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.ViewModels;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Evtavo.Services;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Converters.Extra;
using Resources;

namespace Evtavo.Views;

public sealed partial class JellyfinVideoDetailPage : Page
{
    /// <summary>
    /// Reads the page's current selection and starts playback, and each validation failure logs and
    /// returns before any window or queue is touched. The locals are filled by either the TV branch
    /// or the film branch, and a film keeps SeasonIndex and EpisodeIndex at 0 and IsSingleEpisode
    /// true.
    /// </summary>
    private async Task LoadDetailAsync()
    {
        int SeasonIndex = 0;
        int EpisodeIndex = 0;
        bool IsSingleEpisode = true;
        string PlayerTitle;
        string? SessionTitle = null;
        string? SessionSubtitle = null;
        string MediaId;

        // RelatedInfo carries the server credential and item. Its Item is updated below and handed
        // on to the player, so null ends the load at once.
        var RelatedInfo = currentImageFileInfo.JellyfinRelatedInfo;
        if (RelatedInfo is null) { LogService.Log($"ERROR_EMBY_INFO_WAS_NULL", LogService.LOG_CATEGROY.ERROR); return; }

        // Films play with the page's own file info, while the TV branch replaces it with one built
        // from the chosen episode.
        var FileInfo = currentImageFileInfo.Base_File_Info;

        if (EmMediaType.EmMediaType_TVEPISODE == this.currentImageFileInfo.MediaType)
        {
            // The current season index and the current episode index are each checked against
            // their list before indexing, and any failure only logs and returns
            // without playing.
            if (GetCurrentEpisodeIndex() < 0 || GetCurrentEpisodeIndex() >= GetAllSeasonEpisodes().Count) { LogService.Log($"ERROR_EPISODE_INDEX_OUT_OF_RANGE:{GetCurrentEpisodeIndex()} >= ProcessedSeasonData.Count:{episodeListBox.Items.Count}", LogService.LOG_CATEGROY.ERROR); return; }
            if (GetCurrentSeasonIndex() < 0 || GetCurrentSeasonIndex() >= TvEpisodeInfos.Count) { LogService.Log($"ERROR_CURRENT_SEASON_INDEX_OUT_OF_RANGE: {GetCurrentSeasonIndex()} >= simiplfied.Count: {TvEpisodeInfos.Count}", LogService.LOG_CATEGROY.ERROR); return; }

            // Two lists are read with the same episode index: the season's server items here, and
            // the display list below, which supplies the season and episode numbers and the id
            // sent to the server.
            var selectedSeasonSimple = TvEpisodeInfos[GetCurrentSeasonIndex()];
            if (selectedSeasonSimple is null) { LogService.Log($"ERROR_SELECTED_SEASON_WAS_NULL", LogService.LOG_CATEGROY.ERROR); return; }
            if (GetCurrentEpisodeIndex() >= selectedSeasonSimple.Items.Count) { LogService.Log($"ERROR_EPISODE_INDEX_OUT_OF_RANGE_IN_SELECTED_SEASON: {GetCurrentEpisodeIndex()} >= SelectedSeasonSimple.Episodes.Count: {selectedSeasonSimple.Items.Count}", LogService.LOG_CATEGROY.ERROR); return; }

            var EmbyItem = selectedSeasonSimple.Items[GetCurrentEpisodeIndex()];
            if (EmbyItem is null) { LogService.Log($"ERROR_CURRENT_EPISODE_WAS_NULL", LogService.LOG_CATEGROY.ERROR); return; }

            // The range is checked again here before indexing the display data with the same
            // value.
            if (GetCurrentEpisodeIndex() < 0 || GetCurrentEpisodeIndex() >= GetAllSeasonEpisodes().Count)
            {
                LogService.Log($"ERROR_EPISODE_INDEX_OUT_OF_RANGE_IN_DISPLAY: {GetCurrentEpisodeIndex()} >= ProcessedSeasonDisplayData.Count: {this.GetAllSeasonEpisodes().Count}", LogService.LOG_CATEGROY.ERROR);
                return;
            }

            var EpisodeInfo = GetAllSeasonEpisodes()[GetCurrentEpisodeIndex()].Value;
            if (EpisodeInfo is null) { LogService.Log($"ERROR_CURRENT_EPISODE_WAS_NULL in ProcessedSeasonDisplayData[{GetCurrentEpisodeIndex()}], u can try to enable MediaTitleFull at first page to fix the problem", LogService.LOG_CATEGROY.ERROR); return; }

            SeasonIndex = EpisodeInfo.seasonIndex;
            EpisodeIndex = EpisodeInfo.episodeIndex;
            // Counts seasons, not episodes, so a series with one season of 12 episodes still
            // counts as single.
            IsSingleEpisode = TvEpisodeInfos.Count <= 1;
            var titles = MediaTitleBuilder.BuildEmbyEpisodeTitles(EmbyItem, TvEpisodeInfos.Count);
            PlayerTitle = titles.PlayerTitle;
            SessionTitle = titles.SessionTitle;
            SessionSubtitle = titles.SessionSubtitle;
            MediaId = EpisodeInfo.id;

            // Fetches full detail for the chosen episode so that its id and media sources, not
            // those of the page item, reach the player through RelatedInfo.
            var episodeDetailInfo = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(currentImageFileInfo.JellyfinRelatedInfo.Credential, EpisodeInfo.id);
            if (episodeDetailInfo is null)
            {
                LogService.Log($"ERROR_CANNOT_GET_CURRENT_EPISODE_DETAIL_INFO, USER_ID: {currentImageFileInfo.JellyfinRelatedInfo.Credential.user_id}, ID: {EpisodeInfo.id}", LogService.LOG_CATEGROY.ERROR);
                return;
            }

            RelatedInfo.Item.Id = episodeDetailInfo.Id;
            RelatedInfo.Item.MediaSources = episodeDetailInfo.MediaSources;

            // Durations are cast to uint for the file info, and the file id is the server item's
            // id rather than the display entry's id.
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(EmbyItem, out var watchedDuration, out var totalDuration);
            FileInfo = new NtHelperRecord.Base_File_Info
            {
                drive_path_info = new NtHelperRecord.Drive_Path_Info { drive_type = "jellyfin" },
                watched_duration = (uint)watchedDuration,
                total_duration = (uint)totalDuration,
                id = EmbyItem.Id
            };

            EmbyItem = null; EpisodeInfo = null;
        }
        else if (EmMediaType.EmMediaType_FILM == this.currentImageFileInfo.MediaType)
        {
            // Uses the page's PlayerTitle when it is set, otherwise the image name.
            var movieTitles = MediaTitleBuilder.BuildEmbyMovieTitles(!string.IsNullOrEmpty(this.currentImageFileInfo.PlayerTitle) ? this.currentImageFileInfo.PlayerTitle : this.currentImageFileInfo.ImageName);
            PlayerTitle = movieTitles.PlayerTitle;
            SessionTitle = movieTitles.SessionTitle;
            SessionSubtitle = movieTitles.SessionSubtitle;
            // A film's media id and sources come from the detail already loaded for the page, so
            // no extra server call is made.
            MediaId = this.videoDetailInfo.Id;
            RelatedInfo.Item.MediaSources = this.videoDetailInfo.MediaSources;
        }
        else { LogService.Log($"ERROR_UNSUPPORTED_MEDIA_TYPE: {this.currentImageFileInfo.MediaType}", LogService.LOG_CATEGROY.ERROR); return; }

        // Lookup into the open player and the queue uses the episode or movie id, so another
        // episode of the same series does not match the open player and is played.
        var mainWindowManager = App.GetService<MainWindowManager>();
        // If a player already shows this id, it is brought forward and nothing new is created.
        if (mainWindowManager.ActivateItem(MediaId, true)) { LogService.Log($"WARNING_PLAYER_IS_ALREADY_OPEN:PLAYER_OBJECT: {MediaId}", LogService.LOG_CATEGROY.ERROR); return; }

        // The media id is passed for both lookup arguments, and a queued match is played in the
        // existing window without clearing the queue.
        var mediaViewModel = mainWindowManager.FindQueuedItem(MediaId, MediaId);
        if (mediaViewModel is not null)
        {
            LogService.Log($"RECYCLE_PLAYER_VM: {MediaId}", LogService.LOG_CATEGROY.ERROR);
            await mainWindowManager.ActivateWindowAsync(false);
            mainWindowManager.PlayMedia(mediaViewModel);
            return;
        }

        // The queue is cleared before the new view model is built, so a film ends with an empty
        // queue, and a failed creation below leaves it empty too.
        mainWindowManager.ClearQueue();
        await mainWindowManager.ActivateWindowAsync(false);
        // The page detail id and the chosen media id fill the two id slots, so for a film both
        // hold the same value.
        mediaViewModel = await NetDiskHelper.CreateNewMediaViewModel(new PlayRelatedInfo(
            this.currentImageFileInfo.MediaType,
            FileInfo,
            currentImageFileInfo.ImageUri,
            PlayerTitle,
            this.currentImageFileInfo.ImageTmdbId,
            this.videoDetailInfo.Id,

            MediaId,

            SeasonIndex,
            EpisodeIndex,
            IsSingleEpisode,

            null,
            RelatedInfo,
            null,
            null,
            SessionTitle,
            SessionSubtitle));

        if (mediaViewModel is null) { LogService.Log($"ERROR_CANNOT_CREATE_MediaViewModel_FOR_EPISODE", LogService.LOG_CATEGROY.ERROR); return; }

        mainWindowManager.PlayMedia(mediaViewModel);

        // Only episodes get a queue, and it is built after playback has started, from every season
        // in TvEpisodeInfos.
        if (EmMediaType.EmMediaType_TVEPISODE == this.currentImageFileInfo.MediaType)
        {
            var item_credentials = currentImageFileInfo?.JellyfinRelatedInfo?.Credential;
            if (item_credentials == null) { LogService.Log($"ERROR_CURRENT_EMBY_CREDENTIAL_WAS_NULL", LogService.LOG_CATEGROY.ERROR); return; }
            await SetJellyfinPlayListQueueToPlayer(item_credentials, mediaViewModel, TvEpisodeInfos);
        }
    }


    /// <summary>
    /// Set new emby PLAYLIST
    /// </summary>
    internal static async Task SetJellyfinPlayListQueueToPlayer(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials Credential, MediaViewModel sourceViewModel, IList<EmbyTVSeriesEpisodeInfo> Episodes)
    {
        // Like the caller, this counts season lists, so two seasons of any size give false.
        bool IsSingleEpisode = Episodes.Count <= 1;

        // Results keeps season order, then item order. For example, seasons of 10 and 8 items give
        // 18 entries, with the playing entry at its own position.
        List<MediaViewModel> Results = new();

        foreach (var CurrentEpisode in Episodes)
        {
            // A null season is logged and skipped, and the other seasons are still added.
            if (CurrentEpisode == null) { LogService.Log($"ERROR_SELECTED_SEASON_WAS_NULL", StringPool.Xk()); continue; }

            for (int ItemIndex = 0; ItemIndex < CurrentEpisode.Items.Count; ItemIndex++)
            {
                Item EmbyItem = CurrentEpisode.Items[ItemIndex];

                // The item already playing is matched by id, and its existing view model goes into
                // the queue instead of a new one.
                if (EmbyItem.Id == sourceViewModel.PlayRelatedInfo.MediaId) { Results.Add(sourceViewModel); continue; }

                var Titles = MediaTitleBuilder.BuildEmbyEpisodeTitles(EmbyItem, Episodes.Count);
                string PlayerTitle = Titles.PlayerTitle;

                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(EmbyItem, out var watchedDuration, out var totalDuration);
                var FileInfo = new NtHelperRecord.Base_File_Info
                {
                    drive_path_info = new NtHelperRecord.Drive_Path_Info { drive_type = "jellyfin" },
                    watched_duration = (uint)watchedDuration,
                    total_duration = (uint)totalDuration,
                    id = EmbyItem.Id
                };

                // Asks for a primary image at most 1280 wide, and an empty result leaves the entry
                // without an image Uri.
                var PicUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(Credential, EmbyItem, EmbyRecord.ImageType.Primary, maxWidth: 1280)!;

                // The user name is fetched once per item with the same user id, so each entry
                // awaits this call.
                string creatorName = await NetDiskHelper.GetNetDiskUserName("jellyfin", Credential.user_id);
                var jellyfinInfo = new JellyfinRelatedInfo(Credential, EmbyItem, creatorName, string.Empty, string.Empty);

                // Season and episode numbers come from the server item's parent index and index,
                // and the TMDB id is copied from the playing view model.
                PlayRelatedInfo playRelatedInfo = new PlayRelatedInfo(
                            EmMediaType.EmMediaType_TVEPISODE,
                            FileInfo,
                            string.IsNullOrEmpty(PicUrl) ? null : new Uri(PicUrl), PlayerTitle,
                            sourceViewModel.PlayRelatedInfo.TmdbId,
                            EmbyItem.Id,

                            EmbyItem.Id,

                            EmbyItem.ParentIndexNumber,
                            EmbyItem.IndexNumber,
                            IsSingleEpisode,

                            null, jellyfinInfo, null, null,
                            Titles.SessionTitle,
                            Titles.SessionSubtitle);

                // Queue entries are created empty, without the async creation used for the playing
                // item.
                var episodeMediaViewModel = MainWindowManager.CreateEmptyMediaViewModel(playRelatedInfo);
                Results.Add(episodeMediaViewModel);
            }
        }

        // If no entries were built, the queue is left as it was.
        if (Results.Count > 0) App.GetService<MainWindowManager>().SetQueue(Results);
    }

    private async void OnGridSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Every size change of the grid reruns the whole load. That includes the player lookup
        // and, when no open or queued match is found, clearing the queue and creating a new view
        // model.
        await LoadDetailAsync();
    }

    private async Task SetCurrentSeaon(int SeasonIndex)
    {
        // Selecting the season that is already current skips the state change but still re-lays
        // out the grids below.
        if (SeasonIndex != GetCurrentSeasonIndex())
        {
            // SeasonIndex indexes the menu items directly, and the cast expects the entry to be a
            // MenuFlyoutItem.
            var currentSeason = (MenuFlyoutItem)seasonMenuItems[SeasonIndex];

            // Update display state
            string selectedText = currentSeason.Text;

            ViewModel.CurrentSeasonText = selectedText;
            SetCurrentSeasonIndex(SeasonIndex);

            int seasonNumber = 0;

            // A menu item whose Tag is not an Int32 resets the episode index to 0.
            if (currentSeason.Tag is Int32 result)
            {
                seasonNumber = result;
            }

            // The Tag value, not the menu position, becomes the episode index, so a Tag of 3
            // selects episode index 3.
            SetCurrentEpisodeIndex(seasonNumber);

            // Runs after both indexes are set, since it reads them back through the getters.
            await SwitchSeasonEpisodeSelectionAsync(GetCurrentSeasonIndex(), GetCurrentEpisodeIndex());
        }

        try
        {
            // The size-change handlers are called directly with null event args to recompute
            // layout for the new content. An ArgumentException from them is logged and not
            // rethrown.
            OnEpisodeGridSizeChanged(this, null!);
            OnActorAvatarGridSizeChanged(this, null!);
        }
        catch (ArgumentException ex)
        {
            LogService.Log(StringPool.XL() + ex.Message, StringPool.va());
        }
    }
}
