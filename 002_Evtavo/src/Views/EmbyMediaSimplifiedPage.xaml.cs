/*
 * Shows an Emby account's media libraries as a grid of poster tiles and opens a library's item
 * list when a tile is clicked. Navigation passes an EmbyMediaViewModelRecord, and
 * OnGetEmbyMediaList fetches and filters the library list, fills the view model's collection and
 * starts a poster lookup for each tile. Tile size follows the page width and XAML resources, and
 * PropertyChanged keeps the bindings current. Grid containers load thumbnails in a second phase
 * and drop late results for recycled containers. A global flag or the view model's refresh event
 * forces a reload.
 */
#nullable enable

using CommunityToolkit.Mvvm.Input;
using Evtavo.Behaviors;
using Evtavo.Contracts.Services;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System.ComponentModel;
using Resources;

namespace Evtavo.Views;

public sealed partial class EmbyMediaSimplifiedPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Placeholder image for tiles whose poster failed or whose container was recycled, loaded from
    /// a path under the application folder.
    /// </summary>
    private readonly BitmapImage errorBackgroundImage =
        new(new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, StringPool.GetString1339()))); // 设置加载失败的背景图片

    /// <summary>
    /// Page width the last layout pass used; zero forces the next AdjustLayout call to recompute.
    /// </summary>
    private double _maxImageWidth;
    private double _itemSizeWidth;
    private double _itemSizeHeight;
    /// <summary>
    /// Set only when the navigation parameter is an EmbyMediaViewModelRecord; OnGetEmbyMediaList
    /// dereferences it without a check, so it must be set before a load.
    /// </summary>
    private EmbyMediaViewModelRecord? _navPara = null;
    /// <summary>
    /// Reentrancy guard for OnGetEmbyMediaList; the counter below tags that method's start and end
    /// log lines.
    /// </summary>
    private bool _bGetBackdropItemListRunning;
    private int _iGetBackdropItemListUid;
    /// <summary>
    /// Raw navigation parameter, kept so a retry can navigate back with the same argument.
    /// </summary>
    private object? NavParameter;

    public event PropertyChangedEventHandler? PropertyChanged;

    public EmbyMediaSimplifiedViewModel ViewModel { get; }

    public EmbyMediaSimplifiedPage()
    {
        var tmpService = App.GetService<EmbyMediaSimplifiedViewModel>();

        ViewModel = tmpService;

        // The view model's refresh event reloads the list through RefreshPage.
        ViewModel.RefreshPageHandler += EmbyMediaProjectionListViewModel_RefreshPageEventHandler;

        InitializeComponent();

        _maxImageWidth = 0;
        // Starting tile size comes from the page's int-typed resources; the casts fail if those
        // resources hold another type.
        _itemSizeWidth = (int)Resources["MediaItemWidth"];
        _itemSizeHeight = (int)Resources["MediaItemHeight"];
    }

    async protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // The retry path sets this flag; clearing the collection makes its count zero, so the load
        // check below runs again.
        if (GlobalSetting.Instance._bEmbyMediaSimplifiedPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bEmbyMediaSimplifiedPageResourceNeedRefresh = false;
            ViewModel.EmbyMediaImages.Clear();
        }
        var tmpPara = e.Parameter as EmbyMediaViewModelRecord;
        if (tmpPara != null)
        {
            _navPara = tmpPara;
            NavigationViewHeaderBehavior.SetHeaderContext(this, tmpPara.Name);
            // Loads only for a logged-in account with an empty collection, so coming back to the
            // page keeps the tiles it already has.
            if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && ViewModel.EmbyMediaImages.Count == 0)
            {
                await OnGetEmbyMediaList(StringPool.GetString2139());
            }

        }
        base.OnNavigatedTo(e);
        // Stored even when the parameter is not a record, since the retry path reuses it as given.
        NavParameter = e.Parameter;
    }

    public void OnRetryGetEmbyMediaList(object sender)
    {
        // Setting the flag first makes OnNavigatedTo clear the tiles and reload when the shell
        // navigates back here with the stored parameter.
        GlobalSetting.Instance._bEmbyMediaSimplifiedPageResourceNeedRefresh = true;
        ShellPage.ShellNavigateToPage(sender, typeof(EmbyMediaSimplifiedViewModel).FullName, NavParameter, false);
    }

    async public Task OnGetEmbyMediaList(string reason = "")
    {
        // A call made while a load is running returns at once and is not queued.
        if (this._bGetBackdropItemListRunning)
        {
            return;
        }
        this._bGetBackdropItemListRunning = true;
        try
        {
            ++this._iGetBackdropItemListUid;
            LogService.Log($"{StringPool.GetString2183()}{_iGetBackdropItemListUid}{StringPool.GetString2184()}{reason}", StringPool.GetString2185(), StringPool.GetString2182());

            ViewModel.EmbyMediaImages.Clear();

            ViewModel.IsShowLoadingProgress = true;

            var para = _navPara!.EmbyCredentials;
            // Cached lookup keyed by a prefix plus the user id, with the Emby request passed as
            // the fetcher; Item2 is preferred and Item1 is the fallback below.
            var data = await NtHelper.GetMediaLibraryListCached($"{StringPool.GetString2186()}{para.user_id}", 0, 0,
                () => NetDiskHelper.EmbyNetDisk.GetMediaLibraryList(para));
            var defaultLib = data.Item1;
            var defaultLang = data.Item2;

            var libraryInfo = defaultLang;
            if (libraryInfo == null && defaultLib != null)
            {
                LogService.Log(StringPool.GetString2187(), StringPool.GetString2185(), StringPool.GetString2182());
                libraryInfo = defaultLib;
            }

            // Hidden before the checks below, so the progress indicator is already off when either
            // error page is shown.
            ViewModel.IsShowLoadingProgress = false;

            // A missing result or missing item list opens the network-error page, with a command
            // that retries through OnRetryGetEmbyMediaList.
            if (libraryInfo?.Items == null)
            {
                LogService.Log($"{StringPool.GetString2188()}{para.user_id}{StringPool.GetString2189()}", StringPool.GetString2185(), StringPool.GetString2182());

                ShellPage.ShellNavigateToPage(this,
                    typeof(NetWorkUnConnectedViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetEmbyMediaList),
                    false);

                return;
            }

            // Removes unsupported entries in place from the list the lookup returned.
            libraryInfo.Items.RemoveAll(h => NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList(h));

            // Nothing left after filtering leads to the missing-resource page, with the same retry
            // command.
            if (libraryInfo.Items.Count == 0)
            {
                // 如果没有可显示的资源，跳转到缺少资源界面
                ShellPage.ShellNavigateToPage(this,
                    typeof(LackResViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetEmbyMediaList),
                    false);

                return;
            }

            var userName = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString1914(), para.user_id);

            var pt = await NetDiskHelper.GetEmbyCredentialsAsync();
            var _cnt = pt?.Count;
            foreach (var i in libraryInfo.Items)
            {
                var singleItem = i;
                var imageInfo = new EmbyMediaImageFileInfo(singleItem.Name, string.Empty, para, singleItem);

                // Each add is awaited on the UI dispatcher, so tiles appear in list order, while
                // the poster lookup is started and not awaited.
                await UIDispatcher.EnqueueAsync(() =>
                {
                    ViewModel.EmbyMediaImages.Add(imageInfo);
                });
                _ = ResolveImageUriAsync(para, singleItem, imageInfo);
            }

            // Runs after every tile is added, because the column count depends on the final item
            // count.
            ResetLayout();

            LogService.Log($"{StringPool.GetString2190()}{_iGetBackdropItemListUid}{StringPool.GetString2184()}{reason}", StringPool.GetString2185(), StringPool.GetString2182());
        }
        finally
        {
            // Clears the guard on every exit, including the early returns and any exception.
            this._bGetBackdropItemListRunning = false;
        }
    }

    /// <summary>
    /// Task.Yield hands control back to the caller first, so the loop above moves on before the URL
    /// is built; the primary image is requested at size 342, and ImageUri is set only for a
    /// non-empty URL.
    /// </summary>
    async internal static Task ResolveImageUriAsync(
        NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials para, EmbyRecord.Item record, EmbyMediaImageFileInfo wrap)
    {
        await Task.Yield();

        var url = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(para, record, EmbyRecord.ImageType.Primary, 342);
        if (!string.IsNullOrEmpty(url))
        {
            wrap.ImageUri = new Uri(url);
        }

        return;
    }

    public double ItemSizeWidth
    {
        get => _itemSizeWidth;
        set
        {
            if (_itemSizeWidth != value)
            {
                _itemSizeWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));

                // Height follows width: width times the ratio of two resources plus 46 fixed
                // pixels; with a ratio of 3/2, a width of 200 gives 200*3/2+28+18 = 346.
                ItemSizeHeight = (_itemSizeWidth * (int)Resources[StringPool.GetString1313()] / (int)Resources[StringPool.GetString1309()]
                    + 28
                    + 18);
            }
        }
    }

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
    /// Fits whole columns into the width left after the grid and side margins, where each column
    /// takes the item width plus its margins.
    /// </summary>
    private void AdjustLayout()
    {
        // Compare values, because we should adjust
        // view only when width changes
        if (_maxImageWidth != this.ActualWidth)
        {
            _maxImageWidth = this.ActualWidth;

            double availableWidth = this.ActualWidth -
                                    (int)Resources["GridMarginWidth"] -
                                    ((Thickness)Resources["SideMargin"]).Right -
                                    ((Thickness)Resources["SideMargin"]).Left;
            double itemWidth = (int)Resources["MediaItemWidth"] +
                ((Thickness)Resources["ItemTotalMargin"]).Right +
                ((Thickness)Resources["ItemTotalMargin"]).Left;
            // Truncated to whole columns and never below one; for example, 900 free pixels and
            // 200-pixel items give 4.5, so 4 columns.
            int columns = (int)Math.Max(availableWidth / itemWidth, 1);
            int imagesCount = ViewModel.EmbyMediaImages.Count;

            AdjustViewToAvoidIncompleteRow(imagesCount, columns, itemWidth, availableWidth);
        }
    }

    /// <summary>
    /// Sets ItemSizeWidth to the space left after column margins, split evenly among the columns.
    /// </summary>
    private void AdjustViewToAvoidIncompleteRow(int imagesCount, int columns, double itemWidth, double availableWidth)
    {
        // With fewer items than columns, the column count drops to the item count and the width is
        // limited to one more item slot, so a few tiles are not spread over the whole page; for
        // example, 2 items of 200 give 600 pixels, minus two margins, halved. With zero items the
        // column count is kept.
        if (columns > imagesCount && imagesCount > 0)
        {
            columns = imagesCount;
            availableWidth = itemWidth * (columns + 1);
        }

        double columnsWidth = availableWidth - columns * (((Thickness)Resources["ItemTotalMargin"]).Right +
                                                    ((Thickness)Resources["ItemTotalMargin"]).Left);
        ItemSizeWidth = columnsWidth / columns;

        // One or two tiles are capped at MediaItemMaxWidth, because the shortened row can still
        // leave them wide.
        if (imagesCount == 1 || imagesCount == 2)
        {
            if (ItemSizeWidth > (int)Resources["MediaItemMaxWidth"])
                ItemSizeWidth = (int)Resources["MediaItemMaxWidth"];
        }
    }

    /// <summary>
    /// Zeroing the stored width makes AdjustLayout recompute even when the page width has not
    /// changed.
    /// </summary>
    private void ResetLayout()
    {
        _maxImageWidth = 0;
        AdjustLayout();
    }

    private void GridView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // A recycled container loses its poster, so an old image does not show on the next item
        // bound to it.
        if (args.InRecycleQueue)
        {
            var container = args.ItemContainer as ContentControl;
            var contentFrameworkElement = container?.ContentTemplateRoot as MediaGridViewItem;
            var mediaImage = (Microsoft.UI.Xaml.Controls.Image?)contentFrameworkElement?.FindName(StringPool.GetString1316());
            if (mediaImage != null)
            {
                mediaImage.Source = null;
            }
            var item = mediaImage?.DataContext as Microsoft.UI.Xaml.Controls.Image;
            if (item != null && item.Source == null)
            {
                item.Source = errorBackgroundImage;
            }
        }

        // Phase 0 only schedules SetImage for phase 1, so thumbnail work does not hold up the
        // first render.
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(SetImage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// The Tag holds the caption bound to this container; thumbnail callbacks apply an image only
    /// while the Tag is set and still matches the item's ImageName, so a rebound container ignores
    /// results meant for another item.
    /// </summary>
    async private void SetImage(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase == 1)
        {
            var container = args.ItemContainer as ContentControl;
            var contentFrameworkElement = container?.ContentTemplateRoot as MediaGridViewItem;
            if (contentFrameworkElement?.FindName(StringPool.GetString1316()) is not Microsoft.UI.Xaml.Controls.Image mediaImage)
                return;
            try
            {
                if (args.Item is not ImageFileInfo item)
                    return;
                mediaImage.Tag = new string(contentFrameworkElement.Caption);

                item.ImageObj = mediaImage; //绑定Image对象

                // 设置错误占位图片
                var itm = mediaImage.DataContext as Microsoft.UI.Xaml.Controls.Image;
                if (itm != null && itm.Source == null)
                {
                    itm.Source = errorBackgroundImage;
                }

                // Handlers are removed before they are added, so a reused container never has the
                // same handler attached twice.
                mediaImage.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                mediaImage.ImageFailed += ItemImageExceptionRoutedEventHandler;

                mediaImage.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                mediaImage.ImageOpened += ItemImageOpenedRoutedEventHandler;

                var thumbnail = await item.GetImageThumbnailAsync((x) =>
                {
                    if ((item.ImageObj.Tag) == default) // 还没有完成绑定
                        return;
                    if ((string)(item.ImageObj.Tag) != item.ImageName) // 绑定不一致
                        return;
                    item.ImageObj.Source = x;
                }
                );
                // After the await the container may show another item, and then the result is
                // dropped.
                if (!ReferenceEquals(sender.ItemFromContainer(args.ItemContainer), item)) // 容器已被回收
                    return;
                mediaImage.Source = thumbnail;
            }
            catch (Exception)
            {
                // Any failure while binding or loading shows the placeholder.
                mediaImage.Source = errorBackgroundImage;
            }
        }
    }

    /// <summary>
    /// Shows the placeholder on the Image held as DataContext, and only when that Image has no
    /// source yet.
    /// </summary>
    public void ItemImageExceptionRoutedEventHandler(object sender, Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
    {
        var image = (sender as Microsoft.UI.Xaml.Controls.Image)?.DataContext as Microsoft.UI.Xaml.Controls.Image;
        if (image != null && image.Source == null)
        {
            image.Source = errorBackgroundImage;
        }
    }

    /// <summary>
    /// On success, clears the DataContext image's source and the Tag; a null Tag makes any later
    /// thumbnail callback return without replacing the loaded poster.
    /// </summary>
    public void ItemImageOpenedRoutedEventHandler(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        var mediaImage = sender as Microsoft.UI.Xaml.Controls.Image;

        if (mediaImage != null)
        {
            var item = mediaImage?.DataContext as Microsoft.UI.Xaml.Controls.Image;
            if (item != null)
            {
                item.Source = null;
            }

            mediaImage.Tag = null;
        }
    }

    async private void GridView_ItemClick(object sender, ItemClickEventArgs e)
    {
        var item = e.ClickedItem;
        var implItem = item as EmbyMediaImageFileInfo;

        if (implItem == null)
        {
            LogService.Log(StringPool.GetString1335(), StringPool.GetString2181(), StringPool.GetString2182());
            return;
        }

        // Tells the item list page to reload instead of keeping resources from an earlier library.
        GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh = true;

        var user_name = string.Empty;
        var users = await NetDiskHelper.GetEmbyCredentialsAsync();

        // With more than one Emby credential, the user name is added to the title so libraries of
        // different accounts can be told apart.
        if (users?.Count > 1)
        {
            user_name = $"{StringPool.GetString1868()}{await NetDiskHelper.GetNetDiskUserName(StringPool.GetString1914(), implItem.Credential.user_id)}";
        }

        var viewModelpara = new EmbyItemViewModelRecord($"{implItem.ImageName}{user_name}", implItem.Credential, implItem.Item);

        ShellPage.ShellNavigateToPage(this,
            typeof(EmbyItemListViewModel).FullName,
            viewModelpara,
            false);

    }
}

#region IRecipient

public sealed partial class EmbyMediaSimplifiedPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// The view model's refresh request reloads the list; if a load is already running, the guard
    /// in OnGetEmbyMediaList makes this call do nothing.
    /// </summary>
    private void EmbyMediaProjectionListViewModel_RefreshPageEventHandler() => RefreshPage();

    async private void RefreshPage()
    {
        await OnGetEmbyMediaList(StringPool.GetString2131());
    }
}

#endregion
