namespace Evtavo.Views
{
    /// <summary>
    /// Names that EmbyItemListPage uses: its page resource keys, the grid item's image names, the
    /// drive and item types. Log texts that the code does not show are empty.
    /// </summary>
    internal static class ConstantField
    {
        public const string JsonShowingItemContainerWidth = "ShowingItemContainerWidth";
        public const string JsonShowingItemContainerWidthMax = "ShowingItemContainerWidthMax";
        public const string JsonShowingItemContainerHeight = "ShowingItemContainerHeight";
        public const string JsonShowingItemContainerMargin = "ShowingItemContainerMargin";
        public const string JsonFilmGridViewItemHeight = "FilmGridViewItemHeight";
        public const string JsonStackPanelMarginLeft = "StackPanelMarginLeft";
        public const string JsonDriveTypeEmby = "emby";
        public const string JsonTypeMovie = "Movie";
        public const string FilmGridViewItemImageObjName = "ItemImage";
        public const string FilmGridViewItemImageObjLackResName = "";
        public const string emby_loadNextPageForNFGetEmbyItemList = "";
        public const string emby_loadNextPageViaPointerWheelForNFGetEmbyItemList = "";
        public const string emby_loadReasonTitleReload = "";
        public const string nfGetEmbyItemListJointStrWLinqLine = "";
        public const string nfGetEmbyMediaClickTargetIsNotImgFile = "";
    }

    /// <summary>The placeholder pictures of the item grid: the search page's blank assets.</summary>
    internal static class ItemImageResourceMapping
    {
        public static readonly string search_error_image = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Assets", "image_unavailable_other.png");
        public static readonly string search_lack_image = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Assets", "image_unavailable.png");
        public static readonly string search_no_pic_image = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Assets", "image_error_other.png");
    }
}
