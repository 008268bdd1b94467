/*
 * Shows a paged grid of media cards for one album and loads further pages as the user scrolls.
 * Navigation hands in the album; the first fetch clears the list, and each response is turned into
 * card objects added to the bound Images collection, or into a jump to an error, login or empty
 * page. A ScrollViewer found after load, a mouse-wheel handler and a visibility callback all feed
 * one shared guard pair, _loadingMore and _reachedEnd, so that only one page request runs at a
 * time. Card width and height are recomputed from page resources whenever the page width changes.
 * Cover images load in the second phase of container rendering, and a tag on each image control
 * tells late callbacks whether they still own it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Behaviors;
using Evtavo.Contracts.Services;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
namespace Evtavo.Views;

// 用于承载媒体库资源列表的通用页面。
public sealed partial class CustomizePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Holds the most recently constructed instance; the constructor overwrites it each time.
    /// </summary>
    public static CustomizePage? Current;
    private double _deviceWidth;
    private double _itemSizeWidth;
    private double _itemSizeHeight;
    /// <summary>
    /// Created on the UI thread's dispatcher queue in the constructor and used only to debounce
    /// scroll-bar visibility changes.
    /// </summary>
    private readonly DispatcherQueueTimer _dispatcherQueueTimer;
    /// <summary>
    /// Backing delegate for the explicitly implemented PropertyChanged event; the ItemSizeWidth and
    /// ItemSizeHeight setters raise it directly.
    /// </summary>
    private PropertyChangedEventHandler? _propertyChangedEventHandler;
    private readonly BitmapImage _bitmapImage;
    private int _fetchPageIdx = 1;           // 当前取到的页码（1-based）
    private const int PageSize = 50;        // 每页数量
    private bool _reachedEnd = false;       // 是否已经取完全部（没有下一页了）
    private bool _loadingMore = false;      // 并发保护，避免重复触发拉下一页
    private int _pageCounter = 0;          // 页面计数器，用于生成唯一请求ID
    private bool _isFromTvQuery;            // 进入页面时是否带有导航过渡信息，重试时据此选择跳转方式
    /// <summary>
    /// Assigned from the navigation parameter in OnNavigatedTo; every page request reads its album
    /// type and id, so it has to be set before the first fetch.
    /// </summary>
    private Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.General_albums? _generalAlbum;
    public ObservableCollection<ImageFileInfo> Images { get; } = [];
    private readonly CustomizeViewModel _customizeViewModel;
    /// <summary>
    /// The GridView's inner ScrollViewer, found by polling in Window_Loaded; its vertical offset
    /// and scroll-bar visibility drive paging.
    /// </summary>
    private ScrollViewer? _horizontalScrollBar;

    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => _propertyChangedEventHandler += value;
        remove => _propertyChangedEventHandler -= value;
    }
    public CustomizeViewModel ViewModel => _customizeViewModel;

    /// <summary>
    /// 自定义页面构造函数，用于承载默认媒体库资源列表：
    /// 通过服务获取CustomizeViewModel来承载媒体库资源。
    /// </summary>
    public CustomizePage()
    {
        _customizeViewModel = App.GetService<CustomizeViewModel>();
        // Subscribed before InitializeComponent so that a refresh request from the view model
        // reloads the list through OnGetVideoList.
        ViewModel.RefreshPageHandler += ViewModelHandler_RefreshPageHandleEvent;
        InitializeComponent();
        Current = this;

        // Starting card size comes from page resources; WindowSizeChangedDebounce replaces it once
        // the real width is known.
        _itemSizeWidth = ((int)Resources[StaticResourceKeys.CustomizePageItemBaseWidth]);
        _itemSizeHeight = ((int)Resources[StaticResourceKeys.CustomizePageItemBaseHeight]);
        _deviceWidth = 0;
        _fetchPageIdx = 1;          // ✅ 页码从 1 开始
        _reachedEnd = false;        // 初次加载不是尾部状态
        _loadingMore = false;  // 并发保护

        // Default cover shown while a thumbnail is pending or after it fails; one shared instance
        // serves every card.
        _bitmapImage = new BitmapImage();
        _bitmapImage.UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, "Assets/DefaultPicture.png"));
        _dispatcherQueueTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    // 容器内部部件可见性发生访问时的回调
    private void OnVisibilityChanged(DependencyObject dependencyObject, DependencyProperty dependencyProperty)
    {
        // The visibility is read right away, but the bottom check runs only once no further change
        // has arrived for 150 ms, so a burst of layout changes triggers at most one page request.
        var vis = (Visibility)dependencyObject.GetValue(dependencyProperty);
        _dispatcherQueueTimer.Debounce(() =>
        {
            if (vis == Visibility.Visible)
            {
                // The dependency object here is the ScrollViewer itself, so the sender check in
                // OnVerticalScrollBarViewChanged passes and the bottom test runs even though no
                // scroll occurred.
                OnVerticalScrollBarViewChanged(dependencyObject, null);
            }
        }, TimeSpan.FromMilliseconds(150));
    }

    public void OnRetryGetVideoList(object sender)
    {
        // Setting this flag makes the next OnNavigatedTo clear the cached cards so the list is
        // fetched again.
        GlobalSetting.Instance._bCustomizePageResourceNeedRefresh = true;

        // A page entered with transition info is re-entered through the secondary view model
        // wrapped in SecondaryParam; otherwise the retry navigates straight back to this page's
        // view model.
        if (_isFromTvQuery)
        {
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(CustomizeViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList)));
        }
        else
        {
            ShellPage.ShellNavigateToPage(sender, typeof(CustomizeViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList));
        }
    }

    // 获取Spug列表回调
    public async Task OnGetVideoList(string reason = "")
    {
        // 刷新页面时（从已登录回到页面）如果已经正在加载中，没必要重新加载，直接显示之前的数据
        if (!_loadingMore)
        {
            // 重置页码
            _fetchPageIdx = 1;
            // 清除已有的图片列表
            Images.Clear();
            // Page index, cards and end flag are reset together, so this always restarts from page
            // 1 rather than appending.
            _reachedEnd = false;

            ViewModel.IsShowLoadingProgress = true;

            // 首屏请求第 1 页
            await PrepareScrollPageRequestAsync(_fetchPageIdx, PageSize, reason);

            // PrepareScrollPageRequestAsync sets the guard but never clears it; the caller clears
            // it after the await on every outcome.
            _loadingMore = false;
            // Zeroing the stored width makes the next layout pass recompute card sizes even when
            // the window width has not changed.
            RefreshItemLayout();
        }
    }

    // ViewModel请求刷新页面时的处理事件
    private async void ViewModelHandler_RefreshPageHandleEvent()
    {
        // Async void because it serves as an event handler; the reason string only feeds the
        // request log.
        await OnGetVideoList("刷新页面时");
    }

    // 重新计算卡片布局
    private void RefreshItemLayout()
    {
        _deviceWidth = 0;
        WindowSizeChangedDebounce();
    }

    // 实际获取媒体库视频资源的函数，按页从服务端查询。pageIdx为页码（1起），pageSize 为每页数量。
    private async Task<bool> PrepareScrollPageRequestAsync(int pageIdx, int pageSize, string reason = "")
    {
        // Raised before the await so that wheel and scroll callbacks arriving during the request
        // see it and return early.
        _loadingMore = true; // 标记正在加载，防止并发重复触发

        // 全局的请求计数：用来生成唯一 reqId，供日志使用
        int reqId = ++_pageCounter;
        // reqId increases on every call, so the PREP and RESP lines of one request can be paired
        // in the log.
        LogService.Log($"[Req#{reqId}] PREP: pageIdx={pageIdx}, size={pageSize}, reason={reason}", nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));

        (var albumsCachedRes, var albumsRes) = await NtHelper.Query_AlbumsCached(
                _generalAlbum!.album_type,
                _generalAlbum.album_id,
                _generalAlbum.album_type,
                pageIdx,
                pageSize,
                null
            );

        // 第一页请求失败时，退回使用缓存数据
        if (albumsRes == null && pageIdx == 1 && albumsCachedRes != null)
        {
            // Use the cached result as the final response
            LogService.Log("CACHE-FALLBACK: use cached page", nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));
            // The cache substitutes only for a failed first page; a failed later page does not
            // fall back, so cards from two sources are not mixed.
            albumsRes = albumsCachedRes;
        }

        LogService.Log($"[Req#{reqId}] RESP: pageIdx={pageIdx}, size={pageSize}, reason={reason}, code=({albumsRes?.code}), count={albumsRes?.data?.list?.Count}", nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));

        // The full-page spinner is hidden on every outcome before any branch can return or
        // navigate.
        ViewModel.IsShowLoadingProgress = false;
        if (albumsRes == null)
        {
            // Only a failed first page leaves the page with a retry command; a failed later page
            // returns false, and the caller leaves _fetchPageIdx unchanged so the same page is
            // requested again.
            if (pageIdx == 1)
            {
                LogService.Log("NetWorkUnConnectedViewModel", nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));

                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList));
            }
            return false;
        }
        else if(albumsRes?.code == 10011)
        {
            // 发生用户鉴权失败，直接退回网盘列表界面
            LogService.Log("UnLoggedViewModel", nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));

            // Response code 10011 is handled as an authentication failure: the account is logged
            // out before moving to the logged-out page.
            GlobalSetting.Instance.ExitLoginAccount();

            ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName);
            return false;
        }
        else if(pageIdx == 1 && albumsRes?.code == 0 && albumsRes?.data?.count == 0)
        {
            // A successful first page reporting a total count of zero is treated as an empty
            // library rather than as an error.
            LogService.Log("LackResViewModel", nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));
            Images.Clear();
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList));
            return false;
        }

        // 形成到页面的资源列表
        var list = albumsRes?.data?.list;

        if (list != null && list.Count > 0)
        {
            foreach (var item in list)
            {
                // Cards without a credentials id are built from the type field: 2 becomes a film
                // card, 3 a series card, and any other value is logged and skipped.
                var cred = item.credentials_id;
                if (string.IsNullOrEmpty(cred))
                {
                    // 没有 credentials_id，则为是从豆瓣影视列表过来的
                    var typeVal = item.type;
                    if (typeVal == 2)
                    {
                        // Missing text fields become empty strings and a missing file list becomes
                        // a new Base_File_Info, so card constructors never receive null.
                        Images.Add(new FilmImageFileInfo(item.title ?? string.Empty, item.background_image ?? string.Empty, item.tmdb_id ?? string.Empty, item.subtitle ?? string.Empty, item.vote ?? string.Empty, item.files?.FirstOrDefault() ?? new Evtavo.Helpers.NtHelperRecord.Base_File_Info()));
                    }
                    else if (typeVal == 3)
                    {
                        Images.Add(new TVSeriesImageFileInfo(item.title ?? string.Empty, item.background_image ?? string.Empty, item.tmdb_id ?? string.Empty, item.subtitle ?? string.Empty, item.vote ?? string.Empty, item.files?.FirstOrDefault() ?? new Evtavo.Helpers.NtHelperRecord.Base_File_Info()));
                    }
                    else
                    {
                        LogService.Log($"NoId Exception Type:{typeVal}", nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));
                    }
                }
                else
                {
                    // Items with credentials are added even when their item id is empty; the case
                    // is only logged, and the deferred card resolves the resource on click.
                    string id = item.item_id ?? string.Empty;
                    if (string.IsNullOrEmpty(id))
                    {
                        LogService.Log("影视：" + item.title + "，pikpak返回Id为空：" + cred, nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));
                    }

                    // 根据 source 字段构建云盘图像信息
                    Images.Add(new DeferredCloudImageFileInfo(
                        item.title ?? string.Empty,
                        item.background_image ?? string.Empty,
                        item.tmdb_id ?? string.Empty,
                        item.vote ?? string.Empty,
                        cred,
                        id,
                        (EmMediaType)item.type,
                        item.subtitle ?? string.Empty,
                        item.title ?? string.Empty,
                        (CloudSourceType)(item.source ?? 0)
                    ));
                }
            }
            // The end is reached once the loaded cards cover the server's total. For example, a
            // total of 120 with 50 per page gives 50, 100, then 150 after page 3, and 150 ≥ 120
            // stops further requests. If the total is missing, the lifted comparison is false and
            // paging continues.
            if (Images.Count >= albumsRes?.data?.count)
            {
                _reachedEnd = true; // 到尾了，后续不再触发加载
            }
        }
        else
        {
            // Reached when the response has no list or an empty list without being classed as
            // empty above; a first page goes to the error page, and a later page just returns
            // false.
            LogService.Log("customView.ItemsSource is Empty :" + this.CustomizePageRoot, nameof(CustomizePage), nameof(PrepareScrollPageRequestAsync));

            if (pageIdx == 1)
            {
                // 如果第一页就失败了，跳转到错误页面
                ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList));
            }
            return false;
        }

        return true;

    }

    // 滑鼠滚轮时的消息通知，向下滚动时尝试加载下一页。
    private async void OnMouseWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        // The handler is registered with handledEventsToo, so wheel events the GridView has
        // already handled still arrive. A negative delta means scrolling down, and any such notch
        // while the vertical bar is shown asks for the next page, not only at the bottom.
        if (_horizontalScrollBar != null
            && _horizontalScrollBar.ComputedVerticalScrollBarVisibility == Visibility.Visible
            && e.GetCurrentPoint(_gridView).Properties.MouseWheelDelta < 0)
        {
            // 往下滚动，看看是否需要重新获取页面资源
            if (_reachedEnd || _loadingMore)
            {
                return;
            }
            this.ViewModel.IsLoadingNextPageProgress = true;
            // The next page is always the last received page plus one, so a failed request is
            // repeated with the same index.
            bool ok = await PrepareScrollPageRequestAsync(_fetchPageIdx + 1, PageSize, "滑鼠滚轮时");
            if (ok)
            {
                _fetchPageIdx++; // 只有真实收到响应才推进“已收到的页码”
            }
            _loadingMore = false; // 释放并发保护
            this.ViewModel.IsLoadingNextPageProgress = false;
        }
    }

    /// <summary>
    /// 滚动条发生改变时的回调
    /// </summary>
    private async void OnVerticalScrollBarViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is ScrollViewer scrollViewer)
        {
            // The bottom test compares offset with extent minus viewport. For example, extent 3000
            // and viewport 800 give 2200, so an offset of 2200 or more counts as the bottom.
            double val = scrollViewer.VerticalOffset;
            double viewportHeight = scrollViewer.ViewportHeight;
            double extentHeight = scrollViewer.ExtentHeight;

            // 检查是否滚动到了底部
            if (val >= extentHeight - viewportHeight)
            {
                Console.WriteLine($"Reached bottom. pageIdx={_fetchPageIdx}. VerOff:{val}, extentH-viewH:{extentHeight - viewportHeight}, ViewH:{viewportHeight}, extentH:{extentHeight}");

                // Both the wheel handler and this method pass through the same two flags, so only
                // one page request is in flight at a time.
                if (_reachedEnd || _loadingMore)
                {
                    return;
                }
                this.ViewModel.IsLoadingNextPageProgress = true;
                bool ok = await PrepareScrollPageRequestAsync(_fetchPageIdx + 1, PageSize, "滚动条发生改变时");
                if (ok)
                {
                    _fetchPageIdx++; // 只有真实收到响应才推进“已收到的页码”
                }
                _loadingMore = false; // 释放并发保护
                this.ViewModel.IsLoadingNextPageProgress = false;
            }
        }
    }

    /// <summary>
    /// GridView视图大小发生改变时的回调
    /// </summary>
    private void WindowSizeChangedDebounce()
    {
        // Layout is recomputed only when the actual width differs from the stored one;
        // RefreshItemLayout zeroes the stored width to force this.
        if (_deviceWidth != this.ActualWidth)
        {
            _deviceWidth = this.ActualWidth;

            double paddingWidth = (int)Resources[StaticResourceKeys.CustomizePageHalfItemPaletteSize] + _gridView.Padding.Right + _gridView.Padding.Left;
            double containerHoriOuterMargin = (int)Resources[StaticResourceKeys.CustomizePageItemBaseWidth]
                                            + ((Thickness)Resources[StaticResourceKeys.CustomizePageItemMargin]).Right
                                            + ((Thickness)Resources[StaticResourceKeys.CustomizePageItemMargin]).Left;

            // Cards per row is never below one. For example, a width of 1000, a padding total of
            // 50 and an outer card width of 210 give 950 / 210 ≈ 4.5, truncated to 4.
            int countInRow = (int)Math.Max((_deviceWidth - paddingWidth) / containerHoriOuterMargin, 1);    // 显示行的高度也肯定会变异，得重新算一下，不能直接sender.ItemHeight = 60;

            // Only the margins are subtracted before dividing, so cards stretch to fill the row:
            // 950 − 4 × 10 = 910, giving 227.5 per card with 5 + 5 margins.
            double remainSpace = _deviceWidth - paddingWidth
                                - countInRow * (((Thickness)Resources[StaticResourceKeys.CustomizePageItemMargin]).Right
                                + ((Thickness)Resources[StaticResourceKeys.CustomizePageItemMargin]).Left);
            // 每个卡片的实际宽度 = 扣除边距后的剩余空间按每行数量平均分配
            double itemWidth = remainSpace / countInRow;

            this.ItemSizeWidth = itemWidth;
        }
    }

    public double ItemSizeWidth
    {
        get
        {
            return _itemSizeWidth;
        }
        set
        {
            if (_itemSizeWidth != value)
            {
                // The stored width is capped at the CustomizePageMaxItemWInc resource, while the
                // change test compares the uncapped value.
                _itemSizeWidth = value < (int)Resources[StaticResourceKeys.CustomizePageMaxItemWInc] ? value : (int)Resources[StaticResourceKeys.CustomizePageMaxItemWInc];
                _propertyChangedEventHandler?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                // The image area scales with the card width at the resource aspect and the rest of
                // the card keeps its fixed base height. For example, with base width 200, image
                // height 120 and base height 160, a width of 227.5 gives 227.5 × 120 / 200 + 160 −
                // 120 = 176.5.
                this.ItemSizeHeight = _itemSizeWidth
                    * (int)Resources[StaticResourceKeys.CustomizePageItemImageAspectH]
                    / (int)Resources[StaticResourceKeys.CustomizePageItemBaseWidth]
                    + (int)Resources[StaticResourceKeys.CustomizePageItemBaseHeight]
                    - (int)Resources[StaticResourceKeys.CustomizePageItemImageAspectH];
            }
        }
    }

    public double ItemSizeHeight
    {
        get
        {
            return _itemSizeHeight;
        }
        set
        {
            if (_itemSizeHeight != value)
            {
                _itemSizeHeight = value;
                _propertyChangedEventHandler?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
            }
        }
    }
    // 用户进入默认媒体源库视频资源列表界面
    protected async override void OnNavigatedTo(NavigationEventArgs e)
    {
        // 检查是否需要强制刷新（从登录页面返回时）
        if (GlobalSetting.Instance._bCustomizePageResourceNeedRefresh)
        {
            // The flag is consumed once, and clearing the cards makes the Images.Count check below
            // trigger a fresh fetch.
            GlobalSetting.Instance._bCustomizePageResourceNeedRefresh = false;
            Images.Clear();
        }

        if (e.Parameter is Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.General_albums generalAlbum)
        {
            _generalAlbum = generalAlbum;
            NavigationViewHeaderBehavior.SetHeaderContext(this, generalAlbum.album_name);
            // 避免在媒体库缓存页时重复获取资源
            if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && Images.Count == 0)
            {
                await OnGetVideoList("进入页面时");
            }
        }

        base.OnNavigatedTo(e);
        // Recorded after the fetch, and read later by OnRetryGetVideoList to choose how to
        // navigate back.
        _isFromTvQuery = e.NavigationTransitionInfo != null;
    }

    // 窗口加载时的回调
    private async void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribed first so that the ScrollViewer lookup and handler registration run only
        // once per page instance.
        _gridView.Loaded -= Window_Loaded;

        // The ScrollViewer is part of the GridView template and may not exist yet at load, so the
        // lookup is retried every 100 ms.
        while (_horizontalScrollBar == null)
        {
            _horizontalScrollBar = _gridView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }
        _horizontalScrollBar.ViewChanged += OnVerticalScrollBarViewChanged;
        _horizontalScrollBar.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, OnVisibilityChanged);

        _gridView.AddHandler(PointerWheelChangedEvent, new PointerEventHandler(OnMouseWheelChanged), true);

        // If the horizontal bar is shown at load, the bottom test runs once right away, so a short
        // first page can still pull the next one.
        if (_horizontalScrollBar.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
        {
            OnVerticalScrollBarViewChanged(_horizontalScrollBar, null);
        }
    }

    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs exceptionRoutedEventArgs)
    {
        var selectImage = ((Image)sender).DataContext as Image;
        // The default picture replaces only an image with no source, so a cover that has already
        // loaded is not overwritten.
        if (selectImage != null && selectImage != null && selectImage.Source == null)
        {
            // 由于是延期加载，只能在加载完以后再加载一次默认图片，不能在控件上直接设置默认图片属性
            selectImage.Source = _bitmapImage;
        }
    }

    /// <summary>
    /// ImageEx控件在内容加载完成后移除字符串Tag，实际系统只会加载一次图像。但由于GridView的高性能优化，滑动时不会马上显示控件，而是临近可见的控件上显示占位字符串，影响用户体验
    /// 此处只能把控件缓存起来，当数据准备好后再加载图像
    /// </summary>
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image imageEx)
        {
            if (imageEx.DataContext is Image currImageObj && currImageObj != null)
            {
                // Clearing the tag makes any later thumbnail callback for this control return
                // without assigning a source.
                currImageObj.Source = null;
            }
            imageEx.Tag = null;
        }
    }

    private void OnContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            // A container entering the recycle queue has its source cleared so that a pending
            // image load does not show on the container's next item.
            var imageControl = (args.ItemContainer.ContentTemplateRoot as FrameworkElement)?.FindName(StaticResourceKeys.CustomizePageItemImageName) as Image;
            if (imageControl != null)
            {
                imageControl.Source = null;    // 中断等待操作
            }
            if ((((FrameworkElement?)imageControl)?.DataContext as Image) is Image currImageObj && currImageObj != null && currImageObj.Source == null)
            {
                // 显示默认系统图像，如果后面获取到图像会被覆盖，防止网络图片加载还没有超时出错导致没有默认图显示
                currImageObj.Source = _bitmapImage;
            }
        }

        if (args.Phase == 0)
        {
            // Phase 0 only registers the callback; the cover loads when the container reaches
            // phase 1 in ShowContainerImage, and Handled tells the list that content is managed
            // here.
            args.RegisterUpdateCallback(ShowContainerImage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// 为优化显示性能，当项目即将显示时才进行加载，视频封面即将显示时才会进行获取。
    /// </summary>
    private async void ShowContainerImage(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase != 1)
        {
            return;
        }
        if ((args.ItemContainer.ContentTemplateRoot as FrameworkElement)?.FindName(StaticResourceKeys.CustomizePageItemImageName) is Image imageControl)
        {
            try
            {
                if (args.Item is not ImageFileInfo imageData)
                {
                    return;
                }
                // 由于是异步，内容可能会发生改变，导致回调关系错乱，所以设置一个关键串，记录此关系，为空时可以及时退出
                imageControl.Tag = new string(imageData.ImageName);
                // Links the data item to its current control so that the thumbnail callback can
                // reach it through ImageObj.
                imageData.ImageObj = imageControl;
                if ((((FrameworkElement)imageControl).DataContext as Image) is Image currImageObj && currImageObj != null && currImageObj.Source == null)
                {
                    // 显示默认系统图像，如果后面获取到图像会被覆盖，防止网络图片加载还没有超时出错导致没有默认图显示
                    currImageObj.Source = _bitmapImage;
                }

                // Removing each handler before adding it keeps recycled controls from collecting
                // duplicate subscriptions.
                imageControl.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                imageControl.ImageFailed += ItemImageExceptionRoutedEventHandler;
                imageControl.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                imageControl.ImageOpened += ItemImageOpenedRoutedEventHandler;

                // The callback can run while the control already serves another card, so it checks
                // the tag first and drops the image when the tag is null or names a different
                // card.
                var bitmapImage = await imageData.GetImageThumbnailAsync((img) =>
                {
                    // 获取成功的回调
                    if (((FrameworkElement)imageData.ImageObj).Tag == null)
                    {
                        // 页面界面已经切走
                        return;
                    }
                    if ((string)((FrameworkElement)imageData.ImageObj).Tag != imageData.ImageName)
                    {
                        // 中间发生了请求切换
                        return;
                    }
                    imageData.ImageObj.Source = img;
                });

                // The awaited result is applied only while the control still belongs to this item.
                // The catch below falls back to the default picture.
                if (bitmapImage != null && imageControl.Tag as string == imageData.ImageName)
                {
                    imageControl!.Source = bitmapImage;
                }
            }
            catch (Exception)
            {
                // Any exception while loading leaves the default picture on the control instead of
                // a blank card.
                imageControl.Source = _bitmapImage;
            }
        }
    }

    // 客户端影视列表界面被点击时
    private async void OnItemClick(object sender, ItemClickEventArgs e)
    {
        // The clicked card's runtime type picks the detail page, and the first matching branch
        // wins; a card of no listed type does nothing.
        if (e.ClickedItem is TVSeriesImageFileInfo seriesImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, seriesImageFileInfo, true);
        }
        else if (e.ClickedItem is FilmImageFileInfo filmImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName, filmImageFileInfo, true);
        }
        else if (e.ClickedItem is EmbyImageFileInfo embyImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(EmbyVideoDetailViewModel).FullName, embyImageFileInfo, true);
        }
        else if (e.ClickedItem is JellyfinImageFileInfo jellyfinImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(JellyfinVideoDetailViewModel).FullName, jellyfinImageFileInfo, true);
        }
        else if (e.ClickedItem is FnosImageFileInfo fnosImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FnosVideoDetailViewModel).FullName, fnosImageFileInfo, true);
        }
        else if (e.ClickedItem is ZspaceImageFileInfo zspaceImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(ZspaceVideoDetailViewModel).FullName, zspaceImageFileInfo, true);
        }
        else if (e.ClickedItem is DeferredCloudImageFileInfo cloudImageFileInfo)
        {
            // 云盘卡片需先解析实际资源再跳转
            await DeferredCloudCardResolver.ResolveAndNavigateAsync(this, cloudImageFileInfo);
        }
    }
}
