using Evtavo.Core;
using Evtavo.Models;
using Evtavo.Services;
using Evtavo.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using static Evtavo.Core.http;
using static Evtavo.Helpers.LanguageHelper;
using static Evtavo.Models.MediaInfo;
using static Evtavo.Models.MediaInfo.MediaDetailsInfo;
using static Evtavo.Models.RefreshToken;
using static Evtavo.NtHelperResponse;
using static Evtavo.Services.LocalMedia;
using static Evtavo.Services.NtHttpService;
using static Evtavo.Models.PlayRelatedInfo;
using static Evtavo.Services.M139ApiClient;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using xx = Resources.StringPool;
using System.Text;
using static Evtavo.Services.WebDevApiClient;
using static Evtavo.Services.PathService;
using static Evtavo.Helpers.NtHelperRecord;
using static Evtavo.Services.LogService;

namespace Evtavo.Helpers;
public partial class NetDiskHelper
{
    public partial class EmbyNetDisk : NetDiskBase
    {
        public const uint ImageCrewMaxWidth = 185;
        public const uint ImageCategoryMaxWidth = 342;
        public const uint ImageCoverMaxWidth = 342;
        public const uint ImageEpisodeMaxWidth = 1280;
        /// <summary>
        /// Playback through this client never goes through the strm path.
        /// </summary>
        public bool IsStrmPlayback(PlayRelatedInfo playRelatedInfo) => false;
        /// <summary>
        /// 获取用户昵称
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetNetDiskUserNameAsync(string userId)
        {
            // The user id is shown as the display name; no lookup is made.
            return await Task.FromResult(userId);
        }

        /// <summary>
        /// 网盘显示名称
        /// </summary>
        /// <returns></returns>
        public string GetNetDiskShowName() => xx.QR();

        /// <summary>
        /// ，这用于 DataReportService 之用 .
        /// </summary>
        /// <returns></returns>
        public string GetVideoOriginalPlatformForDataReport()
        {
            return xx.SV();
        }

        public async Task<(
                bool success,
                string message,
                MediaViewModel media
            )> CreateNewMediaViewModel(PlayRelatedInfo playRelatedInfo)
        {
            // 根据 EmbyId 获取播放信息（视频 URL 地址，字幕地址）
            var (success, playbackUrl, subtitles, chapters, episodeId) = await GetVideoUrlByEmbyId(playRelatedInfo.EmbyId, playRelatedInfo.MediaSource.Id);
            // Episode id, media type and source path are cached with the media so detail lookups
            // later do not need another server round trip. A null PathInfo is stored as an empty
            // string.
            var mediadata = new MediaParam()
            {
                SourceType = playRelatedInfo.SourceType,
                StreamType = playRelatedInfo.StreamType,
                EmbySubtitleType = playRelatedInfo.EmbySubtitleType,
                EmbyMediaStreamType = playRelatedInfo.EmbyMediaStreamType,
                FeaturedPlaylistType = playRelatedInfo.FeaturedPlaylistType,
                MediaUrl = playbackUrl,
                Chapters = chapters?.Select(chapter => new NtHelperResponse.CdChapterInfo()
                {
                    Name = chapter.Name,
                    StartPositionTicks = chapter.StartPositionTicks,
                    ImageTag = chapter.ImageTag
                }).ToArray(),
                ExternalSubtitles = subtitles?.Select(subtitle => new ExternalSubtitle()
                {
                    Name = subtitle,
                    ExternalStreamType = ExternalSubtitle.ExternalType.VideoFile
                }).ToArray(),
                MediaPostDetailsInfoCache = new(episodeId, MediaInfo.MediaType.TvSeries, playRelatedInfo.MediaSource.Id, playRelatedInfo.MediaSource.PathInfo ?? string.Empty)
            };

            // The message is always empty here; success comes straight from the playback lookup
            // even when the URL is missing.
            return (success, string.Empty, new MediaViewModel(mediadata));
        }

        public void SetMediaViewModelOptions(MediaViewModel model)
        {
            if (model.Source is Uri uri)
            {
                // Both branches choose options by whether the host or string contains the same
                // marker. A Uri is checked on its host only, while a plain string is searched as a
                // whole.
                model.SetOptions(uri.Host.Contains(xx.ahS())
                                ? xx.aiR()
                                              : xx.oX() + baseUrl);
                return;
            }
            if (model.Source is string strUri)
            {
                model.SetOptions(strUri.Contains(xx.ahS())
                                ? xx.aiR()
                               : xx.oX() + baseUrl);
            }
        }

        public static async Task<EmbyUserConfigInfo> GetUserConfigInfoById(GetDriveAllTokens_RES.Emby_credentials credential)
        {
            // UriBuilder is used so that the credential's port overrides any port given in
            // emby_host. Setting Query replaces any query already present on the host string.
            var url = new UriBuilder(credential.emby_host + xx.tu());
            url.Port = credential.emby_port;
            var param = $"X-Emby-Token={credential.access_token}";
            url.Query = param;
            var resp = await Core.http.GetString_wk(url.Uri, httpClient: EvtavoHttpClient.Instance);
            return await Task.FromResult(JsonConvert.DeserializeObject<EmbyUserConfigInfo>(resp));
        }

        private static string ResolveProviderName(string contentType)
        {
            if (xx.aiz() == contentType) return xx.uw();
            if (xx.aJA() == contentType) return xx.VO();
            if (xx.aJa() == contentType) return xx.Rd();
            return xx.aJB();
        }

        /// <summary>
        /// GetMediaLibraryList , 如果 item 非空这获取子列表
        /// </summary>
        /// <returns></returns>
        public static async Task<EmbyRecord.MediaLibraryInfo> GetMediaLibraryList(GetDriveAllTokens_RES.Emby_credentials credential, EmbyRecord.Item item = null, int? startIndex = null, int? limit = null, bool cacheOnly = false)
        {
            // These parameters are fixed for every library request. The optional ones below are
            // added only when given, so a null startIndex or limit leaves paging to the server
            // defaults.
            var paramDict = new Dictionary<string, string>()
            {
                [xx.OF()] = xx.OG(),
                [xx.iB()] = xx.iL(),
                [xx.OH()] = xx.iM(),
                [xx.OI()] = xx.OJ(),
                [xx.OK()] = xx.OL(),
                [xx.l0()] = xx.iP(),
                [xx.lV()] = xx.lT(),
                [xx.OM()] = xx.ON()
            };
            // With an item, its children are listed; without one, the top-level libraries are
            // requested instead.
            if (item is not null)
            {
                paramDict.Add(xx.FS(), item.Id);
            }
            else
            {
                paramDict.Add(xx.OO(), xx.OP());
            }

            if (startIndex is not null)
            {
                paramDict.Add(xx.ma(), $"{startIndex.Value}");
            }

            if (limit is not null)
            {
                paramDict.Add(xx.mb(), $"{limit.Value}");
            }

            var queryItemsUrl = PathService.GetAccessToken(credential.emby_host, queryParam: xx.tt(), paramDict);
            try
            {
                string resp;
                // In cache-only mode an empty or blank response means nothing is cached and gives
                // null. The live path returns null only when an exception is thrown.
                if (cacheOnly)
                {
                    resp = await WebDevApiClient.GetString(queryItemsUrl.AbsoluteUri, httpClient: EvtavoHttpClient.Instance);
                    if (string.IsNullOrWhiteSpace(resp)) return null;
                }
                else
                {
                    resp = await Core.http.GetString_wk(queryItemsUrl);
                }
                return await Task.FromResult(JsonConvert.DeserializeObject<EmbyRecord.MediaLibraryInfo>(resp));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// GetMediaLibraryLatestItemList
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static async Task<List<Item>> GetMediaLibraryLatestItemList(GetDriveAllTokens_RES.Emby_credentials credential, string parentId, int? limit, int? startIndex = null, bool cacheOnly = false)
        {
            // The thumbnail language is fetched first because it is awaited inside the
            // initializer, and it is needed before the URL is built.
            var paramDict = new Dictionary<string, string>()
            {
                [xx.OQ()] = await LanguageHelper.GetUserEmbyThumbLanguage(),
                [xx.OR()] = xx.OS(),
                [xx.FC()] = xx.OT(),
                [xx.OU()] = xx.OV(),
                [xx.OW()] = xx.OX(),
                [xx.OY()] = xx.OZ(),
                [xx.Pa()] = xx.iN(),
                [xx.Pb()] = xx.iL(),
                [xx.Pc()] = xx.iM(),
                [xx.Pd()] = xx.Pe(),
                [xx.lV()] = xx.lT(),
                [xx.Pf()] = xx.Pg()
            };

            if (limit is not null)
            {
                paramDict.Add(xx.mb(), $"{limit.Value}");
            }
            if (startIndex is not null)
            {
                paramDict.Add(xx.ma(), $"{startIndex.Value}");
            }

            var accessUrl = PathService.GetAccessToken(credential.emby_host, queryParam: xx.tv(), paramDict);
            try
            {
                string resp;
                if (cacheOnly)
                {
                    resp = await WebDevApiClient.GetString(accessUrl.AbsoluteUri, httpClient: EvtavoHttpClient.Instance);
                }
                else
                {
                    resp = await Core.http.GetString_wk(accessUrl);
                }
                // An empty response gives an empty list while an exception gives null, so callers
                // can tell "no items" from a failed request.
                if (string.IsNullOrWhiteSpace(resp)) return new List<Item>();
                var obj = JsonConvert.DeserializeObject<List<EmbyRecord.Item>>(resp);
                return await Task.FromResult(obj);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    private partial class NetDiskPlayPreparer : NetDiskBase
    {
        public static async Task<(int, List<string>, List<(string, string)>)?> LoginAndListFilesAsync(GetDriveAllTokens_RES.M139_credentials credentials, string fileId, PlayRelatedInfo playInfo)
        {
            var queryParams = BuildCredentialJson(credentials);
            var downloadInfo = await NtHelper.Query_M139DownloadInfo(queryParams, fileId);
            if (downloadInfo is null)
            {
                LogService.Log(xx.aMy() + fileId, xx.aMZ(), xx.Sq(), 2694);
                return null;
            }
            else if (downloadInfo.Value.Item1 != 0)
            {
                LogService.Log($"{xx.aMz()}{downloadInfo}", xx.aMZ(), xx.Sq(), 2699);
                // A non-zero status is passed back with empty lists so the caller can tell a
                // service error from a null result, which means the query itself failed.
                return (downloadInfo.Value.Item1, new List<string>(), new List<(string, string)>());
            }
            var fileInfo = await NtHelper.Query_M139DiskFileContentInfo(queryParams, fileId);
            if (fileInfo is null)
            {
                LogService.Log(xx.amA() + fileId, xx.aMZ(), xx.Sq(), 2707);
                return null;
            }
            var (_, directoryPath, filePath, parentId) = fileInfo.Value;
            // The tuple is deconstructed before this check, but its parts are used only when the
            // status is zero.
            if (fileInfo.Value.Item1 != 0)
            {
                LogService.Log($"{xx.ama()}{fileId}{xx.amB()}{fileInfo.Value}", xx.aMZ(), xx.Sq(), 2713);
                return (fileInfo.Value.Item1, new List<string>(), new List<(string, string)>());
            }
            List<string> subtitleNames;
            if (string.IsNullOrEmpty(directoryPath)) subtitleNames = new();
            else subtitleNames = await GetFileNamesAsync(directoryPath);
            // An empty listing is only logged; playback continues with the main link alone.
            if (subtitleNames.Count is 0)
            {
                LogService.Log(xx.amb() + directoryPath, xx.aMZ(), xx.Sq(), 2723);
            }
            // The main file's download link always goes to index 0, so callers can treat the first
            // entry as the video and the rest as names found in the directory listing.
            subtitleNames.Insert(0, downloadInfo.Value.Item2);
            // Without a parent folder there is nothing to scan for sibling subtitles, so success
            // is returned with no subtitle entries.
            if (string.IsNullOrEmpty(parentId)) return (0, subtitleNames, new List<(string, string)>());

            var files = await ParseFileListAsync(queryParams, parentId, 2);
            if (files is null)
            {
                LogService.Log(xx.amC() + parentId, xx.aMZ(), xx.Sq(), 2737);
                // A failed folder listing still counts as success: the video can play without
                // external subtitles.
                return (0, subtitleNames, new List<(string, string)>());
            }
            var subtitleEntries = new List<(string, string)>();
            var videoName = Path.GetFileNameWithoutExtension(filePath);
            var candidates = new List<SubtitleCandidate>();
            foreach (var (driveFileId, driveFileName, ext) in files)
            {
                // Only files whose lowercased extension is in this set are considered; comparing
                // in lowercase lets upper-case extensions match too.
                if (!new string[] { xx.RB(), xx.Ra(), xx.Rb() }.Contains(ext.ToLower())) continue; // 必须是字幕类型的后缀名
                var name = Path.GetFileNameWithoutExtension(driveFileName);
                PlayRelatedInfo.ExternalSubtitle.MatchLevel matchLvl;
                // Matching ignores case and compares names without extensions. For the video
                // "Film.mkv", "film.srt" is an exact match, "Film.en.ass" is a prefix match, and
                // anything else falls to the lowest level.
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
            await AttachSubtitlesAsync(candidates, playInfo);
            // OrderBy is stable, so candidates with the same match level keep their folder-listing
            // order, and better matches are queried and added first.
            var sortedCandidates = candidates.OrderBy(x => (int)x.Match).ToList();
            foreach (var subt in sortedCandidates)
            {
                // Each subtitle needs its own download-link query. A failure is logged and that
                // file is skipped, so one bad file does not drop the others.
                var subtFileInfo = await NtHelper.Query_M139DownloadInfo(queryParams, subt.Key);
                if (subtFileInfo is null)
                {
                    LogService.Log(xx.amc() + subt.Key, xx.aMZ(), xx.Sq(), 2789);
                }
                else if (subtFileInfo.Value.Item1 != 0)
                {
                    LogService.Log($"{xx.amD()}{subt.Key}{xx.amd()}{subtFileInfo.Value}", xx.aMZ(), xx.Sq(), 2794);
                }
                else
                {
                    subtitleEntries.Add((subt.FileName, subtFileInfo.Value.Item2));
                }
            }
            return (0, subtitleNames, subtitleEntries);
        }

        public async Task<string> GetNetDiskUserNameAsync(string userId)
        {
            // This default is returned when no credential matches userId or when the token lookup
            // yields no m139 credentials.
            var userName = xx.GetString5();
            var tokensInfo = await GetDriveTokensAsync();
            foreach (var credential in tokensInfo?.data?.m139_credentials ?? Enumerable.Empty<GetDriveAllTokens_RES.M139_credentials>())
            {
                if (credential.user_id != userId) continue;
                if (string.IsNullOrEmpty(credential?.username))
                {
                    // A credential with no username falls back to its own user_id, then to the
                    // userId argument; the loop stops at the first matching credential either way.
                    userName = !string.IsNullOrEmpty(credential?.user_id) ? credential.user_id : userId;
                    break;
                }
                // 如果是手机号，打星号
                var sb = new StringBuilder(credential.username);
                // Only names longer than seven characters are masked; shorter ones are returned
                // unchanged. For an eleven-character name the fourth through seventh characters
                // become '*', keeping the first three and the last four visible.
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

        static async Task<List<string>> GetFileNamesAsync(string url)
        {
            var list = new List<string>();
            HttpClient httpClient = new EvtavoHttpClient();
            string result;
            try
            {
                // Network errors and timeouts are logged and give an empty list rather than
                // throwing, so a missing listing never blocks playback.
                result = await httpClient.GetStringAsync(url);
            }
            catch (System.Net.Http.HttpRequestException e)
            {
                var errorMsg = $"{xx.amE()}{url}{xx.ame()}{e.StatusCode}{xx.amF()}{e.Message}";
                LogService.Log(errorMsg, xx.amf(), xx.Sq(), 2932);
                return list;
            }
            catch (System.Threading.Tasks.TaskCanceledException e)
            {
                var errorMsg = xx.amG() + url + xx.amF() + e.Message;
                LogService.Log(errorMsg, xx.amf(), xx.Sq(), 2937);
                return list;
            }
            if (string.IsNullOrEmpty(result))
            {
                var errorMsg = xx.amg() + url;
                LogService.Log(errorMsg, xx.amf(), xx.Sq(), 2942);
                return list;
            }
            // The listing is trusted only when the URL holds SharedKey. Everything from the first
            // occurrence of SharedKey onward is cut off to get the base that entry names are
            // appended to.
            if (!url.Contains(SharedKey))
            {
                var errorMsg = xx.amH() + SharedKey + xx.rq() + url;
                LogService.Log(errorMsg, xx.amf(), xx.Sq(), 2948);
                return list;
            }
            var idy = url.IndexOf(SharedKey, StringComparison.Ordinal);
            if (idy < 0)
            {
                var errorMsg = xx.amH() + SharedKey + xx.rq() + url;
                LogService.Log(errorMsg, xx.amf(), xx.Sq(), 2954);
                return list;
            }
            url = url.Substring(0, idy);
            var itemNameStrList = result.Split('\n').ToList();
            for (int i = 0; i < itemNameStrList.Count; i++)
            {
                // A marker line means the next line holds an entry name. The bounds check stops a
                // marker on the final line from reading past the end.
                if (itemNameStrList[i].StartsWith(xx.amh()) && (i + 1) < itemNameStrList.Count)
                {
                    string nextItemName = url + itemNameStrList[i + 1];
                    list.Add(nextItemName);
                }
            }
            return list;
        }
    }
}
