/*
 * Builds Emby server requests for a playback link, the resume list, hiding an item from resume,
 * search, and playback progress and stop reports; it also defines a Jellyfin disk type that
 * fetches the user's name. Most requests follow the same path: a query dictionary with URL-escaped
 * values is appended to BuildBaseUrl plus StringPool path segments, then the request is passed to
 * ValidateDriveAsync as a delegate together with a log description. Transport failures, empty
 * bodies and failed deserializations are logged and turned into null. GetPlayUrlPartsAsync first
 * gathers up to three candidate links and then probes them in priority order, returning the first
 * one that resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Numerics;
using System.Threading.Tasks;
using Evtavo;
using Evtavo.Services;
using Resources;
namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        /// <summary>
        /// Emby视频源
        /// </summary>
        public partial class EmbyNetDisk : NetDiskBase
        {
            /// <summary>
            /// 完整连接
            /// </summary>
            public static async Task<(string, string, string)> GetPlayUrlPartsAsync(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_credentials, EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
            {
                // The direct and HLS links start empty, so if the playback-info lookup fails they
                // are skipped by the probe loop below, which ignores empty candidates.
                string directStreamUrl = string.Empty;

                // The full link is built from the credentials, media source and item without a
                // server round trip, so it stays a candidate even when playback info is
                // unavailable.
                string fullStreamUrl = EmbyFullLink(emby_credentials, mediaSource, item);
                
                string hlsUrl = string.Empty;


                // Playback info decides the other two candidates: null leaves only the full link,
                // and ErrorCode "NotAllowed" ends the method before any probing.
                var PlaybackInfo = await GetPlaybackInfoAsync(emby_credentials, mediaSource, item);
                if(PlaybackInfo == null)
                {
                    // Only the Emby user id is logged here and execution continues; the returned
                    // session id then comes from the fallback on the final return.
                    LogService.Log(""+emby_credentials.emby_user_id, "EmbyFullLinkAndSubtitlesAsync", "NetDiskHelper.cs", 4219);
                }
                else if (PlaybackInfo.ErrorCode == "NotAllowed")
                {
                    LogService.Log("Emby 质量过低需要转码的片源，普通用户权限无法使用该功能!", "EmbyFullLinkAndSubtitlesAsync", "NetDiskHelper.cs", 4223);
                    // Returns an empty link and an empty session id, with the localized message in
                    // the third slot; no candidate is tried.
                    return (string.Empty, string.Empty, "noAllowConversion".GetLocalized());
                }
                else
                {
                    // The direct-stream candidate is chosen from the playback info, so it is only
                    // available when the server returned usable info.
                    directStreamUrl = PickDirectStreamUrl(emby_credentials, PlaybackInfo);

                    // The HLS link needs the server's play session id; without one hlsUrl stays
                    // empty and is skipped in the loop.
                    if (!string.IsNullOrEmpty(PlaybackInfo.PlaySessionId))
                    {
                        hlsUrl = EmbyLink_Hls(emby_credentials, mediaSource, PlaybackInfo.PlaySessionId, item);
                    }
                }
                LogService.Log($"直链确保Hevc可用支持的字幕上载链接:{directStreamUrl}\n本地字幕挂载链接:{fullStreamUrl}\n非HEVC的网络源:{hlsUrl}", "EmbyFullLinkAndSubtitlesAsync", "NetDiskHelper.cs", 4235);

                string url = string.Empty, message = string.Empty;
                // List order sets priority: direct stream first, then the full link, then HLS. For
                // example, if the direct link is empty and the full link resolves, HLS is never
                // probed.
                List<string> candidateUrls = new List<string>()
                {
                    directStreamUrl ,
                    fullStreamUrl ,
                    hlsUrl
                };
                //验证哪个地址是可用，并且返回
                foreach (var candidateUrl in candidateUrls)
                {
                    // Empty candidates cost no request and no user-name lookup.
                    if (string.IsNullOrEmpty(candidateUrl))
                        continue;
                    // The user name is looked up with "Default" and the credentials' user_id, not
                    // emby_user_id, and is fetched again for each non-empty candidate, so three
                    // candidates mean three lookups.
                    var userName = await NetDiskHelper.GetNetDiskUserName("Default", emby_credentials.user_id);
                    (url, message) = await EmbyNetDisk.ResolveStreamUrlAsync(emby_credentials, candidateUrl, userName);
                    LogService.Log("链接试探测试：" + candidateUrl + "试探值：" + url, "EmbyFullLinkAndSubtitlesAsync", "NetDiskHelper.cs", 4249);
                    // The first non-empty resolved link ends the loop. If every probe fails, url
                    // and message keep whatever the last probed candidate returned, or stay empty
                    // if nothing was probed.
                    if (!string.IsNullOrEmpty(url))
                    {
                        break;
                    }
                }
                // Tuple order is resolved link, play session id, message; a null playback info
                // falls back to a StringPool value for the session id.
                return (url, PlaybackInfo?.PlaySessionId ?? StringPool.GetString5(), message);
            }

            /// <summary>
            /// Emby专用请求
            /// </summary>
            public static async Task<EmbyRecord.GetResume_RES?> LoadResumeVideos(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_credentials, int? LimitNumber, int? startIndex)
            {
                // The token and fixed resume filters are always sent. The paging keys below are
                // added only when the caller passes values, so a null argument leaves that key out
                // entirely.
                Dictionary<string, string> query = new()
                {
                    [StringPool.TokenParamName()] = emby_credentials.token,
                    [StringPool.ResumeQueryKeyA()] = StringPool.ResumeQueryValueA(),
                    [StringPool.FieldsQueryKey()] = StringPool.ResumeFieldsValue(),
                    [StringPool.CommonQueryKey()] = StringPool.GetString168(),
                    [StringPool.ResumeQueryKeyB()] = StringPool.ResumeQueryValueB()
                };
                // 添加查询参数（如果需要分页）
                if (LimitNumber.HasValue)
                {
                    query[StringPool.LimitQueryKey()] = LimitNumber.Value.ToString();
                }
                if (startIndex.HasValue)
                {
                    query[StringPool.StartIndexQueryKey()] = startIndex.Value.ToString();
                }

                // Only values are escaped with Uri.EscapeDataString; keys are inserted as they
                // are.
                var queryParams = query.Select(kvp => $"{kvp.Key}={Uri.EscapeDataString(kvp.Value)}");
                // The URL is base, users segment, Emby user id, resume suffix, query prefix, then
                // the parameters joined by the StringPool separator.
                string _url = BuildBaseUrl(emby_credentials) + StringPool.UsersPathSegment() + emby_credentials.emby_user_id + StringPool.ResumePathSuffix() + StringPool.QueryPrefix() + string.Join(StringPool.QuerySeparator(), queryParams);
                // The GET is handed over as a delegate, so the HttpClient is created inside the
                // lambda rather than before the call.
                var (success, response) = await ValidateDriveAsync(
                    _url,
                    StringPool.GetRequestDescription(),
                    () => CreateHttpClient(emby_credentials).GetAsync(_url));

                // A failed request and an empty body are handled the same way: the URL is logged
                // and null is returned.
                if (!success || string.IsNullOrEmpty(response))
                {
                    LogService.Log(StringPool.ResumeRequestFailedMessage() + _url, StringPool.ResumeMethodName(), "NetDiskHelper.cs", 3732);
                    return null;
                }

                // 反序列化响应
                var Result = Json.ToObjectAsync<EmbyRecord.GetResume_RES>(response);
                // The deserialization failure log includes the raw response next to the URL for
                // diagnosis.
                if (Result is null)
                {
                    LogService.Log(StringPool.DeserializeFailedMessage() + _url + StringPool.ResponseLabel() + response, StringPool.ResumeMethodName(), "NetDiskHelper.cs", 3739);
                    return null;
                }
                return Result;

            }
            /// <summary>
            /// Emby专用请求
            /// 删除我的指定媒体
            /// </summary>
            public static async Task<EmbyRecord.GetHideFromResume_RES?> LoadHideFromResume(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_credentials, string itemId)
            {
                // 构建请求 URL 和请求头
                Dictionary<string, string> query = new()
                {
                    [StringPool.HideQueryKey()] = StringPool.GetString41(),
                    [StringPool.TokenParamName()] = emby_credentials.token,
                    [StringPool.CommonQueryKey()] = StringPool.GetString168()
                };
                // Same escaping rule as the resume request: values escaped, keys not.
                var queryParams = query.Select(kvp => $"{kvp.Key}={Uri.EscapeDataString(kvp.Value)}");
                // itemId is concatenated into the path without escaping, so it must already be
                // URL-safe.
                string _path = $"{BuildBaseUrl(emby_credentials)}{StringPool.UsersPathSegment()}{emby_credentials.emby_user_id}{StringPool.ItemsPathSegment()}{itemId}{StringPool.HideFromResumePathSuffix()}";
                // The path and the query are built in separate steps, and the query prefix joins
                // them.
                string _url = _path + StringPool.QueryPrefix() + string.Join(StringPool.QuerySeparator(), queryParams);
                var (success, response) = await ValidateDriveAsync(
                    _url,
                    StringPool.GetRequestDescription(),
                    () => CreateHttpClient(emby_credentials).GetAsync(_url));

                // The failure is logged under the hide method name, and null tells the caller
                // nothing was hidden.
                if (!success || string.IsNullOrEmpty(response))
                {
                    LogService.Log(StringPool.HideRequestFailedMessage() + _url, StringPool.HideMethodName(), "NetDiskHelper.cs", 3779);
                    return null;
                }

                // 反序列化响应
                var Result = Json.ToObjectAsync<EmbyRecord.GetHideFromResume_RES>(response);
                // Same handling as the resume request: the raw response is logged and null is
                // returned.
                if (Result is null)
                {
                    LogService.Log(StringPool.DeserializeFailedMessage() + _url + StringPool.ResponseLabel() + response, StringPool.HideMethodName(), "NetDiskHelper.cs", 3786);
                    return null;
                }
                return Result;
            }

            /// <summary>
            /// Unlike the resume request, paging here is mandatory, and the user's search words go
            /// through the same value escaping.
            /// </summary>
            public static async Task<EmbyRecord.SearchEmbyInfo?> EmbyResumeSearchMediaInfoAsync(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_credentials, int LimitNumber, int StartIndex, string search_words)
            {
                Dictionary<string, string> query = new()
                {
                    [StringPool.LimitQueryKey()] = LimitNumber.ToString(),
                    [StringPool.StartIndexQueryKey()] = StartIndex.ToString(),
                    [StringPool.SearchQueryKeyA()] = StringPool.SearchQueryValueA(),
                    [StringPool.FieldsQueryKey()] = StringPool.SearchFieldsValue(),
                    [StringPool.SearchQueryKeyB()] = StringPool.GetString9(),
                    [StringPool.SearchTermQueryKey()] = search_words,
                };
                // If BuildBaseUrl yields null, a StringPool fallback is used so the interpolation
                // below still produces a string.
                string baseUrl = BuildBaseUrl(emby_credentials) ?? StringPool.GetString5();
                var _queryParams = query.Select(kvp => $"{kvp.Key}={Uri.EscapeDataString(kvp.Value)}");
                // No QueryPrefix is appended here; the parameters follow SearchPathSegment
                // directly.
                string _url = $"{baseUrl}{StringPool.UsersPathSegment()}{emby_credentials.emby_user_id}{StringPool.SearchPathSegment()}{string.Join(StringPool.QuerySeparator(), _queryParams)}";

                // The log description for this request carries the token rather than a generic
                // request label.
                var (success, response) = await ValidateDriveAsync(
                    _url,
                    StringPool.TokenDescriptionPrefix() + emby_credentials.token,
                    () => CreateHttpClient(emby_credentials).GetAsync(_url));

                // A failed or empty response returns null after logging the URL.
                if (!success || string.IsNullOrEmpty(response))
                {
                    LogService.Log($"错误：有响应或者响应为空{_url}", StringPool.SearchMethodName(), "NetDiskHelper.cs", 3557);
                    return null;
                }
                var Result = Json.ToObjectAsync<EmbyRecord.SearchEmbyInfo>(response);
                if (Result is null)
                {
                    LogService.Log($"错误：无法反序列化返回值{_url}:{response}", StringPool.SearchMethodName(), "NetDiskHelper.cs", 3564);
                    return null;
                }
                return Result;
            }
            /// <summary>
            /// Emby专用请求 
            /// 提醒其他客户端我正在播放什么资源
            /// </summary>
            public static async Task EmbySessionPlayingAsync(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_credentials, string PlaySessionId, BigInteger positionTicks, BigInteger RunTimeTicks, string MediaSourceId, string ItemId)
            {
                // The progress report sends the token in the query string, while the stop report
                // sends it as a header.
                string _url = BuildBaseUrl(emby_credentials) + StringPool.PlayingPath();
                var query = new Dictionary<string, string>
                    {
                        [StringPool.TokenParamName()] = emby_credentials.token
                    };

                var _queryParams = query.Select(kvp => $"{kvp.Key}={Uri.EscapeDataString(kvp.Value)}");
                string _urlWithAuth = _url + StringPool.QueryPrefix() + string.Join(StringPool.QuerySeparator(), _queryParams);
                // A session id stored on the credentials takes precedence over the argument. For
                // example, a stored "abc" with an argument of "xyz" reports "abc"; only an empty
                // or null stored id uses the argument.
                string playSessionId = (!string.IsNullOrEmpty(emby_credentials.emby_session_id)) ? emby_credentials.emby_session_id : PlaySessionId;
                // Ticks are BigInteger values and are serialized by Newtonsoft.Json along with the
                // ids and the progress event name.
                EmbyRecord.PlaybackProgressInfo progressInfo = new EmbyRecord.PlaybackProgressInfo()
                {
                    PositionTicks = positionTicks,
                    RunTimeTicks = RunTimeTicks,
                    PlaySessionId = playSessionId,
                    MediaSourceId = MediaSourceId,
                    ItemId = ItemId,
                    EventName = StringPool.ProgressEventName()
                };
                //进度信息
                var _content = Newtonsoft.Json.JsonConvert.SerializeObject(progressInfo);

                // Here the client tag appears only in the log description; it is not sent as a
                // header.
                string _userName = global::App.Callbacks.ClientTagBuilder.Build(emby_credentials.emby_user_id);

                // The result of ValidateDriveAsync is discarded, so a failed progress report is
                // not surfaced to the caller.
                await ValidateDriveAsync(
                       _urlWithAuth,
                       StringPool.UserDescriptionPrefix() + _userName + StringPool.ContentDescriptionSeparator() + _content,
                       () => CreateHttpClient(emby_credentials).PostAsync(_urlWithAuth, new StringContent(_content, System.Text.Encoding.UTF8, StringPool.JsonMediaType())));
            }
            /// <summary>
            /// Emby专用请求
            /// </summary>
            public static async Task EmbySessionStopAsync(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_credentials, string PlaySessionId, BigInteger positionTicks, BigInteger RunTimeTicks, string MediaSourceId, string ItemId)
            {
                // No query string is added; authentication for the stop report travels in the
                // content headers set below.
                string _url = BuildBaseUrl(emby_credentials) + StringPool.StoppedPath();

                // The same precedence as the progress report applies: the stored session id wins
                // over the argument.
                string playSessionId = (!string.IsNullOrEmpty(emby_credentials.emby_session_id)) ? emby_credentials.emby_session_id : PlaySessionId;
                EmbyRecord.PlaybackProgressInfo progressInfo = new EmbyRecord.PlaybackProgressInfo()
                {
                    PositionTicks = positionTicks,
                    RunTimeTicks = RunTimeTicks,
                    PlaySessionId = playSessionId,
                    MediaSourceId = MediaSourceId,
                    ItemId = ItemId,
                    EventName = StringPool.ProgressEventName()
                };
                // 将进度信息对象转换为 JSON 字符串
                var _content = Newtonsoft.Json.JsonConvert.SerializeObject(progressInfo);
                // The client tag is built from the Emby user id and is sent below as a content
                // header.
                string _userName = global::App.Callbacks.ClientTagBuilder.Build(emby_credentials.emby_user_id);
                // The content is built by hand so the media type, charset and the two custom
                // headers can be set on it.
                HttpContent? httpContent = new StringContent(_content);
                httpContent.Headers.ContentType = new MediaTypeHeaderValue(StringPool.JsonMediaType());
                httpContent.Headers.ContentType.CharSet = StringPool.Utf8CharSet();
                // The token and client tag are added to the content headers, so they are attached
                // to this body only.
                httpContent.Headers.Add(StringPool.TokenHeaderName(), emby_credentials.token);
                httpContent.Headers.Add(StringPool.ClientHeaderName(), _userName);

                // The log description records the token, client tag, client info and the body.
                await ValidateDriveAsync(
                    _url,
                    $"{StringPool.AuthorizationPrefix()}{emby_credentials.token}{StringPool.ClientFieldSeparator()}{_userName}{StringPool.VersionFieldSeparator()}{(global::XamlBindings.AppInfo.GetClientInfo())}{StringPool.ContentDescriptionSeparator()}{_content}",
                    () => CreateHttpClient(emby_credentials).PostAsync(_url, httpContent));
            }
        }


        /// <summary>
        /// Jellyfin视频源
        /// </summary>
        public partial class JellyfinNetDisk : NetDiskBase
        {
            /// <summary>
            /// Always false, whatever playback info is passed.
            /// </summary>
            public override bool IsStrmPlayback(PlayRelatedInfo playRelatedInfo)
            {
                return false;
            }

            /// <summary>
            /// These four width caps are compile-time constants, and the category and cover caps
            /// share the same value of 342.
            /// </summary>
            public const uint ImageCrewMaxWidth = 185;
            public const uint ImageCategoryMaxWidth = 342;
            public const uint ImageCoverMaxWidth = 342;
            public const uint ImageEpisodeMaxWidth = 1280;



            /// <summary>
            /// Gets the current authenticated NetDisk user.
            /// </summary>
            /// <returns>
            /// The current Jellyfin authenticated NetDisk user's name, if one exists.
            /// </returns>
            public override async Task<string> GetNetDiskUserNameAsync(string userId)
            {
                // Two query entries whose keys come from helper calls with fixed arguments; their
                // values are "true" and "isGuest".
                Dictionary<string, string?> dictionary = new()
                {
                    { (apk9.a(0xB32F4AE7u, 0x0023436A)), "true" },
                    { (ImportEmbyCommand.a(0xBFF07898u, 0xC3FC, 0x5E49, 0x8FD8, 0xA68DE3FE1170)), "isGuest" }
                };
                // The endpoint path and the appended query parameters are combined into one GET.
                // ConfigureAwait(false) lets the continuation run off the caller's context.
                string response = await JellyFin.GetAsync(DownloadTaskMonitorService.vT(0x3B680A2Bu, 0x675C, 0x5545, 0xAA8D, 0xE709BFA65951) + MediaItemHelper.URLAppendQueryParams(dictionary)).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(response))
                {
                    // Only a non-empty response is parsed, and its user_name is returned.
                    return Json.ToObjectAsync<JellyfinRecord.GetGuest_RES>(response)!.user_name;
                }
                // An empty or null response returns null, so callers must handle a missing name.
                return null;
            }
        }
    }
}
