namespace Evtavo.Helpers;

/// <summary>
/// Image addresses, page-resource keys and fnOS values of the item-list pages. The resource keys
/// name the page resources they read.
/// </summary>
internal static class UIConsts
{
    public const string DefaultImageUri = "ms-appx:///Assets/DefaultImages/default_movie_poster.png";
    public const string ErrImageUri = "ms-appx:///Assets/DefaultImages/default_movie_poster.png";
    public const string Fnos_Drive_type = "fnos";
    public const string FnosMediaLibraryKey = "FnosMediaLibrary";
    public const string fnosMediaType_MOVIE = "MOVIE";
    public const string fnosMediaType_TV = "TV";
    public const string ItemCountOneRowMarginWidth = "ItemCountOneRowMarginWidth";
    public const string ItemDefaultHeight = "ItemDefaultHeight";
    public const string ItemDefaultImageHeight = "ItemDefaultImageHeight";
    public const string ItemDefaultWidth = "ItemDefaultWidth";
    public const string ItemListBackgroundUri = "ms-appx:///Assets/DefaultImages/default_movie_poster.png";
    public const string ItemMaxWidth = "ItemMaxWidth";
    public const string ItemOnGVType13Margin = "ItemOnGVType13Margin";
}
