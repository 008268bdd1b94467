/*
 * Connects the app to a media server: it builds a playable MediaViewModel from a stream URL,
 * searches items, reports playback start and progress, and turns playback info into a stream URL
 * and external subtitle links. Most public lookups pass their arguments on to other members of
 * this class. Credentials come in as parameters or from DataCache.G_JellyfinCredential. Every
 * request authenticates either with a header whose name and prefix come from
 * DataCache.G_CustomizeHTTPHeader, or with an api_key query value. CreateNewMediaViewModel fetches
 * item details first and only builds the delegates that resolve the real stream address
 * afterwards.
 */
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using System.Web;
using Path = System.IO.Path;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    public partial class JellyfinNetDisk : NetDiskBase
    {
        /// <summary>
        /// Fixed display name for this provider, independent of the credential or server.
        /// </summary>
        public override string GetNetDiskShowName()
        {
            return "Emby";
        }
        /// <summary>
        /// Fixed lowercase platform tag attached to data reports.
        /// </summary>
        public override string GetVideoOriginalPlatformForDataReport()
        {
            return "emby";
        }
        #region New Implementation
        /// <summary>
        /// Create New Media View Model
        /// </summary>
        /// <param name="playRelatedInfo">PlayRelatedInfo, including CurrentUrl,PageParameter</param>
        /// <returns>MediaViewModel</returns>
        public async Task<(bool isSucceed, string errorMessage, MediaViewModel mediaViewModel)> CreateNewMediaViewModel(PlayRelatedInfo playRelatedInfo)
        {
            // Parse the URL
            var url = playRelatedInfo.CurrentUrl;
            var itemIdStartIndex = url.LastIndexOf("/videos/") + "/videos/".Length;
            var itemIdEndIndex = url.LastIndexOf("/stream.mp4");
            var itemId = url[itemIdStartIndex..itemIdEndIndex];

            // Use the itemId to get details, e.g., title
            var detailResult = await GetMediaItemDetailInfo(DataCache.G_JellyfinCredential, itemId);
            // A null detail ends the call with a failure tuple that names the id and carries no
            // view model.
            if (detailResult == null)
            {
                return (false, $"Failed to get detail info for itemId: {itemId}", null);
            }

            var title = detailResult.Name;

            // Resume and duration ticks are copied from the server's user data and runtime, so the
            // player can start at the saved position.
            var returnedMediaViewModel = new MediaViewModel
            {
                Title = title,
                SourcePlatformType = 4,
                CurrentResumeTicks = detailResult.UserData.PlaybackPositionTicks,
                TotalDurationTicks = detailResult.RunTimeTicks,
            };
            // The page parameter is optional; when present, its shared data package and parent
            // view model are carried onto the new view model.
            if (!string.IsNullOrEmpty(playRelatedInfo.PageParameter))
            {
                var param = Json.ToObjectAsync<MediaPageParameter>(playRelatedInfo.PageParameter);
                returnedMediaViewModel.ShareDataPackage = param.ShareDataPackage;
                returnedMediaViewModel.ParentViewModel = param.ParentViewModel;
            }
            // Resolution is deferred until the player invokes this delegate. Each call requests
            // playback info again and overwrites the cache entry keyed by the original CurrentUrl,
            // storing an empty string if resolution failed.
            returnedMediaViewModel.GetRealVideoAddressFunc = async () =>
            {
                var materialUrlResult = await GetJellyfinPlayUrl(NetDiskHelper.DataCache.G_JellyfinCredential, detailResult);
                NetDiskHelper.DataCache.G_Evtavo_MaterialUrl_Dic[playRelatedInfo.CurrentUrl] = materialUrlResult.directUrl;
                return materialUrlResult.directUrl;
            };
            // The history variant reports failure as a tuple when the page parameter parses to
            // null, and unlike the delegate above it does not write to the material URL cache.
            returnedMediaViewModel.GetRealVideoAddressForReadHistoryFunc = async () =>
            {
                var pagePlayParameter = Json.ToObjectAsync<MediaPageParameter>(playRelatedInfo.PageParameter);
                if (pagePlayParameter == null)
                {
                    return (false, $"Failed to get pagePlayParameter for url: {playRelatedInfo.CurrentUrl}", null);
                }
                var materialUrlResult = await GetJellyfinPlayUrl(NetDiskHelper.DataCache.G_JellyfinCredential, detailResult);
                return (true, "", materialUrlResult.directUrl);
            };
            return (true, "", returnedMediaViewModel);
        }
        public static async Task<EmbyRecord.SearchEmbyInfo> SearchJellyfinVideo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string searchText, int startIndex, int limit)
        {
            // The search term is URL-encoded, paging comes from startIndex and limit, the search
            // is recursive, and results are limited to Movie and Series items.
            var url = $"{BuildBaseUrl(credential).TrimEnd('/')}/Items?SearchTerm={HttpUtility.UrlEncode(searchText)}&StartIndex={startIndex}&Limit={limit}&Recursive=true&IncludeItemTypes=Movie,Series";
            var dict = new Dictionary<string, string>
            {
                { "accept", "application/json" },
                { DataCache.G_CustomizeHTTPHeader.authorization_header_name, DataCache.G_CustomizeHTTPHeader.authorization_prefix + " " + credential.token }
            };

            var x = HttpList.Get(url, dict: dict);
            var jellyfinPlayMedia = Json.ToObjectAsync<EmbyRecord.SearchEmbyInfo>(x);
            // The parsed result is returned only when the server reports hits and the item list is
            // non-empty; otherwise a new empty instance comes back, so a search with no hits still
            // gives a non-null object.
            if (jellyfinPlayMedia.TotalRecordCount > 0 && jellyfinPlayMedia.Items.Any())
            {
                return jellyfinPlayMedia;
            }
            return new EmbyRecord.SearchEmbyInfo();
        }
        public static async Task StartPlaying(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, BigInteger positionTicks, BigInteger runtimeTicks, string playSessionId, string mediaSourceId, string itemId)
        {
            // Sends a playback-start report for one play session. PlaybackStartTimeTicks is taken
            // from the local clock at call time, and the queue is sent empty.
            var url = $"{BuildBaseUrl(credential).TrimEnd('/')}/Sessions/Playing";
            var playReportItem = new
            {
                VolumeLevel = 50,
                IsPaused = false,
                PositionTicks = positionTicks,
                RunTimeTicks = runtimeTicks,
                PlaySessionId = playSessionId,
                PlayMethod = "DirectStream",
                AudioStreamIndex = -1,
                SubtitleStreamIndex = -1,
                CanSeek = true,
                IsMuted = true,
                MediaSourceId = mediaSourceId,
                PlaybackStartTimeTicks = DateTime.Now.Ticks,
                BitRate = 40000000,
                NowPlayingQueue = new object[] { },
                ItemId = itemId
            };
#pragma warning disable CS0618
            // CS0618 is the compiler's obsolete-member warning; it is silenced only around this
            // HttpList.Post call.
            var z = HttpList.Post(url, JsonConvert.SerializeObject(playReportItem), new Dictionary<string, string>
            {
                { "accept", "*/*" },
                { DataCache.G_CustomizeHTTPHeader.authorization_header_name, DataCache.G_CustomizeHTTPHeader.authorization_prefix + " " + credential.token }
            });
#pragma warning restore CS0618
        }
        public static async Task UpdatePlayingProgress(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, BigInteger positionTicks, BigInteger runtimeTicks, string playSessionId, string mediaSourceId, string itemId)
        {
            // Progress reports use the same body shape as the start report plus EventName
            // "TimeUpdate", but with a different volume and mute state. Each call stamps
            // PlaybackStartTimeTicks anew from the local clock.
            var url = $"{BuildBaseUrl(credential).TrimEnd('/')}/Sessions/Playing/Progress";
            var playReportItem = new
            {
                VolumeLevel = 80,
                IsPaused = false,
                PositionTicks = positionTicks,
                RunTimeTicks = runtimeTicks,
                PlaySessionId = playSessionId,
                PlayMethod = "DirectStream",
                AudioStreamIndex = -1,
                SubtitleStreamIndex = -1,
                CanSeek = true,
                IsMuted = false,
                MediaSourceId = mediaSourceId,
                PlaybackStartTimeTicks = DateTime.Now.Ticks,
                BitRate = 40000000,
                NowPlayingQueue = new object[] { },
                ItemId = itemId,
                EventName = "TimeUpdate"
            };
            var z = HttpList.Post(url, JsonConvert.SerializeObject(playReportItem), new Dictionary<string, string>
            {
                { "accept", "*/*" },
                { DataCache.G_CustomizeHTTPHeader.authorization_header_name, DataCache.G_CustomizeHTTPHeader.authorization_prefix + " " + credential.token }
            });
        }
        public static async Task<EmbyRecord.GetResume_RES> GetJellyfinVideoList(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, int? startIndex = null, int? limit = null)
        {
            // Passes the optional paging values through unchanged; null means the callee's
            // default.
            var jellyfinVideoList = await GetVideoListPage(
                credential,
                startIndex,
                limit
            );
            return jellyfinVideoList;
        }
        public static async Task<EmbyRecord.GetHideFromResume_RES> GetJellyfinVideoPlayInfo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string itemId)
        {
            // Returns the play info fetched for this single item id.
            var jellyfinVideoList = await FetchPlayInfo(
                credential,
                itemId
            );
            return jellyfinVideoList;
        }
        public static async Task<(string directUrl, string originContainer, string pathContainer, List<(string displayTitle, string directUrl, string container)> subTitleList, string cookie)> GetJellyfinPlayUrl(
    NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential,
    EmbyRecord.Item item)
        {
            // 获取原始播放信息
            var playbackInfo = await FetchPlaybackInfo(credential, item.MediaSources?.FirstOrDefault() ?? new EmbyRecord.MediaSource(), item);
            // Playback info is requested for the item's first media source, or for an empty
            // MediaSource when the item has none. With no sources in the answer, every string in
            // the tuple is empty and the subtitle list is empty.
            if (playbackInfo == null || playbackInfo.MediaSources == null || !playbackInfo.MediaSources.Any())
            {
                return (string.Empty, string.Empty, string.Empty, new List<(string, string, string)>(), string.Empty);
            }
            var directUrl = ResolveDirectStreamUrl(credential, playbackInfo);
            // The path extension and the server's Container field can differ, so both are
            // returned. Example: a Path ending in "film.mkv" gives "mkv" here while Container may
            // say something else. A null Path gives an empty string here.
            string pathContainer = Path.GetExtension(playbackInfo.MediaSources.First().Path)?.TrimStart('.') ?? string.Empty;
            // Container is the server-reported format, kept alongside the path-derived extension
            // above.
            var originContainer = playbackInfo.MediaSources.First().Container;
            // No cookie is produced for this provider; the slot is always an empty string.
            string cookie = string.Empty;
            // Subtitles are read from the first media source only.
            var subtitleList = ExtractExternalSubtitles(credential, item, playbackInfo.MediaSources.FirstOrDefault());
            return (directUrl, originContainer, pathContainer, subtitleList, cookie);
        }

        /// <summary>
        /// 从播放信息中提取视频直链URL
        /// </summary>
        private static string ResolveDirectStreamUrl(
            NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential,
            EmbyRecord.GetPlaybackInfo_RES playbackInfo)
        {
            // 从媒体源中提取直链
            string directUrl = string.Empty;
            // Sources are scanned in order, and the first one with a non-empty link wins. Within
            // each source, xOriginDirectStreamUrl is preferred over DirectStreamUrl.
            foreach (var source in playbackInfo.MediaSources)
            {
                directUrl = string.IsNullOrEmpty(source.xOriginDirectStreamUrl)
                    ? source.DirectStreamUrl
                    : source.xOriginDirectStreamUrl;

                if (!string.IsNullOrEmpty(directUrl))
                    break;
            }

            if (string.IsNullOrEmpty(directUrl))
            {
                // When no source has a link, the remote playback path serves as a fallback. It is
                // returned as is, not joined to the base URL, and the empty case is logged
                // together with the full playback info.
                var backupUrl = GetRemotePlaybackPath(playbackInfo);
                if (!string.IsNullOrEmpty(backupUrl))
                {
                    LogService.Log($"Jellyfin GetDirectStreamUrl 方法中{nameof(directUrl)}属性为空,但存在备用链接,先返回备用直播链接:" + backupUrl, nameof(JellyfinNetDisk), nameof(GetJellyfinPlayUrl));

                    return backupUrl;
                }
                else
                {
                    LogService.Log($"Jellyfin GetDirectStreamUrl 方法中{nameof(directUrl)}属性为空,而且不存在备用链接,jellyfinPlayInfo:" + Json.StringifyAsync(playbackInfo), nameof(JellyfinNetDisk), nameof(GetJellyfinPlayUrl));
                    return string.Empty;
                }
            }

            // 拼接完整URL
            return NetDiskHelper.CombinePath(BuildBaseUrl(credential), directUrl);
        }

        /// <summary>
        /// 获取备用播放链接
        /// </summary>
        private static string BuildPlayUrl(
            NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential,
            EmbyRecord.MediaSource mediaSource,
            EmbyRecord.Item item)
        {
            // Builds a stream URL whose query carries Container=webm, the media source id (empty
            // if null) and the token as api_key, each value URL-encoded. The media source's ItemId
            // is used when set, otherwise the item's Id.
            var queryParams = new Dictionary<string, string>
            {
                ["Container"] = "webm"
            };
            queryParams["MediaSourceId"] = mediaSource.Id ?? string.Empty;
            queryParams["api_key"] = credential.token;

            var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;
            var queryString = string.Join("&",
                queryParams.Select(p => $"{p.Key}={HttpUtility.UrlEncode(p.Value)}"));
            string container = string.Empty;
            // A non-mkv Container becomes the path suffix, so "mp4" gives ".../stream.mp4?...". An
            // mkv container adds no suffix. The Path extension is consulted only when Container is
            // empty.
            if (!string.IsNullOrEmpty(mediaSource.Container) && !string.Equals(mediaSource.Container, "mkv", StringComparison.OrdinalIgnoreCase))
            {
                container = "." + mediaSource.Container;
            }
            else if (string.IsNullOrEmpty(mediaSource.Container) && !string.IsNullOrEmpty(mediaSource.Path))
            {
                container = "." + Path.GetExtension(mediaSource.Path);
            }
            return $"{BuildBaseUrl(credential)}/Videos/{itemId}/stream{container}?{queryString}";
        }

        private static string BuildSubtitleUrl(
            NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential,
            EmbyRecord.MediaSource mediaSource,
            string streamValue,
            EmbyRecord.Item item)
        {
            // Same query-building pattern as the stream URL: media source id, the given stream
            // value and the token, each URL-encoded. The item id falls back the same way.
            var queryParams = new Dictionary<string, string>();
            queryParams["MediaSourceId"] = mediaSource.Id ?? string.Empty;
            queryParams["UNREADABLE_KEY"] = streamValue;
            queryParams["api_key"] = credential.token;

            var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;
            var queryString = string.Join("&",
                queryParams.Select(p => $"{p.Key}={HttpUtility.UrlEncode(p.Value)}"));
            return $"{BuildBaseUrl(credential)}/UNREADABLE_PATH/{itemId}/UNREADABLE_PATH?{queryString}";
        }

        /// <summary>
        /// Builds a short caption from item metadata; any type other than Episode or Series gets an
        /// empty string.
        /// </summary>
        public static string GetJellyfinSubTitle(EmbyRecord.Item item)
        {
            string jellyfinSubTitle = string.Empty;
            if (item.Type == "Episode")
            {
                // Episodes prefer a non-default premiere date formatted as yyyy-MM-dd. Otherwise
                // they fall back to the production year, and a null year also passes the != 0
                // test, giving "?".
                if (item.PremiereDate is not null && item.PremiereDate != default(DateTime))
                {
                    jellyfinSubTitle = item.PremiereDate?.ToString("yyyy-MM-dd") ?? "?";
                }
                else if (item.ProductionYear != 0)
                {
                    jellyfinSubTitle = item.ProductionYear?.ToString() ?? "?";
                }
            }
            else if (item.Type == "Series")
            {
                if (item.ChildCount != null)
                {
                    // For series, a known child count shows as a season total clamped to at least
                    // 1, so a count of 0 displays as 1. Without a count, the date and then the
                    // year are tried as for episodes.
                    jellyfinSubTitle = $"共 {Math.Max(item.ChildCount ?? 1, 1)} 季";
                }
                else if (item.PremiereDate is not null && item.PremiereDate != default(DateTime))
                {
                    jellyfinSubTitle = item.PremiereDate?.ToString("yyyy-MM-dd") ?? "?";
                }
                else if (item.ProductionYear != 0)
                {
                    jellyfinSubTitle = item.ProductionYear?.ToString() ?? "?";
                }
            }
            return jellyfinSubTitle;
        }
        private static List<(string displayTitle, string directUrl, string container)> ExtractExternalSubtitles(
            NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential,
            EmbyRecord.Item item,
            EmbyRecord.MediaSource mediaSource)
        {
            var subtitleList = new List<(string, string, string)>();

            var subtitlesInfo = mediaSource.MediaStreams;
            // A null stream list is treated as empty. Only streams that are both of type Subtitle
            // and external are kept.
            foreach (var subtitle in subtitlesInfo ?? Enumerable.Empty<EmbyRecord.MediaStream>())
            {
                if (subtitle.Type != "Subtitle" || !subtitle.IsExternal) continue;

                var itemId = string.IsNullOrEmpty(mediaSource.ItemId)
                    ? item.Id
                    : mediaSource.ItemId;
                var mediaSourceId = mediaSource.Id ?? string.Empty;
                var container = string.IsNullOrEmpty(subtitle.Codec) ? string.Empty : "." + subtitle.Codec;
                // The display title joins DisplayTitle, Title, Language and DisplayLanguage with
                // no separator.
                var displayTitle = subtitle.DisplayTitle + subtitle.Title + subtitle.Language + subtitle.DisplayLanguage;
                var cacheKey = $"{itemId}_{mediaSourceId}_{displayTitle}";
                // Example: item "42", source "s1", index 3 and codec "srt" give
                // "<base>/Videos/42/s1/Subtitles/3/0/Stream.srt". A null index becomes 0, and an
                // empty codec leaves no suffix. The tuple is stored as (title, cache key, url).
                var url = $"{BuildBaseUrl(credential)}/Videos/{itemId}/{mediaSource.Id}/Subtitles/{subtitle.Index.GetValueOrDefault()}/0/Stream{container}";
                subtitleList.Add((displayTitle, cacheKey, url));
            }

            return subtitleList;
        }
        #endregion

        /// <summary>
        /// Maps the three recently-added labels to Movie, Series and Episode by exact equality;
        /// anything else maps to Unknown.
        /// </summary>
        private static string MapLibraryTypeName(string type)
        {
            if (EnglishToChinese.Recently_Added_Movies == type)
            {
                return EnglishToChinese.Movie;
            }
            else if (EnglishToChinese.Recently_Added_TV == type)
            {
                return EnglishToChinese.Series;
            }
            else if (EnglishToChinese.Recently_Added_Anime == type)
            {
                return EnglishToChinese.Episode;
            }
            return EnglishToChinese.Unknown;
        }

        public static async Task<EmbyRecord.EmbyUserConfigInfo> GetUserConfigInfoById(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential)
        {
            // Returns the user config data for the credential's account.
            var jellyfinWatchingData = await GetUserDataConfig(credential);

            return jellyfinWatchingData;
        }

        /// <summary>
        /// 最近添加的电影、电视、动漫
        /// </summary>
        /// <param name="credential"></param>
        /// <param name="parentId"></param>
        /// <param name="limit">返回记录条数</param>
        /// <param name="startIndex"></param>
        /// <param name="bShowAllItem">ask the server again instead of using the kept answer</param>
        /// <returns></returns>
        public static async Task<List<EmbyRecord.Item>> GetMediaLibraryLatestItemList(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string parentId, int? limit, int? startIndex = null, bool bShowAllItem = false)
        {
            // The arguments are passed on in a different order, with startIndex before limit.
            return await GetItems(credential, parentId, startIndex, limit, bShowAllItem);
        }

        public static async Task<EmbyRecord.MediaLibraryInfo> GetMediaLibraryList(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, EmbyRecord.Item item = null, int? startIndex = null, int? limit = null, bool bShowAllItem = false)
        {
            string type;
            if (item is not null)
            {
                type = item.Type;
            }
            else
            {
                type = EnglishToChinese.Media;
            }
            var mediaSourceType = MapLibraryTypeName(type);
            // The item, paging values and refresh flag go to GetMediaLibrary; a null item means
            // the top-level library list is requested.
            return await GetMediaLibrary(credential, bShowAllItem, item, limit, startIndex);
        }

        /// <summary>
        /// 获取类型为电影、电视剧的详细信息
        /// </summary>
        /// <param name="credential"></param>
        /// <param name="itemId"></param>
        /// <param name="forceRefresh">ask the server again instead of using the kept answer</param>
        /// <returns></returns>
        public static async Task<EmbyRecord.EmbyVideoDetailInfo> GetMediaItemDetailInfo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string itemId, bool forceRefresh = false)
        {
            // forceRefresh is passed through so the callee can skip its kept answer.
            return await GetItemDetail(credential, itemId, forceRefresh);
        }

        public static async Task<EmbyRecord.EmbyTVSeriesSeasonInfo> GetTVSeriesSeasonsInfo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string seriesId)
        {
            return await GetTvSeriesSeasonByTvSeriesId(credential, seriesId);
        }

        public static async Task<EmbyRecord.EmbyTVSeriesEpisodeInfo> GetTVSeriesEpisodesInfo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string seriesId, string seasonId)
        {
            // The callee takes the season id before the series id, the reverse of this method's
            // parameter order.
            return await GetTVSeriesEpisodes(credential, seasonId, seriesId);
        }

        public static async Task<EmbyRecord.EmbyTVSeriesNextUpInfo> GetTVSeriesNextUpInfo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string seriesId)
        {
            // Returns the next-up episode info for the given series.
            return await GetTVSeriesNextEpisode(credential, seriesId);
        }

        /// <summary>
        /// 获取Jellyfin媒体图片URL（支持自定义参数）
        /// </summary>
        /// <param name="itemId">媒体项ID</param>
        /// <param name="style">图片类型（Primary/Backdrop/Logo/Thumb/Thumbnail）</param>
        /// <param name="tag">图片标签（可选）</param>
        /// <param name="maxWidth">最大宽度（可选）</param>
        /// <param name="maxHeight">最大高度（可选）</param>
        /// <returns>带认证参数的完整图片URL</returns>
        public static string GetJellyfinPicUrl(
    NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential,
    string itemId,
    EmbyRecord.ImageType style = EmbyRecord.ImageType.Primary,
    string tag = null,
    uint? maxWidth = null,
    uint? maxHeight = null)
        {
            // imageType is always set from style, which also appears in the path. Tag, maxWidth
            // and maxHeight are added only when given. Example: Primary with maxWidth 300 gives
            // "<base>/Items/42/Images/Primary?imageType=Primary&maxWidth=300".
            var queryParams = new Dictionary<string, string>
            {
                ["imageType"] = style.ToString()
            };

            if (!string.IsNullOrEmpty(tag))
            {
                queryParams["tag"] = tag;
            }
            if (maxWidth.HasValue)
            {
                queryParams["maxWidth"] = maxWidth.ToString();
            }
            if (maxHeight.HasValue)
            {
                queryParams["maxHeight"] = maxHeight.ToString();
            }
            var queryString = string.Join("&",
    queryParams.Select(p => $"{p.Key}={HttpUtility.UrlEncode(p.Value)}"));
            return $"{BuildBaseUrl(credential)}/Items/{itemId}/Images/{style}?{queryString}";
        }
    }

}
