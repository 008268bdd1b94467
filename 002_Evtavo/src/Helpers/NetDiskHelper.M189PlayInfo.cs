/*
 * Turns a file on an M189 drive into a playable media view model and attaches its external
 * subtitles. GetNetDiskMediaInfo gets cached credentials, resolves a play URL with
 * ResolveStreamAsync, asks FindSubtitlesAsync for candidates, downloads each one with
 * DownloadSubtitleAsync and adds it to the PlayRelatedInfo. AttachSubtitlesAsync changes a
 * candidate list in place: it raises match levels from a server match query, then removes
 * candidates whose extension is in the international-language set. StaysUnderPrefix keeps the
 * subtitle cache paths inside their folders.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Numerics;
using System.Text;
using System.Text.Json;
using Evtavo.Converters.Extra;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.Windows.AppNotifications;
using Newtonsoft.Json;
using Path = System.IO.Path;
using Evtavo.Constants;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    private partial class M189DiskProvider : NetDiskBase
    {
        /// <summary>
        ///     查询匹配的字幕
        /// </summary>
        private static async Task AttachSubtitlesAsync(List<SubtitleCandidate> subtitleInfoArray,
            string mediaFilePath, PlayRelatedInfo info)
        {
            // Only candidates still at level Other are sent to the server, so candidates already
            // ranked higher keep their level.
            var subtitleInfoList = subtitleInfoArray
                .Where(sub => sub.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other).ToList();
            if (subtitleInfoList.Count == 0) return;

            try
            {
                // Takes the folder part of the media path, for example "/Movies/a.mkv" gives
                // "/Movies" and a key of "/Movies/a.srt". A path with no slash uses
                // LangHelper.GetPackageName() instead.
                var lastSlashIndex = mediaFilePath.LastIndexOf('/');
                var mediaFolderPath = lastSlashIndex >= 0
                    ? mediaFilePath.Substring(0, lastSlashIndex)
                    : LangHelper.GetPackageName();

                string BuildMatchKey(SubtitleCandidate subtitle)
                {
                    // A path such as "/a.mkv" has its slash at index 0, so the folder is empty and
                    // the key is the bare label.
                    return !string.IsNullOrEmpty(mediaFolderPath)
                        ? mediaFolderPath + "/" + subtitle.Label
                        : subtitle.Label;
                }

                // Maps each match key back to its candidate so server paths can be resolved. When
                // two candidates share a key, the first one wins, though both are still sent in
                // the request.
                var externalSubtitlePathMap = new Dictionary<string, SubtitleCandidate>();
                foreach (var subtitle in subtitleInfoList)
                {
                    var relativeSubtitlePath = BuildMatchKey(subtitle);
                    if (!externalSubtitlePathMap.ContainsKey(relativeSubtitlePath))
                        externalSubtitlePathMap[relativeSubtitlePath] = subtitle;
                }

                // An empty TMDB id and a season or episode index of zero or less are sent as null.
                var request = new SubtitleMatch_REQ
                {
                    video_path = mediaFilePath,
                    media_type = (int)info.MediaType,
                    tmdb_id = string.IsNullOrEmpty(info.TmdbId) ? null : info.TmdbId,
                    season_index = info.SeasonIndex <= 0 ? null : info.SeasonIndex,
                    episode_index = info.EpisodeIndex <= 0 ? null : info.EpisodeIndex,
                    subtitle_path_list = subtitleInfoList
                        .Select(subtitle => new SubtitleMatchFileItem
                        {
                            file_path = BuildMatchKey(subtitle),
                            download_url = subtitle.FileUri?.ToString()
                        })
                        .ToList()
                };

                var subtitleMatchResult = await NtHelper.Query_SubtitleMatch(request);
                // A null result, a non-zero code or missing data all take the failure branch,
                // because a null result makes the code comparison true.
                if (subtitleMatchResult?.code != 0 || subtitleMatchResult.data == null)
                {
                    LogService.Log(
                        "QuerySubtitles results exception,code:" + subtitleMatchResult?.code + "  message:" +
                        subtitleMatchResult?.message + "  inputSubtitles:" + subtitleInfoList.Count,
                        source: nameof(AttachSubtitlesAsync), lineNumber: 7460);
                    // On failure, levels stay as they were, but every candidate in the whole list,
                    // not only the Other ones, is removed if its label's extension is in the
                    // international-language set.
                    subtitleInfoArray.RemoveAll(subtitle =>
                        SubtitleExtensionsClassification.External_InternationalLanguageSubtitleExtensions.Contains(
                            Path.GetExtension(subtitle.Label).ToLowerInvariant()));
                }
                else
                {
                    // The best match is promoted only when its path equals one of the built keys
                    // exactly.
                    var bestMatchPath = subtitleMatchResult.data.best_match?.file_path;
                    if (!string.IsNullOrEmpty(bestMatchPath) &&
                        externalSubtitlePathMap.TryGetValue(bestMatchPath, out var bestMatchSubtitle))
                        bestMatchSubtitle.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest;

                    // A null match list counts as empty. Paths that are unknown or equal to the
                    // best match are skipped, and only candidates still at Other become
                    // ServerList.
                    foreach (var matchItem in subtitleMatchResult.data.match_list ??
                                              Enumerable.Empty<SubtitleMatchFileResult>())
                        if (!string.IsNullOrEmpty(matchItem.file_path) &&
                            matchItem.file_path != bestMatchPath &&
                            externalSubtitlePathMap.TryGetValue(matchItem.file_path, out var matchedSubtitle) &&
                            matchedSubtitle.Level == PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other)
                            matchedSubtitle.Level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList;

                    // The same extension-based removal also runs after a successful match, so
                    // ranked candidates with those extensions are dropped too. The count removed
                    // is logged.
                    var removedSubtitleCount = subtitleInfoArray.RemoveAll(sub =>
                        SubtitleExtensionsClassification.External_InternationalLanguageSubtitleExtensions.Contains(
                            Path.GetExtension(sub.Label).ToLowerInvariant()));
                    LogService.Log(
                        "User not enable auto load subtitle, clear international not-zh subtitles count: " +
                        removedSubtitleCount,
                        source: nameof(AttachSubtitlesAsync), lineNumber: 7485);
                }
            }
            catch (Exception ex)
            {
                // Any exception is only logged, so the list may keep partly updated levels and may
                // not have had the removal applied.
                LogService.Log("QuerySubtitles exception,error:" + ex.Message,
                    source: nameof(AttachSubtitlesAsync), lineNumber: 7489);
            }
        }

        public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo) => await GetNetDiskMediaInfo(playInfo);

        private static async Task<(bool success, string fatalErrorMessage, MediaViewModel? mediaViewModel)>
            GetNetDiskMediaInfo(PlayRelatedInfo info)
        {
            // Credentials are looked up by the drive's user id.
            var cloudCredentialInfo =
                await GetM189CredentialsAsync(info.Base_File_Info.drive_path_info.drive_user_id);
            if (cloudCredentialInfo == null)
            {
                LogService.Log("GetNetDiskMediaInfo getAllCloudInfo exception,cloud info is null",
                    source: nameof(GetNetDiskMediaInfo), lineNumber: 7184);
                // A first miss clears all cached credentials and retries once, in case stale
                // entries caused it.
                ClearAllCredentialsInfo();
                cloudCredentialInfo =
                    await GetM189CredentialsAsync(info.Base_File_Info.drive_path_info.drive_user_id);
            }

            // A second miss is reported as a no-auth play failure and returns an empty message
            // with no view model.
            if (cloudCredentialInfo == null)
            {
                var log = "Not login cloud, cloud type = " + info.Base_File_Info.drive_path_info.drive_user_id +
                          ",stream can't get";
                LogService.Log(log, source: nameof(GetNetDiskMediaInfo), lineNumber: 7191);
                DataReportHelper.SendPlayFailEvent((int)info.MediaType,
                    info.Base_File_Info.drive_path_info.drive_type, SecretStr.playError_noAuth, log);
                return (false, string.Empty, null);
            }

            // The user name is passed on to stream resolution together with the credential's
            // family id and token.
            var netDiskUserName = await NetDiskHelper.GetNetDiskUserName(info.Base_File_Info.drive_path_info.drive_type,
                info.Base_File_Info.drive_path_info.drive_user_id);

            (string playUrl, BigInteger cloudStorageCapacity, string cloudStorageType) tuple =
                await ResolveStreamAsync(info.Base_File_Info.drive_path_info.m189_cloud_type,
                    info.Base_File_Info.drive_path_info.file_id,
                    cloudCredentialInfo.family_id, cloudCredentialInfo.token, netDiskUserName);

            var playUrl = tuple.playUrl;

            var netdiskTotalBytes = tuple.cloudStorageCapacity;
            var cloudStorageType = tuple.cloudStorageType;
            // With no URL, the storage type from the stream tuple is returned in the error-message
            // slot.
            if (string.IsNullOrEmpty(playUrl))
            {
                var err = "Can't get fileDownloadUrl,playUrl is empty";
                LogService.Log(err, source: nameof(GetNetDiskMediaInfo), lineNumber: 7202);
                DataReportHelper.SendPlayFailEvent((int)info.MediaType,
                    info.Base_File_Info.drive_path_info.drive_type, SecretStr.playError_noAuth, err);
                return (false, cloudStorageType, null);
            }

            LogService.Log("GetNetDiskMediaInfo GetPlayInfo viewmodel suceess,url:" + playUrl +
                           ", cloudTotalBytes:" +
                           netdiskTotalBytes, source: nameof(GetNetDiskMediaInfo), lineNumber: 7206);
            // The total storage bytes from stream resolution are passed on to the subtitle search.
            var subtitles = await FindSubtitlesAsync(info.Base_File_Info.drive_path_info.file_path,
                info.Base_File_Info.drive_path_info.m189_cloud_type, netdiskTotalBytes,
                cloudCredentialInfo.family_id,
                cloudCredentialInfo.token, info);

            // Subtitles are added in ascending numeric Level order. OrderBy is stable, so
            // subtitles with equal levels keep the order the search returned them in.
            foreach (var subtitle in subtitles.OrderBy(x => (int)x.Level))
            {
                // The cache name is the file id followed by the label. A failed download returns
                // an empty string, and that empty string is still stored as the local path.
                var subtitleLocalPath = await DownloadSubtitleAsync(subtitle.FileUri.ToString(),
                    info.Base_File_Info.drive_path_info.file_id + subtitle.Label);
                info.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(subtitle.Label,
                    subtitle.FileUri, subtitleLocalPath, subtitle.Level));

                LogService.Log(
                    "GetNetDiskMediaInfo  netdisk video, mediaTitle = " + info.PlayerTitle +
                    ", add subtitle, path: " + subtitle.Label +
                    ", matchLevel: " + subtitle.Level + ", url:" + subtitle.FileUri.OriginalString +
                    " ,id = " + subtitleLocalPath, source: nameof(GetNetDiskMediaInfo), lineNumber: 7215);
            }

            return (true, string.Empty, MainWindowManager.CreateMediaViewModel(playUrl, info));
        }

        private static async Task<string> DownloadSubtitleAsync(string downloadUrl, string cacheFileName)
        {
            // The cache folder is created on each call. CreateDirectory does nothing if it already
            // exists.
            var appDataPath =
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var subFolder = Path.Combine(appDataPath, SecretStr.M3u8CachePath);
            Directory.CreateDirectory(subFolder);

            // The folder and name are joined by plain concatenation rather than Path.Combine, so
            // any separator must already be part of the strings.
            var saveFile = subFolder + cacheFileName;

            // The raw download goes to a second path with SecretStr.Txt inserted, and the UTF-8
            // converted copy goes to saveFile.
            var subPath = subFolder + SecretStr.Txt + cacheFileName;
            // The label comes from the drive listing. If either resolved path leaves its prefix
            // folder, for example through "..", no file is written.
            if (!StaysUnderPrefix(subFolder, saveFile) || !StaysUnderPrefix(subFolder + SecretStr.Txt, subPath))
            {
                LogService.Log("GetFileId invalid subtitle path, url: " + downloadUrl + ",path:" + cacheFileName +
                               ",return empty path", source: nameof(DownloadSubtitleAsync), lineNumber: 7640);
                return string.Empty;
            }

            // An existing file is reused only if it is larger than 200 bytes. Smaller files count
            // as incomplete and are downloaded again.
            if (File.Exists(saveFile))
            {
                var fileInfo = new FileInfo(saveFile);
                if (fileInfo.Length > 200) return saveFile;
            }

            try
            {
                // A new client with a fixed header set and a timeout is built for each download.
                using var request = new HttpRequestMessage(HttpMethod.Get, downloadUrl);
                var client = new EvtavoHttpClient();
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add(SecretStr.UserAgent, SecretStr.UserAgent_Value);
                client.DefaultRequestHeaders.Add(SecretStr.Accept, SecretStr.Accept_Value);
                client.DefaultRequestHeaders.Add(SecretStr.AcceptLanguage,
                    SecretStr.AcceptLanguage_Value);
                client.DefaultRequestHeaders.Add(SecretStr.AcceptEncoding,
                    SecretStr.AcceptEncoding_Value);
                client.DefaultRequestHeaders.Add(SecretStr.Connection, SecretStr.Connection_Value);
                client.DefaultRequestHeaders.Add(SecretStr.Referer, SecretStr.Referer_Value);
                client.DefaultRequestHeaders.Add(SecretStr.UpgradeInsecureRequests,
                    SecretStr.UpgradeInsecureRequests_Value);
                client.DefaultRequestHeaders.Add(SecretStr.ExtraHeader, SecretStr.ExtraHeader_Value);
                client.Timeout = TimeSpan.FromSeconds(EvtavoConst.DownloadTimeoutSeconds);

                var response = await client.SendAsync(request);
                // A non-success status throws here and falls through to the shared failure return.
                response.EnsureSuccessStatusCode();

                var bytes = await response.Content.ReadAsByteArrayAsync();
                await File.WriteAllBytesAsync(subPath, bytes);

                if (File.Exists(subPath))
                {
                    // The raw bytes are re-encoded to UTF-8 into saveFile. The result is accepted
                    // only if it is over 200 bytes, the same threshold as the cache check.
                    FileCharsetConvertHelper.Convert(subPath, saveFile, Encoding.UTF8);
                    var subFileInfo = new FileInfo(saveFile);
                    if (subFileInfo.Length > 200) return saveFile;
                }
            }
            catch (Exception ex)
            {
                LogService.Log("GetFileId download fail, url: " + downloadUrl + ",path:" + subPath +
                               ",threadId:" + Thread.CurrentThread.ManagedThreadId + ",message:" + ex.Message,
                    source: nameof(DownloadSubtitleAsync), lineNumber: 7668);
            }

            // Every failure path, whether thrown, missing or too small, ends here with an empty
            // path.
            LogService.Log("GetFileId download fail, url: " + downloadUrl + ",path:" + subPath +
                           ",return empty path", source: nameof(DownloadSubtitleAsync), lineNumber: 7670);
            return string.Empty;
        }

        /// <summary>
        /// Appending "_" and taking the directory gives the folder the prefix text points into:
        /// "C:\c\" gives "C:\c", while "C:\c" gives "C:\". The root gets a trailing separator so
        /// that "C:\c2" does not match "C:\c". The comparison ignores case, and no derivable
        /// directory returns false.
        /// </summary>
        private static bool StaysUnderPrefix(string prefix, string path)
        {
            var baseDir = Path.GetDirectoryName(Path.GetFullPath(prefix + "_"));
            if (string.IsNullOrEmpty(baseDir)) return false;
            var root = Path.TrimEndingDirectorySeparator(baseDir) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
