namespace Emby;

/// <summary>
/// Query names of the Emby REST API used by the season, episode and next-up requests. The field
/// lists that the code does not show are empty.
/// </summary>
public static class Emby180
{
    public const string COLUMNS = "";
    public const string LIMIT = "Limit";
    public const string USER_ID = "UserId";
    public const string SERIES_ID = "SeriesId";
    public const string SEASON_ID = "SeasonId";

    public static class Columns
    {
        public const string SeriesGenres = "";
        public const string NextUpFields = "";
        public const string CommunityRating = "";
    }

    public static class Common
    {
        public const string Limit = "";
    }
}
