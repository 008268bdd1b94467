/*
 * Sends named analytics events together with a user identity, which is resolved once and kept in a
 * static field for later calls. GetUserInfoForShence returns the cached identity when one is set.
 * Otherwise it builds one from the account's id, mobile and type if an account is logged in and
 * the query succeeds, or falls back to a fixed guest identity. SetUserInfo overwrites that cache
 * directly. The play methods map integer codes to enum names, build a property dictionary and hand
 * it to SendShenceEvent on a background task.
 */
using clr.wrapper;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Text.Json;
using NtHelperRecord = Evtavo.Helpers.NtHelperRecord;

namespace Evtavo.Helpers;

public class ShenceHelper
{
    /// <summary>
    /// Fallback identity for guests and failed account lookups; it is a single shared instance.
    /// </summary>
    static UserInfoForShence userInfoForShenceMediaPlatform = new(deviceId: "媒体平台用户id", mobile: "媒体平台用户id", userType: "guest");
    /// <summary>
    /// Cache that SetUserInfo and GetUserInfoForShence write; null means not resolved yet.
    /// </summary>
    private static UserInfoForShence? _userInfoForShence = null;

    /// <summary>
    /// 神策统计用的用户信息
    /// </summary>
    /// <returns></returns>
    private static async Task<UserInfoForShence> GetUserInfoForShence()
    {
        if (_userInfoForShence != null)
            return _userInfoForShence;

        var userInfoForShence = userInfoForShenceMediaPlatform;

        if (await GlobalSetting.Instance.ReadIsUerAccountLogged())
        {
            var userInfo = await NtHelper.Query_AccountInfo();
            // A failed lookup returns the guest identity without caching it, so the next event
            // retries the query; only a logged-out state or a successful query is cached.
            if (userInfo == null)
                return userInfoForShenceMediaPlatform;

            if (userInfo.code != 0)
                return userInfoForShenceMediaPlatform;

            // A missing user type is treated as iOS before it is converted to a name.
            userInfoForShence = new UserInfoForShence(
                deviceId: userInfo.data.user.id,
                mobile: userInfo.data.user.mobile,
                userType: ToUserType(userInfo.data?.user?.type ?? (int)NtHelperRecord.UserType.iOS));
        }

        _userInfoForShence = userInfoForShence;
        return _userInfoForShence;
    }

    /// <summary>
    /// An empty userId resets the cache to the guest identity and sets no login id.
    /// </summary>
    public static void SetUserInfo(string userId = "", string mobile = "", int userType = (int)NtHelperRecord.UserType.iOS)
    {
        var userInfo = userInfoForShenceMediaPlatform;
        if (!string.IsNullOrEmpty(userId))
        {
            NtHelper.SetLoginId(userId);
            userInfo = new UserInfoForShence(deviceId: userId, mobile: mobile, userType: ToUserType(userType));
        }

        _userInfoForShence = userInfo;
    }

    /// <summary>
    /// 给神策发送统计事件
    /// </summary>
    /// <param name="properties"></param>
    /// <param name="eventName"></param>
    /// <returns></returns>
    public async static Task SendShenceEvent(string eventName, Dictionary<string, object?> properties)
    {
        NtHelper.SendEventInfo(await GetUserInfoForShence(), eventName, JsonSerializer.Serialize(properties));
    }

    private static string ToUserType(int userType)
    {
        // A value matching neither Android nor iOS is logged and reported as Android.
        var suretype = NtHelperRecord.UserType.Android.ToString();

        if ((int)NtHelperRecord.UserType.Android == userType)
            suretype = NtHelperRecord.UserType.Android.ToString();
        else if ((int)NtHelperRecord.UserType.iOS == userType)
            suretype = NtHelperRecord.UserType.iOS.ToString();
        else
            NtHelper.Log($"userType错误 - {userType}");

        return suretype;
    }

    private static string ToPlayerStartType(int playerStartType)
    {
        // An unknown value falls back to Search without any log line.
        var surePlayerStartType = NtHelperRecord.PlayerStartType.Search.ToString();

        if ((int)NtHelperRecord.PlayerStartType.Search == playerStartType)
            surePlayerStartType = NtHelperRecord.PlayerStartType.Search.ToString();
        else if ((int)NtHelperRecord.PlayerStartType.History == playerStartType)
            surePlayerStartType = NtHelperRecord.PlayerStartType.History.ToString();
        else if ((int)NtHelperRecord.PlayerStartType.Recommend == playerStartType)
            surePlayerStartType = NtHelperRecord.PlayerStartType.Recommend.ToString();

        return surePlayerStartType;
    }

    public static void SendPlaySuccessEvent(int mediaType, string driveType)
    {
        // Task.Run returns at once and its task is discarded, so the caller never sees a failure
        // in sending.
        Task.Run(() =>
        {
            return SendShenceEvent(
                @"MediaPlaySuccessedEvent",
                new Dictionary<string, object?>()
                {
                    {"mediaType",ToPlayerStartType(mediaType) },
                    {"driveType",NetDiskHelper.GetNetDiskVideoOriginalPlatformForShence(driveType) },
                });
        });
    }

    public static void SendPlayFailEvent(int mediaType, string driveType, string errorCode, string errorMessage)
    {
        Task.Run(() =>
        {
            return SendShenceEvent(
                @"MediaPlayFailedEvent",
                new Dictionary<string, object?>(){
                    {"mediaType",ToPlayerStartType(mediaType) },
                    {"driveType",NetDiskHelper.GetNetDiskVideoOriginalPlatformForShence(driveType) },
                    {"errorCode",errorCode},
                    {"errorMessage",errorMessage}
                });
        });
    }
}
