/*
 * Refreshes access tokens for four drive services by exchanging a stored refresh token for a new
 * one, then persists the new credentials through NtHelper.Save_DriveToken. Each method builds its
 * request from StringPool values and the caller's credentials, sends it, deserializes the reply,
 * and packs the new token fields into one JSON object nested under the DriveAuthorize key. A
 * refreshed token is handed back only when the save reports code 0; transport, parse,
 * missing-token and save failures all yield a failure value instead. The Ali, Baidu and 123
 * methods return a string, while the 115 method returns a code/token pair, logs each failure, and
 * uses the shared SeenKeys collection to refuse overlapping refreshes for the same user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Evtavo.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Resources;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        /// <summary>
        /// 阿里云盘Token刷新逻辑
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public static async Task<string> GetAliAccessTokenAsync(Ali_credentials config)
        {
            // The request carries the app's client id and secret plus the caller's stored refresh
            // token, and grant_type takes the same StringPool value used as the refresh-token key.
            var param = new RefreshTokenAli_REQ
            {
                client_id = $"{StringPool.Ali_PAN_CLIENT_ID()}",
                client_secret = $"{StringPool.Ali_PAN_CLIENT_SECRET()}",
                grant_type = $"{StringPool.Common_RefreshToken()}",
                refresh_token = $"{config.refresh_token}"
            };
            // status starts as Continue and Post overwrites it through ref, so any value other
            // than OK afterwards is treated as failure, including an unchanged Continue.
            HttpStatusCode status = HttpStatusCode.Continue;
            HttpClientHelper httpClientHelper = new();
            string response = httpClientHelper.Post($"{StringPool.Ali_PAN_OAUTH_TOKEN_REFRESH_URL()}", Json.StringifyAsync(param), ref status);
            if (status != HttpStatusCode.OK)
            {
                return $"{StringPool.GetString5()}";
            }
            // A reply that can't be deserialized, or that has no access_token, ends the refresh
            // with the same failure value as a bad status.
            var data = Json.ToObjectAsync<AccessTokenAli_RES>(response);
            string accessToken = data?.access_token;
            if (string.IsNullOrEmpty(accessToken))
            {
                return $"{StringPool.GetString5()}";
            }
            // The update time is the refresh moment in Unix milliseconds, while the creation time
            // written below is copied unchanged from config.
            long updateTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // The new refresh_token, expires_in and token_type come from the response, and
            // identity fields such as user id, name, avatar and resource drive id come from
            // config; expires_in is stored as returned, with no unit conversion.
            string driveToken = new JObject
            {
                [StringPool.DriveAuthorize()] = new JObject
                {
                    [StringPool.Common_AuthType()] = StringPool.Common_Token(),
                    [StringPool.UserId()] = config.user_id,
                    [StringPool.Username()] = config.username,
                    [StringPool.Avatar()] = config.avatar,
                    [StringPool.Token()] = accessToken,
                    [StringPool.Common_RefreshToken()] = data.refresh_token,
                    [StringPool.ExpiresTime()] = data.expires_in,
                    [StringPool.CreationTime()] = config.create_time,
                    [StringPool.UpdateTime()] = updateTime,
                    [StringPool.TokenType()] = data.token_type,
                    [StringPool.ResourceDriveId()] = config.resource_drive_id
                }
            }.ToString(Formatting.None);

            // The record is saved under Common_Token, the same value written into its auth-type
            // field, and the token is returned only if this save succeeds, so a caller never
            // receives a token that was not stored.
            var saveRes = await NtHelper.Save_DriveToken($"{StringPool.Common_Token()}", driveToken);
            if (saveRes == null)
            {
                return $"{StringPool.GetString5()}";
            }
            // Both 10011 and null get the same failure value as any other nonzero code; only code
            // 0 returns the token.
            if (saveRes?.code == 10011)
            {
                return $"{StringPool.GetString5()}";
            }
            if (0 == saveRes?.code)
            {
                return accessToken;
            }
            return $"{StringPool.GetString5()}";
        }

        /// <summary>
        /// 百度网盘Token刷新逻辑
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public static async Task<string> GetBaiduAccessTokenAsync(Baidu_credentials config)
        {
            // UriBuilder's ToString yields the base token URL, and the refresh parameters travel
            // separately as a dictionary handed to GetAsync.
            var refreshParams = new UriBuilder($"{StringPool.Baidu_PAN_OAUTH_TOKEN_URL()}");
            var parameters = new Dictionary<string, string>
            {
                { StringPool.CLIENT_ID(), StringPool.Baidu_PAN_CLIENT_ID() },
                { StringPool.CLIENT_SECRET(), StringPool.Baidu_PAN_CLIENT_SECRET() },
                { StringPool.GRANT_TYPE(), StringPool.Common_RefreshToken() },
                { StringPool.Common_RefreshToken(), config.refresh_token }
            };
            string response = await HttpClientHelper.GetAsync(refreshParams.ToString(), parameters);

            // There is no status code on this path; an empty or null response body is the only
            // sign that the request failed.
            if (string.IsNullOrEmpty(response))
            {
                return $"{StringPool.GetString5()}";
            }
            var data = Json.ToObjectAsync<AccessTokenBaidu_RES>(response);
            string accessToken = data?.access_token;
            if (string.IsNullOrEmpty(accessToken))
            {
                return $"{StringPool.GetString5()}";
            }
            long updateTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Compared with the Ali record, this one adds net disk name and VIP level from config,
            // omits token_type and resource drive id, and also stores expires_in as returned.
            string driveToken = new JObject
            {
                [StringPool.DriveAuthorize()] = new JObject
                {
                    [StringPool.Common_AuthType()] = StringPool.Baidu_AuthType(),
                    [StringPool.UserId()] = config.user_id,
                    [StringPool.Username()] = config.username,
                    [StringPool.NetDiskName()] = config.net_disk_name,
                    [StringPool.VipLevel()] = config.vip_level,
                    [StringPool.Avatar()] = config.avatar,
                    [StringPool.Token()] = accessToken,
                    [StringPool.Common_RefreshToken()] = data.refresh_token,
                    [StringPool.ExpiresTime()] = data.expires_in,
                    [StringPool.CreationTime()] = config.create_time,
                    [StringPool.UpdateTime()] = updateTime
                }
            }.ToString(Formatting.None);

            // Saved under Baidu_AuthType, matching the record's auth-type field; only code 0
            // returns the token.
            var saveRes = await NtHelper.Save_DriveToken($"{StringPool.Baidu_AuthType()}", driveToken);
            if (saveRes == null)
            {
                return $"{StringPool.GetString5()}";
            }
            if (saveRes?.code == 10011)
            {
                return $"{StringPool.GetString5()}";
            }
            if (0 == saveRes?.code)
            {
                return accessToken;
            }
            return $"{StringPool.GetString5()}";
        }

        /// <summary>
        /// 115 网盘 Token 刷新
        /// 返回值：
        /// code = 0  -> 刷新成功，data 为 newToken
        /// code = -1 -> 参数不合法或刷新失败
        /// code = 其他 -> 服务端返回 code
        /// </summary>
        public static async Task<(int code, string data)> GetM115TokenAsync(M115_credentials config)
        {
            // Null config or an empty refresh token fails before the guard key is added, so
            // nothing needs releasing here.
            if (config == null || string.IsNullOrEmpty(config.refresh_token))
            {
                LogService.Log($"{StringPool.M139资源_Error()}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 13948);
                return (-1, string.Empty);
            }
            // A null user_id becomes the empty string, so all configs without a user id share one
            // guard key.
            string user_id = config.user_id ?? string.Empty;
            // 刷新锁
            if (!SeenKeys.TryAdd(user_id, 0))
            {
                // TryAdd fails when the key is already present, meaning another refresh for this
                // user is in progress; this call then returns -1 at once instead of waiting for
                // that refresh.
                LogService.Log($"{StringPool.M139资源_UserId()}{user_id}{StringPool.Token正在刷新代码()}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 13957);
                return (-1, string.Empty);
            }
            // Every return after the key was added passes through the finally block, which removes
            // the key, so a failed or throwing refresh does not block later attempts for the same
            // user.
            try
            {
                // 调用服务端刷新
                using var request = new EvtavoHttpClient();
                // The body is the StringPool prefix followed directly by the raw refresh token,
                // sent with a JSON content type.
                using var content = new StringContent($"{StringPool.RefreshToken资源_Json()}{config.refresh_token}");
                content.Headers.ContentType = new MediaTypeHeaderValue($"{StringPool.Common_MediaTypeHeaderValueJson()}");
                string resultString;
                HttpResponseMessage result;
                // Only the send and body read are wrapped; an exception there is logged with its
                // message and becomes -1, while exceptions thrown later still propagate after the
                // finally block runs.
                try
                {
                    result = await request.PostAsync($"{StringPool.Alist资源授权()}", content);
                    resultString = await result.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    LogService.Log($"{StringPool.Token刷新请求异常()}{ex.Message}{StringPool._UserId()}{user_id}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 13976);
                    return (-1, string.Empty);
                }
                // A non-success status is logged with its numeric value, its name and the response
                // text.
                if (!result.IsSuccessStatusCode)
                {
                    LogService.Log($"{StringPool.HTTP状态码()}{(int)result.StatusCode}{StringPool.GetString3()}{result.StatusCode}{StringPool.Token刷新文本()}{resultString}{StringPool._UserId()}{user_id}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 13983);
                    return (-1, string.Empty);
                }
                LogService.Log($"{StringPool._Token刷新服务器响应()}{(int)result.StatusCode}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 13987);
                var obj = Json.ToObjectAsync<RefreshTokenM115_RES>(resultString);
                if (obj == null)
                {
                    LogService.Log($"{StringPool.JSON反序列化失败()}{resultString}{StringPool._UserId()}{user_id}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 13992);
                    return (-1, string.Empty);
                }
                // 统一取 data
                int code = obj.code;
                // Token 刷新服务器自定义属性
                string newToken = obj.data?.access_token;
                string newRefresh = obj.data?.refresh_token;
                // A missing data object or expires_in becomes 0, which the check below treats the
                // same as a missing field.
                ulong expiresInSec = obj.data?.expires_in ?? 0UL;
                // All three values must be present and the expiry nonzero; otherwise the server's
                // code is returned with an empty token.
                if (string.IsNullOrEmpty(newToken)
                    || string.IsNullOrEmpty(newRefresh)
                    || expiresInSec == 0)
                {
                    LogService.Log($"{StringPool.Token缺失字段()}{code}{StringPool.Common_TokenIsNullOrEmpty()}{string.IsNullOrEmpty(newToken)}{StringPool.Common_RefreshTokenIsNullOrEmpty()}{string.IsNullOrEmpty(newRefresh)}{StringPool.Common_RefreshTokenExpiresInSec()}{expiresInSec}{StringPool._UserId()}{user_id}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 14004);
                    return (code, string.Empty);
                }
                // The caller's config is changed in place before the save, so it holds the new
                // tokens even when the save below fails.
                ulong updateTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                // 更新应用存储
                config.token = newToken;
                config.refresh_token = newRefresh;
                // The server gives seconds and the stored value is milliseconds: an expires_in of
                // 7200 becomes 7,200,000.
                config.expires_time = expiresInSec * 1000;
                config.update_time = updateTime;
                // 同步本地存储
                string driveToken = new JObject
                {
                    [StringPool.DriveAuthorize()] = new JObject
                    {
                        [StringPool.Common_AuthType()] = StringPool.Common_AuthType资源_Token(),
                        [StringPool.UserId()] = config.user_id,
                        [StringPool.Username()] = config.username,
                        [StringPool.Token()] = newToken,
                        [StringPool.Common_RefreshToken()] = newRefresh,
                        [StringPool.ExpiresTime()] = expiresInSec * 1000,
                        [StringPool.CreationTime()] = config.create_time != 0 ? config.create_time : updateTime,
                        [StringPool.UpdateTime()] = updateTime,
                        [StringPool.VipExpire()] = config.vip_expire
                    }
                }.ToString(Formatting.None);
                // The record built above repeats these values, keeps config.create_time when
                // nonzero and otherwise uses updateTime as creation time, adds vip_expire, and is
                // saved under Common_AuthType资源_Token.
                var saveRes = await NtHelper.Save_DriveToken($"{StringPool.Common_AuthType资源_Token()}", driveToken);
                if (saveRes == null)
                {
                    LogService.Log($"{StringPool.本地存储写入结果为NULL()}{user_id}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 14041);
                    return (-1, string.Empty);
                }
                if (saveRes?.code == 10011)
                {
                    LogService.Log($"{StringPool.本地存储写入被禁用()}{user_id}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 14046);
                    return (-1, string.Empty);
                }
                // Any nonzero save code is logged with its value; every save failure returns -1
                // rather than the save code.
                if (0 != saveRes?.code)
                {
                    LogService.Log($"{StringPool.本地存储写入异常()}{saveRes?.code}{StringPool._UserId()}{user_id}", $"{StringPool.RefreshToken资源()}", $"{StringPool.NetDiskHelper()}", 14051);
                    return (-1, string.Empty);
                }
                // Success is code 0 with the new access token.
                return (0, newToken);
            }
            finally
            {
                // 无论成功失败都要移除锁
                SeenKeys.TryRemove(user_id, out _);
            }
        }

        /// <summary>
        /// 123Yun Token刷新逻辑
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public static async Task<string> GetM123AccessTokenAsync(M123_credentials config)
        {
            // For 123 the refresh parameters go into the URL query, not the request body.
            var parameters = new Dictionary<string, string>
            {
                [$"{StringPool.CLIENT_ID()}"] = $"{StringPool.Yun123_CLIENT_ID()}",
                [$"{StringPool.CLIENT_SECRET()}"] = $"{StringPool.Yun123_SECRET()}",
                [$"{StringPool.GRANT_TYPE()}"] = $"{StringPool.Common_RefreshToken()}",
                [$"{StringPool.Common_RefreshToken()}"] = config.refresh_token
            };
            // Each key and value is percent-encoded with Uri.EscapeDataString, so a value "a b+c"
            // becomes "a%20b%2Bc"; the pairs are then joined with the StringPool separator and
            // appended to the token URL.
            var encodedPairs = parameters.Select(kv => $"{Uri.EscapeDataString(kv.Key)}={Uri.EscapeDataString(kv.Value)}");
            string uri = $"{StringPool.Pan123_OAUTH_TOKEN_URL()}" + string.Join(StringPool.Common_QuerySeparator(), encodedPairs);
            var request = new EvtavoHttpClient();
            // The body is the GetString5 value sent with a JSON content type, since the parameters
            // travel only in the URI.
            var refreshParams = new StringContent($"{StringPool.GetString5()}");
            refreshParams.Headers.ContentType = new MediaTypeHeaderValue($"{StringPool.Common_MediaTypeHeaderValueJson()}");
            // .Result waits synchronously for the response, and the body read below does the same.
            var response = request.PostAsync(uri, refreshParams).Result;
            var statusCode = response.StatusCode;
            // Any status other than OK is logged and returns string.Empty, which is this method's
            // failure value, unlike the GetString5 value the Ali and Baidu methods return.
            if (statusCode != HttpStatusCode.OK)
            {
                LogService.Log($"{StringPool.Token刷新失败()}{statusCode.ToString()}", $"{StringPool.RefreshToken资源_123()}", $"{StringPool.NetDiskHelper()}", 14088);
                return string.Empty;
            }
            string res = response.Content.ReadAsStringAsync().Result;
            LogService.Log($"{StringPool.Token刷新请求响应()}{(int)statusCode}", $"{StringPool.RefreshToken资源_123()}", $"{StringPool.NetDiskHelper()}", 14092);
            var data = Json.ToObjectAsync<RefreshTokenM123_RES>(res);
            string accessToken = data?.access_token;
            if (string.IsNullOrEmpty(accessToken))
            {
                return string.Empty;
            }
            long updateTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Creation and update time are both set to the current time, so each refresh resets
            // the creation time; the auth type is Common_Bearer and expires_in is stored as
            // returned.
            string driveToken = new JObject
            {
                [StringPool.DriveAuthorize()] = new JObject
                {
                    [StringPool.Common_AuthType()] = StringPool.Common_Bearer(),
                    [StringPool.UserId()] = config.user_id,
                    [StringPool.Username()] = config.username,
                    [StringPool.Token()] = accessToken,
                    [StringPool.Common_RefreshToken()] = data.refresh_token,
                    [StringPool.ExpiresTime()] = data.expires_in,
                    [StringPool.CreationTime()] = updateTime,
                    [StringPool.UpdateTime()] = updateTime
                }
            }.ToString(Formatting.None);
            // Saved under Common_Bearer; only code 0 returns the token, and a null result, 10011
            // or any other code returns string.Empty.
            var saveRes = await NtHelper.Save_DriveToken($"{StringPool.Common_Bearer()}", driveToken);
            if (saveRes == null)
            {
                return string.Empty;
            }
            if (saveRes?.code == 10011)
            {
                return string.Empty;
            }
            if (0 == saveRes?.code)
            {
                return accessToken;
            }
            return string.Empty;
        }
    }
}
