/*
 * Sends named events with JSON properties, tagged with the current user, through
 * NtHelper.SendEventInfo. User info lives in _cachedUserInfo. SetUserInfo sets it directly, and
 * GetUserInfo fills it on first need, querying account info when local settings report a logged-in
 * user. The play event senders map numeric codes to labels and send on a thread-pool task without
 * waiting for it.
 */
using Evtavo.Contracts.Services;
using clr.wrapper;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Evtavo.Services;

namespace Evtavo.Helpers
{
    public class DataReportHelper
    {
        // Event names and properties of the sign-in page. Where the name states the value it is
        // used; the property key is not shown by the code.
        public const string UnFeachQrCodeFailed = "UnFeachQrCodeFailed";
        public const string EventModuleKey = "";
        public const string EventModuleValue__Evtavo_Pull_New_User_QrCode_Failed = "Evtavo_Pull_New_User_QrCode_Failed";
        public const string EventModuleValue__Evtavo_Pull_New_User_QrCode_Page = "Evtavo_Pull_New_User_QrCode_Page";
        public const string EventModuleValue__Evtavo_Pull_New_User_Login_Success = "Evtavo_Pull_New_User_Login_Success";

        public static class DataReportEventState
        {
            public const string None = "None";
        }

        public static class EventState
        {
            public const string Confirm = "Confirm";
        }

        /// <summary>
        /// Shared fallback with an empty ID and mobile, used for unknown or logged-out users.
        /// </summary>
        private static UserInfoForDataReport UserInfoForDataReport_Unknown = new UserInfoForDataReport(String.Empty, String.Empty, "UserUnKnown");
        private static UserInfoForDataReport _cachedUserInfo = null;

        private static async Task<UserInfoForDataReport> GetUserInfo()
        {
            if (_cachedUserInfo != null)
            {
                return _cachedUserInfo;
            }

            // When not logged in, the fallback is cached, so a later login shows up only once
            // SetUserInfo replaces it.
            UserInfoForDataReport result = UserInfoForDataReport_Unknown;
            var localSettingsService = App.GetService<ILocalSettingsService>();
            if (localSettingsService.IsUerAccountLogged)
            {
                NtHelperRecord.GetAccountInfo_RES data = await NtHelper.Query_AccountInfo();
                if (data == null || 0 != data.code)
                {
                    // A failed query returns the fallback without caching it, so the next event
                    // queries again.
                    return UserInfoForDataReport_Unknown;
                }

                string userId = data.data.user.id;
                string mobile = data.data.user.mobile;
                // A missing user type counts as 2, which GetAuditUserType labels VipUser.
                result = new UserInfoForDataReport(
                userId,
                mobile,
                GetAuditUserType(data.data?.user?.type ?? 2));

            }

            _cachedUserInfo = result;
            return _cachedUserInfo;
        }



        public static void SetUserInfo(string userId = "", string mobile = "", int userType = 2)
        {
            // Starts from the fallback, and only a non-empty userId builds a real entry. The login
            // ID is passed to NtHelper either way, empty included.
            UserInfoForDataReport UserInfoForDataReport_Unknown = DataReportHelper.UserInfoForDataReport_Unknown;
            if (!string.IsNullOrEmpty(userId))
            {
                UserInfoForDataReport_Unknown = new UserInfoForDataReport(
                 userId,
                  mobile,
                 GetAuditUserType(userType));
            }
            NtHelper.SetLoginId(userId);
            _cachedUserInfo = UserInfoForDataReport_Unknown;
        }


        public static async Task SendShenceEvent(string eventName, Dictionary<string, object> properties)
        {
            // The first call may await an account query; later calls use the cache.
            var userInfo = await GetUserInfo();

            NtHelper.SendEventInfo(userInfo, eventName, JsonSerializer.Serialize(properties));
        }


        /// <summary>
        /// Type 1 gives User and type 2 gives VipUser; any other value keeps the default label and
        /// is logged.
        /// </summary>
        private static string GetAuditUserType(int type)
        {
            string result = "非会员";
            if (1 == type)
            {
                result = "User";
            }
            else if (2 == type)
            {
                result = "VipUser";
            }
            else

            {
                LogService.Log(
                                $"GetNetDiskAuditType err:{type}",
                                "PlayAdfinish",
                                "GetDeviceInfoFromNetDiskId",
                                77);

            }

            return result;
        }

        /// <summary>
        /// Codes 1 to 3 pick a play label; any other code keeps the default label without logging.
        /// </summary>
        private static string GetAuditPlayFilter(int type)
        {
            string result = "非会员";
            if (1 == type)
            {
                result = "会员已下架";
            }
            else if (2 == type)
            {
                result = "非会员已下架";
            }
            else if (3 == type)
            {
                result = "普通视频";
            }


            return result;
        }

        public static void SendPlaySuccessEvent(int mediaType, string driveType)
        {
            // The caller returns immediately. The discarded task is not awaited, so a failure
            // while sending is not reported back to the caller.
            _ = Task.Run(async () =>
            {
                await SendShenceEvent("PlayAdApp_PlayVideoSuccess", new System.Collections.Generic.Dictionary<string, object>
                {
                    { "video_vip_type", GetAuditPlayFilter(mediaType) },
                    { "sourcesname", NetDiskHelper.GetNetDiskVideoOriginalPlatformForShence(driveType) }
                });
            });
        }

        public static void SendPlayFailEvent(int mediaType, string driveType, string errorCode, string errorMessage)
        {
            _ = Task.Run(async () =>
            {
                // Same as the success event, with the error code and message added as two more
                // properties.
                await SendShenceEvent("PlayAdApp_PlayVideoError", new System.Collections.Generic.Dictionary<string, object>
                {
                    { "video_vip_type", GetAuditPlayFilter(mediaType) },
                    { "sourcesname", NetDiskHelper.GetNetDiskVideoOriginalPlatformForShence(driveType) },
                    { "error_type", errorCode },
                    { "error_description", errorMessage }
                });
            });
        }
    }
}
