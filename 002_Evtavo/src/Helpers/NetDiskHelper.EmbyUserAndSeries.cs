/*
 * Fetches Emby user settings, a series' seasons, its next-up episode and its episode list, and
 * resolves a video URL to the address it finally streams from. The four fetchers follow one path:
 * build the server base URL from the credentials, append an endpoint and a query string, and hand
 * the request to ValidateDriveAsync together with an "Emby {token}" authorization value. If that
 * reports failure, an empty body or a null deserialization result, they log it and return null.
 * ResolveStreamUrlAsync instead sends one range request with redirects disabled and reads the
 * status code itself.
 */
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using static Evtavo.Helpers.NtHelperRecord;
using App.Callbacks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text.Encodings.Web;
using System.Threading;
using System.Threading.Tasks;
using static Emby.Emby180;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        #region Emby网络连接器

        /// <summary>
        /// Emby网络连接器
        /// 用于封装Emby服务器的网络请求逻辑，提供简洁易用的API接口
        /// 主要功能包括：
        /// 1. 发送Emby服务器API请求
        /// 2. 处理Emby认证和令牌管理
        /// 3. 处理HTTP重定向请求
        /// 4. 提供用户配置、媒体信息、季节信息等数据的获取接口
        /// </summary>
        public partial class EmbyNetDisk : NetDiskBase
        {
            #region 用户

            /// <summary>
            /// 获取Emby用户信息
            /// </summary>
            /// <param name="Credentials"></param>
            /// <returns></returns>
            public static async Task<EmbyUserConfigInfo> GetEmbyUserConfigAsync(GetDriveAllTokens_RES.Emby_credentials Credentials)
            {
                // A null base URL becomes an empty string, so the endpoint then starts at
                // "/Users/..." instead of interpolating a null value.
                string serverUrl = EmbyNetDisk.BuildBaseUrl(Credentials) ?? "";

                /*接口*/
                var _apiUrl = $"{serverUrl}/Users/{Credentials.emby_user_id}";
                /*接口 - 结束*/

                var (success, responseData) = await NetDiskHelper.ValidateDriveAsync(_apiUrl, $"Emby {Credentials.token}", () => CreateHttpClient(Credentials).GetAsync(_apiUrl));
                // ValidateDriveAsync gets a lambda rather than a finished response, so the GET is
                // only sent from inside it; callers see one combined success flag plus the body
                // text.
                if (!success || string.IsNullOrEmpty(responseData))
                {
                    LogService.Log($"获取Emby用户信息失败 {_apiUrl}", "GetEmbyUserConfigAsync", "NetDiskHelper", 3177);
                    return null;
                }
                // The deserializer is called without await and its result is only null-checked, so
                // a body that does not map to the type takes the same null return as a failed
                // request.
                var OBJ = Json.ToObjectAsync<EmbyUserConfigInfo>(responseData);
                if (OBJ == null)
                {
                    LogService.Log($"获取Emby用户信息失败 {_apiUrl} → 反序列化失败 {responseData}", "GetEmbyUserConfigAsync", "NetDiskHelper", 3184);
                    return null; // 返回null
                }
                return OBJ;

            }

            #endregion

            /// <summary>
            /// 获取Emby季节信息
            /// </summary>
            /// <param name="Credentials">Emby凭据</param>
            /// <param name="SeriesId">剧集ID</param>
            /// <returns>季节信息，失败时为null</returns>
            public static async Task<EmbyTVSeriesSeasonInfo> GetEmbyTVSeriesSeasonInfoAsync(GetDriveAllTokens_RES.Emby_credentials Credentials, string SeriesId)
            {

                // COLUMNS is the only parameter here, so the seasons query carries a single
                // key=value pair and no user id.
                Dictionary<string, string> param = new Dictionary<string, string>
                {
                    { Emby.Emby180.COLUMNS, Emby.Emby180.Columns.SeriesGenres },
                };

                string serverUrl = EmbyNetDisk.BuildBaseUrl(Credentials) ?? "";

                // Pairs are joined as key=value with "&" and values are inserted as given; for
                // example, pairs (a,1) and (b,2) give "a=1&b=2".
                var queryString = string.Join("&", param.Select(kv => $"{kv.Key}={kv.Value}"));

                /*接口*/
                var _apiUrl = $"{serverUrl}/Shows/{SeriesId}/Seasons?{queryString}";
                /*接口 - 结束*/

                var (success, responseData) = await NetDiskHelper.ValidateDriveAsync(_apiUrl, $"Emby {Credentials.token}", () => CreateHttpClient(Credentials).GetAsync(_apiUrl));
                if (!success || string.IsNullOrEmpty(responseData))
                {
                    LogService.Log($"获取Emby季节信息失败 {_apiUrl}", "GetEmbyTVSeriesSeasonInfoAsync", "NetDiskHelper", 3433);
                    return null;
                }
                var OBJ = Json.ToObjectAsync<EmbyTVSeriesSeasonInfo>(responseData);
                if (OBJ == null)
                {
                    LogService.Log($"获取Emby季节信息失败 {_apiUrl} → 反序列化失败 {responseData}", "GetEmbyTVSeriesSeasonInfoAsync", "NetDiskHelper", 3440);
                    return null; // 返回null
                }
                return OBJ;

            }

            /// <summary>
            /// 获取Emby下一集信息
            /// </summary>
            /// <param name="Credentials">Emby凭据</param>
            /// <param name="SeriesId">剧集ID</param>
            /// <returns>下一集信息，失败时为null</returns>
            public static async Task<EmbyTVSeriesNextUpInfo> GetEmbyTVSeriesNextUpInfoAsync(GetDriveAllTokens_RES.Emby_credentials Credentials, string SeriesId)
            {
                // The series id travels as a query parameter here, not as a path segment as in the
                // seasons and episodes calls.
                Dictionary<string, string> param = new Dictionary<string, string>
                {
                    { Emby.Emby180.COLUMNS, Emby.Emby180.Columns.NextUpFields },
                    { Emby.Emby180.LIMIT, Emby.Emby180.Common.Limit },
                    { Emby.Emby180.SERIES_ID, SeriesId },
                };

                // The user id is added only when it is non-empty, so a missing id simply drops the
                // parameter instead of sending an empty value.
                if (!string.IsNullOrEmpty(Credentials.emby_user_id)) param[Emby.Emby180.USER_ID] = Credentials.emby_user_id;


                string serverUrl = EmbyNetDisk.BuildBaseUrl(Credentials) ?? "";

                var queryString = string.Join("&", param.Select(kv => $"{kv.Key}={kv.Value}"));

                /*接口*/
                var _apiUrl = $"{serverUrl}/Shows/NextUp?{queryString}";
                /*接口 - 结束*/

                var (success, responseData) = await NetDiskHelper.ValidateDriveAsync(_apiUrl, $"Emby {Credentials.token}", () => CreateHttpClient(Credentials).GetAsync(_apiUrl));
                if (!success || string.IsNullOrEmpty(responseData))
                {
                    LogService.Log($"获取Emby下一集信息失败 {_apiUrl}", "GetEmbyTVSeriesNextUpInfoAsync", "NetDiskHelper", 3516);
                    return null;
                }
                var OBJ = Json.ToObjectAsync<EmbyTVSeriesNextUpInfo>(responseData);
                if (OBJ == null)
                {
                    LogService.Log($"获取Emby下一集信息失败 {_apiUrl} → 反序列化失败 {responseData}", "GetEmbyTVSeriesNextUpInfoAsync", "NetDiskHelper", 3523);
                    return null; // 返回null
                }
                return OBJ;

            }

            /// <summary>
            /// 获取Emby剧集信息
            /// </summary>
            /// <param name="Credentials">Emby凭据</param>
            /// <param name="SeasonId">季ID，为空时不限定季</param>
            /// <param name="SeriesId">剧集ID</param>
            /// <returns>剧集信息，失败时为null</returns>
            public static async Task<EmbyTVSeriesEpisodeInfo> GetEmbyTVSeriesEpisodeInfoAsync(GetDriveAllTokens_RES.Emby_credentials Credentials, string SeasonId, string SeriesId)
            {

                // Unlike the next-up call, the user id is always added here, even when it is empty
                // or null.
                Dictionary<string, string> param = new Dictionary<string, string>
                {
                    { Emby.Emby180.COLUMNS, Emby.Emby180.Columns.CommunityRating },
                    { Emby.Emby180.USER_ID, Credentials.emby_user_id },
                };

                // With no season id the query has no season filter, so episodes are requested for
                // the whole series.
                if (!string.IsNullOrEmpty(SeasonId)) param[Emby.Emby180.SEASON_ID] = SeasonId;

                string serverUrl = EmbyNetDisk.BuildBaseUrl(Credentials) ?? "";

                var queryString = string.Join("&", param.Select(kv => $"{kv.Key}={kv.Value}"));

                /*接口*/
                var _apiUrl = $"{serverUrl}/Shows/{SeriesId}/Episodes?{queryString}";
                /*接口 - 结束*/

                var (success, responseData) = await NetDiskHelper.ValidateDriveAsync(_apiUrl, $"Emby {Credentials.token}", () => CreateHttpClient(Credentials).GetAsync(_apiUrl));
                if (!success || string.IsNullOrEmpty(responseData))
                {
                    LogService.Log($"获取Emby下一集信息失败 {_apiUrl}", "GetEmbyTVSeriesEpisodeInfoAsync", "NetDiskHelper", 3474);
                    return null;
                }
                var OBJ = Json.ToObjectAsync<EmbyTVSeriesEpisodeInfo>(responseData);
                if (OBJ == null)
                {
                    LogService.Log($"获取Emby下一集信息失败 {_apiUrl} → 反序列化失败 {responseData}", "GetEmbyTVSeriesEpisodeInfoAsync", "NetDiskHelper", 3481);
                    return null; // 返回null
                }
                return OBJ;

            }


            /// <summary>
            /// 获取视频直链URL
            /// </summary>
            /// <param name="Credentials">Emby凭据，为空时不附加认证头</param>
            /// <param name="Url">原始视频URL，可能为重定向URL</param>
            /// <param name="Reason">需要认证时附加在提示信息之前的说明</param>
            /// <returns>元组：第一个值为最终直链URL（有重定向时）或原始URL（无重定向时），失败时为空；第二个值为失败原因</returns>
            public static async Task<(string, string)> ResolveStreamUrlAsync(GetDriveAllTokens_RES.Emby_credentials Credentials, string Url, string Reason)
            {
                // This stays empty unless a redirect with a non-empty Location is seen, and the
                // final return then falls back to the original Url.
                string redirectUrl = string.Empty;

                // TimeoutSeconds bounds the whole send; the first catch below tests this source,
                // so only its own cancellation is reported as a timeout.
                var timeoutSource = new CancellationTokenSource();
                timeoutSource.CancelAfter(TimeSpan.FromSeconds(TimeoutSeconds));

                try
                {
                    // Auto-redirect is off so 3xx responses reach the status checks and their
                    // Location can be read. A certificate is accepted when it has no policy
                    // errors, or when verify_tls_cert is explicitly false; with null credentials
                    // the comparison is false, so only error-free certificates pass.
                    var HttpClient = new EvtavoHttpClient(new HttpClientHandler
                    {
                        AllowAutoRedirect = false,
                        ServerCertificateCustomValidationCallback = (message, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None || Credentials?.verify_tls_cert == false
                    });

                    // Auth headers are added only when credentials are given, so a null
                    // Credentials sends an anonymous request with just this User-Agent.
                    HttpClient.DefaultRequestHeaders.Add("User-Agent", baseUrl);
                    if (Credentials != null)
                    {
                        HttpClient.DefaultRequestHeaders.Add("X-Emby-Token", Credentials.token);
                        HttpClient.DefaultRequestHeaders.Add("X-Emby-Authorization", ClientTagBuilder.Build(Credentials.emby_user_id));
                    }

                    var request = new HttpRequestMessage(HttpMethod.Get, Url);
                    // A range of bytes 0 to 1 asks for just the first two bytes, so the server can
                    // show its answer without sending the video body.
                    request.Headers.Range = new RangeHeaderValue(0, 1);
                    var response = await HttpClient.SendAsync(request, timeoutSource.Token);

                    LogService.Log(
                        $"emby 第1次请求响应 (StreamUrl): {response.StatusCode}, {Url}",
                        "StreamUrl", "NetDiskHelper", 4290);

                    // Only 301, 302, 303 and 307 count as redirects here; any other 3xx code, such
                    // as 308, falls through to the generic non-200 branch.
                    if (response.StatusCode == HttpStatusCode.Found || // 302
                        response.StatusCode == HttpStatusCode.RedirectKeepVerb || // 307
                        response.StatusCode == HttpStatusCode.Moved || // 301
                        response.StatusCode == HttpStatusCode.RedirectMethod) // 303
                    {
                        // A missing Location header leaves redirectUrl null, which the final check
                        // treats like no redirect and returns the original Url.
                        string locationUrl = response.Headers.Location?.ToString();
                        redirectUrl = locationUrl;
                        LogService.Log($"检测到重定向 (StreamUrl): {Url} → {redirectUrl}", "StreamUrl", "NetDiskHelper", 4298);
                    }
                    else if (response.StatusCode == HttpStatusCode.PartialContent) // 206
                    {
                        // A 206 means the server answered the range directly, so the original Url
                        // is kept as the stream address; a plain 200 is kept the same way.
                        LogService.Log($"内容在首屏 (StreamUrl): {Url}", "StreamUrl", "NetDiskHelper", 4302);
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized) // 401
                    {
                        LogService.Log($"请求可能需要认证 (401) (StreamUrl): {Url}", "StreamUrl", "NetDiskHelper", 4306);
                        // Only the 401 result carries the caller's Reason text as a prefix; the
                        // 404 and other error texts are fixed.
                        return (string.Empty, Reason + "请求可能需要认证 (401) ");
                    }
                    else if (response.StatusCode == HttpStatusCode.NotFound) // 404
                    {
                        LogService.Log($"视频资源未找到 (404) (StreamUrl): {Url}", "StreamUrl", "NetDiskHelper", 4311);
                        return (string.Empty, "视频资源未找到 (404) ");
                    }
                    else if (response.StatusCode != HttpStatusCode.OK) // 处理其他非 200, 206 状态码
                    {
                        LogService.Log($"非预期的HTTP状态码 {response.StatusCode} (StreamUrl): {Url}", "StreamUrl", "NetDiskHelper", 4316);
                        return (string.Empty, "HTTP请求异常 ");
                    }
                }
                catch (TaskCanceledException ex) when (timeoutSource.IsCancellationRequested)
                {
                    // On a timeout the returned text is the same generic HTTP error as other
                    // failures; the timeout length appears only in the log.
                    LogService.Log($"请求超时 (>{TimeoutSeconds}秒) (StreamUrl), 错误: {ex.Message}, {Url}", "StreamUrl", "NetDiskHelper", 4322);
                    return (string.Empty, "HTTP请求异常 ");
                }
                catch (HttpRequestException httpEx)
                {
                    // A network or protocol failure while sending lands here, and it is reported
                    // to the caller with the same text as an unexpected status code.
                    LogService.Log($"HTTP请求异常 (StatusCode: {httpEx?.StatusCode}) (StreamUrl): {httpEx?.Message}, 详情: {httpEx?.Message}, {Url}", "StreamUrl", "NetDiskHelper", 4327);
                    return (string.Empty, "HTTP请求异常 ");
                }
                catch (Exception ex)
                {
                    // Any other exception returns two empty strings, so the caller gets no URL and
                    // no reason text for this case.
                    LogService.Log($"请求时发生错误 (StreamUrl): {ex?.Message}, {Url}", "StreamUrl", "NetDiskHelper", 4332);
                    // Callers can therefore treat an empty first value as failure and use the
                    // second value, when non-empty, as the message to show.
                    return (string.Empty, string.Empty);
                }

                // 最终结果判断
                return (string.IsNullOrEmpty(redirectUrl) ? Url : redirectUrl, string.Empty);
            }

        }
        #endregion
    }

}
