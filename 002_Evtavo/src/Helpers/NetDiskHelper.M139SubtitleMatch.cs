/*
 * Builds a JSON credential object from drive tokens, and narrows a list of external subtitle
 * candidates by asking a server which ones match the video being played. AttachSubtitlesAsync keys
 * each unmatched candidate by the video's directory plus its file name, and sends those keys with
 * the media identifiers. It then promotes the server's best match and listed matches by exact key
 * lookup. The caller's candidate list is changed in place: whatever is still at the Other level
 * afterwards is removed, including after a failed response or an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evtavo.Services;
using Newtonsoft.Json.Linq;
using Resources;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    private partial class NetDiskPlayPreparer : NetDiskBase
    {
        /// <summary>
        /// Returns a new object on each call; four keys get fixed values, and only the token and
        /// device id come from the credentials.
        /// </summary>
        public static JObject BuildCredentialJson(NtHelperRecord.GetDriveAllTokens_RES.M139_credentials credentials)
        {
            JObject json = new JObject();
            json[StringPool.qP()] = StringPool.aiv();
            json[StringPool.aiW()] = StringPool.aeh();
            json[StringPool.aiw()] = StringPool.aei();
            json[StringPool.aiX()] = StringPool.aix();
            json[StringPool.aiY()] = credentials.token;
            json[StringPool.aiy()] = credentials.m139_device_id;
            return json;
        }

        private static readonly string SharedKey = StringPool.aiZ();

        private class SubtitleCandidate
        {
            public string Key { get; set; }

            public string FileName { get; set; }

            /// <summary>
            /// Other is the default and marks a candidate as unmatched; candidates created with any
            /// other level are neither sent nor removed.
            /// </summary>
            public PlayRelatedInfo.ExternalSubtitle.MatchLevel Match { get; set; } = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;
        }

        private static async Task AttachSubtitlesAsync(List<SubtitleCandidate> candidates, PlayRelatedInfo info)
        {
            // Only Other-level candidates are sent; with none, the list is returned unchanged.
            List<SubtitleCandidate> unmatchedCandidates = candidates.Where(candidate => candidate.Match == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other).ToList();
            if (unmatchedCandidates.Count == 0)
            {
                return;
            }
            try
            {
                // A null path becomes empty, so LastIndexOf gives -1 and the fallback directory is
                // used; for "a/b/movie.mkv" the slash is at index 3, giving "a/b".
                string text = info.Base_File_Info.drive_path_info.file_path ?? string.Empty;
                int slashIndex = text.LastIndexOf('/');
                string directoryPath = (slashIndex >= 0) ? text.Substring(0, slashIndex) : StringPool.GetString5();

                // The same key builder feeds both the lookup dictionary and the request, so paths
                // returned by the server can be matched exactly.
                string BuildKey(SubtitleCandidate candidate)
                {
                    if (!string.IsNullOrEmpty(directoryPath))
                    {
                        return directoryPath + StringPool.Qe() + candidate.FileName;
                    }
                    return candidate.FileName;
                }

                // With duplicate keys the first candidate wins; a later duplicate is still sent
                // but can never be promoted, so it stays Other and is removed at the end.
                Dictionary<string, SubtitleCandidate> candidatesByKey = new Dictionary<string, SubtitleCandidate>();
                foreach (SubtitleCandidate current in unmatchedCandidates)
                {
                    string key = BuildKey(current);
                    if (!candidatesByKey.ContainsKey(key))
                    {
                        candidatesByKey[key] = current;
                    }
                }
                SubtitleMatch_REQ request = new SubtitleMatch_REQ();
                request.video_path = text;
                request.media_type = (int)info.MediaType;
                // An empty TmdbId, and a season or episode index of 0 or below, are sent as null.
                request.tmdb_id = (string.IsNullOrEmpty(info.TmdbId) ? null : info.TmdbId);
                request.season_index = info.SeasonIndex <= 0 ? null : info.SeasonIndex;
                request.episode_index = info.EpisodeIndex <= 0 ? null : info.EpisodeIndex;
                request.subtitle_path_list = unmatchedCandidates.Select(candidate => new SubtitleMatchFileItem()
                {
                    file_path = BuildKey(candidate),
                    download_url = null
                }).ToList();
                SubtitleMatch_RES result = await NtHelper.Query_SubtitleMatch(request);
                // A null response, a non-zero code or missing data drops all unmatched candidates
                // and keeps the preset ones.
                if (result == null || result.code != 0 || result.data == null)
                {
                    LogService.Log($"{StringPool.aMn()}{result?.code}{StringPool.aKv()}{result?.message}{StringPool.aKW()}{unmatchedCandidates.Count}{StringPool.aKw()}");
                    candidates.RemoveAll(candidate => candidate.Match == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                    return;
                }
                string bestPath = result.data.best_match?.file_path;
                if (!string.IsNullOrEmpty(bestPath) && candidatesByKey.TryGetValue(bestPath, out SubtitleCandidate bestCandidate))
                {
                    bestCandidate.Match = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;
                }
                IEnumerable<SubtitleMatchFileResult> match_list = result.data.match_list;
                foreach (SubtitleMatchFileResult subtitleMatchFileResult in match_list ?? Enumerable.Empty<SubtitleMatchFileResult>())
                {
                    // The best path is skipped, and only Other-level candidates are promoted, so
                    // ServerBest is never downgraded to ServerList.
                    if (!string.IsNullOrEmpty(subtitleMatchFileResult.file_path) && !(subtitleMatchFileResult.file_path == bestPath) && candidatesByKey.TryGetValue(subtitleMatchFileResult.file_path, out SubtitleCandidate listedCandidate) && listedCandidate.Match == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                    {
                        listedCandidate.Match = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;
                    }
                }
                // The removed count is the number of unmatched candidates the server did not
                // return.
                int removedCount = candidates.RemoveAll(candidate => candidate.Match == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                LogService.Log($"{StringPool.aMo()}{removedCount}{StringPool.aKw()}");
            }
            catch (Exception ex)
            {
                // Any exception, such as one from the query, is handled like a failed response.
                LogService.Log(StringPool.aMP() + ex.Message);
                candidates.RemoveAll(candidate => candidate.Match == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
            }
        }
    }
}
