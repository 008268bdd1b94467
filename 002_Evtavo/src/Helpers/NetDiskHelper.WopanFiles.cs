/*
 * Looks up files on a shared Wopan disk and resolves their download links, each request sent as a
 * compact JSON body through NtHelper.Query_WopanApi and read back as a proxy-wrapped response
 * whose data.meta.code decides success. GetFileIdAsync turns a path into a fid, and
 * GetObscureUrlAsync turns a fid into a link; GetPlayUrlAsync chains the two, skipping the first
 * when the record already holds a fid. The tuple methods report failure as a null value plus a
 * message and an account-exception flag, while GetObscureUrl and SearchFileList just return null.
 * ListSubtitleCandidatesAsync pages through SearchFileList results, keeps the graded names,
 * fetches missing links with GetObscureUrl and hands the list to MatchSubtitlesAsync.
 */
using QRCoder;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Resources;


namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        private partial class PlayInfoResolver : NetDiskBase
        {

        /// <summary>
        /// 获取文件的下载地址
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="driveDiskId">分享磁盘ID</param>
        /// <returns></returns>
        private async static Task<(
       string? directResourceLink,
       string referenceKey,
       bool isAccountException
   )> GetObscureUrlAsync(string fileName, string driveDiskId)
        {
            Evtavo.Services.LogService.Log($"解析fid: {fileName}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11870);
            // Network, parsing and any other exceptions end in the catch below, which returns a
            // fixed message with the account flag false.
            try
            {
                // 构建请求数据
                var itemData = new JObject
                {
                    { "fileList", new JArray(fileName) },
                    { "driveDiskId", driveDiskId }
                };
                // The first argument matches the one GetFileIdAsync uses, while the second selects
                // the download-link request; the raw response text comes back as a string.
                var result = await NtHelper.Query_WopanApi(
                    StringPool.zK(),
                    StringPool.arl(),
                    itemData.ToString(Formatting.None));
                // An empty response gives null with an empty message, so a caller such as
                // GetPlayUrlAsync passes on no reason text in this case.
                if (string.IsNullOrEmpty(result))
                {
                    Evtavo.Services.LogService.Log($"获取文件信息失败，响应为空: {fileName}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11883);
                    return (null, string.Empty, false);
                }
                // Only the data payload is inspected afterwards; the wrapper's own code field is
                // not checked here, unlike in SearchFileList.
                var responseObj = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Wopan_ProxyResponse<NtHelperRecord.GetDriveAllTokens_RES.Wopan_DownloadUrl_RES>>(result);
                if (responseObj == null || responseObj.data == null)
                {
                    Evtavo.Services.LogService.Log($"获取文件信息失败，响应解析失败: {result}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11890);
                    return (null, string.Empty, false);
                }

                var download_info = responseObj.data;
                // 检查是否为账号异常
                if (download_info.meta?.code == "WP_PCS-2003000")
                {
                    Evtavo.Services.LogService.Log($"账号异常，错误码: {download_info.meta.code}，错误信息: {download_info.meta.message}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11899);
                    return (null, "账号出现异常，请重新添加", true);
                }

                // 检查文件信息获取是否失败
                if (download_info.meta?.code != "200" || download_info.downLoadInfos == null || download_info.downLoadInfos.Count == 0)
                {
                    var errorMsg = download_info.meta?.message ?? "未知错误";
                    Evtavo.Services.LogService.Log($"获取文件下载信息失败，错误码: {download_info.meta?.code}，错误信息: {errorMsg}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11907);
                    // The code is embedded in the message, so meta code "500" yields
                    // "获取文件失败(500)", and a missing meta yields empty parentheses.
                    return (null, $"获取文件失败({download_info.meta?.code})", false);
                }
                 // The entry whose fid equals the requested value wins, otherwise the first entry
                 // is used: asking for "A" with entries [B, A] gives A's link, with [B] alone
                 // gives B's link.
                 var specificInfo = download_info.downLoadInfos
                     .FirstOrDefault(x => x.fid == fileName)?.downloadUrl
                     ?? download_info.downLoadInfos.FirstOrDefault()?.downloadUrl;
                // A chosen entry with a null or empty downloadUrl is treated as a failure rather
                // than returned.
                if (string.IsNullOrEmpty(specificInfo))
                {
                    Evtavo.Services.LogService.Log($"获取文件ID为空: {fileName}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11916);
                    return (null, "找不到文件ID", false);
                }
                else
                {
                    Evtavo.Services.LogService.Log($"成功获取文件ID: {fileName}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11920);
                    return (specificInfo, string.Empty, false); // 成功返回
                }
            }
            catch (Exception ex)
            {
                Evtavo.Services.LogService.Log($"获取文件信息异常: {ex.Message}，文件名: {fileName}", nameof(GetObscureUrlAsync), "NetDiskHelper.cs", 11925);
                return (null, "获取文件异常", false);
            }
        }


        /// <summary>
        /// 根据文件名获取文件fid
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="driveDiskId">分享磁盘ID</param>
        /// <param name="displayName">出错提示中显示的名称</param>
        /// <returns></returns>
        private async static Task<(
       string? fileId,
       string referenceKey,
       bool isAccountException
   )> GetFileIdAsync(string fileName, string driveDiskId, string displayName)
        {
            Evtavo.Services.LogService.Log(StringPool.arr() + fileName, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12041);
            try
            {
                // 构建请求数据
                var itemData = new JObject
                {
                    { "driveDiskId", driveDiskId },
                    { StringPool.ars(), new JArray(fileName) }
                };
                // Same first argument as the download-link lookup, with a different second
                // argument selecting the file-info request.
                var result = await NtHelper.Query_WopanApi(
                    StringPool.zK(),
                    StringPool.arT(),
                    itemData.ToString(Formatting.None));
                if (string.IsNullOrEmpty(result))
                {
                    Evtavo.Services.LogService.Log(StringPool.art() + fileName, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12053);
                    // Unlike GetObscureUrlAsync, every failure path here returns a non-empty
                    // message from StringPool.
                    return (null, StringPool.arU(), false);
                }
                var responseObj = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Wopan_ProxyResponse<NtHelperRecord.GetDriveAllTokens_RES.Wopan_FileInfo_RES>>(result);
                if (responseObj == null || responseObj.data == null)
                {
                    Evtavo.Services.LogService.Log(StringPool.aru() + result, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12060);
                    return (null, StringPool.arV(), false);
                }

                var file_info = responseObj.data;
                // 检查是否为账号异常
                if (file_info.meta?.code == "WP_PCS-2003000")
                {
                    Evtavo.Services.LogService.Log(StringPool.arv() + file_info.meta.code + "，错误信息: " + file_info.meta.message, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12069);
                    return (null, "账号出现异常，请重新添加", true);
                }

                // 检查文件信息获取是否失败
                if (file_info.meta?.code != "200" || file_info.fileInfoList == null || file_info.fileInfoList.Count == 0)
                {
                    var errorMsg = file_info.meta?.message ?? "未知错误";
                    Evtavo.Services.LogService.Log(StringPool.arW() + file_info.meta?.code + "，错误信息: " + errorMsg, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12076);
                    // The caller's displayName is placed between two StringPool texts so the
                    // message shows that name instead of the raw path.
                    return (null, StringPool.arw() + displayName + StringPool.arX(), false);
                }
                // Exact, case-sensitive name match first, else the first entry, so when no name
                // matches the returned fid can belong to a different file in the list.
                var fileInfo = file_info.fileInfoList.FirstOrDefault(x => x.name == fileName)
                    ?? file_info.fileInfoList.FirstOrDefault();
                // A null entry or an entry without a fid is a failure even though the list was
                // non-empty.
                if (fileInfo == null || string.IsNullOrEmpty(fileInfo.fid))
                {
                    Evtavo.Services.LogService.Log(StringPool.arx() + fileName, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12083);
                    return (null, StringPool.arY(), false);
                }
                Evtavo.Services.LogService.Log(StringPool.ary() + fileName + "，文件名: " + fileInfo.fid, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12087);
                // Success returns the fid with an empty message and the flag false.
                return (fileInfo.fid, string.Empty, false);
            }
            catch (Exception ex)
            {
                Evtavo.Services.LogService.Log(StringPool.arZ() + ex.Message + StringPool.aqY() + fileName, nameof(GetFileIdAsync), "NetDiskHelper.cs", 12092);
                return (null, StringPool.arz(), false);
            }
        }


        /// <summary>
        /// 获取文件的下载地址，失败时返回null
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="driveDiskId">分享磁盘ID</param>
        /// <returns></returns>
        private async static Task<string?> GetObscureUrl(string fileName, string driveDiskId)
        {
            // Quiet variant of GetObscureUrlAsync: every failure becomes null, only exceptions are
            // logged, and the account code is not told apart from other errors.
            try
            {
                // 构建请求数据
                var itemData = new JObject
                {
                    { "fileList", new JArray(fileName) },
                    { "driveDiskId", driveDiskId }
                };
                var result = await NtHelper.Query_WopanApi(
                    StringPool.zK(),
                    StringPool.arl(),
                    itemData.ToString(Formatting.None));
                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }
                // The null-conditional on data folds a failed parse and a missing payload into the
                // same null.
                var responseObj = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Wopan_ProxyResponse<NtHelperRecord.GetDriveAllTokens_RES.Wopan_DownloadUrl_RES>>(result)?.data;
                // When responseObj is null, the null-conditional chain yields null, which differs
                // from "200", so the short-circuit stops before downLoadInfos is read.
                if (responseObj?.meta?.code != "200" || responseObj.downLoadInfos == null || responseObj.downLoadInfos.Count == 0)
                {
                    return null;
                }
                // Same fid-first, then first-entry choice as above; the result can still be null
                // if the chosen entry has no downloadUrl.
                var specificInfo = responseObj.downLoadInfos
                    .FirstOrDefault(x => x.fid == fileName)?.downloadUrl
                    ?? responseObj.downLoadInfos.FirstOrDefault()?.downloadUrl;
                    
                return specificInfo;
            }
            catch (Exception ex)
            {
                Evtavo.Services.LogService.Log($"通过遮挡名获取文件信息异常: {ex.Message}，文件名: {fileName}", nameof(GetObscureUrl), "NetDiskHelper.cs", 12260);
                return null;
            }
        }
        
        /// <summary>
        /// 搜索分享磁盘中的文件
        /// </summary>
        /// <param name="searchKey">搜索关键词，模拟浏览器的搜索请求</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="drive_disk_id">分享磁盘ID</param>
        /// <returns></returns>
        private static async Task<NtHelperRecord.GetDriveAllTokens_RES.Wopan_FileList_RES?> SearchFileList(string searchKey, int pageIndex, int pageSize, string drive_disk_id)
        {
            try
            {
                // 执行搜索
                var itemData = new JObject
                {
                    { "searchKey", Uri.EscapeDataString(searchKey) },
                    { "pageIndex", pageIndex },
                    { "pageSize", pageSize },
                    { "searchType", 0 },
                    { "driveDiskId", Uri.EscapeDataString(drive_disk_id) },
                };
                // 构建请求数据
                var result = await NtHelper.Query_WopanApi(
                    StringPool.rp(),
                    StringPool.aSC(),
                    itemData.ToString(Formatting.None));
                if (string.IsNullOrEmpty(result))
                {
                    Evtavo.Services.LogService.Log($"文件搜索失败: {searchKey}", nameof(SearchFileList), "NetDiskHelper.cs", 12186);
                    return null;
                }
                var responseObj = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Wopan_ProxyResponse<NtHelperRecord.GetDriveAllTokens_RES.Wopan_FileList_RES>>(result);
                if (responseObj == null)
                {
                    Evtavo.Services.LogService.Log($"文件搜索失败: {searchKey}, 响应: {result}", nameof(SearchFileList), "NetDiskHelper.cs", 12193);
                    return null;
                }
                // The search also requires the proxy wrapper's own code to be 0 before the payload
                // is looked at.
                if (responseObj.code != 0)
                {
                    Evtavo.Services.LogService.Log($"文件搜索失败: 代码{responseObj.code}, 信息: {responseObj.message}, 文件名: {searchKey}", nameof(SearchFileList), "NetDiskHelper.cs", 12199);
                    return null;
                }
                var datum = responseObj.data;
                if (datum == null)
                {
                    Evtavo.Services.LogService.Log($"文件搜索失败，数据为空: {searchKey}, 响应: {result}", nameof(SearchFileList), "NetDiskHelper.cs", 12206);
                    return null;
                }
                // 检查是否为账号异常
                if (datum.meta?.code == "WP_PCS-2003000")
                {
                    Evtavo.Services.LogService.Log($"账号异常，错误码: {datum.meta.code}，文件名: {searchKey}", nameof(SearchFileList), "NetDiskHelper.cs", 12212);
                    return null;
                }
                
                // 检查文件信息获取是否失败
                if (datum.meta?.code != "200")
                {
                    Evtavo.Services.LogService.Log($"获取文件下载信息失败，错误码: {datum.meta?.code}，错误信息: {datum.meta?.message}，文件名: {searchKey}", nameof(SearchFileList), "NetDiskHelper.cs", 12218);
                    return null;
                }
                // The logged count falls back to 0 when fileInfoList is null.
                Evtavo.Services.LogService.Log($"成功获取文件搜索结果，文件名: {searchKey}，文件数: {datum.fileInfoList?.Count ?? 0}", nameof(SearchFileList), "NetDiskHelper.cs", 12222);
                return datum;
            }
            catch (Exception ex)
            {
                Evtavo.Services.LogService.Log($"文件搜索异常: {ex.Message}，文件名: {searchKey}", nameof(SearchFileList), "NetDiskHelper.cs", 12227);
                return null;
            }
        }


        /// <summary>
        /// The play address of a file: its fid (looked up by path when the record has none), then
        /// the download link of that fid on the shared disk.
        /// </summary>
        private static async Task<(string? url, string errMsg)> GetPlayUrlAsync(PlayRelatedInfo playInfo, NtHelperRecord.GetDriveAllTokens_RES.Wopan_credentials credentials, string displayName)
        {
            var pathInfo = playInfo.Base_File_Info.drive_path_info;
            string fid = pathInfo.file_id;
            // The path lookup runs only when the record has no fid, and its account flag is
            // discarded.
            if (string.IsNullOrEmpty(fid))
            {
                var (foundId, reason, _) = await GetFileIdAsync(pathInfo.file_path, pathInfo.drive_id, displayName);
                if (string.IsNullOrEmpty(foundId))
                {
                    // The lookup's reason is passed on unchanged; it may be empty when the
                    // response was empty.
                    return (null, reason);
                }
                fid = foundId;
            }
            // The account flag is dropped here too; on success the message is empty.
            var (url, message, _) = await GetObscureUrlAsync(fid, pathInfo.drive_id);
            return (url, message);
        }

        /// <summary>
        /// Searches the shared disk for files named like the video and keeps the subtitle files in
        /// the video's folder, graded by name; the server then ranks the rest.
        /// </summary>
        private static async Task<List<SubtitleCandidate>> ListSubtitleCandidatesAsync(string filePath, string parentFileId, string token, PlayRelatedInfo playInfo)
        {
            var candidates = new List<SubtitleCandidate>();
            // The search key is the file name without its extension, e.g. "/dir/S01E02.mkv" gives
            // "S01E02".
            string videoName = Path.GetFileNameWithoutExtension(filePath);
            string driveDiskId = playInfo.Base_File_Info.drive_path_info.drive_id;
            // At most 10 pages of 100 results, so up to 1000 entries are scanned; an empty name
            // skips the loop and an empty list still goes to MatchSubtitlesAsync.
            for (int pageIndex = 0; pageIndex < 10 && !string.IsNullOrEmpty(videoName); pageIndex++)
            {
                // A null disk id is sent as an empty string to the search, though the original
                // value is still passed to GetObscureUrl below.
                var page = await SearchFileList(videoName, pageIndex, 100, driveDiskId ?? string.Empty);
                // A failed search or a page without a list iterates nothing, and the nextPage
                // check below then ends the loop.
                foreach (var file in page?.fileInfoList ?? new List<NtHelperRecord.GetDriveAllTokens_RES.Wopan_FileInfo>())
                {
                    var level = GradeSubtitleName(file.name, videoName);
                    // A null grade drops the file; the folder filter applies only when
                    // parentFileId is non-empty, comparing it with each entry's directoryId.
                    if (level == null || (!string.IsNullOrEmpty(parentFileId) && file.directoryId != parentFileId))
                    {
                        continue;
                    }
                    // A link already in the search result is used as is; otherwise one extra
                    // request per file fetches it.
                    string url = !string.IsNullOrEmpty(file.downloadUrl) ? file.downloadUrl : await GetObscureUrl(file.fid, driveDiskId);
                    // Null, empty or relative links fail TryCreate and the file is skipped.
                    if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                    {
                        continue;
                    }
                    // level.Value is reached only after the null check above has passed.
                    candidates.Add(new SubtitleCandidate { Name = file.name, Url = uri, Level = level.Value });
                }
                // Paging continues only when the server explicitly reports nextPage as true.
                if (page?.nextPage != true)
                {
                    break;
                }
            }
            // The collected list, together with the video path and play info, goes to
            // MatchSubtitlesAsync before the same list instance is returned.
            await MatchSubtitlesAsync(candidates, filePath, playInfo);
            return candidates;
        }
        }
    }
}
