/*
 * Looks up stored credentials for individual media-server and cloud-drive accounts from the one
 * token bundle that GetDriveTokensAsync returns. The list methods fetch that bundle and reject
 * three cases, each with a log entry: a null result, a code of 10011, or a null data block.
 * Otherwise they return one provider's credential list. Single-account lookups either scan such a
 * list or fetch the bundle themselves, then return the first entry whose user_id equals the
 * argument. Every failure path returns null rather than throwing, so callers must null-check the
 * result.
 */
using static Evtavo.Helpers.NtHelperRecord;
using System.Net.Http;
using System.Net.Http.Headers;
using Evtavo.Services;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    /// <summary>
    /// 获取Emby的令牌集合。
    /// </summary>
    public static async Task<IList<GetDriveAllTokens_RES.Emby_credentials>?> GetEmbyCredentialsAsync()
    {
        // Each call asks GetDriveTokensAsync for the whole bundle once, and this class keeps no
        // copy of it between calls.
        var credentialsResult = await GetDriveTokensAsync();

        if (credentialsResult == null)
        {
            LogService.Log($"获取账号凭据错误：无法获取网盘凭据");
            return null;
        }

        // Only 10011 is rejected here. Any other code, including other nonzero values, passes on
        // to the data check, so a response with code 5 and non-null data still yields its list.
        if (credentialsResult?.code == 10011)
        {
            LogService.Log($"获取账号凭据错误");
            return null;
        }

        // The ?. operators here and on the return are never reached with a null result, because
        // the first check has already returned.
        if (credentialsResult?.data == null)
        {
            LogService.Log($"获取账号凭据错误：网盘凭据为空");
            return null;
        }
        // The result may still be null if the bundle has no Emby list, and callers see that the
        // same way as an error.
        return credentialsResult.data?.emby_credentials;
    }

    /// <summary>
    /// The Emby account whose user_id is given (the credential id of backend albums and cards), or
    /// null.
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.Emby_credentials?> GetEmbyCredentialAsync(string user_id)
    {
        var credentialsEmby = await GetEmbyCredentialsAsync();
        // A null list from a failed fetch passes through as null via ?.; if several accounts share
        // a user_id, FirstOrDefault returns the earliest in list order.
        return credentialsEmby?.FirstOrDefault(emby => emby.user_id == user_id);
    }

    /// <summary>
    /// Works like the Emby lookup, written as a loop: it returns null when the list can't be
    /// fetched, otherwise the first account whose user_id equals the argument, or null when none
    /// does. Only the fetch failure is logged, and a miss is silent.
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.Fnos_credentials?> GetFnosCredentialAsync(string user_id)
    {
        var credentialsFnos = await GetFnosCredentialsAsync();

        if (credentialsFnos == null)
        {
            LogService.Log($"注销飞牛账号凭据错误：无法获取网盘凭据");
            return null;
        }
        foreach (var fnos in credentialsFnos)
        {
            if (fnos.user_id == user_id)
            {
                return fnos;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same gate as GetEmbyCredentialsAsync and differs only in returning the Fnos list.
    /// </summary>
    public static async Task<IList<GetDriveAllTokens_RES.Fnos_credentials>?> GetFnosCredentialsAsync()
    {
        var credentialsResult = await GetDriveTokensAsync();

        if (credentialsResult == null)
        {
            LogService.Log($"获取账号凭据错误：无法获取网盘凭据");
            return null;
        }

        if (credentialsResult?.code == 10011)
        {
            LogService.Log($"获取账号凭据错误");
            return null;
        }

        if (credentialsResult?.data == null)
        {
            LogService.Log($"获取账号凭据错误：网盘凭据为空");
            return null;
        }
        return credentialsResult.data?.fnos_credentials;
    }

    /// <summary>
    /// 获取Jellyfin的令牌。
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.Jellyfin_credentials?> GetJellyfinCredentialAsync(
        string user_id)
    {
        // This loads the whole Jellyfin list and picks the account from it.
        var credentialsJellyfin = await GetJellyfinCredentialsAsync();
        // A null here already had its cause logged inside GetJellyfinCredentialsAsync, so this
        // adds a second log line for the same failure.
        if (credentialsJellyfin == null)
        {
            LogService.Log($"获取Jellyfin 账号凭据错误：无法获取Jellyfin凭据");
            return null;
        }
        foreach (var jellyfin in credentialsJellyfin)
        {
            if (jellyfin.user_id == user_id)
            {
                return jellyfin;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取Jellyfin的令牌集合。
    /// </summary>
    public static async Task<IList<GetDriveAllTokens_RES.Jellyfin_credentials>?> GetJellyfinCredentialsAsync()
    {
        var credentialsResult = await GetDriveTokensAsync();

        if (credentialsResult == null)
        {
            LogService.Log($"获取账号凭据错误：无法获取网盘凭据");
            return null;
        }

        if (credentialsResult?.code == 10011)
        {
            LogService.Log($"获取账号凭据错误");
            return null;
        }

        if (credentialsResult?.data == null)
        {
            LogService.Log($"获取账号凭据错误：网盘凭据为空");
            return null;
        }
        return credentialsResult.data?.jellyfin_credentials;
    }

    /// <summary>
    /// 根据用户ID获取百度网盘的完整凭据
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.Baidu_credentials?> GetBaiduCredentialsAsync(string user_id)
    {
        var credentialsResult = await GetDriveTokensAsync();
        // This gate is stricter than the list methods, because any code other than 0 fails. With a
        // null result, credentialsResult?.code is null and null != 0 is true, so the ||
        // short-circuits before credentialsResult.data is read. For example, code 10011 and code 3
        // both log and return null.
        if (credentialsResult?.code != 0 || credentialsResult.data == null)
        {
            LogService.Log($"获取百度网盘凭据错误 code:{credentialsResult?.code}。UserID:{user_id}");
            return null;
        }
        // The Baidu list itself may be absent, and ?. then yields null just as a missing user
        // does.
        return credentialsResult.data.baidu_credentials?.FirstOrDefault(baidu => baidu.user_id == user_id);
    }

    /// <summary>
    /// 根据用户ID获取阿里云盘的完整凭据
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.Ali_credentials?> GetAliCredentialsAsync(string user_id)
    {
        var credentialsResult = await GetDriveTokensAsync();
        // Uses the same gate as the Baidu lookup: a missing result or any nonzero code logs that
        // code (blank when the result is null) and returns null.
        if (credentialsResult?.code != 0 || credentialsResult.data == null)
        {
            LogService.Log($"获取阿里云盘凭据错误 code:{credentialsResult?.code}。UserID:{user_id}");
            return null;
        }
        return credentialsResult.data.ali_credentials?.FirstOrDefault(ali => ali.user_id == user_id);
    }

    #region 139 网盘相关

    /// <summary>
    /// 根据用户ID获取139的完整凭据
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.M139_credentials?> GetM139CredentialsAsync(
        string user_id)
    {
        // The 139, 115, 123 and Guangya lookups use the list methods' three-step gate rather than
        // the code-must-be-0 rule, then search the provider list inline.
        var credentialsResult = await GetDriveTokensAsync();

        if (credentialsResult == null)
        {
            LogService.Log($"获取139 账号凭据错误：无法获取网盘凭据。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.code == 10011)
        {
            LogService.Log($"获取139 账号凭据错误。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.data == null)
        {
            LogService.Log($"获取139账号凭据错误：网盘凭据为空。UserID:{user_id}");
            return null;
        }

        // The first matching user_id wins, and later duplicates are never reached.
        foreach (var m139 in credentialsResult.data.m139_credentials)
        {
            if (m139.user_id == user_id)
            {
                return m139;
            }
        }

        // Unlike the Emby, Fnos, Jellyfin, Baidu and Ali lookups, a miss is logged here with the
        // user id, so an unknown account leaves a trace.
        LogService.Log($"获取139 账号凭据为空。UserID:{user_id}");
        return null;
    }

    #endregion

    #region 115 网盘相关

    /// <summary>
    /// 根据用户ID获取115的完整凭据
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.M115_credentials?> GetM115CredentialsAsync(
        string user_id)
    {
        var credentialsResult = await GetDriveTokensAsync();

        if (credentialsResult == null)
        {
            LogService.Log($"获取115 账号凭据错误：无法获取网盘凭据。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.code == 10011)
        {
            LogService.Log($"获取115 账号凭据错误。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.data == null)
        {
            LogService.Log($"获取115账号凭据错误：网盘凭据为空。UserID:{user_id}");
            return null;
        }

        // Runs the same first-match scan over the 115 list.
        foreach (var m115 in credentialsResult.data.m115_credentials)
        {
            if (m115.user_id == user_id)
            {
                return m115;
            }
        }

        LogService.Log($"获取115 账号凭据为空。UserID:{user_id}");
        return null;
    }

    #endregion

    #region 123 网盘相关

    /// <summary>
    /// 根据用户ID获取123的完整凭据
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.M123_credentials?> GetM123CredentialsAsync(
        string user_id)
    {
        var credentialsResult = await GetDriveTokensAsync();

        if (credentialsResult == null)
        {
            LogService.Log($"获取123 账号凭据错误：无法获取网盘凭据。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.code == 10011)
        {
            LogService.Log($"获取123 账号凭据错误。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.data == null)
        {
            LogService.Log($"获取123账号凭据错误：网盘凭据为空。UserID:{user_id}");
            return null;
        }

        // Runs the same first-match scan over the 123 list.
        foreach (var m123 in credentialsResult.data.m123_credentials)
        {
            if (m123.user_id == user_id)
            {
                return m123;
            }
        }

        LogService.Log($"获取123 账号凭据为空。UserID:{user_id}");
        return null;
    }

    #endregion

    #region 光鸭网盘相关

    /// <summary>
    /// 根据用户ID获取光鸭的完整凭据
    /// </summary>
    public static async Task<GetDriveAllTokens_RES.Guangya_credentials?> GetGuangyaCredentialsAsync(
        string user_id)
    {
        var credentialsResult = await GetDriveTokensAsync();

        if (credentialsResult == null)
        {
            LogService.Log($"获取光鸭凭据错误：无法获取网盘凭据。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.code == 10011)
        {
            LogService.Log($"获取光鸭凭据错误。UserID:{user_id}");
            return null;
        }

        if (credentialsResult?.data == null)
        {
            LogService.Log($"获取光鸭凭据错误：网盘凭据为空。UserID:{user_id}");
            return null;
        }

        // Runs the same first-match scan over the Guangya list.
        foreach (var guangya in credentialsResult.data.guangya_credentials)
        {
            if (guangya.user_id == user_id)
            {
                return guangya;
            }
        }

        // Reached only when no Guangya entry has this user_id.
        LogService.Log($"获取光鸭账号凭据为空。UserID:{user_id}");
        return null;
    }

    #endregion
}
