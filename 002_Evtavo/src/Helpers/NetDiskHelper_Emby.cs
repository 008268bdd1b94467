/*
 * Downloads a remote file into a per-user cache folder and rewrites it as UTF-8, and queries Emby
 * servers for resume lists and playback data. GetMoviesAsync walks every stored Emby credential
 * and merges each server's items, pairing each item with the credential it came from so later
 * calls reach the right server. GetMSAsync takes such a pair and stops at the first media source
 * that yields a play URL, also building that source's external subtitle list.
 * GetMediaSourceListAsync relies on GetPlaybackInfoAsync, which posts a fixed device profile and
 * returns the parsed playback reply or null.
 */
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Microsoft.Windows.ApplicationModel.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        /// <summary>
        /// Emby 网盘
        /// </summary>
        public partial class EmbyNetDisk : NetDiskBase
        {
            /// <summary>
            /// 将远程文件缓存到本地并转换为 UTF-8 编码
            /// </summary>
            /// <param name="suffix">本地文件名</param>
            /// <param name="url">远程文件 URL</param>
            /// <returns>本地文件路径，下载失败时返回空字符串</returns>
            public static async Task<string> CombineUrlAsync(string suffix, string url)
            {
                // The outer try only catches what the inner one does not, such as failures while
                // resolving or creating the folder; those reach the caller as a faulted task
                // instead of an empty string.
                try
                {
                    var localAppDataFolder = global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.LocalApplicationData);
                    var folder = Path.Combine(localAppDataFolder, AppBrandingHelper.BrandTightName());

                    Directory.CreateDirectory(folder);

                    // The suffix is appended straight to the folder with no separator, so it must
                    // start with a separator to land inside the folder; the second path holds the
                    // raw download and the first holds the converted result.
                    var targetPath = $"{folder}{suffix}";
                    var path = $"{folder}{EvtavoConstant.EncodingUTF8AfterPath}{suffix}";

                    // A cached target larger than 200 bytes is returned with no network call; a
                    // target of 200 bytes or less is treated as broken and fetched again.
                    if (File.Exists(targetPath) && new FileInfo(targetPath).Length > 200)
                    {
                        return targetPath;
                    }

                    byte[]? imgData = null;
                    try
                    {
                        using var request = new HttpRequestMessage(HttpMethod.Get, url);

                        var client = new EvtavoHttpClient();
                        client.DefaultRequestHeaders.Clear();

                        // The default headers on this new client make the request look like a
                        // browser page navigation.
                        client.DefaultRequestHeaders.Add(EvtavoConstant.UserAgent, EvtavoConstant.Mozilla50);
                        client.DefaultRequestHeaders.Add(EvtavoConstant.Accept, EvtavoConstant.AcceptValue);
                        client.DefaultRequestHeaders.Add(EvtavoConstant.SecFetchSite, EvtavoConstant.none);

                        client.DefaultRequestHeaders.Add(EvtavoConstant.SecFetchMode, EvtavoConstant.navigate);
                        client.DefaultRequestHeaders.Add(EvtavoConstant.SecFetchUser, EvtavoConstant.EvtavoTrue);

                        client.DefaultRequestHeaders.Add(EvtavoConstant.SecFetchDest, EvtavoConstant.document);

                        client.DefaultRequestHeaders.Add(EvtavoConstant.AcceptEncoding, EvtavoConstant.gzipdeflate);
                        client.DefaultRequestHeaders.Add(EvtavoConstant.AcceptLanguage, EvtavoConstant.zhCNzhq09enUSq05);

                        // A request running past 10 seconds throws, is logged by the inner catch,
                        // and ends in an empty string.
                        client.Timeout = TimeSpan.FromSeconds(10);

                        using var response = await client.SendAsync(request);

                        // A non-success status throws into the inner catch, so HTTP errors give an
                        // empty string rather than a fault.
                        response.EnsureSuccessStatusCode();

                        imgData = await response.Content.ReadAsByteArrayAsync();
                        if (imgData == null)
                        {
                            LogService.Log($"图片|数据为空: {url}");
                            return String.Empty;
                        }
                        // Payloads of 200 bytes or fewer are rejected, the same threshold as the
                        // cache check, so a tiny reply is never written to disk.
                        if (imgData.Length <= 200)
                        {
                            LogService.Log($"图片|链接: {url}\n数据长度异常，不合理: {imgData.Length}");
                            return String.Empty;
                        }

                        // The raw bytes go to the intermediate path first, and the charset
                        // conversion then produces the target file from them.
                        await File.WriteAllBytesAsync(path, imgData);

                        if (File.Exists(path))
                        {
                            FileCharsetConvertHelper.Convert(
                                path,
                                targetPath,
                                global::System.Text.Encoding.UTF8);

                            // If the converted target is 200 bytes or less, control falls through
                            // to the final log and returns empty; the next call fails the cache
                            // check and downloads again.
                            if (new FileInfo(targetPath).Length > 200)
                            {
                                return targetPath;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After logging, execution continues to the second log below, so an
                        // exception produces two log entries.
                        LogService.Log($"加载远程图片失败|{url}\n保存路径:{path}\n{(global::System.Threading.Thread.CurrentThread.ManagedThreadId)}\n原因: {ex.Message}");
                    }

                    LogService.Log($"加载远程图片失败|{url}\n保存路径:{path}\n数据大小不匹配，图片有效性待以后加载时确认.");
                    return String.Empty;
                }
                catch (Exception ex)
                {
                    // Awaiting a task built from the exception rethrows it to the caller.
                    return await Task.FromException<string>(ex);
                }
            }

            /// <summary>
            /// 获取 Emby 凭据及继续观看的影片列表
            /// </summary>
            /// <returns>成功标志、Emby 凭据与影片列表以及影片总数</returns>
            public static async Task<(bool Success, List<(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Ec, EmbyRecord.Item i)>, int ri)> GetMoviesAsync(int? gi, int? gp)
            {
                // Becomes true once any credential gives a non-null resume reply, even one with no
                // items.
                var success = false;
                var result = new List<(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials ec, EmbyRecord.Item item)>();

                int ri = 0;

                var embyCredentials = await GetEmbyCredentialsAsync();

                // A null credential list is treated as empty, which yields (false, empty list, 0).
                foreach (var ec in embyCredentials ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials>())
                {
                    var gres = await LoadResumeVideos(ec, gi, gp);
                    if (gres != null)
                    {
                        success = true;
                        // 将凭据作为第一个值、影片作为第二个值存储到 result 列表中
                        foreach (var item in gres.Items ?? Enumerable.Empty<EmbyRecord.Item>())
                        {
                            result.Add((ec, item));
                        }
                        // The count comes from each server's TotalRecordCount, not from
                        // result.Count; for example, servers reporting 30 and 12 give 42 whatever
                        // number of items each reply actually carried.
                        ri += gres.TotalRecordCount;
                    }
                }

                // The returned list is a copy of result.
                return (success, result.ToList(), ri);
            }


            /// <summary>
            /// 遍历影片的媒体源，取得首个可用的播放链接信息及外挂字幕列表
            /// </summary>
            /// <param name="ec">Emby 凭据（包含 token 和 emby_user_id 等信息）</param>
            /// <param name="i">Emby 影片信息</param>
            /// <returns>播放链接信息、媒体源 ID 及外挂字幕列表</returns>
            public static async Task<(string ms_file, string ms_stream_id, string ms_itemid, List<(string BA, string ms_stream_uri, string ms_stream_name)> m_list, string ms_pc_jjhm)> GetMSAsync(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials ec, EmbyRecord.Item i)
            {
                // Every output starts empty, so when no source works the caller gets empty strings
                // and an empty subtitle list.
                string ms_itemid = string.Empty;
                var ms_pc_jjhm = string.Empty;
                var m_list = new List<(string BA, string ms_stream_uri, string ms_stream_name)>();
                string ms_file = string.Empty;
                string ms_stream_id = string.Empty;

                // 遍历 EmbyRecord.Item 里的 MediaSources
                foreach (var ms in i.MediaSources)
                {

                    // Overwritten on each pass, so when no source works this holds the last
                    // source's Id rather than an empty string.
                    ms_itemid = ms.Id ?? string.Empty;

                    // The three parts are copied as they are; an empty first part marks the source
                    // as unusable and moves on to the next one.
                    var mslex = await GetPlayUrlPartsAsync(ec, ms, i);
                    ms_file = mslex.Item1;
                    ms_stream_id = mslex.Item2;
                    ms_pc_jjhm = mslex.Item3;
                    if (String.IsNullOrEmpty(ms_file))
                    {
                        continue;
                    }

                    // 记录
                    m_list = BuildExternalSubtitleTracks(ec, i, ms);

                    // Subtitles are built only for the chosen source, and the loop stops so later
                    // sources are never queried.
                    break;
                }

                return (ms_file, ms_stream_id, ms_itemid, m_list, ms_pc_jjhm);
            }

            /// <summary>
            /// 获取 Emby 的播放信息，并从 MediaSources 中选取 DirectStreamUrl。
            /// 如果 DirectStreamUrl 为空，则改用播放信息中的远程播放路径。
            /// </summary>
            /// <param name="ec">Emby 凭据（包含 token 和 emby_user_id 等信息）</param>
            /// <param name="ms">媒体源</param>
            /// <param name="i">影片信息，媒体源未提供 ItemId 时使用其 Id</param>
            /// <returns>播放链接字符串，成功时返回影片播放 URL；失败时返回空字符串</returns>
            public static async Task<string> GetMediaSourceListAsync(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials ec, EmbyRecord.MediaSource ms, EmbyRecord.Item i)
            {
                var plres = await GetPlaybackInfoAsync(ec, ms, i);
                if (plres == null)
                {
                    // A missing playback reply is logged and reported as an empty string.
                    LogService.Log(EvtavoConstant.Error2A);
                    return string.Empty;
                }

                // 取用有效地址
                string DirectStreamUrl = string.Empty;
                // For each source the origin URL wins over the plain direct URL, and the first
                // non-empty result ends the loop; for example, if source A has both empty and
                // source B has only DirectStreamUrl, B's DirectStreamUrl is used.
                foreach (var diso in plres.MediaSources)
                {
                    // 优先使用 xOriginDirectStreamUrl
                    DirectStreamUrl = string.IsNullOrEmpty(diso.xOriginDirectStreamUrl) ? diso.DirectStreamUrl : diso.xOriginDirectStreamUrl;
                    if (!string.IsNullOrEmpty(DirectStreamUrl))
                    {
                        break;
                    }
                }

                if (string.IsNullOrEmpty(DirectStreamUrl))
                {
                    // The fallback path is returned as it is, without being joined to the server
                    // base URL.
                    var TranscodingUrl = GetRemotePlaybackPath(plres);
                    if (!string.IsNullOrEmpty(TranscodingUrl))
                    {
                        LogService.Log(EvtavoConstant.mscpj + TranscodingUrl);
                        return TranscodingUrl;
                    }
                    else
                    {
                        LogService.Log(EvtavoConstant.mszw + Json.StringifyAsync(plres));
                        return string.Empty;
                    }
                }

                // The direct stream URL is relative, so it is joined onto the server base built
                // from the credential.
                return CombinePath(BuildBaseUrl(ec), DirectStreamUrl);
            }
            /// <summary>
            /// 向 Emby 请求指定媒体源的播放信息
            /// </summary>
            /// <param name="ec">Emby 凭据（包含 token 和 emby_user_id 等信息）</param>
            /// <param name="ms">媒体源</param>
            /// <param name="i">影片信息，媒体源未提供 ItemId 时使用其 Id</param>
            /// <returns>播放信息，失败时返回 null</returns>
            public static async Task<EmbyRecord.GetPlaybackInfo_RES?> GetPlaybackInfoAsync(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials ec, EmbyRecord.MediaSource ms, EmbyRecord.Item i)
            {
                // 最大码率
                uint _vl = 50000000;

                // 构造请求 URI
                var queryParams = new Dictionary<string, string>
                {
                    { "UserId", string.IsNullOrEmpty(ec.emby_user_id) ? ec.user_id : ec.emby_user_id },
                    { "MaxStreamingBitrate", _vl.ToString() },
                    { "MediaSourceId", ms.Id ?? string.Empty},
                    { "api_key", ec.token }
                };
                // The item id comes from the media source when set, else from the item; the
                // query's UserId likewise prefers emby_user_id over user_id.
                var ms_item_id = string.IsNullOrEmpty(ms.ItemId) ? i.Id : ms.ItemId;
                // Each pair becomes key=value joined by &, with values inserted exactly as they
                // are.
                var queryString = string.Join("&", queryParams.Select(kvp => $"{kvp.Key}={kvp.Value}"));
                var uri = $"{BuildBaseUrl(ec)}{EvtavoConstant.Items}{ms_item_id}{EvtavoConstant.PlaybackInfo}";
                var fullUri = $"{uri}?{queryString}";

                // 构造 POST body
                var playbackInfo = new EmbyRecord.PlaybackInfo_RES
                {
                    MaxStreamingBitrate = _vl,
                    EnableTranscoding = false,
                    DeviceProfile = new EmbyRecord.PlaybackInfo_RES.DeviceProfileInfo
                    {
                        MaxStreamingBitrate = _vl,
                        MaxStaticBitrate = _vl,
                        MusicStreamingTranscodingBitrate = _vl,
                        DirectPlayProfiles = new()
                        {
                            new()
                            {
                                // A single direct-play profile built from constants is sent, with
                                // transcoding off and every bitrate field set to the same
                                // 50,000,000 cap.
                                Container = EvtavoConstant.strm,
                                Type = EvtavoConstant.Video,
                                VideoCodec = EvtavoConstant.mp4,
                                AudioCodec = EvtavoConstant.ALAC
                            }
                        }
                    }
                };
                // The same serialized body is used for the POST, inside the request key and in the
                // failure logs.
                var postData = JsonConvert.SerializeObject(playbackInfo);

                var userId = global::App.Callbacks.ClientTagBuilder.Build(ec.emby_user_id);
                // The key combines the token, the built user tag and the body; it is passed with
                // the URI and a lambda that creates a fresh client and performs the POST whenever
                // invoked.
                var requestKey = $"{EvtavoConstant.Token}{ec.token}{EvtavoConstant.UserId}{userId} \n{postData}";
                var (ys, zd) = await ValidateDriveAsync(fullUri, requestKey, () =>
                {
                    var client = new EvtavoHttpClient();
                    var content = new StringContent(postData, global::System.Text.Encoding.UTF8, "application/json");
                    return client.PostAsync(fullUri, content);
                });
                // A false flag or an empty reply body is logged with the URI and body, and
                // reported as null.
                if (!ys || String.IsNullOrEmpty(zd))
                {
                    LogService.Log($"GetDirectStreamUrl调用失败: {uri} \n{JsonConvert.SerializeObject(playbackInfo)}");
                    return null;
                }

                // The reply is parsed into playback info; a null result is logged with the raw
                // reply and reported as null.
                var plres = Json.ToObjectAsync<EmbyRecord.GetPlaybackInfo_RES>(zd);
                if (plres == null)
                {
                    LogService.Log($"SafeJsonDeserialize有问题。{uri} \n{JsonConvert.SerializeObject(playbackInfo)}\n结果{zd}");
                    return null;
                }

                // On success the raw reply is logged before the parsed object is returned.
                LogService.Log(EvtavoConstant.CPbase + zd);

                return plres;
            }
        }
    }
}
