/*
 * Exposes the static calls that pages and the bridge use on the Emby client and builds the server
 * addresses those calls need. Most wrappers forward to request methods that take their arguments
 * in a different order, so the forwarding lines, not the parameter names, decide which value goes
 * where. Three wrappers go through one shared instance, because the methods they call are instance
 * methods. Playback resolves a stream through GetMSAsync and stores the session and source ids on
 * the related info. UpdatePlayingProgress later reports progress with those stored ids.
 */
using System.Numerics;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Helpers;

/// <summary>
/// The calls that pages, view models and the bridge make on the Emby client, joined to the
/// requests of NetDiskHelper.EmbyUserAndSeries/.EmbySessionsJellyfinBasics, NetDiskHelper_Emby and NetDiskHelper.EmbyNetDisk, and the
/// address builders those requests use.
/// </summary>
public partial class NetDiskHelper
{
    public partial class EmbyNetDisk
    {
        private const int TimeoutSeconds = 15;

        // Sent as the user agent of the stream probe and part of the detail cache key.
        private static readonly string baseUrl = XamlBindings.AppInfo.GetUserAgent();

        /// <summary>
        /// One shared instance, so that the static wrappers can reach GetMediaLibrary, GetItems and
        /// GetVideoDetail.
        /// </summary>
        private static readonly EmbyNetDisk Instance = new();

        public static string BuildBaseUrl(Emby_credentials credentials)
            => $"{credentials.scheme}://{credentials.server}:{credentials.port}";

        private static EvtavoHttpClient CreateHttpClient(Emby_credentials credentials)
        {
            var client = NetDiskHelper.CreateHttpClient(credentials.verify_tls_cert);
            // Set as a default header, so every request sent through this client carries the
            // account token without adding it each time.
            client.DefaultRequestHeaders.Add("X-Emby-Token", credentials.token);
            return client;
        }

        public static Task<EmbyRecord.EmbyUserConfigInfo> GetUserConfigInfoById(Emby_credentials credentials)
            => GetEmbyUserConfigAsync(credentials);

        /// <summary>
        /// The arguments are reordered here to hasMore, item, limit, startIndex. Keep this order in
        /// line with GetMediaLibrary's signature when either side changes.
        /// </summary>
        public static Task<EmbyRecord.MediaLibraryInfo?> GetMediaLibraryList(Emby_credentials credentials, EmbyRecord.Item? item = null, int? startIndex = null, int? limit = null, bool hasMore = false)
            => Instance.GetMediaLibrary(credentials, hasMore, item, limit, startIndex);

        public static Task<List<EmbyRecord.Item>?> GetMediaLibraryLatestItemList(Emby_credentials credentials, string parentId, int? limit, int? startIndex = null, bool cacheOnly = false)
            => Instance.GetItems(credentials, parentId, startIndex, limit, cacheOnly);

        public static Task<EmbyRecord.EmbyVideoDetailInfo?> GetMediaItemDetailInfo(Emby_credentials credentials, string id, bool key = false)
            => Instance.GetVideoDetail(credentials, id, key);

        public static Task<EmbyRecord.EmbyTVSeriesSeasonInfo> GetTVSeriesSeasonsInfo(Emby_credentials credentials, string seriesId)
            => GetEmbyTVSeriesSeasonInfoAsync(credentials, seriesId);

        /// <summary>
        /// The season id is passed before the series id, which is the reverse of this wrapper's own
        /// parameters.
        /// </summary>
        public static Task<EmbyRecord.EmbyTVSeriesEpisodeInfo> GetTVSeriesEpisodesInfo(Emby_credentials credentials, string seriesId, string seasonId)
            => GetEmbyTVSeriesEpisodeInfoAsync(credentials, seasonId, seriesId);

        /// <summary>
        /// The forwarded order is limit, startIndex, keyword.
        /// </summary>
        public static Task<EmbyRecord.SearchEmbyInfo?> SearchEmbyVideo(Emby_credentials credentials, string keyword, int startIndex, int limit)
            => EmbyResumeSearchMediaInfoAsync(credentials, limit, startIndex, keyword);

        /// <summary>
        /// The stream of the item that a page plays: the first media source that gives an address,
        /// with its external subtitles. The session and source ids are kept on the item for the
        /// progress reports.
        /// </summary>
        public override async Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playRelatedInfo)
        {
            var related = playRelatedInfo.EmbyRelatedInfo;
            // Without an item or its media sources there is nothing to ask the server for, so the
            // call fails early with a reason.
            if (related?.Item?.MediaSources == null)
                return (false, "no Emby item to play", null);
            var (url, playSessionId, mediaSourceId, subtitles, reason) = await GetMSAsync(related.Credential, related.Item);
            // An empty address means no source could be played. The reason from GetMSAsync is then
            // passed back to the page unchanged.
            if (string.IsNullOrEmpty(url))
                return (false, reason, null);
            // These ids are kept on the related info so that later progress reports name the same
            // play session and source.
            related.PlaySessionId = playSessionId;
            related.MediaSourceId = mediaSourceId;
            // Only one resolution is offered, so a successful result always holds exactly one
            // entry. Each subtitle address goes through new Uri, which throws if the address is
            // not absolute.
            var resolution = new ResolutionsInfo("原画", url, null)
            {
                subtitlesList = subtitles.Select(s => new ResolutionsInfo.ResolutionSubtitle(s.ms_stream_name, new Uri(s.ms_stream_uri))).ToList(),
            };
            return (true, string.Empty, [resolution]);
        }

        public static Task UpdatePlayingProgress(Emby_credentials credentials, BigInteger positionTicks, BigInteger runTimeTicks, string playSessionId, string mediaSourceId, string itemId)
            => EmbySessionPlayingAsync(credentials, playSessionId, positionTicks, runTimeTicks, mediaSourceId, itemId);

        /// <summary>
        /// Matching is exact and case-sensitive. "Movie" maps to film, "Series", "Season" and
        /// "Episode" map to TV episode, and anything else, including null, falls through to the
        /// discard case.
        /// </summary>
        public static EmMediaType ToEmMediaType(string type) => type switch
        {
            "Movie" => EmMediaType.EmMediaType_FILM,
            "Series" or "Season" or "Episode" => EmMediaType.EmMediaType_TVEPISODE,
            _ => EmMediaType.EmMediaType_OTHERS,
        };

        /// <summary>Watched position and running time of an item, in seconds.</summary>
        public static void GetEmbyVideoDuration(in EmbyRecord.Item item, out uint progress, out uint totalDuration)
        {
            // There are 10,000,000 ticks in a second, so 36,000,000,000 ticks become 3600. The
            // division is done in long before the cast to uint. A missing item or missing data
            // counts as 0.
            progress = (uint)((item?.UserData?.PlaybackPositionTicks ?? 0) / TimeSpan.TicksPerSecond);
            totalDuration = (uint)((item?.RunTimeTicks ?? 0) / TimeSpan.TicksPerSecond);
        }

        /// <summary>The tile label: the year of a film, the season count or year of a series.</summary>
        public static string GetEmbySubTitle(EmbyRecord.Item item)
        {
            // A series with a child count shows that count, so 3 gives "3". Otherwise the premiere
            // year is used when the date is set, then the production year, and finally an empty
            // string.
            if (item.Type == "Series" && item.ChildCount is int count)
                return count.ToString();
            if (item.PremiereDate is DateTime date && date != default)
                return date.Year.ToString();
            return item.ProductionYear?.ToString() ?? string.Empty;
        }

        public static string GetEmbyPicUrl(Emby_credentials credentials, string itemId, EmbyRecord.ImageType imageType, string tag, uint? maxWidth, uint? maxHeight)
        {
            var query = new List<string>();
            // Only the limits and tag that are given are added. For example, maxWidth 300 and tag
            // "t" on item 42 give ".../Items/42/Images/Primary?maxWidth=300&tag=t". The image type
            // is written by its enum name.
            if (maxWidth.HasValue) query.Add($"maxWidth={maxWidth}");
            if (maxHeight.HasValue) query.Add($"maxHeight={maxHeight}");
            if (!string.IsNullOrEmpty(tag)) query.Add($"tag={tag}");
            var url = $"{BuildBaseUrl(credentials)}/Items/{itemId}/Images/{imageType}";
            return query.Count > 0 ? url + "?" + string.Join("&", query) : url;
        }

        /// <summary>
        /// Takes only the first candidate and drops the fallback.
        /// </summary>
        public static string GetEmbyPicUrl(Emby_credentials credentials, EmbyRecord.Item item, EmbyRecord.ImageType imageType = EmbyRecord.ImageType.Primary, uint? Width = null, uint? Height = null)
            => GetEmbyPicUrlWithFallback(credentials, item, imageType, Width, Height).Item1;

        /// <summary>
        /// The item's own image of that type, else its series' or parent's; the second address is
        /// the next candidate, or empty.
        /// </summary>
        public static (string, string) GetEmbyPicUrlWithFallback(Emby_credentials credentials, EmbyRecord.Item item, EmbyRecord.ImageType imageType, uint? maxWidth, uint? maxHeight)
        {
            var urls = new List<string>();
            void Add(string id, EmbyRecord.ImageType type, string tag)
            {
                // Add skips an entry only when its id is empty. A missing tag just leaves tag out
                // of the query, so an item with an id always yields its own address.
                if (string.IsNullOrEmpty(id)) return;
                var url = GetEmbyPicUrl(credentials, id, type, tag, maxWidth, maxHeight);
                // Two entries with the same id, type and tag build the same address, and the
                // second one is dropped, so the fallback differs from the first.
                if (!urls.Contains(url)) urls.Add(url);
            }
            // The first backdrop tag is preferred, then the backdrop entry of ImageTags. Both can
            // be null.
            var backdropTag = item.BackdropImageTags?.FirstOrDefault() ?? item.ImageTags?.Backdrop;
            if (imageType == EmbyRecord.ImageType.Backdrop)
            {
                // Backdrop order: the item's own backdrop, the parent's backdrop, the series
                // backdrop (sent without a tag), and then the item's primary image.
                Add(item.Id, EmbyRecord.ImageType.Backdrop, backdropTag);
                Add(item.ParentBackdropItemId, EmbyRecord.ImageType.Backdrop, item.ParentBackdropImageTags?.FirstOrDefault());
                Add(item.SeriesId, EmbyRecord.ImageType.Backdrop, null);
                Add(item.Id, EmbyRecord.ImageType.Primary, item.ImageTags?.Primary);
            }
            else
            {
                // Other types: the item's primary image, then the series primary, then the item's
                // backdrop. For an episode with both ids set, the result is its own primary first
                // and the series primary second.
                Add(item.Id, EmbyRecord.ImageType.Primary, item.ImageTags?.Primary);
                Add(item.SeriesId, EmbyRecord.ImageType.Primary, item.SeriesPrimaryImageTag);
                Add(item.Id, EmbyRecord.ImageType.Backdrop, backdropTag);
            }
            // Missing candidates come back as empty strings, never as null.
            return (urls.Count > 0 ? urls[0] : string.Empty, urls.Count > 1 ? urls[1] : string.Empty);
        }

        /// <summary>
        /// A source without its own item id is treated as belonging to the item itself.
        /// </summary>
        private static string ItemIdOf(EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
            => string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;

        /// <summary>The static stream of a media source, which keeps every track for the player.</summary>
        private static string EmbyFullLink(Emby_credentials credentials, EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
            => $"{BuildBaseUrl(credentials)}/Videos/{ItemIdOf(mediaSource, item)}/stream.{mediaSource.Container}?Static=true&MediaSourceId={mediaSource.Id}&api_key={credentials.token}";

        /// <summary>The server's HLS stream of a media source in the play session.</summary>
        private static string EmbyLink_Hls(Emby_credentials credentials, EmbyRecord.MediaSource mediaSource, string playSessionId, EmbyRecord.Item item)
            => $"{BuildBaseUrl(credentials)}/Videos/{ItemIdOf(mediaSource, item)}/master.m3u8?MediaSourceId={mediaSource.Id}&PlaySessionId={playSessionId}&api_key={credentials.token}";

        /// <summary>The first direct stream that the server offers, as a full address, else a remote source's address.</summary>
        private static string PickDirectStreamUrl(Emby_credentials credentials, EmbyRecord.GetPlaybackInfo_RES playbackInfo)
        {
            // Null sources are treated as an empty list. The first source with either address
            // wins, and the sources after it are not examined.
            foreach (var source in playbackInfo.MediaSources ?? [])
            {
                // The xOriginDirectStreamUrl field is preferred. DirectStreamUrl is used only when
                // that field is empty.
                var url = string.IsNullOrEmpty(source.xOriginDirectStreamUrl) ? source.DirectStreamUrl : source.xOriginDirectStreamUrl;
                if (!string.IsNullOrEmpty(url))
                    return CombinePath(BuildBaseUrl(credentials), url);
            }
            // Reached only when no source offered a direct address.
            return GetRemotePlaybackPath(playbackInfo);
        }

        /// <summary>The external subtitle streams of a media source: (codec, address, title).</summary>
        private static List<(string, string, string)> BuildExternalSubtitleTracks(Emby_credentials credentials, EmbyRecord.Item item, EmbyRecord.MediaSource mediaSource)
        {
            // Only streams that are external and of type "Subtitle", matched exactly, are kept.
            // Stream 3 in srt gives
            // ".../Videos/{item}/{source}/Subtitles/3/Stream.srt?api_key=...". The title is
            // DisplayTitle, or Title when DisplayTitle is null.
            return (mediaSource.MediaStreams ?? [])
                .Where(stream => stream.IsExternal && stream.Type == "Subtitle")
                .Select(stream => (stream.Codec,
                    $"{BuildBaseUrl(credentials)}/Videos/{ItemIdOf(mediaSource, item)}/{mediaSource.Id}/Subtitles/{stream.Index}/Stream.{stream.Codec}?api_key={credentials.token}",
                    stream.DisplayTitle ?? stream.Title))
                .ToList();
        }
    }
}
