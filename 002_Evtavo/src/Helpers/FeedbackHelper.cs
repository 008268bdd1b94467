namespace Evtavo.Helpers;

/// <summary>
/// Keeps the feedback authorization that the backend hands out, until it expires or the user signs
/// out.
/// </summary>
public static class FeedbackHelper
{
    private static NtHelperRecord.GetFeedbackToken_RES.Data? _token;

    /// <summary>
    /// The kept authorization while it is valid, otherwise a new one from the backend; null when
    /// the backend gives none.
    /// </summary>
    public static async Task<string?> GetFeedbackTokenAsync()
    {
        var token = _token;
        if (token == null || DateTimeOffset.FromUnixTimeSeconds(token.expire) <= DateTimeOffset.UtcNow)
        {
            var result = await NtHelper.Query_GetFeedbackToken();
            token = result?.code == 0 ? result.data : null;
            _token = token;
        }
        return token?.fb_authorization;
    }

    public static void ClearFeedbackToken()
    {
        _token = null;
    }
}
