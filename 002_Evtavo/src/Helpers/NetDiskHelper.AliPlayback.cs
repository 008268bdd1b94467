/*
 * Resolves playback for a drive file through the alipan open API. Credentials are looked up by
 * drive user id, and the lookup is retried once after cached credentials are cleared. A bearer
 * token then requests either a download URL or a list of preview transcodings. Each API call is
 * retried once after a 401: GetAliAccessTokenAsync refreshes the token and the Authorization
 * header on the HttpClientHelper.GetInstance() object is reset. For a download URL, the video's
 * folder is also listed, .srt/.ass/.ssa files are ranked by how well their names match, and each
 * is cached locally as UTF-8 and attached to playInfo before the view model is built. Failures are
 * logged, and most are also sent as play-fail telemetry.
 */
using Evtavo.Converters.Extra;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Evtavo.Constants;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        private partial class NetDiskMediaProvider : NetDiskBase
        {
            /// <summary>
            /// Returns (success, message, view model). The message is empty on every path here, and
            /// each failure returns false with a null view model.
            /// </summary>
            public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo)
            {
                var aliCredentials = await GetAliCredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
                // A missing credential gets one more chance. Cached credential info is cleared and
                // the lookup runs again, and only a second null is reported as a failure.
                if (aliCredentials == null)
                {
                    LogService.Log("云盘下载链接错误:没有找到认证信息_001");
                    ClearAllCredentialsInfo();
                    aliCredentials = await GetAliCredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
                    if (aliCredentials == null)
                    {
                        var noCredentialsMessage = $@"云盘【{playInfo.Base_File_Info.drive_path_info.drive_user_id}】下载链接错误:没有找到认证信息_002";
                        LogService.Log(noCredentialsMessage);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, TelemetryErrorType.SYSTEM_ERROR, noCredentialsMessage);
                        return (false, string.Empty, null!);
                    }
                }
                var accessToken = aliCredentials.token!;
                // expire_sec is 14400 * 8 = 115200 seconds, which is 32 hours of requested link
                // validity.
                var downloadRequest = new DownloadUrlAli_REQ() { file_id = playInfo.Base_File_Info.drive_path_info.file_id, drive_id = playInfo.Base_File_Info.drive_path_info.drive_id, expire_sec = 14400 * 8 };
                // Continue is only a starting value. Post overwrites it through ref, and any value
                // other than OK after the calls below is treated as a failure.
                var statusCode = System.Net.HttpStatusCode.Continue;
                var client = new HttpClientHelper();
                // The token goes into the default Authorization header of the object from
                // HttpClientHelper.GetInstance() before each Post. A refreshed token must be
                // written there again, as the 401 branch does.
                HttpClientHelper.GetInstance().DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                string? response = client.Post("https://openapi.alipan.com/adrive/v1.0/openFile/getDownloadUrl", Json.StringifyAsync(downloadRequest), ref statusCode);//statusCode=401 失败;200 成功;
                // A 401 leads to exactly one token refresh and one repost. If the repost also
                // fails, its status falls through to the non-OK branch below.
                if (System.Net.HttpStatusCode.Unauthorized == statusCode)
                {
                    accessToken = await GetAliAccessTokenAsync(aliCredentials);
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        var emptyTokenMessage = "AccessToken刷新后为空";
                        LogService.Log(emptyTokenMessage);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, TelemetryErrorType.SYSTEM_ERROR, emptyTokenMessage);
                        return (false, string.Empty, null!);
                    }
                    else
                    {
                        HttpClientHelper.GetInstance().DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                        response = client.Post("https://openapi.alipan.com/adrive/v1.0/openFile/getDownloadUrl", Json.StringifyAsync(downloadRequest), ref statusCode);
                    }
                }
                // On a failing status, the body is first parsed for the server's code and message
                // and reported. A generic SYSTEM_ERROR event is then reported as well, so a
                // parseable error body produces two telemetry events.
                if (System.Net.HttpStatusCode.OK != statusCode)
                {
                    try
                    {
                        var failInfo = Json.ToObjectAsync<AliInterfaceFailRetInfo>(response!);
                        if (failInfo != null)
                        {
                            DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, failInfo.code, failInfo.message);
                        }
                    }
                    catch
                    {
                        // Parse errors are swallowed here so that the generic failure report below
                        // still runs. The raw body is logged for diagnosis.
                        LogService.Log("解析阿里解析链接返回数据反序列化时出错:" + response);
                    }
                    var requestFailedMessage = $@"阿里播放接口获取下载链接失败:{statusCode}";
                    LogService.Log(requestFailedMessage);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, TelemetryErrorType.SYSTEM_ERROR, requestFailedMessage);
                    return (false, string.Empty, null!);
                }
                var downloadResponse = Json.ToObjectAsync<DownloadUrlAli_RES>(response!);
                // The null-conditional check covers both a body that parses to null and a response
                // that has no url.
                if (string.IsNullOrEmpty(downloadResponse?.url))
                {
                    var emptyUrlMessage = $@"阿里返回的播放链接为空:{response}";
                    LogService.Log(emptyUrlMessage);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, TelemetryErrorType.SYSTEM_ERROR, emptyUrlMessage);
                    return (false, string.Empty, null!);
                }
                // The subtitle listing gets the current accessToken, which may already be the
                // refreshed one, plus the credentials so it can refresh again by itself.
                var candidates = await FetchSubtitleCandidatesAsync(playInfo.Base_File_Info.drive_path_info.parent_file_id, playInfo.Base_File_Info.drive_path_info.drive_id, playInfo.Base_File_Info.drive_path_info.file_path, accessToken, aliCredentials, playInfo);
                // Candidates are sorted ascending by the numeric value of MatchLevel, and playInfo
                // receives them in that order. OrderBy is stable, so listing order is kept within
                // one level.
                var orderedCandidates = candidates.OrderBy(candidate => (int)candidate.MatchLevel);
                foreach (var current in orderedCandidates)
                {
                    // The cache file name is the video's file_id followed by the subtitle name, so
                    // the same subtitle name beside different videos does not share one cache
                    // entry. An empty result means the download or conversion failed, and the
                    // subtitle is still added with an empty local path.
                    var localPath = await DownloadSubtitleAsync(current.DownloadUri.ToString(), playInfo.Base_File_Info.drive_path_info.file_id + current.FileName);
                    playInfo.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(current.FileName, current.DownloadUri, localPath, current.MatchLevel));
                    LogService.Log($@"媒体{playInfo.PlayerTitle}匹配到远程外挂字幕文件:{current.FileName},级别:{current.MatchLevel},播放链接:{current.DownloadUri.OriginalString},字幕内容首行:{localPath}");
                }
                // The null-forgiving operator is backed by the url check above, which returned
                // early when downloadResponse or its url was missing.
                var mediaViewModel = MainWindowManager.CreateMediaViewModel(downloadResponse!.url, playInfo);
                return (true, string.Empty, mediaViewModel);
            }

            /// <summary>
            /// Returns the local path of a UTF-8 copy of the subtitle, or an empty string on any
            /// failure. The raw download goes to tempPath first and is converted into finalPath.
            /// </summary>
            private static async Task<string> DownloadSubtitleAsync(string sourceUrl, string fileName)
            {
                var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var cacheDirectory = System.IO.Path.Combine(localAppData, CoreAppConfig.aBR);
                // CreateDirectory does nothing when the folder already exists, so running it on
                // every call costs nothing on a cache hit.
                Directory.CreateDirectory(cacheDirectory);
                var invalidChars = System.IO.Path.GetInvalidFileNameChars();
                // Each character that Windows forbids in a file name becomes '_'. For example
                // "a:b?.srt" becomes "a_b_.srt". This is needed because the file_id prefix and
                // the remote name are used directly as a path.
                fileName = new string(fileName.Select(c => Array.IndexOf(invalidChars, c) >= 0 ? '_' : c).ToArray());
                // Both paths are built by joining cacheDirectory, an optional CoreAppConfig.aSY
                // part and the sanitized name as plain strings. tempPath differs from finalPath
                // only by that inserted part.
                var finalPath = cacheDirectory + fileName;
                var tempPath = cacheDirectory + CoreAppConfig.aSY + fileName;
                // A cached file counts as valid only when it is over 200 bytes. A 150-byte
                // leftover, for example, is downloaded and converted again instead of being
                // returned.
                if (System.IO.File.Exists(finalPath) && new FileInfo(finalPath).Length > 200)
                {
                    return finalPath;
                }
                try
                {
                    using var request = new HttpRequestMessage(HttpMethod.Get, sourceUrl);
                    // A new client is created per download. Its default headers are cleared and
                    // the eight fixed EnvironmentHost pairs are added, so no header from another
                    // request carries over.
                    EvtavoHttpClient httpClient = new();
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWf, EnvironmentHost.aXn);
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWC, EnvironmentHost.aXq);
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWD, EnvironmentHost.aXr);
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWE, EnvironmentHost.aXs);
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWF, EnvironmentHost.aXt);
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWG, EnvironmentHost.aXu);
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWH, EnvironmentHost.aXv);
                    httpClient.DefaultRequestHeaders.Add(EnvironmentHost.aWI, EnvironmentHost.aXw);
                    httpClient.Timeout = TimeSpan.FromSeconds(EvtavoConst.DownloadTimeoutSeconds);
                    HttpResponseMessage response = await httpClient.SendAsync(request);
                    // A non-success status throws here. The catch below turns it into a log line
                    // and an empty return.
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsByteArrayAsync();
                    await File.WriteAllBytesAsync(tempPath, content);
                    if (System.IO.File.Exists(tempPath))
                    {
                        // The conversion writes finalPath from tempPath. If the result is 200
                        // bytes or less, control falls through to the "interrupted" log and the
                        // empty return, just as a failed download does.
                        Core.Helpers.FileCharsetConvertHelper.Convert(tempPath, finalPath, Encoding.UTF8);
                        if (new FileInfo(finalPath).Length > 200)
                        {
                            return finalPath;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The thread id is added because several subtitles may be processed one after
                    // another. After this line, the log below also runs, so an exception yields
                    // two log entries.
                    LogService.Log($@"远程字幕处理:{sourceUrl},字符集转换前文件:{tempPath},出错【{System.Threading.Thread.CurrentThread.ManagedThreadId}】{ex.Message}");
                }
                LogService.Log($@"远程字幕处理:{sourceUrl},字符集转换前文件:{tempPath},中断结束");
                return string.Empty;
            }

            /// <summary>
            /// Lists the folder parentFileId in pages of 100 using the server's marker, for at most
            /// 10 pages, so no more than 1000 entries are examined. Candidates found before an
            /// error are kept and returned.
            /// </summary>
            private static async Task<List<SubtitleCandidate>> FetchSubtitleCandidatesAsync(string parentFileId, string driveId, string filePath, string accessToken, NtHelperRecord.GetDriveAllTokens_RES.Ali_credentials credentials, PlayRelatedInfo playInfo)
            {
                var results = new List<SubtitleCandidate>();
                var baseName = Path.GetFileNameWithoutExtension(filePath);
                // A null marker requests the first page. Each later page uses the next_marker from
                // the previous response.
                string? marker = null;
                var pageIndex = 0;
                var httpClient = new HttpClientHelper();
                do
                {
                    pageIndex++;
                    var listRequest = new ALIFileList_REQ() { parent_file_id = parentFileId, drive_id = driveId, type = CoreAppConfig.aRG, limit = 100, marker = marker };
                    var statusCode = System.Net.HttpStatusCode.Continue;
                    HttpClientHelper.GetInstance().DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                    // This request body is built with System.Text.Json, while the other calls in
                    // this class use Json.StringifyAsync.
                    string? response = httpClient.Post("https://openapi.alipan.com/adrive/v1.0/openFile/list", System.Text.Json.JsonSerializer.Serialize(listRequest), ref statusCode);
                    if (System.Net.HttpStatusCode.Unauthorized == statusCode)
                    {
                        accessToken = await GetAliAccessTokenAsync(credentials);
                        if (string.IsNullOrEmpty(accessToken))
                        {
                            LogService.Log("AccessToken刷新后为空");
                            // This early return skips MatchSubtitlesAsync. The break paths below
                            // still run it on what was gathered.
                            return results;
                        }
                        else
                        {
                            HttpClientHelper.GetInstance().DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                            response = httpClient.Post("https://openapi.alipan.com/adrive/v1.0/openFile/list", System.Text.Json.JsonSerializer.Serialize(listRequest), ref statusCode);
                        }
                    }
                    if (System.Net.HttpStatusCode.OK != statusCode)
                    {
                        LogService.Log($@"阿里返回的字幕列表接口响应错误:{statusCode}");
                        // A failing status stops paging, but the candidates from earlier pages are
                        // still matched and returned.
                        break;
                    }
                    var fileList = Json.ToObjectAsync<ALIFileList_REP>(response!);
                    if (fileList?.items == null)
                    {
                        break;
                    }
                    foreach (var item in fileList.items)
                    {
                        var name = item.name!;
                        var extension = Path.GetExtension(name);
                        var nameWithoutExtension = Path.GetFileNameWithoutExtension(name);
                        // An entry needs a non-empty stem and extension, one of the three subtitle
                        // extensions in any case, and a download url. "Movie.SRT" passes, while
                        // ".srt" is rejected because its stem is empty.
                        if (!string.IsNullOrEmpty(extension) && !string.IsNullOrEmpty(nameWithoutExtension) &&
                            (new string[] { ".srt", ".ass", ".ssa" }).Contains(extension.ToLower()) && !string.IsNullOrEmpty(item.url))
                        {
                            PlayRelatedInfo.ExternalSubtitle.MatchLevel matchLevel;
                            // With the video "Movie.mkv", baseName is "Movie": "movie.srt" is
                            // ExactName, "Movie.en.ass" is PrefixName, and "Other.srt" is Other.
                            // If baseName were empty, every accepted name would be PrefixName,
                            // since StartsWith("") is true.
                            if (nameWithoutExtension.Equals(baseName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;
                            }
                            else if (nameWithoutExtension.StartsWith(baseName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;
                            }
                            else
                            {
                                matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;
                            }
                            // Title holds the subtitle's file_id, while FileName keeps the full
                            // remote name used for the cache file and the display.
                            results.Add(new SubtitleCandidate()
                            {
                                FileName = item.name!,
                                Title = item.file_id!,
                                DownloadUri = new Uri(item.url!),
                                MatchLevel = matchLevel
                            });
                        }
                    }
                    // An empty or null next_marker ends the loop. The page limit of 10 also stops
                    // it when the server keeps returning markers.
                    marker = fileList.next_marker;
                }
                while (!string.IsNullOrEmpty(marker) && pageIndex < 10);
                // MatchSubtitlesAsync runs on the collected list, together with the video path and
                // playInfo, before the list is returned.
                await MatchSubtitlesAsync(results, filePath, playInfo);
                return results;
            }

            /// <summary>
            /// Asks the preview API for live transcodings and turns each one into a ResolutionsInfo
            /// labeled from its height, so a template_height of 1080 becomes "1080p". Credential
            /// and 401 handling follow the same steps as CreateMediaViewModelAsync.
            /// </summary>
            public override async Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playInfo)
            {
                var aliCredentials = await GetAliCredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
                if (aliCredentials == null)
                {
                    LogService.Log($@"云盘【{playInfo.Base_File_Info.drive_path_info.drive_type}-{playInfo.Base_File_Info.drive_path_info.drive_user_id}】预览播放错误:获取所有自动验证失败");
                    ClearAllCredentialsInfo();
                    aliCredentials = await GetAliCredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
                    if (aliCredentials == null)
                    {
                        var noCredentialsMessage = $@"云盘【{playInfo.Base_File_Info.drive_path_info.drive_type}-{playInfo.Base_File_Info.drive_path_info.drive_user_id}】预览播放错误:获取所有自动验证失败_1";
                        LogService.Log(noCredentialsMessage);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, TelemetryErrorType.SYSTEM_ERROR, noCredentialsMessage);
                        return (false, string.Empty, null!);
                    }
                }
                var accessToken = aliCredentials.token!;
                // template_id is sent as an empty string, so the request names no specific
                // template.
                var request = new VideoPreviewPlayInfo_Req() { drive_id = playInfo.Base_File_Info.drive_path_info.drive_id, file_id = playInfo.Base_File_Info.drive_path_info.file_id, template_id = "" };
                var httpStatus = System.Net.HttpStatusCode.Continue;
                var httpClient = new HttpClientHelper();
                HttpClientHelper.GetInstance().DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                string? response = httpClient.Post("https://openapi.alipan.com/adrive/v1.0/openFile/getVideoPreviewPlayInfo", Json.StringifyAsync(request), ref httpStatus);//401 失败;200 成功;
                if (System.Net.HttpStatusCode.Unauthorized == httpStatus)
                {
                    accessToken = await GetAliAccessTokenAsync(aliCredentials);
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        var emptyTokenMessage = $@"云盘【{playInfo.Base_File_Info.drive_path_info.drive_type}-{playInfo.Base_File_Info.drive_path_info.drive_user_id}】预览播放错误:避免播放放阿里AccessToken刷新后为空";
                        LogService.Log(emptyTokenMessage);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, TelemetryErrorType.SYSTEM_ERROR, emptyTokenMessage);
                        return (false, string.Empty, null!);
                    }
                    else
                    {
                        HttpClientHelper.GetInstance().DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                        response = httpClient.Post("https://openapi.alipan.com/adrive/v1.0/openFile/getVideoPreviewPlayInfo", Json.StringifyAsync(request), ref httpStatus);
                    }
                }
                // A failing status is only logged here. The body is still parsed, and if no
                // transcodings come out of it, the empty-list branch below produces the returned
                // failure.
                if (System.Net.HttpStatusCode.OK != httpStatus)
                {
                    LogService.Log($@"避免反解析阿里播放接口请求数据失败:{httpStatus}");
                }
                var previewInfo = Json.ToObjectAsync<VideoPreviewPlayInfo_REP>(response!);
                List<ResolutionsInfo> resolutions = new List<ResolutionsInfo>();
                // Both the preview info and its task list are checked for null. A missing level
                // leaves the list empty, which leads to the failure return.
                if (previewInfo?.video_preview_play_info != null && previewInfo.video_preview_play_info.live_transcoding_task_list != null)
                {
                    foreach (var task in previewInfo.video_preview_play_info.live_transcoding_task_list)
                    {
                        resolutions.Add(new ResolutionsInfo(task.template_height + "p", new Uri(task.url!), null));
                    }
                }
                // When the list is empty, the failure message is returned to the caller instead of
                // reported as a play-fail event. request_id is read from previewInfo with a
                // null-conditional operator.
                if (resolutions.Count == 0)
                {
                    var emptyListMessage = $@"云盘【{playInfo.Base_File_Info.drive_path_info.drive_type}-{playInfo.Base_File_Info.drive_path_info.drive_user_id}】预览播放错误:阿里播放链接接口返回数据为空,请求ID:" + previewInfo?.request_id;
                    LogService.Log(emptyListMessage);
                    // Unlike the other failure paths, this one returns an empty list rather than
                    // null, together with the message text.
                    return (false, emptyListMessage, new List<ResolutionsInfo>());
                }
                return (true, String.Empty, resolutions);
            }
        }
    }
}
