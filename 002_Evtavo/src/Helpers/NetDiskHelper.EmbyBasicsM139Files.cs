/*
 * Provides one network-disk backend's fixed display values and media options, and prepares a file
 * on that disk for playback. LoginAndListFilesAsync uses stored credentials to fetch the file's
 * download address and path details. It then reads a name listing from the file's directory
 * address through GetFileNamesAsync, scans the parent folder for subtitle files, ranks them
 * against the video name and resolves each one's download address. GetNetDiskUserNameAsync looks
 * up a display name in the drive token list and masks part of it.
 */
using Evtavo.Services;
using Evtavo.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using StringPool = Resources.StringPool;
using System.Text;
using static Evtavo.Helpers.NtHelperRecord;

namespace Evtavo.Helpers;
public partial class NetDiskHelper
{
    public partial class EmbyNetDisk : NetDiskBase
    {
        /// <summary>
        /// Maximum widths for crew, category, cover and episode images.
        /// </summary>
        public const uint ImageCrewMaxWidth = 185;
        public const uint ImageCategoryMaxWidth = 342;
        public const uint ImageCoverMaxWidth = 342;
        public const uint ImageEpisodeMaxWidth = 1280;
        /// <summary>
        /// Playback on this backend is never treated as strm playback, whatever the play info
        /// holds.
        /// </summary>
        public override bool IsStrmPlayback(PlayRelatedInfo playRelatedInfo) => false;
        /// <summary>
        /// 获取用户昵称
        /// </summary>
        /// <returns></returns>
        public override async Task<string> GetNetDiskUserNameAsync(string userId)
        {
            // The user id itself is the name; Task.FromResult wraps it in an already completed
            // task.
            return await Task.FromResult(userId);
        }

        /// <summary>
        /// 网盘显示名称
        /// </summary>
        /// <returns></returns>
        public override string GetNetDiskShowName() => StringPool.QR();

        /// <summary>
        /// ，这用于 DataReportService 之用 .
        /// </summary>
        /// <returns></returns>
        public override string GetVideoOriginalPlatformForDataReport()
        {
            return StringPool.SV();
        }

        /// <summary>
        /// Source may be a Uri or a string and gets the same marker test either way; any other
        /// Source type leaves the options untouched.
        /// </summary>
        public override void SetMediaViewModelOptions(MediaViewModel model)
        {
            if (model.Source is Uri uri)
            {
                // For a Uri only the host is searched, so the marker inside a path or query does
                // not count; the fallback option appends this disk's baseUrl.
                model.SetOptions(uri.Host.Contains(StringPool.ahS())
                                ? StringPool.aiR()
                                              : StringPool.oX() + baseUrl);
                return;
            }
            if (model.Source is string strUri)
            {
                model.SetOptions(strUri.Contains(StringPool.ahS())
                                ? StringPool.aiR()
                               : StringPool.oX() + baseUrl);
            }
        }

        /// <summary>
        /// Compares by exact string equality, in this order; any unmatched content type, including
        /// null, falls back to the last pooled name.
        /// </summary>
        private static string ResolveProviderName(string contentType)
        {
            if (StringPool.aiz() == contentType) return StringPool.uw();
            if (StringPool.aJA() == contentType) return StringPool.VO();
            if (StringPool.aJa() == contentType) return StringPool.Rd();
            return StringPool.aJB();
        }

    }

    private partial class NetDiskPlayPreparer : NetDiskBase
    {
        /// <summary>
        /// Returns null when a query yields nothing, the non-zero status code with two empty lists
        /// when a query fails, and otherwise code 0 with the name list and (file name, download
        /// address) subtitle pairs.
        /// </summary>
        public static async Task<(int, List<string>, List<(string, string)>)?> LoginAndListFilesAsync(GetDriveAllTokens_RES.M139_credentials credentials, string fileId, PlayRelatedInfo playInfo)
        {
            var queryParams = BuildCredentialJson(credentials);
            var downloadInfo = await NtHelper.Query_M139DownloadInfo(queryParams, fileId);
            // A null result aborts with null, while a non-zero code in Item1 is passed back to the
            // caller; Item2 holds the address used later.
            if (downloadInfo is null)
            {
                LogService.Log(StringPool.aMy() + fileId, StringPool.aMZ(), StringPool.Sq(), 2694);
                return null;
            }
            else if (downloadInfo.Value.Item1 != 0)
            {
                LogService.Log($"{StringPool.aMz()}{downloadInfo}", StringPool.aMZ(), StringPool.Sq(), 2699);
                return (downloadInfo.Value.Item1, new List<string>(), new List<(string, string)>());
            }
            var fileInfo = await NtHelper.Query_M139DiskFileContentInfo(queryParams, fileId);
            if (fileInfo is null)
            {
                LogService.Log(StringPool.amA() + fileId, StringPool.aMZ(), StringPool.Sq(), 2707);
                return null;
            }
            // Item1 is the status code checked below; the other three parts drive the directory
            // listing, name matching and folder scan.
            var (_, directoryPath, filePath, parentId) = fileInfo.Value;
            if (fileInfo.Value.Item1 != 0)
            {
                LogService.Log($"{StringPool.ama()}{fileId}{StringPool.amB()}{fileInfo.Value}", StringPool.aMZ(), StringPool.Sq(), 2713);
                return (fileInfo.Value.Item1, new List<string>(), new List<(string, string)>());
            }
            List<string> subtitleNames;
            // A missing directory address gives an empty list without any HTTP call; an empty list
            // is only logged, not treated as a failure.
            if (string.IsNullOrEmpty(directoryPath)) subtitleNames = new();
            else subtitleNames = await GetFileNamesAsync(directoryPath);
            if (subtitleNames.Count is 0)
            {
                LogService.Log(StringPool.amb() + directoryPath, StringPool.aMZ(), StringPool.Sq(), 2723);
            }
            // The main file's download address is inserted first, so index 0 always holds it and
            // any listed names follow.
            subtitleNames.Insert(0, downloadInfo.Value.Item2);
            // Without a parent id there is no folder to scan, so the call still succeeds with no
            // subtitle entries.
            if (string.IsNullOrEmpty(parentId)) return (0, subtitleNames, new List<(string, string)>());

            // A failed folder listing is logged but still returns code 0 with the names gathered
            // so far.
            var files = await ParseFileListAsync(queryParams, parentId, 2);
            if (files is null)
            {
                LogService.Log(StringPool.amC() + parentId, StringPool.aMZ(), StringPool.Sq(), 2737);
                return (0, subtitleNames, new List<(string, string)>());
            }
            var subtitleEntries = new List<(string, string)>();
            var videoName = Path.GetFileNameWithoutExtension(filePath);
            var candidates = new List<SubtitleCandidate>();
            foreach (var (driveFileId, driveFileName, ext) in files)
            {
                // Lowercasing the extension makes the check case-insensitive against the three
                // pooled extensions; every other file is skipped.
                if (!new string[] { StringPool.RB(), StringPool.Ra(), StringPool.Rb() }.Contains(ext.ToLower())) continue; // 必须是字幕类型的后缀名
                var name = Path.GetFileNameWithoutExtension(driveFileName);
                PlayRelatedInfo.ExternalSubtitle.MatchLevel matchLvl;
                // Names are compared without extensions and ignoring case: for video Movie.mkv,
                // Movie.srt is ExactName, Movie.en.srt is PrefixName, and Film.srt is Other.
                if (name.Equals(videoName, StringComparison.CurrentCultureIgnoreCase)) matchLvl = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;
                else if (name.StartsWith(videoName, StringComparison.CurrentCultureIgnoreCase)) matchLvl = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;
                else matchLvl = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;
                candidates.Add(new SubtitleCandidate()
                {
                    Key = driveFileId,
                    FileName = driveFileName,
                    Match = matchLvl
                });
            }
            // The unsorted candidates are handed over with the play info before ranking.
            await AttachSubtitlesAsync(candidates, playInfo);
            // OrderBy is stable, so candidates with the same match level keep their listing order;
            // the numeric enum value decides the rank.
            var sortedCandidates = candidates.OrderBy(x => (int)x.Match).ToList();
            foreach (var subt in sortedCandidates)
            {
                // Each subtitle needs its own download lookup; a null result or non-zero code is
                // logged and that candidate is left out without stopping the loop.
                var subtFileInfo = await NtHelper.Query_M139DownloadInfo(queryParams, subt.Key);
                if (subtFileInfo is null)
                {
                    LogService.Log(StringPool.amc() + subt.Key, StringPool.aMZ(), StringPool.Sq(), 2789);
                }
                else if (subtFileInfo.Value.Item1 != 0)
                {
                    LogService.Log($"{StringPool.amD()}{subt.Key}{StringPool.amd()}{subtFileInfo.Value}", StringPool.aMZ(), StringPool.Sq(), 2794);
                }
                else
                {
                    subtitleEntries.Add((subt.FileName, subtFileInfo.Value.Item2));
                }
            }
            return (0, subtitleNames, subtitleEntries);
        }

        /// <summary>
        /// Starts from a pooled default, which is returned unchanged when the token list is missing
        /// or has no matching credential.
        /// </summary>
        public override async Task<string> GetNetDiskUserNameAsync(string userId)
        {
            var userName = StringPool.GetString5();
            var tokensInfo = await GetDriveTokensAsync();
            foreach (var credential in tokensInfo?.data?.m139_credentials ?? Enumerable.Empty<GetDriveAllTokens_RES.M139_credentials>())
            {
                // Only the first credential whose user_id matches is used, because each branch
                // below ends with break.
                if (credential.user_id != userId) continue;
                if (string.IsNullOrEmpty(credential?.username))
                {
                    // With no username stored, the credential's own user_id is shown, or the
                    // requested id if that is empty too.
                    userName = !string.IsNullOrEmpty(credential?.user_id) ? credential.user_id : userId;
                    break;
                }
                // 如果是手机号，打星号
                var sb = new StringBuilder(credential.username);
                // Strings longer than seven characters get positions 3 to 6 replaced, so
                // ABCDEFGHIJK becomes ABC****HIJK; strings of seven or fewer stay as they are.
                if (sb.Length > 7)
                {
                    sb[3] = '*';
                    sb[4] = '*';
                    sb[5] = '*';
                    sb[6] = '*';
                }
                userName = sb.ToString();
                break;
            }
            return userName;
        }

        /// <summary>
        /// Downloads a text listing and returns the line after each marker line, prefixed with the
        /// part of the URL before SharedKey; every failure yields an empty list.
        /// </summary>
        static async Task<List<string>> GetFileNamesAsync(string url)
        {
            var list = new List<string>();
            HttpClient httpClient = new EvtavoHttpClient();
            string result;
            try
            {
                // Network errors and timeouts are caught below and turned into an empty list, so
                // callers never see these exceptions.
                result = await httpClient.GetStringAsync(url);
            }
            catch (System.Net.Http.HttpRequestException e)
            {
                var errorMsg = $"{StringPool.amE()}{url}{StringPool.ame()}{e.StatusCode}{StringPool.amF()}{e.Message}";
                LogService.Log(errorMsg, StringPool.amf(), StringPool.Sq(), 2932);
                return list;
            }
            catch (System.Threading.Tasks.TaskCanceledException e)
            {
                var errorMsg = StringPool.amG() + url + StringPool.amF() + e.Message;
                LogService.Log(errorMsg, StringPool.amf(), StringPool.Sq(), 2937);
                return list;
            }
            if (string.IsNullOrEmpty(result))
            {
                var errorMsg = StringPool.amg() + url;
                LogService.Log(errorMsg, StringPool.amf(), StringPool.Sq(), 2942);
                return list;
            }
            // The URL must contain SharedKey, because its position marks where the prefix for the
            // returned entries ends.
            if (!url.Contains(SharedKey))
            {
                var errorMsg = StringPool.amH() + SharedKey + StringPool.rq() + url;
                LogService.Log(errorMsg, StringPool.amf(), StringPool.Sq(), 2948);
                return list;
            }
            var keyIndex = url.IndexOf(SharedKey, StringComparison.Ordinal);
            if (keyIndex < 0)
            {
                var errorMsg = StringPool.amH() + SharedKey + StringPool.rq() + url;
                LogService.Log(errorMsg, StringPool.amf(), StringPool.Sq(), 2954);
                return list;
            }
            // Keeps only the text before SharedKey, e.g. base/SharedKey… becomes base/, which is
            // then joined with each listed name.
            url = url.Substring(0, keyIndex);
            var itemNameStrList = result.Split('\n').ToList();
            for (int i = 0; i < itemNameStrList.Count; i++)
            {
                // The bounds test skips a marker on the last line, since no name follows it.
                if (itemNameStrList[i].StartsWith(StringPool.amh()) && (i + 1) < itemNameStrList.Count)
                {
                    string nextItemName = url + itemNameStrList[i + 1];
                    list.Add(nextItemName);
                }
            }
            return list;
        }
    }
}
