/*
 * A WinUI page that shows one Fnos media library folder as a paged grid, given a
 * FnosItemViewModelRecord at navigation. OnNavigatedTo decides whether to reload, then
 * OnGetItemList resets state and GetPageFnosItemList fetches 50 items per page, turns each into a
 * FnosImageFileInfo and adds it to Images on the UI dispatcher. Later pages load when the scroll
 * viewer reaches the bottom, when the wheel turns with no vertical scrollbar, or when the
 * scrollbar collapses. Each caller clears IsLoadingNextPageOnceAtTime after the load, which keeps
 * page loads from overlapping. Grid containers show posters in two phases, item width is fitted to
 * the page width, and clicks open a detail page or a nested list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Behaviors;
using Evtavo.Controls;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views;

public sealed partial class FnosItemListPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Points to the most recently constructed instance, set in the constructor.
    /// </summary>
    public static FnosItemListPage? Current;
    private readonly ObservableCollection<ImageFileInfo> _images = new();
    private readonly BitmapImage _defaultBitmapImage = new(new Uri(UIConsts.DefaultImageUri));
    private readonly BitmapImage _listBackBitmapImage = new(new Uri(UIConsts.ItemListBackgroundUri));
    private readonly BitmapImage _errBitmapImage = new(new Uri(UIConsts.ErrImageUri));
    private ImageFileInfo? persistedItem;
    /// <summary>
    /// Last ActualWidth used for sizing; setting it to 0 forces Page_SizeChanged to recompute.
    /// </summary>
    private double ItemListWidth = 0;  // 当前有效宽度
    private double _ItemSizeWidth; // 当前Item 宽度，默认实际上是ItemDefaultWidth
    private double _ItemSizeHeight; // 当前Item 高度（同上）
    public double ItemSizeWidth
    {
        get => _ItemSizeWidth;
        set
        {
            if (_ItemSizeWidth != value)
            {
                // Width is clamped to the ItemMaxWidth resource, and height follows. It scales the
                // image part by width and keeps the fixed text part. E.g. defaults 200 wide, 340
                // high with a 300 image: width 250 gives 250*300/200 + 340 - 300 = 415.
                _ItemSizeWidth = value < (int)Resources[UIConsts.ItemMaxWidth] ? value : (int)Resources[UIConsts.ItemMaxWidth];
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));

                ItemSizeHeight = _ItemSizeWidth * (int)Resources[UIConsts.ItemDefaultImageHeight] / (int)Resources[UIConsts.ItemDefaultWidth] + (int)Resources[UIConsts.ItemDefaultHeight] - (int)Resources[UIConsts.ItemDefaultImageHeight];
            }
        }
    }
    public double ItemSizeHeight
    {
        get => _ItemSizeHeight;
        set
        {
            if (_ItemSizeHeight != value)
            {
                _ItemSizeHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
            }
        }
    }

    public ObservableCollection<ImageFileInfo> Images => _images;

    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// Page size: page n starts at item (n - 1) * 50.
    /// </summary>
    private const int maxFnosItemListNeedOnce = 50;
    private object? _parameter;
    private bool _isNavigatedWithTransitionInfo = false;
    private bool _isNoMoreMediaData;
    /// <summary>
    /// Set inside GetPageFnosItemList and cleared only by its callers after the await, so it stays
    /// true for the whole load.
    /// </summary>
    private bool IsLoadingNextPageOnceAtTime;
    /// <summary>
    /// Number of the last page loaded successfully, 1-based; the next load asks for this plus one.
    /// </summary>
    private int _fnosListGetPageCount;
    /// <summary>
    /// Incremented per request only so the start and finish log lines can be matched.
    /// </summary>
    private int fnosReqCountFlag;
    private CancellationTokenSource? GetfnosMediaItemsCts;
    private FnosItemViewModelRecord? CurrentFnosItemViewModelRecord;
    private ScrollViewer? _itemsScrollViewer;
    private readonly DispatcherQueueTimer _dispatcherQueueTimer;
    public FnosItemListViewModel ViewModel { get; }
    public FnosItemListPage()
    {
        // The refresh handler is attached before InitializeComponent, and Current is set after it.
        ViewModel = App.GetService<FnosItemListViewModel>();
        ViewModel.RefreshPageHandler += OnRefreshPage;
        this.InitializeComponent();
        Current = this;

        _ItemSizeWidth = (int)Resources[UIConsts.ItemDefaultWidth];
        _ItemSizeHeight = (int)Resources[UIConsts.ItemDefaultHeight];
        ItemListWidth = 0;
        _fnosListGetPageCount = 1;
        _isNoMoreMediaData = false;
        IsLoadingNextPageOnceAtTime = false;
        // Timer on this thread's dispatcher queue, reused by SizeDebounce so repeated visibility
        // changes collapse into one check.
        _dispatcherQueueTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }
    /// <summary>
    /// 滚动条可见性变化后做简易防抖，滚动条隐藏时检测是否需要加载下一页
    /// </summary>
    private void SizeDebounce(DependencyObject dependencyObject, DependencyProperty dependencyProperty)
    {
        // Visibility is read when the callback fires. Each call within 500 ms restarts the
        // debounce, so only the last state is acted on.
        var visibility = (Visibility)dependencyObject.GetValue(dependencyProperty);
        _dispatcherQueueTimer.Debounce(() =>
        {
            if (visibility == Visibility.Collapsed)
            {
                // The ScrollViewer is passed as sender so Scroller_ViewChanged's type check
                // passes. With the scrollbar gone the content fits the viewport, so the bottom
                // test is true and another page loads.
                Scroller_ViewChanged(dependencyObject, null);
            }
        }, TimeSpan.FromMilliseconds(500));

    }
    public void UpdatePersistedItem(ImageFileInfo item) => persistedItem = item;
    public void OnRetryGetFnosItemList(object sender)//let restart show the page
    {
        // The refresh flag makes OnNavigatedTo reload even though Images is not empty, using the
        // parameter saved on the last navigation.
        GlobalSetting.Instance._bFnosItemListPageResourceNeedRefresh = true;
        ShellPage.ShellNavigateToPage(sender,
               typeof(FnosItemListViewModel).FullName,
               _parameter,
               false);
    }
    private async void OnRefreshPage()
    {
        await OnGetItemList("刷新页面");
    }
    /// <summary>
    /// 获取列表
    /// </summary>
    public async Task OnGetItemList(string reason = "")
    {
        // A refresh arriving while a page load is in progress is ignored.
        if (IsLoadingNextPageOnceAtTime)
        {
            return;
        }
        // Cancels any earlier full load; that loop sees the token and returns false instead of
        // adding stale items.
        GetfnosMediaItemsCts?.Cancel();
        GetfnosMediaItemsCts = new CancellationTokenSource();

        _fnosListGetPageCount = 1;
        _images.Clear();
        _isNoMoreMediaData = false;
        ViewModel.IsShowLoadingProgress = true;
        // After the first page, the loading flag is cleared here and item width recalculated for
        // the new content.
        await GetPageFnosItemList(_fnosListGetPageCount, maxFnosItemListNeedOnce, GetfnosMediaItemsCts.Token, reason);
        IsLoadingNextPageOnceAtTime = false;
        ResPageSizeSet();
    }
    private void ResPageSizeSet()  // 调整一行显示的个数
    {
        // Zeroing the cached width defeats the unchanged-width early return in Page_SizeChanged.
        ItemListWidth = 0;
        Page_SizeChanged();
    }
    /// <summary>
    /// 单页GridView分页加载
    /// </summary>
    private async Task<bool> GetPageFnosItemList(int nGetCountInPage, int maxCountNeedOnce, CancellationToken? cancellation = default, string reason = "")
    {
        // Returns before the loading flag is set, so an already cancelled call leaves the flag
        // untouched.
        if (cancellation?.IsCancellationRequested == true)
        {
            return false;
        }
        IsLoadingNextPageOnceAtTime = true;

        var testFlag = ++fnosReqCountFlag;

        LogService.Log($"emby trigger emby_request count:{testFlag} accumulate nGetCountInPage:{nGetCountInPage} maxCountNeedOnce: {maxCountNeedOnce} reason:{reason}", LogService.VideosStackLog);

        // E.g. page 3 with 50 per page gives StartIndex 100.
        int StartIndex = (nGetCountInPage - 1) * maxCountNeedOnce;
        int GetMaxCountNeedOnce = maxCountNeedOnce;

        (MediaLibraryInfo? embyList, MediaLibraryInfo? embyList_marked) = await NtHelper.GetMediaLibraryListCached(
            UIConsts.FnosMediaLibraryKey + CurrentFnosItemViewModelRecord!.FnosCredentials.user_id + "_" + CurrentFnosItemViewModelRecord.Item?.Id, StartIndex, GetMaxCountNeedOnce,
            async () => await NetDiskHelper.FnosNetDisk.GetMediaLibraryList(CurrentFnosItemViewModelRecord.FnosCredentials, CurrentFnosItemViewModelRecord.Item, StartIndex,
                GetMaxCountNeedOnce, false));
        // The cache key joins the library prefix, the user id and the folder item id. The lambda
        // fetches from the server. If the second result is missing on the first page, the first
        // result is used.
        if (embyList_marked == null && StartIndex == 0 && embyList != null)
        {
            LogService.Log(UIStrings.NtHelper_GetMediaLibraryListCached_ResponseIsEmph, LogService.VideosStackLog);
            embyList_marked = embyList;
        }

        LogService.Log($"emby trigger emby_request_finished count:{testFlag} accumulate nGetCountInPage:{nGetCountInPage} maxCountNeedOnce: {maxCountNeedOnce} reason:{reason} emby.Count: {embyList_marked?.Items?.Count} emby.TotalRecordCount:{embyList_marked?.TotalRecordCount}", LogService.VideosStackLog);

        // Checked again after the await because a newer OnGetItemList may already have cleared
        // Images and started over.
        if (cancellation?.IsCancellationRequested == true)
        {
            return false;
        }

        ViewModel.IsShowLoadingProgress = false;

        // With no result, only the first page switches to the network error view with a retry
        // command. For later pages false leaves the page count unchanged, so the next trigger
        // retries the same page.
        if (embyList_marked is null)
        {
            if (nGetCountInPage == 1)
            {
                LogService.Log(UIStrings.NetWorkUnConnected, LogService.VideosStackLog);
                ShellPage.ShellNavigateToPage(
                    this,
                    typeof(NetWorkUnConnectedViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetFnosItemList),
                    false);
            }
            return false;
        }
        // An empty library on the first page shows the no-resource view instead of an empty grid.
        if (nGetCountInPage == 1 && embyList_marked.TotalRecordCount == 0)
        {
            _images.Clear();
            ShellPage.ShellNavigateToPage(
                this,
                typeof(LackResViewModel).FullName,
                new RelayCommand<object>(OnRetryGetFnosItemList),
                 false);
            return false;
        }
        // A result with no items on the first page shows the load error view; later pages just
        // stop.
        if ((embyList_marked.Items?.Count ?? 0) == 0)
        {
            if (nGetCountInPage == 1)
            {
                ShellPage.ShellNavigateToPage(
                    this,
                    typeof(LoadDataErrorViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetFnosItemList),
                    false);
            }
            return false;
        }

        // Unsupported item types are dropped before conversion.
        embyList_marked.Items!.RemoveAll(item => NetDiskHelper.FnosNetDisk.IsUnsupportTypeInItemList(item));

        // The user name is looked up once per page and shared by every item on it.
        var nextFnosNetDiskUserName = await NetDiskHelper.GetNetDiskUserName(UIConsts.Fnos_Drive_type, CurrentFnosItemViewModelRecord.FnosCredentials.user_id);
        foreach (Item item in embyList_marked.Items!)
        {
            // Checked per item so a cancelled load stops adding to the collection partway through.
            if (cancellation?.IsCancellationRequested == true)
            {
                return false;
            }
            // 转换为界面交互类ImageFileInfo
            var resItem = item;
            var FnosSubTitle = NetDiskHelper.FnosNetDisk.GetFnosSubTitle(resItem);

            // Played and total seconds feed the progress values stored on the file info.
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(in resItem, out uint PlayedPositionSeconds, out uint TotalDurationSeconds);

            Base_File_Info base_file_info = new Base_File_Info()
            {
                drive_path_info = new Drive_Path_Info()
                {
                    drive_type = UIConsts.Fnos_Drive_type
                },
                watched_duration = PlayedPositionSeconds,
                total_duration = TotalDurationSeconds,
                id = resItem.Id
            };
            string newitemsName = resItem.Name;
            FnosRelatedInfo relatedInfo = new(CurrentFnosItemViewModelRecord.FnosCredentials, resItem, nextFnosNetDiskUserName, string.Empty, string.Empty);
            // The identifier argument is the series id when present, else the item's own id.
            FnosImageFileInfo pp = new FnosImageFileInfo(newitemsName, string.Empty, base_file_info,
                resItem.SeriesId ?? resItem.Id,
                NetDiskHelper.EmbyNetDisk.ToEmMediaType(resItem.Type), FnosSubTitle, newitemsName, nextFnosNetDiskUserName, relatedInfo);
            // Added on the UI dispatcher and awaited, so items keep server order.
            await UIDispatcher.EnqueueAsync(() =>
            {
                Images.Add(pp);
            }, DispatcherQueuePriority.Normal);
            // The poster URL is assigned after the item is already in the collection; an empty URL
            // leaves ImageUri unset.
            string tmpUrlr = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(CurrentFnosItemViewModelRecord.FnosCredentials, resItem,
                ImageType.Primary, 342);

            if (!string.IsNullOrEmpty(tmpUrlr))
            {
                pp.ImageUri = new Uri(tmpUrlr);
            }
        }

        // Once loaded items reach the server total, all scroll and wheel loading stops until
        // OnGetItemList resets the flag.
        if (_images.Count >= embyList_marked.TotalRecordCount)
        {
            _isNoMoreMediaData = true;
        }

        return true;
    }

    /// <summary>
    /// GridView 加载后挂接滚动相关事件
    /// </summary>
    private async void Gvs_Loaded(object sender, RoutedEventArgs e)
    {
        // Detached first so the scroll hooks are attached only once.
        Gvs.Loaded -= Gvs_Loaded;

        // Step 1: 延迟重试查找 ScrollViewer（可能尚未加载）
        while (_itemsScrollViewer == null)
        {
            // The template may not have built its ScrollViewer yet, so the search repeats every
            // 100 ms until one is found.
            _itemsScrollViewer = Gvs.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }

        // Step 2: 处理滚动到底部时加载下一页
        _itemsScrollViewer.ViewChanged += Scroller_ViewChanged;

        // Step 3: 监听滚动条可见性变化以触发加载
        _itemsScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, SizeDebounce);

        // Step 4: 鼠标滚轮滚动时，检测是否需要加载
        Gvs.AddHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(this.GridView_PointerWheelChanged), true);

        // Step 5: 水平滚动条未显示时，手动触发一次检测
        if (_itemsScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
        {
            // Starts an initial bottom check with the scroller as sender, so a first page shorter
            // than the view can pull more.
            Scroller_ViewChanged(_itemsScrollViewer, null);
        }
    }

    async void GridView_PointerWheelChanged(object? sender, PointerRoutedEventArgs e)
    {
        // Step 1: 判断是否没有垂直滚动条
        if (_itemsScrollViewer != null && _itemsScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
        {
            // Step 2: 获取滚轮滚动量
            var newScrollOffset = e.GetCurrentPoint(Gvs).Properties.MouseWheelDelta;
            // A negative wheel delta means scrolling down. This path matters only when there is no
            // vertical scrollbar, so ViewChanged would never fire.
            if (newScrollOffset < 0)
            {
                // Step 3: 判断是否安全，防止重复请求
                if (_isNoMoreMediaData || IsLoadingNextPageOnceAtTime)
                {
                    return;
                }

                ViewModel.IsLoadingNextPageProgress = true;
                // Step 4: 发起下一页请求
                if (await GetPageFnosItemList(_fnosListGetPageCount + 1, maxFnosItemListNeedOnce, reason: "gridview滚轮触发"))
                {
                    // The page count advances only when the page was added, so a failed page is
                    // asked for again.
                    ++_fnosListGetPageCount;
                }
                // Step 5: 清除状态
                IsLoadingNextPageOnceAtTime = false;
                ViewModel.IsLoadingNextPageProgress = false;
            }
        }
    }

    /// <summary>
    /// ScrollViewer 滚动比较接近底部处理
    /// </summary>
    private async void Scroller_ViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is not ScrollViewer scroller)
        {
            return;
        }
        var verticalOffset = scroller.VerticalOffset;
        var verticalViewport = scroller.ViewportHeight;
        var verticalExtent = scroller.ExtentHeight;
        // True at or past the bottom, e.g. extent 2000 and viewport 800 need offset at least 1200.
        // It is also true whenever content is shorter than the viewport.
        if (verticalOffset >= verticalExtent - verticalViewport)
        {
            Console.WriteLine($"{_fnosListGetPageCount},verticalOffset:{verticalOffset},extent:{verticalExtent - verticalViewport},viewport:{verticalViewport},extent:{verticalExtent}");
            // Step 1: 判断条件，防止重复请求
            if (_isNoMoreMediaData || IsLoadingNextPageOnceAtTime)
            {
                return;
            }

            ViewModel.IsLoadingNextPageProgress = true;
            // Step 2: 异步加载下一页数据
            if (await GetPageFnosItemList(_fnosListGetPageCount + 1, maxFnosItemListNeedOnce, reason: "滚动条滚动到底触发"))
            {
                ++_fnosListGetPageCount;
            }
            // Step 3: 清除状态
            IsLoadingNextPageOnceAtTime = false;
            ViewModel.IsLoadingNextPageProgress = false;
        }
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // A reload happens only when the refresh flag is set or no items are held; otherwise the
        // existing grid is shown as is.
        if (GlobalSetting.Instance._bFnosItemListPageResourceNeedRefresh || _images.Count <= 0)
        {
            GlobalSetting.Instance._bFnosItemListPageResourceNeedRefresh = false;
            _images.Clear();
            if (e.Parameter is FnosItemViewModelRecord fnosItemViewModelRecord)
            {
                // Not awaited: the load runs to its first await, then base navigation and the
                // parameter assignment run. A parameter of another type loads nothing.
                AdaptToNewFnosItemViewModelRecord(fnosItemViewModelRecord);
            }
        }

        base.OnNavigatedTo(e);

        _parameter = e.Parameter;
        // Remembered so ItemClick can route nested folders through SecondaryViewModel when this
        // page was entered with a transition.
        _isNavigatedWithTransitionInfo = (e.NavigationTransitionInfo != null);
    }

    private async void AdaptToNewFnosItemViewModelRecord(FnosItemViewModelRecord newFnosItemViewModelRecord)
    {
        CurrentFnosItemViewModelRecord = newFnosItemViewModelRecord;
        // 导航条内容变化
        NavigationViewHeaderBehavior.SetHeaderContext(this, newFnosItemViewModelRecord.Name);
        // Item列表
        await OnGetItemList("导航进入");
    }
    /// <summary>
    /// UI Item背景visibility，加载图片采用异步操作
    /// </summary>
    private void OnContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // A recycled container loses its poster and badge so the next item does not briefly show
        // old images.
        if (args.InRecycleQueue)
        {
            FilmGridViewItem? content = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
            Image? imagePoster = content?.FindName("ItemImage") as Image;
            if (imagePoster != null)
            {
                imagePoster.Source = null;
            }

            // The poster's DataContext holds a background Image whose Tag is the bool set in
            // ShowImage; it picks which placeholder to restore.
            if (imagePoster?.DataContext is Image imageBoster && imageBoster.Source == null)
            {
                imageBoster.Source = (bool)imageBoster.Tag
                           ? _listBackBitmapImage
                           : _defaultBitmapImage;
            }

            if (content?.FindName("ItemExtraImage") is Image imageBadge)
            {
                // invisible badge image 
                imageBadge.Source = null;
                imageBadge.Visibility = Visibility.Collapsed;
            }
        }

        // Phase 0 only registers ShowImage; marking it handled makes the list call back in phase 1
        // for the slower image work.
        if (args.Phase == 0)
        {
            // 在后续阶段异步显示图片
            args.RegisterUpdateCallback(ShowImage);
            args.Handled = true;
        }
    }

    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // When a poster opens, its background placeholder is cleared and its Tag nulled. A null
        // Tag makes the thumbnail callback in ShowImage skip this image.
        var img = sender as Image;
        if (img != null)
        {
            Image? _disp = img.DataContext as Image;
            if (_disp != null)
            {
                _disp.Source = null;
            }
            img.Tag = null;
        }
    }

    /// <summary>
    /// item Image异步显示
    /// </summary>
    private async void ShowImage(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // Only phase 1 does work here; phase 0 was handled in OnContainerContentChanging.
        if (args.Phase != 1)
        {
            return;
        }

        FilmGridViewItem? content = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
        if (content?.FindName("ItemImage") is not Image image)
        {
            return;
        }

        if (args.Item is not FnosImageFileInfo fnosImageFileInfo)
        {
            return;
        }

        // True only when IsShouldEnterDetail is explicitly false; a missing related info gives
        // false.
        bool bItemCanShowSubTitle = fnosImageFileInfo.FnosRelatedInfo?.Item.IsShouldEnterDetail == false;
        BitmapImage bitmapToSet = bItemCanShowSubTitle ? _listBackBitmapImage : _defaultBitmapImage;
        Image? imageBadge = content.FindName("ItemExtraImage") as Image;
        // The caption copy is compared with the item name in the thumbnail callback, which detects
        // a container reused for another item.
        image.Tag = new string(content.Caption.AsSpan());
        fnosImageFileInfo.ImageObj = image;

        try
        {
            // badge visibility
            if (imageBadge != null && imageBadge.Visibility != Visibility.Collapsed)
            {
                imageBadge.Visibility = Visibility.Collapsed;
            }

            if (image.DataContext is Image imageInDataContext)
            {
                imageInDataContext.Tag = bItemCanShowSubTitle;
                imageInDataContext.Source = bitmapToSet;
            }

            // Removed before adding so a reused container does not get the handler twice.
            image.ImageOpened -= new RoutedEventHandler(this.ItemImageOpenedRoutedEventHandler);
            image.ImageOpened += new RoutedEventHandler(this.ItemImageOpenedRoutedEventHandler);

            // Subtitle-capable items that are not TV and have no primary image tag get the list
            // background directly, with no image request.
            if (bItemCanShowSubTitle && fnosImageFileInfo.FnosRelatedInfo?.Item.Type != UIConsts.fnosMediaType_TV
                && string.IsNullOrEmpty(fnosImageFileInfo.FnosRelatedInfo?.Item.ImageTags?.Primary))
            {
                image.Source = _listBackBitmapImage;
            }
            else
            {
                // Shared by both lambdas: a failure stops the opened handler from showing the
                // badge.
                bool _bOnceFailed = false;
                RoutedEventHandler? imageRoutedEventHandler = null;
                ExceptionRoutedEventHandler? imageExceptionRoutedEventHandler = null;

                // Each handler detaches itself after its first call; on failure the placeholder
                // chosen above is shown.
                imageExceptionRoutedEventHandler = (object s, ExceptionRoutedEventArgs ev) =>
                {
                    ((Image)s).ImageFailed -= imageExceptionRoutedEventHandler;

                    _bOnceFailed = true;
                    ((Image)s).Source = bitmapToSet;
                };
                imageRoutedEventHandler = (object s, RoutedEventArgs ev) =>
                {
                    ((Image)s).ImageOpened -= imageRoutedEventHandler;

                    // The badge appears on open only for subtitle-capable items whose image has
                    // not failed.
                    if (!bItemCanShowSubTitle || _bOnceFailed || imageBadge == null)
                    {
                        return;
                    }
                    imageBadge.Source = _errBitmapImage;
                    imageBadge.Visibility = Visibility.Visible;
                };

                image.ImageFailed -= imageExceptionRoutedEventHandler;
                image.ImageFailed += imageExceptionRoutedEventHandler;
                image.ImageOpened -= imageRoutedEventHandler;
                image.ImageOpened += imageRoutedEventHandler;

                // The callback applies a later bitmap only if the Image still has a Tag equal to
                // this item's name, so a recycled or already opened image is not overwritten.
                var thumbnailBitmapImage = await fnosImageFileInfo.GetImageThumbnailAsync(bitmap =>
                {
                    if (fnosImageFileInfo.ImageObj!.Tag == null)
                    {
                        return;
                    }
                    if ((string)fnosImageFileInfo.ImageObj.Tag != fnosImageFileInfo.FnosRelatedInfo!.Item.Name)
                    {
                        return;
                    }
                    fnosImageFileInfo.ImageObj.Source = bitmap;
                    if (!bItemCanShowSubTitle || imageBadge == null)
                    {
                        return;
                    }
                    // A bitmap delivered by the callback resets the failure flag before the badge
                    // is shown.
                    _bOnceFailed = false;
                    imageBadge.Source = _errBitmapImage;
                    imageBadge.Visibility = Visibility.Visible;
                });

                // The bitmap returned by the await is set directly, in addition to any the
                // callback applies.
                image.Source = thumbnailBitmapImage;
            }
        }
        catch
        {
            // Any exception while wiring or loading falls back to the placeholder chosen for this
            // item.
            image.Source = bitmapToSet;
        }
    }

    /// <summary>
    /// 根据尺寸变化，自动计算item宽度
    /// </summary>
    private void Page_SizeChanged()
    {
        // Skips work when the width is unchanged; ResPageSizeSet zeroes the cache to force a pass.
        if (ItemListWidth == ActualWidth)
        {
            return;
        }
        ItemListWidth = ActualWidth;
        // Usable width is the page width minus the row margin resource and the grid's left and
        // right padding.
        double ItemListActualWidth = ActualWidth - (int)Resources[UIConsts.ItemCountOneRowMarginWidth]
            - ((Control)Gvs).Padding.Right - ((Control)Gvs).Padding.Left;
        double fullItemWidth = (int)Resources[UIConsts.ItemDefaultWidth] + ((Thickness)Resources[UIConsts.ItemOnGVType13Margin]).Right + ((Thickness)Resources[UIConsts.ItemOnGVType13Margin]).Left;

        // Items per row is the whole number of default-width items that fit, at least 1. E.g.
        // usable 1000 with width 200 and margins 5 + 5: 1000 / 210 gives 4; (1000 - 4 * 10) / 4 =
        // 240, then clamped by ItemSizeWidth.
        int nCount = (int)Math.Max((ItemListActualWidth / fullItemWidth), 1); // 这其实是期望数量
        double itemTotalMargin = (ItemListActualWidth - (nCount * (((Thickness)Resources[UIConsts.ItemOnGVType13Margin]).Right + ((Thickness)Resources[UIConsts.ItemOnGVType13Margin]).Left)));
        ItemSizeWidth = itemTotalMargin / nCount;
    }

    private async void ItemClick(object sender, ItemClickEventArgs e)
    {
        // Clicks on anything but an ImageFileInfo are logged as warnings and ignored.
        if (e.ClickedItem is not ImageFileInfo itemFileInfo)
        {
            LogService.Log(UIStrings.FnosItemListPage, LogService.WARNING_);
            return;
        }
        persistedItem = e.ClickedItem as ImageFileInfo;

        var fnosImageFileInfo = e.ClickedItem as FnosImageFileInfo;
        if (fnosImageFileInfo != null)
        {
            // Non-folders and movies open the video detail page with the clicked item as
            // parameter.
            if ((fnosImageFileInfo.FnosRelatedInfo?.Item.IsFolder == false) || fnosImageFileInfo.FnosRelatedInfo?.Item.Type == UIConsts.fnosMediaType_MOVIE)
            {
                ShellPage.ShellNavigateToPage(this,
                   typeof(FnosVideoDetailViewModel).FullName,
                   fnosImageFileInfo,
                   true);
            }
            else
            {
                // Folders open another list page; the flag makes that page reload instead of
                // keeping this list.
                GlobalSetting.Instance._bFnosItemListPageResourceNeedRefresh = true;
                var fnosCredentials = await NetDiskHelper.GetFnosCredentialsAsync();
                string recordName = fnosImageFileInfo.ImageName;
                // With more than one Fnos credential, the user name is appended so the header
                // tells accounts apart.
                if (fnosCredentials?.Count > 1)
                {
                    var fnosNetDiskUserName = await NetDiskHelper.GetNetDiskUserName(UIConsts.Fnos_Drive_type, CurrentFnosItemViewModelRecord!.FnosCredentials.user_id);
                    recordName = recordName + " - " + fnosNetDiskUserName;
                }
                // 导航去 ItemListPage
                FnosItemViewModelRecord fnosItemViewModelRecord = new FnosItemViewModelRecord(
                        recordName,
                        fnosImageFileInfo.FnosRelatedInfo!.Credential,
                        fnosImageFileInfo.FnosRelatedInfo.Item);
                // Pages entered with a transition open the child list through SecondaryViewModel,
                // passing the list view model name and record.
                if (_isNavigatedWithTransitionInfo)
                {
                    ShellPage.ShellNavigateToPage(this,
                    typeof(SecondaryViewModel).FullName,
                    new SecondaryParam(typeof(FnosItemListViewModel).FullName, fnosItemViewModelRecord),
                    false);
                }
                else
                {
                    ShellPage.ShellNavigateToPage(this,
                    typeof(FnosItemListViewModel).FullName,
                    fnosItemViewModelRecord,
                    false);
                }
            }
        }
    }

    /// <summary>
    /// Log message constants for the load and click paths.
    /// </summary>
    private static class UIStrings
    {
        public const string NtHelper_GetMediaLibraryListCached_ResponseIsEmph = "";
        public const string NetWorkUnConnected = "";
        public const string FnosItemListPage = "";
    }
}
