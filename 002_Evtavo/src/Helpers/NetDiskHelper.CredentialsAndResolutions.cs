/*
 * Looks up stored credentials for several storage backends and picks a playback resolution for a
 * media item. Each credential lookup fetches the whole token set through GetDriveTokensAsync, logs
 * and returns null on a null response, code 10011 or null data, then returns the first entry whose
 * user_id matches the given id. ResolveResolutionsAsync asks ChooseResolutionAsync for an entry,
 * then builds a MediaViewModel around it and lets the provider apply its own options. The choice
 * starts from a priority level remembered in local settings, falls back to the previous episode's
 * level, then to the nearest available priority.
 */
using Evtavo.Helpers;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Web;
using Microsoft.UI.Xaml;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Core.Helpers;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Contracts.Services;
using Evtavo.ViewModels;
using Evtavo.Services;
using Evtavo.Converters.Extra;
using Newtonsoft.Json;
using System.Text.Json;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        /// <summary>
        /// Returns the matching entry from the m189 credential list, or null after logging why
        /// nothing could be returned.
        /// </summary>
        public static async Task<NtHelperRecord.GetDriveAllTokens_RES.M189_credentials?> GetM189CredentialsAsync(string UserId)
        {
            var getDriveAllTokens = await GetDriveTokensAsync();
            if (getDriveAllTokens == null)
            {
                LogService.Log($"GetDriveAllTokens失败 user_id: {UserId}", "GetM189CredentialsByUserId", LogService.LogLevel.Error, 13422);
                return null;
            }

            // Code 10011 is handled apart from a missing response, and its log asks the user to
            // log in again; data is not examined in that case.
            if (getDriveAllTokens?.code == 10011)
            {
                LogService.Log($"请重新登录 user_id: {UserId}", "GetM189CredentialsByUserId", LogService.LogLevel.Error, 13427);
                return null;
            }

            if (getDriveAllTokens?.data == null)
            {
                LogService.Log($"GetDriveAllTokens.data为Null user_id: {UserId}", "GetM189CredentialsByUserId", LogService.LogLevel.Error, 13432);
                return null;
            }

            foreach (var item in getDriveAllTokens.data.m189_credentials)
            {
                // Exact string comparison: the first match wins, and any later entries with the
                // same user_id are ignored.
                if (item.user_id == UserId)
                {
                    return item;
                }
            }
            // Reached only when no entry matched, meaning the logged-in account differs from the
            // one that owns the resource.
            LogService.Log($"已登录天翼用户账号与当前天翼资源所属用户账号不一致 user_id: {UserId}", "GetM189CredentialsByUserId", LogService.LogLevel.Error, 13444);
            return null;
        }

        public static async Task<string> GetNetDiskUserNameAsync(string UserKey, string UserName)
        {
            // A null key is rejected before the lookup; an unknown key also yields an empty string
            // rather than an error.
            if (UserKey == null || !Providers.TryGetValue(UserKey, out var provider))
            {
                return string.Empty;
            }

            return await provider.Value.GetNetDiskUserNameAsync(UserName);
        }

        /// <summary>
        /// Same steps as the m189 lookup, applied to the wopan credential list.
        /// </summary>
        public static async Task<NtHelperRecord.GetDriveAllTokens_RES.Wopan_credentials?> GetWopanCredentialsAsync(string UserId)
        {
            var getDriveAllTokens = await GetDriveTokensAsync();
            if (getDriveAllTokens == null)
            {
                LogService.Log($"GetDriveAllTokens失败 user_id: {UserId}", "GetWopanCredentialsByUserId", LogService.LogLevel.Error, 13518);
                return null;
            }

            if (getDriveAllTokens?.code == 10011)
            {
                LogService.Log($"请重新登录 user_id: {UserId}", "GetWopanCredentialsByUserId", LogService.LogLevel.Error, 13523);
                return null;
            }

            if (getDriveAllTokens?.data == null)
            {
                LogService.Log($"GetDriveAllTokens.data为Null user_id: {UserId}", "GetWopanCredentialsByUserId", LogService.LogLevel.Error, 13528);
                return null;
            }

            foreach (var item in getDriveAllTokens.data.wopan_credentials)
            {
                if (item.user_id == UserId)
                {
                    return item;
                }
            }
            LogService.Log($"已登录联通云用户账号与当前联通云资源所属用户账号不一致 user_id: {UserId}", "GetWopanCredentialsByUserId", LogService.LogLevel.Error, 13540);
            return null;
        }
        /// <summary>
        /// Same steps again for the webdav credential list.
        /// </summary>
        public static async Task<NtHelperRecord.GetDriveAllTokens_RES.Webdav_credentials?> GetWebdavCredentialsAsync(string user_id)
        {
            var getDriveAllTokens = await GetDriveTokensAsync();
            if (getDriveAllTokens == null)
            {
                LogService.Log($"GetDriveAllTokens失败 user_id: {user_id}", "GetWebDavCredentialsByUserIdAsync", LogService.LogLevel.Error, 13358);
                return null;
            }

            if (getDriveAllTokens?.code == 10011)
            {
                LogService.Log($"请重新登录 user_id: {user_id}", "GetWebDavCredentialsByUserIdAsync", LogService.LogLevel.Error, 13363);
                return null;
            }

            if (getDriveAllTokens?.data == null)
            {
                LogService.Log($"GetDriveAllTokens.data为Null user_id: {user_id}", "GetWebDavCredentialsByUserIdAsync", LogService.LogLevel.Error, 13368);
                return null;
            }

            foreach (var item in getDriveAllTokens.data.webdav_credentials)
            {
                if (item.user_id == user_id)
                {
                    return item;
                }
            }
            LogService.Log($"登录WebDav账号与当前资源所属用户账号不一致 user_id: {user_id}", "GetWebDavCredentialsByUserIdAsync", LogService.LogLevel.Error, 13380);
            return null;
        }
        public static async Task<NtHelperRecord.GetDriveAllTokens_RES.Smb_credentials?> GetSmbCredentialsAsync(string UserId)
        {
            var getDriveAllTokens = await GetDriveTokensAsync();
            if (getDriveAllTokens == null)
            {
                LogService.Log($"GetDriveAllTokens失败 user_id: {UserId}", "GetSmbCredentialsByUserIdAsync", LogService.LogLevel.Error, 13550);
                return null;
            }

            if (getDriveAllTokens?.code == 10011)
            {
                LogService.Log($"请重新登录 user_id: {UserId}", "GetSmbCredentialsByUserIdAsync", LogService.LogLevel.Error, 13555);
                return null;
            }

            if (getDriveAllTokens?.data == null)
            {
                LogService.Log($"GetDriveAllTokens.data为Null user_id: {UserId}", "GetSmbCredentialsByUserIdAsync", LogService.LogLevel.Error, 13560);
                return null;
            }

            // A null smb list is treated as empty, so the loop is skipped and the mismatch log
            // below reports an account count of 0.
            foreach (var item in getDriveAllTokens.data.smb_credentials ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Smb_credentials>())
            {
                if (item.user_id == UserId)
                {
                    return item;
                }
            }
            LogService.Log($"登录Smb账号与当前资源所属用户账号不一致 user_id: {UserId} 登录的账号数: {getDriveAllTokens.data.smb_credentials?.Count ?? 0}", "GetSmbCredentialsByUserIdAsync", LogService.LogLevel.Error, 13572);
            return null;
        }
        /// <summary>
        /// Returns the whole zspace list rather than one entry. The list itself may still be null
        /// when data is present.
        /// </summary>
        public static async Task<IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>?> GetZspaceCredentialsAsync()
        {
            var getDriveAllTokens = await GetDriveTokensAsync();
            if (getDriveAllTokens == null)
            {
                LogService.Log($"GetDriveAllTokens失败", "GetZspaceCredentialsAsync", LogService.LogLevel.Error, 13708);
                return null;
            }

            if (getDriveAllTokens?.code == 10011)
            {
                LogService.Log($"请重新登录", "GetZspaceCredentialsAsync", LogService.LogLevel.Error, 13713);
                return null;
            }

            if (getDriveAllTokens?.data == null)
            {
                LogService.Log($"GetDriveAllTokens.data为Null", "GetZspaceCredentialsAsync", LogService.LogLevel.Error, 13718);
                return null;
            }

            return getDriveAllTokens.data?.zspace_credentials;
        }
        public static async Task<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials?> GetZspaceCredentialAsync(string UserId)
        {
            // A null list, whether from a failed fetch or a missing zspace_credentials field, is
            // logged here as a failure.
            var getDriveAllTokens = await GetZspaceCredentialsAsync();
            if (getDriveAllTokens == null)
            {
                LogService.Log($"GetZspaceCredentialsAsync失败", "GetZspaceCredentialsByUserIdAsync", LogService.LogLevel.Error, 13729);
                return null;
            }

            foreach (var item in getDriveAllTokens)
            {
                if (item.user_id == UserId)
                {
                    return item;
                }
            }
            // Unlike the other lookups, an unmatched user id returns null without logging.
            return null;
        }

        private static async Task<(bool isSuccess, string result, MediaViewModel? mediaVM)> ResolveResolutionsAsync(NetDiskBase provider, PlayRelatedInfo PlayInfo, bool hasResolutions, List<ResolutionsInfo> Resolutions)
        {
            // When Resolutions is null, `Resolutions?.Count == 0` is false, so the call proceeds.
            // ChooseResolutionAsync then returns a null entry, and the check below turns that into
            // a failure.
            if (!hasResolutions || Resolutions?.Count == 0)
            {
                return (false, null, null);
            }

            (EmResolutionID resolutionID, ResolutionsInfo curResolution) = await ChooseResolutionAsync(PlayInfo, Resolutions);
            // Also covers local files: for those, ChooseResolutionAsync returns Em_ORIGIN_RES with
            // no entry, so this method reports no result.
            if (curResolution == null)
            {
                return (false, null, null);
            }
            // The view model is built on the chosen entry's mediaUri. The selected entry, its id
            // and the full list are stored on it before the provider adjusts its options.
            var mediaViewModel = MainWindowManager.CreateMediaViewModel(curResolution.mediaUri, PlayInfo);
            mediaViewModel!.CurSelectResolution = curResolution;
            mediaViewModel!.CurrentResolutionIndex = resolutionID;
            mediaViewModel!.ResolutionsList = Resolutions;
            // Called last, after the resolution fields are set.
            provider.SetMediaViewModelOptions(mediaViewModel);
            return (true, string.Empty, mediaViewModel);
        }
        private static async Task<(EmResolutionID, ResolutionsInfo)> ChooseResolutionAsync(PlayRelatedInfo PlayInfo, List<ResolutionsInfo> Resolutions)
        {
            // Drive type "local" is matched case-insensitively. The tuple's null entry signals to
            // the caller that no resolution applies.
            if (Resolutions == null || Resolutions.Count == 0 || string.Equals(PlayInfo?.Base_File_Info?.drive_path_info?.drive_type, "local", StringComparison.OrdinalIgnoreCase))
            {
                return (EmResolutionID.Em_ORIGIN_RES, null);
            }
            //1.获取资源播放记忆数据，确定播放资源默认优先级
            try
            {
                int memoryResolutionLevel;
                var base_File_Info = PlayInfo.Base_File_Info;
                var drivePathInfo = base_File_Info.drive_path_info;
                // file_id is preferred over file_path so the remembered setting follows the file's
                // id when one exists.
                var file_path = drivePathInfo.file_id ?? drivePathInfo.file_path;
                // The key joins the drive user id and the file with "|", then the playRes suffix,
                // so each user remembers a separate value for the same file.
                string resSettingKey = drivePathInfo.drive_user_id + "|" + file_path + SettingKeys.playRes;

                //记忆的画质/码率
                memoryResolutionLevel = await App.GetService<ILocalSettingsService>().ReadSettingAsync<int>(resSettingKey);
                // Only levels 0 to 8 are kept; any other stored value is reset to 0, which is
                // treated as nothing remembered.
                if (memoryResolutionLevel >= 9 || memoryResolutionLevel < 0)
                {
                    memoryResolutionLevel = 0;
                }

                //继承上一集
                if (memoryResolutionLevel == 0 && PlayInfo.MediaType == EmMediaType.EmMediaType_TVEPISODE)
                {
                    // The previous-episode key uses the collection id in place of the file, so
                    // every episode of a series shares it.
                    string lastEpisodeResSettingKey = drivePathInfo.drive_user_id + "|" + PlayInfo.CollectionId + SettingKeys.lastEpisodePlayRes;
                    var lastMemoryResolutionLevel = await App.GetService<ILocalSettingsService>().ReadSettingAsync<int>(lastEpisodeResSettingKey);

                    // Only a level from 1 to 8 is inherited; 0 or an out-of-range value leaves the
                    // level at 0.
                    if (lastMemoryResolutionLevel > 0 && lastMemoryResolutionLevel < 9)
                    {
                        memoryResolutionLevel = lastMemoryResolutionLevel;
                    }
                }


                //2.根据计算记忆资源默认优先级，获取资源
                var resolutionMatched = Resolutions.FirstOrDefault(_ => _.priority == memoryResolutionLevel);

                //3.获取对应不到资源(比如默认是蓝光但无蓝光资源)的，粗略获取近似资源
                if (resolutionMatched != null)
                {
                    // An exact priority match is returned with its own resolutionID.
                    return (resolutionMatched.resolutionID, resolutionMatched);
                }
                else
                {
                    //类似逻辑获取播放资源影片详情中的播放列表资源分辨率最接近的资源
                    for (int i = 8; i >= memoryResolutionLevel; i--)
                    {
                        // Scans from priority 8 down to the remembered level and returns the first
                        // one present, so the fallback never goes below the remembered level.
                        // Example: remembered 3 with priorities {5, 1} returns 5. With {2, 1},
                        // nothing in 8..3 is present, so the code falls through. A remembered 0
                        // makes the scan return the highest priority in 0..8.
                        var res = Resolutions.FirstOrDefault(_ => _.priority == i);
                        if (res != null)
                        {
                            return (res.resolutionID, res);
                        }
                    }
                    // Used when no priority between the remembered level and 8 is present; the
                    // first list entry is taken as-is.
                    var firstRes = Resolutions[0];
                    return (firstRes.resolutionID, firstRes);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading settings falls back to the first entry. The guard at
                // the top ensures the list is not empty here.
                LogService.Log("获取资源记忆失败，强制播放低分辨率:" + ex.Message, "NetDiskHelper.%%%%&&&&%%%%##ComputeMediaOptions", LogService.LogLevel.Error, 12950);
                return (Resolutions[0].resolutionID, Resolutions[0]);
            }
        }

    }
}
