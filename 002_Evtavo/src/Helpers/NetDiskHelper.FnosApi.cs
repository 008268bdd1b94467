using System.Net.Http;
using System.Numerics;
using System.Text;
using App.Callbacks;
using Evtavo.ViewModels;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using StringPool = Resources.StringPool;

namespace Evtavo.Helpers;

/// <summary>
/// The calls that pages, view models, the player and the bridge make on the fnOS client, joined
/// to the requests of NetDiskHelper.Fnos* pieces, FnosNetDisk(.PlayUrls) and NetDiskHelper.FnosNetDisk, and the
/// small helpers and file-local names those requests use.
/// </summary>
public partial class NetDiskHelper
{
    /// <summary>The user token that the fnOS requests send; empty when the account holds none.</summary>
    private static Task<string> GetUserToken(Fnos_credentials credential)
        => Task.FromResult(credential?.token ?? string.Empty);

    /// <summary>The path of the first media source of a video that has one; empty otherwise.</summary>
    private static string GetPathInMediaSources(FnosNetDisk.MediaInfo mediaInfo)
        => mediaInfo?.source?.FirstOrDefault(source => !string.IsNullOrEmpty(source.path))?.path ?? string.Empty;

    /// <summary>The seasons of a series as JSON; null when only cached data was asked for or the request failed.</summary>
    private static async Task<string?> GetTVSeriesSeasonsById(Fnos_credentials credential, string seriesId, bool cacheOnly)
    {
        if (cacheOnly)
            return null;
        var seasons = await FnosNetDisk.GetTVSeriesSeasonsInfo(credential, seriesId);
        return seasons == null ? null : Json.StringifyAsync(seasons);
    }

    /// <summary>Fetches the play contents of a series entry ahead of its season queries.</summary>
    private static Task<string?> GetMediaPlayByItemId(Fnos_credentials credential, string itemId, bool cacheOnly)
        => GetTVSeriesSeasonsById(credential, itemId, cacheOnly);

    public partial class FnosNetDisk
    {
        public override Task<string> GetNetDiskUserNameAsync(string userId) => GetFnosUserName(userId);

        public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playRelatedInfo)
            => await FnosPlay(playRelatedInfo);

        public static Task<EmbyRecord.GetResume_RES?> GetResume(Fnos_credentials credentials, int? startIndex, int? limit)
            => GetResumeVideosAsync(credentials, startIndex, limit);

        public static Task<EmbyRecord.SearchEmbyInfo?> SearchFnosVideo(Fnos_credentials credentials, string keyword, int startIndex, int limit)
            => SearchEmbyVideo(credentials, startIndex, limit, keyword);

        public static Task UpdatePlayingProgress(Fnos_credentials credentials, BigInteger positionTicks, BigInteger runTimeTicks, string playSessionId, string mediaSourceId, string itemId)
            => UpdatePlayingProgress(credentials, playSessionId, positionTicks, runTimeTicks, mediaSourceId, itemId);

        /// <summary>The external subtitle streams of a video.</summary>
        private static List<EmbyRecord.MediaStream> GetExternalMediaStreams(MediaInfo mediaInfo)
            => mediaInfo?.streams?.Where(stream => stream.IsExternal).ToList() ?? [];

        /// <summary>The marker tokens of a library and the MD5 key of them.</summary>
        private static NotMediaDirectoryDataModel GetMd5Dict(string userTokens)
            => string.IsNullOrEmpty(userTokens) ? new NotMediaDirectoryDataModel()
                : new NotMediaDirectoryDataModel { userTokens = userTokens, seriesOrMovieKey = EncryptionHelper.GetMd5Hash(Encoding.UTF8.GetBytes(userTokens)) };

        /// <summary>A GET that carries the account's token and client tag.</summary>
        private static Task<HttpResponseMessage> SendTokenGet(Fnos_credentials user, string url)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.TryAddWithoutValidation(StringPool.VI(), user.token);
            request.Headers.TryAddWithoutValidation(StringPool.Vi(), ClientTagBuilder.Build(user.fnos_user_id));
            return CreateHttpClient(user).SendAsync(request);
        }

        private static Task<HttpResponseMessage> SendRefererGet(Fnos_credentials user, string url) => SendTokenGet(user, url);
        private static Task<HttpResponseMessage> SendFetchWithAuth(Fnos_credentials user, string url) => SendTokenGet(user, url);
        private static Task<HttpResponseMessage> SendSessionGet(Fnos_credentials user, string url) => SendTokenGet(user, url);
        private static Task<HttpResponseMessage> SendQueryGet(Fnos_credentials user, string url) => SendTokenGet(user, url);

        /// <summary>The playback-info request: its address, JSON body and the account that sends it.</summary>
        private sealed class PlaybackRequestContext
        {
            public Fnos_credentials Credentials;
            public string Path;
            public string Body;

            public Task<HttpResponseMessage> SendAuthorizedPost()
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Path)
                {
                    Content = new StringContent(Body, Encoding.UTF8, "application/json")
                };
                request.Headers.TryAddWithoutValidation(StringPool.VI(), Credentials.token);
                request.Headers.TryAddWithoutValidation(StringPool.Vi(), ClientTagBuilder.Build(Credentials.fnos_user_id));
                return CreateHttpClient(Credentials).SendAsync(request);
            }
        }

        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new();

            // Key and value are escaped apart, so the separator between them stays literal.
            public string EncodeQueryEntry(KeyValuePair<string, string> entry)
                => $"{Uri.EscapeDataString(entry.Key)}{StringPool.qk()}{Uri.EscapeDataString(entry.Value)}";
        }

        private const string EmbyServerApiKEY = "";

        private static class ResourcesUtil
        {
            public const string EmbyLoginTitle = "";
        }

        private static class UiStrings
        {
            public const string MediaDefaultValue = "";
        }

        private static class IsAggregation
        {
            public const string No = "";
        }

        private static class FnosApiNetWork
        {
            public const string apiItemsID = "";
            public const string apiItemsSortAll = "";
            public const string apiItemsSimilar = "";
        }

        private static class NetQuery
        {
            public const string UserId = "UserId";
        }

        private const string UrlJoinAnd = "&";
        private const string UrlJoinQuestion = "?";
        private const string UrlJoinKhz = "";
        private const string ApiFnosUsers = "";
        private const string ApiFnosUserViews = "";
        private const string ApiFnosItemsSegment = "";
        private const string ApiFnosItemsLatest = "";
        private const string ApiFnosItemsQuery = "";
        private const string ApiFnosShows = "";
        private const string ApiFnosEpisodesQuery = "";
        private const string FnosCollectionTypeAllUrlKey = "";
        private const string FnosTypeKey = "";
        private const string FnosItemsFilterKey = "";
        private const string FnosItemsFilterValue = "";
        private const string FnosParentIdKey = "ParentId";
        private const string FnosLimitKey = "Limit";
        private const string FnosStartIndexKey = "StartIndex";
        private const string FnosSeasonIdKey = "SeasonId";
        private const string FnosSortByKey = "SortBy";
        private const string FnosOrderByKey = "OrderBy";
        private const string FnosUseOriginalTitleKey = "UseOriginalTitle";
        private const string FnosLatestFieldsValue = "";
        private const string FnosLatestTypeValue = "";
        private const string FnosEpisodeFieldsValue = "";
        private const string FnosTypeValueMovie = "";
        private const string FnosTypeValueSeriesFolder = "";
        private const string FnosMusicVideoOrderByValue = "";
        // NetDiskHelper.FnosLibraryAndImages names the two special libraries, series and movie, by these types.
        private const string FnosMediaTypeMovie = "movie";
        private const string FnosMediaTypeTV = "series";
        private const string FnosMediaTypeMusicVideo = "";
        private const string FnosMediaTypeMusicLibrary = "";
        private const string FnosCacheKeyTokenPrefix = "";
        private const string FnosCacheKeyUserSegment = "";
        private const string FnosCacheKeyProviderSegment = "";
        private const string FnosCacheKeySuffix = "";
        private const string JsonResponsePrefix = "";
        private const string DetailGetFailedPrefix = "";
        private const string DetailDeserializeFailedPrefix = "";
        private const string LatestGetFailedPrefix = "";
        private const string LatestDeserializeFailedPrefix = "";
        private const string MediaGetFailedPrefix = "";
        private const string MediaDeserializeFailedPrefix = "";
        private const string TvInfoGetFailedPrefix = "";
        private const string TvInfoDeserializeFailedPrefix = "";
        private const string FnosSimilarGetFailedPrefix = "";
        private const string FnosSimilarDeserializeFailedPrefix = "";
    }
}

internal static class FnosHttpExtensions
{
    /// <summary>A failed request: the error's kind and its message.</summary>
    public sealed record RequestError(string Name, string Message);

    /// <summary>A GET that reports a failed status or a thrown error in error instead of throwing.</summary>
    public static async Task<(HttpResponseMessage? response, RequestError? error)> SafeGetAsync(this HttpClient client, string url)
    {
        try
        {
            var response = await client.GetAsync(url);
            return response.IsSuccessStatusCode
                ? (response, null)
                : (response, new RequestError(response.StatusCode.ToString(), response.ReasonPhrase ?? string.Empty));
        }
        catch (Exception ex)
        {
            return (null, new RequestError(ex.GetType().Name, ex.Message));
        }
    }

    /// <summary>Puts an item id into an address template.</summary>
    public static string ReplaceItemId_Id(this string template, string id) => template.Replace("{ItemId}", id);
}
