/*
 * Runs when the Emby video detail page loads: it resolves the item to play, reuses an already open
 * or queued player entry when one matches, or otherwise builds a new media view model and starts
 * playback. Films take their id and media sources from the loaded detail record. TV episodes fetch
 * detail info from the server for the selected season and episode index. For episodes,
 * SetEmbyPlayListQueueToPlayer then fills the player queue with every episode of every season, in
 * order, with the playing one in its own slot. LoadSeasonAsync moves the season and episode
 * indexes that InitializeAsync reads, and recalculates the episode and actor grid layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Evtavo.ViewModels;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.Converters.Extra;
using Microsoft.UI.Xaml.Input;
using static Evtavo.Helpers.EmbyRecord;
namespace Evtavo.Views
{
    /// <summary>
    /// Emby 视频详情页面
    /// </summary>
    public sealed partial class EmbyVideoDetailPage : Page
    {
        /// <summary>
        /// 页面加载完成后初始化数据。
        /// </summary>
        private async void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // Nothing awaits this async void handler, so any failure after a logged early return
            // leaves the page shown with nothing played.
            await InitializeAsync();
        }

        /// <summary>
        /// 异步加载视频详情页面的数据并开始播放。
        /// </summary>
        private async Task InitializeAsync()
        {
            // These stay 0 for the item started here, whereas queued episodes pass their season
            // and episode numbers in the same constructor positions.
            int startOffset = 0;
            int startIndex = 0;
            bool isSingleEpisode = true;
            string playerTitle;
            string? sessionTitle = null;
            string? sessionSubtitle = null;
            string? itemId;

            // A null related info stops here, before the player window or the queue is touched.
            var relatedInfo = imageFileInfo.EmbyRelatedInfo;
            if (relatedInfo == null)
            {
                LogService.Log(LogTexts.EMBY_RELATED_INFO_NULL_ERROR, LogTexts.METHOD_LOAD_DATA_ASYNC); // EmbyRelatedInfo 为 null
                return;
            }

            // For films, position and duration stay 0 and fileInfo keeps the image's own
            // Base_File_Info; only the episode branch replaces it.
            uint position = 0;
            uint totalDuration = 0;
            var fileInfo = imageFileInfo.Base_File_Info;

            // 从当前播放的电视剧剧集确定集数
            if (EmMediaType.EmMediaType_TVEPISODE == imageFileInfo.MediaType)
            {
                // Each guard below logs and returns, so a failed lookup leaves current playback
                // and the queue as they were.
                if (GetCurrentSeasonIndex() >= EpisodeInfoList.Count)
                {
                    LogService.Log($"{LogTexts.INDEX_OUT_OF_RANGE_ERROR}{GetCurrentSeasonIndex()}{LogTexts.SEASON_LIST_LENGTH_CHECK}{EpisodeInfoList.Count}", LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }
                var CurrentSeason = EpisodeInfoList[GetCurrentSeasonIndex()];
                if (CurrentSeason == null)
                {
                    LogService.Log(LogTexts.CURRENT_SEASON_NULL_ERROR, LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }
                if (GetCurrentEpisodeIndex() >= CurrentSeason.Items.Count)
                {
                    LogService.Log($"{LogTexts.INDEX_OUT_OF_RANGE_ERROR}{GetCurrentEpisodeIndex()}{LogTexts.EPISODE_LIST_LENGTH_CHECK}{CurrentSeason.Items.Count}", LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }

                // The same episode index is used on two lists: the season container's Items, which
                // supply titles and durations, and GetLazySeasonEpisodes, which supplies the id
                // sent to the server; both must hold the episode at the same position.
                var embyItem = CurrentSeason.Items[GetCurrentEpisodeIndex()];
                if (embyItem == null)
                {
                    LogService.Log(LogTexts.EMBY_SELECTED_EPISODE_NULL_ERROR, LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }

                // 检查剧集列表中的索引是否有效
                if (GetCurrentEpisodeIndex() < 0 || GetCurrentEpisodeIndex() >= GetLazySeasonEpisodes().Count)
                {
                    LogService.Log($"{LogTexts.INDEX_OUT_OF_RANGE_ERROR}{GetCurrentEpisodeIndex()}{LogTexts.EPISODE_LIST_COUNT_CHECK}{GetLazySeasonEpisodes().Count}", LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }

                // 从KeyValuePair中获取Value
                var episodeInfo = GetLazySeasonEpisodes()[GetCurrentEpisodeIndex()].Value;
                if (episodeInfo == null)
                {
                    LogService.Log($"{LogTexts.EPISODES_LIST_VALUE_NULL}{GetCurrentEpisodeIndex()}{LogTexts.EPISODES_LIST_VALUE_NULL_SEPARATOR}{GetCurrentEpisodeIndex()}{LogTexts.SELECTED_EPISODE_NULL_CHECK}", LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }

                // This counts entries of EpisodeInfoList, each a season container, so one season
                // of 12 episodes gives true and two seasons give false; the same count goes to
                // BuildEmbyEpisodeTitles.
                isSingleEpisode = EpisodeInfoList.Count <= 1;
                // 在构建 SessionTitle 之前，先构建 PlayerTitle
                var episodeTitles = MediaTitleBuilder.BuildEmbyEpisodeTitles(embyItem, EpisodeInfoList.Count);
                playerTitle = episodeTitles.PlayerTitle;
                sessionTitle = episodeTitles.SessionTitle;
                sessionSubtitle = episodeTitles.SessionSubtitle;
                // itemId is the key used below for activating, finding and creating the player
                // entry.
                itemId = episodeInfo.id;

                // 获取详细播放信息，包含MediaSources
                var getMediaInfoResult = await NetDiskHelper.EmbyNetDisk.GetMediaItemDetailInfo(imageFileInfo.EmbyRelatedInfo.Credential, episodeInfo.id);
                // A null detail result ends the load, so no player is created without
                // MediaSources.
                if (getMediaInfoResult == null)
                {
                    LogService.Log($"{LogTexts.EMBY_MEDIA_INFO_NOT_FOUND}{imageFileInfo.EmbyRelatedInfo.Credential}{LogTexts.CHINESE_PERIOD_SPACE}{episodeInfo.id}", LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }

                // 提供远程播放队列所需信息
                relatedInfo.Item.Id = getMediaInfoResult.Id;
                // These fields are written before relatedInfo is passed into PlayRelatedInfo,
                // which therefore carries the episode's server id and sources.
                relatedInfo.Item.MediaSources = getMediaInfoResult.MediaSources;

                // The watched position and total duration come from the season item, and the new
                // fileInfo records them under the Emby drive type with that item's id.
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(embyItem, out position, out totalDuration);

                fileInfo = new NtHelperRecord.Base_File_Info()
                {
                    drive_path_info = new NtHelperRecord.Drive_Path_Info()
                    {
                        drive_type = LogTexts.EMBY
                    },
                    watched_duration = position,
                    total_duration = totalDuration,
                    id = embyItem.Id
                };
            }
            else if (EmMediaType.EmMediaType_FILM == imageFileInfo.MediaType)
            {
                // The title source is PlayerTitle when it is non-empty, otherwise ImageName.
                var titles = MediaTitleBuilder.BuildEmbyMovieTitles(!string.IsNullOrEmpty(imageFileInfo.PlayerTitle) ? imageFileInfo.PlayerTitle : imageFileInfo.ImageName);
                playerTitle = titles.PlayerTitle;
                sessionTitle = titles.SessionTitle;
                sessionSubtitle = titles.SessionSubtitle;
                // Films need no extra server request: both the id and the MediaSources come from
                // the already loaded videoDetailInfo.
                itemId = videoDetailInfo.Id;

                // 提供远程播放队列所需信息
                relatedInfo.Item.MediaSources = videoDetailInfo.MediaSources;
            }
            else
            {
                LogService.Log($"{LogTexts.UNSUPPORTED_MEDIA_TYPE_ERROR}{imageFileInfo.MediaType}", LogTexts.METHOD_LOAD_DATA_ASYNC);
                return;
            }

            // Every branch that reaches here has assigned itemId; the unsupported-type branch
            // returned.
            var existingMediaId = itemId!;
            // When ActivateItem reports true, the method stops, so no new view model and no queue
            // is built.
            if (App.GetService<MainWindowManager>().ActivateItem(existingMediaId, true))
            {
                LogService.Log(LogTexts.FOUND_EXISTING_MEDIA_VIEWMODEL_FOR_ENTRY + existingMediaId + LogTexts.ORIGINAL_URI_MATCH_SUCCESS, LogTexts.METHOD_LOAD_DATA_ASYNC);
                return;
            }

            // The same id is passed as both arguments; a queued match is played directly, and the
            // queue is left as it is.
            var viewModel = App.GetService<MainWindowManager>().FindQueuedItem(existingMediaId, existingMediaId);
            if (viewModel != null)
            {
                LogService.Log(LogTexts.FOUND_EXISTING_MEDIA_VIEWMODEL_FOR_ENTRY + existingMediaId + LogTexts.ORIGINAL_URI_MATCH_REMOVE, LogTexts.METHOD_LOAD_DATA_ASYNC);
                await App.GetService<MainWindowManager>().ActivateWindowAsync(false);
                App.GetService<MainWindowManager>().PlayMedia(viewModel);
                return;
            }
            else
            {
                // With no match, the queue is cleared before the new view model is created; for
                // episodes SetQueue refills it below, while for films nothing in this method
                // refills it.
                App.GetService<MainWindowManager>().ClearQueue();
                await App.GetService<MainWindowManager>().ActivateWindowAsync(false);
            }

            // 根据媒体类型构建 PlayRelatedInfo
            var playRelatedInfo = new PlayRelatedInfo(imageFileInfo.MediaType, fileInfo, imageFileInfo.ImageUri!, playerTitle!, imageFileInfo.ImageTmdbId!, videoDetailInfo.Id, itemId!, startOffset, startIndex, isSingleEpisode, relatedInfo, null, sessionTitle: sessionTitle, sessionSubtitle: sessionSubtitle);

            // A null result is logged and ends the load without playing anything.
            viewModel = await NetDiskHelper.CreateNewMediaViewModel(playRelatedInfo);

            // 检查 CreateNewMediaViewModel 返回值是否为 null
            if (viewModel == null)
            {
                LogService.Log(LogTexts.NET_DISK_HELPER_CREATE_MEDIA_VIEWMODEL_NULL, LogTexts.METHOD_LOAD_DATA_ASYNC);
                return;
            }
            App.GetService<MainWindowManager>().PlayMedia(viewModel);

            // The queue is built only after PlayMedia, so the view model now playing can be placed
            // into it by id.
            if (EmMediaType.EmMediaType_TVEPISODE == imageFileInfo.MediaType)
            {
                // Emby 凭据信息
                var emby_credentials = imageFileInfo?.EmbyRelatedInfo?.Credential;
                // The credential is read again with null-conditional access; a missing one means
                // episodes play without a queue.
                if (emby_credentials == null)
                {
                    LogService.Log(LogTexts.SHORTCUT_KEY_EMBY_CREDENTIAL_NULL_SYSTEM_ERROR, LogTexts.METHOD_LOAD_DATA_ASYNC);
                    return;
                }

                await SetEmbyPlayListQueueToPlayer(emby_credentials, viewModel, EpisodeInfoList);
            }
        }

        /// <summary>
        /// 为 Emby 电视剧设置远程播放队列到播放器
        /// </summary>
        /// <param name="Credential">Emby 凭据信息，用于获取媒体项图片和用户名</param>
        /// <param name="sourceViewModel">当前正在播放的 MediaViewModel 实例，在队列中占据其所属集的位置</param>
        /// <param name="Episodes">季集数据容器列表，包含该电视剧所有季的数据，用于构建完整的播放队列</param>
        internal static async Task SetEmbyPlayListQueueToPlayer(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Credential, MediaViewModel sourceViewModel, IList<EmbyTVSeriesEpisodeInfo> Episodes)
        {
            // This applies the same rule as InitializeAsync: at most one season entry counts as
            // single.
            bool isSingleEpisode = Episodes.Count <= 1;
            List<MediaViewModel> matchedViewModels = new List<MediaViewModel>();

            // 遍历所有季
            foreach (var currentEpisode in Episodes)
            {
                // A null season is logged and skipped, so its episodes are left out of the queue
                // while later seasons still appear.
                if (currentEpisode == null)
                {
                    LogService.Log(LogTexts.CURRENT_SEASON_NULL_ERROR, LogTexts.METHOD_SET_EMBY_PLAYLIST_QUEUE_TO_PLAYER);
                    continue;
                }

                // 遍历每一季的所有集
                for (int itemIndex = 0; itemIndex < currentEpisode.Items.Count; itemIndex++)
                {
                    var currentItem = currentEpisode.Items[itemIndex];
                    // Matching by id reuses the playing instance rather than a new one. For
                    // example, with seasons of 10 and 8 episodes and season 2 episode 3 playing,
                    // the queue has 18 entries and entry 13 is sourceViewModel itself.
                    if (currentItem.Id == sourceViewModel.PlayRelatedInfo.MediaId)
                    {
                        // 当前播放的集已经存在，直接添加到队列中
                        matchedViewModels.Add(sourceViewModel);
                        continue;
                    }

                    // 构建媒体标题（Emby 媒体名称，用于播放器等核心交互部分）并构建会话相关的显示字符串
                    var titles = MediaTitleBuilder.BuildEmbyEpisodeTitles(currentItem, Episodes.Count);
                    string playerTitle = titles.PlayerTitle;

                    // The position and duration of each queued episode come from its own item, not
                    // from the playing one.
                    NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(currentItem, out var position, out var totalDuration);

                    var fileInfo = new NtHelperRecord.Base_File_Info()
                    {
                        drive_path_info = new NtHelperRecord.Drive_Path_Info()
                        {
                            drive_type = LogTexts.EMBY
                        },
                        watched_duration = position,
                        total_duration = totalDuration,
                        id = currentItem.Id
                    };

                    // 构建图片URI
                    var imageUrl = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(Credential, currentItem, Width: 1280);

                    // The user name is fetched inside the loop, so every episode that is not
                    // playing costs one awaited call.
                    var _Cname = await NetDiskHelper.GetNetDiskUserName(LogTexts.EMBY, Credential.user_id!);
                    var embyInfo = new EmbyRelatedInfo(Credential, currentItem, _Cname, LogTexts.ARCHIEVE_NAME_EMPTY, LogTexts.ARCHIEVE_NAME_EMPTY);

                    // 创建播放相关信息
                    var playRelatedInfo = new PlayRelatedInfo(EmMediaType.EmMediaType_TVEPISODE, fileInfo, string.IsNullOrEmpty(imageUrl) ? null : new Uri(imageUrl), playerTitle, sourceViewModel.PlayRelatedInfo.TmdbId, currentItem.Id, currentItem.Id, currentItem.ParentIndexNumber, currentItem.IndexNumber, isSingleEpisode, embyInfo, null, null, null, titles.SessionTitle, titles.SessionSubtitle);

                    // Queued episodes get empty view models built from this info; only the playing
                    // entry is a full one.
                    matchedViewModels.Add(MainWindowManager.CreateEmptyMediaViewModel(playRelatedInfo));
                }
            }

            // SetQueue runs only with at least one entry; if every season is null or empty, the
            // queue stays as it was, which after InitializeAsync is the cleared queue.
            if (matchedViewModels.Count > 0)
            {
                App.GetService<MainWindowManager>().SetQueue(matchedViewModels);
            }
        }

        /// <summary>
        /// 切换到指定季并刷新剧集与演员布局。
        /// </summary>
        /// <param name="seasonIndex">季菜单项索引</param>
        private async Task LoadSeasonAsync(int seasonIndex)
        {
            // Switching happens only for a different season that has a menu item (found by its
            // CommandParameter, the list index). The episode index comes from the menu item's Tag
            // and falls back to 0 when the Tag is not an int.
            var seasonMenuItem = seasonMenuItems.FirstOrDefault(item => item.CommandParameter is int listIndex && listIndex == seasonIndex);
            if (seasonIndex != GetCurrentSeasonIndex() && seasonMenuItem != null)
            {
                ViewModel.CurrentSeasonText = seasonMenuItem.Text;
                // The season and episode indexes are stored before the switch is awaited, and the
                // switch receives them through the getters.
                SetCurrentSeasonIndex(seasonIndex);
                SetCurrentEpisodeIndex(seasonMenuItem.Tag is int episodeIndex ? episodeIndex : 0);
                await SwitchSeasonEpisodeSelectionAsync(GetCurrentSeasonIndex(), GetCurrentEpisodeIndex());
            }

            try
            {
                // The layout is recalculated on every call with null event args, even when the
                // season is unchanged or has no menu item; an ArgumentException from this is
                // logged rather than thrown.
                OnEpisodeGridSizeChanged(this, null);
                OnActorAvatarGridSizeChanged(this, null);
            }
            catch (ArgumentException ex)
            {
                LogService.Log(LogTexts.SEASON_LAYOUT_UPDATE_ERROR + ex.Message, LogTexts.METHOD_LOAD_SEASON_ASYNC);
            }
        }
    }
}
