namespace Evtavo.Helpers;

/// <summary>
/// Names used by the Emby play-address requests. Each value is the one its name states; values
/// that the code does not show (log texts, a path suffix) are empty.
/// </summary>
public static class EvtavoConstant
{
    public const string Items = "/Items/";
    public const string PlaybackInfo = "/PlaybackInfo";
    public const string Token = "Token";
    public const string UserId = "UserId";
    public const string strm = "strm";
    public const string Video = "Video";
    public const string mp4 = "mp4";
    public const string ALAC = "ALAC";
    public const string UserAgent = "User-Agent";
    public const string Mozilla50 = "Mozilla/5.0";
    public const string Accept = "Accept";
    public const string AcceptValue = "";
    public const string AcceptEncoding = "Accept-Encoding";
    public const string gzipdeflate = "gzip, deflate";
    public const string AcceptLanguage = "Accept-Language";
    public const string zhCNzhq09enUSq05 = "zh-CN,zh;q=0.9,en-US;q=0.5";
    public const string SecFetchSite = "Sec-Fetch-Site";
    public const string SecFetchMode = "Sec-Fetch-Mode";
    public const string SecFetchUser = "Sec-Fetch-User";
    public const string SecFetchDest = "Sec-Fetch-Dest";
    public const string none = "none";
    public const string navigate = "navigate";
    public const string document = "document";
    public const string EvtavoTrue = "?1";
    public const string EncodingUTF8AfterPath = "";
    public const string CPbase = "";
    public const string Error2A = "";
    public const string mscpj = "";
    public const string mszw = "";
}
