/*
 * Shows a paged grid of film and TV-series thumbnails fetched from a remote album query, fifty per
 * batch. Navigating in or a view-model refresh calls OnGetVideoList, which resets the list and
 * loads page one through LoadNextBatchData. Reaching the bottom, turning the wheel down, or the
 * vertical scroll bar becoming visible then loads the next page; _bIsLoadingNextPageData and
 * _bNoMoreData keep these triggers from overlapping or running past the end. Depending on the
 * response, LoadNextBatchData also sends the shell to error, empty or logged-out views. Item width
 * follows the page width under a resource maximum, and container callbacks fill thumbnails in a
 * second phase with a placeholder on failure.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Evtavo.Helpers;
using CommunityToolkit.WinUI;
using Evtavo.ViewModels;
using System.Collections.ObjectModel;
using Microsoft.UI.Dispatching;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Contracts.Services;
using Evtavo.Controls;
using Evtavo.Services;
using StringPool = global::Resources.StringPool;

namespace Evtavo.Views;

/*
 * AninePage - Anine页面
 *
 * 职责：
 * - 响应式布局计算（缩略图宽高）
 * - 滚动到底部 / 滚轮向下时分批加载
 * - 加载中指示器显示
 * - 封面加载
 * - 电影/电视剧详情跳转
 */
public sealed partial class AninePage : Microsoft.UI.Xaml.Controls.Page, System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// Points at the most recently constructed page, because the constructor overwrites it each
    /// time.
    /// </summary>
    public static AninePage Current;

    /// <summary>
    /// 获取或设置视频缩略图项的宽度（不超过最大宽度），并据此更新缩略图高度
    /// </summary>
    public double ItemSizeWidth
    {
        get => itemSizeWidth;
        set
        {
            if (itemSizeWidth != value)
            {
                // Clamps to the resource maximum before storing. Height follows from the clamped
                // width: width times the mg value over the me value, plus mF minus mg. At the base
                // width (the me value) the first term equals mg and cancels, so the height is
                // exactly the mF value.
                itemSizeWidth = value < (int)Resources[StringPool.mG()] ? value : (int)Resources[StringPool.mG()];
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                // 获取图片标准高度
                ItemSizeHeight = itemSizeWidth * (int)Resources[StringPool.mg()] / (int)Resources[StringPool.me()] +
                                    (int)Resources[StringPool.mF()] - (int)Resources[StringPool.mg()];
            }
        }
    }

    /// <summary>
    /// 获取或设置视频缩略图项的高度
    /// </summary>
    public double ItemSizeHeight
    {
        get => itemSizeHeight;
        set
        {
            if (itemSizeHeight != value)
            {
                itemSizeHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
            }
        }
    }
    /// <summary>
    /// 获取 Anine页面的视图模型实例
    /// </summary>
    public AnineViewModel ViewModel { get; }

    /// <summary>
    /// Bound to the grid. It is cleared on each full reload and appended to batch by batch, and it
    /// holds only FilmImageFileInfo or TVSeriesImageFileInfo items.
    /// </summary>
    public ObservableCollection<ImageFileInfo> Images { get; } = [];

    public event PropertyChangedEventHandler? PropertyChanged;

    // 已加载的页数（当前页码）
    int allLoadTotalFileCount = 0;
    // 单批次加载策略
    private const int batchCapacity = 50;

    // 缩略图占位及加载失败时使用的默认图片
    private readonly BitmapImage loadingPlaceholder;

    // 加载请求计数器
    int previewCount = 0;

    // 上一次计算布局时的页面宽度
    private double preItemSizeWidth = 0;
    private double itemSizeWidth = 0;
    private double itemSizeHeight = 0;

    // 正在加载下一批次数据
    private bool _bIsLoadingNextPageData;
    // 已无更多数据可加载
    private bool _bNoMoreData;
    // 是否带导航过渡信息进入本页面
    private bool _bIsNavigatedToCurrentViewModel;

    private ScrollViewer? ItemsViewScrollViewer;

    private readonly DispatcherQueueTimer _slideInTimer;

    /// <summary>
    /// The base width and height are written to the backing fields directly, so no PropertyChanged
    /// is raised before the bindings exist. allLoadTotalFileCount starts at 1, which makes the
    /// first scroll-triggered load ask for page 2.
    /// </summary>
    public AninePage()
    {
        ViewModel = App.GetService<AnineViewModel>();
        ViewModel.RefreshPageHandler += this.OnRefreshPage;
        InitializeComponent();
        Current = this;
        itemSizeWidth = (int)Resources[StringPool.me()];
        itemSizeHeight = (int)Resources[StringPool.mF()];

        preItemSizeWidth = 0;
        allLoadTotalFileCount = 1;
        _bNoMoreData = false;
        _bIsLoadingNextPageData = false;
        // 图片加载异常时，显示为默认图[应用程序安装包路径+system下加载默认图片，非用户磁盘路径]
        loadingPlaceholder = new BitmapImage
        {
            UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, "Data\\Tiles\\FileLogo.png"))//从物理磁盘目录加载
        };
        // Created on the UI thread's dispatcher queue, so debounced callbacks run on the UI thread
        // and can touch the scroll viewer and Images.
        _slideInTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    /// <summary>
    /// 视图模型请求刷新页面时，重新获取影片列表
    /// </summary>
    private async void OnRefreshPage()
    {
        // The string argument only reaches LoadNextBatchData's log lines as the caller tag.
        await OnGetVideoList(StringPool.Uz());
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // OnRetryGetVideoList sets this flag before routing away. Clearing Images here drops Count
        // to zero, so the check below reloads the first batch.
        if (GlobalSetting.Instance._bAninePageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bAninePageResourceNeedRefresh = false;
            Images.Clear();
        }

        // 已登录且尚无数据时加载首批数据
        if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && Images.Count == 0)
        {
            await OnGetVideoList(StringPool.ud());
        }

        base.OnNavigatedTo(e);
        // Recorded after any loading; OnRetryGetVideoList reads it later to choose how to navigate
        // back to this page.
        _bIsNavigatedToCurrentViewModel = e.NavigationTransitionInfo != null;
    }

    /// <summary>
    /// 垂直滚动条可见性变化时的处理（防抖 150 毫秒）
    /// 滚动条变为可见时检查是否需要加载下一批数据
    /// </summary>
    /// <param name="sender">依赖对象（ItemsViewScrollViewer）</param>
    /// <param name="dp">发生变化的依赖属性</param>
    private void ItemsViewScrollViewer_VerticalScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        var visibility = (Visibility)sender.GetValue(dp);
        // Each call restarts the timer, so in a burst of visibility changes only the last one, 150
        // ms after it settles, can trigger a load. The null event args are fine because
        // ViewChanged reads only the sender.
        this._slideInTimer.Debounce(() =>
        {
            if (visibility == Visibility.Visible)
            {
                this.ItemsViewScrollViewer_ViewChanged(sender, null);
            }
        }, TimeSpan.FromMilliseconds(150));
    }

    /// <summary>
    /// Handed as a RelayCommand to the network, empty and error views. It marks the page for a
    /// reload and navigates back, either wrapped in a SecondaryParam under SecondaryViewModel or
    /// directly. The same command is passed along so a repeated failure can retry again.
    /// </summary>
    public void OnRetryGetVideoList(object sender)
    {
        // Anine 页面切换到其它视图/子页面的情况下
        GlobalSetting.Instance._bAninePageResourceNeedRefresh = true;
        if (_bIsNavigatedToCurrentViewModel)
        {
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName!, new SecondaryParam(typeof(AnineViewModel).FullName!, new RelayCommand<object>(OnRetryGetVideoList)), false);
        }
        else
        {
            ShellPage.ShellNavigateToPage(sender, typeof(AnineViewModel).FullName!, new RelayCommand<object>(OnRetryGetVideoList), false);
        }
    }

    /// <summary>
    /// 处理获取影片列表请求（当前异步操作全程锁定视图滚动事件触发!）
    /// </summary>
    public async Task OnGetVideoList(string reason = "")
    {
        // 初始化列表加载
        if (_bIsLoadingNextPageData)
            return;
        else
        {
            // 加载状态复位
            allLoadTotalFileCount = 1;
            // A full reload starts from an empty list with the end-of-data flag cleared; the page
            // counter above is reset to 1 to match page one.
            Images.Clear();
            _bNoMoreData = false;

            // 显示加载指示条
            ViewModel.IsShowLoadingProgress = true;

            // 加载首批数据
            await LoadNextBatchData(allLoadTotalFileCount, batchCapacity, reason);
            // LoadNextBatchData sets this flag, and it stays set until the first batch finishes.
            // The counter is not advanced here because page one is already counted as 1.
            _bIsLoadingNextPageData = false;
            // Zeroing the cached width forces a layout pass even when the page width has not
            // changed, except when ActualWidth is itself 0.
            this.ResetItemsLayout();
        }
    }

    /// <summary>
    /// 清除宽度缓存并重新计算缩略图布局
    /// </summary>
    void ResetItemsLayout()
    {
        preItemSizeWidth = 0;
        this.OnUpdateFileConanSizeAndLayout();
    }

    /// <summary>
    /// 根据页面实际宽度计算每行容纳的缩略图数量及缩略图宽度
    /// </summary>
    void OnUpdateFileConanSizeAndLayout()
    {
        // Skips the work when the page width equals the width of the last pass, because resize can
        // call this often.
        if (ActualWidth != preItemSizeWidth)
        {
            // 缓存本次页面宽度，宽度未变时跳过计算
            preItemSizeWidth = ActualWidth;

            // 计算可用区域（减去页面左右边距和内边距）
            double home_image_area_width = ActualWidth - (int)Resources[StringPool.mH()] - FilmsGridView.Padding.Right - FilmsGridView.Padding.Left;

            // 计算单个单行图片+间距宽度
            double temp = (int)Resources[StringPool.me()] +
            ((Microsoft.UI.Xaml.Thickness)Resources[StringPool.mh()]).Right + ((Microsoft.UI.Xaml.Thickness)Resources[StringPool.mh()]).Left;

            // 至少容纳1个磁盘项
            int home_image_pre_line = (int)Math.Max(home_image_area_width / temp, 1);

            // 计算可分配给所有磁盘项的总宽度
            double total_available = home_image_area_width - home_image_pre_line *
            (((Microsoft.UI.Xaml.Thickness)Resources[StringPool.mh()]).Right + ((Microsoft.UI.Xaml.Thickness)Resources[StringPool.mh()]).Left);
            // Spreads the spare space so each row fills the area. Say the area is 1000, the base
            // width 200 and the margins 10 each side: the slot is 220 and 4 items fit. That leaves
            // 1000 - 4*20 = 920, so each item is 230 wide before the maximum applies.
            double tempItemSizeWidth = total_available / home_image_pre_line;

            this.ItemSizeWidth = tempItemSizeWidth;
        }
    }

    /// <summary>
    /// 内部文件缩略图初始加载与元数据获取
    /// </summary>
    /// <param name="nextPageNum">页码</param>
    /// <param name="pageTotalCount">每一批次加载的文件数量</param>
    /// <param name="caller">调用者来源（源码追踪用）</param>
    private async Task<bool> LoadNextBatchData(int nextPageNum, int pageTotalCount, string caller = "")
    {
        // 正在加载下一批次数据
        this._bIsLoadingNextPageData = true;
        // previewCount only grows; it numbers requests so the two log lines of one call can be
        // matched.
        int loadCount = ++previewCount;
        LogService.Log($"Recording::  Its the ${loadCount} times to load AninePage's Video(s)::  NextPageNum = {nextPageNum};  pageTotalCount = {pageTotalCount};  Caller = {caller}");
        // 发起获取 Anine 专辑信息请求
        var (aniners, res) = await NtHelper.Query_AlbumsCached("", "", "", nextPageNum, pageTotalCount);
        // Only for page one, a null second result falls back to the first tuple item, so the first
        // batch can still show when res is missing.
        if (null == res && 1 == nextPageNum && null != aniners)
        {
            LogService.Log($"Anine");
            res = aniners;
        }
        LogService.Log($"Albums Req_Count=={loadCount} times to load AninePage's Video(s)::  NextPageNum = {nextPageNum};  pageTotalCount = {pageTotalCount};  Caller = {caller}  get response code is {res?.code}  album count is {res?.data?.list.Count}");

        // 隐藏初次加载指示条
        ViewModel.IsShowLoadingProgress = false;

        // A null response after page one returns false quietly. The caller then does not advance
        // the page counter, so the next scroll requests the same page again.
        if (null == res)
        {
            // proxy maybe errors
            if (1 == nextPageNum)
            {
                // 首次加载错误，跳转到网络未连接界面
                LogService.Log($"Its the first time to get this AninePage's video list::  However the first batch data loads failed::  Requests will be processed bt the Lack Res View");
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName!, new RelayCommand<object>(OnRetryGetVideoList), false);
            }
            return false;
        }
        else
        {
            // Response code 10011 ends the login and shows the logged-out view; the list is left
            // as it is.
            if (10011 == res?.code)
            {
                // token invalid
                LogService.Log($"Logging out...");
                GlobalSetting.Instance.ExitLoginAccount();
                ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName!, null, false);
                return false;
            }
            // Page one succeeding with a total count of zero means nothing exists remotely. The
            // list is emptied and the empty-resource view gets the retry command.
            if (1 == nextPageNum && 0 == res?.code && res != null && 0 == res.data?.count)
            {
                LogService.Log($"Its the first time to get this AninePage's video list::  Not records found in the remote http service");
                this.Images.Clear();
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName!, new RelayCommand<object>(OnRetryGetVideoList), false);
                return false;
            }
            if (res?.data?.list != null && res.data.list.Count > 0)
            {
                // 构建图片记录缩略图集合
                foreach (var album in res.data.list)
                {
                    var type = album.type;
                    // Type 2 becomes a film item and type 3 a series item. Any other type is
                    // logged and skipped, so a batch can add fewer items than its list holds.
                    if (2 == type)
                    {
                        this.Images.Add(new FilmImageFileInfo(album.title, album.background_image, album.tmdb_id, album.subtitle, album.vote, new Helpers.NtHelperRecord.Base_File_Info()));
                    }
                    else if (3 == type)
                    {
                        this.Images.Add(new TVSeriesImageFileInfo(album.title, album.background_image, album.tmdb_id, album.subtitle, album.vote, new Helpers.NtHelperRecord.Base_File_Info()));
                    }
                    else
                    {
                        LogService.Log($"Album info ${album}");
                    }
                }

                // 本次更新后影片缩略图集合存储的总大小是否超过或等于可提供资源记录数量
                if (this.Images.Count >= res?.data?.count)
                {
                    // 收集当前总影片缩略图集合存储数已经大于或者等于服务端提供的网盘电影资源总数，以此停止后续批量数据加载（当前视图所有网盘电影资源加载完毕）
                    _bNoMoreData = true;
                }

                // True lets the scroll handlers advance the page counter. With a reported count of
                // 120, pages of 50, 50 and 20 bring Images to 120, which sets _bNoMoreData and
                // stops further loads. Skipped album types keep Images below the count.
                return true;
            }
            else
            {
                LogService.Log($"A video list is found empty at the {this.PageRoot}");
                // 加载数据失败，跳转到数据加载失败视图界面
                if (nextPageNum == 1)
                {
                    // An empty list on page one shows the load-error view with the retry command;
                    // on later pages it only returns false.
                    ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName!, new RelayCommand<object>(OnRetryGetVideoList), false);
                }
                return false;
            }
        }
    }

    /// <summary>
    /// GridView 加载完成后查找其内部的 ScrollViewer，并挂接滚动、滚动条可见性及滚轮事件
    /// </summary>
    private async void FilmsGridView_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing first makes the search loop and the handler wiring below run once, even if
        // Loaded fires again.
        FilmsGridView.Loaded -= FilmsGridView_Loaded;
        // Polls every 100 ms until the GridView template has produced its inner ScrollViewer.
        while (ItemsViewScrollViewer == null)
        {
            ItemsViewScrollViewer = FilmsGridView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }

        ItemsViewScrollViewer.ViewChanged += ItemsViewScrollViewer_ViewChanged;
        ItemsViewScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, ItemsViewScrollViewer_VerticalScrollBarVisibilityChanged);
        // Passing true for handledEventsToo delivers wheel events even after the ScrollViewer has
        // marked them handled.
        FilmsGridView.AddHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(ItemsViewScrollViewer_PointerWheelChanged), true);
        if (ItemsViewScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
        {
            ItemsViewScrollViewer_ViewChanged(ItemsViewScrollViewer, null);
        }
    }

    /// <summary>
    /// GridView 项容器内容变化回调处理器
    ///
    /// 1） 项容器进入回收队列时，清理之前关联的图片源
    /// 2） 阶段 0 时注册下一阶段回调，由回调在阶段 1 异步加载缩略图
    /// </summary>
    /// <param name="sender">事件发送者</param>
    /// <param name="args">包含项容器信息和导入阶段的事件参数</param>
    private void FilmsGridView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // A recycled container loses its Source, so it does not show the previous item's thumbnail
        // while it is reused.
        if (args.InRecycleQueue)
        {
            // UI 虚拟化/回收重用：清理被复用容器中的源 UI.Image
            Image usableOrRecycleContainerUI = (((args.ItemContainer as ContentControl)?.ContentTemplateRoot as FilmGridViewItem)?.FindName(StringPool.mI()) as Image);
            if (null != usableOrRecycleContainerUI)
            {
                usableOrRecycleContainerUI.Source = null;
            }

            // 从数据项里取出图片记录对象
            if (((((usableOrRecycleContainerUI as FrameworkElement)?.DataContext as Image)) is Image imageIfo) && imageIfo != null &&
                imageIfo.Source == null)
            {
                imageIfo.Source = this.loadingPlaceholder;
            }
        }

        // Phase 0 registers LoadContainerImage for a later phase and sets Handled, so the
        // thumbnail load does not block the first render of the container.
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(LoadContainerImage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// 阶段 1：为项容器中的缩略图控件异步加载缩略图，异常时使用默认图片
    /// </summary>
    /// <param name="sender">事件发送者</param>
    /// <param name="args">包含项容器信息和导入阶段的事件参数</param>
    private async void LoadContainerImage(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // Only phase 1 does work; no further callback is registered, so there are no later phases.
        if (args.Phase == 1)
        {
            if ((((args.ItemContainer as ContentControl)?.ContentTemplateRoot as FilmGridViewItem) is FilmGridViewItem container_filmsGridViewItem) && null != container_filmsGridViewItem &&	// gets the container content which will be shown
                container_filmsGridViewItem.FindName(StringPool.mI()) is Image container_filmsGridViewItem_UsableOrRecycleContainerUI &&	// get target current container file tile image
                args.Item is ImageFileInfo imageFileInfo)
            {
                // The Tag holds a copy of the caption. The thumbnail callback below compares it
                // with the item's ImageName and ItemImageOpenedRoutedEventHandler clears it, so a
                // late thumbnail is dropped if the control was reused or has already opened an
                // image.
                container_filmsGridViewItem_UsableOrRecycleContainerUI.Tag = new string(container_filmsGridViewItem.Caption);
                // Links the data item to the Image control that currently shows it, which is the
                // control the async callback writes to.
                imageFileInfo.ImageObj = container_filmsGridViewItem_UsableOrRecycleContainerUI;	// for releasing the image object reference when excute recycle
                if (((container_filmsGridViewItem_UsableOrRecycleContainerUI as FrameworkElement)?.DataContext as Image) is Image clientContainer_imageIfo
                    && null != clientContainer_imageIfo && null == clientContainer_imageIfo.Source)	// 从数据项里取出图片记录对象
				{
                    clientContainer_imageIfo.Source = this.loadingPlaceholder;
                }

                // 绑定缩略图控件的加载失败事件
                container_filmsGridViewItem_UsableOrRecycleContainerUI.ImageFailed -= this.ItemImageExceptionRoutedEventHandler;
                // Removing each handler before adding it keeps exactly one subscription per
                // handler, even though containers pass through phase 1 many times.
                container_filmsGridViewItem_UsableOrRecycleContainerUI.ImageFailed += this.ItemImageExceptionRoutedEventHandler;
                container_filmsGridViewItem_UsableOrRecycleContainerUI.ImageOpened -= this.ItemImageOpenedRoutedEventHandler;
                // 绑定打开事件
                container_filmsGridViewItem_UsableOrRecycleContainerUI.ImageOpened += this.ItemImageOpenedRoutedEventHandler;

                try
                {
                    // The callback may assign a thumbnail early, but only while the Tag check
                    // still matches. The awaited result is then set on this control regardless,
                    // and any exception falls back to the placeholder.
                    BitmapImage bitmap_image = await imageFileInfo.GetImageThumbnailAsync((BitmapImage obj) =>
                   {
                   // 控件容器对象是否已经被回收：被回收的Image的'tag'会被Clear
                   if (imageFileInfo.ImageObj.Tag == null)
                           return;

                       // 确保缩略图容器对象不是回收后的控件实例
                   if ((string)imageFileInfo.ImageObj.Tag != imageFileInfo.ImageName)
                           return;

                       // 懒加载图片赋值给容器控件
                   imageFileInfo.ImageObj.Source = obj;
                   });
                    // 图片加入到程序UI图片容器控件中
                    container_filmsGridViewItem_UsableOrRecycleContainerUI.Source = bitmap_image;
                }
                catch (Exception)
                {
                    // use default image
                    container_filmsGridViewItem_UsableOrRecycleContainerUI.Source = this.loadingPlaceholder;
                }
            }
        }
    }

    /// <summary>
    /// 加载异常默认图片处理
    /// </summary>
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        // Subscribed to each thumbnail's ImageFailed in LoadContainerImage.
        if (((sender as Microsoft.UI.Xaml.Controls.Image)?.DataContext as Image) is Image imageIfo && null != imageIfo && null == imageIfo.Source)
        {
            imageIfo.Source = this.loadingPlaceholder;
        }
    }

    /// <summary>
    /// 图片打开后清除容器标记
    /// </summary>
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image image)
        {
            if ((image.DataContext as Image) is Image imageIfo
                && null != imageIfo
            )
            {
                imageIfo.Source = null;
            }

            // With the Tag cleared, later thumbnail callbacks for this control return early until
            // phase 1 sets the Tag again.
            image.Tag = null;
        }
    }

    private void FilmsGridView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Series items go to the TV detail view and film items to the film detail view; clicks on
        // any other item type do nothing.
        if (e.ClickedItem is TVSeriesImageFileInfo TVSeriesImageFileInfo)
        {
            // 电视剧
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName!, TVSeriesImageFileInfo, true);
            return;
        }
        if (e.ClickedItem is FilmImageFileInfo FilmImageFileInfo)
        {
            // 电影
            ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName!, FilmImageFileInfo, true);
            return;
        }
    }

    /// <summary>
    /// 处理ItemsViewScrollViewer的ViewChanged事件，用于检测滚动位置并加载下一页数据
    /// 当滚动到底部且不是加载状态时触发数据加载
    /// </summary>
    /// <param name="sender">事件源，通常是ItemsViewScrollViewer</param>
    /// <param name="e">滚动视图更改事件参数</param>
    private async void ItemsViewScrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is ScrollViewer scrollViewer)
        {
            // The bottom test is offset >= extent - viewport. With extent 3000 and viewport 800,
            // an offset of 2200 or more loads the next page. When the content is shorter than the
            // viewport, the difference is at most 0, so an offset of 0 already counts as the
            // bottom.
            var ScrolledToBottom = scrollViewer.VerticalOffset;
            var offsetHeight = scrollViewer.ViewportHeight;
            var fullHeight = scrollViewer.ExtentHeight;

            // 滚动到底部可自动加载额外文件循环部署
            if (ScrolledToBottom >= (fullHeight - offsetHeight))
            {
                // ScrolledToBottom
                Console.WriteLine($"  nextPageNum = {allLoadTotalFileCount}  offset = {ScrolledToBottom}  fullHeight - offsetHeight = {fullHeight - offsetHeight}  offsetHeight = {offsetHeight} fullHeight = {fullHeight}");
                // LoadNextBatchData sets the loading flag before its first await, so a wheel event
                // or a second ViewChanged arriving during the request returns here.
                if (_bIsLoadingNextPageData || this._bNoMoreData)	// 正在加载下一批次数据 或者 批量加载终止标志位置位
                    return;
                else
                {
                    ViewModel.IsLoadingNextPageProgress = true;

                    // The counter advances only on success, so a failed or empty page is requested
                    // again on the next trigger. The flag is cleared afterwards in either case.
                    if (await LoadNextBatchData(allLoadTotalFileCount + 1, batchCapacity, "wheel滚动触发"))
                    {
                        allLoadTotalFileCount = allLoadTotalFileCount + 1;
                    }
                    _bIsLoadingNextPageData = false;

                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }
    }

    /// <summary>
    /// 处理指针滚轮事件，滚动条可见且滚轮向下滚动时加载下一页数据
    /// </summary>
    /// <param name="sender">触发事件的对象（此方法中未使用）</param>
    /// <param name="e">包含指针事件数据的参数</param>
    private async void ItemsViewScrollViewer_PointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        // Reacts only when the vertical scroll bar is visible and the wheel delta is negative,
        // which is the wheel turned downward. It shares the guard flags and the page counter with
        // ViewChanged, so the two never fetch the same page at once.
        if (this.ItemsViewScrollViewer != null && this.ItemsViewScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible && e.GetCurrentPoint(this.FilmsGridView).Properties.MouseWheelDelta < 0)
        {
            if (_bIsLoadingNextPageData || this._bNoMoreData)	// 正在加载下一批次数据 或者 批量加载终止标志位置位
                return;
            else
            {
                // Shows the next-page indicator for the length of the request; it is hidden again
                // below whether or not the load succeeded.
                ViewModel.IsLoadingNextPageProgress = true;

                if (await LoadNextBatchData(allLoadTotalFileCount + 1, batchCapacity, "wheel滚动触发"))
                {
                    allLoadTotalFileCount = allLoadTotalFileCount + 1;
                }
                _bIsLoadingNextPageData = false;

                ViewModel.IsLoadingNextPageProgress = false;
            }
        }
    }
}
