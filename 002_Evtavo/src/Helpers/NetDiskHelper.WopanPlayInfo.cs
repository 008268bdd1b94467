/*
 * Turns a Wopan drive play request into a media view model. It fetches the drive's Wopan
 * credentials, clearing cached credentials and retrying once if none are found, then requests a
 * play URL. With a URL in hand, it lists subtitle candidates, downloads each into a local cache
 * and attaches them to the play info in level order. MatchSubtitlesAsync lets the server rank
 * candidates still at level Other, promoting matches and dropping the rest. Credential or URL
 * failures log, report a play-fail event and return false, while subtitle failures are only logged
 * and playback continues.
 */
using Evtavo.Converters.Extra;
using Evtavo.Services;
using Evtavo.ViewModels;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static Evtavo.Helpers.NtHelperRecord;

namespace Evtavo.Helpers
{
   public partial class NetDiskHelper
    {
        private partial class PlayInfoResolver : NetDiskBase
        {
            /// <summary>
            /// Works in place on the shared candidate list: only entries at level Other are sent to
            /// the server, and entries at other levels are never changed or removed. Matched
            /// entries get a new Level on the same objects, and every entry still at Other is
            /// removed at the end. A failure response removes all Other entries. An exception
            /// thrown before the final removal leaves them in the list.
            /// </summary>
            private static async Task MatchSubtitlesAsync(List<SubtitleCandidate> list, string filePath, PlayRelatedInfo PlayInfo)
            {
                List<SubtitleCandidate> subItems = list.Where((SubtitleCandidate s) => s.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other).ToList();
                if (subItems.Count == 0)
                {
                    return;
                }
                try
                {
                    int lastSlash = filePath.LastIndexOf('/');
                    // Candidate paths are built beside the video, so "/movies/a.mkv" gives
                    // directory "/movies" and candidate "a.srt" becomes "/movies/a.srt". Without a
                    // slash, the pooled string is used as the directory.
                    string videoDir = (lastSlash >= 0) ? filePath.Substring(0, lastSlash) : StringPool.GetString5();
                    string BuildFilePath(SubtitleCandidate s) => videoDir + "/" + s.Name;
                    SubtitleMatchFileItem ToSubtitleMatchItem(SubtitleCandidate s) => new SubtitleMatchFileItem
                    {
                        file_path = BuildFilePath(s)
                    };
                    // Maps the exact paths sent to the server back to their candidates. With
                    // duplicate names the first candidate wins, so a later duplicate can never be
                    // promoted and is dropped by the final removal.
                    Dictionary<string, SubtitleCandidate> pathMap = new Dictionary<string, SubtitleCandidate>();
                    foreach (SubtitleCandidate item in subItems)
                    {
                        string key = BuildFilePath(item);
                        if (!pathMap.ContainsKey(key))
                        {
                            pathMap[key] = item;
                        }
                    }
                    // An empty TMDB id and a season or episode index of zero or below are sent as
                    // null rather than as values.
                    SubtitleMatch_REQ request = new SubtitleMatch_REQ
                    {
                        video_path = filePath,
                        media_type = (int)PlayInfo.MediaType,
                        tmdb_id = (string.IsNullOrEmpty(PlayInfo.TmdbId) ? null : PlayInfo.TmdbId),
                        season_index = ((PlayInfo.SeasonIndex > 0) ? new int?(PlayInfo.SeasonIndex) : ((int?)null)),
                        episode_index = ((PlayInfo.EpisodeIndex > 0) ? new int?(PlayInfo.EpisodeIndex) : ((int?)null)),
                        subtitle_path_list = subItems.Select(ToSubtitleMatchItem).ToList()
                    };
                    SubtitleMatch_RES? subtitleMatch_RES = await NtHelper.Query_SubtitleMatch(request);
                    // A null response makes the null-conditional code compare unequal to 0, so the
                    // data check is skipped. A null response, a non-zero code and missing data are
                    // all treated alike as failure.
                    if (subtitleMatch_RES?.code != 0 || subtitleMatch_RES.data == null)
                    {
                        LogService.Log($"{StringPool.SubtitleMatchFailedText()}{subtitleMatch_RES?.code}{StringPool.MatchMessageSeparator()}{subtitleMatch_RES?.message}{StringPool.MatchCountSeparator()}{subItems.Count}{StringPool.MatchSuffix()}");
                        // Unranked candidates are dropped so that only subtitles the server
                        // vouched for, or those at other levels, remain.
                        list.RemoveAll((SubtitleCandidate s) => s.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                        return;
                    }
                    string? value = subtitleMatch_RES.data.best_match?.file_path;
                    // The best match is promoted only if its path is one that was sent; an unknown
                    // path is ignored.
                    if (!string.IsNullOrEmpty(value) && pathMap.TryGetValue(value, out var value3))
                    {
                        value3.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;
                    }
                    IEnumerable<SubtitleMatchFileResult> array = subtitleMatch_RES.data.match_list ?? Enumerable.Empty<SubtitleMatchFileResult>();
                    foreach (SubtitleMatchFileResult subtitleMatchFileResult in array)
                    {
                        // Skips the best-match path and anything no longer at Other, so a
                        // ServerBest entry is never downgraded and repeated list entries are
                        // promoted once.
                        if (!string.IsNullOrEmpty(subtitleMatchFileResult.file_path) && !(subtitleMatchFileResult.file_path == value) && pathMap.TryGetValue(subtitleMatchFileResult.file_path, out var value4) && value4.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                        {
                            value4.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;
                        }
                    }
                    // Whatever the server did not name is removed here, and the removed count is
                    // logged.
                    int value2 = list.RemoveAll((SubtitleCandidate s) => s.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other);
                    LogService.Log($"{StringPool.SubtitleRemovedText()}{value2}{StringPool.MatchSuffix()}");
                }
                catch (Exception ex)
                {
                    LogService.Log(StringPool.SubtitleMatchErrorText() + ex.Message);
                }
            }

            /// <summary>
            /// Delegates to the static resolver, which needs no instance state.
            /// </summary>
            public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo) => await ResolvePlayInfoAsync(playInfo);

            private static async Task<(bool result, string errMsg, MediaViewModel mediaVM)> ResolvePlayInfoAsync(PlayRelatedInfo PlayInfo)
            {
                GetDriveAllTokens_RES.Wopan_credentials wopanCredentials = await GetWopanCredentialsAsync(PlayInfo.Base_File_Info.drive_path_info.drive_user_id);
                // A null result triggers one retry after clearing all cached credentials.
                if (wopanCredentials == null)
                {
                    LogService.Log(StringPool.WopanCredentialsRetryText());
                    ClearAllCredentialsInfo();
                    wopanCredentials = await GetWopanCredentialsAsync(PlayInfo.Base_File_Info.drive_path_info.drive_user_id);
                }
                string logStr;
                if (wopanCredentials == null)
                {
                    logStr = StringPool.WopanCredentialsMissingText() + PlayInfo.Base_File_Info.drive_path_info.drive_user_id + StringPool.CredentialsMissingSuffix();
                    LogService.Log(logStr);
                    DataReportHelper.SendPlayFailEvent((int)PlayInfo.MediaType, PlayInfo.Base_File_Info.drive_path_info.drive_type, StringPool.PlayFailReason(), logStr);
                    // Missing credentials return an empty error message; the reason goes only to
                    // the log and the fail event.
                    return (false, string.Empty, null);
                }
                string driveUserName = await NetDiskHelper.GetNetDiskUserName(PlayInfo.Base_File_Info.drive_path_info.drive_type, PlayInfo.Base_File_Info.drive_path_info.drive_user_id);
                // The tuple holds the play URL and an error message. An empty URL means failure,
                // and the message is passed back to the caller.
                var (text, text2) = await GetPlayUrlAsync(PlayInfo, wopanCredentials, driveUserName);
                if (string.IsNullOrEmpty(text))
                {
                    string str3 = StringPool.WopanPlayUrlFailedText() + PlayInfo.Base_File_Info.drive_path_info.file_id + StringPool.ErrorSeparator() + text2;
                    LogService.Log(str3);
                    DataReportHelper.SendPlayFailEvent((int)PlayInfo.MediaType, PlayInfo.Base_File_Info.drive_path_info.drive_type, StringPool.PlayFailReason(), str3);
                    return (false, text2, null);
                }
                // Subtitle problems never block playback: an exception is logged, and any
                // subtitles added before it stay attached.
                try
                {
                    List<SubtitleCandidate> list = await ListSubtitleCandidatesAsync(PlayInfo.Base_File_Info.drive_path_info.file_path, PlayInfo.Base_File_Info.drive_path_info.parent_file_id, wopanCredentials.token, PlayInfo);
                    // Candidates are added in ascending numeric Level order, so ExternalSubtitles
                    // follows that order. The cache name is file id plus subtitle name, so
                    // replaying a file reuses its downloads. A failed download still adds the
                    // entry, with an empty local path.
                    foreach (SubtitleCandidate item in list.OrderBy((SubtitleCandidate s) => (int)s.Level))
                    {
                        string text3 = await DownloadSubtitleAsync(item.Url.ToString(), PlayInfo.Base_File_Info.drive_path_info.file_id + item.Name);
                        PlayInfo.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(item.Name, item.Url, text3, item.Level));
                        LogService.Log($"{StringPool.SubtitleAddedText()}{PlayInfo.PlayerTitle}{StringPool.SubtitleNameLabel()}{item.Name}{StringPool.SubtitleLevelLabel()}{item.Level}{StringPool.SubtitleUrlLabel()}{item.Url.OriginalString}{StringPool.SubtitlePathLabel()}{text3}");
                    }
                }
                catch (Exception ex)
                {
                    LogService.Log(StringPool.SubtitleLoadErrorText() + ex.Message);
                }
                MediaViewModel mediaVM = MainWindowManager.CreateMediaViewModel(text, PlayInfo);
                return (true, string.Empty, mediaVM);
            }

            /// <summary>
            /// Returns the cached path when an existing cache file exceeds 200 bytes. Otherwise it
            /// downloads to a temp file, converts its charset to UTF-8 into the cache path, and
            /// returns that path if the result exceeds 200 bytes. Every other outcome returns an
            /// empty string.
            /// </summary>
            private static async Task<string> DownloadSubtitleAsync(string url, string fileName)
            {
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string cacheDirectory = Path.Combine(localAppData, StringPool.SubtitleCacheFolder());
                Directory.CreateDirectory(cacheDirectory);
                fileName = ToCacheFileName(fileName);
                string cacheFilePath = cacheDirectory + fileName;
                string tempFilePath = cacheDirectory + StringPool.TempFilePrefix() + fileName;
                // A file of 200 bytes or less is treated as absent and downloaded again.
                if (File.Exists(cacheFilePath) && new FileInfo(cacheFilePath).Length > 200L)
                {
                    return cacheFilePath;
                }
                try
                {
                    using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        // A fresh client is made per download, with its default headers replaced
                        // by the three pooled headers and the shared timeout.
                        EvtavoHttpClient client = new EvtavoHttpClient();
                        client.DefaultRequestHeaders.Clear();
                        client.DefaultRequestHeaders.Add(StringPool.RequestHeaderName1(), StringPool.RequestHeaderValue1());
                        client.DefaultRequestHeaders.Add(StringPool.RequestHeaderName2(), StringPool.RequestHeaderValue2());
                        client.DefaultRequestHeaders.Add(StringPool.RequestHeaderName3(), StringPool.RequestHeaderValue3());
                        client.Timeout = TimeSpan.FromSeconds(RequestTimeoutSeconds);
                        HttpResponseMessage response = await client.SendAsync(request);
                        // A non-success status throws here; it is caught below, logged with the
                        // thread id, and ends in the empty-string return.
                        response.EnsureSuccessStatusCode();
                        byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                        await File.WriteAllBytesAsync(tempFilePath, bytes);
                        if (File.Exists(tempFilePath))
                        {
                            Evtavo.Core.Helpers.FileCharsetConvertHelper.Convert(tempFilePath, cacheFilePath, Encoding.UTF8);
                            if (new FileInfo(cacheFilePath).Length > 200L)
                            {
                                return cacheFilePath;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogService.Log($"{StringPool.SubtitleDownloadFailedText()}{url}{StringPool.CachePathLabel()}{tempFilePath}{StringPool.ThreadIdLabel()}{Thread.CurrentThread.ManagedThreadId}{StringPool.ErrorMessageLabel()}{ex.Message}");
                }
                // Reached after an exception or when the converted file is 200 bytes or smaller.
                LogService.Log($"{StringPool.SubtitleDownloadFailedText()}{url}{StringPool.CachePathLabel()}{tempFilePath}{StringPool.DownloadFailedSuffix()}");
                return string.Empty;
            }

            /// <summary>
            /// Replaces each character that is invalid in a file name with '_', keeping the length,
            /// so "42/ep1.srt" becomes "42_ep1.srt".
            /// </summary>
            private static string ToCacheFileName(string fileName)
            {
                char[] invalidChars = Path.GetInvalidFileNameChars();
                StringBuilder builder = new StringBuilder(fileName.Length);
                foreach (char c in fileName)
                {
                    builder.Append(Array.IndexOf(invalidChars, c) >= 0 ? '_' : c);
                }
                return builder.ToString();
            }

            /// <summary>
            /// Always reports no resolutions: false, an empty message and a null list.
            /// </summary>
            public override async Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playInfo)
            {
                return (false, string.Empty, null);
            }

            /// <summary>
            /// Looks up the user id in the drive token list. A match yields its username, or else
            /// its user id, or else the id passed in. No match, or no token data, returns the
            /// pooled default string.
            /// </summary>
            public override async Task<string> GetNetDiskUserNameAsync(string userId)
            {
                string driveUserName = StringPool.GetString5();
                GetDriveAllTokens_RES? getDriveAllTokens_RES = await GetDriveTokensAsync();
                IEnumerable<GetDriveAllTokens_RES.Wopan_credentials> array = getDriveAllTokens_RES?.data?.wopan_credentials ?? Enumerable.Empty<GetDriveAllTokens_RES.Wopan_credentials>();
                foreach (GetDriveAllTokens_RES.Wopan_credentials wopan_credentials in array)
                {
                    if (wopan_credentials.user_id == userId)
                    {
                        driveUserName = (!string.IsNullOrEmpty(wopan_credentials?.username)) ? wopan_credentials.username : (!string.IsNullOrEmpty(wopan_credentials?.user_id) ? wopan_credentials.user_id : userId);
                        break;
                    }
                }
                return driveUserName;
            }

            /// <summary>
            /// Mutable holder shared between the list and pathMap, so Level changes made through
            /// one are seen through the other.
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
