/*
 * Shows a paged grid of documentary items fetched through NtHelper.Query_AlbumsCached, turning
 * type 2 results into film entries and type 3 results into TV series entries in the Images
 * collection. OnGetVideoList resets paging and loads page 1. Reaching the scroll bottom, a
 * downward wheel with no scroll bar, or the scroll bar collapsing each request the next page
 * through Example_Query. mIsRefreshPageResourceIsRunning and mIsAllItemGoted gate those requests.
 * A failed, empty or token-error page 1 sends the shell to a status page, with a retry command
 * that navigates back here; item sizes follow the page width and thumbnails load in a second
 * container phase.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Contracts.ViewModels;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Contracts.Services;

namespace Evtavo.Views;

public sealed partial class DocumentaryPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Set to the most recently constructed instance, so static code can reach the live page.
    /// </summary>
    public static DocumentaryPage? Current;

    /// <summary>
    /// Cleared whenever the list reloads from page 1 and appended to by each successful page query.
    /// </summary>
    public ObservableCollection<ImageFileInfo> Images { get; } = [];

    double _ItemSizeWidth;
    /// <summary>
    /// The setter caps the width at the DocumentaryPageGridViewWidthLimit resource, then derives
    /// the height by scaling the image's minimum height with the width and adding the caption
    /// space. With image width 200, min height 300 and caption height 340, setting 250 gives
    /// 250*300/200 + (340-300) = 415.
    /// </summary>
    public double ItemSizeWidth
    {
        get => _ItemSizeWidth;
        set
        {
            if (_ItemSizeWidth != value)
            {
                _ItemSizeWidth = value < (int)(Resources["DocumentaryPageGridViewWidthLimit"])
                    ? value
                    : (int)(Resources["DocumentaryPageGridViewWidthLimit"]);

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                // Assigning through the property rather than the field also raises
                // ItemSizeHeight's own change notification.
                this.ItemSizeHeight = (((_ItemSizeWidth * (int)(Resources["DocumentaryPageItemImageMinHeight"])) / (int)(Resources["DocumentaryPageItemImageWidth"]))
                    + ((int)(Resources["DocumentaryPageItemCaptionHeight"]) - (int)(Resources["DocumentaryPageItemImageMinHeight"])));
            }
        }
    }

    double _ItemSizeHeight;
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

    public event PropertyChangedEventHandler? PropertyChanged;

    public DocumentaryViewModel ViewModel { get; }
    /// <summary>
    /// Last ActualWidth used for sizing; resetting it to 0 forces _RecalculateSize to run again.
    /// </summary>
    double _windowWidth;
    /// <summary>
    /// Shared by every scroll-bar visibility change, so a burst of layout changes leads to one load
    /// check after 150 ms of quiet.
    /// </summary>
    readonly DispatcherQueueTimer _debounceTimer;
    readonly BitmapImage DefaultItemImageBitmapImage;
    /// <summary>
    /// 1-based index of the last page appended; it advances only when a next-page query returns
    /// true.
    /// </summary>
    int mCurrentPageIndex;
    const int mCurrentPageSize = 50;
    /// <summary>
    /// Set once Images holds at least the server's reported total; blocks next-page requests until
    /// OnGetVideoList resets it.
    /// </summary>
    bool mIsAllItemGoted;
    /// <summary>
    /// Set at the start of Example_Query and cleared by its callers after the await, so loads from
    /// refresh, scrolling and the wheel don't overlap.
    /// </summary>
    bool mIsRefreshPageResourceIsRunning;
    /// <summary>
    /// Incrementing id used only to pair the start and end log lines of one query.
    /// </summary>
    int mQueryCount;
    /// <summary>
    /// True when the last navigation carried transition info; it picks the retry route in
    /// OnRetryGetVideoList.
    /// </summary>
    bool mIsSecondaryPage;
    /// <summary>
    /// Null until Current_Loaded finds it; while null, the wheel handler's visibility check fails
    /// and it returns at once.
    /// </summary>
    private ScrollViewer? scrollList;

    public DocumentaryPage()
    {
        ViewModel = App.GetService<DocumentaryViewModel>();
        // Each refresh request from the view model triggers a full reload from page 1.
        ViewModel.RefreshPageHandler += OnRefreshPageEventHandler;
        InitializeComponent();

        Current = this;

        // The fields are set directly, so no cap or notification happens yet; real sizes come from
        // _RecalculateSize.
        _ItemSizeWidth = (int)(Resources["DocumentaryPageItemImageWidth"]);
        _ItemSizeHeight = (int)(Resources["DocumentaryPageItemCaptionHeight"]);

        _windowWidth = 0;
        mCurrentPageIndex = 1;
        mIsAllItemGoted = false;
        mIsRefreshPageResourceIsRunning = false;
        // 处理图像加载失败的情况，设置默认图像
        DefaultItemImageBitmapImage = new BitmapImage
        {
            UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, Defines.Path_DefaultItemImage))
        };

        // The timer belongs to the UI thread's dispatcher queue, so debounced callbacks run where
        // they can touch the ScrollViewer.
        _debounceTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    async void OnRefreshPageEventHandler()
    {
        // OnGetVideoList ignores this call if a query is already running.
        await OnGetVideoList("RefreshPage");
    }

    /// <summary>
    /// 滚动条隐藏时内容已全部显示，需要主动检查是否加载下一页
    /// </summary>
    void ScrollList_ComputedVerticalScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        // The visibility is read now, but the check runs only after 150 ms with no further change;
        // each change restarts the wait.
        var visibility = (Visibility)sender.GetValue(dp);
        _debounceTimer.Debounce(() =>
        {
            if (visibility == Visibility.Collapsed)
            {
                // Collapsed means all content fits and ViewChanged won't fire, so the handler is
                // called directly; its bottom test passes because offset 0 >= extent - viewport.
                ScrollList_ViewChanged(sender, null);
            }
        },
        TimeSpan.FromMilliseconds(150));
    }

    //DataTemplate缓存机制，第一次加载的时候并不会清空DataTemplate包括Binding事件也会被保存下来
    //如果这里不清理会导致图片出现重复，bitmap传谁就绑塘谁
    void GridViewContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // 有点类似于Virtualization 就是回收机制把闲置的式样清空
        if (args.InRecycleQueue)
        {
            // On recycle the image source is cleared so a reused container doesn't show the
            // previous item's thumbnail.
            var templateRoot = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
            var image = (Microsoft.UI.Xaml.Controls.Image?)templateRoot?.FindName(Defines.ItemImageName);
            if (image != null)
            {
                image.Source = null;
            }
            if ((image?.DataContext as Microsoft.UI.Xaml.Controls.Image) is { } item &&
              item?.Source is not { })
            {
                item.Source = DefaultItemImageBitmapImage;
            }
        }

        // Phase 0 only schedules ShowImage for the next phase, leaving the slower thumbnail work
        // out of the first pass.
        if (args.Phase == 0)
        {
            // 注册另一个回调函数。
            args.RegisterUpdateCallback(ShowImage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// 如果图片加载失败，则显示默认图片
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        // The default is only applied when the data context is itself an Image with no source.
        if (((Microsoft.UI.Xaml.Controls.Image)sender).DataContext is Microsoft.UI.Xaml.Controls.Image item &&
           item?.Source is not { })
        {
            item.Source = DefaultItemImageBitmapImage;
        }
    }
    /// <summary>
    /// 为了及时释放缓存文件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // After the image opens, the data context Image's source is released and Tag cleared; a
        // cleared Tag makes any later thumbnail callback for this element return without
        // assigning.
        if (sender is Microsoft.UI.Xaml.Controls.Image imaged)
        {
            if ((imaged.DataContext as Microsoft.UI.Xaml.Controls.Image) is { } item)
            {
                item.Source = null;
            }
            imaged.Tag = null;
        }
    }

    private async void ShowImage(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // 确保加载图像不是由回收的项目触发
        if (args.Phase != 1) return;

        var templateRoot = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
        if (templateRoot?.FindName(Defines.ItemImageName) is not Microsoft.UI.Xaml.Controls.Image image)
        {
            return;
        }

        try
        {
            //直接使用 DataContext 如果存在已经回收的item DataContext只会一直返回一样的DataContext
            if (args.Item is not ImageFileInfo item)
            {
                return;
            }
            // 因为是异步加载，所以要确保结果是给本身自己赋值 需要判断名称，不然可能会获取错误
            image.Tag = $"{templateRoot!.Caption.ToString()}";
            // The item keeps the element it is drawn in, which the callback reads Tag from and
            // assigns to.
            item.ImageObj = image;

            if ((image.DataContext as Microsoft.UI.Xaml.Controls.Image) is { } dataitem &&
              dataitem?.Source is not { })
            {
                dataitem.Source = DefaultItemImageBitmapImage;
            }
            // Removing before adding keeps a single subscription even though a recycled Image
            // passes through here many times.
            image.ImageFailed -= ItemImageExceptionRoutedEventHandler;
            image.ImageFailed += ItemImageExceptionRoutedEventHandler;

            image.ImageOpened -= ItemImageOpenedRoutedEventHandler;
            image.ImageOpened += ItemImageOpenedRoutedEventHandler;

            // The callback assigns only while the element's Tag is still a string equal to this
            // item's ImageName.
            var bitmap = await item.GetImageThumbnailAsync(
            ((BitmapImage bitmapImage) =>
            {
                if (item.ImageObj.Tag is null)
                {
                    return;
                }
                if (item.ImageObj.Tag is not string || item.ImageObj.Tag.ToString() != item.ImageName)
                {
                    return;
                }
                item.ImageObj.Source = bitmapImage;
            }));

            // The awaited bitmap is assigned to the captured element without the Tag check.
            image.Source = bitmap;
        }
        catch (Exception)
        {
            // Any exception while loading the thumbnail falls back to the default image.
            image.Source = DefaultItemImageBitmapImage;
        }
    }

    /// <summary>
    /// 重试调用OnGetVideoList
    /// </summary>
    /// <param name="sender"></param>
    public void OnRetryGetVideoList(object sender)
    {
        // The flag makes OnNavigatedTo clear Images and, when logged in, reload from page 1 after
        // the navigation below.
        GlobalSetting.Instance._bDocumentaryPageResourceNeedRefresh = true;
        if (mIsSecondaryPage)
        {
            // As a secondary page, navigation goes through the secondary view model with a
            // parameter naming this view model; the same retry command is passed again so a later
            // failure retries the same way.
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName!,
                new SecondaryParam(typeof(DocumentaryViewModel).FullName!,
                    new RelayCommand<object>(OnRetryGetVideoList)), false);
            //SecondaryParam for "back button"
        }
        else
        {
            ShellPage.ShellNavigateToPage(sender, typeof(DocumentaryViewModel).FullName!,
                new RelayCommand<object>(OnRetryGetVideoList), false);
        }
        //重新调用 OnNavigatedTo 进而调用 OnGetVideoList
    }

    /// <summary>
    /// 主动获取视频信息
    /// </summary>
    public async Task OnGetVideoList(string reason = "")
    {
        // A refresh that arrives while a query is in flight is dropped, not queued, and leaves
        // paging untouched.
        if (mIsRefreshPageResourceIsRunning)
        {
            return;
        }
        // Paging is reset first so this query fetches page 1 and the scroll handlers ask for page
        // 2 next.
        mCurrentPageIndex = 1;
        Images.Clear();
        mIsAllItemGoted = false;

        // Show the loading indicator
        ViewModel.IsShowLoadingProgress = true;
        // ConfigureAwait(true) keeps the continuation on the UI thread, which Images and the flags
        // below need.
        var _ = await Example_Query(mCurrentPageIndex, mCurrentPageSize, reason).ConfigureAwait(true);     // 等待异步操作完成

        // The running flag is cleared by callers, not inside Example_Query, so each caller decides
        // when the next load may start.
        mIsRefreshPageResourceIsRunning = false;
        _LodingProsessRingHidden();
    }

    void _LodingProsessRingHidden()
    {
        // Zeroing the cached width makes _RecalculateSize treat the current width as new and
        // resize items after the load.
        _windowWidth = 0;
        this._RecalculateSize();
    }

    /// <summary>
    /// 主动获取视频信息
    /// </summary>
    /// <param name="PageIndex"></param>
    /// <param name="PageSize"></param>
    /// <returns>false if the query failed or returned no items</returns>
    async Task<bool> Example_Query(int PageIndex, int PageSize, string reason = "")
    {
        mIsRefreshPageResourceIsRunning = true;
        var queryId = ++mQueryCount;
        LogService.Log($"Query albums start, id {queryId}, page {PageIndex}, size {PageSize}, reason {reason}",
            GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 110);

        // The call yields a cached result and a fresh one; the fresh res is null when the query
        // fails.
        var (cacheRes, res) = await NtHelper.Query_AlbumsCached(Defines.Path_QueryFilmsForDesc,
                                Defines.Path_QueryFilmsForDesc,
                                Defines.SearchKeyType_Search, PageIndex, PageSize, null, null).ConfigureAwait(true);

        // Only page 1 falls back to the cached result; later pages with no fresh result fail.
        if (res == null && PageIndex == 1 && cacheRes != null)
        {
            LogService.Log("Query albums failed, use cached result", GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 115);
            res = cacheRes;
        }

        LogService.Log($"Query albums end, id {queryId}, page {PageIndex}, size {PageSize}, reason {reason}, code {res?.code}, count {res?.data?.list.Count}",
            GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 118);

        // The full-page indicator is hidden once the query returns, whatever its outcome.
        ViewModel.IsShowLoadingProgress = false;

        // A null result on a later page returns false, so mCurrentPageIndex stays put and the next
        // bottom hit asks for the same page; on page 1 the shell shows the network error page with
        // a retry command.
        if (res == null)
        {
            if (PageIndex == 1)
            {
                LogService.Log("Network unconnected", GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 125);
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName!,
                    new RelayCommand<object>(OnRetryGetVideoList), false);
            }
            return false;
        }

        //token错误
        if (res?.code == 10011)
        {
            LogService.Log("Token error, exit login account", GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 132);
            GlobalSetting.Instance.ExitLoginAccount();
            ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName!);
            return false;
        }

        //无资源
        if (PageIndex == 1 && res?.code == 0 && res?.data?.count == 0)
        {
            LogService.Log("No resource", GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 139);
            Images.Clear();
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName!, new RelayCommand<object>(OnRetryGetVideoList), false);
            return false;
        }

        //Success
        var list = res?.data?.list;
        if (list is not null && list.Count > 0)
        {
            foreach (var item in list)
            {
                // Other types are logged and skipped, so a page can add fewer items than it
                // returned; the two entry types open different detail pages in GridView_ItemClick.
                switch (item.type)
                {
                    case 2:
                        {
                            Images.Add(new FilmImageFileInfo(
                                item.title
                                , item.background_image
                                , item.tmdb_id
                                , item.subtitle
                                , item.vote
                                , new Evtavo.Helpers.NtHelperRecord.Base_File_Info()));
                        }
                        break;
                    case 3:
                        {
                            Images.Add(new TVSeriesImageFileInfo(
                                item.title
                                , item.background_image
                                , item.tmdb_id
                                , item.subtitle
                                , item.vote
                                , new Evtavo.Helpers.NtHelperRecord.Base_File_Info()));
                        }
                        break;
                    default:
                        LogService.Log($"Unknown item {item}", GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 178);
                        break;
                }
            }

            //限制总数
            if (Images.Count >= res?.data?.count)
            {
                mIsAllItemGoted = true;
            }
        }
        else
        {
            LogService.Log($"Load data error, album list is empty, page {documentaryPage}", GlobalDefines.PageLogFilter, GlobalDefines.LogNameTips, 188);
            // Page 1 moves to the load-error page; later pages just return false.
            if (PageIndex == 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName!, new RelayCommand<object>(OnRetryGetVideoList), false);
            }
            return false;
        }
        return true;
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // The flag is consumed once and empties Images so the check below reloads.
        if (GlobalSetting.Instance._bDocumentaryPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bDocumentaryPageResourceNeedRefresh = false;
            Images.Clear();
        }

        // Returning with items already loaded keeps them; only a logged-in user with an empty list
        // triggers a load.
        if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && Images.Count == 0)
        {
            await OnGetVideoList("NavigatedTo");
        }

        base.OnNavigatedTo(e);
        // Set after any load, so it describes this navigation and is read by later retries.
        mIsSecondaryPage = e.NavigationTransitionInfo != null;
    }

    void _RecalculateSize()
    {
        // Skipped while the width is unchanged; callers zero _windowWidth to force a run.
        if (_windowWidth != ActualWidth)
        {
            _windowWidth = ActualWidth;
            // 定义每个子项的宽度
            double actualWidth = ActualWidth - (int)(Resources["DocumentaryPageControlPaddingLeftRight"]) - grdView.Padding.Right - grdView.Padding.Left;
            double itemWidth = (int)(Resources["DocumentaryPageItemImageWidth"])
                + ((Thickness)(Resources["DocumentaryPageItemMargin"])).Right
                + ((Thickness)Resources["DocumentaryPageItemMargin"]).Left;

            // 计算一行可以放下多少个子项
            int itemsPerRow = Math.Max(
                (int)Math.Floor(actualWidth / itemWidth)
                , 1);
            // 计算总宽度减去所有间距的宽度
            double totalSpacingWidth = actualWidth
                - itemsPerRow
                    * (((Thickness)(Resources["DocumentaryPageItemMargin"])).Right
                        + ((Thickness)(Resources["DocumentaryPageItemMargin"])).Left);

            // 均匀分配宽度
            ItemSizeWidth = totalSpacingWidth / itemsPerRow;
        }
    }

    /// <summary>
    /// ScrollViewer.ScrollableHeight
    /// 滚动的范围是由 ScrollableHeight 确定的，它等于 ExtentHeight - ViewportHeight。
    /// 如果 ScrollableHeight 为 0，则表示内容已经完全显示，没有进一步的滚动空间。
    /// 当然，可以根据需求执行新的滚动事件......
    /// </summary>
    async void ScrollList_ViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is ScrollViewer sv)
        {
            var verticalOffset = sv.VerticalOffset;
            var viewportHeight = sv.ViewportHeight;
            var extentHeight = sv.ExtentHeight;

            // Equality counts as the bottom, and a list that doesn't scroll (extent <= viewport,
            // offset 0) passes too.
            if (verticalOffset >= extentHeight - viewportHeight)
            {
                Console.WriteLine($"ScrollViewer at bottom now! mCurrentPageIndex {mCurrentPageIndex}, " +
                    $"verticalOffset {verticalOffset}, " +
                    $"extentHeight - viewportHeight {extentHeight - viewportHeight}, " +
                    $"viewportHeight {viewportHeight}, extentHeight {extentHeight}");
                // 执行新的滚动事件，比如加载更多数据
                if (mIsAllItemGoted || mIsRefreshPageResourceIsRunning)
                {
                    return;
                }
                // Show the loading indicator
                ViewModel.IsLoadingNextPageProgress = true;

                // Requests the page after the last one appended; a failure leaves the index alone,
                // so the same page is retried on the next bottom hit.
                if (await Example_Query(mCurrentPageIndex + 1, mCurrentPageSize, AnalyticsExporter.Const.ReasonContinueWatch).ConfigureAwait(true))
                {
                    ++mCurrentPageIndex;
                }
                mIsRefreshPageResourceIsRunning = false;

                // Hide the loading indicator
                ViewModel.IsLoadingNextPageProgress = false;
            }
        }
    }

    /// <summary>
    /// ListView.LoadMore equivalent for Gridview
    /// </summary>
    async void ListView_PointerWheelChanged(object? sender, PointerRoutedEventArgs? e)
    {
        // only when there is no vertical scroll bar, otherwise ViewChanged handles it
        if (scrollList?.ComputedVerticalScrollBarVisibility != Visibility.Collapsed)
            return;

        // A negative delta means the wheel moved toward the bottom; zero or upward deltas do
        // nothing.
        if (e?.GetCurrentPoint(grdView).Properties.MouseWheelDelta >= 0)// neg: scroll bottom; pos: scroll top
            return;

        if (mIsAllItemGoted || mIsRefreshPageResourceIsRunning)
        {
            return;
        }
        // Show the loading indicator
        ViewModel.IsLoadingNextPageProgress = true;

        // Same next-page step as ScrollList_ViewChanged, with a different reason constant.
        if (await Example_Query(mCurrentPageIndex + 1, mCurrentPageSize, AnalyticsExporter.Const.RunningReasonAutoLoadMorePage).ConfigureAwait(true))
        {
            ++mCurrentPageIndex;
        }
        mIsRefreshPageResourceIsRunning = false;

        // Hide the loading indicator
        ViewModel.IsLoadingNextPageProgress = false;
    }


    /// <summary>
    /// ScrollViewer.ViewChanging: Occurs when changing the view changes properties of the the ScrollViewer
    /// ScrollViewer.ViewChanged: Occurs when the view changes and the value of a ScrollViewer.ScrollableWidth
    /// or ScrollViewer.ScrollableHeight property is known.
    /// need with ScrollViewer.ScrollableHeight， ScrollViewer.ScrollableWidth
    /// </summary>
    async void Current_Loaded(object sender, RoutedEventArgs e)
    {
        // Unhooked first so a later Loaded doesn't attach the handlers again.
        grdView.Loaded -= Current_Loaded; // unhook event right away, no need
        // need wait GridView template loaded. Should use Delay instead of Loaded event because it might not be ready at that time
        while (scrollList == null)
        {
            // Polls every 100 ms until the GridView's template has produced its ScrollViewer, and
            // keeps polling until one is found.
            scrollList = grdView!.FindDescendant<ScrollViewer>();
            await Task.Delay(TimeSpan.FromMilliseconds(100));
        }
        {
            scrollList.ViewChanged += ScrollList_ViewChanged;
            // When content stops needing a scroll bar, this callback takes over the next-page
            // check.
            scrollList.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, ScrollList_ComputedVerticalScrollBarVisibilityChanged);

            // because child GridView swallow pointer wheel event
            grdView.AddHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(ListView_PointerWheelChanged), true);

            if (scrollList.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
            {
                // Null args are fine because the handler reads only the sender.
                ScrollList_ViewChanged(scrollList, null); // initial check
            }
        }
    }

    /// <summary>
    /// 方便做视频页，和电影页通用。 重定向的界面。
    /// </summary>
    void GridView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Each detail page receives the clicked item itself as its navigation parameter.
        if (e.ClickedItem is TVSeriesImageFileInfo tvSeriesImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName!, tvSeriesImageFileInfo, true);
        }
        else if (e.ClickedItem is FilmImageFileInfo filmImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName!, filmImageFileInfo, true);
        }
    }
}
