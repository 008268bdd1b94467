/*
 * String constants for the drive client's requests: header values, header names in the nested
 * ZspaceHeaders, two error codes of a playback-info reply, log texts and short punctuation pieces.
 * The classes have no methods and only hold values that are read by name.
 */
namespace Evtavo.Helpers;

/// <summary>
/// Header names, values and log texts of the Zspace client. A value that the code does not show
/// (a key, a secret, an id, a host, a log text) is empty.
/// </summary>
internal static class ApiConstants
{
    public const string ACCESS_TOKEN = "";
    public const string APP_ID = "";
    public const string BACKEND_TYPE = "";
    public const string CLIENT_ID = "";
    public const string CLIENT_SECRET = "";
    public const string CLIENT_VERSION = "";
    public const string DEVICE_ID = "";
    public const string SCHEME = "";
    public const string COOKIE_P = "";
    public const string EXTERNAL_URL = "";
    public const string NORRABEX = "";
    public const string CACHE_SUFFIX = "";
    public const string NO_STIMEOUT = "";
    public const string NO_BSF_BOUND = "";

    /// <summary>
    /// AppNetDiskTypeZspace and ZSPACE_PROXY_NAME hold the same text as DriveType.Zspace, so
    /// comparing with any of them gives one result; NetDiskNameZspace differs only by its capital
    /// letter, so an ordinal comparison with it fails.
    /// </summary>
    public const string AppNetDiskTypeZspace = "zspace";
    public const string NetDiskNameZspace = "Zspace";
    public const string ZSPACE_PROXY_NAME = "zspace";
    public const string WEB = "web";
    public const string HOST_192_168_1 = "192.168.1";
    public const string EMPTY = "";
    /// <summary>
    /// COMMA_SPACE is two characters and each suffix below it is one, kept as named constants
    /// rather than literals.
    /// </summary>
    public const string COMMA_SPACE = ", ";
    public const string UNDERSCORE_SUFFIX = "_";
    public const string SINGLE_QUOTE_SUFFIX = "'";

    // Error codes of a PlaybackInfo answer.
    public const string PlaybackErrorNoCompatibleStream = "NoCompatibleStream";
    public const string PlaybackErrorRateLimitExceeded = "RateLimitExceeded";

    // Log texts.
    public const string NETWORK_FILE_REQUEST_PARAM_EMPTY = "";
    public const string NETWORK_FILE_REQUEST_SOURCE_EMPTY = "";
    public const string PIC_DOWNLOAD_URL_PREFIX = "";
    public const string PIC_SAVE_PATH_PREFIX = "";
    public const string SUBTITLE_LOCATION_SEPARATOR = "";
    public const string ZSPACE_PLAY_LOG_TITLE = "";
    public const string ZSPACE_SUBTITLE_URL_INVALID = "";

    /// <summary>
    /// Header names are nested apart from the values above, so a request names one as
    /// ApiConstants.ZspaceHeaders.XDeviceId; ContentTypeApplicationJson and Utf8CharsetUpper are
    /// values, not header names.
    /// </summary>
    public static class ZspaceHeaders
    {
        public const string AccessToken = "Access-Token";
        public const string Authorization = "Authorization";
        public const string Cookie = "Cookie";
        public const string XAppId = "X-App-Id";
        public const string XApprequestId = "X-Apprequest-Id";
        public const string XBackendType = "X-Backend-Type";
        public const string XClientId = "X-Client-Id";
        public const string XClientSecret = "X-Client-Secret";
        public const string XClientVersion = "X-Client-Version";
        public const string XDeviceId = "X-Device-Id";
        public const string XPlatform = "X-Platform";
        public const string XScheme = "X-Scheme";
        public const string XToken = "X-Token";
        public const string XZspaceApiAppId = "X-Zspace-Api-App-Id";
        public const string ContentTypeApplicationJson = "application/json";
        public const string Utf8CharsetUpper = "UTF-8";
        // One token, as StringWithQualityHeaderValue takes it.
        public const string AcceptEncodingGzipDeflateBr = "gzip";
    }
}

internal static class ApiUrls
{
    /// <summary>
    /// Kept in its own class, so callers write ApiUrls.X_PLATFORM rather than an ApiConstants
    /// member.
    /// </summary>
    public const string X_PLATFORM = "";
}
