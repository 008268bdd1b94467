namespace Evtavo.Helpers;

/// <summary>
/// Values that the drive and media-server clients share. A value that the code does not show is
/// empty.
/// </summary>
internal static class Constants
{
    public const string None = "";
    public const string ProductIdentity = "";
    public const string INVALUD_TOKEN = "";
    public const string DISK_DOWNLOAD_API_URL = "";
    public const string NET_DISK_HEADER_KEY = "User-Agent";
    public const string TypeVideo = "Video";
    public const string VideoContainerListMkv = "mkv";
    public const string VideoContainerListM3U8 = "m3u8";
}
