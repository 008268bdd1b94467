/*
 * A paged, scrolling grid of other videos, filled from a cached album query and shown through the
 * Images collection. OnGetOtherVideos loads page one, and scrolling to the bottom of the grid's
 * inner ScrollViewer loads the next page. pageIndex, noMoreData and isLoadingNextPage are shared
 * between these paths so that two page requests never overlap. Failed, empty or expired-login
 * responses hand control to other shell pages, each with a retry command. Item width is computed
 * from the page width, and thumbnails show a loading image while their containers render in
 * phases.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Evtavo.Views;

/// <summary>
/// 其他视频页面
/// </summary>
public sealed partial class OthersPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// 当前实例
    /// </summary>
    public static OthersPage Current;

    /// <summary>
    /// 临时变量，用来保存点击的FileInfo
    /// </summary>
    private ImageFileInfo _clicked_fileInfo = null;


    /// <summary>
    /// 图片列表
    /// </summary>
    public ObservableCollection<ImageFileInfo> Images { get; } = new();

    /// <summary>
    /// Raised by the ItemSizeWidth and ItemSizeHeight setters only when the value actually changes,
    /// so bindings are not refreshed for equal values.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;
    public OthersViewModel ViewModel { get; }

    // 添加 ItemSizeWidth 属性
    private double _itemSizeWidth;
    public double ItemSizeWidth
    {
        get => _itemSizeWidth;
        set
        {
            if (_itemSizeWidth != value)
            {
                _itemSizeWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
            }
        }
    }

    private double _itemSizeHeight;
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
    private double _gridActualWidth;
    private readonly DispatcherQueueTimer _resizingTimer;

    private BitmapImage loadingImage; // 保存加载中图片
    private int pageIndex;    // 新增：记录当前页码
    private const int PageSize = 50; // 页大小，可根据实际情况调整
    private bool noMoreData;  // 新增：标记是否已加载全部数据
    private bool isLoadingNextPage; // 新增：标记是否正在加载下一页

    private bool _needRefresh;
    private ScrollViewer _externalOuterScrollViewer;


    public OthersPage()
    {
        // The view model is fetched and its refresh hook is wired before InitializeComponent, so
        // it already exists when the XAML is built.
        ViewModel = App.GetService<OthersViewModel>();
        ViewModel.RefreshPageHandler += RefreshPage;

        InitializeComponent();

        Current = this;

        // 获取 Resources 中的常量
        _itemSizeWidth = (int)Resources["OthersItemWidth"];
        // Page resources only exist after InitializeComponent, so this reading must follow it. The
        // backing fields are set directly, so no PropertyChanged is raised here.
        _itemSizeHeight = (int)Resources["OthersItemHeight"];

        pageIndex = 1;    // 初始化为第一页
        noMoreData = false;
        isLoadingNextPage = false;

        loadingImage = new BitmapImage();
        // 设置UriSource属性
        loadingImage.UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, "Assets\\Loading.png"));

        // GetForCurrentThread only returns a queue on a UI thread, so the page must be constructed
        // there.
        _resizingTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    /// <summary>
    /// 垂直滚动条可见性变化事件处理方法
    /// </summary>
    private void OnVerticalScrollVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        var visibility = (Visibility)sender.GetValue(dp);

        // Debounce restarts its 500 ms wait on each visibility change, so only the last change in
        // a burst is acted on. A page that no longer needs a scroll bar then checks whether
        // another page should load.
        _resizingTimer.Debounce(() =>
        {
            // 没有垂直滚动条时，尝试继续加载下一页
            if (visibility == Visibility.Collapsed)
            {
                OnScrollViewer_ViewChanged(sender, null);
            }
        }, TimeSpan.FromMilliseconds(500), false);
    }

    public void UpdatePersistedItem(ImageFileInfo item)
    {
        _clicked_fileInfo = item;
    }

    public void OnRetryGetOtherVideos(object sender)
    {
        // Setting the global flag makes the next OnNavigatedTo clear Images and reload from page
        // one.
        GlobalSetting.Instance._bOthersPageResourceNeedRefresh = true;
        // _needRefresh comes from whether the last navigation to this page carried transition
        // info, and it picks which page the retry goes to.
        if (this._needRefresh)
		{
            //导航到SecondaryViewModel界面
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(OthersViewModel).FullName, new RelayCommand<object>(OnRetryGetOtherVideos)), false);
        }
        else
        {
            //导航到OthersViewModel界面
            ShellPage.ShellNavigateToPage(sender, typeof(OthersViewModel).FullName, new RelayCommand<object>(OnRetryGetOtherVideos), false);
        }
    }

    public async void OnGetOtherVideos()
    {
        // Paging state is reset and the list emptied first, so the query below starts a fresh
        // list.
        pageIndex = 1;
        Images.Clear();
        noMoreData = false;

        ViewModel.IsShowLoadingProgress = true;

        // 获取第一页视频数据
        await GetOtherVideosDataAsync(pageIndex, PageSize);

        // Cleared here because GetOtherVideosDataAsync sets the flag but never resets it.
        isLoadingNextPage = false;

        ResetItemSize();
    }

    /// <summary>
    /// 清除缓存的宽度后重新计算子项大小
    /// </summary>
    private void ResetItemSize()
    {
        // Zeroing the cached width makes OnItemResize's comparison fail, forcing a recalculation
        // even if the page width has not changed.
        _gridActualWidth = 0;
        OnItemResize();
    }

    /// <summary>
    /// 调用API获取视频数据
    /// </summary>
    private async Task<bool> GetOtherVideosDataAsync(int pageNumber, int pageSize)
    {
        // Marks a load in progress before the await, so scroll events that arrive during the
        // request do not start a second one. The caller clears the flag.
        isLoadingNextPage = true;

        LogService.Log($"Query other videos, page: {pageNumber}, size: {pageSize}");

        var (cacheResponse, response) = await NtHelper.Query_AlbumsCached("", "", "", pageNumber, pageSize, null, null);

        // 网络请求失败时，第一页使用缓存数据
        if (response == null && pageNumber == 1 && cacheResponse != null)
        {
            LogService.Log("Use cached other videos data");
            // Only page one falls back to cached data. A later page with no network returns false
            // below, and pageIndex stays where it was.
            response = cacheResponse;
        }

        LogService.Log($"Query other videos done, page: {pageNumber}, size: {pageSize}, code: {response?.code}, count: {response?.data?.list?.Count}");

        ViewModel.IsShowLoadingProgress = false;

        // The checks below run in order: no response, expired login, empty library, then items.
        // Only the items case returns true, and only then does the scroll handler advance
        // pageIndex.
        if (response == null)
        {
            if (pageNumber == 1)
            {
                Console.WriteLine("Network is unavailable, navigate to the unconnected page");
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetOtherVideos), false);
            }
            return false;
        }

        // 登录已失效
        if (response?.code == 10011)
        {
            Console.WriteLine("Login expired, navigate to the unlogged page");
            GlobalSetting.Instance.ExitLoginAccount();
            ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName, null, false);
            return false;
        }

        // 没有任何资源
        if (pageNumber == 1 && response?.code == 0 && response != null && response.data?.count == 0)
        {
            Console.WriteLine("No resources, navigate to the lack resource page");
            Images.Clear();
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetOtherVideos), false);
            return false;
        }

        // 解析响应数据并填充到Images集合中
        if (response != null && response.data?.list?.Count > 0)
        {
            foreach (var album in response.data.list)
            {
                // A missing file record is replaced with an empty Base_File_Info, so the item is
                // still added.
                Images.Add(new OtherVideosFileInfo(album.title, album.background_image, album.tmdb_id, album.file ?? new NtHelperRecord.Base_File_Info(), album.id));
            }

            // 判断是否已加载全部数据
            if (Images.Count >= response.data?.count)
            {
                // Compares the running total with the reported total. With a total of 120 and
                // pages of 50, the list reaches 50, then 100, then 120, and only the third page
                // sets noMoreData.
                noMoreData = true;
            }

            return true;
        }

        Console.WriteLine($"Load other videos data failed, page: {othersPage}");
        // A later page that fails leaves pageIndex unchanged, so the next bottom scroll asks for
        // the same page again.
        if (pageNumber == 1)
        {
            ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(OnRetryGetOtherVideos), false);
        }

        return false;
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        if (GlobalSetting.Instance._bOthersPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bOthersPageResourceNeedRefresh = false;
            Images.Clear();
        }

        // A page that still holds items is not reloaded when navigated to again, unless the
        // refresh flag emptied it above.
        if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && Images.Count == 0)
        {
            OnGetOtherVideos();
        }

        base.OnNavigatedTo(e);

        // This value is read later by OnRetryGetOtherVideos.
        _needRefresh = e.NavigationTransitionInfo != null;
    }

    private async void OnGridView_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing first makes the setup below run only once, even if the grid is loaded
        // again.
        gridView.Loaded -= OnGridView_Loaded;

        // 异步等待某个时机，否则ExternalScrollViewer会为null
        while (_externalOuterScrollViewer == null)
        {
            // The inner ScrollViewer only exists after the grid's template is applied, so this
            // polls for it every 100 ms.
            _externalOuterScrollViewer = gridView.FindDescendant<ScrollViewer>();
            // 等待一小段时间再继续循环
            await Task.Delay(100);
        }

        _externalOuterScrollViewer.ViewChanged += OnScrollViewer_ViewChanged;

        _externalOuterScrollViewer.RegisterPropertyChangedCallback(
            ScrollViewer.ComputedVerticalScrollBarVisibilityProperty,
            OnVerticalScrollVisibilityChanged);

        if (_externalOuterScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
        {
            // Runs one bottom check right away, because a first page that fits in the view never
            // raises ViewChanged.
            OnScrollViewer_ViewChanged(_externalOuterScrollViewer, null);
        }
    }

    private void OnItemClick(object sender, ItemClickEventArgs e)
    {
        // The clicked item is kept so it can be read back later. UpdatePersistedItem replaces it
        // from outside the page.
        _clicked_fileInfo = e.ClickedItem as ImageFileInfo;

        //导航到OtherVideoDetailViewModel界面
        ShellPage.ShellNavigateToPage(this, typeof(OtherVideoDetailViewModel).FullName, e.ClickedItem as OtherVideosFileInfo, true);
    }

    // 添加ScrollViewer的ViewChanged事件处理方法
    private async void OnScrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs? e)
    {
        // Called from scroll events and from the two direct checks with a null argument, so only
        // the sender's current offsets are used.
        if (sender is ScrollViewer scrollViewer)
        {
            double verticalOffset = scrollViewer.VerticalOffset;      // 滚动的当前垂直偏移量
            double viewportHeight = scrollViewer.ViewportHeight;      // 可见内容的显示区域的大小
            double extentHeight = scrollViewer.ExtentHeight;          // 滚动内容的整体大小

            // True at the bottom, or whenever the content is shorter than the viewport. With an
            // extent of 2000 and a viewport of 800, it fires once the offset reaches 1200.
            if (verticalOffset >= extentHeight - viewportHeight)
            {
                Console.WriteLine($"=> Scrolled bottom at pageIndex:{pageIndex}, verticalOffset:{verticalOffset}, scrollableHeight:{extentHeight - viewportHeight}, viewportHeight:{viewportHeight}, extentHeight:{extentHeight}");
                // 检查是否还有更多数据需要加载
                if (!noMoreData && !isLoadingNextPage)
                {
                    ViewModel.IsLoadingNextPageProgress = true;

                    // 加载下一页数据
                    bool successful = await GetOtherVideosDataAsync(pageIndex + 1, PageSize);

                    // 更新下一页下标
                    if (successful)
                        pageIndex = pageIndex + 1;

                    isLoadingNextPage = false;

                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }
    }

    /// <summary>
    /// 根据页面宽度重新计算子项宽度
    /// </summary>
    private void OnItemResize()
    {
        if (_gridActualWidth != ActualWidth)
        {
            _gridActualWidth = ActualWidth;

            // Width left for items once the page margin and the grid padding on both sides are
            // removed.
            double availableWidth = ActualWidth - (int)Resources["OthersPageMargin"] - gridView.Padding.Right - gridView.Padding.Left;
            var itemMargin = (Thickness)Resources["OthersItemMargin"];
            double itemFullWidth = (int)Resources["OthersItemWidth"] + itemMargin.Right + itemMargin.Left;

            // The division is truncated to whole columns, with at least one. For example, an
            // available width of 1000 with items of 200 plus 5 on each side gives 1000 / 210,
            // which is 4 columns. The content width is then 1000 - 40 = 960, so each item is 240
            // wide.
            int columns = (int)Math.Max(availableWidth / itemFullWidth, 1d);
            double contentWidth = availableWidth - columns * (itemMargin.Right + itemMargin.Left);

            ItemSizeWidth = contentWidth / columns;
        }
    }

    private void OnGridViewContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // 回收的子项清除图片
        if (args.InRecycleQueue)
        {
            // A recycled container may still show the old item's thumbnail, so its image is
            // cleared before reuse.
            var image = (Image)(args.ItemContainer.ContentTemplateRoot as OthersGridViewItem)?.FindName("thumbnailImage");
            if (image != null)
            {
                image.Source = null;
            }
        }

        if (args.Phase == 0)
        {
            // Marking phase 0 as handled and registering a callback makes the list call back for
            // phase 1, where the image is set.
            args.RegisterUpdateCallback(OnGridViewContainerPhaseUpdate);
            args.Handled = true;
        }
    }

    private async void OnGridViewContainerPhaseUpdate(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // 第一阶段先显示加载中图片
        if (args.Phase == 1)
        {
            var image = (Image)(args.ItemContainer.ContentTemplateRoot as OthersGridViewItem)?.FindName("thumbnailImage");
            if (image != null)
            {
                // Every container first shows the shared loading bitmap in phase 1.
                image.Source = loadingImage;
            }
        }
    }

    private void RefreshPage()
    {
        // Invoked through the view model's RefreshPageHandler, wired in the constructor, to reload
        // from page one.
        OnGetOtherVideos();
    }
}
