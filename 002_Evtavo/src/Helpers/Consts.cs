namespace Evtavo.Helpers;

/// <summary>Names and log texts of the recent-play list. A text that the code does not show is empty.</summary>
internal static class Consts
{
    public const string AlbumMJ_AddRecentPlayItemsMemberDebouncedByEmby = "";
    public const string AlbumMJ_CleanRecentPlayAddedMemberDebouncedByFnos = "";
    public const string AlbumMJ_FnosIsNullRecentPlayByEmby = "";
    public const string NavigationDefaultUserName = "";
    public const string NavigationTagSeperaterStr = "";
    public const string NtEmbyName = "emby";
    public const string NtFnosName = "fnos";
    public const string Xray_FnosCacheResourcesIsNull = "";
    public const string XrayCS_datasourceListNull = "";
    public const string XrayCS_queryRecentPlayInfoNull = "";
    public const string XrayCS_retFNOSgaCredentialsNull = "";
}

/// <summary>Log texts of the Jellyfin recent-play list; the code does not show them.</summary>
internal static class Caa
{
    public const string 去掉最后一页 = "";
    public const string 生成68 = "";
    public const string 生成725 = "";
    public const string 用户ID = "";
    public const string 留白076 = "";
    public const string 留白1082 = "";
    public const string 留白725 = "";
    public const string 获取Jellyfin媒体库页面数据失败_索引 = "";
    public const string 获取zspace媒体库页面数据失败_索引 = "";
}
