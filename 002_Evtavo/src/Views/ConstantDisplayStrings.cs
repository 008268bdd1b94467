namespace Evtavo.Views;

/// <summary>
/// Names that RecentPlayPage reads: the keys of its page resources, the name of the card's
/// thumbnail image, and the transparent placeholder file, which the code does not show (empty).
/// </summary>
internal static class ConstantDisplayStrings
{
    public const string _recentitemSizeHxtraSmall = "RecentItemSizeHxtraSmall";
    public const string _recentitemSizeExtraSmall = "RecentItemSizeExtraSmall";
    public const string _recentitemSizeSmall = "RecentItemSizeSmall";
    public const string _recentitemExtraSmallExtendHeight = "RecentItemExtraSmallExtendHeight";
    public const string _recentScrollRightMargin = "RecentScrollRightMargin";
    public const string _recentGridViewItemMargin = "RecentGridViewItemMargin";
    public const string _thumbImage = "ThumbnailImage";
    public const string _transparentImage = "";
}
