/*
 * Gathers subtitle files from a Baidu net disk folder listing and ranks them against a video. Each
 * listed item goes through DirectoryContext.QueueItem, which runs ItemHandler and keeps its task
 * in PendingTasks. ResolveItemAsync filters the item by extension, grades its name against
 * BaseName, and fetches a download link using RequestToken. It then adds the result to the shared
 * Candidates list under LockObject. ProcessEntriesAsync later sends the still-unmatched candidates
 * to the server matcher, promotes the ones it returns and removes the rest. It reads and edits
 * that list without the lock, so it should run only after every pending task has finished.
 */
using Evtavo.Services;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace Evtavo.Helpers
{
    /// <summary>
    /// 网盘播放
    /// </summary>
    public partial class NetDiskHelper
    {
        private partial class BaiduApiClient : NetDiskBase
        {
            public partial record BaiduTokenSet;

            /// <summary>网盘字幕项</summary>
            private class ListedItem
            {
                /// <summary>
                /// Server file name with its extension; ProcessEntriesAsync joins it to the video's
                /// directory to form the key sent to the server matcher.
                /// </summary>
                public string FileName;
                public Uri DownloadUri;
                /// <summary>匹配等级 - 用于本地分组排序</summary>
                public PlayRelatedInfo.ExternalSubtitle.MatchLevel Level;
            }

            /// <summary>逐个解析网盘目录项，收集字幕文件及其下载地址</summary>
            private sealed class DirectoryContext
            {
                /// <summary>
                /// Compared case-insensitively with each file's stem. If BaseName is empty,
                /// StartsWith is true for every stem, so every file is graded PrefixName.
                /// </summary>
                public string BaseName;
                /// <summary>
                /// Sent as a request parameter and also written into every download link's query.
                /// </summary>
                public string RequestToken;
                /// <summary>
                /// Guards Candidates, because several ResolveItemAsync calls can run at once and
                /// add to the same list.
                /// </summary>
                public object LockObject;
                public List<ListedItem> Candidates;
                public List<Task> PendingTasks;
                /// <summary>
                /// QueueItem invokes this delegate for each item and keeps the returned task in
                /// PendingTasks.
                /// </summary>
                public Func<BAIDU_DirFileList_REP.items_, Task> ItemHandler;

                internal async Task ResolveItemAsync(BAIDU_DirFileList_REP.items_ item)
                {
                    string serverFileName = item.server_filename;
                    string extension = Path.GetExtension(serverFileName);
                    string nameWithoutExtension = Path.GetFileNameWithoutExtension(serverFileName);
                    // Skips names with no extension and names that are only an extension, such as
                    // ".srt", because both can't be matched by stem.
                    if (string.IsNullOrEmpty(extension) || string.IsNullOrEmpty(nameWithoutExtension))
                        return;
                    // The extension still has its leading dot and is lowercased before it is
                    // looked up among the three allowed extensions.
                    if (!new[] { StringPool.Ub(), StringPool.UB(), StringPool.UC() }.Contains(extension.ToLower()))
                        return;

                    PlayRelatedInfo.ExternalSubtitle.MatchLevel matchLevel;
                    // Example with BaseName "Movie": stem "movie" gives ExactName, stem
                    // "Movie.chs" gives PrefixName, and stem "Trailer" gives Other.
                    if (nameWithoutExtension.Equals(BaseName, StringComparison.CurrentCultureIgnoreCase))
                        matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;
                    else if (nameWithoutExtension.StartsWith(BaseName, StringComparison.CurrentCultureIgnoreCase))
                        matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;
                    else
                        matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;

                    // The file-info request takes a list of ids, so this single item is wrapped in
                    // a one-element list.
                    var fileIds = new List<ulong> { item.fs_id };
                    string requestUrl = StringPool.akB();
                    var requestParams = new Dictionary<string, string>
                    {
                        [StringPool.afH()] = StringPool.akb(),
                        [StringPool.akC()] = RequestToken,
                        [StringPool.akc()] = Json.StringifyAsync(fileIds),
                        [StringPool.akD()] = StringPool.WD(),
                        [StringPool.akd()] = StringPool.WD(),
                        [StringPool.akE()] = StringPool.WD(),
                        [StringPool.ake()] = StringPool.WD()
                    };

                    // 调用 API
                    var fileInfoJson = await HttpClientHelper.GetAsync(requestUrl, requestParams);
                    // An empty reply drops only this item; the request is logged and other queued
                    // items carry on.
                    if (string.IsNullOrEmpty(fileInfoJson))
                    {
                        LogService.Log($"{StringPool.aSX()}{requestUrl}{StringPool.akf()}{requestParams}");
                        return;
                    }

                    var fileInfo = Json.ToObjectAsync<FileInfo_REP>(fileInfoJson);
                    if (fileInfo == null)
                    {
                        LogService.Log(StringPool.aSx() + fileInfoJson + StringPool.akg());
                        return;
                    }

                    // Only the first entry's dlink is used; an empty list drops the item without
                    // logging.
                    if (fileInfo.list.Count > 0)
                    {
                        var uriBuilder = new UriBuilder(fileInfo.list[0].dlink);
                        var query = HttpUtility.ParseQueryString(uriBuilder.Query);
                        // Setting the key replaces any existing token value in the link's query
                        // instead of adding a second one.
                        query[StringPool.akC()] = RequestToken;
                        uriBuilder.Query = query.ToString();
                        string downloadUrl = uriBuilder.ToString();
                        lock (LockObject)
                        {
                            Candidates.Add(new ListedItem
                            {
                                FileName = serverFileName,
                                DownloadUri = new Uri(downloadUrl),
                                Level = matchLevel
                            });
                        }
                    }
                }

                /// <summary>
                /// Invoking the handler starts the resolution at once. Storing the task lets the
                /// caller wait for all items together.
                /// </summary>
                internal void QueueItem(BAIDU_DirFileList_REP.items_ item)
                {
                    PendingTasks.Add(ItemHandler(item));
                }
            }

            /// <summary>
            /// 将未按名称匹配的网盘字幕提交服务器匹配，更新匹配等级，并丢弃仍未匹配的字幕。
            /// </summary>
            private static async Task ProcessEntriesAsync(List<ListedItem> candidates, string videoPath, PlayRelatedInfo playInfo)
            {
                // Only Other-level items go to the server; ExactName and PrefixName items are kept
                // as they are.
                var filteredCandidates = candidates
                    .Where(item => item.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                    .ToList();
                if (filteredCandidates.Count == 0)
                    return;

                try
                {
                    var pathPrefix = (Path.GetDirectoryName(videoPath) ?? StringPool.GetString5()).Replace(StringPool.aKu(), StringPool.Qe());

                    // Example: with prefix "dir" and file "a.srt", the key is "dir", then the
                    // separator, then "a.srt". With an empty prefix the key is just the file name.
                    string GetRelativePath(ListedItem item)
                    {
                        if (!string.IsNullOrEmpty(pathPrefix))
                            return pathPrefix + StringPool.Qe() + item.FileName;
                        return item.FileName;
                    }

                    var candidateMap = new Dictionary<string, ListedItem>();
                    foreach (var item in filteredCandidates)
                    {
                        var filePath = GetRelativePath(item);
                        // When two candidates give the same key, the first one wins, and server
                        // results map back to it.
                        if (!candidateMap.ContainsKey(filePath))
                            candidateMap[filePath] = item;
                    }

                    // An empty TMDB id and a season or episode index of zero or less are sent as
                    // null.
                    var request = new SubtitleMatch_REQ
                    {
                        video_path = videoPath.Replace(StringPool.aKu(), StringPool.Qe()),
                        media_type = (int)playInfo.MediaType,
                        tmdb_id = string.IsNullOrEmpty(playInfo.TmdbId) ? null : playInfo.TmdbId,
                        season_index = playInfo.SeasonIndex <= 0 ? null : playInfo.SeasonIndex,
                        episode_index = playInfo.EpisodeIndex <= 0 ? null : playInfo.EpisodeIndex,
                        subtitle_path_list = filteredCandidates.Select(item => new SubtitleMatchFileItem
                        {
                            file_path = GetRelativePath(item),
                            download_url = item.DownloadUri?.ToString()
                        }).ToList()
                    };

                    var apiResponse = await NtHelper.Query_SubtitleMatch(request);
                    // A null response also lands here, because null is not equal to 0. After a
                    // failure, only name-matched candidates survive.
                    if (apiResponse?.code != 0 || apiResponse.data == null)
                    {
                        LogService.Log($"{StringPool.aKV()}{apiResponse?.code}{StringPool.aKv()}{apiResponse?.message}{StringPool.aKW()}{filteredCandidates.Count}{StringPool.aKw()}");
                        candidates.RemoveAll(a => a.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                        return;
                    }

                    // 更新服务器字幕匹配等级
                    string bestPath = apiResponse.data.best_match?.file_path;
                    // The best match is promoted only if its path equals one of the keys built
                    // above.
                    if (!string.IsNullOrEmpty(bestPath) && candidateMap.TryGetValue(bestPath, out var bestItem))
                    {
                        bestItem.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;
                    }
                    foreach (var m in apiResponse.data.match_list ?? Enumerable.Empty<SubtitleMatchFileResult>())
                    {
                        // The best path is skipped, and only items still at Other are changed, so
                        // a list entry can't demote ServerBest.
                        if (!string.IsNullOrEmpty(m.file_path) && m.file_path != bestPath
                            && candidateMap.TryGetValue(m.file_path, out var item) &&
                            item.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                        {
                            item.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;
                        }
                    }

                    // 汇总阈值过滤结果
                    int nDrop = candidates.RemoveAll(a => a.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                    LogService.Log($"{StringPool.aKx()}{nDrop}{StringPool.aKw()}");
                }
                catch (Exception apiEx)
                {
                    // If an exception occurs before any removal, the Other-level candidates stay
                    // in the list.
                    LogService.Log(StringPool.aKY() + apiEx.Message);
                }
            }
        }
    }
}
