/*
 * Finds subtitle files next to a video in a cloud-drive listing and decides which of them to keep.
 * WalkItemAsync takes one listed file and keeps it only if it has a subtitle extension. It grades
 * the file's name against a reference name, gets a download URL through two API calls, and adds a
 * candidate to the shared Matches list while holding Lock. MatchSubtitlesAsync takes a list of
 * such candidates and sends those graded Other to a subtitle-match service. It promotes the ones
 * the service names and removes the rest from the caller's list in place.
 */
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Newtonsoft.Json.Linq;
namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    private partial class NetDiskClient : NetDiskBase
    {
        private sealed partial class DirectoryWalker
        {
            /// <summary>
            /// Handles one listing entry. Every failure path returns without adding a match, mostly
            /// after logging the raw response.
            /// </summary>
            internal async Task WalkItemAsync(M115_DirFileList_REP.items_ pFileInfo)
            {
                var pFileName = pFileInfo.FileName;
                var pFileExtension = Path.GetExtension(pFileName);
                var pFileNameWithoutExt = Path.GetFileNameWithoutExtension(pFileName);
                // Names such as ".srt" (empty name part) or "readme" (no extension) are skipped
                // before any request is made.
                if (string.IsNullOrEmpty(pFileExtension) || string.IsNullOrEmpty(pFileNameWithoutExt))
                    return;
                var pSubtitleExtList = new[]
                {
                    NtWords.SubtitleExt_Srt,
                    NtWords.SubtitleExt_Ass,
                    NtWords.SubtitleExt_Ssa
                };
                // Path.GetExtension keeps the leading dot and the value is lowercased, so the
                // constants must be in that form to match.
                if (!pSubtitleExtList.Contains(pFileExtension.ToLower()))
                    return;

                PlayRelatedInfo.ExternalSubtitle.MatchLevel pMatchLevel;
                // The reference name is FolderId without its extension, compared ignoring case.
                // Example: with reference "Movie", "movie" gives ExactName, "Movie.en" gives
                // PrefixName and "Film" gives Other. An empty reference makes every name a prefix
                // match, because StartsWith("") is true.
                var pVideoFileNameWithoutExt = Path.GetFileNameWithoutExtension(FolderId);
                if (pFileNameWithoutExt.Equals(pVideoFileNameWithoutExt, StringComparison.CurrentCultureIgnoreCase))
                    pMatchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;
                else if (pFileNameWithoutExt.StartsWith(pVideoFileNameWithoutExt, StringComparison.CurrentCultureIgnoreCase))
                    pMatchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;
                else
                    pMatchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;

                // The single file-id argument becomes path + _QM + "key=value"; _ST would only
                // join further pairs.
                Dictionary<string, string> pFormData = new()
                {
                    [NtWords.M115Api_File_Args] = pFileInfo.FileId
                };
                var pFormDataList = pFormData.Select(p => $"{p.Key}={p.Value}");
                var pPath = NtWords.Api_115_GetFileInfo;
                var pApiUrl = $"{pPath}{NtWords._QM}{string.Join(NtWords._ST, pFormDataList)}";
                // The HTTP status isn't inspected; an empty body is the only failure signal here.
                var pReq = await Client.GetAsync(pApiUrl);
                var pResult = await pReq.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(pResult))
                {
                    LogService.Log(
                            $"获取字幕下载链接失败, 请求路径:{pPath} 请求参数:{pFormData}");
                    return;
                }
                // A null deserialization result and a false state each log the raw response and
                // end processing of this file.
                var pM115DirFileInfoREP = Json.ToObjectAsync<M115_DirFileInfo_REP>(pResult);
                if (pM115DirFileInfoREP == null)
                {
                    LogService.Log(
                            $"获取字幕下载链接失败, 请求结果:{pResult} 序列号为 M115_DirFileInfo_REP 类型失败");
                    return;
                }
                if (pM115DirFileInfoREP.state == false)
                {
                    LogService.Log(
                                     $"获取字幕下载链接失败, 请求结果:{pResult} 状态为 false");
                    return;
                }

                // The pick_code from the file info is what requests the download info. An empty
                // reply returns without logging here.
                pResult = await DownloadTextAsync(Client, pM115DirFileInfoREP.data.pick_code);
                if (string.IsNullOrEmpty(pResult))
                    return;
                // The typed model is used only to check state. The URL itself is read from the raw
                // JSON below, because the data object is keyed by file id.
                var pDownloadUrlORG = Json.ToObjectAsync<DownloadUrlM115_RES>(pResult);
                if (pDownloadUrlORG == null)
                {
                    LogService.Log($"获取字幕下载链接失败, 序列号为 DownloadUrlM115_RES 类型失败 原始响应结果: {pResult}");
                    return;
                }

                if (pDownloadUrlORG.state == false)
                {
                    LogService.Log($"获取字幕下载链接失败, 请求成功但状态为 false 原始响应结果: {pResult}");
                    return;
                }
                var pSubtitleUrl = string.Empty;
                try
                {
                    var pDownloadUrlNew = JObject.Parse(pResult);
                    if (pDownloadUrlNew == null)
                    {
                        LogService.Log($"获取字幕下载链接失败, 转换为 JObject 失败, 原始响应数据: {pResult}");
                        return;
                    }

                    // Expected shape: data is an object whose property names are file ids, each
                    // value holding Json_Url whose own Json_Url is the link. The property named
                    // after file_id is taken. If data isn't an object, the cast throws and lands
                    // in the catch.
                    var pDataNew = (JObject)pDownloadUrlNew[NtWords.Json_Data];
                    if (pDataNew == null)
                    {
                        LogService.Log($"获取字幕下载链接失败, 转换为 JObject 成功, 但为空 原始响应数据: {pResult}");
                        return;
                    }

                    foreach (var pPropertyItem in pDataNew.Properties())
                    {
                        if (pM115DirFileInfoREP.data.file_id != pPropertyItem.Name) continue;
                        //找到了匹配项
                        pSubtitleUrl = pPropertyItem.Value[NtWords.Json_Url]?[NtWords.Json_Url]?.ToString();
                        break;
                    }
                }
                catch
                {
                    // The exception is swallowed; pSubtitleUrl stays empty, so the check below
                    // logs again and returns.
                    LogService.Log($"获取字幕下载链接失败, 在解析返回结果的时候发生异常 原始响应数据: {pResult}");
                }

                // Also reached when no property name equals file_id, or the nested url is missing.
                if (string.IsNullOrEmpty(pSubtitleUrl))
                {
                    LogService.Log($"获取字幕下载链接失败, 未能解析出字幕 URL 原始响应数据: {pResult}");
                    return;
                }
                // Matches is shared and guarded by Lock, so this add can't interleave with other
                // code holding Lock. The Uri is built here, outside the try, and its constructor
                // throws for a string that isn't an absolute URI.
                lock (Lock)
                {
                    Matches.Add(new()
                    {
                        Name = pFileName,
                        DownloadUri = new(pSubtitleUrl),
                        Level = pMatchLevel
                    });
                }
            }
        }

        /// <summary>
        /// Only Other-level candidates are sent to the server; ExactName and PrefixName entries are
        /// never touched.
        /// </summary>
        private static async Task MatchSubtitlesAsync(List<SubtitleCandidate> pExternalSubtitleList, string pVideoRealFullName, PlayRelatedInfo pPlayRelatedInfo)
        {
            var pCandidates = pExternalSubtitleList
                .Where(p => p.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                .ToList();
            if (pCandidates.Count == 0)
                return;
            try
            {
                // Unix separators become Windows ones. A null directory becomes empty, so the
                // built paths are then just the file names.
                var pVideoDir = (Path.GetDirectoryName(pVideoRealFullName) ?? string.Empty)
                                .Replace(NtWords.PathSeparator_Unix, NtWords.PathSeparator_Win);

                string BuildFilePath(SubtitleCandidate p) => Path.Combine(pVideoDir, p.Name);

                // Keys are the same path strings sent to the server, and the first candidate wins
                // on duplicate names. Lookups below are exact and case-sensitive, so the server
                // must echo file_path unchanged.
                var dict = new Dictionary<string, SubtitleCandidate>();
                foreach (var p in pCandidates)
                {
                    var convertedPath = BuildFilePath(p);
                    if (!dict.ContainsKey(convertedPath))
                    {
                        dict[convertedPath] = p;
                    }
                }

                // An empty TmdbId is sent as null, and so is a season or episode index of zero or
                // below. Example: SeasonIndex 0 gives season_index null.
                var _SubtitleMatchREQ = new SubtitleMatch_REQ
                {
                    video_path = pVideoRealFullName.Replace(NtWords.PathSeparator_Unix, NtWords.PathSeparator_Win),
                    media_type = (int)pPlayRelatedInfo.MediaType,
                    tmdb_id = string.IsNullOrEmpty(pPlayRelatedInfo.TmdbId) ? null : pPlayRelatedInfo.TmdbId,
                    season_index = pPlayRelatedInfo.SeasonIndex > 0 ? pPlayRelatedInfo.SeasonIndex : null,
                    episode_index = pPlayRelatedInfo.EpisodeIndex > 0 ? pPlayRelatedInfo.EpisodeIndex : null,
                    subtitle_path_list = pCandidates.Select(p => new SubtitleMatchFileItem
                    {
                        file_path = BuildFilePath(p),
                        file_name = p.Name,
                        file_hash_base64 = null
                    }).ToList()
                };

                var _SubtitleMatchRES = await NtHelper.Query_SubtitleMatch(_SubtitleMatchREQ);
                // A null response also enters this branch, since null != 0 is true. On any
                // failure, every Other candidate is dropped.
                if (_SubtitleMatchRES?.code != 0 || _SubtitleMatchRES.data == null)
                {
                    LogService.Log(
                    $"字幕匹配 API WithHashServer: 请求返回异常 响应码={_SubtitleMatchRES?.code} 响应消息='{_SubtitleMatchRES?.message}', 未匹配，同目录外挂字幕数: {pCandidates.Count}");
                    // 服务端未匹配时，移除未匹配的字幕
                    pExternalSubtitleList.RemoveAll(p => p.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                    return;
                }

                // A best_match path that isn't in dict is ignored.
                var _BestMatchFilePath = _SubtitleMatchRES.data.best_match?.file_path;
                if (!string.IsNullOrEmpty(_BestMatchFilePath) && dict.TryGetValue(_BestMatchFilePath, out var bestOne))
                {
                    bestOne.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;
                }

                var _MatchList = _SubtitleMatchRES.data.match_list ?? Enumerable.Empty<SubtitleMatchFileResult>();
                // The best path is skipped so it keeps ServerBest. Only candidates still at Other
                // are promoted, so repeated entries in match_list are harmless.
                foreach (var item in _MatchList)
                {
                    if (string.IsNullOrEmpty(item.file_path))
                        continue;
                    if (item.file_path == _BestMatchFilePath)
                        continue;
                    if (dict.TryGetValue(item.file_path, out var other) && other.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                    {
                        other.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;
                    }
                }
                // 服务端未入选的字幕降级移除
                var _RemovedCount = pExternalSubtitleList.RemoveAll(p => p.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                // The logged count is the number of candidates the server neither chose as best
                // nor listed.
                LogService.Log(
                    $"字幕匹配 API WithHashServer: 请求成功 降级未匹配={_RemovedCount}");
                dict = null; // 释放资源
            }
            catch (Exception e)
            {
                // On an exception the list is left as it was, so Other candidates stay in it.
                LogService.Log($"字幕匹配 API WithHashServer: 请求异常 异常={e.Message}");
            }
        }
    }
}
