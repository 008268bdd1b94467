/*
 * Looks up a display name for a Zspace credential, fetches next-up, episode and season data for a
 * TV series from the drive's /v1/ui/emby/ endpoint, and probes a stream address for its final
 * location. The three fetch methods follow one path: build a query dictionary from the credential,
 * prefix it with BuildBaseUrl, build a cookie from the token and zspace_user_id, and pass the
 * path, cookie and the request object's Execute to ValidateDriveAsync. On success each method
 * deserializes the body. If the call fails, the body is empty, or deserialization yields null, the
 * method logs the request path and returns null. ProbeStream is static and builds its own HTTP
 * client with redirects turned off.
 */
using Evtavo.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class ZspaceNetDisk : NetDiskBase
        {
            // Query names, separators and log texts of this file; values the code does not show are empty.
            private const string zspace_user_id = "zspace_user_id";
            private const string NextUp_method = "";
            private const string Episode_method = "";
            private const string Season_method = "";
            private const string instring = "";
            private const string Empty = "";
            private const string Failed = "Failed";
            private const string success_3 = "";
            private const string success_4 = "";
            private const string success_5 = "";
            private const string success_6 = "";
            private const string success_7 = "";
            private const string Get_NextUpInfo = "Get_NextUpInfo";
            private const string Get_EpisodeInfo = "Get_EpisodeInfo";
            private const string Get_Series_Season = "Get_Series_Season";
            private const string error_level = "";

            /// <summary>
            /// 获取极空间用户昵称
            /// </summary>
            /// <returns></returns>
            public override async Task<string> GetNetDiskUserName(string userId)
            {
                // A null at any level of tokens, data or zspace_credentials leaves credential
                // null, and the method then returns an empty string.
                var tokens = await NetDiskHelper.GetDriveTokensAsync();
                // The first credential whose user_id or zspace_user_id equals userId is used, so
                // the caller may pass either id.
                var credential = tokens?.data?.zspace_credentials?
                    .FirstOrDefault(c => c.user_id == userId || c.zspace_user_id == userId);
                if (credential == null)
                {
                    return string.Empty;
                }
                // Returns the first non-empty value of nick_name, username, zspace_user_id and
                // user_id, and falls back to the userId argument. For example, with nick_name
                // empty and username set, username is returned; with all four empty, the caller's
                // own userId comes back.
                return string.IsNullOrEmpty(credential?.nick_name) ? (string.IsNullOrEmpty(credential?.username) ? (string.IsNullOrEmpty(credential?.zspace_user_id) ? (string.IsNullOrEmpty(credential?.user_id) ? userId : credential.user_id) : credential.zspace_user_id) : credential.username) : credential.nick_name;
            }

            /// <summary>
            /// 获取剧集下一集信息
            /// </summary>
            /// <returns></returns>
            public async Task<EmbyRecord.EmbyTVSeriesNextUpInfo?> GetNextUpInfo(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, string seriesId)
            {
                // The request object carries the credential and, later, the path; its Execute is
                // the delegate that ValidateDriveAsync runs.
                var request = new AuthenticatedQueryRequest();
                request.Credentials = credential;

                var queryParams = new Dictionary<string, string>
                {
                    {"method", NextUp_method},
                    {"UserId", zspace_user_id},
                    { "ParentId", seriesId!},
                };
                // nameof yields the bare member name, so this adds the credential's id under the
                // key "zspace_user_id", or replaces an existing entry with that key. An empty or
                // null id leaves the key out.
                if (!string.IsNullOrEmpty(credential!.zspace_user_id))
                {
                    queryParams[nameof(credential.zspace_user_id)] = credential.zspace_user_id;
                }
                // A null base URL becomes empty, so the path then starts at /v1/ui/emby/.
                var query_fold = BuildBaseUrl(credential) ?? string.Empty;
                // Each pair is written as key=value and the pairs are joined with instring.
                // Neither keys nor values are URL-encoded, so seriesId enters the query exactly as
                // given.
                request.RequestPath = $"{query_fold}/v1/ui/emby/?" + string.Join(instring, queryParams.Select(kv => $"{kv.Key}={kv.Value}"));

                // The token and user id travel in this cookie, while the credential is also
                // attached to the request object.
                var cookie = $"token={credential.token}; zspace_user_id={credential.zspace_user_id}; ";

                var (success, content) = await ValidateDriveAsync(request.RequestPath, cookie, request.Execute);
                // A false success and an empty body are handled the same way: the path is logged
                // under Get_NextUpInfo and null is returned.
                if (!success || string.IsNullOrEmpty(content))
                {
                    LogService.Log(success_3 + request.RequestPath, Get_NextUpInfo, error_level);
                    return null;
                }
                var movieInfo = Json.ToObjectAsync<EmbyRecord.EmbyTVSeriesNextUpInfo>(content);
                if (movieInfo == null)
                {
                    // When the body parses to null, the log includes the raw content, so the
                    // server's reply can be inspected.
                    LogService.Log(success_4 + request.RequestPath + Empty + content, Get_NextUpInfo, error_level);
                    return null;
                }
                return movieInfo;
            }

            /// <summary>
            /// 获取剧集分集信息
            /// </summary>
            /// <returns></returns>
            public async Task<EmbyRecord.EmbyTVSeriesEpisodeInfo?> GetEpisodeInfo(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, string userId, string itemId)
            {
                var request = new AuthenticatedLoadRequest();
                request.Credentials = credential;

                // Unlike GetNextUpInfo, this method adds the credential's zspace_user_id without
                // checking whether it is empty.
                var queryParams = new Dictionary<string, string>
                {
                    {"method", Episode_method},
                    {"zspace_user_id", credential!.zspace_user_id!},
                };
                if (!string.IsNullOrEmpty(userId))
                {
                    // A non-empty userId is sent as UserId. When userId is empty, the
                    // parameter is left out.
                    queryParams["UserId"] = userId;
                }
                var query_fold = BuildBaseUrl(credential) ?? string.Empty;
                // itemId is written straight into the path as parent_folder_id, ahead of the
                // joined pairs, and is not encoded.
                request.RequestPath = $"{query_fold}/v1/ui/emby/?parent_folder_id={itemId}&" + string.Join(instring, queryParams.Select(kv => $"{kv.Key}={kv.Value}"));

                var cookie = $"token={credential.token}; zspace_user_id={credential.zspace_user_id}; ";

                var (success, content) = await ValidateDriveAsync(request.RequestPath, cookie, request.Execute);
                // A failed call or an empty body is logged under Get_EpisodeInfo and returns null.
                if (!success || string.IsNullOrEmpty(content))
                {
                    LogService.Log(success_5 + request.RequestPath, Get_EpisodeInfo, error_level);
                    return null;
                }
                var movieInfo = Json.ToObjectAsync<EmbyRecord.EmbyTVSeriesEpisodeInfo>(content);
                if (movieInfo == null)
                {
                    LogService.Log(success_6 + request.RequestPath + Empty + content, Get_EpisodeInfo, error_level);
                    return null;
                }
                return movieInfo;
            }

            /// <summary>
            /// 获取剧集季信息
            /// </summary>
            /// <returns></returns>
            public async Task<EmbyRecord.EmbyTVSeriesSeasonInfo?> GetSeasonInfo(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, string seriesId)
            {
                var request = new AuthenticatedReadRequest();
                request.Credentials = credential;

                var queryParams = new Dictionary<string, string>
                {
                   { zspace_user_id, credential!.zspace_user_id! },
                   {"method", Season_method},
                };

                string query_fold = BuildBaseUrl(credential) ?? string.Empty;
                // seriesId is sent as parent_folder_id, so seasons are requested as the children
                // of the series.
                request.RequestPath = $"{query_fold}" + $"/v1/ui/emby/?parent_folder_id={seriesId}&" + string.Join(instring, queryParams.Select(kv => $"{kv.Key}={kv.Value}"));

                var cookie = $"token={credential.token}; zspace_user_id={credential.zspace_user_id}; ";

                var (success, content) = await ValidateDriveAsync(request.RequestPath, cookie, request.Execute);
                if (!success || string.IsNullOrEmpty(content))
                {
                    // Unlike the other two fetchers, this method's failure log starts with the
                    // Failed constant.
                    LogService.Log(Failed + request.RequestPath, Get_Series_Season, error_level);
                    return null;
                }
                var movieInfo = Json.ToObjectAsync<EmbyRecord.EmbyTVSeriesSeasonInfo>(content);
                if (movieInfo == null)
                {
                    LogService.Log(success_7 + request.RequestPath + Empty + content, Get_Series_Season, error_level);
                    return null;
                }
                return movieInfo;
            }

            /// <summary>
            /// 探测播放地址，返回最终地址（含重定向）和错误信息
            /// </summary>
            /// <returns></returns>
            public static async Task<(string url, string error)> ProbeStream(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials? credential, string streamUrl, string fallbackName)
            {
                // Stays empty unless a redirect status is seen; the final return uses streamUrl
                // whenever this value is null or empty.
                string? redirectUrl = string.Empty;
                var cancellation = new CancellationTokenSource();
                // The whole SendAsync call must finish within DefaultTimeoutSeconds, or the token
                // cancels it.
                cancellation.CancelAfter(TimeSpan.FromSeconds(DefaultTimeoutSeconds));
                try
                {
                    // With automatic redirects off, a 3xx response comes back as it is, so its
                    // Location header can be read and returned instead of followed.
                    var client = new EvtavoHttpClient(new HttpClientHandler()
                    {
                        AllowAutoRedirect = false
                    });
                    // These headers are set on a client created for this one call, so they apply
                    // only to this probe.
                    client.DefaultRequestHeaders.Add("x-service-token", ServiceToken);
                    client.DefaultRequestHeaders.Add("UserId", zspace_user_id);
                    // Without a credential, the probe sends only the service token and UserId
                    // headers.
                    if (credential != null)
                    {
                        client.DefaultRequestHeaders.Add("x-auth-token", credential.token);
                        client.DefaultRequestHeaders.Add("Cookie", "zspace_user_id=" + credential.zspace_user_id + "; ");
                    }

                    var request = new HttpRequestMessage(HttpMethod.Get, streamUrl);
                    // Requests bytes 0 to 1 only, so a server that honours ranges answers 206 with
                    // two bytes instead of sending the file.
                    request.Headers.Range = new RangeHeaderValue(0, 1);
                    var response = await client.SendAsync(request, cancellation.Token);
                    LogService.Log($"Probe status: {response.StatusCode}, url: {streamUrl}", nameof(ProbeStream), error_level);

                    // Matches 301, 302, 303 and 307. A 308 is not listed and falls through to the
                    // final else, which returns "Request failed".
                    if (response.StatusCode == HttpStatusCode.Found || response.StatusCode == HttpStatusCode.RedirectKeepVerb || response.StatusCode == HttpStatusCode.Moved || response.StatusCode == HttpStatusCode.RedirectMethod)
                    {
                        // A redirect without a Location header leaves redirectUrl null, and the
                        // original streamUrl is then returned.
                        redirectUrl = response.Headers.Location?.ToString();
                        LogService.Log("Probe redirect: " + streamUrl + " -> " + redirectUrl, nameof(ProbeStream), error_level);
                    }
                    else if (response.StatusCode == HttpStatusCode.PartialContent || response.StatusCode == HttpStatusCode.OK)
                    {
                        // Both 200 and 206 count as reachable; the original streamUrl is returned
                        // unchanged.
                        LogService.Log("Probe succeeded, url: " + streamUrl, nameof(ProbeStream), error_level);
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        LogService.Log("Probe unauthorized, url: " + streamUrl, nameof(ProbeStream), error_level);
                        // Only 401 and 404 produce their own error texts; the 401 message starts
                        // with the caller's fallbackName.
                        return (string.Empty, fallbackName + " unauthorized");
                    }
                    else if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        LogService.Log("Probe not found, url: " + streamUrl, nameof(ProbeStream), error_level);
                        return (string.Empty, "File not found");
                    }
                    else
                    {
                        LogService.Log($"Probe unexpected status: {response.StatusCode}, url: {streamUrl}", nameof(ProbeStream), error_level);
                        return (string.Empty, "Request failed");
                    }
                }
                catch (TaskCanceledException ex) when (cancellation.IsCancellationRequested)
                {
                    // The filter matches only when this method's token fired. Any other
                    // TaskCanceledException goes to the general catch below.
                    LogService.Log($"Probe timed out after {DefaultTimeoutSeconds}s: {ex.Message}, url: {streamUrl}", nameof(ProbeStream), error_level);
                    return (string.Empty, "Request failed");
                }
                catch (HttpRequestException ex)
                {
                    // Connection and protocol failures raised by SendAsync are caught here and
                    // reported as "Request failed".
                    LogService.Log($"Probe request error, status: {ex?.StatusCode}, message: {ex?.Message}, url: {streamUrl}", nameof(ProbeStream), error_level);
                    return (string.Empty, "Request failed");
                }
                catch (Exception ex)
                {
                    LogService.Log("Probe error: " + ex?.Message + ", url: " + streamUrl, nameof(ProbeStream), error_level);
                    // Any other exception returns an empty url and an empty error, the same error
                    // value that a success returns.
                    return (string.Empty, string.Empty);
                }
                // Reached only after a redirect or a 200/206 response; every other status returned
                // earlier.
                return (string.IsNullOrEmpty(redirectUrl) ? streamUrl : redirectUrl, string.Empty);
            }
        }
    }
}
