/*
 * Lists the files in the drive directory that holds a video, hands each listed item to a shared
 * DirectoryContext for concurrent handling, and passes the collected candidates to
 * ProcessEntriesAsync. Drive user info is fetched with the stored token; when the response reports
 * errno -6, one refresh and retry is made. Successful results are kept per drive user for ten
 * minutes in a concurrent cache. Small string helpers cut a value out of a text line and reduce a
 * drive path to a bare title.
 */
using Resources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace Evtavo.Helpers
{
    /// <summary>
    /// 网盘助手
    /// </summary>
    public partial class NetDiskHelper
    {
        private partial class BaiduApiClient : NetDiskBase
        {
            /// <summary>
            /// 列出视频所在目录的文件，并交给后续匹配处理
            /// </summary>
            private static async Task<List<ListedItem>> BuildEntriesAsync(string accessToken, string surl, PlayRelatedInfo playRelatedInfo)
            {
                // The context carries the token, the candidate list, a lock object and the pending
                // tasks that the queued item handlers share.
                var context = new DirectoryContext();
                context.RequestToken = accessToken;
                context.Candidates = new List<ListedItem>();
                var url = StringPool.BaiduFileListUrl();
                // Path.GetDirectoryName can return the local platform's separator, so the
                // directory passes through Replace before it is sent.
                var parameters = new Dictionary<string, string>
                {
                    [StringPool.FileListParam1()] = StringPool.FileListValue1(),
                    [StringPool.FileListParam2()] = context.RequestToken,
                    [StringPool.FileListParam3()] = Path.GetDirectoryName(surl).Replace(StringPool.PathSeparatorFrom(), StringPool.PathSeparatorTo()),
                    [StringPool.FileListParam4()] = StringPool.FileListValue4(),
                    [StringPool.FileListParam5()] = StringPool.FileListValue5(),
                    [StringPool.FileListParam6()] = StringPool.FileListFlagValue(),
                    [StringPool.FileListParam7()] = StringPool.FileListFlagValue(),
                    [StringPool.FileListParam8()] = StringPool.FileListFlagValue()
                };
                var response = await HttpClientHelper.GetAsync(url, parameters);
                var result = Json.ToObjectAsync<BAIDU_DirFileList_REP>(response);

                // A null result also takes this branch, since null is not equal to 0, and the
                // empty candidate list is returned.
                if (result?.errno != 0) 
                {
                    Services.LogService.Log($"百度盘分享链接无法解析，错误码为{result?.errno}错误信息为{response}", "NetDiskHelper.ShareInfoResolver");
                    return context.Candidates;
                }
                // BaseName is the video's name without extension, for example "ep01" for
                // "/show/ep01.mp4".
                context.BaseName = Path.GetFileNameWithoutExtension(surl);
                context.LockObject = new object();

                // The handler is set before any item is queued.
                context.ItemHandler = context.ResolveItemAsync;

                context.PendingTasks = [];
                // The tasks gathered in PendingTasks are awaited next, so every item has been
                // handled before ProcessEntriesAsync sees the candidate list.
                result?.list.ForEach(context.QueueItem);

                await Task.WhenAll(context.PendingTasks);
                // The list returned is the same one ProcessEntriesAsync received.
                await ProcessEntriesAsync(context.Candidates, surl, playRelatedInfo);
                return context.Candidates;
            }

            /// <summary>
            /// 获取网盘用户信息，授权过期时刷新授权后重试
            /// </summary>
            private static async Task<GetBaiduUserDriveInfo_RES?> FetchUserDriveInfoWithRefreshAsync(string driveUserId)
            {
                try
                {
                    var credentials = await NetDiskHelper.GetBaiduCredentialsAsync(driveUserId);
                    // With no stored credentials, no request is made and null is returned.
                    if (credentials == null)
                    {
                        Services.LogService.Log($"阿里盘授权失败，请检查授权状态 - 无法获取授权" + driveUserId, "NetDiskHelper.TryGetShareInfoAsync");
                        return null;
                    }
                    var response = await RequestUserDriveInfoAsync(credentials.token);

                    //token过期
                    if (response?.errno == -6)
                    {
                        // Only one refresh and retry happens; if the retry also fails, its errno
                        // is caught by the check below.
                        var refreshToken = await NetDiskHelper.GetBaiduAccessTokenAsync(credentials);
                        if (string.IsNullOrEmpty(refreshToken))
                        {
                            Services.LogService.Log($"阿里盘授权失败，请检查授权状态 - 刷新授权失败" + driveUserId, "NetDiskHelper.TryGetShareInfoAsync");
                            return null;
                        }
                        response = await RequestUserDriveInfoAsync(refreshToken);
                    }

                    // A null response also fails here and yields null.
                    if (response?.errno != 0)
                    {
                        Services.LogService.Log($"阿里盘授权失败，请检查授权状态 - {driveUserId} - 错误码：{response?.errno}，错误信息：{response?.errmsg}", "NetDiskHelper.TryGetShareInfoAsync");
                        return null;
                    }

                    return response;
                }
                catch (HttpRequestException ex)
                {
                    // Request errors, timeouts surfaced as TaskCanceledException, and any other
                    // exception are logged separately. Each of them returns null, so
                    // FetchUserDriveInfoAsync caches nothing for them.
                    Services.LogService.Log("获取网盘用户信息请求失败：" + driveUserId + "，" + ex.Message, "NetDiskHelper.TryGetShareInfoAsync");
                    return null;
                }
                catch (TaskCanceledException ex)
                {
                    Services.LogService.Log("获取网盘用户信息请求超时：" + driveUserId + "，" + ex.Message, "NetDiskHelper.TryGetShareInfoAsync");
                    return null;
                }
                catch (Exception ex)
                {
                    Services.LogService.Log("获取网盘用户信息异常：" + driveUserId + "，" + ex.Message, "NetDiskHelper.TryGetShareInfoAsync");
                    return null;
                }
            }

            /// <summary>
            /// 获取网盘用户信息，结果在有效期内缓存
            /// </summary>
            /// <param name="driveUserId">缓存键</param>
            /// <returns>用户信息</returns>
            private static async Task<GetBaiduUserDriveInfo_RES?> FetchUserDriveInfoAsync(string driveUserId)
            {
                // The cached entry is used only while its expiry time lies in the future. Expired
                // entries stay in the dictionary until a later successful fetch overwrites them.
                if (UserDriveInfoCache.TryGetValue(driveUserId, out var cachedInfo) && DateTime.UtcNow < cachedInfo.Item2)
                {
                    return cachedInfo.Item1;
                }

                var driveInfo = await FetchUserDriveInfoWithRefreshAsync(driveUserId);
                // 缓存解析结果
                if (driveInfo != null)
                {
                    // Null results are not stored, so a failed lookup is retried on the next call.
                    // Two concurrent callers can both fetch, and the last write wins.
                    UserDriveInfoCache[driveUserId] = (driveInfo, DateTime.UtcNow + CacheDuration);
                }

                return driveInfo;
            }

            /// <summary>Drive info per drive user, kept until the time beside it.</summary>
            private static readonly ConcurrentDictionary<string, (GetBaiduUserDriveInfo_RES?, DateTime)> UserDriveInfoCache = new();

            /// <summary>
            /// Entries are valid for ten minutes from the moment they are stored.
            /// </summary>
            private static readonly TimeSpan CacheDuration = TimeSpan.FromMinutes(10);

            /// <summary>
            /// One quality request: the level's name, the stream type asked for, the ad token of a
            /// retry and the user agent sent.
            /// </summary>
            public partial record BaiduTokenSet(string LevelName, string StreamType, string AdToken, string UserAgent)
            {
                public string GetLevelName() => LevelName;
                public string GetStreamType() => StreamType;
                public string GetAdToken() => AdToken;
                public string GetUserAgent() => UserAgent;
            }

            /// <summary>The text after the start marker, up to the end marker or the line's end, without separators.</summary>
            private static string ExtractBetween(string line, string startMarker, string endMarker)
            {
                // The search is ordinal, so case and culture do not affect it. For example, with
                // line `name: "x", id`, start "name" and end ",", the text between is `: "x"`,
                // which the trim reduces to x.
                var start = line.IndexOf(startMarker, StringComparison.Ordinal);
                if (start < 0)
                    return string.Empty;
                start += startMarker.Length;
                var end = line.IndexOf(endMarker, start, StringComparison.Ordinal);
                var value = end < 0 ? line.Substring(start) : line.Substring(start, end - start);
                return value.Trim(' ', '\t', ':', '=', ',', '"', '\'');
            }

            /// <summary>The file name of a drive path, without its extension.</summary>
            private static string NormalizeTitle(string path) => Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
        }
    }
}
