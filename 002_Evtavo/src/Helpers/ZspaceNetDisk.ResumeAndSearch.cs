/*
 * Builds the Emby-style requests a Zspace drive account makes against its server: resolving a
 * playable stream for a media item, reading the resume list, posting hide-from-resume, searching
 * items, and reporting playback progress. Each request method forms a URL from BuildBaseUrl plus a
 * path under /zspace/v1 and a query joined from a parameter dictionary. It then passes that URL, a
 * header string and a request object's send method to NetDiskHelper.ValidateDriveAsync. The three
 * read methods return null, after logging the URL, when that call fails, returns empty text, or
 * the JSON does not deserialize.
 */
using App.Callbacks;
using Evtavo.Core;
using Evtavo.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class ZspaceNetDisk : NetDiskHelper.NetDiskBase
        {
            /// <summary>
            /// Gathers up to three candidate URLs (direct, playback, stream) and probes them in
            /// that order until one yields a cookie. The returned tuple holds the probe's cookie,
            /// the session id from the playback info (empty if none), the probe's session id, and
            /// the media source to use. When the playback info carries error code 5001, it returns
            /// early with empty first and second elements, and the third element carries the
            /// localized account-expired text instead of a session id.
            /// </summary>
            public static async Task<ValueTuple<string, string, string, EmbyRecord.MediaSource>> ResolvePlayUrlAsync(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials,
      EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
            {
                var directUrl = string.Empty;
                // Built from the inputs alone, so this candidate exists even when the playback
                // info request returns nothing.
                var playbackUrl = NetDiskHelper.ZspaceNetDisk.BuildPlaybackUrl(credentials, mediaSource, item);

                var streamUrl = string.Empty;
                // Defaults to the caller's media source and is replaced below only by a
                // server-returned source that lists at least one media stream.
                var selectedSource = mediaSource;
                var playbackInfo = await NetDiskHelper.ZspaceNetDisk.GetPlaybackInfoAsync(credentials, mediaSource, item);
                var info = playbackInfo;

                // A null playback info is only logged; the direct and stream candidates stay
                // empty, so only playbackUrl gets probed.
                if (playbackInfo == null)
                {
                    LogService.Log($"播放信息没有返回,账户：{credentials.user_id}");
                }
                else
                {

                    if (playbackInfo.ErrorCode == "5001")
                    {
                        LogService.Log($"zspace云盘账号过期或无权限");
                        return (string.Empty, string.Empty, "Base_AccountExpired".GetLocalized(), mediaSource);
                    }

                    directUrl = NetDiskHelper.ZspaceNetDisk.SelectDirectStreamUrl(credentials, playbackInfo);

                    // The stream URL needs a session id, so without one this candidate stays empty
                    // and the probe loop skips it.
                    if (!string.IsNullOrEmpty(playbackInfo.PlaySessionId))
                    {
                        streamUrl = NetDiskHelper.ZspaceNetDisk.BuildStreamUrl(credentials, mediaSource, playbackInfo.PlaySessionId, item);
                    }

                    var firstSource = playbackInfo.MediaSources?.FirstOrDefault();

                    if (firstSource != null)
                    {
                        // A first source whose MediaStreams is null or has 0 entries is ignored,
                        // and the caller's mediaSource is kept.
                        if ((firstSource.MediaStreams?.Count ?? 0) > 0)
                        {
                            selectedSource = firstSource;
                            LogService.Log($"强制使用可靠的 MediaSource（含 {selectedSource.MediaStreams?.Count} 个媒体流）");
                        }
                    }
                }

                LogService.Log($"【四维定位】T1={directUrl}, T2={playbackUrl}, T3={streamUrl}");

                // 先声明变量，避免后面引用报“未赋值”
                string cookieStr = string.Empty;
                string playSessionId = string.Empty;
                // List order sets priority: direct first, then playback, then stream.
                var items = new List<string> { directUrl, playbackUrl, streamUrl };

                foreach (var candidate in items)
                {
                    if (!string.IsNullOrEmpty(candidate))
                    {
                        // The drive user name is looked up for each non-empty candidate and handed
                        // to ProbeStream.
                        var uname = await NetDiskHelper.GetNetDiskUserName("zspace", credentials.user_id);

                        (cookieStr, playSessionId) = await ProbeStream(credentials, candidate, uname);

                        LogService.Log($"【验证】历史记录中找到可用任意token表：{candidate} , cookie:{cookieStr}");

                        // Stops at the first non-empty cookie. If none is found, cookieStr stays
                        // empty and playSessionId holds the last probe's value, or stays empty
                        // when no candidate was probed.
                        if (!string.IsNullOrEmpty(cookieStr))
                            break;
                    }
                }

                // info is the same object as playbackInfo; the null-conditional keeps a failed
                // playback request from throwing here.
                var result = (cookieStr, info?.PlaySessionId ?? "", playSessionId, selectedSource);

                return result;
            }

            #region 异步 API：获取恢复位置.
            //获取 "继续观看" 列表. /zspace/v1/Users/{Userid}/Items/Resume
            public static async Task<EmbyRecord.GetResume_RES> GetResumeAsync(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials, int? startIndex, int? limit)
            {
                //构建url参数query部分
                Dictionary<string, string> parameters = new Dictionary<string, string> {
                {"Fields","BasicSyncInfo,CanDelete,Container,PrimaryImageAspectRatio,ProductionYear,Status,EndDate"},
                {"EnableImageTypes","Primary,Backdrop,Thumb" },
                {"X-Emby-Client", "Emby Web"},
                {"X-Emby-Client-Version", "4.7.13.0"},
                {"MediaTypes","Video"}
            };
                // Paging values are optional, and a null one is simply left out of the query.
                if (startIndex.HasValue)
                    parameters["StartIndex"] = startIndex.Value.ToString();
                if (limit.HasValue)
                    parameters["Limit"] = limit.Value.ToString();
                // Keys and values are joined as written, without URL encoding.
                var query = parameters.Select(kv => $"{kv.Key}={kv.Value}");
                var path = BuildBaseUrl(credentials) + "/zspace/v1/Users/" + credentials.zspace_user_id + "/Items/Resume";
                var url = path + "?" + string.Join("&", query);
                // Header string in Name=Value form carrying the Emby token and the zspace user id.
                var header = $"Authorization=Emby Token=\"{credentials.token}\", UserId=\"{credentials.zspace_user_id}\"";
                var (success, json) = await NetDiskHelper.ValidateDriveAsync(url, header,
                    new AuthenticatedDownloadRequest { Credentials = credentials, RequestPath = url }.Execute
                );
                if (!success || string.IsNullOrEmpty(json))
                {
                    LogService.Log("【章鱼终焉】服务深度扫描: 极限重审判: 节点=" + url);
                    return null;
                }
                // A non-empty body that fails to deserialize also yields null, and the raw JSON is
                // logged.
                var result = Json.ToObjectAsync<EmbyRecord.GetResume_RES>(json);
                if (result == null)//请求正常,但是没有json,那一定是服务器没有返回数据
                {
                    LogService.Log("【章鱼终焉】服务器无法解析响应数据：" + url + ", 响应完整数据" + json);
                    return null;
                }
                return result;
            }
            #endregion
            #region 异步 API：获取不显示播放记录.
            // 获取不显示播放记录. /zspace/v1/Users/{Userid}/Items/{Itemid}/HideFromResume
            public static async Task<EmbyRecord.GetHideFromResume_RES> GetHideFromResumeAsync(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials, string itemId)
            {
                // Hide is fixed to false, and the token and user id travel in the query rather
                // than in an Authorization header. webSessionId carries zspace_user_id directly
                // here, while ReportPlaybackProgressAsync sends a tag built from it.
                Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"Hide","false"},
                {"token", credentials.token},
                {"webSessionId",credentials.zspace_user_id},
                {"service","exten"}
            };
                var query = parameters.Select(kv => $"{kv.Key}={kv.Value}");

                var path = $"{BuildBaseUrl(credentials)}/zspace/v1/Users/{credentials.zspace_user_id}/Items/{itemId}/HideFromResume";
                var url = path + "?" + string.Join("&", query);
                // The header string sets Content-Length to 0 for the POST made through
                // HideFromResumeRequest.SendPost.
                var header = "Content-Length=0";
                var (success, json) = await NetDiskHelper.ValidateDriveAsync(url, header,
                new HideFromResumeRequest { Credentials = credentials, RequestPath = url }.SendPost
                );
                if (!success || string.IsNullOrEmpty(json))
                {
                    // Logs path rather than url, so the token in the query is not written to the
                    // log.
                    LogService.Log("【章鱼终焉】服务鲜血喷溅者模式: 接口无数据响应: URL=" + path);
                    return null;
                }
                var result = Json.ToObjectAsync<EmbyRecord.GetHideFromResume_RES>(json);
                if (result == null)//请求正常,但是没有json,那一定是服务器没有返回数据
                {
                    LogService.Log("【章鱼终焉】服务器无法解析响应数据：" + path + ", 响应完整数据" + json);
                    return null;
                }

                return result;
            }
            #endregion
            #region 异步 API：搜索.
            /// <summary>
            /// Searches video items through the library, recursively, one page at a time. The
            /// search term is URL encoded before it is put into the query.
            /// </summary>
            public static async Task<EmbyRecord.SearchEmbyInfo> SearchAsync(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials, int startIndex, int limit, string searchTerm)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // Paging is always sent; for example, startIndex 40 with limit 20 asks for items
                // 40 through 59.
                parameters["StartIndex"] = startIndex.ToString();
                parameters["Limit"] = limit.ToString();
                parameters["Recursive"] = "true";
                parameters["Fields"] = "BasicSyncInfo,CanDelete,Container,PrimaryImageAspectRatio,ProductionYear";
                parameters["MediaTypes"] = "Video";
                // A null search term becomes an empty string before encoding, so the parameter is
                // always present.
                parameters["SearchTerm"] = Uri.EscapeDataString(searchTerm ?? string.Empty);

                // A null base URL becomes empty, leaving a path-only URL rather than throwing on
                // concatenation.
                var baseUrl = BuildBaseUrl(credentials) ?? string.Empty;
                var query = parameters.Select(kv => $"{kv.Key}={kv.Value}");
                var url = $"{baseUrl}/zspace/v1/Users/{credentials.zspace_user_id}/Items?{string.Join("&", query)}";

                var header = $"Authorization=Emby Token=\"{credentials.token}\", UserId=\"{credentials.zspace_user_id}\"";
                var (success, json) = await NetDiskHelper.ValidateDriveAsync(url, header,
                new AuthenticatedQueryRequest { Credentials = credentials, RequestPath = url }.Execute
                );
                // Failure, an empty body, or JSON that does not deserialize each return null, the
                // same as in GetResumeAsync.
                if (!success || string.IsNullOrEmpty(json))
                {
                    LogService.Log("【章鱼终焉】服务器返回空数据：" + url);
                    return null;
                }
                var result = Json.ToObjectAsync<EmbyRecord.SearchEmbyInfo>(json);
                if (result == null)
                {
                    LogService.Log("【章鱼终焉】服务器无法解析响应数据错误：" + url + ", 响应完整数据" + json);
                    return null;
                }
                return result;
            }
            #endregion



            #region 异步 API：上报播放进度.
            //	--- 上报播放进度. /zspace/v1/Sessions/Playing/Progress
            public static async Task ReportPlaybackProgressAsync(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials, string fallbackSessionId, BigInteger PositionTicks, BigInteger RunTimeTicks, string MediaSourceId, string ItemId)
            {
                // The tag built from zspace_user_id is used three times: as webSessionId in the
                // query, in the header string, and as the request's UserId.
                var userTag = ClientTagBuilder.Build(credentials.zspace_user_id);
                var path = BuildBaseUrl(credentials) + "/zspace/v1/Sessions/Playing/Progress";
                Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"token",credentials.token },
                {"webSessionId",userTag }
            };
                var url = path + "?" + string.Join("&", parameters.Select(kv => $"{kv.Key}={kv.Value}"));

                // Prefers the session id stored on the credentials, and uses the caller's
                // fallbackSessionId only when that one is null or empty.
                var sessionId = !string.IsNullOrEmpty(credentials.zspace_session_id) ? credentials.zspace_session_id : fallbackSessionId;
                // Tick values are passed through unchanged as BigInteger, and EventName is always
                // timeupdate.
                var data = new EmbyRecord.PlaybackProgressInfo
                {
                    PositionTicks = PositionTicks,//断点记忆
                    RunTimeTicks = RunTimeTicks,//进度条长度
                    PlaySessionId = sessionId,
                    MediaSourceId = MediaSourceId,
                    ItemId = ItemId,
                    EventName = "timeupdate"
                };
                var body = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                // Packs the authorization tag and the serialized JSON body into one header string
                // separated by a semicolon; the same body is also set on the request object.
                var header = "X-Emby-Authorization=" + userTag + ";Json=" + body;
                // The result of ValidateDriveAsync is not inspected, so the caller gets no signal
                // of whether the report went through.
                await NetDiskHelper.ValidateDriveAsync(url, header,
                    new AuthenticatedFormPostRequest { Credentials = credentials, Body = body, UserId = userTag, RequestPath = url }.Execute
                );
            }
            #endregion
        }
    }
}
