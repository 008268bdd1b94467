/// <summary>
/// The name tables of the drive clients, imported with <c>using static netdisk;</c>. A value that
/// the code does not show (a host, a key, a log text) is empty.
/// </summary>
internal static class netdisk
{
    /// <summary>Drive names, query keys and log texts.</summary>
    internal static class NtCommonNames
    {
        public const string api_key = "api_key";
        public const string BaiduNetdisk = "BaiduNetdisk";
        public const string GetCapFilesAsync_AA = "";
        public const string GetCapFilesAsync_AB = "";
        public const string IsBaiduVipUserAsync = "";
        public const string ntm3u8_api_key = "";
        public const string pan_baidu_com = "pan.baidu.com";
        public const string SubtitleMatchPostAsync = "";
        public const string SubtitleMatchPostAsyncCheckTmdbid = "";
        public const string SubtitleMatchPostAsyncCount = "";
        public const string SubtitleMatchPostAsyncError = "";
        public const string SubtitleMatchPostAsyncRemovedOther = "";
        public const string UnquotedContentSeparator = "";
    }

    /// <summary>Field markers of the subtitle query answer.</summary>
    internal static class NtJsonNames
    {
        public const string _data_files_match = "_data_files_match";
        public const string file_id = "file_id";
        public const string file_info = "file_info";
        public const string file_name = "file_name";
        public const string file_path = "file_path";
    }

    /// <summary>Query parameter names.</summary>
    internal static class NtQueryParamNames
    {
        public const string action = "action";
        public const string category = "category";
        public const string file_path = "file_path";
        public const string token = "token";
    }

    /// <summary>File-name parts.</summary>
    internal static class NtUrlNames
    {
        public const string Dot_srt = ".srt";
        public const string FileExt_Split = ".";
        public const string PathSeparator = "/";
    }

    /// <summary>Values of the action parameter.</summary>
    internal static class NtActionNames
    {
        public const string QueryFiles = "QueryFiles";
        public const string TestOnlineStatus = "TestOnlineStatus";
    }

    /// <summary>Service addresses.</summary>
    internal static class EndpointURL
    {
        public const string Endpoint_NtDriveInfo = "";
        public const string Endpoint_NtQuery = "";
    }

    /// <summary>Header names.</summary>
    internal static class NtHttpHeaderNames
    {
        public const string UserAgent = "User-Agent";
    }

    /// <summary>User-agent values.</summary>
    internal static class NtUserAgentNames
    {
        public const string pan_baidu_com = "pan.baidu.com";
    }

    /// <summary>Names given to subtitles.</summary>
    internal static class NtNamingNames
    {
        public const string SubtitlePrefix = "";
        public const string UnknownSubtitle = "";
    }

    /// <summary>File categories of the subtitle query.</summary>
    internal sealed class CategoryType
    {
        public static readonly CategoryType Subtitle = new("subtitle");

        private CategoryType(string value) => Value = value;

        public string Value { get; }
    }
}
