/*
 * Shows one media-library folder's items as a paged, lazily loaded grid of poster tiles and routes
 * clicks either to a detail page or into a nested list. Navigation supplies a
 * ZspaceItemViewModelRecord, and OnGetItemList resets paging and calls LoadItemList for page 1.
 * Later pages load when the ScrollViewer reaches the bottom, when its vertical bar collapses, or
 * when the wheel turns while nothing can scroll. Every load path shares _pageindex,
 * _isLoadingNextPage and _isAllItemsLoaded: LoadItemList sets the loading flag, each caller clears
 * it, and the page index advances only after a successful load. Tiles load posters in two
 * container phases, with Tag values used to drop results that arrive after a container was
 * recycled.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Behaviors;
using Evtavo.Contracts.ViewModels;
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
using Windows.Foundation;

namespace Evtavo.Views
{
    public sealed partial class ZspaceItemListPage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Set in the constructor, so it refers to the most recently constructed instance of this
        /// page.
        /// </summary>
        public static ZspaceItemListPage Current;

        // 用于持久化上次点击的项目
        private ImageFileInfo _lastClickedItem;

        // 持久化当前页面的宽度和项目尺寸
        private double _currentActualWidth = 0;
        private double _currentItemWidth;
        private double _currentItemHeight;

        /// <summary>
        /// Created on this page's DispatcherQueue in the constructor; used only to debounce
        /// scroll-bar visibility changes.
        /// </summary>
        private readonly DispatcherQueueTimer _imageLoadTimer;

        // 实现INotifyPropertyChanged接口
        public event PropertyChangedEventHandler PropertyChanged;

        // 分页相关字段
        private int _pageindex = 1;
        /// <summary>
        /// Page size sent to the server; page N starts at index (N - 1) * 50, so page 3 requests
        /// items 100 to 149.
        /// </summary>
        private const int _pagesize = 50;

        #region 分页滚动加载相关字段
        /// <summary>
        /// Set once the number of added tiles reaches the server's TotalRecordCount; blocks any
        /// further next-page request until OnGetItemList resets it.
        /// </summary>
        private bool _isAllItemsLoaded;  // 是否已加载全部数据
        private bool _isLoadingNextPage = false; // 是否正在加载下一页
        #endregion

        // 记录分页请求的序号，用于日志
        private int _currentLoadMore = 0;

        // 添加 CancellationTokenSource 字段用于取消获取数据操作
        private CancellationTokenSource? _loadItemListCancellationTokenSource;
        /// <summary>
        /// The last navigation parameter, passed back unchanged by OnRetryGetZspaceItemList so a
        /// retry reopens the same folder.
        /// </summary>
        private object _params;
        /// <summary>
        /// True when the navigation arrived with transition info; FilmItemGridView_ItemClick uses
        /// it to choose how a nested list is opened.
        /// </summary>
        private bool _transitionAnimPlayed;

        public ZspaceItemListViewModel ViewModel { get; }

        // 添加这个字段来保存当前获取项目列表 VM。
        private ZspaceItemViewModelRecord _newVM;

        // 滚动查看器，与滚动行为对应
        private ScrollViewer _scrollViewer;

        // 使用ObservableCollection而不是List
        private readonly ObservableCollection<ImageFileInfo> _images = new ObservableCollection<ImageFileInfo>();
        /// <summary>
        /// Exposes the same collection that LoadItemList fills, so additions appear in the bound
        /// grid as they happen.
        /// </summary>
        public ObservableCollection<ImageFileInfo> Images
        {
            get { return _images; }
        }

        /// <summary>
        /// Placeholder bitmaps shared by every tile; container recycling swaps between them rather
        /// than creating new instances.
        /// </summary>
        private readonly BitmapImage _fileDefaultImageBitmapImage = new(new Uri("ms-appx:///Assets/DefaultImages/icon-file-default.png"));
        private readonly BitmapImage _mediaDefaultImageBitmapImage = new(new Uri("ms-appx:///Assets/DefaultImages/default_movie_poster.png"));
        private readonly BitmapImage _mediaDefaultImageMusicBitmapImage = new(new Uri("ms-appx:///Assets/DefaultImages/default_music_poster.png"));

        // 构造器
        public ZspaceItemListPage()
        {
            // The view model comes from the app's service container; its RefreshPageHandler is how
            // outside code asks this page to reload.
            ViewModel = App.GetService<ZspaceItemListViewModel>();

            ViewModel.RefreshPageHandler += OnRefreshPage;

            // Must run before the resource lookups below, because the item sizes are read from
            // this page's XAML resources.
            this.InitializeComponent();
            Current = this;

            // The resources are cast with (int), so they must be stored as integers or the cast
            // throws.
            _currentItemWidth = (int)this.Resources["FilmGridViewItemImageFixedWidth"];
            _currentItemHeight = (int)this.Resources["BaseFilmGridViewItemHeight"];

            _currentActualWidth = 0;
            _pageindex = 1;
            _isAllItemsLoaded = false;
            _isLoadingNextPage = false;

            // The timer is bound to the UI dispatcher, so the debounced action runs on the UI
            // thread.
            _imageLoadTimer = this.DispatcherQueue.CreateTimer();
        }

        // 添加一个防抖动的方法
        private void DebounceLoadNextPageIfNeeded(DependencyObject sender, DependencyProperty dp)
        {
            // The visibility is read when the change arrives and captured, so the debounced action
            // acts on the most recent value.
            Visibility visibility = (Visibility)sender.GetValue(dp);
            // Each new change restarts the 500 ms wait, so a burst of layout changes produces at
            // most one load check.
            _imageLoadTimer.Debounce(new Action(() =>
            {
                // 滚动条隐藏说明内容不足一屏，尝试加载下一页
                if (visibility == Visibility.Collapsed)
                {
                    // A collapsed bar means the content fits without scrolling, so no ViewChanged
                    // event will come; calling the handler directly lets the bottom check trigger
                    // the next page.
                    ScrollViewer_ViewChanged(sender, null);
                }
            }), TimeSpan.FromMilliseconds(500));
        }

        // 创建用于持久化上次项目的方法
        public void UpdatePersistedItem(ImageFileInfo item)
        {
            _lastClickedItem = item;
        }

        /// <summary>
        /// 重试
        /// </summary>
        /// <param name="sender"></param>
        public void OnRetryGetZspaceItemList(object sender)
        {
            // 当前页面重载
            GlobalSetting.Instance._bZspaceItemListPageResourceNeedRefresh = true;

            // Setting the refresh flag first makes OnNavigatedTo reload instead of keeping the old
            // tiles.
            ShellPage.ShellNavigateToPage(sender, typeof(ZspaceItemListViewModel).FullName, _params, false);
        }

        // 获取NAS影片列表
        public async Task OnGetItemList(string reason = "")
        {
            // 如果正在加载，则不重新加载
            if (_isLoadingNextPage)
            {
                // A page load is already running; starting another would reset _pageindex while
                // that load is still adding items.
                return;
            }

            // 取消之前的 IO 请求（如果我们正在加载）
            _loadItemListCancellationTokenSource?.Cancel();
            // A fresh token for this load; any earlier full reload still running sees its token
            // cancelled and stops at its next check.
            _loadItemListCancellationTokenSource = new CancellationTokenSource();

            // 重置分页状态变量
            _pageindex = 1;
            // Clearing before the request means the grid is empty while page 1 is pending.
            _images.Clear();
            _isAllItemsLoaded = false;
            ViewModel.IsShowLoadingProgress = true;

            // Page 1 is always requested here; _pageindex stays 1 no matter what the result is.
            await LoadItemList(_pageindex, _pagesize, _loadItemListCancellationTokenSource.Token, reason);

            // LoadItemList sets the flag but never clears it, so every caller has to clear it
            // afterwards.
            _isLoadingNextPage = false;

            // Forces FitPageWidth to recompute even when the width has not changed.
            ResetPageWidth();
        }

        // 重新按当前页面宽度计算项目尺寸
        private void ResetPageWidth()
        {
            // Zero never equals a real ActualWidth, so FitPageWidth's change check will pass.
            _currentActualWidth = 0;
            FitPageWidth();
        }

        /// <summary>
        /// Splits the usable width into as many fixed-width columns as fit, then gives each column
        /// an equal share of the width left after margins. For example, with ActualWidth 1000, a
        /// margin sum of 40, no padding, an image width of 200 and margins of 5 on each side:
        /// columns = (int)(960 / 210) = 4, remain = 960 - 4 * 10 = 920, and each item gets 230
        /// before the cap in ItemSizeWidth.
        /// </summary>
        private void FitPageWidth()
        {
            // 为了美观，我们尽可能让显示项目填满页面宽度。允许各个项目之间长宽比大小不一致。
            if (_currentActualWidth != ActualWidth)
            {
                _currentActualWidth = ActualWidth;
                double itemWidthWithMargin = (int)this.Resources["FilmGridViewItemImageFixedWidth"] + ((Thickness)this.Resources["FilmGridViewItemMargin"]).Right + ((Thickness)this.Resources["FilmGridViewItemMargin"]).Left;
                // Math.Max keeps at least one column on very narrow pages, and the (int) cast
                // rounds the fraction down, so 4.57 becomes 4.
                int columns = (int)Math.Max((_currentActualWidth - (int)this.Resources["BaseFilmGridViewItemImageMarginSum"]
                    - this.FilmItemGridView.Padding.Right - this.FilmItemGridView.Padding.Left)
                    / itemWidthWithMargin, 1);

                // itemWidth加上屏幕余量的剩余值，均匀分给每个列的
                double bestTotalWidth = _currentActualWidth - (int)this.Resources["BaseFilmGridViewItemImageMarginSum"] - this.FilmItemGridView.Padding.Right - this.FilmItemGridView.Padding.Left;

                // Removes only the margins; the rest of the width, including the base image width,
                // is shared among the columns.
                double remain = bestTotalWidth - columns * (((Thickness)this.Resources["FilmGridViewItemMargin"]).Right + ((Thickness)this.Resources["FilmGridViewItemMargin"]).Left);
                double perRemain = remain / columns;

                // Goes through the property setter, which caps the value and derives the height.
                ItemSizeWidth = perRemain;
            }
        }

        /// <summary>
        /// Bound by the item template; setting it also recalculates ItemSizeHeight.
        /// </summary>
        public double ItemSizeWidth
        {
            get => _currentItemWidth;
            set
            {
                if (_currentItemWidth != value)
                {
                    // Caps the width at BaseFilmGridViewItemWidth; any smaller value is kept
                    // unchanged.
                    _currentItemWidth = value < (int)this.Resources["BaseFilmGridViewItemWidth"]
                        ? value : (int)this.Resources["BaseFilmGridViewItemWidth"];//第一期选择，我们这里最大值指定一个上限

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                    // Scales the image area by the fixed image aspect ratio, then adds the
                    // constant non-image part of the tile. With width 230, an image of 200 by 300
                    // and a base height of 360, the result is 230 * 300 / 200 + (360 - 300) = 405.
                    ItemSizeHeight = _currentItemWidth * (int)this.Resources["FilmGridViewItemImageFixedHeight"] / (int)this.Resources["FilmGridViewItemImageFixedWidth"]
                        + (int)this.Resources["BaseFilmGridViewItemHeight"] - (int)this.Resources["FilmGridViewItemImageFixedHeight"]; // 确保尾部大小和请求视频截图时宽高比一致
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public double ItemSizeHeight
        {
            get => _currentItemHeight;
            set
            {
                if (_currentItemHeight != value)
                {
                    _currentItemHeight = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
                }
            }
        }

        // 封装加载逻辑到方法中
        private async Task<bool> LoadItemList(int pageindex, int pagesize, CancellationToken? cancellationToken = default, string reason = "")
        {

            // 在方法执行任何操作前检查取消状态
            if (cancellationToken?.IsCancellationRequested == true)
            {
                // Returns before touching any shared state, so a cancelled call leaves
                // _isLoadingNextPage as it was.
                return false; // 操作已取消，直接返回
            }

            // Set before the first await; the scroll and wheel handlers check it so that they do
            // not start overlapping requests.
            _isLoadingNextPage = true;

            // 生成此调用 ID 
            int currentLoadID = ++_currentLoadMore;

            LogService.Log($"发起分页请求({currentLoadID})， 当前分页:{pageindex}，pagesize：{pagesize}， 发起原因:{reason}");

            // Converts the 1-based page number into the server's zero-based start offset.
            int startIndex = (pageindex - 1) * pagesize;
            // Returns both the parsed list and the HTTP status; the list is null on failure, and
            // the status tells an auth failure apart from other errors.
            var (mediaLibraryInfo, httpStatusCode) =
                await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryListWithStatus(_newVM.ZspaceCredentials, _newVM.Item, startIndex, pagesize, false);

            // The fresh network result is passed as the factory, under a key built from the user
            // id and the folder item id; the result is used below only as a fallback.
            var (cachedMediaLibraryInfo, _) =
                await NtHelper.GetMediaLibraryListCached(
                    $"zspace_itemlist_res_{_newVM.ZspaceCredentials.user_id}_{_newVM.Item?.Id}",
                     startIndex, pagesize,
                    () => Task.FromResult(mediaLibraryInfo));

            // 首页请求失败且不是鉴权问题时，使用缓存数据
            if (mediaLibraryInfo == null
                && startIndex == 0
                && httpStatusCode != HttpStatusCode.Unauthorized
                && httpStatusCode != HttpStatusCode.Forbidden
                && cachedMediaLibraryInfo != null)
            {
                // The fallback applies only to the first page and never to 401 or 403, so an
                // expired login still reaches the auth failure page.
                LogService.Log("[ItemList Request Null] 使用缓存数据");
                mediaLibraryInfo = cachedMediaLibraryInfo;
            }

            LogService.Log($"分页请求返回({currentLoadID})， 当前分页:{pageindex}，pagesize：{pagesize}， 发起原因:{reason}，items:{mediaLibraryInfo?.Items?.Count}，total:{mediaLibraryInfo?.TotalRecordCount}，httpStatusCode:{httpStatusCode?.ToString() ?? "null"}");

            // A newer reload may have started while the request was pending; returning here keeps
            // stale results out of the cleared grid.
            if (cancellationToken?.IsCancellationRequested == true)
            {
                return false; // 操作已取消，直接返回
            }

            ViewModel.IsShowLoadingProgress = false;

            // A null result on a later page just returns false, so the caller keeps the same
            // _pageindex and the next scroll retries that page.
            if (mediaLibraryInfo == null)
            {
                // 只有在第一次加载时才跳转错误页
                if (pageindex == 1)
                { 
                    string errorMessage = "[ItemList Request Null] ItemListData: null, httpStatusCode: ";
                    errorMessage += httpStatusCode?.ToString() ?? "null";
                    LogService.Log(errorMessage);

                    // 401 and 403 lead to a re-login page; any other failure leads to the network
                    // error page. Both carry a retry command that reloads this list.
                    if (httpStatusCode == HttpStatusCode.Unauthorized || httpStatusCode == HttpStatusCode.Forbidden)
                    {
                        ZspaceAuthFailureNavParam param = new ZspaceAuthFailureNavParam(NetDiskHelper.ZspaceNetDisk.GetZspaceServerDisplayName(_newVM.ZspaceCredentials), new RelayCommand<object>(OnRetryGetZspaceItemList));
                        ShellPage.ShellNavigateToPage(this, typeof(ZspaceAuthFailureViewModel).FullName, param, false);
                    }
                    else
                    {
                        ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetZspaceItemList), false);
                    }
                }
                return false;
            }


            // 如果没有数据
            if (pageindex == 1
                && mediaLibraryInfo.TotalRecordCount == 0)
            {
                // 清空加载
                _images.Clear();

                // A server total of zero means the folder is genuinely empty, which shows the
                // empty-resource page instead of an error.
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetZspaceItemList), false);

                return false;
            }
            // A positive total but no items on page 1 is treated as a load error; on later pages
            // it only ends this attempt.
            if ((mediaLibraryInfo.Items?.Count ?? 0) == 0)
            {
                // 只有在第一次加载时才跳转错误页
                if (pageindex == 1)
                {
                    ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(OnRetryGetZspaceItemList), false);
                }
                return false;
            }

            // 处理nas不可获取的项目
            mediaLibraryInfo.Items.RemoveAll(emItem =>
                NetDiskHelper.ZspaceNetDisk.IsUnsupportTypeInItemList(emItem));

            // Looked up once per page and shared by every tile built in the loop.
            string userName = await NetDiskHelper.GetNetDiskUserName(NetDiskHelper.ZspaceNetDisk.DriveType, _newVM.ZspaceCredentials.user_id);

            // Each item is checked for cancellation before it is added, so a superseded load stops
            // partway through the page.
            foreach (var item in mediaLibraryInfo.Items)
            {
                if (cancellationToken?.IsCancellationRequested == true)
                {
                    return false; // 操作已取消，直接返回
                }

                ZspaceImageFileInfo? imageFileInfo;
                string subtitle = NetDiskHelper.ZspaceNetDisk.GetZspaceSubtitle(item);
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(item, out uint watchedDuration, out uint totalDuration);
                NtHelperRecord.Base_File_Info base_File_Info = new NtHelperRecord.Base_File_Info
                {
                    drive_path_info = new NtHelperRecord.Drive_Path_Info
                    {
                        drive_type = NetDiskHelper.ZspaceNetDisk.DriveType,
                    },
                    watched_duration = watchedDuration,
                    total_duration = totalDuration,
                    id = item.Id
                };

                string fileName = item.Name;

                var zspaceInfo = new ZspaceRelatedInfo(_newVM.ZspaceCredentials, item, userName);

                // Series episodes are grouped under SeriesId; items without one fall back to their
                // own Id.
                imageFileInfo = new ZspaceImageFileInfo(fileName, 
                    string.Empty,
                    base_File_Info, item.SeriesId ?? item.Id, NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type), subtitle,
                     fileName, userName, zspaceInfo);

                // Added on the UI dispatcher because the collection is bound to the grid.
                await UIDispatcher.EnqueueAsync(() =>
                {
                    Images.Add(imageFileInfo);
                 });

                // ImageUri is set only when a poster URL exists; otherwise the tile keeps its
                // default image.
                string imageUri = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(_newVM.ZspaceCredentials, item, Evtavo.Helpers.EmbyRecord.ImageType.Primary, 342);
                if (!string.IsNullOrEmpty(imageUri))
                {
                    imageFileInfo.ImageUri = new Uri(imageUri);
                }
            }

            // For example, with 120 total records and pages of 50, the count reaches 120 after the
            // third page, provided no items were filtered out as unsupported.
            if (Images.Count >= mediaLibraryInfo.TotalRecordCount)
            {
                _isAllItemsLoaded = true;
            }

            return true;
        }

        // 请求最新数据
        private async void OnRefreshPage()
        {
            // async void because this is a plain event callback; OnGetItemList ignores the request
            // when a load is already running.
            await OnGetItemList(nameof(OnRefreshPage));
        }

        #region OnNavigation

        // 当用户导航到这个页面时调用。
        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            // 需要刷新或当前没有数据时重新加载
            if (GlobalSetting.Instance._bZspaceItemListPageResourceNeedRefresh || Images.Count <= 0)
            {
                // The flag is consumed here, so a later return to this page keeps its tiles unless
                // the flag is set again.
                GlobalSetting.Instance._bZspaceItemListPageResourceNeedRefresh = false;

                // 重置分页相关的变量
                _images.Clear();

                // 这是我们这个list页调用的分页参数,通过e.Parameter初始化参数
                if (e.Parameter is ZspaceItemViewModelRecord zspaceItemVM)
                {
                    // Only a ZspaceItemViewModelRecord parameter starts a load; any other
                    // parameter leaves the grid empty.
                    LoadZspaceItemList(zspaceItemVM);
                }
            }

            base.OnNavigatedTo(e);

            // Stored after the reload check, so the retry and click handlers see this navigation's
            // values.
            _params = e.Parameter;
            // Only its presence is recorded, not which transition it was.
            _transitionAnimPlayed = e.NavigationTransitionInfo != null;
        }
        #endregion

        /// <summary>
        /// Stores the record every later request depends on, sets the header text, then starts the
        /// first-page load.
        /// </summary>
        private async void LoadZspaceItemList(ZspaceItemViewModelRecord zspaceItemVM)
        {
            // LoadItemList reads the credentials and folder item from _newVM, so it has to be set
            // before OnGetItemList runs.
            _newVM = zspaceItemVM;
            // 设置behaivor header文本显示
            NavigationViewHeaderBehavior.SetHeaderContext(this, zspaceItemVM.Name);

            await OnGetItemList(nameof(OnNavigatedTo));
        }

        // 获取项目列表页面的滚动浏览器，以支持滚动加载 [使用loaded避免太提前导致VisualTree中没有此元素]
        private async void FilmItemGridView_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the setup below run only once, even if the grid is loaded
            // again.
            this.FilmItemGridView.Loaded -= FilmItemGridView_Loaded;

            // 查找滚动查看器，找不到时延迟 100 毫秒
            while (_scrollViewer == null)
            {
                // The template may not have built the ScrollViewer yet, so the search repeats
                // every 100 ms until one is found.
                _scrollViewer = this.FilmItemGridView.FindDescendant<ScrollViewer>();
                await Task.Delay(100);
            }

            // 为 ScrollViewer 添加滚动事件处理程序
            _scrollViewer.ViewChanged += ScrollViewer_ViewChanged;
            // Lets the debounced handler react when content growth or shrinkage hides or shows the
            // vertical bar.
            _scrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, new DependencyPropertyChangedCallback(DebounceLoadNextPageIfNeeded));

            // handledEventsToo is true so this handler still runs when the grid has already marked
            // the wheel event handled.
            this.FilmItemGridView.AddHandler(PointerWheelChangedEvent, new PointerEventHandler(GridViewPointerWheelChanged), true);

            // 为了防止视图太大导致首屏也无法铺满，这里先手动检查下能否滚动
            if (_scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
            {
                // Calls the handler directly with null args, because the handler reads only the
                // sender.
                ScrollViewer_ViewChanged(_scrollViewer, null);
            }
        }

        /// <summary>
        /// Phase 0 cleans up recycled containers and defers image loading to phase 1, so scrolling
        /// stays responsive while posters load later.
        /// </summary>
        private void FilmItemGridView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            // A recycled container still shows its previous item's image, so it is cleared here
            // before reuse.
            if(args.InRecycleQueue)
            {
                // The template root is expected to be a FilmGridViewItem; other roots leave
                // itemGridViewItem null and skip the image reset.
                var itemGridViewItem = ((FrameworkElement)args.ItemContainer.ContentTemplateRoot) as FilmGridViewItem;
                Microsoft.UI.Xaml.Controls.Image? clearImage = itemGridViewItem?.FindName("ItemImage") as Microsoft.UI.Xaml.Controls.Image;
                if (clearImage != null)
                {
                    clearImage.Source = null;            // 清除 UI 绑定的图片
                }
                // 2. 恢复默认图
                if (clearImage.DataContext is Microsoft.UI.Xaml.Controls.Image clearCtx
                    && clearCtx != null
                    && clearCtx.Source == null)
                {
                    // Tag is the bool stored in phase 1, choosing the music or movie placeholder
                    // for the layer behind the poster.
                    clearCtx.Source = ((bool)clearCtx.Tag) ?
                        _mediaDefaultImageMusicBitmapImage
                        :
                        _mediaDefaultImageBitmapImage
                            ;
                }
                
                // 3. 清除附加图标
                var extraImage = itemGridViewItem?.FindName("ItemExtraImage") as Microsoft.UI.Xaml.Controls.Image;
                // The extra icon is hidden again so a reused container does not show it for an
                // item that does not use it.
                if (extraImage != null)
                {
                    extraImage.Source = null;
                    extraImage.Visibility = Visibility.Collapsed;
                }
            }
            
            if (args.Phase == 0)
            {
                // Asks the grid to call ContainerContentChanging in a later phase; setting Handled
                // keeps the grid from doing its own default phase handling.
                args.RegisterUpdateCallback(ContainerContentChanging);
                args.Handled = true;
            }
        }

        private async void ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            // Runs the deferred phase registered in FilmItemGridView_ContainerContentChanging.
            if (args.Phase == 1)
            {
                var itemGridViewItem = ((FrameworkElement)args.ItemContainer.ContentTemplateRoot) as FilmGridViewItem;
                Microsoft.UI.Xaml.Controls.Image? image = itemGridViewItem?.FindName("ItemImage") as Microsoft.UI.Xaml.Controls.Image;
                if (image != null && args.Item is ZspaceImageFileInfo imageFileInfo)
                {
                    // IsShouldEnterDetail equal to false selects the music style; true or null
                    // selects the movie style.
                    bool shouldUseMusicDefaultImg = imageFileInfo.ZspaceRelatedInfo?.Item.IsShouldEnterDetail == false;

                    // 作为该视图显示需要，这里记录每一个展示元素的状态
                    var defaultImageBitmapImage = shouldUseMusicDefaultImg ? _mediaDefaultImageMusicBitmapImage : _mediaDefaultImageBitmapImage;
                    var extraImage = itemGridViewItem?.FindName("ItemExtraImage") as Microsoft.UI.Xaml.Controls.Image;

                    // The caption becomes the ownership marker that ObjectImgSetCallback compares
                    // with the item name to reject late results.
                    image.Tag = itemGridViewItem?.Caption.ToString();
                    // Stored on the item so callbacks write to the control currently showing it.
                    imageFileInfo.ImageObj = image;
                    try
                    {
                        if (extraImage != null && extraImage.Visibility != Visibility.Collapsed)
                        {
                            extraImage.Visibility = Visibility.Collapsed;
                        }

                        // 1. 设置默认图片
                        if (image.DataContext is Microsoft.UI.Xaml.Controls.Image ctx)
                        {
                            // The DataContext image is a placeholder layer; its Tag records the
                            // style so phase 0 can restore the right default after recycling.
                            ctx.Tag = shouldUseMusicDefaultImg;
                            ctx.Source = defaultImageBitmapImage;
                        }
                        // Removing before adding keeps a reused container from running the handler
                        // once for every time it was prepared.
                        image.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                        image.ImageOpened += ItemImageOpenedRoutedEventHandler;

                        // Non-series music-style items with no primary image tag have no poster to
                        // fetch, so they show the default and skip the request.
                        if (shouldUseMusicDefaultImg && imageFileInfo.ZspaceRelatedInfo?.Item.Type != "Series" 
                        && string.IsNullOrEmpty(imageFileInfo.ZspaceRelatedInfo?.Item.ImageTags?.Primary))
                        {
                            // 没有海报的项目直接展示默认图标
                            image.Source = _mediaDefaultImageMusicBitmapImage;
                            return;
                        }

                        // Captured by both local handlers so a failure stops the success handler
                        // from showing the extra icon.
                        bool imageFailed = false;
                         
                        // Unsubscribes itself on the first failure and falls back to this tile's
                        // default image.
                        void FailHandler(object s, ExceptionRoutedEventArgs e)
                        {
                            ((Microsoft.UI.Xaml.Controls.Image)s).ImageFailed -= FailHandler;
                            imageFailed = true;
                            ((Microsoft.UI.Xaml.Controls.Image)s).Source = defaultImageBitmapImage;
                        }

                        // Shows the file icon over music-style posters that opened without a
                        // failure.
                        void SuccessHanlder(object s, RoutedEventArgs e)
                        {
                            ((Microsoft.UI.Xaml.Controls.Image)s).ImageOpened -= SuccessHanlder;
                            if (shouldUseMusicDefaultImg && !imageFailed && extraImage != null)
                            {
                                extraImage.Source = _fileDefaultImageBitmapImage;
                                extraImage.Visibility = Visibility.Visible;
                            }
                        }

                        // Handed to GetImageThumbnailAsync and also called with its result. A null
                        // Tag (cleared when an image opens) or a Tag that no longer matches the
                        // item name turns the call into a no-op, so a late or repeated result
                        // never overwrites another item's tile.
                        void ObjectImgSetCallback(BitmapImage targetImage)
                        {
                            if (imageFileInfo.ImageObj.Tag == null)
                            {
                                // 加载过程中，图片项目刷新
                                return;
                            }

                            if ((string)imageFileInfo.ImageObj.Tag != imageFileInfo.ZspaceRelatedInfo.Item.Name)
                            {
                                // 异步加载过程中，图片项目刷新
                                return;
                            }

                            // Writes through ImageObj, the control most recently assigned for this
                            // item in phase 1.
                            imageFileInfo.ImageObj.Source = targetImage;
                            if (shouldUseMusicDefaultImg && extraImage != null)
                            {
                                imageFailed = false;
                                extraImage.Source = _fileDefaultImageBitmapImage;
                                extraImage.Visibility = Visibility.Visible;
                            }
                        }

                        image.ImageFailed  -= FailHandler;
                        image.ImageFailed  += FailHandler;
                        image.ImageOpened -= SuccessHanlder;
                        image.ImageOpened += SuccessHanlder;
                        // The thumbnail request awaits after this point, so the container may be
                        // recycled before the result arrives.
                        Microsoft.UI.Xaml.Controls.Image imageToLoad = image;
                        // 使用 ImageThumbnailCache 异步获取缩略图
                        BitmapImage imageSource = await imageFileInfo.GetImageThumbnailAsync(ObjectImgSetCallback);
                        ObjectImgSetCallback(imageSource);
                    }
                    catch (Exception)
                    {
                        // Any exception while preparing or loading leaves the tile showing its
                        // default image.
                        image.Source = defaultImageBitmapImage;
                    }
                }
            }
        }

        // 处理鼠标滚轮事件
        private async void GridViewPointerWheelChanged(object sender, PointerRoutedEventArgs e)
        {
            // 只有滚动条隐藏（内容不足一屏）时才通过滚轮加载
            if (_scrollViewer == null || _scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Collapsed)
            {
                // A visible bar means ordinary scrolling works and ScrollViewer_ViewChanged
                // handles paging.
                return;
            }

            // 获取滚轮滚动量
            int delta = e.GetCurrentPoint(FilmItemGridView).Properties.MouseWheelDelta;

            // 下滚距离：负数，向下滚动
            if (delta < 0)
            {
                // Same guards as the scroll path, so a wheel turn during a load or after the last
                // page does nothing.
                if (!_isAllItemsLoaded && !_isLoadingNextPage)
                {
                    ViewModel.IsLoadingNextPageProgress = true;

                    // No cancellation token is passed, so a next-page load cannot be cancelled by
                    // a later reload.
                    if (await LoadItemList(_pageindex + 1, _pagesize, default, "GridViewPointerWheelChanged"))
                    { 
                        _pageindex++;
                    }
                    // Cleared even on failure, so the next wheel turn can retry the same page.
                    _isLoadingNextPage = false;

                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }

        // 处理滚动视图变更事件（向下滚动）
        private async void ScrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            // Also called with a null event and a null or non-ScrollViewer sender; anything other
            // than a ScrollViewer is ignored.
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                var verticalOffset = scrollViewer.VerticalOffset;
                var viewportHeight = scrollViewer.ViewportHeight;
                var extentHeight = scrollViewer.ExtentHeight;

                // True at the bottom and also whenever the content is shorter than the viewport.
                // With extent 800 and viewport 600, it triggers at offset 200 or more; with extent
                // 500, it triggers at any offset.
                if (verticalOffset >= (extentHeight - viewportHeight))
                {
                    Console.WriteLine($"OnScrollViewChanged - PageIndex:{_pageindex} -> VerticalOffset:{verticalOffset} >= {extentHeight - viewportHeight} (ViewportHeight:{viewportHeight}, ExtentHeight:{extentHeight})");
                    // 如果接近底部，自动加载下一页
                    if (!_isAllItemsLoaded && !_isLoadingNextPage)
                    {
                        ViewModel.IsLoadingNextPageProgress = true;
                        // _pageindex advances only on success, so a failed page is requested again
                        // on the next trigger.
                        if (await LoadItemList(_pageindex + 1, _pagesize, default, "ScrollViewerViewChanged"))
                        {
                            _pageindex++;
                        }
                        // Cleared here because LoadItemList only sets it.
                        _isLoadingNextPage = false;
                        ViewModel.IsLoadingNextPageProgress = false;
                    }
                }
            }
        }
        /// <summary>
        /// Once the real poster opens, the placeholder layer is cleared and Tag is nulled, so any
        /// later thumbnail callback for this image is ignored.
        /// </summary>
        public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
        {
            Microsoft.UI.Xaml.Controls.Image? image = sender as Microsoft.UI.Xaml.Controls.Image;
            if (image != null)
            {
                Microsoft.UI.Xaml.Controls.Image ctx = image.DataContext as Microsoft.UI.Xaml.Controls.Image;
                if (ctx != null && ctx.Source != null)
                {
                    ctx.Source = null;        // 仅清空绑定容器，不触碰缓存实例
                }
                image.Tag = null;
            }
        }
        /// <summary>
        /// Non-folder items and Video items open the detail page. Folders, and items whose IsFolder
        /// is null, open a nested list of the same page type built from the clicked item.
        /// </summary>
        private async void FilmItemGridView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.ClickedItem is ImageFileInfo)
            {
                // Recorded for every ImageFileInfo, including clicks that then navigate away.
                _lastClickedItem = e.ClickedItem as ImageFileInfo;

                // 为了防止意外问题，这里只能类型转换
                if (e.ClickedItem is ZspaceImageFileInfo imageFileInfo)
                {
                    // 非文件夹或视频类型直接进详情

                    if ((imageFileInfo.ZspaceRelatedInfo?.Item.IsFolder != null
                    && !imageFileInfo.ZspaceRelatedInfo.Item.IsFolder.Value)
                    || imageFileInfo.ZspaceRelatedInfo?.Item.Type == EmbyItemType.Video)
                    {
                        // Navigates with the final flag true, unlike the list and error
                        // navigations, which pass false.
                        ShellPage.ShellNavigateToPage(this, typeof(ZspaceVideoDetailViewModel).FullName, imageFileInfo, true);

                        return;
                    }

                    // 否则进系列集合
                    GlobalSetting.Instance._bZspaceItemListPageResourceNeedRefresh = true;

                    // 存在多个账号时，标题后附加用户名

                    string fileName = imageFileInfo.ImageName;

                    // The user name is appended only when more than one account is stored, so
                    // titles stay unique across accounts.
                    var credList = await NetDiskHelper.GetZspaceCredentialsAsync();
                    if (credList != null && credList.Count > 1)
                    {   
                        fileName = fileName + " " + await NetDiskHelper.GetNetDiskUserName(NetDiskHelper.ZspaceNetDisk.DriveType, _newVM.ZspaceCredentials.user_id);
                    }                    

                    // Uses the clicked item's own credential, together with the item as the new
                    // folder.
                    var newVM = new ZspaceItemViewModelRecord(fileName, imageFileInfo.ZspaceRelatedInfo.Credential, imageFileInfo.ZspaceRelatedInfo.Item);

                    // When this page arrived with transition info, the nested list is wrapped in
                    // SecondaryParam and opened through SecondaryViewModel; otherwise it is opened
                    // directly.
                    if (_transitionAnimPlayed == true)
                    {
                        ShellPage.ShellNavigateToPage(this, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(ZspaceItemListViewModel).FullName, newVM), false);
                    }
                    else
                    {
                        ShellPage.ShellNavigateToPage(this, typeof(ZspaceItemListViewModel).FullName, newVM, false);
                    }
                }
            }
            else
            {
                // Reached only when the clicked item is not an ImageFileInfo.
                LogService.Log("[首页列表] 点击项目出错");
            }
        }
    }
}
