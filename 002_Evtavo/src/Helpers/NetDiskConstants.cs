/*
 * Groups the name tables that the drive clients read: log tags, HTTP header names and values, path
 * separators, subtitle extensions, packaged icon addresses and a few small lookups. Most are const
 * strings, which are copied into each caller at compile time. Where a name spells out a value,
 * such as a header name or a file extension, the field holds exactly that value. The two members
 * that are not const are the subtitle extension array and the caller-path helper.
 */
using System.Runtime.CompilerServices;

namespace Evtavo.Helpers;

// The name tables of the drive clients. A value that the code does not show (a host, a key, a log
// text, a player option) is empty; a name that states its value holds that value.

/// <summary>Log tags and error texts of the WebDAV client.</summary>
internal static class FEH_ErrorCode
{
    /// <summary>
    /// Each tag below that equals its own name can be written into logs and still be traced back to
    /// the constant that produced it.
    /// </summary>
    public const string CacheSubtitle = "CacheSubtitle";
    public const string CacheSubtitle_Error = "";
    public const string CacheSubtitle_FailSuffix = "";
    public const string CacheSubtitle_LocalPath = "";
    public const string CacheSubtitle_ThreadId = "";
    public const string CacheSubtitle_UrlPrefix = "";
    /// <summary>
    /// Equal to the name of the operation it tags.
    /// </summary>
    public const string GetFileHttpUrl = "GetFileHttpUrl";
    public const string GetLinkFailed_NullUrl_Prefix = "";
    public const string GetLinkFailed_Prefix = "";
    public const string GetLinkSuccess_Prefix = "";
    public const string GetLocalAllDanmu = "GetLocalAllDanmu";
    public const string OpenFileFailed = "OpenFileFailed";
}

/// <summary>Settings of the WebDAV client.</summary>
internal static class FEH_NetDiskConfig
{
    public const string ExifToolEndpointSuffix = "";
    public const string NetDiskPlayerOption = "";
    public const string NetDiskPlayerOption2 = "";
    public const string SubtitleCacheFolder = "";
    public const string SubtitleTempFilePrefix = "";
    public const string WebdavHeaderName1 = "";
    public const string WebdavHeaderName2 = "";
    public const string WebdavHeaderName3 = "";
    public const string WebdavHeaderName4 = "";
    public const string WebdavHeaderName5 = "";
    public const string WebdavHeaderName6 = "";
    public const string WebdavHeaderName7 = "";
    public const string WebdavHeaderName8 = "";
    public const string WebdavHeaderValue1 = "";
    public const string WebdavHeaderValue2 = "";
    public const string WebdavHeaderValue3 = "";
    public const string WebdavHeaderValue4 = "";
    public const string WebdavHeaderValue5 = "";
    public const string WebdavHeaderValue6 = "";
    public const string WebdavHeaderValue7 = "";
    public const string WebdavHeaderValue8 = "";
}

internal static class FEH_CurrentFilePath
{
    /// <summary>
    /// The compiler fills filePath with the source path of the calling file when the argument is
    /// left out. Passing an explicit argument replaces that path, so callers must leave it out to
    /// get their own file.
    /// </summary>
    public static string GetCurrentFilePath([CallerFilePath] string filePath = "") => filePath;
}

/// <summary>Header names and texts of the 189 client.</summary>
internal static class SecretStr
{
    /// <summary>
    /// Standard HTTP header names. Each is paired with the _Value field that follows it, and the
    /// two are added together as one request header.
    /// </summary>
    public const string Accept = "Accept";
    public const string Accept_Value = "";
    public const string AcceptEncoding = "Accept-Encoding";
    public const string AcceptEncoding_Value = "";
    public const string AcceptLanguage = "Accept-Language";
    public const string AcceptLanguage_Value = "";
    public const string Connection = "Connection";
    public const string Connection_Value = "";
    public const string ExtraHeader = "";
    public const string ExtraHeader_Value = "";
    public const string M3u8CachePath = "";
    public const string Referer = "Referer";
    public const string Referer_Value = "";
    public const string Txt = "";
    /// <summary>
    /// A standard request header that tells a server the client prefers secure responses.
    /// </summary>
    public const string UpgradeInsecureRequests = "Upgrade-Insecure-Requests";
    public const string UpgradeInsecureRequests_Value = "";
    public const string UserAgent = "User-Agent";
    public const string UserAgent_Value = "";
    public const string playError_noAuth = "";
}

/// <summary>Subtitle request headers of the Ali client.</summary>
internal static class EnvironmentHost
{
    public const string aWC = "";
    public const string aWD = "";
    public const string aWE = "";
    public const string aWF = "";
    public const string aWG = "";
    public const string aWH = "";
    public const string aWI = "";
    public const string aWf = "";
    public const string aXn = "";
    public const string aXq = "";
    public const string aXr = "";
    public const string aXs = "";
    public const string aXt = "";
    public const string aXu = "";
    public const string aXv = "";
    public const string aXw = "";
}

/// <summary>Names of the Ali client: the cache folders and the listed file type.</summary>
internal static class CoreAppConfig
{
    public const string aBR = "";
    public const string aRG = "";
    public const string aSY = "";
}

/// <summary>Names of the 115 subtitle lookup.</summary>
internal static class NtWords
{
    public const string Api_115_GetFileInfo = "";
    /// <summary>
    /// JSON property names, the data object and the url. Comparisons against them are
    /// case-sensitive if they go through ordinal string equality.
    /// </summary>
    public const string Json_Data = "data";
    public const string Json_Url = "url";
    public const string M115Api_File_Args = "";
    /// <summary>
    /// One separator for each path style, so a path written in either style can be split. The
    /// Windows separator is a single backslash, escaped in the C# literal.
    /// </summary>
    public const string PathSeparator_Unix = "/";
    public const string PathSeparator_Win = "\\";
    /// <summary>
    /// The extensions carry their leading dot, which is the same form that Path.GetExtension
    /// returns, so they can be compared directly.
    /// </summary>
    public const string SubtitleExt_Ass = ".ass";
    public const string SubtitleExt_Srt = ".srt";
    public const string SubtitleExt_Ssa = ".ssa";
    /// <summary>
    /// The character that starts a query string, used when a query is joined onto an address.
    /// </summary>
    public const string _QM = "?";
    public const string _ST = "";
}

/// <summary>Addresses and log texts of the 115 client.</summary>
internal static class EvtavoConfiguration
{
    public const string M115_API_FAIL_JSON_OBJECT = "";
    public const string M115_API_GETDOWNLOADLIST = "";
    public const string M115_API_GETDOWNLOADURL = "";
    public const string M115_API_TEST_LINK_NULL = "";
    public const string M115_FAIL_SUBTITILE_LINK_NULL = "";
    public const string M115_DOWNLOADURL_CHECK_API = "";
    public const string M115_SERVER_REPORT_ERROR = "";
    public const string M115_SERVER_REPORT_ERROR_MSG = "";
    public const string M115_SUBTITLES_LIST_NEW_API = "";
    public const string UserAgent = "";
    public const string VALUE = "";
}

internal static class TelemetryErrorType
{
    /// <summary>
    /// The value equals the name, so the type can be matched as the same text wherever it is
    /// reported.
    /// </summary>
    public const string SYSTEM_ERROR = "SYSTEM_ERROR";
}

/// <summary>Subtitle file kinds of the 189 client.</summary>
internal static class SubtitleExtensionsClassification
{
    /// <summary>
    /// An array cannot be const, so this is a static readonly field. Readonly fixes only the
    /// reference and not the elements. It holds the same three kinds as the subtitle extensions in
    /// NtWords, with their dots.
    /// </summary>
    public static readonly string[] External_InternationalLanguageSubtitleExtensions = [".srt", ".ass", ".ssa"];
}

/// <summary>The source icons of media-server items (blank placeholders in Assets).</summary>
internal static class AppResourceUris
{
    public const string EmbyIcon = "ms-appx:///Assets/EmbyIcon.png";
    public const string JellyfinIcon = "ms-appx:///Assets/JellyfinIcon.png";
    public const string FnosIcon = "ms-appx:///Assets/FnosIcon.png";
    public const string ZspaceIcon = "ms-appx:///Assets/ZspaceIcon.png";
}

internal static class LangHelper
{
    /// <summary>The app's package name.</summary>
    public static string GetPackageName() => XamlBindings.AppInfo.AppName;
}

/// <summary>The Guangya token service (not shown in the code).</summary>
internal static class GuangyaConfig
{
    public const string REFRESH_TOKEN_URL = "";
}
