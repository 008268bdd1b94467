/*
 * Builds a media view model for playing a network-drive file. It fetches drive credentials,
 * retrying once after clearing the cached ones, then resolves the file's download link and
 * collects subtitle candidates from the file's folder. Each subtitle is downloaded into a local
 * cache converted to UTF-8, and the link and play info go to MainWindowManager. Failures are
 * logged, reported through DataReportHelper and returned as a false tuple rather than thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evtavo.Converters.Extra;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    private partial class AsyncOperations : NetDiskBase
    {
        /// <summary>
        /// Forwards to the static method so the same logic can also be called without an instance.
        /// </summary>
        public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo) => await GenerateOpenNetDiskPlayInfo(playInfo);

        /// <summary>
        /// On failure the view model is null. The message is empty when credentials are missing,
        /// and is the uri from ResolveLinkPairAsync when no download link comes back.
        /// </summary>
        public static async Task<(bool isSuccess, string showMsg, MediaViewModel playUrlInfo)> GenerateOpenNetDiskPlayInfo(PlayRelatedInfo _playRelatedInfo)
        {
            // 获取123云盘凭据
            var driveAllTokens = await NetDiskHelper.GetM123CredentialsAsync(_playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id);
            // A null result means no usable credentials for this drive user, so one retry follows
            // against a cleared cache.
            if (driveAllTokens == null)
            {
                // Logs the first miss before the retry so the retry attempt is visible in the log.
                LogService.Log(caa.ResourceStrings.apR(), caa.ResourceStrings.aDA(), caa.ResourceStrings.Sq(), 8997);
                //清除缓存的凭据后重新获取
                NetDiskHelper.ClearAllCredentialsInfo();
                driveAllTokens = await NetDiskHelper.GetM123CredentialsAsync(_playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id);
            }
            // A second null is final; no further retries are made.
            if (driveAllTokens == null)
            {
                var showMsg = $"{caa.ResourceStrings.apr()}{_playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id}{caa.ResourceStrings.alb()}";
                LogService.Log(showMsg, caa.ResourceStrings.aDA(), caa.ResourceStrings.Sq(), 9004);
                DataReportHelper.SendPlayFailEvent((int)_playRelatedInfo.MediaType, _playRelatedInfo.Base_File_Info.drive_path_info.drive_type, caa.ResourceStrings.ajQ(), showMsg);
                // showMsg reaches only the log and the fail event; the caller gets an empty
                // message on this path.
                return (false, string.Empty, null);
            }
            //云盘用户名
            var userName = await NetDiskHelper.GetNetDiskUserName(_playRelatedInfo.Base_File_Info.drive_path_info.drive_type, _playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id);
            // When the download URL is empty, the second element is treated as the error text: it
            // is logged, reported and returned as the message.
            var (file_download_url, uri) = await ResolveLinkPairAsync(driveAllTokens.token, _playRelatedInfo.Base_File_Info.drive_path_info.file_id, _playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id, userName);
            if (string.IsNullOrEmpty(file_download_url))
            {
                LogService.Log($"{caa.ResourceStrings.apS()}{uri}", caa.ResourceStrings.aDA(), caa.ResourceStrings.Sq(), 9017);
                DataReportHelper.SendPlayFailEvent((int)_playRelatedInfo.MediaType, _playRelatedInfo.Base_File_Info.drive_path_info.drive_type, caa.ResourceStrings.ajQ(), uri);
                return (false, uri, null);
            }
            
            LogService.Log($"{caa.ResourceStrings.aps()}{file_download_url}", caa.ResourceStrings.aDA(), caa.ResourceStrings.Sq(), 9021);

            var subTitles = await ListSubtitleCandidatesAsync(_playRelatedInfo.Base_File_Info.drive_path_info.file_path, driveAllTokens.token, _playRelatedInfo.Base_File_Info.drive_path_info.parent_file_id, _playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id, _playRelatedInfo);
            // Sorting by the integer value of Level adds higher-priority subtitles first, so
            // candidates with levels 2, 0, 1 are added in the order 0, 1, 2.
            foreach (var sub in subTitles.OrderBy(candidate => (int)candidate.Level))
            {
                // The cache key joins the video's file_id with the subtitle name, so equally named
                // subtitles beside different videos do not share a cache file. An empty result on
                // failure is still added.
                var subtitleUrl = await GetUrlTextAsync(sub.DownloadUri.ToString(), _playRelatedInfo.Base_File_Info.drive_path_info.file_id + sub.FileName);
                _playRelatedInfo.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(sub.FileName, sub.DownloadUri, subtitleUrl, sub.Level));
                LogService.Log(
                    $"{caa.ResourceStrings.apT()}{_playRelatedInfo.PlayerTitle}{caa.ResourceStrings.akL()}{sub.FileName}{caa.ResourceStrings.akl()}{sub.Level}{caa.ResourceStrings.rq()}{sub.DownloadUri.OriginalString}{caa.ResourceStrings.akM()}{subtitleUrl}"
                    , caa.ResourceStrings.aDA(), caa.ResourceStrings.Sq(), 9030);
            }

            var data = MainWindowManager.CreateMediaViewModel(file_download_url, _playRelatedInfo);
            return (true, string.Empty, data);
        }

        /// <summary>
        /// Returns the local path of the UTF-8 copy, or an empty string if the download or
        /// conversion fails.
        /// </summary>
        public static async Task<string> GetUrlTextAsync(string fileUrl, string fileName)
        {
            string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string appFolder = Path.Combine(appDataFolder, caa.ResourceStrings.apt());
            Directory.CreateDirectory(appFolder);
            fileName = ToCacheFileName(fileName);
            // imageFolder is the final converted file, while appFolder is reused below as the raw
            // download path. Keeping the two paths apart lets the conversion read one file and
            // write the other.
            string imageFolder = appFolder + fileName;
            appFolder = appFolder + caa.ResourceStrings.akN() + fileName;
            // A cached file of 200 bytes or less is treated as unusable and downloaded again.
            if (File.Exists(imageFolder) && new FileInfo(imageFolder).Length > 200)
            {
                return imageFolder;
            }
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, fileUrl);
                            var client = new EvtavoHttpClient();
                            client.DefaultRequestHeaders.Clear();
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.Qv(),
                                caa.ResourceStrings.QW());
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.Qw(), caa.ResourceStrings.QX());
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.Qx(), caa.ResourceStrings.QY());
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.Qy(), caa.ResourceStrings.QZ());
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.Qz(), caa.ResourceStrings.qA());
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.qa(), caa.ResourceStrings.qB());
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.qc(), caa.ResourceStrings.qD());
                            client.DefaultRequestHeaders.Add(caa.ResourceStrings.qd(), caa.ResourceStrings.qE());
                            //设置10s超时
                            client.Timeout = TimeSpan.FromSeconds(10);

                            var response = await client.SendAsync(request);
                // A non-success status throws here, so nothing is written and control goes to the
                // catch.
                response.EnsureSuccessStatusCode();
                var imageBytes = await response.Content.ReadAsByteArrayAsync();
                await File.WriteAllBytesAsync(appFolder, imageBytes);
                    //文件字符集转换为UTF-8
            if (File.Exists(appFolder))
            {
                // If the converted copy is 200 bytes or less, the method falls through to the
                // empty return, and the next call downloads the file again.
                FileCharsetConvertHelper.Convert(appFolder, imageFolder, System.Text.Encoding.UTF8);
                if (new FileInfo(imageFolder).Length > 200)
                {
                    return imageFolder;
                }
            }
            }
            catch (Exception e)
            {
                LogService.Log($"{caa.ResourceStrings.apU()}{fileUrl}{caa.ResourceStrings.akO()}{appFolder}{caa.ResourceStrings.ako()}{Thread.CurrentThread.ManagedThreadId}{caa.ResourceStrings.aAF()}{e.Message}",
                    caa.ResourceStrings.akp(), caa.ResourceStrings.Sq(), 9501);
            }

            // Reached on every failure path; after an exception both this entry and the catch's
            // entry are logged.
            LogService.Log($"{caa.ResourceStrings.apU()}{fileUrl}{caa.ResourceStrings.akO()}{appFolder}{caa.ResourceStrings.akQ()}", caa.ResourceStrings.akp(), caa.ResourceStrings.Sq(), 9503);
            return string.Empty;
        }

        /// <summary>
        /// Replaces each character the platform forbids in file names with an underscore, so
        /// "a/b.srt" becomes "a_b.srt". A null name yields an empty string.
        /// </summary>
        private static string ToCacheFileName(string fileName)
        {
            var invalidChars = Path.GetInvalidFileNameChars();
            return new string((fileName ?? string.Empty).Select(c => Array.IndexOf(invalidChars, c) >= 0 ? '_' : c).ToArray());
        }
    }
}
