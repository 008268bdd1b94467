namespace Evtavo.Views
{
    /// <summary>
    /// Names that EmbyMediaDetailPage uses: its page resource and element names, its bound
    /// properties and the item type of a plain video. The picture files that the code does not
    /// name are empty.
    /// </summary>
    internal static class strings
    {
        public const string CardViewWidth = "CardViewWidth";
        public const string CardViewHeight = "CardViewHeight";
        public const string CardViewHeightRatio = "CardViewHeightRatio";
        public const string CardViewMaxWidth = "CardViewMaxWidth";
        public const string CardsMargin = "CardsMargin";
        public const string FilmsToRightMenu = "FilmsToRightMenu";
        public const string LeftMenuWidth = "LeftMenuWidth";
        public const string BlurImageMoveDown = "BlurImageMoveDown";
        public const string ImageMoveDownTranslateTransform = "ImageMoveDownTranslateTransform";
        public const string GridViewImage = "ItemImage";
        public const string ItemSizeWidth = "ItemSizeWidth";
        public const string ItemSizeHeight = "ItemSizeHeight";
        public const string Video = "Video";
        public const string LoadingPic_Time = "";
        public const string Pic64 = "";
    }
}
