/*
 * Supplies the drive's display and report names and narrows a subtitle candidate list through a
 * server-side match. MatchSubtitlesAsync works on the caller's list in place. Only candidates at
 * MatchLevel.Other are sent with their full paths and the video's TMDB, season and episode
 * context. The reply promotes one candidate to ServerBest and others to ServerList, and every
 * candidate still at Other is then removed. SubtitleCandidate is the mutable holder whose
 * MatchLevel is rewritten during this step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evtavo.Models;
using Evtavo.Services;
using static netdisk;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        private partial class NetDiskMediaProvider : NetDiskBase
        {
            public override string GetNetDiskShowName()
            {
                return NtCommonNames.pan_baidu_com;
            }
            #region 统计
            public override string GetVideoOriginalPlatformForDataReport()
            {
                return NtCommonNames.BaiduNetdisk;
            }
            #endregion

            #region 字幕

            /// <summary>
            /// Candidates at other levels are never touched. Errors inside the inner try are logged
            /// and swallowed, which leaves the list as it stood at that moment.
            /// </summary>
            private static async Task MatchSubtitlesAsync(List<SubtitleCandidate> candidates, string videoPath, PlayRelatedInfo playInfo)
            {
                try
                {
                    var filteredCandidates = candidates
                        .Where(s => s.MatchLevel == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                        .ToList();
                    if (!filteredCandidates.Any())
                    {
                        return;
                    }

                    try
                    {
                        // Example: videoPath "/a/b/v.mkv" gives prefix "/a/b", so "x.srt" becomes
                        // "/a/b" + PathSeparator + "x.srt". A leading '/' only yields an empty
                        // prefix and the bare file name.
                        var separatorIndex = videoPath.LastIndexOf('/');
                        var pathPrefix = separatorIndex >= 0 ? videoPath.Substring(0, separatorIndex) : global::Resources.StringPool.GetString5();

                        string BuildFilePath(SubtitleCandidate subtitle) =>
                            !string.IsNullOrEmpty(pathPrefix) ? pathPrefix + NtUrlNames.PathSeparator + subtitle.FileName : subtitle.FileName;

                        // The first candidate wins for a duplicate path. Later duplicates are
                        // still sent but can never be promoted, so they are removed at the end.
                        var candidatesByPath = new Dictionary<string, SubtitleCandidate>();
                        foreach (var subtitle in filteredCandidates)
                        {
                            var fullPath = BuildFilePath(subtitle);
                            if (!candidatesByPath.ContainsKey(fullPath))
                            {
                                candidatesByPath[fullPath] = subtitle;
                            }
                        }

                        // Empty TMDB ids and season or episode indexes ≤ 0 are sent as null
                        // instead of as blank or zero values.
                        var matchResult = await NtHelper.Query_SubtitleMatch(new SubtitleMatch_REQ
                        {
                            video_path = videoPath,
                            media_type = (int)playInfo.MediaType,
                            tmdb_id = string.IsNullOrEmpty(playInfo.TmdbId) ? null : playInfo.TmdbId,
                            season_index = playInfo.SeasonIndex <= 0 ? null : playInfo.SeasonIndex,
                            episode_index = playInfo.EpisodeIndex <= 0 ? null : playInfo.EpisodeIndex,
                            subtitle_path_list = filteredCandidates.Select(s => new SubtitleMatchFileItem
                            {
                                file_path = BuildFilePath(s),
                                download_url = s.DownloadUri?.ToString()
                            }).ToList()
                        });

                        // A null result also takes this branch, because null != 0 short-circuits
                        // before .data is read. In that case all unmatched candidates are dropped,
                        // not kept.
                        if (matchResult?.code != 0 || matchResult.data == null)
                        {
                            LogService.Log(NtCommonNames.SubtitleMatchPostAsync + matchResult?.code + NtCommonNames.UnquotedContentSeparator + matchResult?.message + NtCommonNames.SubtitleMatchPostAsyncCount + filteredCandidates.Count + NtCommonNames.SubtitleMatchPostAsyncCheckTmdbid);
                            candidates.RemoveAll(s => s.MatchLevel == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                            return;
                        }

                        // A returned path must equal a BuildFilePath string exactly to be found.
                        var bestMatchUrl = matchResult.data.best_match?.file_path;
                        if (!string.IsNullOrEmpty(bestMatchUrl) &&
                            candidatesByPath.TryGetValue(bestMatchUrl, out var bestMatchSubtitle))
                        {
                            bestMatchSubtitle.MatchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;
                        }

                        var matchedFiles = matchResult.data?.match_list ?? Enumerable.Empty<SubtitleMatchFileResult>();
                        foreach (var matchedFile in matchedFiles)
                        {
                            // Skipping the best path and requiring Other keeps a ServerBest entry
                            // from being downgraded to ServerList.
                            if (!string.IsNullOrEmpty(matchedFile.file_path) &&
                                matchedFile.file_path != bestMatchUrl &&
                                candidatesByPath.TryGetValue(matchedFile.file_path, out var matchedSubtitle) &&
                                matchedSubtitle.MatchLevel == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                            {
                                matchedSubtitle.MatchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;
                            }
                        }

                        var removedCount = candidates.RemoveAll(s =>
                            s.MatchLevel == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other
                        );

                        LogService.Log(NtCommonNames.SubtitleMatchPostAsyncRemovedOther + removedCount + NtCommonNames.SubtitleMatchPostAsyncCheckTmdbid);
                        candidatesByPath = null;
                    }
                    catch (Exception ex)
                    {
                        LogService.Log(NtCommonNames.SubtitleMatchPostAsyncError + ex.Message);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            #endregion

            /// <summary>
            /// Holder rewritten in place by MatchSubtitlesAsync; Title is not read here.
            /// </summary>
            private class SubtitleCandidate
            {
                public string FileName;
                public string Title;
                public Uri DownloadUri;
                public PlayRelatedInfo.ExternalSubtitle.MatchLevel MatchLevel;
            }
        }
    }
}
