/*
 * Shows an fnOS media server's libraries as a grid of poster thumbnails and opens a library's item
 * list when one is clicked. OnNavigatedTo stores the navigation record and, when the grid is
 * empty, calls OnGetFnosMediaList. That method fetches the library list, falls back to a cached
 * copy, fills the view model's collection and then sizes the grid cells. Grid container events
 * load thumbnails in a second phase and swap a placeholder icon in and out. A global refresh flag,
 * set by the retry path, makes the next navigation clear the collection and fetch again.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Behaviors;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Controls;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using Evtavo.ViewModels;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using static Evtavo.Helpers.NetDiskHelper;
using static Evtavo.Helpers.NetDiskHelper.FnosNetDisk;
using static Evtavo.Helpers.NtHelper;
using static Evtavo.Helpers.NtHelperRecord;

namespace Evtavo.Views;

public sealed partial class FnosMediaSimplifiedPage : Page, INotifyPropertyChanged
{
    double _nonFullScreenWidth;

    double _itemSizeWidth;
    public double ItemSizeWidth
    {
        get => _itemSizeWidth;
        set
        {
            // The equality check keeps this setter from raising PropertyChanged or recomputing the
            // height when the width is unchanged.
            if (_itemSizeWidth != value)
            {
                _itemSizeWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                // The height is the width scaled by the ItemImageSizeWidth/ItemImageSizeHeight
                // resource ratio, plus 46 fixed pixels. With a width of 200 and resources of 2 and
                // 3, the height is 200*2/3+46 ≈ 179.3.
                ItemSizeHeight = _itemSizeWidth * (int)Resources["ItemImageSizeWidth"] / (int)Resources["ItemImageSizeHeight"] + 28 + 18;
            }
        }
    }

    double _itemSizeHeight;
    public double ItemSizeHeight
    {
        get => _itemSizeHeight;
        set
        {
            if (_itemSizeHeight != value)
            {
                _itemSizeHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
            }
        }
    }

    /// <summary>
    /// Comes from OnNavigatedTo. OnGetFnosMediaList dereferences it without a check, so a fetch
    /// needs an earlier navigation that carried a record.
    /// </summary>
    FnosMediaViewModelRecord? _navigationParameter;
    /// <summary>
    /// Kept for any parameter type so the retry path can navigate back with the same argument.
    /// </summary>
    object? _previousNavigationParameter;
    public event PropertyChangedEventHandler? PropertyChanged;

    public FnosMediaSimplifiedViewModel ViewModel { get; }
    public FnosMediaSimplifiedPage()
    {
        ViewModel = App.GetService<FnosMediaSimplifiedViewModel>();
        ViewModel.RefreshPageHandler += OnRefreshPageHandler;

        InitializeComponent();

        // The fields are assigned directly, so construction raises no PropertyChanged and does not
        // derive the height from the width.
        _nonFullScreenWidth = 0;
        _itemSizeWidth = (int)Resources["ItemImageSizeMinWidth"];
        _itemSizeHeight = (int)Resources["ItemImageSizeAdaptiveMaxWidth"];
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // OnRetryGetFnosMediaList raises this flag. Clearing the collection here makes the
        // empty-count check below start a fresh fetch.
        if (GlobalSetting.Instance._bFnosMediaSimplifiedPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bFnosMediaSimplifiedPageResourceNeedRefresh = false;
            ViewModel.FnosMediaImages.Clear();
        }

        if (e.Parameter is FnosMediaViewModelRecord record)
        {
            _navigationParameter = record;
            NavigationViewHeaderBehavior.SetHeaderContext(this, record.Name);

            if (App.GetService<ILocalSettingsService>().IsUerAccountLogged)
            {
                // A page that returns with images already loaded skips the network fetch.
                if (0 == ViewModel.FnosMediaImages.Count)
                    await OnGetFnosMediaList(reason:"OnMediaLibraryFirstLoaded");
            }
        }

        base.OnNavigatedTo(e);

        _previousNavigationParameter = e.Parameter;
    }

    public void OnRetryGetFnosMediaList(object? sender)
    {
        // Raising the flag before navigating makes OnNavigatedTo clear the grid and reload with
        // the stored parameter.
        GlobalSetting.Instance._bFnosMediaSimplifiedPageResourceNeedRefresh = true;
        ShellPage.ShellNavigateToPage(sender, typeof(FnosMediaSimplifiedViewModel).FullName, _previousNavigationParameter);
    }

    async void OnRefreshPageHandler()
    {
        await OnGetFnosMediaList(reason: "OnRefreshPage");
    }

    int _pageIndex = 0;
    bool _bPaginationInProgress = false;
    public async Task OnGetFnosMediaList(string reason = "")
    {
        // This guard drops overlapping calls, for example a refresh request that arrives while a
        // load is still awaiting. The finally block resets it on every exit path, including early
        // returns and exceptions.
        if (_bPaginationInProgress)
            return;
        _bPaginationInProgress = true;
        // The counter only tags log lines, so the start and end entries of one load can be
        // matched.
        _pageIndex = _pageIndex + 1;

        try
        {
            LogService.Log($"before GetFnosMediaList [{_pageIndex}] reason: {reason}");
            ViewModel.FnosMediaImages.Clear();
            ViewModel.IsShowLoadingProgress = true;

            var fnosCredentials = _navigationParameter!.FnosCredentials;

            // The cache key is per user. A live result is preferred, and the cached list is used
            // only when the live call returns null.
            var (cachedMediaItemList, mediaItemList) = await NtHelper.GetMediaLibraryListCached("FnosMediaLibrary_" + fnosCredentials.user_id, 0, 0, () => FnosNetDisk.GetMediaLibraryList(fnosCredentials));
            if (mediaItemList == null && cachedMediaItemList != null)
            {
                LogService.Log("GetMediaLibraryList failed, use cached media library list");
                mediaItemList = cachedMediaItemList;
            }
            ViewModel.IsShowLoadingProgress = false;
            if (mediaItemList?.Items == null)
            {
                LogService.Log($"GetMediaLibraryList {fnosCredentials.user_id} return error");
                // With no usable list, the page navigates to the connection-error view and passes
                // a retry command bound to OnRetryGetFnosMediaList.
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetFnosMediaList));
                return;
            }

            // Unsupported entries are removed first, so a list that held only unsupported entries
            // leads to the empty-resource view below.
            mediaItemList.Items.RemoveAll(h => IsUnsupportTypeInMediaItemList(h));

            if (0 == mediaItemList.Items.Count)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetFnosMediaList));
                return;
            }

            var userName = await NetDiskHelper.GetNetDiskUserName(PathSystemType.SystemLinkMenu, fnosCredentials.user_id);
            var fnosCredentialsList = await GetFnosCredentialsAsync();
            bool bMerge = fnosCredentialsList?.Count > 0;
            foreach (var item in mediaItemList.Items)
            {
                var imgInfo = new FnosMediaImageFileInfo(item.Name, "", fnosCredentials, item);
                // Each item is added through the UI dispatcher because the loop runs after awaits.
                // ImageUri is set after the add, on the object the grid already holds.
                await UIDispatcher.EnqueueAsync(() =>
                {
                    ViewModel.FnosMediaImages.Add(imgInfo);
                });
                string imageUrl = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(fnosCredentials, item, ImageType.Primary, 342);
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    imgInfo.ImageUri = new Uri(imageUrl);
                }
            }

            // Cell sizes depend on the item count, so they are recomputed once the collection is
            // filled.
            ResetAdaptiveLayoutParameter();

            LogService.Log($"GetFnosMediaList displayed [{_pageIndex}] reason: {reason}");
        }
        finally
        {
            _bPaginationInProgress = false;
        }
    }

    void ApplyAdaptiveLayout()
    {
        // The layout is recomputed only when the width differs from the last one measured.
        // ResetAdaptiveLayoutParameter zeroes the stored width to force a pass.
        if (_nonFullScreenWidth != ActualWidth)
        {
            _nonFullScreenWidth = ActualWidth;
            double GridViewWidth = ActualWidth - (int)Resources["NavigationViewHeaderWidth"] - ((Thickness)Resources["NavigationViewHeader_MediaItemsRepeatGridAreaMargin"]).Right -
                ((Thickness)Resources["NavigationViewHeader_MediaItemsRepeatGridAreaMargin"]).Left;
            var mediaItemMaxWidth = (int)Resources["ItemImageSizeMinWidth"] + ((Thickness)Resources["ItemsMargin"]).Right + ((Thickness)Resources["ItemsMargin"]).Left;
            // The column count is the usable width divided by a minimum cell plus its margins,
            // truncated and at least 1. With ActualWidth 1000, header 48, area margins 12+12,
            // minimum width 160 and item margins 4+4, the width is 928 and the cell 168, giving 5
            // columns.
            int columnNum = (int)Math.Max(GridViewWidth / mediaItemMaxWidth, 1);
            int itemNum = ViewModel.FnosMediaImages.Count;

            CalcArrangementParameter(itemNum, columnNum, mediaItemMaxWidth, GridViewWidth);
        }
    }

    void CalcArrangementParameter(int itemNum, int columnNum, double itemFixWidth, double GridViewWidth)
    {
        //avoid only displaying 1 row when itemNum mabey less than columnNum (while windows mini launch or resize window to small size)
        if (columnNum > itemNum && itemNum > 0)
        {
            // The width is shrunk to one more cell than the item count. With 3 items, 5 columns
            // and cells of 168, the width becomes 672.
            columnNum = itemNum;
            GridViewWidth = itemFixWidth * (columnNum + 1);
        }

        // Margins are taken off per column before the rest is split evenly. Continuing the
        // example: 672-3*8 = 648, so each cell is 216 wide.
        var remainWidth = GridViewWidth - columnNum * ((Thickness)Resources["ItemsMargin"]).Right -
            columnNum * ((Thickness)Resources["ItemsMargin"]).Left;
        ItemSizeWidth = remainWidth / columnNum;

        //for 1080p/2K display device(ie. laptop), in Desktop Mode when only 1 or 2 columns,limit max width
        if (itemNum == 1 || itemNum == 2)
        {
            // With only one or two items, the width is capped at ItemImageSizeAdaptiveMaxWidth,
            // and the height setter follows.
            if (ItemSizeWidth > (int)Resources["ItemImageSizeAdaptiveMaxWidth"])
            {
                ItemSizeWidth = (int)Resources["ItemImageSizeAdaptiveMaxWidth"];
            }
        }
    }

    void ResetAdaptiveLayoutParameter()
    {
        _nonFullScreenWidth = 0;
        ApplyAdaptiveLayout();
    }

    void MediaGridView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // A recycled container loses its thumbnail so that a later item does not show it.
        if (args.InRecycleQueue)
        {
            var imageItem = (((ContentControl)args.ItemContainer).ContentTemplateRoot as MediaGridViewItem)?.FindName("ThumbnailImage") as Microsoft.UI.Xaml.Controls.Image;
            if (imageItem != null)
                imageItem.Source = null;

            var imageItemDataContext = (imageItem as Microsoft.UI.Xaml.FrameworkElement)?.DataContext as Image;
            if (imageItemDataContext != null && imageItemDataContext is not null && imageItemDataContext.Source == null)
                imageItemDataContext.Source = _DefaultBitmapImage;
        }

        // Phase 0 only queues SetImage for phase 1. Setting Handled keeps the grid calling back
        // for the later phase.
        if (args.Phase == 0)
        {
            //load the image in the next phase.
            args.RegisterUpdateCallback(SetImage);

            args.Handled = true;
        }
    }

    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        var imageItemDataContext = ((Microsoft.UI.Xaml.Controls.Image)sender).DataContext as Image;
        // A failed load puts the placeholder on the image in the DataContext, and only when that
        // image has no source yet.
        if (imageItemDataContext != null && imageItemDataContext is not null && imageItemDataContext.Source == null)
            imageItemDataContext.Source = _DefaultBitmapImage;
    }

    /// <summary>
    /// A placeholder icon loaded from the application's base directory, shown while a thumbnail
    /// loads or after it fails.
    /// </summary>
    private readonly BitmapImage _DefaultBitmapImage = new(new Uri(Path.Combine(AppContext.BaseDirectory, "Assets/WindowIcon.ico")));
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        var imageItem = sender as Microsoft.UI.Xaml.Controls.Image;
        if (imageItem != null)
        {
            var imageItemDataContext = (imageItem as Microsoft.UI.Xaml.FrameworkElement)?.DataContext as Image;
            // On a successful load the placeholder is removed. Clearing Tag stops the progress
            // callback in SetImage from writing any more sources.
            if (imageItemDataContext != null && imageItemDataContext is not null)
                imageItemDataContext.Source = null;

            (imageItem as Microsoft.UI.Xaml.FrameworkElement).Tag = null;
        }
    }

    async void SetImage(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase == 1)
        { //asynchronously load the image into item area on fly
            var mediaItem = ((args.ItemContainer as GridViewItem)?.ContentTemplateRoot as MediaGridViewItem);
            Microsoft.UI.Xaml.Controls.Image? imageItem = mediaItem?.FindName("ThumbnailImage") as Microsoft.UI.Xaml.Controls.Image;
            if (imageItem != null)
            {
                try
                {
                    if (args.Item is not ImageFileInfo imgInfo)
                        return;
                    // Tag holds the caption text. The callback below writes a source only while
                    // Tag is non-null and equal to the item's ImageName, so a reused container
                    // ignores late results.
                    imageItem.Tag = mediaItem!.Caption.ToString();
                    imgInfo.ImageObj = imageItem;
                    var imageItemDataContext = (imageItem as Microsoft.UI.Xaml.FrameworkElement)?.DataContext as Image;
                    if (imageItemDataContext != null && imageItemDataContext is not null && imageItemDataContext.Source == null)
                        imageItemDataContext.Source = _DefaultBitmapImage;
                    // Removing before adding keeps a recycled container from holding the same
                    // handler twice.
                    imageItem.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                    imageItem.ImageFailed += ItemImageExceptionRoutedEventHandler;
                    imageItem.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                    imageItem.ImageOpened += ItemImageOpenedRoutedEventHandler;
                    var imageSource = imgInfo.GetImageThumbnailAsync(h =>
                    {
                        if (imgInfo.ImageObj.Tag == null)
                            return;
                        if ((string)imgInfo.ImageObj.Tag != imgInfo.ImageName)
                            return;
                        imgInfo.ImageObj.Source = h;
                    });
                    var res = await imageSource;
                    // During the await the container may have been rebound to another item. Its
                    // final source is set only if it still shows this item.
                    if (!ReferenceEquals(sender.ItemFromContainer(args.ItemContainer), imgInfo))
                        return;
                    imageItem.Source = res;
                }
                catch (Exception)
                {
                    // Any failure in the lookup or load leaves the placeholder visible.
                    imageItem.Source = _DefaultBitmapImage;
                }
            }
        }
    }

    async void MediaGridView_ItemClick(object sender, ItemClickEventArgs e)
    {
        var imgInfo = e.ClickedItem as FnosMediaImageFileInfo;

        if (null == imgInfo)
        {
            LogService.Log($"e.ClickedItem as FnosMediaImageFileInfo failure");
            return;
        }

        // The flag tells the item list page to discard its previous contents before showing the
        // new library.
        GlobalSetting.Instance._bFnosItemListPageResourceNeedRefresh = true;

        string title = imgInfo.ImageName;
        var fnosCredentialsList = await GetFnosCredentialsAsync();
        // When more than one fnOS account is configured, the account's user name is added as a
        // second title line so that same-named libraries can be told apart.
        bool bMerge = fnosCredentialsList?.Count > 1;
        if (bMerge)
        {
            var userName = await NetDiskHelper.GetNetDiskUserName(PathSystemType.SystemLinkMenu, imgInfo.Credential.user_id);
            title += $"\n{userName}";
        }
        var parameter = new FnosItemViewModelRecord(title, imgInfo.Credential, imgInfo.Item);
        ShellPage.ShellNavigateToPage(this, typeof(FnosItemListViewModel).FullName, parameter);
    }

    private static class PathSystemType
    {
        // The drive type whose provider names an fnOS account.
        public const string SystemLinkMenu = DriveType.Fnos;
    }
}
