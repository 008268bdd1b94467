/*
 * Finds a usable address for a cloud-drive file from the account's credentials. GetDownloadUrl
 * chooses a path by file extension. For .srt and .ass files it returns the signed link from the
 * disk download API as is. For other files it follows that signed link through redirects to a
 * playlist line that holds an .m3u8 address. When the API answers with the expired-token code, the
 * token is refreshed once, saved, written back into the credentials object, and the lookup runs
 * again with the new token. Each request builds and disposes its own HTTP client, and the helpers
 * catch request errors and return them as a message with a null URL.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.WinUI.Converters;
using Evtavo.Models;
using Evtavo.ViewModels;
using Evtavo.Services;
using XamlBindings;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    private partial class DriveSubtitleProvider : NetDiskBase
    {
        /// <summary>
        /// Returns the URL with an empty message on success, or null with a reason. The extension
        /// is lowercased first, so "Movie.SRT" gives ".srt" and takes the direct signed-link
        /// branch.
        /// </summary>
        public static async Task<(string? url, string errMsg)> GetDownloadUrl(PlayRelatedInfo pathInfo, NtHelperRecord.GetDriveAllTokens_RES.Guangya_credentials credentials)
        {
            var fid = pathInfo.Base_File_Info.drive_path_info.file_id;
            var md5 = pathInfo.Base_File_Info.drive_path_info.md5;
            // A null file_path gives an empty name and an empty extension, so such a file goes
            // down the video path.
            var name = System.IO.Path.GetFileName(pathInfo.Base_File_Info.drive_path_info.file_path ?? string.Empty);
            var ext = System.IO.Path.GetExtension(name).ToLowerInvariant();
            var isSubtitle = ext == ".srt";
            var isDirectFile = ext == ".ass";
            if (isSubtitle || isDirectFile)
            {
                LogService.Log($"[ ӻ ȡURL] {(isSubtitle ? "ĻļȡURL" : "Ӱļ")}{name}·ava: ʼol  ȡDiskURL");
                var (singedUrl, errMsg, tokenExpired) = await Guangya_GetNetDiskDownloadUrl(fid, credentials.token);
                if (tokenExpired)
                {
                    LogService.Log("[Guangya URL] Token expired, refreshing");
                    // Only one refresh is tried. The expiry flag of the repeated call is
                    // discarded, so a token that is still rejected ends with that call's error
                    // message.
                    var (success, newToken, _) = await TryRefreshTokenAndRetry(credentials);
                    if (!success || string.IsNullOrEmpty(newToken))
                    {
                        return (null, "Token refresh failed");
                    }

                    (singedUrl, errMsg, _) = await Guangya_GetNetDiskDownloadUrl(fid, newToken);
                }

                if (string.IsNullOrEmpty(singedUrl))
                {
                    LogService.Log($"[ ӻ ȡURL]  ȡURL ʧܣ·ɹ {errMsg} {fid}");
                    return (null, errMsg);
                }

                // Both branches return the same value and differ only in what they log.
                if (isSubtitle)
                {
                    LogService.Log($"[ ӻ ȡURL] ȡURLɹ·ava: ɹDiskURL {fid}");
                    return (singedUrl, string.Empty);
                }
                LogService.Log($"[ ӻ ȡURL] ӰȡURLɹ·ava: ɹURL{singedUrl}");
                return (singedUrl, string.Empty);
            }

            // Video path: the signed link is fetched with the stored token and then resolved to a
            // stream address.
            var (mainUrl, mainErr, mainTokenExpired) = await Guangya_GetMostPotentialDownloadUrl(fid, md5, credentials.token);
            if (!string.IsNullOrEmpty(mainUrl))
            {
                return (mainUrl, string.Empty);
            }

            // Only an expired token is worth a retry. Any other failure returns at once with the
            // first error message.
            if (!mainTokenExpired)
            {
                return (null, mainErr);
            }

            LogService.Log("[Guangya URL] Token expired, refreshing before retry");
            var (refreshed, refreshedToken, _) = await TryRefreshTokenAndRetry(credentials);
            if (!refreshed || string.IsNullOrEmpty(refreshedToken))
            {
                LogService.Log("[Guangya URL] Token refresh failed");
                return (null, "Token refresh failed");
            }

            // The refresh has already updated the credentials object, so callers that reuse it
            // also get the new token.
            var (retryUrl, retryErr, _) = await Guangya_GetMostPotentialDownloadUrl(fid, md5, refreshedToken);
            if (!string.IsNullOrEmpty(retryUrl))
            {
                LogService.Log("[ ӻ ȡURL] Ӱ̨õURL·");
                return (retryUrl, string.Empty);
            }

            LogService.Log($"[ ӻ ȡURL] ȡ̨Ƶ ӿڶȡʧܣ̳DiskURLӰURLļ·{retryErr}");
            return (null, retryErr);
        }

        /// <summary>The stream address of a video: its signed link, followed to the playlist that carries the stream.</summary>
        private static async Task<(string? url, string errMsg, bool tokenExpired)> Guangya_GetMostPotentialDownloadUrl(string fid, string md5, string token)
        {
            // The expiry flag can only come from the signed-link step. The stream step does not
            // send the token and always reports false.
            var (signedUrl, errMsg, tokenExpired) = await Guangya_GetNetDiskDownloadUrl(fid, token);
            if (string.IsNullOrEmpty(signedUrl))
            {
                return (null, errMsg, tokenExpired);
            }
            var streamUrl = await Guangya_GetMostPotentialDownloadUrl(signedUrl);
            // If the signed link was obtained but the stream could not be resolved, errMsg is
            // still the empty string from that success. The caller then gets null with an empty
            // message.
            return string.IsNullOrEmpty(streamUrl) ? (null, errMsg, false) : (streamUrl, string.Empty, false);
        }

        /// <summary>
        /// Gets a new token pair with the account's refresh token and saves it through
        /// Save_DriveToken; the new access token, or failure with the reason.
        /// </summary>
        private static async Task<(bool success, string token, string errMsg)> TryRefreshTokenAndRetry(NtHelperRecord.GetDriveAllTokens_RES.Guangya_credentials credentials)
        {
            // A null credentials object also takes this early return through the ?. operator.
            if (string.IsNullOrEmpty(credentials?.refresh_token))
            {
                return (false, string.Empty, "no refresh token");
            }
            string response;
            try
            {
                // A null token means no Authorization header is set. The refresh token travels
                // only in the form body.
                using var httpClient = CreateHttpClient(null);
                using var content = new System.Net.Http.FormUrlEncodedContent(new Dictionary<string, string>
                {
                    [Resources.StringPool.GRANT_TYPE()] = Resources.StringPool.Common_RefreshToken(),
                    [Resources.StringPool.Common_RefreshToken()] = credentials.refresh_token,
                });
                // The HTTP status is not checked here. The body is parsed either way, and failure
                // is judged from its code and access_token fields.
                var reply = await httpClient.PostAsync(GuangyaConfig.REFRESH_TOKEN_URL, content);
                response = await reply.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                LogService.Log("[Guangya] token refresh failed: " + ex.Message);
                return (false, string.Empty, ex.Message);
            }
            var refreshed = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Guangya_RefreshToken_RES>(response);
            // A missing code counts as 0, so success then depends only on a non-empty
            // access_token.
            if (refreshed == null || (refreshed.code ?? 0) != 0 || string.IsNullOrEmpty(refreshed.access_token))
            {
                // When the reply has no msg, the raw response body becomes the error text.
                return (false, string.Empty, refreshed?.msg ?? response);
            }
            long updateTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // When the server returns no new refresh token, the old one is kept. For example,
            // expires_in 7200 at updateTime 1,000,000 ms gives an expiry of 1,000,000 + 7,200,000
            // = 8,200,000.
            string driveToken = new Newtonsoft.Json.Linq.JObject
            {
                [Resources.StringPool.DriveAuthorize()] = new Newtonsoft.Json.Linq.JObject
                {
                    [Resources.StringPool.Common_AuthType()] = credentials.type,
                    [Resources.StringPool.UserId()] = credentials.user_id,
                    [Resources.StringPool.Username()] = credentials.username,
                    [Resources.StringPool.Token()] = refreshed.access_token,
                    [Resources.StringPool.Common_RefreshToken()] = refreshed.refresh_token ?? credentials.refresh_token,
                    [Resources.StringPool.ExpiresTime()] = updateTime + refreshed.expires_in * 1000L,
                    [Resources.StringPool.UpdateTime()] = updateTime,
                }
            }.ToString(Newtonsoft.Json.Formatting.None);
            // The new tokens are saved before the in-memory credentials change. If the save fails,
            // the credentials keep their old tokens and the call reports failure.
            var saveRes = await NtHelper.Save_DriveToken(credentials.type, driveToken);
            if (saveRes?.code != 0)
            {
                return (false, string.Empty, $"save failed: {saveRes?.code}");
            }
            // This changes the caller's credentials object, so later calls that pass the same
            // object send the new token.
            credentials.token = refreshed.access_token;
            credentials.refresh_token = refreshed.refresh_token ?? credentials.refresh_token;
            return (true, refreshed.access_token, string.Empty);
        }

        /// <summary>The answer code of an expired token (not shown in the code).</summary>
        private const int RESPONSE_LOGIN_CODE_EXPIRE = -1;
        private const int AccessTokenExpiredCode = RESPONSE_LOGIN_CODE_EXPIRE;

        /// <summary>A client with the account's bearer token (none when it is empty).</summary>
        private static EvtavoHttpClient CreateHttpClient(string? token)
        {
            // The timeout comes from RequestTimeoutSeconds. The redirect resolver below uses its
            // own 10-second client instead.
            var httpClient = new EvtavoHttpClient();
            httpClient.Timeout = TimeSpan.FromSeconds(RequestTimeoutSeconds);
            if (!string.IsNullOrEmpty(token))
            {
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            }
            return httpClient;
        }

        /// <summary>
        /// Gives the shared ranking routine getters for each candidate's title, match level and
        /// URI, plus a setter that writes the match level back onto the candidate.
        /// </summary>
        private static Task MatchSubtitlesAsync(List<SubtitleCandidate> subtitles, string videoPath, PlayRelatedInfo playInfo)
            => RankSubtitlesByServerAsync(subtitles, videoPath, playInfo, s => s.subtitleTitle, s => s.subtitleMatchLevel, (s, level) => s.subtitleMatchLevel = level, s => s.subtitleUri?.ToString());

        private static async Task<(string? url, string errMsg, bool tokenExpired)> Guangya_GetNetDiskDownloadUrl(string fid, string token)
        {
            // The file id is escaped, so characters such as '/' or spaces cannot change the path
            // or query of the request.
            var signedUrl = Constants.DISK_DOWNLOAD_API_URL + Uri.EscapeDataString(fid);
            try
            {
                using var httpClient = CreateHttpClient(token);
                var response = await httpClient.GetAsync(signedUrl);
                var responseContent = await response.Content.ReadAsStringAsync();

                // An empty body counts as a plain failure and does not trigger a token refresh.
                if (string.IsNullOrEmpty(responseContent))
                {
                    return (null, "ӿΪ", false);
                }

                var downloadResponse = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES.Guangya_ResDownloadUrl_RES>(responseContent);
                if (downloadResponse == null)
                {
                    return (null, "ӿڷӦʽ", false);
                }

                // The expired-token code is checked before the general non-zero check, so that
                // case alone sets the flag that makes the caller refresh.
                if (downloadResponse.code == RESPONSE_LOGIN_CODE_EXPIRE)
                {
                    return (null, "̨tokenѹ", true);
                }

                // Success needs both code 0 and a non-empty signedURL.
                if (downloadResponse.code != 0 || string.IsNullOrEmpty(downloadResponse.data?.signedURL))
                {
                    return (null, $"ӿڷ: {downloadResponse.code}", false);
                }

                return (downloadResponse.data.signedURL, string.Empty, false);
            }
            catch (Exception ex)
            {
                // Any exception, including a timeout, becomes a failure that is not flagged as
                // expired, so no refresh follows.
                LogService.Log($"[ ӻ ȡURL] ֱȡDiskURL ʧܣ· {ex.Message} {fid}");
                return (null, "ȡDiskURLʧܣڲ쳣", false);
            }
        }

        private static async Task<string> Guangya_GetMostPotentialDownloadUrl(string signedUrl, int retryCount = 0)
        {
            // Every redirect and every followed playlist line adds one to retryCount. Calls with
            // retryCount 0 through 50 each make a request, so a chain is cut off after 51
            // requests.
            if (retryCount > 50)
            {
                LogService.Log($"[ ӻ ȡURL] ض  ȡظõʵַ {signedUrl}");
                return null;
            }
            try
            {
                // Automatic redirects are turned off so that each Location hop can be logged and
                // counted against the depth limit.
                using var handler = new HttpClientHandler { AllowAutoRedirect = false };
                using var httpClient = new EvtavoHttpClient(handler);
                httpClient.DefaultRequestHeaders.Add(Constants.NET_DISK_HEADER_KEY, AppInfo.GetUserAgent());
                httpClient.Timeout = TimeSpan.FromSeconds(10);
                var response = await httpClient.GetAsync(signedUrl);
                var statusCode = (int)response.StatusCode;
                // Only 3xx answers count as redirects here. Other non-success codes are handled
                // below.
                if (statusCode >= 300 && statusCode < 400)
                {
                    var location = response.Headers.Location?.ToString();
                    if (string.IsNullOrEmpty(location))
                    {
                        // A 3xx answer without a Location header is taken as final, and the
                        // current URL is returned.
                        return signedUrl;
                    }

                    LogService.Log($"[ ӻ ȡURL] 326ض ({retryCount})¼س: {location}");
                    return await Guangya_GetMostPotentialDownloadUrl(location, retryCount + 1);
                }

                if (!response.IsSuccessStatusCode)
                {
                    LogService.Log($"[ ӻ ȡURL] Ƶַʧܣ״̬: {response.StatusCode}");
                    return null;
                }

                var content = await response.Content.ReadAsStringAsync();
                var m3u8Url = content.Split('\n')
                    .Select(line => line.Trim())
                    .FirstOrDefault(line => line.StartsWith("#EXT-X-STREAM-INF:http://"));
                if (string.IsNullOrEmpty(m3u8Url))
                {
                    LogService.Log($"[ ӻ ȡURL] ȡƵַʧܣӦ: {content}");
                    return null;
                }

                // A matched line that contains ".m3u8" ends the search. Any other matched line is
                // fetched as the next hop, with the depth raised by one.
                if (m3u8Url.Contains(".m3u8"))
                {
                    return m3u8Url;
                }

                return await Guangya_GetMostPotentialDownloadUrl(m3u8Url, retryCount + 1);
            }
            catch (Exception ex)
            {
                // Network errors, timeouts and invalid Location values all end here as a null
                // result.
                LogService.Log($"[ ӻ ȡURL] ɽӿڿʧܣ· {ex.Message} URL: {signedUrl}");
                return null;
            }
        }
    }
}
