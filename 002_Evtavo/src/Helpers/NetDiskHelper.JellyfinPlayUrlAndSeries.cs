/*
 * Turns a Jellyfin item into a playable URL and fetches resume, next-up, season-episode and
 * user-configuration data from the server. GetAuthPlaySessionId first gets playback info, then
 * builds up to three candidate URLs. It probes them in order through ResolveUrlWithCredential,
 * which sends a two-byte ranged GET without following redirects and hands back either the redirect
 * target or the probed URL. The query methods join BuildBaseUrl's result with an endpoint path,
 * send the request through HttpRequest or ValidateDriveAsync, and deserialize the JSON body. They
 * return null when the request fails, the body is empty or parsing yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using App.Callbacks;
using caa;
using NetDiskType = Evtavo.DriveType;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class JellyfinNetDisk : NetDiskBase
        {
            /// <summary>
            /// Returns a tuple of (resolved play URL, play session id, error message). The
            /// NotAllowed branch is the only place the message is set without probing any URL.
            /// </summary>
            public static async Task<(string, string, string)> GetAuthPlaySessionId(
                Jellyfin_credentials cred, MediaSource mediaSource, Item selectedItem
            )
            {
                var directStreamUrl = "";
                // This URL does not depend on the playback info, so it is built before the fetch
                // and remains a fallback candidate even when direct-stream resolution yields
                // nothing.
                var streamsUrl = JellyfinNetDisk.BuildPlayUrl(cred, mediaSource, selectedItem);
                var playPostUrl = "";

                var playbackInfo = await JellyfinNetDisk.FetchPlaybackInfo(cred, mediaSource, selectedItem);

                if (playbackInfo == null)
                {
                    LogService.Log("Jellyfin GetPlaybackInfo 返回 null, ckeCreds ：" + cred?.user_id);
                    return (string.Empty, string.Empty, string.Empty);
                }

                // A permission refusal returns empty URL and session id, with a localized message
                // in the third slot for the caller to show.
                if (playbackInfo.ErrorCode == "NotAllowed")
                {
                    LogService.Log("Jellyfin GetPlaybackInfo 权限不足");

                    return (
                        string.Empty,
                        string.Empty, "JellyfinPlayError.PermissionDenied".GetLocalized()
                    );
                }

                directStreamUrl = JellyfinNetDisk.ResolveDirectStreamUrl(cred, playbackInfo);

                // Without a play session id the subtitle-based URL cannot be built, so playPostUrl
                // stays empty and the loop below skips it.
                if (!string.IsNullOrEmpty(playbackInfo.PlaySessionId))
                {
                    playPostUrl = JellyfinNetDisk.BuildSubtitleUrl(
                        cred, mediaSource, playbackInfo.PlaySessionId, selectedItem);
                }

                LogService.Log(
                    $"Jellyfin GetAuthPlaySessionId requestUrlStr [{directStreamUrl}], streamsUrl [{streamsUrl}], playPostUrl [{playPostUrl}]",
                    "GetAuthPlaySessionId");

                string playUrl = string.Empty;
                string errorMessage = string.Empty;

                // List order is the priority order: direct stream first, then the streams URL,
                // then the subtitle-based URL. Empty entries are skipped, and the loop stops at
                // the first candidate that resolves to a non-empty URL.
                List<string> urls = new List<string> { directStreamUrl, streamsUrl, playPostUrl };
                foreach (var url in urls)
                {
                    if (string.IsNullOrEmpty(url)) continue;
                    
                    // 获取 userName
                    var userName = await NetDiskHelper.GetNetDiskUserName(NetDiskType.Jellyfin, cred.user_id);

                    (playUrl, errorMessage) = await JellyfinNetDisk.ResolveUrlWithCredential(url, userName, cred);
                    LogService.Log($"Jellyfin login request [{url}] back [{playUrl}]");

                    if (!string.IsNullOrEmpty(playUrl))
                    {
                        break;
                    }
                }

                // On success errorMessage is empty, because ResolveUrlWithCredential returns an
                // empty error with any URL. If every probe fails, the message comes from the last
                // URL tried. If all three candidates were empty, both the URL and the message are
                // empty while the session id is still returned.
                return (playUrl, playbackInfo?.PlaySessionId ?? string.Empty, errorMessage);
            }

            /// <summary>
            /// Probes one URL and returns (usable URL, error). A 3xx response yields its Location
            /// header, a 206 or 200 yields the URL itself, and any other outcome yields an empty
            /// URL with a message.
            /// </summary>
            private static async Task<(string, string)> ResolveUrlWithCredential(
                string url, string userName, Jellyfin_credentials cred
            )
            {
                string redirectUrl = string.Empty;
                var cts = new CancellationTokenSource();
                // ItemLimit is read as a number of seconds here. The same value is echoed in the
                // timeout log.
                cts.CancelAfter(TimeSpan.FromSeconds(ItemLimit));

                try
                {
                    // Auto-redirect is off so the 3xx response and its Location header reach this
                    // code instead of being followed. The certificate callback accepts a chain
                    // with no SSL errors, or any chain when verify_tls_cert is explicitly false. A
                    // null cred compares unequal to false, so its errors are rejected.
                    var client = new EvtavoHttpClient(new HttpClientHandler
                    {
                        AllowAutoRedirect = false,
                        ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None || cred?.verify_tls_cert == false
                    });
                    client.DefaultRequestHeaders.Add(ResourceStrings.UserAgentHeader(), UserAgent);
                    if (cred != null)
                    {
                        client.DefaultRequestHeaders.TryAddWithoutValidation(
                            ResourceStrings.AuthorizationHeader(),
                            NamedClientTag.Build(cred.jellyfin_user_id, cred.token));
                    }

                    var request = new HttpRequestMessage(HttpMethod.Get, url);
                    // Asking for bytes 0–1 keeps the probe from downloading the media. A server
                    // that honors the range answers 206 PartialContent, which is handled as
                    // success below.
                    request.Headers.Range = new RangeHeaderValue(0L, 1L);

                    var response = await client.SendAsync(request, cts.Token);
                    LogService.Log(
                        $"{ResourceStrings.ProbeStatusLog()}{response.StatusCode}{ResourceStrings.UrlLogSeparator()}{url}");

                    // Covers 302, 307, 301 and 303. If Location is missing, redirectUrl ends up
                    // null and the final return falls back to the probed URL.
                    if (response.StatusCode == HttpStatusCode.Found ||
                        response.StatusCode == HttpStatusCode.RedirectKeepVerb ||
                        response.StatusCode == HttpStatusCode.Moved ||
                        response.StatusCode == HttpStatusCode.RedirectMethod)
                    {
                        redirectUrl = response.Headers.Location?.ToString();
                        LogService.Log(ResourceStrings.RedirectLog() + url + ResourceStrings.RedirectTargetLog() + redirectUrl);
                    }
                    else if (response.StatusCode == HttpStatusCode.PartialContent)
                    {
                        LogService.Log(ResourceStrings.PartialContentLog() + url);
                    }
                    else
                    {
                        // Only 401, 404 and non-200 statuses reach the returns in this block. A
                        // plain 200 falls through and is treated like 206.
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            LogService.Log(ResourceStrings.UnauthorizedLog() + url);
                            return (string.Empty, userName + ResourceStrings.UnauthorizedSuffix());
                        }

                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            LogService.Log(ResourceStrings.NotFoundLog() + url);
                            return (string.Empty, ResourceStrings.NotFoundMessage());
                        }

                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            LogService.Log(
                                $"{ResourceStrings.UnexpectedStatusLog()}{response.StatusCode}{ResourceStrings.UrlLogSeparator()}{url}");
                            return (string.Empty, ResourceStrings.RequestFailedMessage());
                        }
                    }
                }
                catch (TaskCanceledException ex) when (cts.IsCancellationRequested)
                {
                    LogService.Log(
                        $"{ResourceStrings.TimeoutLog()}{ItemLimit}{ResourceStrings.TimeoutMessageLog()}{ex.Message}{ResourceStrings.UrlLogSeparator()}{url}");
                    return (string.Empty, ResourceStrings.RequestFailedMessage());
                }
                catch (HttpRequestException ex)
                {
                    LogService.Log(
                        $"{ResourceStrings.HttpErrorStatusLog()}{ex.StatusCode}{ResourceStrings.HttpErrorMessageLog()}{ex.Message}{ResourceStrings.HttpErrorDetailLog()}{ex.Message}{ResourceStrings.UrlLogSeparator()}{url}");
                    return (string.Empty, ResourceStrings.RequestFailedMessage());
                }
                catch (Exception ex)
                {
                    LogService.Log(ResourceStrings.RequestErrorLog() + ex.Message + ResourceStrings.UrlLogSeparator() + url);
                    // Unlike the other failure paths, this one returns no error message, so the
                    // caller sees both values empty.
                    return (string.Empty, string.Empty);
                }

                return (string.IsNullOrEmpty(redirectUrl) ? url : redirectUrl, string.Empty);
            }

            /// <summary>
            /// Sends the token both as the api_key query parameter and inside the authorization
            /// header. The value of mediaType is never read: any non-null value adds the same fixed
            /// Video and Audio filter.
            /// </summary>
            public static async Task<GetResume_RES?> GetResume(Jellyfin_credentials cred, int? limit = null, int? mediaType = null)
            {
                var requestUrl = JellyfinNetDisk.BuildBaseUrl(cred) + "Users/" + cred.jellyfin_user_id + "/Items/Resume?api_key=" + cred.token;
                if (limit != null)
                {
                    // Example: limit = 12 with mediaType = 1 produces
                    // "...Items/Resume?api_key=<token>&limit=12&MediaTypes=Video%2CAudio&Recursive=true&ImageTypeLimit=1&fields=BasicSyncInfo&"
                    // followed by the extra fields string.
                    requestUrl += "&limit=" + limit;
                }
                if (mediaType != null)
                {
                    requestUrl += "&MediaTypes=Video%2CAudio";
                }
                requestUrl += "&Recursive=true";
                requestUrl += "&ImageTypeLimit=1";
                requestUrl += "&fields=BasicSyncInfo";
                requestUrl += "&" + GetFieldsUrlString();

                // Builds an Emby-style header from the localized client name and version, the
                // local device name, cred.pc_uid as the device id, and the token.
                string authorizationHeader = "Emby Client=" + "\"" + CommonHelper.GetLang("Jellyfin.client") + "\"" +
                                             ", Device=" + "\"" + GetDeviceInfo.GetSystemInfo().DeviceName + "\"" +
                                             ", DeviceId=" + "\"" + cred.pc_uid + "\"" +
                                             ", Version=" + "\"" + CommonHelper.GetLang("Jellyfin.version") + "\"" +
                                             ", Token=" + "\"" + cred.token + "\"";


                (await JellyfinNetDisk.HttpRequest(requestUrl, authorizationHeader: authorizationHeader))
                    .Deconstruct(out var isOk, out var body);
                // Both a failed request and an empty body return null instead of throwing, so
                // callers must check for null.
                if (!isOk || string.IsNullOrEmpty(body))
                {
                    LogService.Log($"Jellyfin 获取继续观看请求失败 [{requestUrl}]");
                    return default;
                }

                var info = Json.ToObjectAsync<GetResume_RES>(body);
                if (info == null)
                {
                    LogService.Log($"Jellyfin 解析继续观看数据失败 [{requestUrl}] [{body}]");
                    return default;
                }

                return info;
            }
            /// <summary>
            /// Queries the NextUp endpoint for one series. Keys and values go into the query string
            /// exactly as given, joined with "&amp;" in the dictionary's enumeration order.
            /// </summary>
            public static async Task<EmbyTVSeriesNextUpInfo?> GetTVSeriesNextEpisode(
                Jellyfin_credentials cred, string series_id
            )
            {
                Dictionary<string, string> query_dict = new Dictionary<string, string>
                {
                    [ResourceStrings.ItemQueryKey()] = ResourceStrings.NextUpQueryValue(),
                    [ResourceStrings.NextUpExtraKey()] = ResourceStrings.NextUpExtraValue(),
                    ["SeriesId"] = series_id
                };
                // UserId is added only when cred.jellyfin_user_id is set. Otherwise the request
                // goes out without it.
                if (!string.IsNullOrEmpty(cred.jellyfin_user_id))
                {
                    query_dict["UserId"] = cred.jellyfin_user_id;
                }

                // Endpoint paths are appended directly to this base, so a non-null base must
                // already end with a slash. A null base becomes an empty prefix.
                var domain = JellyfinNetDisk.BuildBaseUrl(cred) ?? string.Empty;
                var reqUrl =
                    domain + "Shows/NextUp?" + string.Join("&", query_dict.Select(x => x.Key + "=" + x.Value));

                (bool isOk, string body) = await NetDiskHelper.ValidateDriveAsync(reqUrl,
                    ResourceStrings.TokenPrefix() + cred.token, () => CreateHttpClient(cred).GetAsync(reqUrl)
                );
                if (!isOk || string.IsNullOrEmpty(body))
                {
                    LogService.Log($"Jellyfin 获取电视剧下一集请求失败 [{reqUrl}]");
                    return null;
                }

                var res = Json.ToObjectAsync<EmbyTVSeriesNextUpInfo>(body);
                if (res == null)
                {
                    LogService.Log($"Jellyfin 解析电视剧下一集数据失败 [{reqUrl}] [{body}]");
                    return null;
                }

                return res;
            }

            /// <summary>
            /// The id goes straight into the path segment Shows/{seasonId}/Episodes, with only the
            /// item-type query parameter added.
            /// </summary>
            public static async Task<EmbyTVSeriesSeasonInfo?> GetEpisodeFromSeasonId(
                Jellyfin_credentials cred, string seasonId
            )
            {
                Dictionary<string, string> query_dict = new Dictionary<string, string>
                {
                    [ResourceStrings.ItemQueryKey()] = ResourceStrings.EpisodesQueryValue()
                };

                var domain = JellyfinNetDisk.BuildBaseUrl(cred) ?? string.Empty;

                var api_url = domain + $"Shows/{seasonId}/Episodes?" +
                              string.Join("&", query_dict.Select(x => x.Key + "=" + x.Value));

                (bool isOk, string body) = await NetDiskHelper.ValidateDriveAsync(api_url,
                    ResourceStrings.TokenPrefix() + cred.token, () => CreateHttpClient(cred).GetAsync(api_url)
                );
                if (!isOk || string.IsNullOrEmpty(body))
                {
                    LogService.Log($"Jellyfin GetEpisodeFromSeasonId 请求失败 [{api_url}]");
                    return null;
                }

                var res = Json.ToObjectAsync<EmbyTVSeriesSeasonInfo>(body);
                if (res == null)
                {
                    LogService.Log($"Jellyfin GetEpisodeFromSeasonId 解析数据失败 [{api_url}] [{body}]");
                    return null;
                }

                return res;
            }

            /// <summary>
            /// Fetches the user record at Users/{jellyfin_user_id}. Unlike GetTVSeriesNextEpisode,
            /// it does not check for an empty user id first, so an empty id requests the bare
            /// "Users/" path.
            /// </summary>
            public static async Task<EmbyUserConfigInfo?> GetUserDataConfig(Jellyfin_credentials cred)
            {
                var domain = JellyfinNetDisk.BuildBaseUrl(cred) ?? string.Empty;

                var reqUrl = domain + "Users/" + cred.jellyfin_user_id;

                (bool isOk, string body) = await NetDiskHelper.ValidateDriveAsync(reqUrl,
                    ResourceStrings.TokenPrefix() + cred.token, () => CreateHttpClient(cred).GetAsync(reqUrl));
                if (!isOk || string.IsNullOrEmpty(body))
                {
                    LogService.Log($"Jellyfin GetUserDataConfig 请求失败 [{reqUrl}]");
                    return null;
                }

                var data = Json.ToObjectAsync<EmbyUserConfigInfo>(body);
                if (data == null)
                {
                    LogService.Log($"Jellyfin GetUserDataConfig 解析数据失败 [{reqUrl}] [{body}]");
                    return null;
                }

                return data;
            }
        }
    }
}
