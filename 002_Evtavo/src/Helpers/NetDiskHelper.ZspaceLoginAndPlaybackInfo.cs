/*
 * Signs in to a media server and works out how to play an item. It fetches the user's
 * configuration, then asks for playback info for each of an item's media sources, sending a fixed
 * direct-play device profile, and turns the returned stream path into an absolute URL on the
 * configured base address. Every request goes through ValidateDriveAsync with a URL, a composed
 * cookie string and a request delegate. Failures are logged and returned as null or empty values
 * rather than thrown. The resume-list and hide-from-resume methods only forward to shared helpers.
 */
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Core;
using Evtavo.Services;
using Newtonsoft.Json;
using static Evtavo.Helpers.NtHelperRecord;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using StringPool = global::Resources.StringPool;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        /// <summary>
        /// Zspace 媒体服务
        /// </summary>
        public partial class ZspaceNetDisk : NetDiskBase
        {
            /// <summary>
            /// 登录并获取用户配置
            /// </summary>
            /// <returns></returns>
            public static async Task<EmbyUserConfigInfo?> ZspaceLogin(GetDriveAllTokens_RES.Zspace_credentials zspaceConfig)
            {
                // When BuildBaseUrl yields null, a pooled fallback string is used as the base
                // instead.
                var domain = BuildBaseUrl(zspaceConfig) ?? StringPool.GetString5();
                // The user id is appended with no check, so an empty zspace_user_id leaves the URL
                // ending in the pooled path segment.
                var url = $"{domain}{StringPool.amy()}{zspaceConfig.zspace_user_id}";
                // The cookie string joins the token and the user id between pooled separators and
                // is passed to ValidateDriveAsync along with the URL.
                var cookie = $"{StringPool.amZ()}{zspaceConfig.token}{StringPool.aOY()}{zspaceConfig.zspace_user_id}{StringPool.Sm()}";
                // The GET is supplied as the Execute method of an AuthenticatedGetRequest that
                // carries the same credentials and URL. ValidateDriveAsync returns a success flag
                // and the response body.
                var (ok, response) = await ValidateDriveAsync(
                    url,
                    cookie,
                    new AuthenticatedGetRequest { Credentials = zspaceConfig, RequestPath = url }.Execute);
                // A failed call and an empty body are handled the same way: the URL is logged and
                // null is returned.
                if (!ok || string.IsNullOrEmpty(response))
                {
                    LogService.Log(StringPool.aqa() + url, StringPool.anE(), StringPool.Sq(), 10393);
                    return null;
                }
                else
                {
                    // The result is used directly, without await, as the deserialized object. Null
                    // means the body did not map to EmbyUserConfigInfo, so the URL and the raw
                    // response are logged.
                    var info = Json.ToObjectAsync<EmbyUserConfigInfo>(response);
                    if (info == null)
                    {
                        LogService.Log(StringPool.ane() + url + StringPool.aNb() + response, StringPool.anE(), StringPool.Sq(), 10400);

                        return null;
                    }
                    else
                    {
                        return info;
                    }
                }
            }
            /// <summary>
            /// 通过item获取播放链接及各媒体源路径
            /// </summary>
            /// <param name="zspaceConfig"></param>
            /// <returns></returns>
            public static async Task<(string paths, string names, string userid, List<(string Name, string Location, string LinkUrl)> source_paths, string percentage)> GetItemPlayUrlAndSubtitles(GetDriveAllTokens_RES.Zspace_credentials zspaceConfig, EmbyRecord.Item item)
            {
                // All outputs start empty, so an item with no resolvable source returns empty
                // strings and an empty list.
                var paths = string.Empty;
                var names = string.Empty;
                var userid = string.Empty;
                var source_paths = new List<(string Name, string Location, string LinkUrl)>();
                var percentage = string.Empty;
                var sources = item.MediaSources;
                foreach (var source in sources)
                {
                    // userid is overwritten on each pass. It ends as the Id of the source that
                    // resolved or, if none did, the Id of the last source tried.
                    userid = source.Id ?? string.Empty;
                    // 获取media链接
                    EmbyRecord.MediaSource resolvedSource;
                    (paths, names, percentage, resolvedSource) = await ResolvePlayUrlAsync(zspaceConfig, source, item);

                    // The loop stops at the first source whose path is non-empty. names and
                    // percentage come from that same call; otherwise they keep the last attempt's
                    // values.
                    if (!string.IsNullOrEmpty(paths))
                    {
                        // Subtitles are collected for the source that ResolvePlayUrlAsync
                        // returned, not for the loop variable.
                        source_paths = GetExternalSubtitleTuples(zspaceConfig, item, resolvedSource);
                        break;
                    }
                }
                return (paths, names, userid, source_paths, percentage);
            }
            /// <summary>
            /// 通过item获取播放链接
            /// </summary>
            /// <param name="zspaceConfig"></param>
            /// <param name="source"></param>
            /// <param name="item"></param>
            /// <returns></returns>
            public static async Task<string> GetMediaSourcePathZspace(GetDriveAllTokens_RES.Zspace_credentials zspaceConfig, EmbyRecord.MediaSource source, EmbyRecord.Item item)
            {
                var PlaybackInfoRes = await GetPlaybackInfoAsync(zspaceConfig, source, item);
                // A null playback result has already been logged inside GetPlaybackInfoAsync, so
                // this only records the failure and returns empty.
                if (PlaybackInfoRes == null)
                {
                    LogService.Log(StringPool.aqB(), StringPool.aje(), StringPool.Sq(), 10141);
                    return string.Empty;
                }
                var directStreamUrl = string.Empty;
                foreach (EmbyRecord.MediaSource mediaSource in PlaybackInfoRes.MediaSources)
                {
                    // xOriginDirectStreamUrl takes priority when it is set. For example, an empty
                    // origin value with DirectStreamUrl "/videos/1/stream" uses the latter. The
                    // first source with either value wins.
                    directStreamUrl = string.IsNullOrEmpty(mediaSource.xOriginDirectStreamUrl) ? mediaSource.DirectStreamUrl : mediaSource.xOriginDirectStreamUrl;
                    if (!string.IsNullOrEmpty(directStreamUrl))
                    {
                        break;
                    }
                }
                if (string.IsNullOrEmpty(directStreamUrl))
                {
                    // With no direct stream anywhere, the remote playback path is returned
                    // unchanged, without the base URL being prepended.
                    var remotePath = GetRemotePlaybackPath(PlaybackInfoRes);
                    if (!string.IsNullOrEmpty(remotePath))
                    {
                        LogService.Log(StringPool.ajE() + remotePath, StringPool.aje(), StringPool.Sq(), 10161);
                        return remotePath;
                    }
                    else
                    {
                        // The whole serialized response is logged so the reason no path came back
                        // can be inspected.
                        LogService.Log(StringPool.ajF() + Json.StringifyAsync(PlaybackInfoRes), StringPool.aje(), StringPool.Sq(), 10164);
                    }
                    return string.Empty;
                }
                // The direct stream URL is relative and is joined onto the configured base
                // address.
                return CombinePath(BuildBaseUrl(zspaceConfig), directStreamUrl);
            }
            /// <summary>
            /// 获取播放信息
            /// </summary>
            /// <param name="mediaSource"></param>
            /// <param name="item"></param>
            /// <returns></returns>
            public static async Task<GetPlaybackInfo_RES?> GetPlaybackInfoAsync(GetDriveAllTokens_RES.Zspace_credentials zspaceConfig, EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
            {
                // This single bitrate value, 50,000,000, fills the request cap and all three
                // bitrate fields of the device profile.
                var MaxStreamingBitrate = 50000000u;
                // The server-specific user id is preferred, with the general user_id as the
                // fallback.
                var _Request_UserId = string.IsNullOrEmpty(zspaceConfig.zspace_user_id) ? zspaceConfig.user_id : zspaceConfig.zspace_user_id;
                var urlParams = new Dictionary<string, string>
                {
                    [StringPool.amq()] = _Request_UserId,
                    [StringPool.amR()] = MaxStreamingBitrate.ToString(),
                };
                // A null media source Id becomes an empty query value, not a missing key.
                urlParams[StringPool.aJJ()] = mediaSource.Id ?? string.Empty;
                urlParams[StringPool.aOx()] = StringPool.GetString9();
                // The source's own ItemId is preferred, falling back to the parent item's Id.
                var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;
                // Keys and values are joined with a pooled separator exactly as they are, with no
                // URL-encoding applied here.
                var queryParamsList = urlParams.Select(kv => kv.Key + StringPool.h() + kv.Value);
                var url = BuildBaseUrl(zspaceConfig) + StringPool.aJG() + itemId + StringPool.amr();
                var _url = url + StringPool.Qa() + string.Join(StringPool.QB(), queryParamsList);
                // The request body turns transcoding off and declares a single direct-play
                // profile, so the server is asked only for direct playback.
                PlaybackInfo_RES _PlaybackInfo_Req = new PlaybackInfo_RES
                {
                    MaxStreamingBitrate = MaxStreamingBitrate,
                    EnableTranscoding = false,
                    DeviceProfile = new PlaybackInfo_RES.DeviceProfileInfo
                    {
                        MaxStreamingBitrate = MaxStreamingBitrate,
                        MaxStaticBitrate = MaxStreamingBitrate,
                        MusicStreamingTranscodingBitrate = MaxStreamingBitrate,
                        DirectPlayProfiles = new List<PlaybackInfo_RES.DirectPlayProfiles> { new PlaybackInfo_RES.DirectPlayProfiles{
                                Container= StringPool.amS(),
                                Type= StringPool.Wz(),
                                VideoCodec= StringPool.ams(),
                                AudioCodec= StringPool.amT()
                            }
                        }
                    }
                };
                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(_PlaybackInfo_Req);
                // Unlike the login cookie, this one also carries the JSON body, so it changes
                // whenever the body changes.
                var cookie = $"{StringPool.amZ()}{zspaceConfig.token}{StringPool.aOY()}{zspaceConfig.zspace_user_id}{StringPool.aOy()}{jsonStr}";
                // The POST is sent through SendPost with the same serialized body that went into
                // the cookie.
                var (ok, response) = await ValidateDriveAsync(
                    _url,
                    cookie,
                    new AuthenticatedPostRequest { Credentials = zspaceConfig, Body = jsonStr, RequestPath = _url }.SendPost);
                if (!ok || string.IsNullOrEmpty(response))
                {

                    // The URL and the request body are logged so the failed call can be
                    // reproduced.
                    LogService.Log(StringPool.aqb() + _url + StringPool.amu() + jsonStr, StringPool.aqC(), StringPool.Sq(), 9955);
                    return null;
                }
                else
                {
                    var info = Json.ToObjectAsync<EmbyRecord.GetPlaybackInfo_RES>(response);
                    if (info == null)
                    {
                        // The response body is logged along with the request when it fails to
                        // deserialize.
                        LogService.Log(StringPool.aqc() + _url + StringPool.amu() + jsonStr + StringPool.amw() + response, StringPool.aqC(), StringPool.Sq(), 9962);
                        return null;
                    }
                    else
                    {
                        // A successful response is logged in full before the parsed object is
                        // returned.
                        LogService.Log(StringPool.aqD() + response, StringPool.aqC(), StringPool.Sq(), 9966);
                        return info;
                    }
                }
            }

            /// <summary>
            /// 获取继续观看列表
            /// </summary>
            /// <param name="zspaceConfig"></param>
            /// <param name="startIndex"></param>
            /// <param name="limit"></param>
            /// <returns></returns>
            public static async Task<GetResume_RES?> GetResumeListAsync(GetDriveAllTokens_RES.Zspace_credentials zspaceConfig, int? startIndex, int? limit)
            {
                // This only forwards the optional paging arguments to GetResumeAsync unchanged.
                return await GetResumeAsync(zspaceConfig, startIndex, limit);
            }
            /// <summary>
            /// 从继续观看中隐藏
            /// </summary>
            /// <param name="zspaceConfig"></param>
            /// <param name="parentItemId"></param>
            /// <returns></returns>
            public static async Task<GetHideFromResume_RES?> HideFromResume(GetDriveAllTokens_RES.Zspace_credentials zspaceConfig, string parentItemId)
            {
                // This only forwards to GetHideFromResumeAsync, which performs the request.
                return await GetHideFromResumeAsync(zspaceConfig, parentItemId);
            }
        }
    }
}
