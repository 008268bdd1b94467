/*
 * Fetches subtitle entries and the drive user's account info from remote endpoints for the nested
 * client. GetSubtitlesAsync sends the credentials token and the played file's path as a query,
 * then reads the reply as line-based text. Each file-info line is paired with the line after it,
 * which becomes the download URL of a named subtitle. CanPlayAsync gets the user's drive info from
 * FetchUserDriveInfoAsync and decides from its vip_type. RequestUserDriveInfoAsync is a separate
 * token-based request whose JSON reply is parsed into GetBaiduUserDriveInfo_RES.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Evtavo.Models;
using Evtavo.Services;
using static netdisk;

namespace Evtavo.Helpers
{
    /// <summary>
    /// 网盘助手类
    /// </summary>
    public partial class NetDiskHelper
    {
        private partial class BaiduApiClient : NetDiskBase
        {
            #region 字幕

            /// <summary>
            /// Returns (true, list) when the reply starts with the expected prefix and (false,
            /// null) otherwise; exceptions reach the caller. playInfo is read with
            /// null-conditionals, but credentials is dereferenced directly and must not be null.
            /// </summary>
            private static async Task<(bool success, IList<ResolutionsInfo.ResolutionSubtitle> resolutionSubtitles)> GetSubtitlesAsync(NtHelperRecord.GetDriveAllTokens_RES.Baidu_credentials credentials, PlayRelatedInfo playInfo)
            {
                try
                {
                    LogService.Log(NtCommonNames.GetCapFilesAsync_AA + playInfo?.PlayerTitle + NtCommonNames.GetCapFilesAsync_AB + playInfo?.Base_File_Info?.drive_path_info?.file_id);

                    // Each pair becomes "key=value", and the pairs are joined with '&' after the
                    // endpoint and '?'.
                    var resolutionQueryParams = new Dictionary<string, string>()
                    {
                        [NtQueryParamNames.action] = NtActionNames.QueryFiles,
                        [NtQueryParamNames.token] = credentials.token,
                        [NtQueryParamNames.file_path] = playInfo?.Base_File_Info?.drive_path_info?.file_path,
                        [NtQueryParamNames.category] = CategoryType.Subtitle.Value,
                    }.Select(kv => $"{kv.Key}={kv.Value}");
                    var resolutionUrl = $"{EndpointURL.Endpoint_NtQuery}?{string.Join("&", resolutionQueryParams)}";
                    var resolutionHeaders = new Dictionary<string, string>
                    {
                        { NtHttpHeaderNames.UserAgent, NtUserAgentNames.pan_baidu_com },
                        { NtCommonNames.api_key, NtCommonNames.ntm3u8_api_key },
                    };
                    var resolutionRes = await HttpClientHelper.WebHttpGetAsync(resolutionUrl, resolutionHeaders, 15);

                    // Success is decided only by this prefix check; the body is never parsed as
                    // JSON, only split into lines.
                    if (resolutionRes.StartsWith(NtJsonNames._data_files_match))
                    {
                        var resolutionSubtitles = new List<ResolutionsInfo.ResolutionSubtitle>();
                        var resId = 1;
                        // Splitting on both '\r' and '\n' and dropping empty entries handles CRLF
                        // and LF and removes blank lines, so a URL line sits directly after its
                        // info line.
                        var resLines = resolutionRes.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < resLines.Count(); i++)
                        {
                            // The i + 1 bound is needed because the next line is read as the
                            // download URL; an info line at the very end is skipped.
                            if (resLines[i].StartsWith(NtJsonNames.file_info) && i + 1 < resLines.Count())
                            {
                                // Both extractions stop at the file_id marker; an empty result
                                // counts as missing in the naming below.
                                var fnStr = ExtractBetween(resLines[i], NtJsonNames.file_name, NtJsonNames.file_id);
                                var fpStr = ExtractBetween(resLines[i], NtJsonNames.file_path, NtJsonNames.file_id);

                                string name;
                                // Example with SubtitlePrefix "S": a line without the file_path
                                // marker, where fpStr is non-empty and fnStr is empty, gives
                                // NormalizeTitle(fpStr) + FileExt_Split + "S1" + Dot_srt. The next
                                // such line gives "S2".
                                if (resLines[i].Contains(NtJsonNames.file_path))
                                {
                                    name = !string.IsNullOrEmpty(fnStr) ? fnStr + NtUrlNames.Dot_srt : !string.IsNullOrEmpty(fpStr) ? NormalizeTitle(fpStr) + NtUrlNames.Dot_srt : NtNamingNames.UnknownSubtitle;
                                }
                                else if (!string.IsNullOrEmpty(fpStr))
                                {
                                    var tempFileName = NormalizeTitle(fpStr);

                                    // resId is incremented only when it is used, so unnamed
                                    // subtitles are numbered 1, 2, 3 in reply order.
                                    var tempStr = !string.IsNullOrEmpty(fnStr) ? fnStr : $"{NtNamingNames.SubtitlePrefix}{resId++}";
                                    name = tempFileName + NtUrlNames.FileExt_Split + tempStr + NtUrlNames.Dot_srt;
                                }
                                else
                                {
                                    // No Dot_srt is appended in this branch.
                                    name = !string.IsNullOrEmpty(fnStr) ? fnStr : NtNamingNames.UnknownSubtitle;
                                }

                                // new Uri throws on a next line that is not an absolute URI, and
                                // this aborts the whole call through the rethrow.
                                resolutionSubtitles.Add(new ResolutionsInfo.ResolutionSubtitle(name, new Uri(resLines[i + 1])));

                                LogService.Log($"播放标题：{playInfo?.PlayerTitle} 文件名： {fnStr} 路径： {fpStr} 字幕名： {name} 下载链接：{resLines[i + 1]}");
                            }
                        }

                        return (true, resolutionSubtitles);
                    }
                    else
                    {
                        LogService.Log($"字幕请求 播放标题：{playInfo?.PlayerTitle} fid： {playInfo?.Base_File_Info?.drive_path_info?.file_id} 失败：{resolutionRes}");
                        return (false, null);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            #endregion

            #region 用户信息

            /// <summary>
            /// A null info result is logged and allows playback. Otherwise it returns false only
            /// when vip_type equals 0, and a null vip_type compares unequal to 0, giving true.
            /// playInfo and its nested file info are dereferenced without null checks.
            /// </summary>
            public async Task<bool> CanPlayAsync(PlayRelatedInfo playInfo)
            {
                var drive_user_info = await FetchUserDriveInfoAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
                if (drive_user_info is null)
                {
                    LogService.Log(NtCommonNames.IsBaiduVipUserAsync);
                    return true;
                }
                var vip_type = drive_user_info?.vip_type;

                return vip_type != 0;
            }

            /// <summary>
            /// The query is built with ParseQueryString, whose ToString URL-encodes the values. An
            /// empty reply yields null instead of being parsed.
            /// </summary>
            private static async Task<GetBaiduUserDriveInfo_RES> RequestUserDriveInfoAsync(string accessToken)
            {
                try
                {
                    var ntApiUrl = new UriBuilder(EndpointURL.Endpoint_NtDriveInfo);
                    var ntQueryParams = HttpUtility.ParseQueryString(string.Empty);

                    ntQueryParams[NtQueryParamNames.action] = NtActionNames.TestOnlineStatus;
                    ntQueryParams[NtQueryParamNames.token] = accessToken;

                    ntApiUrl.Query = ntQueryParams.ToString();

                    var client = new HttpClientHelper();
                    var jsonString = client.Get(ntApiUrl.ToString(), null);
                    return string.IsNullOrEmpty(jsonString) ? null : Json.ToObjectAsync<GetBaiduUserDriveInfo_RES>(jsonString);

                }
                catch (Exception)
                {
                    throw;
                }
            }

            #endregion
        }
    }
}
