/*
 * Collects subtitle candidates and asks a matching service which of them fit a video, and also
 * holds a rate-limited text request helper. FetchTextAsync serializes POST requests through a
 * shared lock and spaces them by a minimum interval using the shared last-request time.
 * MatchSubtitlesAsync sends only candidates still at the Other level, raises the ones the service
 * reports to ServerBest or ServerList, and then removes every candidate left at Other. On a failed
 * or empty service reply, all Other candidates are dropped, while an exception leaves the list
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.Utils;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.Windows.AppNotifications.Builder;
using Newtonsoft.Json;
using Resources;
using SharpCompress.Common;
using Ude;

namespace Evtavo.Helpers
{
    //下载工具类
    public partial class NetDiskHelper
    {
        private partial class NetDiskClient : NetDiskBase
        {
            /// <summary>
            /// Callers get the response body, or an empty string for any non-OK status, so an empty
            /// result cannot tell a failed call from an empty body.
            /// </summary>
            private static async Task<string> FetchTextAsync(HttpClient client, string body)
            {
                //TPS限制
                await requestLock.WaitAsync();
                try
                {
                    // The gap is measured while holding the lock, so concurrent callers are queued
                    // and each waits until requestIntervalMs has passed since the previous
                    // response.
                    TimeSpan interval = DateTimeOffset.Now - lastRequestTime;
                    TimeSpan gapTime = TimeSpan.FromMilliseconds(requestIntervalMs);
                    if (interval < gapTime)
                    {
                        await Task.Delay(gapTime - interval);
                    }
                    StringContent httpContent = new StringContent(StringPool.aPN() + body);
                    httpContent.Headers.ContentType = new MediaTypeHeaderValue(StringPool.aEv());
                    HttpResponseMessage responseMessage = await client.PostAsync(StringPool.aPn(), httpContent);
                    // The timestamp is set after the response arrives, so the interval counts from
                    // the end of one request to the start of the next.
                    lastRequestTime = DateTimeOffset.Now;
                    if (responseMessage.StatusCode != HttpStatusCode.OK)
                    {
                        LogService.Log($"{StringPool.apO()}{responseMessage.StatusCode}", StringPool.apo(), StringPool.Sq(), 8942);
                        return string.Empty;
                    }
                    return await responseMessage.Content.ReadAsStringAsync();
                }
                finally
                {
                    //释放速率限制
                    requestLock.Release();
                }
            }
        }

        private partial class AsyncOperations : NetDiskBase
        {
            private static readonly int DefaultLimit = 5;

            /// <summary>
            /// 获取网盘名称
            /// </summary>
            /// <returns></returns>
            public override string GetNetDiskShowName()
            {
                return StringPool.ajc();
            }

            public override string GetVideoOriginalPlatformForDataReport()
            {
                return StringPool.ajD();
            }

            /// <summary>
            /// M123查询字幕列表匹配等级
            /// </summary>
            /// <param name="subtitles"></param>
            /// <param name="videoPath"></param>
            /// <param name="playRelatedInfo"></param>
            /// <returns></returns>
            private static async Task MatchSubtitlesAsync(List<SubtitleCandidate> subtitles, string videoPath, PlayRelatedInfo playRelatedInfo)
            {
                // 过滤掉已经匹配过的字幕（通过数据库匹配）
                List<SubtitleCandidate> unmatchedSubtitles = subtitles.Where(s => s.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other).ToList();
                // Returning here skips the network call and leaves candidates that were already
                // matched untouched.
                if (unmatchedSubtitles.Count == 0)
                    return;

                try
                {
                    int separatorIndex = videoPath.LastIndexOf('/');
                    // The directory is everything before the last '/', so it drops the video file
                    // name and keeps the rest of the path.
                    string directory = separatorIndex >= 0 ? videoPath.Substring(0, separatorIndex) : StringPool.GetString5();

                    string BuildFilePath(SubtitleCandidate item)
                    {
                        // When the directory is null or empty, the bare file name is used as the
                        // path, so the keys stay the same as the paths sent in the request.
                        if (!string.IsNullOrEmpty(directory))
                        {
                            return directory + StringPool.Qe() + item.FileName;
                        }
                        return item.FileName;
                    }

                    // 构建路径到字幕项的字典（快速查找）
                    Dictionary<string, SubtitleCandidate> nameToSubtitleMap = new Dictionary<string, SubtitleCandidate>();
                    foreach (SubtitleCandidate item in unmatchedSubtitles)
                    {
                        string path = BuildFilePath(item);
                        // Candidates that build the same path keep only the first one in the map,
                        // so a later duplicate can never be promoted and is removed at the end.
                        if (!nameToSubtitleMap.ContainsKey(path))
                        {
                            nameToSubtitleMap[path] = item;
                        }
                    }

                    // 构造匹配请求（只发送未匹配的字幕）
                    SubtitleMatch_REQ req = new SubtitleMatch_REQ
                    {
                        video_path = videoPath,
                        media_type = (int)playRelatedInfo.MediaType,
                        tmdb_id = string.IsNullOrEmpty(playRelatedInfo.TmdbId) ? null : playRelatedInfo.TmdbId,
                        season_index = playRelatedInfo.SeasonIndex > 0 ? playRelatedInfo.SeasonIndex : null,
                        episode_index = playRelatedInfo.EpisodeIndex > 0 ? playRelatedInfo.EpisodeIndex : null,
                        subtitle_path_list = unmatchedSubtitles.Select(item => new SubtitleMatchFileItem
                        {
                            file_path = BuildFilePath(item),
                            download_url = item.DownloadUri?.ToString()
                        }).ToList()
                    };

                    // 调用匹配接口
                    SubtitleMatch_RES? result = await NtHelper.Query_SubtitleMatch(req);
                    
                    // A null result also enters this branch, because null compared with 0 is not
                    // equal, and the || short-circuits before result.data is read.
                    if (result?.code != 0 || result.data == null)
                    {
                        LogService.Log($"{StringPool.apP()}{result?.code}{StringPool.aKv()}{result?.message}{StringPool.aKW()}{unmatchedSubtitles.Count}{StringPool.aKw()}", StringPool.app(), StringPool.Sq(), 9359);
                        // 匹配失败或未命中任何最佳字幕，删除所有未匹配到的字幕
                        subtitles.RemoveAll(s => s.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                        return;
                    }

                    // 获取最佳匹配字幕路径
                    string? bestMatchedPath = result.data.best_match?.file_path;
                    
                    // 处理最佳匹配字幕 -- 匹配到最佳字幕则将当前字幕项匹配等级提升为（MatchLevel.ServerBest）
                    if (!string.IsNullOrEmpty(bestMatchedPath) && 
                        nameToSubtitleMap.TryGetValue(bestMatchedPath, out SubtitleCandidate? bestSubtitle))
                    {
                        // The best match is promoted before the list loop, and the loop only
                        // changes candidates still at Other, so ServerBest is never lowered to
                        // ServerList.
                        bestSubtitle.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;
                    }
                    
                    // 处理其他匹配字幕 -- 匹配到其他字幕则将当前字幕项匹配等级提升为（MatchLevel.ServerList）
                    foreach (SubtitleMatchFileResult match in result.data.match_list ?? Enumerable.Empty<SubtitleMatchFileResult>())
                    {
                        // Example: with candidates A, B and C, best_match B and match_list [B, C],
                        // B becomes ServerBest, C becomes ServerList, and A is removed, giving
                        // removedCount 1.
                        if (!string.IsNullOrEmpty(match.file_path) 
                            && match.file_path != bestMatchedPath
                            && nameToSubtitleMap.TryGetValue(match.file_path, out SubtitleCandidate? subtitle) 
                            && subtitle.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                        {
                            subtitle.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;
                        }
                    }
                    
                    // 后处理：删除未匹配到的字幕（只保留有匹配等级的字幕）
                    int removedCount = subtitles.RemoveAll(s => s.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                    
                    LogService.Log($"{StringPool.apQ()}{removedCount}{StringPool.aKw()}", StringPool.app(), StringPool.Sq(), 9384);

                    // 清空该局部变量引用，方便 GC
                    nameToSubtitleMap = null;
                }
                catch (Exception ex)
                {
                    // Because the exception is caught after logging, the caller's list keeps any
                    // Other candidates that were not yet removed.
                    LogService.Log($"{StringPool.apq()}{ex.Message}", StringPool.app(), StringPool.Sq(), 9388);
                }
            }

            /// <summary>
            /// Level is compared against Other to decide which candidates are sent for server
            /// matching and which are removed afterward.
            /// </summary>
            private class SubtitleCandidate
            {
                public string FileName;
                public Uri DownloadUri;
                public PlayRelatedInfo.ExternalSubtitle.MatchLevel Level;
            }
        }
    }
}
