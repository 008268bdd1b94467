using System.Net.Http;
using Evtavo.Services;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Helpers;

/// <summary>
/// The pieces that the Jellyfin client (NetDiskHelper.JellyfinPlaybackInfo/.JellyfinPlayUrlAndSeries, NetDiskHelper.JellyfinNetDisk(.Library))
/// calls and that were missing: the request contexts the answer validator sends, the plain
/// requests, the season list, and the session values it reads.
/// </summary>
public partial class NetDiskHelper
{
    public partial class JellyfinNetDisk
    {
        /// <summary>The account's display name, as the page and player ask the drive dispatcher for it.</summary>
        public override Task<string> GetNetDiskUserName(string userId) => GetUserNickName(userId);

        /// <summary>
        /// The stream of the item that a page plays, as for Emby: the first media source that gives
        /// an address, with its external subtitles; the session and source ids are kept for the
        /// progress reports.
        /// </summary>
        public override async Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playRelatedInfo)
        {
            var related = playRelatedInfo.JellyfinRelatedInfo;
            if (related?.Item?.MediaSources == null)
                return (false, "no Jellyfin item to play", null);
            var (url, playSessionId, mediaSourceId, subtitles, reason) = await GetPlayUrlAsync(related.Credential, related.Item);
            if (string.IsNullOrEmpty(url))
                return (false, reason, null);
            related.PlaySessionId = playSessionId;
            related.MediaSourceId = mediaSourceId;
            // Each subtitle entry is (title, cache key, address), see ExtractExternalSubtitles.
            var resolution = new ResolutionsInfo("原画", url, null)
            {
                subtitlesList = subtitles.Select(s => new ResolutionsInfo.ResolutionSubtitle(s.Item1, new Uri(s.Item3))).ToList(),
            };
            return (true, string.Empty, [resolution]);
        }

        /// <summary>One GET to the account's server with its token, sent by the answer validator.</summary>
        private abstract class TokenRequest
        {
            public Jellyfin_credentials Credential;
            public string Url;

            protected Task<HttpResponseMessage> SendAsync(string? userAgent = null)
            {
                var client = CreateHttpClient(Credential);
                client.DefaultRequestHeaders.TryAddWithoutValidation("X-Emby-Token", Credential.token);
                if (!string.IsNullOrEmpty(userAgent))
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", userAgent);
                return client.GetAsync(Url);
            }
        }

        private sealed class GetWithTokenRequestB : TokenRequest
        {
            public Task<HttpResponseMessage> GetWithTokenAsyncB() => SendAsync();
        }

        private sealed class GetWithTokenRequestC : TokenRequest
        {
            public Task<HttpResponseMessage> GetWithTokenAsyncC() => SendAsync();
        }

        private sealed class EpisodeContext : TokenRequest
        {
            public Task<HttpResponseMessage> GetWithTokenAsyncE() => SendAsync();
        }

        private sealed class NextUpContext : TokenRequest
        {
            public Task<HttpResponseMessage> GetWithTokenAsyncF() => SendAsync();
        }

        private sealed class DetailContext : TokenRequest
        {
            public Task<HttpResponseMessage> GetWithTokenUserAgentAsync() => SendAsync(UserAgent);
        }

        /// <summary>A GET whose Authorization header is the given one; the answer as the validator gives it.</summary>
        private static async Task<Tuple<bool, string>> HttpRequest(string url, string? authorizationHeader = null)
        {
            var (success, body) = await ValidateDriveAsync(url, authorizationHeader ?? string.Empty, () =>
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                if (!string.IsNullOrEmpty(authorizationHeader))
                    request.Headers.TryAddWithoutValidation("Authorization", authorizationHeader);
                return new EvtavoHttpClient().SendAsync(request);
            });
            return Tuple.Create(success, body);
        }

        /// <summary>
        /// The resume list of the account, one page, as the recent-play list asks for it (the same
        /// call as Zspace's); the Jellyfin resume request does not use the further arguments.
        /// </summary>
        public static Task<EmbyRecord.GetResume_RES> GetResumeItems(Jellyfin_credentials credentials, string userId,
            int? startIndex, int? limit, string? parentId = null, bool includeAudio = false, bool includePhoto = false, bool includeVideo = true)
            => GetVideoListAsync(credentials, startIndex, limit);

        /// <summary>The Fields query of the resume list: the same fields as the Emby resume request.</summary>
        private static string GetFieldsUrlString() => $"{Resources.StringPool.FieldsQueryKey()}={Resources.StringPool.ResumeFieldsValue()}";

        /// <summary>The seasons of a series (/Shows/{id}/Seasons); null when the server gives none.</summary>
        private static async Task<EmbyRecord.EmbyTVSeriesSeasonInfo?> GetTvSeriesSeasonByTvSeriesId(Jellyfin_credentials credential, string seriesId)
        {
            var url = CombinePath(BuildBaseUrl(credential), $"Shows/{seriesId}/Seasons?UserId={credential.jellyfin_user_id}");
            var context = new GetWithTokenRequestB { Credential = credential, Url = url };
            var (success, body) = await ValidateDriveAsync(url, credential.token, context.GetWithTokenAsyncB);
            if (!success || string.IsNullOrEmpty(body))
            {
                LogService.Log($"Jellyfin seasons request failed [{url}]", nameof(GetTvSeriesSeasonByTvSeriesId), nameof(JellyfinNetDisk));
                return null;
            }
            return Json.ToObjectAsync<EmbyRecord.EmbyTVSeriesSeasonInfo>(body);
        }
    }

    /// <summary>
    /// Session values of the Jellyfin client: the account and addresses of the page-address play
    /// path, and the header that carries the token (the protocol's token header, no prefix).
    /// </summary>
    public static class DataCache
    {
        public static Jellyfin_credentials? G_JellyfinCredential;

        /// <summary>The stream address resolved for each page address.</summary>
        public static readonly Dictionary<string, string> G_Evtavo_MaterialUrl_Dic = new();

        public static readonly CustomizeHTTPHeader G_CustomizeHTTPHeader = new();

        public sealed class CustomizeHTTPHeader
        {
            public string authorization_header_name = "X-Emby-Token";
            public string authorization_prefix = string.Empty;
        }
    }

    /// <summary>Blocking HTTP calls that answer the body, or an empty string when the request fails.</summary>
    internal static class HttpList
    {
        public static string Get(string url, Dictionary<string, string>? dict = null)
            => Send(new HttpRequestMessage(HttpMethod.Get, url), dict);

        public static string Post(string url, string body, Dictionary<string, string>? dict = null)
            => Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(body, System.Text.Encoding.UTF8, "application/json") }, dict);

        private static string Send(HttpRequestMessage request, Dictionary<string, string>? headers)
        {
            foreach (var (name, value) in headers ?? [])
                request.Headers.TryAddWithoutValidation(name, value);
            try
            {
                using var client = new EvtavoHttpClient();
                using var response = client.Send(request);
                var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                return response.IsSuccessStatusCode ? body : string.Empty;
            }
            catch (Exception ex)
            {
                LogService.Log($"{ex.GetType().Name}: {ex.Message} {request.RequestUri}", nameof(HttpList), nameof(NetDiskHelper));
                return string.Empty;
            }
        }
    }

    /// <summary>The Chinese names of the library kinds; the texts are not shown in the code.</summary>
    internal static class EnglishToChinese
    {
        public const string Recently_Added_Movies = "";
        public const string Recently_Added_TV = "";
        public const string Recently_Added_Anime = "";
        public const string Movie = "";
        public const string Series = "";
        public const string Episode = "";
        public const string Unknown = "";
        public const string Media = "";
    }
}

/// <summary>Text helpers of the Jellyfin request headers.</summary>
internal static class CommonHelper
{
    public static string GetLang(string key) => key.GetLocalized();
}

/// <summary>This machine's name, sent as the device of the Jellyfin authorization header.</summary>
internal static class GetDeviceInfo
{
    public sealed record SystemInfo(string DeviceName);

    public static SystemInfo GetSystemInfo() => new(Environment.MachineName);
}
