/*
 * Prepares network-disk (WebDAV) playback. It resolves the file's HTTP URL, collects subtitle
 * candidates, and caches each subtitle locally as UTF-8 before building the MediaViewModel with
 * player options and a URL refresher. MatchSubtitlesAsync sends candidates still at level Other to
 * a server-side matcher. Through shared SubtitleCandidate references it promotes them to
 * ServerBest or ServerList and drops the rest. DownloadSubtitleAsync resolves per-account
 * credentials for each download. GetNetDiskUserNameAsync picks a display name from the drive token
 * credentials.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Evtavo.Converters.Extra;
using Evtavo.Core.Helpers;
using Evtavo.Core.Services;
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Constants;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        private partial class NetDiskService : NetDiskBase
        {
            /// <summary>
            /// Delegates straight to LoadPlayContentAsync, so the returned tuple is the override's
            /// result.
            /// </summary>
            public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo) => await LoadPlayContentAsync(playInfo);

            /// <summary>
            /// 加载播放内容（
            /// 内容本地缓存 + 网盘弹幕本地缓存
            /// ）
            /// </summary>
            /// <returns></returns>
            private async static Task<(bool isSuccess, string message, MediaViewModel mediaViewModel)> LoadPlayContentAsync(PlayRelatedInfo playInfo)
            {
                //获取网盘文件 Http URL
                var (hostUrl, message) = await ResolveFileUrlAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id, playInfo.Base_File_Info.drive_path_info.file_path);
                // A null URL ends the load: the failure is reported and logged, and the tuple
                // carries false and a null view model, so callers must check the bool first.
                if (hostUrl is null)
                {
                    DataReportHelper.SendPlayFailEvent(
                        (int)playInfo.MediaType,
                        playInfo.Base_File_Info.drive_path_info.drive_type,
                        FEH_ErrorCode.OpenFileFailed,
                        FEH_ErrorCode.GetLinkFailed_Prefix + message);
                    LogService.Log(FEH_ErrorCode.GetLinkFailed_NullUrl_Prefix + message, FEH_ErrorCode.GetFileHttpUrl, FEH_CurrentFilePath.GetCurrentFilePath(), 1714);
                    return (false, message, null!);
                }

                LogService.Log(FEH_ErrorCode.GetLinkSuccess_Prefix + hostUrl.OriginalString, FEH_ErrorCode.GetFileHttpUrl, FEH_CurrentFilePath.GetCurrentFilePath(), 1717);

                List<SubtitleCandidate> subtitleCandidates;
                // Only FileLoadException and FileNotFoundException are caught here; others
                // propagate out of LoadPlayContentAsync. A caught one stops the loop, keeping
                // subtitles already added, and playback setup continues without the rest.
                try
                {
                    subtitleCandidates = await SearchSubtitlesAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id, playInfo.Base_File_Info.drive_path_info.file_path, playInfo);
                    // Candidates are processed in ascending numeric Level order, so
                    // ExternalSubtitles receives them in that order.
                    foreach (var item in subtitleCandidates.OrderBy(x => (int)x.Level))
                    {
                        // The cache name is file_id concatenated with the candidate name, e.g.
                        // "abc" + "ep1.srt" gives "abcep1.srt". A failed download returns an empty
                        // string, yet the subtitle is still added with that empty local path.
                        string subtitleLocalPath = await DownloadSubtitleAsync(item.Url.OriginalString, playInfo.Base_File_Info.drive_path_info.file_id + item.Name, playInfo.Base_File_Info.drive_path_info.drive_user_id);
                        playInfo.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(item.Name, item.Url, subtitleLocalPath, item.Level));
                        var message1 = $"弹幕信息：{playInfo.PlayerTitle} : {item.Name}-匹配级别:{item.Level}-{item.Url.OriginalString}-{subtitleLocalPath}";
                        LogService.Log(message1, FEH_ErrorCode.GetFileHttpUrl, FEH_CurrentFilePath.GetCurrentFilePath(), 1727);
                    }
                }
                catch (Exception ex) when (ex is FileLoadException || ex is FileNotFoundException)
                {
                    var message1 = "网盘弹幕路径" + ex.Message;
                    LogService.Log(message1, FEH_ErrorCode.GetFileHttpUrl, FEH_CurrentFilePath.GetCurrentFilePath(), 1733);
                }

                //加载本地缓存
                var mediaViewModel = MainWindowManager.CreateMediaViewModel(hostUrl, playInfo);
                // The player option set is chosen by whether the resolved host contains the
                // configured suffix.
                mediaViewModel.SetOptions(hostUrl.Host.Contains(FEH_NetDiskConfig.ExifToolEndpointSuffix) ? FEH_NetDiskConfig.NetDiskPlayerOption : FEH_NetDiskConfig.NetDiskPlayerOption2);
                // The refresher re-resolves the source URL from the same user id and path each
                // time it is invoked, rather than reusing hostUrl.
                mediaViewModel.UrlRefresher = () => GetSourceFileUrl(playInfo.Base_File_Info.drive_path_info.drive_user_id, playInfo.Base_File_Info.drive_path_info.file_path);
                return (true, string.Empty, mediaViewModel);
            }

            /// <summary>
            /// 对未匹配的字幕候选进行服务端智能匹配，并移除仍未匹配的字幕
            /// </summary>
            /// <param name="candidates">字幕候选列表</param>
            /// <param name="webdavPath">视频路径</param>
            /// <param name="playInfo">播放元信息</param>
            /// <returns></returns>
            private async static Task MatchSubtitlesAsync(List<SubtitleCandidate> candidates, string webdavPath, PlayRelatedInfo playInfo)
            {
                // Only Level Other candidates are sent for matching; candidates already at another
                // level are left as they are.
                var otherCandidates = candidates.Where(x => x.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other).ToList();
                if (otherCandidates.Count == 0)
                    return;

                try
                {
                    // The directory is everything before the last '/'. For example,
                    // "/movies/a.mkv" gives "/movies" and "a.mkv" gives "/", while "/a.mkv" gives
                    // an empty string.
                    var dirPath = webdavPath.LastIndexOf('/') >= 0 ? webdavPath[..webdavPath.LastIndexOf('/')] : "/";

                    // 以相对路径为 key，保持引用稳定
                    var objByRelKey = new Dictionary<string, SubtitleCandidate>();
                    // When two candidates share a relative path, the first one keeps the key. The
                    // objects stored here are the same ones held in candidates, so level changes
                    // made through the server reply show up in the caller's list.
                    foreach (var item in otherCandidates)
                    {
                        var rel = BuildRelativePath(item, dirPath);
                        if (!objByRelKey.ContainsKey(rel))
                            objByRelKey[rel] = item;
                    }

                    // An empty TmdbId and non-positive season or episode indexes become null. The
                    // path list is built from otherCandidates, so duplicate relative paths are all
                    // sent.
                    var req = new SubtitleMatch_REQ
                    {
                        video_path = webdavPath,
                        media_type = (int)playInfo.MediaType,
                        tmdb_id = string.IsNullOrEmpty(playInfo.TmdbId) ? null : playInfo.TmdbId,
                        season_index = playInfo.SeasonIndex > 0 ? playInfo.SeasonIndex : null,
                        episode_index = playInfo.EpisodeIndex > 0 ? playInfo.EpisodeIndex : null,
                        subtitle_path_list = otherCandidates.Select(item => new SubtitleMatchFileItem
                        {
                            file_path = BuildRelativePath(item, dirPath),
                            original_file_name = Path.GetFileName(item.Name ?? "")
                        }).ToList()
                    };

                    var matchRes = await NtHelper.Query_SubtitleMatch(req);
                    // A null reply, a non-zero code or null data drops every Other candidate, so
                    // no unmatched subtitle survives a failed match.
                    if (matchRes?.code != 0 || matchRes.data == null)
                    {
                        LogService.Log(
                            $"字幕匹配响应异常，code={matchRes?.code}, message={matchRes?.message}, 这里使用原始字幕接口数据，字幕优先级不会可用: subtitleCount={otherCandidates.Count}",
                            FEH_ErrorCode.GetLocalAllDanmu,
                            FEH_CurrentFilePath.GetCurrentFilePath(),
                            2104);
                        candidates.RemoveAll(x => x.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                        return;
                    }

                    // The server's best path is looked up by the same relative key used in the
                    // request, and a hit is promoted to ServerBest.
                    var bestMatchPath = matchRes.data.best_match?.file_path;
                    if (!string.IsNullOrEmpty(bestMatchPath) && objByRelKey.TryGetValue(bestMatchPath, out var bestMatchObj))
                    {
                        bestMatchObj.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;
                    }

                    // Listed paths become ServerList only if they differ from the best path and
                    // are still Other, so a best match is never demoted.
                    foreach (var matchedItem in matchRes.data.match_list ?? Enumerable.Empty<SubtitleMatchFileResult>())
                    {
                        if (!string.IsNullOrEmpty(matchedItem.file_path) &&
                            matchedItem.file_path != bestMatchPath &&
                            objByRelKey.TryGetValue(matchedItem.file_path, out var matchedObj) &&
                            matchedObj.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                        {
                            matchedObj.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;
                        }
                    }

                    // 过滤 Other 级字幕，只保留匹配相关的
                    var removed = candidates.RemoveAll(x => x.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                    // For example, 5 Other candidates with 1 best and 2 listed leave removed = 2.
                    LogService.Log($"字幕智能匹配完成, strongMatch=true, removedOther={removed}", FEH_ErrorCode.GetLocalAllDanmu, FEH_CurrentFilePath.GetCurrentFilePath(), 2129);
                }
                catch (Exception ex)
                {
                    // If an exception occurs, levels already changed stay changed, and any Other
                    // candidates not yet removed remain in the list.
                    LogService.Log("GetCacheAllUseableDanmuSource Exception" + ex.Message, FEH_ErrorCode.GetLocalAllDanmu, FEH_CurrentFilePath.GetCurrentFilePath(), 2133);
                }
            }

            /// <summary>
            /// Strips dirPath from the candidate name. For example, "/movies/subs/a.srt" with
            /// "/movies" gives "subs/a.srt". If the name does not start with dirPath, or dirPath is
            /// empty, only the file name is used.
            /// </summary>
            private static string BuildRelativePath(SubtitleCandidate item, string dirPath)
            {
                var filePath = item.Name ?? "";
                if (!string.IsNullOrEmpty(dirPath) && filePath.StartsWith(dirPath))
                    return filePath.Substring(dirPath.Length).TrimStart('/');

                return Path.GetFileName(filePath);
            }

            /// <summary>
            /// 下载网盘字幕到本地缓存（已缓存则直接返回）
            /// </summary>
            /// <param name="url">字幕地址</param>
            /// <param name="fileName">缓存文件名</param>
            /// <param name="account">网盘账号ID</param>
            /// <returns>本地路径，失败返回空字符串</returns>
            private async static Task<string> DownloadSubtitleAsync(string url, string fileName, string account)
            {
                // The file paths are built by plain concatenation, so no separator is inserted
                // between cacheDir and fileName. The temp path differs only by the configured
                // prefix.
                var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var cacheDir = Path.Combine(appDataPath, FEH_NetDiskConfig.SubtitleCacheFolder);
                Directory.CreateDirectory(cacheDir);
                var cachePath = string.Concat(cacheDir, fileName);
                var localPath = string.Concat(cacheDir, FEH_NetDiskConfig.SubtitleTempFilePrefix, fileName);
                // A cached file counts only if it is larger than 200 bytes; a smaller file is
                // downloaded again and overwritten.
                if (File.Exists(cachePath) && new FileInfo(cachePath).Length > 200L)
                    return cachePath;

                try
                {
                    // A new client with the account's credentials and a fixed header set is built
                    // for each download.
                    var (userName, password) = await ResolveCredentialsAsync(account);
                    var client = new EvtavoHttpClient(new HttpClientHandler
                    {
                        Credentials = new NetworkCredential { UserName = userName, Password = password }
                    });
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName1, FEH_NetDiskConfig.WebdavHeaderValue1);
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName2, FEH_NetDiskConfig.WebdavHeaderValue2);
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName3, FEH_NetDiskConfig.WebdavHeaderValue3);
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName4, FEH_NetDiskConfig.WebdavHeaderValue4);
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName5, FEH_NetDiskConfig.WebdavHeaderValue5);
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName6, FEH_NetDiskConfig.WebdavHeaderValue6);
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName7, FEH_NetDiskConfig.WebdavHeaderValue7);
                    client.DefaultRequestHeaders.Add(FEH_NetDiskConfig.WebdavHeaderName8, FEH_NetDiskConfig.WebdavHeaderValue8);
                    client.Timeout = TimeSpan.FromSeconds(EvtavoConst.DownloadTimeoutSeconds);

                    using var request = new HttpRequestMessage(HttpMethod.Get, url);
                    var response = await client.SendAsync(request);
                    // A non-success status throws, which is caught below, logged, and leads to an
                    // empty result.
                    response.EnsureSuccessStatusCode();
                    var bytes = await response.Content.ReadAsByteArrayAsync();
                    // The raw bytes go to the temp path, and the converter writes the UTF-8 copy
                    // to cachePath. The result is accepted only if that copy is over 200 bytes;
                    // otherwise control falls through to the failure log.
                    await File.WriteAllBytesAsync(localPath, bytes);
                    if (File.Exists(localPath))
                    {
                        FileCharsetConvertHelper.Convert(localPath, cachePath, Encoding.UTF8);
                        var fileInfo = new FileInfo(cachePath);
                        if (fileInfo.Length > 200L)
                            return cachePath;
                    }
                }
                catch (Exception ex)
                {
                    LogService.Log(
                        $"{FEH_ErrorCode.CacheSubtitle_UrlPrefix}{url}{FEH_ErrorCode.CacheSubtitle_LocalPath}{localPath}{FEH_ErrorCode.CacheSubtitle_ThreadId}{Thread.CurrentThread.ManagedThreadId}{FEH_ErrorCode.CacheSubtitle_Error}{ex?.Message}",
                        FEH_ErrorCode.CacheSubtitle,
                        FEH_CurrentFilePath.GetCurrentFilePath(),
                        2199);
                }

                LogService.Log(
                    $"{FEH_ErrorCode.CacheSubtitle_UrlPrefix}{url}{FEH_ErrorCode.CacheSubtitle_LocalPath}{localPath}{FEH_ErrorCode.CacheSubtitle_FailSuffix}",
                    FEH_ErrorCode.CacheSubtitle,
                    FEH_CurrentFilePath.GetCurrentFilePath(),
                    2201);
                // An empty string signals failure to the caller.
                return string.Empty;
            }

            /// <summary>
            /// 获取网盘用户名，获取失败则返回默认值
            /// </summary>
            /// <returns></returns>
            public override async Task<string> GetNetDiskUserNameAsync(string userId)
            {
                // "/" is returned when no credential matches userId or the token query yields
                // nothing.
                string defaultUserName = "/";

                // A null reply, null data or null credential list at any step becomes an empty
                // list.
                var userRes = (await NetDiskHelper.GetDriveTokensAsync())?.data?.webdav_credentials ?? [];
                foreach (var item in userRes)
                {
                    if (item.user_id == userId)
                    {
                        // For the first matching entry, the name is nick_name, then username, then
                        // user_id, and finally the userId argument, taking the first non-empty
                        // one.
                        defaultUserName = !string.IsNullOrEmpty(item?.nick_name) ? item.nick_name :
                                          !string.IsNullOrEmpty(item?.username) ? item.username :
                                          !string.IsNullOrEmpty(item?.user_id) ? item.user_id : userId;
                        break;
                    }
                }

                return defaultUserName;
            }

            /// <summary>
            /// Level is a mutable field, so MatchSubtitlesAsync can reclassify candidates in place
            /// through its dictionary.
            /// </summary>
            private class SubtitleCandidate
            {
                public string Name;
                public Uri Url;
                public PlayRelatedInfo.ExternalSubtitle.MatchLevel Level;
            }
        }
    }
}
