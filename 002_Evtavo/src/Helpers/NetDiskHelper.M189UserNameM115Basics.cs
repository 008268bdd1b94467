/*
 * Supplies provider-specific parts of the net-disk helper: a masked display name for a stored
 * credential, a holder for cached drive tokens and their expiry, and a client's display strings,
 * request headers and transient-error test. The user-name lookup fetches all drive tokens, walks
 * the credential list and returns on the first entry whose user_id matches. The client's static
 * lock and last-request time are shared by every instance of that client.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Evtavo.ViewModels;
using Resources;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    private partial class M189DiskProvider : NetDiskBase
    {
        public override async Task<string> GetNetDiskUserNameAsync(string userId)
        {
            NtHelperRecord.GetDriveAllTokens_RES? drive_Tokens = await GetDriveTokensAsync();

            // A null response, data or credential list is treated as empty, so the loop is skipped
            // and the fallback string is returned.
            foreach (NtHelperRecord.GetDriveAllTokens_RES.M189_credentials item in drive_Tokens?.data?.m189_credentials ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.M189_credentials>())
            {
                if (item.user_id != userId) continue;

                // When a matching entry has no username, its user_id is returned, or the requested
                // userId if that is empty.
                if (string.IsNullOrEmpty(item?.username))
                {
                    string resultString = !string.IsNullOrEmpty(item?.user_id)
                            ? item.user_id
                            : userId;

                    return resultString;
                }

                StringBuilder sb = new(item.username);
                // Characters at indexes 3 to 6 are masked only when the name has more than seven
                // characters, e.g. "abcdefghij" becomes "abc****hij"; shorter names are returned
                // unchanged.
                if (sb.Length > 7)
                {
                    sb[3] = '*';
                    sb[4] = '*';
                    sb[5] = '*';
                    sb[6] = '*';
                }

                return sb.ToString();
            }
            return StringPool.GetString5();
        }
    }


    /// <summary>
    /// Holds a drive user's access token, refresh token and expiry time; both tokens start as empty
    /// strings rather than null.
    /// </summary>
    private class CachedDriveUser
    {
        private DateTime expiresAt;

        public string GetAccessToken()
        {
            return accessToken;
        }

        public void SetAccessToken(string value)
        {
            accessToken = value;
        }

        public string GetRefreshToken()
        {
            return refreshToken;
        }

        public void SetRefreshToken(string value)
        {
            refreshToken = value;
        }

        public DateTime GetExpiresAt()
        {
            return expiresAt;
        }

        public void SetExpiresAt(DateTime value)
        {
            expiresAt = value;
        }

        private string accessToken = string.Empty;
        private string refreshToken = string.Empty;
    }

    private partial class NetDiskClient : NetDiskBase
    {
        private const int fetchPageSize = 2;
        private const int requestIntervalMs = 1100;
        private const int appId = 0;
        private const int maxSearchDepth = 3;
        private const int maxRetryCount = 2;

        public override string GetNetDiskShowName()
        {
            return StringPool.aja();
        }

        public override string GetVideoOriginalPlatformForDataReport()
        {
            return StringPool.ajB();
        }

        public override void SetMediaViewModelOptions(MediaViewModel model)
    {
        model.SetOptions(StringPool.ajb());
    }



    public Task<Dictionary<string, string>?> GetRequestHeadersAsync(PlayRelatedInfo playRelatedInfo)
        {
        // A new, already completed one-entry dictionary is built on each call, so one caller's
        // changes do not reach later calls.
        return Task.FromResult<Dictionary<string, string>?>(new Dictionary<string, string>
        {
            [StringPool.Qv()] = StringPool.ajC()
        });
        }

    private static bool IsTransientNetworkError(Exception? exception)
    {
        if (exception == null)
        {
            return false;
        }

        bool isTransient = exception is HttpRequestException
            || exception is TaskCanceledException
            || exception is IOException;

        // Recurses through InnerException, so an HttpRequestException, TaskCanceledException or
        // IOException wrapped at any depth counts as transient; recursion stops at the first null.
        return isTransient || IsTransientNetworkError(exception.InnerException);
    }

    private static readonly int requestTimeoutSeconds = 10;
    /// <summary>
    /// Static with a single permit, so at most one caller holds it at a time across all instances
    /// of this client.
    /// </summary>
    private static readonly SemaphoreSlim requestLock = new(1, 1);
    private static DateTimeOffset lastRequestTime = DateTimeOffset.MinValue;

    private class SubtitleCandidate
    {
        public string Name;
        public Uri DownloadUri;
        public PlayRelatedInfo.ExternalSubtitle.MatchLevel Level;
    }
}
}
