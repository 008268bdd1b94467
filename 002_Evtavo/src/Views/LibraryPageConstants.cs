/*
 * Groups the string keys that the library pages look up, each set in a small static class named
 * for its use. Most values come from nameof, so a value equals its constant's name, and renaming
 * the constant changes the string that is looked up. StaticResourceKeys.CustomizePageItemImageName
 * takes its value from Defines.ItemImageName, so the two always match.
 */
namespace Evtavo.Views;

// Constants the library pages read. A name that states its value gives it; a value the code does
// not show is empty.

public static class Defines
{
    /// <summary>
    /// MagicKey also takes its item-image key from this value, so changing it changes all three.
    /// </summary>
    public const string ItemImageName = "ItemImage";
    public const string Path_DefaultItemImage = "";
    public const string Path_QueryFilmsForDesc = "";
    public const string SearchKeyType_Search = "";
}

public static class GlobalDefines
{
    /// <summary>
    /// Because of nameof, PageLogFilter is "PageLogFilter" and LogNameTips is "LogNameTips".
    /// </summary>
    public const string PageLogFilter = nameof(PageLogFilter);
    public const string LogNameTips = nameof(LogNameTips);
}

public static class AnalyticsExporter
{
    public static class Const
    {
        public const string ReasonContinueWatch = nameof(ReasonContinueWatch);
        public const string RunningReasonAutoLoadMorePage = nameof(RunningReasonAutoLoadMorePage);
    }
}

public static class Code_Identifier
{
    public const string Mobile_App_Code = "";
}

public static class Stage
{
    public const string OnNavigateTo = nameof(OnNavigateTo);
}

public static class LogCategories
{
    public const string CodeInfo = nameof(CodeInfo);
}

public static class LogLevels
{
    public const string Debug = nameof(Debug);
}

public static class ImageLoaderException
{
    public const string ksGetImageFailedDefaultImage = "";
}

public static class StaticResourceKeys
{
    /// <summary>
    /// Each key here must equal the resource key it is read by, so these constants cannot be
    /// renamed freely.
    /// </summary>
    public const string CustomizePageItemBaseWidth = nameof(CustomizePageItemBaseWidth);
    public const string CustomizePageItemBaseHeight = nameof(CustomizePageItemBaseHeight);
    public const string CustomizePageMaxItemWInc = nameof(CustomizePageMaxItemWInc);
    public const string CustomizePageItemImageAspectH = nameof(CustomizePageItemImageAspectH);
    public const string CustomizePageHalfItemPaletteSize = nameof(CustomizePageHalfItemPaletteSize);
    public const string CustomizePageItemMargin = nameof(CustomizePageItemMargin);
    public const string CustomizePageItemImageName = Defines.ItemImageName;
}

public static class CommandResourceKey
{
    public const string EpisodeListBoxPlayButtonClickCommand = nameof(EpisodeListBoxPlayButtonClickCommand);
    public const string EpisodeListBoxRightClickCommand = nameof(EpisodeListBoxRightClickCommand);
}
