/*
 * Holds string keys of TVSeriesPage as constants. Most values come from nameof of the constant
 * itself and so equal its name. Two take the name of a TVSeriesPage member, and one takes
 * Defines.ItemImageName. Those three values follow the other symbol, not their own constant's
 * name, so renaming the constant leaves them unchanged.
 */
namespace Evtavo.Views;

// Keys of TVSeriesPage. An opaque name that is a resource key of the page gives itself, and
// TVSeriesPage.xaml declares that key; a value the code does not show is empty.
public static class MagicKey
{
    public const string _12681db395120b7028df35daae931654 = nameof(_12681db395120b7028df35daae931654);
    public const string _29fb501debfaec8eb405252857698c80 = nameof(_29fb501debfaec8eb405252857698c80);
    public const string _4e08acd9a9229eb8920b7c4d5295f789 = nameof(_4e08acd9a9229eb8920b7c4d5295f789);
    public const string _75a0b2fe94f3e67d91c688d7f6b81b38 = nameof(_75a0b2fe94f3e67d91c688d7f6b81b38);
    public const string _7c77a21c8aac261c0360a388054bcb57 = nameof(_7c77a21c8aac261c0360a388054bcb57);
    public const string bce520e3a3b37a17729d1c356e963de3 = nameof(bce520e3a3b37a17729d1c356e963de3);
    /// <summary>
    /// nameof of a member gives only its simple name, so this value is "ItemSizeWidth". Renaming
    /// that property changes this key at compile time.
    /// </summary>
    public const string E6DAC166131C799053336BC41B111A9A = nameof(TVSeriesPage.ItemSizeWidth);
    /// <summary>
    /// Likewise, this value is "ItemSizeHeight" and follows that property's name.
    /// </summary>
    public const string A79E1F8520B9D8B802D2C3EFED4A8006 = nameof(TVSeriesPage.ItemSizeHeight);
    /// <summary>
    /// This value equals Defines.ItemImageName, as does
    /// StaticResourceKeys.CustomizePageItemImageName.
    /// </summary>
    public const string _5e37644e1ff7b779e071cc0da7a824f5 = Defines.ItemImageName;
    public const string _744bee5b2483ab3ec55d47e0f6592876 = "";
    public const string E823F01ADDCFBCECB9832C7ADC3A66A6 = "";
    public const string XT = nameof(XT);
    public const string Query = "";
    public const string B1B05EB8A5F2EFB88BC574C111E63844 = "";
    /// <summary>
    /// From here on, each value is its own name, so the spelling of the constant is the key. For
    /// example, FallbackToCache is "FallbackToCache".
    /// </summary>
    public const string FallbackToCache = nameof(FallbackToCache);
    public const string FilmsPageNetworkIssueCanTRetry = nameof(FilmsPageNetworkIssueCanTRetry);
    public const string NtHelperRetMsgLoginFailedPleaseReLogggin = nameof(NtHelperRetMsgLoginFailedPleaseReLogggin);
    public const string LackResFinished = nameof(LackResFinished);
    public const string AlbumsForFilmsTypeErrors = nameof(AlbumsForFilmsTypeErrors);
    public const string TVSeriesPageMightBeDeleted = nameof(TVSeriesPageMightBeDeleted);
    public const string Paganating = nameof(Paganating);
    public const string VeditCalLoadMore = nameof(VeditCalLoadMore);
    public const string CalLoadExtentHeight = nameof(CalLoadExtentHeight);
    public const string CalLoadViewportHeight = nameof(CalLoadViewportHeight);
    public const string CalLoadExtentHeightHadLoaded = nameof(CalLoadExtentHeightHadLoaded);
    public const string CalLoadCloseAtDetection = nameof(CalLoadCloseAtDetection);
    public const string BdSrcollToEnd = nameof(BdSrcollToEnd);
    public const string TVSeriesPageOnNavigatedToWithoutDataReLoad = nameof(TVSeriesPageOnNavigatedToWithoutDataReLoad);
}
