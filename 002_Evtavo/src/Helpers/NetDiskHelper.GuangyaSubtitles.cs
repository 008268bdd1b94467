/*
 * Gathers external subtitle candidates for a video from a Guangya cloud drive and resolves
 * playback URLs for drive files. GetDriveAllSubtitlesAsync pages through the drive's file list. It
 * keeps files whose extension is one of three subtitle extensions, grades how closely each name
 * matches the video name, and calls GetPlayDownloadUrlAsync once per kept file to get a signed
 * link. The collected SubtitleCandidate list is then handed to MatchSubtitlesAsync. The remaining
 * members are a resolutions override that reports nothing and a user-name lookup over the stored
 * Guangya credentials.
 */
using Evtavo.Models;  
using Evtavo.Services;  
using Evtavo.ViewModels;  
using Microsoft.Extensions.Logging;  
using Newtonsoft.Json;  
using System;  
using System.Collections.Concurrent;  
using System.Collections.Generic;  
using System.IO; // 添加System.IO引用用于文件操作  
using System.Linq;  
using System.Net.Http;  
using System.Security.Cryptography;  
using System.Threading.Tasks;  
using Windows.Security.Cryptography;  
using Windows.Security.Cryptography.Core;  
using Windows.Storage.Streams;  
  
namespace Evtavo.Helpers  
{  
    public partial class NetDiskHelper  
    {  
        #region 光鸭云盘外挂字幕助手  
        /// <summary>  
        /// 光鸭云盘外挂字幕助手  
        /// </summary>  
        private partial class DriveSubtitleProvider : NetDiskBase  
        {  
            /// <summary>  
            /// 获取云盘的所有字幕文件（无分页）  
            /// </summary>  
            /// <returns></returns>  
            private static async Task<List<SubtitleCandidate>> GetDriveAllSubtitlesAsync(string _deviceID, string videoTitle, string _accsessToken, PlayRelatedInfo _playRelatedInfo)  
            {  
                // Returned as is, empty, when the device ID or video name is missing; those early
                // returns also skip MatchSubtitlesAsync.
                var subtitles = new List<SubtitleCandidate>();  
  
                try  
                {  
                    if (string.IsNullOrEmpty(_deviceID))  
                        return subtitles;  
  
                    // 区分视频名称和后缀  
                    var videoNameWithoutExt = Path.GetFileNameWithoutExtension(videoTitle);  
                    // A title such as ".mkv" or an empty string gives no base name, so there is
                    // nothing to match against.
                    if (string.IsNullOrEmpty(videoNameWithoutExt))  
                        return subtitles;  
  
                    // Path.GetExtension returns the extension with its leading dot, and it is
                    // lowercased below, so these pool entries only match if stored in the same
                    // form.
                    var subtitleExtensions = new[] { Resources.StringPool.GetString2083(), Resources.StringPool.GetString2082(), Resources.StringPool.GetString2084() };  
                    const int pageSize = 200; // 每页200个文件  
                    // Page index, not an opaque cursor: it starts at 0 and is incremented by one
                    // after each full page.
                    int pageToken = 0; // 分页起始token  
  
                    NtHelperRecord.GetDriveAllTokens_RES.Guangya_FileList_RES fileListRes;  
                    // 循环获取所有分页数据  
                    do  
                    {  
                        // 每次获取一页数据  
                        fileListRes = await ReqFileListNet(_deviceID, pageToken, pageSize, _accsessToken);  
                        // A null response also lands here, because a null code is not equal to 0.
                        // A failed request, error code, or empty page ends paging, and candidates
                        // from earlier pages are kept.
                        if (fileListRes?.code != 0 || fileListRes.data?.list == null || fileListRes.data.list.Count == 0)  
                            break;  
  
                        foreach (var file in fileListRes.data.list)  
                        {  
                            if (string.IsNullOrEmpty(file.fileName))  
                                continue;  
  
                            // Array Contains uses ordinal equality, so lowercasing here is what
                            // makes the check case-insensitive.
                            var fileExtension = Path.GetExtension(file.fileName).ToLower();  
                            if (!subtitleExtensions.Contains(fileExtension))  
                                continue;  
  
                            var subtitleNameWithoutExt = Path.GetFileNameWithoutExtension(file.fileName);  
                            PlayRelatedInfo.ExternalSubtitle.MatchLevel level;  
  
                            // Case-insensitive under the current culture. For example, with the
                            // video "Movie.mkv" the base name is "Movie". A subtitle named "Movie"
                            // plus an extension is ExactName, "Movie.en" plus an extension is
                            // PrefixName, and anything else is Other but is still kept.
                            if (subtitleNameWithoutExt.Equals(videoNameWithoutExt, StringComparison.CurrentCultureIgnoreCase))  
                                level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;  
                            else if (subtitleNameWithoutExt.StartsWith(videoNameWithoutExt, StringComparison.CurrentCultureIgnoreCase))  
                                level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;  
                            else  
                                level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;  
  
                            // 获取字幕播放链接  
                            var (signedUrl, _, _) = await GetPlayDownloadUrlAsync(file.fileId, _accsessToken);  
  
                            // 只有签名链接有效时才添加该字幕  
                            if (!string.IsNullOrEmpty(signedUrl))  
                            {  
                                // One URL request is made per subtitle file, in sequence. A file
                                // whose link request fails returns a null URL and is skipped
                                // without stopping the loop.
                                try  
                                {  
                                    // Only the Uri construction is guarded, so a malformed signed
                                    // URL drops just this one file.
                                    subtitles.Add(new SubtitleCandidate()  
                                    {  
                                        subtitleTitle = file.fileName,  
                                        subtitleUri = new Uri(signedUrl),  
                                        subtitleMatchLevel = level,  
                                    });  
                                    // 添加调试日志  
                                    LogService.Log($"{Resources.StringPool.GetString4489()}{file.fileName}{Resources.StringPool.GetString4468()}{file.fileId}{Resources.StringPool.GetString3819()}{level}",  
                                        nameof(GetDriveAllSubtitlesAsync));  
                                }  
                                catch (UriFormatException ex)  
                                {  
                                    // The signed URL is logged in full here to show what failed to
                                    // parse.
                                    LogService.Log(Resources.StringPool.GetString4491() + ex.Message + Resources.StringPool.GetString1853() + signedUrl,  
                                        nameof(GetDriveAllSubtitlesAsync));  
                                }  
                            }  
                        }  
                        // 如果当前页数据量小于pageSize，说明已是最后一页, 退出分页循环  
                        if (fileListRes.data.list.Count < pageSize)  
                        {  
                            // With 450 subtitle-bearing files, pages 0 and 1 return 200 each and
                            // page 2 returns 50, so paging stops. With exactly 400, page 2 comes
                            // back empty and the check at the top of the loop ends it.
                            break;  
                        }  
  
                        // 当前页有数据且等于pageSize，继续查询下一页  
                        pageToken++;  
  
                    } while (true);  
                }  
                catch (Exception ex)  
                {  
                    // Any other failure, including one thrown by a URL request, abandons the
                    // remaining pages but keeps what was already collected.
                    LogService.Log(Resources.StringPool.GetString4492() + ex.Message,  
                    nameof(GetDriveAllSubtitlesAsync));  
                }  
  
                // Runs even after a caught exception or when no subtitles were found, so
                // MatchSubtitlesAsync always receives the list, possibly empty, along with the
                // video title and play info.
                await MatchSubtitlesAsync(subtitles, videoTitle, _playRelatedInfo);  
  
                return subtitles;  
            }  
  
            /// <summary>  
            /// 获取光鸭云盘字幕的播放链接  
            /// </summary>  
            /// <param name="fileId"></param>  
            /// <param name="_accessToken"></param>  
            /// <param name="fileName"></param>  
            /// <returns></returns>  
            public static async Task<(string signedUrl, string message, bool pleaseLogin)>  
            GetPlayDownloadUrlAsync(string fileId, string _accessToken, string fileName = null)  
            {  
                // Both values are URI-escaped before concatenation so that reserved characters
                // cannot break the query.
                var url = $"{Resources.StringPool.GetString4451()}" + Resources.StringPool.GetString4493() + Uri.EscapeDataString(fileId) + Resources.StringPool.GetString4494() + Uri.EscapeDataString(_accessToken);  
                // Same address without the access token, used for every log line so the token does
                // not appear in logged text.
                var logUrl = $"{Resources.StringPool.GetString4451()}" + Resources.StringPool.GetString4493() + Uri.EscapeDataString(fileId);  
                // Stays empty if the request throws, but each catch returns first, so the empty
                // check below only sees an empty response body.
                string result = string.Empty;  
                try  
                {  
                    // A new client is created and disposed per call, and the optional file name is
                    // passed to its construction.
                    using (var client = CreateHttpClient(fileName))  
                    {  
                        var response = await client.GetAsync(url);  
                        // The body is read whatever the HTTP status is. Success or failure is then
                        // decided from the JSON code field.
                        result = await response.Content.ReadAsStringAsync();  
                    }  
                }  
                catch (TaskCanceledException ex)  
                {  
                    // A TaskCanceledException is treated as a timeout and reported with the
                    // configured RequestTimeoutSeconds.
                    LogService.Log($"{Resources.StringPool.GetString4495()}{RequestTimeoutSeconds}{Resources.StringPool.GetString2984()}{ex.Message}{Resources.StringPool.GetString1853()}{logUrl}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    return (null, Resources.StringPool.GetString4497(), false);  
                }  
                catch (HttpRequestException ex)  
                {  
                    LogService.Log($"{Resources.StringPool.GetString4498()}{ex.Message}{Resources.StringPool.GetString1853()}{logUrl}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    return (null, Resources.StringPool.GetString4499(), false);  
                }  
                catch (Exception ex)  
                {  
                    LogService.Log($"{Resources.StringPool.GetString4500()}{ex.Message}{Resources.StringPool.GetString1853()}{logUrl}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    return (null, Resources.StringPool.GetString4482(), false);  
                }  
  
                // Every failure path returns a null URL, a message from the string pool, and
                // pleaseLogin false, except the expired-token branch.
                if (string.IsNullOrEmpty(result))  
                {  
                    LogService.Log($"{Resources.StringPool.GetString4501()}{logUrl}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    return (null, Resources.StringPool.GetString4476(), false);  
                }  
  
                var json = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Guangya_VodDownloadUrl_RES>(result);  
                // A null parse result means the body was not the expected JSON shape, so the raw
                // body is logged.
                if (json == null)  
                {  
                    LogService.Log($"{Resources.StringPool.GetString4502()}{result}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    return (null, Resources.StringPool.GetString4477(), false);  
                }  
                else if (json.code == AccessTokenExpiredCode)  
                {  
                    // This is the only outcome that sets pleaseLogin to true, so callers can
                    // prompt for sign-in instead of showing a generic error.
                    LogService.Log($"{Resources.StringPool.GetString4503()}{json.code}{Resources.StringPool.GetString4504()}{json.msg}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    return (null, Resources.StringPool.GetString4478(), true);  
                }  
                else if (json.code != 0 || string.IsNullOrEmpty(json.data?.signedURL))  
                {  
                    // A zero code with a missing signedURL is treated the same as a nonzero code.
                    LogService.Log($"{Resources.StringPool.GetString4505()}{json.code}{Resources.StringPool.GetString4506()}{json.msg}{Resources.StringPool.GetString1853()}{logUrl}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    // The returned message embeds the server code between two pool strings.
                    return (null, $"{Resources.StringPool.GetString4507()}{json.code}{Resources.StringPool.GetString1530()}", false);  
                }  
                else  
                {  
                    // On success, the link's urlDuration is logged and the message is empty.
                    LogService.Log($"{Resources.StringPool.GetString4508()}{json.data.urlDuration}{Resources.StringPool.GetString4509()}{fileId}",  
                        nameof(GetPlayDownloadUrlAsync));  
                    return (json.data.signedURL, string.Empty, false);  
                }  
            }  
  
            public override async Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playRelatedInfo)  
            {  
                // Always returns false, an empty message and no resolutions for this provider.
                return (false, string.Empty, null);  
            }  
  
            public override async Task<string> GetNetDiskUserNameAsync(string userId)  
            {  
                // Default returned when no credential matches or no tokens are available.
                string userName = Resources.StringPool.GetString5();  
                var tokens = await NetDiskHelper.GetDriveTokensAsync();  
                // A null token response or null credential list becomes an empty sequence, so the
                // default name is returned.
                foreach (var credential in tokens?.data?.guangya_credentials ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Guangya_credentials>())  
                {  
                    if (credential.user_id == userId)  
                    {  
                        // The first credential whose user_id matches wins. It prefers username,
                        // then the credential's user_id, then the requested userId.
                        userName = !string.IsNullOrEmpty(credential?.username) ? credential.username : !string.IsNullOrEmpty(credential?.user_id) ? credential.user_id : userId;  
                        break;  
                    }  
                }  
                return userName;  
            }  

            /// <summary>
            /// One subtitle file found on the drive: its full file name, its signed playback URI,
            /// and how closely its name matched the video.
            /// </summary>
            private class SubtitleCandidate
            {
                public string subtitleTitle;
                public Uri subtitleUri;
                public PlayRelatedInfo.ExternalSubtitle.MatchLevel subtitleMatchLevel;
            }
        }  
        #endregion   
    }  
}  
