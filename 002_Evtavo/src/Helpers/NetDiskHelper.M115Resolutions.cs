/*
 * Resolves playback streams and download addresses for one kind of net-disk account, and looks up
 * an account's display name. GetResolutionsAsync sends a pick code with a cookie to a playback API
 * and turns each returned definition code into a quality label. It then fetches the subtitle list
 * and attaches it to every resolution. ResolveDownloadUrlAsync looks up the user's credentials and
 * posts the pick code through ContentPoster, whose request runs in the DownloadTextAsync retry
 * loop. It refreshes the token once on specific error codes, then picks the entry keyed by the
 * file key. Failures are mostly logged and reported as false or null rather than thrown.
 */
using Evtavo.Services;
using Evtavo.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using static Evtavo.Helpers.NetDiskHelper;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        private partial class NetDiskClient : NetDiskBase
        {
            #region Web
            //测试链接是否仍然存活
            public static async Task<(bool status, string url, List<ResolutionsInfo> streamingList)> GetResolutionsAsync(string secret, string pc)
            {
                // The cookie travels in an Authorization header using the scheme "Cookie". The
                // same client and headers are reused for the subtitle request further down.
                var httpClient = new EvtavoHttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", EvtavoConfiguration.UserAgent);
                // 设置请求头，添加身份验证信息
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Cookie", secret);
                string content = string.Empty;
                // This single token source is armed once and shared by both requests, so
                // requestTimeoutSeconds bounds the two calls together, not each one.
                var timeout = new CancellationTokenSource();
                timeout.CancelAfter(TimeSpan.FromSeconds(requestTimeoutSeconds));
                // 构造带参数的 URL
                var baseUrl = EvtavoConfiguration.M115_DOWNLOADURL_CHECK_API;
                var parameters = new Dictionary<string, string>
                {
                    { EvtavoConfiguration.VALUE, pc }
                };
                // Keys and values are joined without URL-encoding. With the single pair here the
                // query is just the VALUE key, "=", and pc.
                var queryString = string.Join("&", parameters.Select(p => $"{p.Key}={p.Value}"));
                var url = $"{baseUrl}?{queryString}";
                try
                {
                    // Any failure below is only logged and leaves content empty. The empty check
                    // after the catches then returns false instead of letting the exception
                    // escape.
                    var response = await httpClient.GetAsync(url, timeout.Token);
                    content = await response.Content.ReadAsStringAsync();
                    LogService.Log($"{EvtavoConfiguration.M115_API_GETDOWNLOADURL}{pc} response is -> '{content}");
                }
                catch (TaskCanceledException ex) when (timeout.IsCancellationRequested)
                {
                    LogService.Log($"请求超时 ({requestTimeoutSeconds}s): {ex.Message} -[Json]-  '{pc}', -[url]-  '{url}");
                }
                catch (HttpRequestException ex)
                {
                    LogService.Log($"网络请求异常 (HttpStatus: {ex?.StatusCode}): {ex?.Message} -[Json]-  '{pc}', -[url]-  '{url}");
                }
                catch (Exception ex)
                {
                    LogService.Log($"未知错误: {ex?.Message} -[Json]-  '{pc}', -[url]-  '{url}");
                }

                if (string.IsNullOrEmpty(content))
                {
                    LogService.Log($"{EvtavoConfiguration.M115_API_TEST_LINK_NULL} {pc}', -[url]-  '{url}");
                    return (false, string.Empty, default);
                }

                // The same text is parsed into two shapes: the full one for the video list and the
                // base one for state and code. The failure check runs first, so a response with
                // state false returns the server error code in the url slot of the tuple.
                var responseJson = Json.ToObjectAsync<M115_MultiVideo_REP>(content);
                var failResult = Json.ToObjectAsync<M115_MultiVideo_REP_BASE>(content);
                if (responseJson == null && failResult == null)
                {
                    LogService.Log($"{EvtavoConfiguration.M115_API_FAIL_JSON_OBJECT} '{content}");
                    return (false, string.Empty, default);
                }
                if (failResult != null && !failResult.state)
                {
                    var errCode = failResult?.code;
                    LogService.Log($"{EvtavoConfiguration.M115_SERVER_REPORT_ERROR_MSG} '{content}");
                    return (false, $"{EvtavoConfiguration.M115_SERVER_REPORT_ERROR}? {errCode}", default);
                }

                List<ResolutionsInfo> list;
                if (responseJson != null && responseJson.state)
                {
                    list = new List<ResolutionsInfo>();
                    // A null data or video_url adds nothing, which leaves the list empty and leads
                    // to the early return below. For example, definition 3 becomes "超清", while a
                    // missing or unlisted value becomes "未知画质". The subtitle argument is null here
                    // and is filled in later.
                    responseJson?.data?.video_url.ForEach((item) =>
                    {
                        var vQuality = item?.definition?.ToString() switch
                        {
                            "5" => "原画",
                            "4" => "蓝光",
                            "3" => "超清",
                            "2" => "高清",
                            "1" => "标清",
                            _ => "未知画质" // 处理未知定义
                        };
                        list.Add(new ResolutionsInfo(vQuality ?? string.Empty, item?.url ?? string.Empty, (string)null));
                    });

                    // The order comes from the comparison that ResolutionsInfo itself defines.
                    list?.Sort(); //执行排序
                }
                else
                {
                    LogService.Log($"{EvtavoConfiguration.M115_API_FAIL_JSON_OBJECT} '{content}");
                    return (false, string.Empty, default);
                }

                // Getting no streams still counts as success, and the subtitle request is skipped.
                if (list.Count <= 0)
                {
                    return (true, string.Empty, list);
                }

                var subContent = string.Empty;
                var subParameters = new Dictionary<string, string>
                {
                    { EvtavoConfiguration.VALUE, pc }
                };
                var subQueryString = string.Join("&", subParameters.Select(p => $"{p.Key}={p.Value}"));
                var subUrl = $"{EvtavoConfiguration.M115_SUBTITLES_LIST_NEW_API}?{subQueryString}"; //影片字幕

                try
                {
                    var response = await httpClient.GetAsync(subUrl, timeout.Token);
                    subContent = await response.Content.ReadAsStringAsync();
                    LogService.Log($"{EvtavoConfiguration.M115_API_GETDOWNLOADLIST}{pc} response is -> '{content}");
                }
                catch (TaskCanceledException ex) when (timeout.IsCancellationRequested)
                {
                    LogService.Log($"请求超时 ({requestTimeoutSeconds}s): {ex.Message} -[Json]-  '{pc}', -[url]-  '{url}");
                }
                catch (HttpRequestException ex)
                {
                    LogService.Log($"网络请求异常 (HttpStatus: {ex?.StatusCode}): {ex?.Message} -[Json]-  '{pc}', -[url]-  '{url}");
                }
                catch (Exception ex)
                {
                    LogService.Log($"未知错误: {ex?.Message} -[Json]-  '{pc}', -[url]-  '{url}");
                }

                // An empty subtitle response turns the whole result into failure even though
                // streams were found. A parsed subtitle response with state false instead keeps
                // the streams and leaves their subtitles unset.
                if (string.IsNullOrEmpty(subContent))
                {
                    LogService.Log($"{EvtavoConfiguration.M115_FAIL_SUBTITILE_LINK_NULL}'{pc}', -[url]-  '{url}' response is -> '{subContent}");
                    return (false, string.Empty, default);
                }

                var reSubJson = Json.ToObjectAsync<M115_VideoSutitle_REP>(subContent);
                if (reSubJson != null && reSubJson.state)
                {
                    List<ResolutionsInfo.ResolutionSubtitle> subtitles = new List<ResolutionsInfo.ResolutionSubtitle>();
                    foreach (var item in reSubJson?.data?.list ?? Enumerable.Empty<M115_VideoSutitle_REP.Data_>())
                    {
                        subtitles.Add(new ResolutionsInfo.ResolutionSubtitle(item.title, new Uri(item.url)));
                    }

                    // Every resolution receives the same list instance, so a later change to one
                    // entry's subtitles shows up in all of them.
                    foreach (var res in list)
                    {
                        res.subtitlesList = subtitles;
                    }
                }

                return (true, string.Empty, list);
            }
            #endregion

            #region 通用
            //ALL
            public override async Task<string> GetNetDiskUserName(string userId)
            {
                // Returned unchanged when no credential's user_id matches.
                var retValue = $"_无账户_";
                var driveTokens = await GetDriveTokensAsync();

                // The first credential whose user_id equals userId wins. The name prefers username
                // and falls back to user_id: an empty username with user_id "u1" yields "u1".
                foreach (var drive in driveTokens?.data?.m115_credentials ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.M115_credentials>())
                {
                    if (drive.user_id == userId)
                    {
                        var userName = !string.IsNullOrEmpty(drive?.username)
                            ? drive.username
                            : !string.IsNullOrEmpty(drive?.user_id)
                            ? drive.user_id
                            : userId;//nickname is null == display userid
                        retValue = $"{userName}";
                        break;
                    }
                }

                return retValue;
            }
            private static async Task<string> DownloadTextAsync(HttpClient httpClient, string requestUrl)
            {
                // Counts the retries already made. It starts at zero for each call, so every
                // download gets its own budget.
                int retryCount = 0;

                while (true)
                {
                    // An empty fetch result is returned straight away, without retrying.
                    var content = await FetchTextAsync(httpClient, requestUrl);

                    if (string.IsNullOrEmpty(content))
                    {
                        return string.Empty;
                    }

                    // A retry happens only when the response parses, its state is false and its
                    // code is 770004. With retryCount capped at 3, that allows at most four
                    // fetches, and a fourth 770004 response is returned as is.
                    var failJson = Json.ToObjectAsync<DownloadUrlM115_RES>(content);

                    // 检查是否需要重试
                    if (!(failJson != null && !failJson.state && failJson.code == 770004) || retryCount >= 3)
                    {
                        // 不需要重试或已达到最大重试次数，返回内容
                        return content;
                    }

                    LogService.Log($"错误码770004，尝试重新鉴权并刷新缓存，第[{retryCount + 1}次]重试 -[Json]-  '{requestUrl}");
                    // Back-off grows linearly with the attempt: requestIntervalMs times 1, then 2,
                    // then 3. For example, 500 ms waits 500, 1000 and 1500 ms.
                    await Task.Delay(TimeSpan.FromMilliseconds(requestIntervalMs * (retryCount + 1)));
                    retryCount++;
                }
            }
            private static async Task<string> ResolveDownloadUrlAsync(string pickCode, string fileKey, string userId)
            {
                // A fresh poster is created per call, so RequestBody is never shared between
                // concurrent resolutions.
                var poster = new ContentPoster();
                poster.RequestBody = pickCode;
                // A missing pick code or file key returns null before any credential lookup or
                // network call.
                if (string.IsNullOrEmpty(poster.RequestBody) || string.IsNullOrEmpty(fileKey))
                {
                    return null;
                }

                try
                {
                    // Missing credentials for this user end the lookup with null rather than an
                    // exception.
                    var credentials = await GetM115CredentialsAsync(userId).ConfigureAwait(false);
                    if (credentials == null)
                    {
                        return null;
                    }

                    var accessToken = ResolveAccessToken(credentials);
                    var content = await poster.PostContentAsync(accessToken).ConfigureAwait(false);
                    var result = string.IsNullOrEmpty(content) ? null : Json.ToObjectAsync<DownloadUrlM115_RES>(content);
                    // Codes 40140125 and 40140126 trigger one token refresh and one repost. If the
                    // refresh yields an empty token, the first response is kept and still goes
                    // through the parsing below.
                    if (result != null && !result.state && (result.code == 40140125 || result.code == 40140126))
                    {
                        // 令牌失效，刷新后重试一次
                        accessToken = (await GetM115TokenAsync(credentials).ConfigureAwait(false)).Item2;
                        if (!string.IsNullOrEmpty(accessToken))
                        {
                            content = await poster.PostContentAsync(accessToken).ConfigureAwait(false);
                        }
                    }

                    if (string.IsNullOrEmpty(content))
                    {
                        return null;
                    }

                    // Malformed JSON throws here, and the catch below turns that into null.
                    var data = JObject.Parse(content)?[""] as JObject;
                    if (data == null)
                    {
                        return null;
                    }

                    // The data object's properties are scanned in order, and the one whose name
                    // matches fileKey exactly, by ordinal comparison, supplies the address. No
                    // match yields null.
                    foreach (var property in data.Properties())
                    {
                        if (fileKey == property.Name)
                        {
                            return property.Value?[""]?[""]?.ToString();
                        }
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    // The log shows the pick code from RequestBody, since the poster is still in
                    // scope inside the catch.
                    LogService.Log($"获取下载地址失败 '{poster.RequestBody}': {ex.Message}");
                    return null;
                }
            }
            #endregion

            /// <summary>Posts a pick code to the download-address service with the account's token.</summary>
            private sealed class ContentPoster
            {
                /// <summary>
                /// Must be set before PostContentAsync is called. PostContentAsync hands it to
                /// DownloadTextAsync as the request address.
                /// </summary>
                public string RequestBody;

                public async Task<string> PostContentAsync(string accessToken)
                {
                    // A new client is built per post and disposed afterwards. Every retry inside
                    // DownloadTextAsync reuses it with the same token.
                    using var client = new EvtavoHttpClient();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(Resources.StringPool.adA(), accessToken);
                    return await DownloadTextAsync(client, RequestBody);
                }
            }

            /// <summary>The account's current access token.</summary>
            private static string ResolveAccessToken(NtHelperRecord.GetDriveAllTokens_RES.M115_credentials credentials) => credentials.token;
        }
    }
}
