/*
 * Resolves a drive file to a direct playback link for the original file and attaches subtitles
 * before a media model is built. CreateMediaViewModelAsync chooses between that path and the base
 * implementation. InitForDrivePath checks the file id, gets credentials, and asks the drive API
 * for the file's download link, refreshing the token once if it has expired. It then downloads
 * subtitle files through DownloadSubtitleAsync, collects resolution subtitles, and adds the access
 * token to the link. It logs each failure and reports it as a play-fail event before returning a
 * failed tuple.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Evtavo.Converters.Extra;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using static Evtavo.Helpers.NtHelperRecord;
using Resources;
using Evtavo.Constants;


namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        private partial class BaiduApiClient : NetDiskBase
        {
            /// <summary>A member plays the original file; any other account plays the drive's transcoded levels.</summary>
            public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo)
                => await CanPlayAsync(playInfo) ? await InitForDrivePath(playInfo) : await base.CreateMediaViewModelAsync(playInfo);

            /// <summary>
            /// On every return path errInfo is string.Empty, including failures, so the reason for
            /// a failure appears only in the log and in the play-fail report. On success the tuple
            /// carries the model built from the tokenised link.
            /// </summary>
            public async Task<(bool isSuccess, string errInfo, MediaViewModel model)> InitForDrivePath(PlayRelatedInfo playInfo)
            {
                // The id must parse as an unsigned 64-bit number, so a value such as "abc", "-5"
                // or one above ulong.MaxValue is rejected here before any network call is made.
                if (!ulong.TryParse(playInfo.Base_File_Info.drive_path_info.file_id, out ulong fileId))
                {
                    var parseError = StringPool.GetString3793() + playInfo.Base_File_Info.drive_path_info.file_id + StringPool.GetString3794();
                    LogService.Log(parseError, StringPool.GetString3016(), StringPool.GetString1905(), 190);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), parseError);
                    return (false, string.Empty, null);
                }
                else if (fileId == 0)
                {
                    // Zero parses but is handled separately, so it is logged and reported with a
                    // message of its own.
                    var zeroIdError = StringPool.GetString3793() + playInfo.Base_File_Info.drive_path_info.file_id + StringPool.GetString3795();
                    LogService.Log(zeroIdError, StringPool.GetString3016(), StringPool.GetString1905(), 197);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), zeroIdError);
                    return (false, string.Empty, null);
                }

                // Credentials are looked up by the drive user id. A null result leads to
                // NetDiskHelper.ClearAllCredentialsInfo and exactly one more lookup, and a second
                // null ends the attempt below.
                var credentials = await GetBaiduCredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
                if (credentials == null)
                {
                    LogService.Log(StringPool.GetString3796(), StringPool.GetString3016(), StringPool.GetString1905(), 206);
                    NetDiskHelper.ClearAllCredentialsInfo();
                    credentials = await GetBaiduCredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
                }

                if (credentials == null)
                {
                    var credentialsError = StringPool.GetString3797();
                    LogService.Log(credentialsError, StringPool.GetString3016(), StringPool.GetString1905(), 213);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), credentialsError);
                    return (false, string.Empty, null);
                }

                // The token is kept in a local because it may be replaced by a refreshed one. The
                // same variable is then used for the subtitle lookup and the final link, so all
                // three use the same token.
                var accessToken = credentials.token;

                // Only one id is requested, so a successful response is expected to describe just
                // this file, and list[0] is read later on that basis.
                var fileIds = new List<ulong> { fileId };
                var requestUrl = StringPool.GetString3798();
                var requestParams = new Dictionary<string, string>();
                requestParams[StringPool.GetString3290()] = StringPool.GetString3799();
                requestParams[StringPool.GetString3800()] = accessToken;
                // The id list is sent as a JSON array string inside a single query parameter.
                requestParams[StringPool.GetString3801()] = Json.StringifyAsync(fileIds);
                requestParams[StringPool.GetString3802()] = StringPool.GetString2294();
                requestParams[StringPool.GetString3803()] = StringPool.GetString2294();
                requestParams[StringPool.GetString3804()] = StringPool.GetString2294();
                requestParams[StringPool.GetString3805()] = StringPool.GetString2294();
                // HttpClientHelper.GetAsync sends the dictionary as the request parameters. A null
                // or empty body is treated as failure before any parsing.
                var response = await HttpClientHelper.GetAsync(requestUrl, requestParams);
                if (string.IsNullOrEmpty(response))
                {
                    var emptyResponseError = $"{StringPool.GetString3806()}{requestUrl}{StringPool.GetString3807()}{requestParams}";
                    LogService.Log(emptyResponseError, StringPool.GetString3016(), StringPool.GetString1905(), 237);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), emptyResponseError);
                    return (false, string.Empty, null);
                }

                // Parsing that yields null is reported with the raw response text included, so the
                // body can be inspected from the log.
                var fileInfo = Json.ToObjectAsync<FileInfo_REP>(response);
                if (fileInfo == null)
                {
                    var parseResponseError = StringPool.GetString3808() + response + StringPool.GetString3809();
                    LogService.Log(parseResponseError, StringPool.GetString3016(), StringPool.GetString1905(), 245);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), parseResponseError);
                    return (false, string.Empty, null);
                }

                // Error code -6 is treated as an expired token. The token is refreshed and the
                // request is retried once, with no loop, so a second -6 falls through to the
                // nonzero errno check below and fails there.
                if (-6 == fileInfo.errno)
                {
                    LogService.Log(StringPool.GetString3810() + response + StringPool.GetString3(), StringPool.GetString3016(), StringPool.GetString1905(), 251);
                    //token已经失效，尝试重新获取
                    accessToken = await NetDiskHelper.GetBaiduAccessTokenAsync(credentials);
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        var refreshError = StringPool.GetString3811();
                        LogService.Log(refreshError, StringPool.GetString3016(), StringPool.GetString1905(), 257);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), refreshError);
                        return (false, string.Empty, null);
                    }

                    //重新获取播放地址
                    requestParams[StringPool.GetString3800()] = accessToken;
                    // The retry reuses the same URL and parameters, and only the token entry has
                    // been overwritten.
                    response = await HttpClientHelper.GetAsync(requestUrl, requestParams);
                    if (string.IsNullOrEmpty(response))
                    {
                        var retryEmptyError = $"{StringPool.GetString3812()}{requestParams}";
                        LogService.Log(retryEmptyError, StringPool.GetString3016(), StringPool.GetString1905(), 266);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), retryEmptyError);
                        return (false, string.Empty, null);
                    }

                    // The retried response replaces fileInfo, so every check after this block sees
                    // the latest reply.
                    fileInfo = Json.ToObjectAsync<FileInfo_REP>(response);
                    if (fileInfo == null)
                    {
                        var retryParseError = StringPool.GetString3813() + response;
                        LogService.Log(retryParseError, StringPool.GetString3016(), StringPool.GetString1905(), 274);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), retryParseError);
                        return (false, string.Empty, null);
                    }
                }

                // Any remaining nonzero errno is reported with the server's own errno and errmsg
                // as the fail code and message, not the generic code used elsewhere.
                if (fileInfo.errno != 0)
                {
                    LogService.Log($"{StringPool.GetString3814()}{fileInfo.errno}{StringPool.GetString3815()}{response}", StringPool.GetString3016(), StringPool.GetString1905(), 281);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, fileInfo.errno.ToString(), fileInfo.errmsg);
                    return (false, string.Empty, null);
                }

                // An empty list would make list[0] below fail, so it is rejected here.
                if (fileInfo.list.Count == 0)
                {
                    var emptyListError = StringPool.GetString3816();
                    LogService.Log(emptyListError, StringPool.GetString3016(), StringPool.GetString1905(), 288);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), emptyListError);
                    return (false, string.Empty, null);
                }
                // Entries are processed in ascending order of Level cast to int, so
                // ExternalSubtitles receives them in level order. Downloads run one after another.
                // Each local name is the file id with the entry's name appended, so id "123" and
                // "a.srt" give "123a.srt".
                var subtitleEntries = await BuildEntriesAsync(playInfo.Base_File_Info.drive_path_info.file_path, accessToken, playInfo);
                foreach (var item in subtitleEntries.OrderBy(entry => (int)entry.Level))
                {
                    // A failed download returns string.Empty, and the entry is still added with
                    // that empty local path.
                    var subtitlePath = await DownloadSubtitleAsync(item.DownloadUri.ToString(), playInfo.Base_File_Info.drive_path_info.file_id + item.FileName);
                    playInfo.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(item.FileName, item.DownloadUri, subtitlePath, item.Level));
                    LogService.Log($"{StringPool.GetString3817()}{playInfo.PlayerTitle}{StringPool.GetString3818()}{item.FileName}{StringPool.GetString3819()}{item.Level}{StringPool.GetString1853()}{item.DownloadUri.OriginalString}{StringPool.GetString3820()}{subtitlePath}", StringPool.GetString3016(), StringPool.GetString1905(), 300);
                }

                // Resolution subtitles are taken only when the call reports success and returns a
                // list. In that case OriginResoluAISubtitles is replaced with a fresh list, so
                // earlier contents are dropped.
                var (hasSubtitles, resolutionSubtitles) = await GetSubtitlesAsync(credentials, playInfo);
                if (hasSubtitles && resolutionSubtitles != null)
                {
                    playInfo.OriginResoluAISubtitles = new List<ResolutionsInfo.ResolutionSubtitle>();
                    foreach (var item in resolutionSubtitles)
                    {
                        // Only entries whose display name ends with the pooled suffix are kept,
                        // and all other resolution subtitles are ignored.
                        if (item.displayName.EndsWith(StringPool.GetString1550()))
                        {
                            playInfo.OriginResoluAISubtitles.Add(new ResolutionsInfo.ResolutionSubtitle(item.displayName, item.uri));
                        }
                    }
                }

                // The direct link comes from the first list entry. Parsing it into a UriBuilder
                // lets the query be edited without rebuilding the rest of the URL.
                var uriBuilder = new UriBuilder(fileInfo.list[0].dlink);

                // 解析查询参数
                var queryParams = HttpUtility.ParseQueryString(uriBuilder.Query);

                // 添加或修改参数
                queryParams[StringPool.GetString3800()] = accessToken;

                // 将修改后的查询参数设置回 URL
                uriBuilder.Query = queryParams.ToString();

                // The model is created from the tokenised URI and then configured by
                // SetMediaViewModelOptions before it is returned.
                var model = MainWindowManager.CreateMediaViewModel(uriBuilder.Uri, playInfo);
                SetMediaViewModelOptions(model);
                return (true, string.Empty, model);
            }

            /// <summary>
            /// Caches a subtitle under a folder in local application data. The body is first saved
            /// to a separate raw file and then converted to UTF-8 at the final path. The method
            /// returns that path when the result is over 200 bytes and string.Empty otherwise, so
            /// callers can test the return value for emptiness.
            /// </summary>
            public static async Task<string> DownloadSubtitleAsync(string url, string fileName)
            {
                var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var filePath = Path.Combine(localAppData, StringPool.GetString3821());
                Directory.CreateDirectory(filePath);
                // The final path joins the folder and name by plain string concatenation, while
                // filePath becomes the raw download target by inserting a pooled string between
                // them.
                var path = filePath + fileName;
                filePath = filePath + StringPool.GetString3822() + fileName;
                // A cached file over 200 bytes is returned with no network request. A file of 200
                // bytes or fewer is downloaded again and overwritten.
                if (File.Exists(path) && new FileInfo(path).Length > 200)
                {
                    return path;
                }

                try
                {
                    // A new client is created on each call, and its default headers are cleared
                    // before the fixed set is added, so none of its preset headers remain.
                    using var requestMessage = new HttpRequestMessage(HttpMethod.Get, url);

                    var client = new EvtavoHttpClient();
                    client.DefaultRequestHeaders.Clear();

                    client.DefaultRequestHeaders.Add(StringPool.GetString1707(), StringPool.GetString1708());
                    client.DefaultRequestHeaders.Add(StringPool.GetString1709(), StringPool.GetString1710());
                    client.DefaultRequestHeaders.Add(StringPool.GetString1711(), StringPool.GetString1712());
                    client.DefaultRequestHeaders.Add(StringPool.GetString1713(), StringPool.GetString1714());
                    client.DefaultRequestHeaders.Add(StringPool.GetString1715(), StringPool.GetString1716());
                    client.DefaultRequestHeaders.Add(StringPool.GetString1717(), StringPool.GetString1718());
                    client.DefaultRequestHeaders.Add(StringPool.GetString1721(), StringPool.GetString1722());
                    client.DefaultRequestHeaders.Add(StringPool.GetString1723(), StringPool.GetString1724());

                    // 设置超时时间（例如：10秒）
                    client.Timeout = TimeSpan.FromSeconds(EvtavoConst.DownloadTimeoutSeconds);

                    // EnsureSuccessStatusCode throws on a non-success status. The catch below
                    // handles that case and the method returns string.Empty.
                    var response = await client.SendAsync(requestMessage);
                    response.EnsureSuccessStatusCode();
                    var contentBytes = await response.Content.ReadAsByteArrayAsync();
                    // The whole body is buffered in memory before it is written to the raw file.
                    await File.WriteAllBytesAsync(filePath, contentBytes);
                    if (File.Exists(filePath))
                    {
                        // The raw file is converted into the final path with UTF-8 encoding. Only
                        // the converted file's size decides whether the download counts as
                        // successful.
                        FileCharsetConvertHelper.Convert(filePath, path, Encoding.UTF8);

                        if (new FileInfo(path).Length > 200)
                        {
                            return path;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the request, the file writes or the conversion are logged
                    // with the URL, the raw path and the managed thread id, and are not rethrown.
                    LogService.Log($"{StringPool.GetString3823()}{url}{StringPool.GetString3824()}{filePath}{StringPool.GetString3825()}{Thread.CurrentThread.ManagedThreadId}{StringPool.GetString3826()}{ex?.Message}", StringPool.GetString3827(), StringPool.GetString1905(), 1190);
                }

                // Execution reaches this point after an exception or when the converted file is
                // 200 bytes or fewer. The empty string returned here is what callers store as the
                // subtitle path.
                LogService.Log($"{StringPool.GetString3823()}{url}{StringPool.GetString3824()}{filePath}{StringPool.GetString3828()}", StringPool.GetString3827(), StringPool.GetString1905(), 1192);
                return string.Empty;
            }
        }
    }
}
