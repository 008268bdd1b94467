/*
 * Turns a Guangya drive play request into a media view model by taking four steps in order: get
 * the drive credentials, resolve a playable download URL, fetch and cache any external subtitles,
 * then hand the URL and play info to the main window manager. Credentials come from a cache that
 * is cleared and queried again once if the first lookup returns null. Subtitles are downloaded to
 * a folder under LocalApplicationData and converted to UTF-8 before their local paths are attached
 * to the play info. A paged file-list request against the drive API is also provided, authorized
 * with the same token.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using static Evtavo.Helpers.NtHelperRecord;
using System.Linq;
using System.Reflection.Metadata.Ecma335;
using Evtavo.Converters.Extra;
using Evtavo.Services;
using System.Net.NetworkInformation;
using Evtavo.Core.Helpers;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using Evtavo.ViewModels;
using CommunityToolkit.Diagnostics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Input;
using static Evtavo.Constants.EvtavoConst;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using Sentry;
using Evtavo.Constants;
using Resources;

namespace Evtavo.Helpers
{
    /// <summary>
    /// 网盘API辅助类 - 统一管理所有网盘服务
    /// </summary>
    public partial class NetDiskHelper
    {
        private partial class DriveSubtitleProvider : NetDiskBase
        {
            /// <summary>
            /// 获取网盘授权信息
            /// </summary>
            public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo) => await ResolvePlayInfoAsync(playInfo);

            /// <summary>
            /// Returns (success, error, view model). On failure the view model is null, and the
            /// error string is empty unless the download URL lookup supplied one. Subtitle failures
            /// never fail the call.
            /// </summary>
            public static async Task<(bool s, string error, MediaViewModel mediaVM)> ResolvePlayInfoAsync(PlayRelatedInfo info)
            {
                // 获取网盘授权信息
                var drive_info = await GetGuangyaCredentialsAsync(info.Base_File_Info.drive_path_info.drive_user_id);
                // A null result may come from stale cached credentials, so the whole credential
                // cache is cleared and the lookup is retried once.
                if (drive_info == null)
                {
                    LogService.Log(StringPool.aqM(), StringPool.aDA(), StringPool.Sq(), 10972);
                    ClearAllCredentialsInfo();
                    drive_info = await GetGuangyaCredentialsAsync(info.Base_File_Info.drive_path_info.drive_user_id);
                }
                // Both lookups returned null, so the failure is logged and reported as a play-fail
                // event, and the call returns without an error message for the caller.
                if (drive_info == null)
                {
                    var error = StringPool.aqm() + info.Base_File_Info.drive_path_info.drive_user_id + StringPool.alb();
                    LogService.Log(error, StringPool.aDA(), StringPool.Sq(), 10979);
                    DataReportHelper.SendPlayFailEvent(((int)info.MediaType), info.Base_File_Info.drive_path_info.drive_type, StringPool.ajQ(), error);
                    return (false, string.Empty, null);
                }

                // 获取播放器地址
                var (url, responseError) = await GetDownloadUrl(info, drive_info);
                // An empty URL means nothing can play. The API's error text is passed back so the
                // caller can show it.
                if (string.IsNullOrEmpty(url))
                {
                    string error = StringPool.aqN() + info.Base_File_Info.drive_path_info.file_id + StringPool.aew() + responseError;
                    LogService.Log(error, StringPool.aDA(), StringPool.Sq(), 10989);
                    DataReportHelper.SendPlayFailEvent(((int)info.MediaType), info.Base_File_Info.drive_path_info.drive_type, StringPool.ajQ(), error);
                    return (false, responseError, null);
                }
                // 获取字幕列表
                try
                {
                    // Subtitles are looked up in the video's parent folder and matched against its
                    // file path, using the drive token.
                    var api_response_external_danmu = await GetDriveAllSubtitlesAsync(info.Base_File_Info.drive_path_info.parent_file_id, info.Base_File_Info.drive_path_info.file_path, drive_info.token, info);
                    // Sorting by the integer value of the match level sets the order in which
                    // subtitles are added to ExternalSubtitles, lowest value first.
                    foreach (var ex in api_response_external_danmu.OrderBy(x => (int)x.subtitleMatchLevel))
                    {
                        // The cache name joins the file id and the subtitle title, so identical
                        // titles for different videos do not collide.
                        var localPath = await ProcessSubtitle(ex.subtitleUri.ToString(), info.Base_File_Info.drive_path_info.file_id + ex.subtitleTitle);
                        info.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(ex.subtitleTitle, ex.subtitleUri, localPath, ex.subtitleMatchLevel));
                        LogService.Log(StringPool.aqn() + info.PlayerTitle + StringPool.akL() + ex.subtitleTitle + StringPool.akl() + ex.subtitleMatchLevel + StringPool.rq() + ex.subtitleUri.OriginalString + StringPool.akM() + localPath, StringPool.aDA(), StringPool.Sq(), 11009);
                    }
                }
                catch (Exception e)
                {
                    // Any exception while fetching or caching subtitles is logged and swallowed,
                    // so playback still goes ahead, possibly with only some of the subtitles
                    // added.
                    LogService.Log(StringPool.aqO() + e.Message, StringPool.aDA(), StringPool.Sq(), 11014);
                }
                var mediaVM = MainWindowManager.CreateMediaViewModel(url, info);
                return (true, string.Empty, mediaVM);
            }

            /// <summary>
            /// Returns the path of a UTF-8 copy of the subtitle, reusing an earlier copy when it
            /// exists, or an empty string on any failure. The caller still records the subtitle
            /// with that empty path.
            /// </summary>
            private static async Task<string> ProcessSubtitle(string url, string fileName)
            {
                var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var tempPath = Path.Combine(localAppData, StringPool.aqo());
                Directory.CreateDirectory(tempPath);
                var invalidNameChars = Path.GetInvalidFileNameChars();
                // Each character that is invalid in a file name becomes an underscore. For
                // example, a title containing "a:b" gives "a_b".
                fileName = string.Concat(fileName.Select(c => Array.IndexOf(invalidNameChars, c) >= 0 ? '_' : c));
                // Two paths are built from the same name: the converted cache file, and a separate
                // raw download file marked by an extra segment.
                var cachedFilePath = tempPath + fileName;
                tempPath = tempPath + StringPool.akN() + fileName;
                // A cached file of 200 bytes or less is treated as missing and downloaded again.
                if (File.Exists(cachedFilePath) && new FileInfo(cachedFilePath).Length > 200)
                {
                    return cachedFilePath;
                }
                try
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        var client = new EvtavoHttpClient();
                        client.DefaultRequestHeaders.Clear();
                        client.DefaultRequestHeaders.Add(StringPool.Qv(), StringPool.QW());
                        client.DefaultRequestHeaders.Add(StringPool.Qw(), StringPool.QX());
                        client.DefaultRequestHeaders.Add(StringPool.Qx(), StringPool.QY());
                        client.Timeout = TimeSpan.FromSeconds(DownloadTimeoutSeconds);
                        var response = await client.SendAsync(request);
                        // A non-success status throws here and ends up in the catch, which returns
                        // an empty string.
                        response.EnsureSuccessStatusCode();
                        var bytes = await response.Content.ReadAsByteArrayAsync();
                        await File.WriteAllBytesAsync(tempPath, bytes);
                        if (File.Exists(tempPath))
                        {
                            // The raw bytes are re-encoded to UTF-8 into the cache path, and that
                            // copy is what the player gets.
                            FileCharsetConvertHelper.Convert(tempPath, cachedFilePath, Encoding.UTF8);
                            // A converted file of 200 bytes or less falls through to the failure
                            // log and the empty result.
                            if (new FileInfo(cachedFilePath).Length > 200)
                            {
                                return cachedFilePath;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogService.Log(StringPool.aqP() + url + StringPool.akO() + tempPath + StringPool.ako() + Thread.CurrentThread.ManagedThreadId + StringPool.aAF() + e.Message, StringPool.akp(), StringPool.Sq(), 11764);
                }
                LogService.Log(StringPool.aqP() + url + StringPool.akO() + tempPath + StringPool.akQ(), StringPool.akp(), StringPool.Sq(), 11766);
                return string.Empty;
            }

            /// <summary>
            /// Fetches one page of a folder's listing. It returns null when the body is empty or
            /// when any exception occurs.
            /// </summary>
            private static async Task<NtHelperRecord.GetDriveAllTokens_RES.Guangya_FileList_RES> ReqFileListNet(string resourceId, int pageNumber, int pageSize, string token)
            {
                // The resource id is URI-escaped, while the page number and page size are inserted
                // as plain integers.
                var url = $"{StringPool.aqp()}{StringPool.aqQ()}{Uri.EscapeDataString(resourceId)}{StringPool.aFJ()}{pageNumber}{StringPool.aqq()}{pageSize}";
                try
                {
                    // The client carries the token for authorization and is disposed after each
                    // request.
                    using (var client = CreateHttpClient(token))
                    {
                        var response = await client.GetAsync(url);
                        var content = await response.Content.ReadAsStringAsync();
                        // The status code is not checked. Any non-empty body goes straight to the
                        // JSON parser.
                        if (string.IsNullOrEmpty(content))
                        {
                            LogService.Log(StringPool.aqR() + resourceId, StringPool.aqr(), StringPool.Sq(), 11483);
                            return null;
                        }
                        return Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Guangya_FileList_RES>(content);
                    }
                }
                catch (Exception e)
                {
                    // Parse and network errors are logged with the resource id, and the method
                    // returns null.
                    LogService.Log(StringPool.aqS() + e.Message + StringPool.aqs() + resourceId, StringPool.aqr(), StringPool.Sq(), 11491);
                    return null;
                }
            }
        }
    }
}
