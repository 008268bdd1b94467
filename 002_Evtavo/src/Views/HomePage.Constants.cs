namespace Evtavo.Views;

/// <summary>
/// Names and log texts that only the home page uses. A text that the code does not show is empty.
/// </summary>
public sealed partial class HomePage
{
    private const string Constant_AddMainWindowVideoTitle = "";
    private const string Constant_DoubleDash_Empty = "--";
    private const string Constant_GetEmbyTvSeriesRelatedInfoFail = "";
    private const string Constant_GetFnosTvSeriesRelatedInfoFail = "";
    private const string Constant_GetZspaceTvSeriesRelatedInfoFail = "";
    private const string Constant_InvalidEmbySeriesId = "";
    private const string Constant_InvalidParameter = "";
    private const string Constant_InvalidZspaceSeriesId = "";
    private const string Constant_Matching = "";
    private const string Constant_NullValue = "";
    private const string Constant_SelectSameItem = "";

    /// <summary>Level and category tags passed in the source and file positions of LogService.Log.</summary>
    private static class EmLogLevel
    {
        public const string LOG_ERR = "LOG_ERR";
    }

    private static class EmLogType
    {
        public const string LOG_APP_MEMO = "LOG_APP_MEMO";
    }

    private static class StaticLogs
    {
        public const string UpdateFnosMediaListSection = "UpdateFnosMediaListSection";
        public const string LogSystemName = "";
    }

    /// <summary>Item types of the Emby-style servers.</summary>
    private static class EmbyVideoType
    {
        public const string MusicAlbum = "MusicAlbum";
    }

    private static class MediaType
    {
        public const string Theme = "Theme";
    }

    private static class ZspaceResources
    {
        public const string DirectoryType = "";
    }
}
