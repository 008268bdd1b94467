/*
 * Prepares playback of a file stored on the M139 network drive. It loads the drive user's
 * credentials and renews them when they are within seven days of expiry. It then lists the file's
 * playable URLs and subtitle tokens, downloads the subtitles to a local cache, and builds a
 * MediaViewModel with an optional resolution list. Each checked failure logs, sends a play-fail
 * report and returns a false tuple, so callers must test the first element. Credentials come
 * through a cache that ClearAllCredentialsInfo empties before each re-read, and a static helper
 * gathers a paged folder listing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evtavo.Converters.Extra;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Newtonsoft.Json.Linq;
using Resources;
using Evtavo.Constants;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        private partial class NetDiskPlayPreparer : NetDiskBase
        {
            /// <summary>
            /// Returns (success, message for the user, view model). The message is empty except for
            /// error code 20011, and the view model is null whenever success is false.
            /// </summary>
            public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo info)
            {
                string drive_user_id = info.Base_File_Info.drive_path_info.drive_user_id;

                string drive_type = info.Base_File_Info.drive_path_info.drive_type;
                // A null result first clears the credential cache and retries exactly once. This
                // handles stale cached entries; the second null is final.
                var credentials = await GetM139CredentialsAsync(drive_user_id);
                if (credentials == null)
                {
                    LogService.Log(StringPool.GetString3983(), StringPool.GetString3016(), StringPool.GetString1905(), 2550);
                    ClearAllCredentialsInfo();
                    credentials = await GetM139CredentialsAsync(drive_user_id);
                    if (credentials == null)
                    {
                        var ErrorInfo = string.Concat(StringPool.GetString3984(), drive_user_id, StringPool.GetString3903());
                        LogService.Log(ErrorInfo, StringPool.GetString3016(), StringPool.GetString1905(), 2557);
                        DataReportHelper.SendPlayFailEvent((int)info.MediaType, drive_type, StringPool.GetString3724(), ErrorInfo);
                        return (false, string.Empty, null);
                    }
                }

                //检查证书是否以过期，提前七天开始请求新证书
                if (credentials.expires_time < (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 7 * 24 * 3600)
                {
                    // The returned token is only tested for emptiness and is not used directly.
                    // The renewed credentials are obtained by clearing the cache and reloading
                    // them for the same drive user.
                    var accessToken = await GetM139AccessTokenAsync(credentials);
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        var errorInfo = string.Concat(StringPool.GetString3985(), drive_user_id);
                        LogService.Log(errorInfo, StringPool.GetString3016(), StringPool.GetString1905(), 2571);
                        DataReportHelper.SendPlayFailEvent((int)info.MediaType, drive_type, StringPool.GetString3724(), errorInfo);
                        return (false, string.Empty, null);
                    }
                    else
                    {
                        ClearAllCredentialsInfo();
                        credentials = await GetM139CredentialsAsync(drive_user_id);
                        if (credentials == null)
                        {
                            var ErrorInfo = string.Concat(StringPool.GetString3984(), drive_user_id);
                            LogService.Log(ErrorInfo, StringPool.GetString3016(), StringPool.GetString1905(), 2581);
                            DataReportHelper.SendPlayFailEvent((int)info.MediaType, drive_type, StringPool.GetString3724(), ErrorInfo);
                            return (false, string.Empty, null);
                        }
                    }
                }

                var fileId = info.Base_File_Info.drive_path_info.file_id;
                // A null tuple means the login or listing call itself failed. A non-null tuple
                // carries an error code, the media URLs and the subtitle (file id, token) pairs.
                var tuple = await LoginAndListFilesAsync(credentials, fileId, info);
                if (tuple is null)
                {
                    var ErrorInfo = string.Concat(StringPool.GetString3986(), fileId);

                    LogService.Log(ErrorInfo, StringPool.GetString3016(), StringPool.GetString1905(), 2592);
                    DataReportHelper.SendPlayFailEvent((int)info.MediaType, drive_type, StringPool.GetString3724(), ErrorInfo);
                    return (false, string.Empty, null);
                }

                (int error, List<string> resultList, List<(string itemFileId, string token)> subtitlesRes) = tuple.Value;
                if (error != 0)
                {
                    var ErrorInfo = $"{StringPool.GetString3986()}{fileId}{StringPool.GetString3987()}{error}";
                    LogService.Log(ErrorInfo, StringPool.GetString3016(), StringPool.GetString1905(), 2600);
                    DataReportHelper.SendPlayFailEvent((int)info.MediaType, drive_type, StringPool.GetString3724(), ErrorInfo);
                    var drive_error_msg = string.Empty;
                    // Only error code 20011 produces a user-facing message, which is built around
                    // the drive user's name. All other errors return an empty message alongside
                    // the false flag.
                    if (20011 == error)
                    {
                        var userName = await GetNetDiskUserNameAsync(drive_user_id);
                        drive_error_msg = string.Concat(StringPool.GetString3988(), userName, StringPool.GetString3692());
                    }
                    return (false, drive_error_msg, null);
                }
                // A zero error with no URLs is still treated as a failure, because resultList[0]
                // below would otherwise throw.
                if (resultList.Count < 1)
                {
                    var ErrorInfo = string.Concat(StringPool.GetString3986(), fileId);
                    LogService.Log(ErrorInfo, StringPool.GetString3016(), StringPool.GetString1905(), 2614);

                    DataReportHelper.SendPlayFailEvent((int)info.MediaType, drive_type, StringPool.GetString3724(), ErrorInfo);
                    return (false, string.Empty, null);
                }
                // Subtitles are downloaded one at a time before the view model is created. Each
                // result is added to info.ExternalSubtitles even when the download returned an
                // empty path.
                foreach (var item in subtitlesRes)
                {
                    // The cache file name joins the video's file id with the subtitle's id. This
                    // way the same subtitle id under different videos maps to separate local
                    // files.
                    var subtitleLocalPath = await DownloadSubtitleAsync(item.token, info.Base_File_Info.drive_path_info.file_id + item.itemFileId);
                    info.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(item.itemFileId, new Uri(item.token), subtitleLocalPath));
                    LogService.Log($"{StringPool.GetString3989()}{info.PlayerTitle}{StringPool.GetString3990()}{item.itemFileId}{StringPool.GetString1853()}{item.token}{StringPool.GetString3820()}{subtitleLocalPath}", StringPool.GetString3016(), StringPool.GetString1905(), 2623);
                }

                // The first URL is the default source. The view model is created from it whether
                // or not other resolutions exist.
                var curSelMediaUriStr = resultList[0];

                LogService.Log(string.Concat(StringPool.GetString3991(), curSelMediaUriStr), StringPool.GetString3016(), StringPool.GetString1905(), 2627);

                var mediaViewModel = MainWindowManager.CreateMediaViewModel(curSelMediaUriStr, info);
                // Extra URLs become resolution choices. The first entry keeps the default URL
                // under a fixed label, and the rest are labelled from their own paths.
                if (resultList.Count > 1)
                {
                    var list = new List<ResolutionsInfo>();

                    list.Add(new ResolutionsInfo(StringPool.GetString1901(), curSelMediaUriStr, (string)null));
                    // The default URL is removed only after it has been added to the list, so the
                    // loop below sees just the alternatives. This changes the list returned by
                    // LoginAndListFilesAsync.
                    resultList.RemoveAt(0);
                    foreach (var rUriStr in resultList)
                    {
                        string resolutionDisplay = StringPool.GetString2563();
                        int start = rUriStr.IndexOf(StringPool.GetString3992());

                        // start > 0 skips URLs without the marker as well as those where it sits
                        // at index 0. Both keep the fallback label.
                        if (start > 0)
                        {
                            string sub = rUriStr.Substring(0, start);
                            int lastSlash = sub.LastIndexOf('/') + 1;
                            // lastSlash is 0 only when sub has no '/'. In that case the fallback
                            // label is kept.
                            if (lastSlash > 0)
                            {
                                resolutionDisplay = sub.Substring(lastSlash);
                                // The suffix is appended only when the segment does not already
                                // end with it, so it never appears twice.
                                if (!resolutionDisplay.EndsWith(StringPool.GetString3993()))
                                {
                                    resolutionDisplay += StringPool.GetString3993();
                                }
                            }
                        }

                        list.Add(new ResolutionsInfo(resolutionDisplay, new Uri(rUriStr), (Uri)null));
                    }
                    mediaViewModel.ResolutionsList = list;
                    // The chosen index and entry are stored on the view model. The source is
                    // switched only when an entry is returned; a null keeps the first URL already
                    // set.
                    var (resolutionID, res) = await ChooseResolutionAsync(mediaViewModel.PlayRelatedInfo, mediaViewModel.ResolutionsList);
                    mediaViewModel.CurrentResolutionIndex = resolutionID;
                    mediaViewModel.CurSelectResolution = res;
                    if (res != null)
                    {
                        mediaViewModel.SetSource(res.mediaUri);
                    }

                }

                return (true, string.Empty, mediaViewModel);
            }

            //中国移动--HttpContent
            private static async Task<string> DownloadSubtitleAsync(string url, string vodVideoTitle)
            {
                // Returns the UTF-8 subtitle path, or an empty string when the download, the write
                // or the size check fails. The caller receives no exception.
                var baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var folderPath = System.IO.Path.Combine(baseFolder, StringPool.GetString3994());

                Directory.CreateDirectory(folderPath); // 确保目录存在

                // filePath is the final UTF-8 file and the cache key. folderPath is then reused as
                // the path for the raw downloaded bytes, so from here on it names a file, not the
                // folder.
                var filePath = folderPath + vodVideoTitle;
                folderPath = folderPath + StringPool.GetString3821() + vodVideoTitle;
                // A cached file of 200 bytes or less is not trusted. It is downloaded and
                // converted again.
                if (File.Exists(filePath))
                {
                    var info = new FileInfo(filePath);

                    if (info.Length > 200)//文件大于200字节，表示已下载
                    {
                        return filePath;
                    }
                }

                try
                {
                    // The client gets fixed default headers and a timeout from
                    // EvtavoConst.DownloadTimeoutSeconds. A non-success status throws from
                    // EnsureSuccessStatusCode and lands in the catch below.
                    using var request = new HttpRequestMessage(HttpMethod.Get, url);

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
                    client.Timeout = TimeSpan.FromSeconds(EvtavoConst.DownloadTimeoutSeconds);

                    var response = await client.SendAsync(request);
                    response.EnsureSuccessStatusCode();
                    var srtBytes = await response.Content.ReadAsByteArrayAsync();
                    // The raw bytes are kept in a separate file so FileCharsetConvertHelper can
                    // read them in their original encoding and write the UTF-8 copy to filePath.
                    await File.WriteAllBytesAsync(folderPath, srtBytes);

                    if (File.Exists(folderPath))
                    {
                        FileCharsetConvertHelper.Convert(folderPath, filePath, Encoding.UTF8);
                        var targetInfo = new FileInfo(filePath);
                        // The converted file must also exceed 200 bytes. A smaller result falls
                        // through to the failure log and the empty return.
                        if (targetInfo.Length > 200)//文件大于200字节，表示已下载
                        {
                            return filePath;
                        }
                    }
                }
                catch (Exception e)
                {
                    var ErrorInfo = string.Concat(StringPool.GetString3995(), url, StringPool.GetString3822(), folderPath, StringPool.GetString3823(), Thread.CurrentThread.ManagedThreadId, StringPool.GetString3824(), e?.Message);
                    LogService.Log(ErrorInfo, StringPool.GetString3825(), StringPool.GetString1905(), 3032);
                }
                // Reached after an exception and also after a too-small converted file. In both
                // cases the url and raw-file path are logged before returning an empty string.
                var ErrorInfo1 = string.Concat(StringPool.GetString3995(), url, StringPool.GetString3822(), folderPath, StringPool.GetString3826());
                LogService.Log(ErrorInfo1, StringPool.GetString3825(), StringPool.GetString1905(), 3034);
                return string.Empty;
            }

            /// <summary>
            /// Returns every (FileId, FileName, FileToken) entry of the folder, or null if any page
            /// fails. Entries from earlier pages are discarded in that case.
            /// </summary>
            public static async Task<List<(string FileId, string FileName, string FileToken)>> ParseFileListAsync(JObject credentials, string folderId, int folderType)
            {
                var allList = new List<(string FileId, string FileName, string FileToken)>();
                var isLastPage = false;
                var pageNum = 1;
                var pageSize = 200;
                do
                {
                    // A null result means the query itself failed. Item1 is an error code where
                    // only 0 counts as success, Item2 marks the last page, and Item3 holds that
                    // page's entries.
                    var result = await NtHelper.Query_M139DiskFileDiskInfo(credentials, folderId, folderType, pageNum, pageSize);
                    if (!result.HasValue)
                    {
                        LogService.Log($"{StringPool.GetString3996()}{folderId}{StringPool.GetString3997()}{pageNum}{StringPool.GetString3998()}{pageSize}", StringPool.GetString3999(), StringPool.GetString1905(), 2898);
                        return null;
                    }
                    if (result.Value.Item1 != 0)
                    {
                        LogService.Log($"{StringPool.GetString4000()}{folderId}{StringPool.GetString3997()}{pageNum}{StringPool.GetString3998()}{pageSize}{StringPool.GetString2433()}{result}", StringPool.GetString3999(), StringPool.GetString1905(), 2903);
                        return null;
                    }
                    foreach (var a in result.Value.Item3)
                    {
                        allList.Add(a);
                    }
                    // The loop ends only when the service reports the last page. A listing with no
                    // entries but no last-page flag keeps requesting pages.
                    isLastPage = result.Value.Item2;
                    pageNum = pageSize + 1;
                    pageSize += 200;

                } while (!isLastPage);
                return allList;
            }
        }
    }
}
