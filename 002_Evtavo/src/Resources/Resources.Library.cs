namespace Resources;

/// <summary>
/// The hidden strings the TV series detail page reads; empty, as in the other part.
/// </summary>
internal static partial class Resources
{
    public static class CommonStrings
    {
        public static string EmActor => "";
        public static string EmDirector => "";
        public static string EmWriter => "";
        public static string EmptyText => "";
        public static string SelectTVSeriesSeasonText => "";
    }

    public static class Button
    {
        public static string Play => "";
    }

    public static class Evtavo
    {
        public static string 服务器开小差啦__错误代码0x40010002 => "";
    }
}
