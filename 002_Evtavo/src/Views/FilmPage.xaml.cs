/*
 * Shows a paged grid of film and TV-series posters, fetched through a cached album query and kept
 * in the Images collection. Navigation or a refresh request from the view model resets the paging
 * state and loads page 1 through OnGetVideoList and GetResourceData. That load either fills Images
 * or sends the shell to an error, login or empty-resource page. Later pages load when the scroll
 * viewer reaches the bottom, on a downward wheel turn, or after a debounced change in the vertical
 * scrollbar's visibility. The bIsLoading and bLoadingNextPage flags gate each of these triggers.
 * Item width is recomputed from the page width so columns fill a row, and the item height follows
 * the image's aspect ratio.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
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
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using ShellPage = Evtavo.Views.ShellPage;

namespace Evtavo.Views;

public sealed partial class FilmPage: INotifyPropertyChanged
{
    /// <summary>
    /// Set in the constructor, so it points to the most recently constructed instance.
    /// </summary>
    public static FilmPage Current;
    
    public ObservableCollection<ImageFileInfo> Images { get; } = new();
    
    /// <summary>
    /// Page size passed as the item count of every list request.
    /// </summary>
    private const int ResPageItemsNumber = 50;
    /// <summary>
    /// Width last used for item sizing. CheckIfNeedLoadMoreListView skips work while ActualWidth is
    /// unchanged; setting this to 0 forces a recompute.
    /// </summary>
    private double viewModelWidth = 0;
    private double _itemSizeWidth;
    private double _itemSizeHeight;

    /// <summary>
    /// Debounce timer for scrollbar visibility changes. It is created on the constructing thread's
    /// DispatcherQueue, so the page must be built on the UI thread.
    /// </summary>
    private readonly DispatcherQueueTimer _mVisibilityChangedTimer;
    public event PropertyChangedEventHandler? PropertyChanged = null;
    private readonly BitmapImage errBitmapImage;
    /// <summary>
    /// Last page loaded successfully. Paging requests ask for this value plus 1, and it only
    /// advances when that request returns true.
    /// </summary>
    private int nextEffectivePage = 1;
    /// <summary>
    /// Set by GetResourceData and cleared by its callers after the await, so scroll and wheel
    /// triggers cannot start a second request meanwhile.
    /// </summary>
    private bool bIsLoading = false;
    /// <summary>
    /// Becomes true once Images holds at least the server's total count. It stops further paging
    /// until OnGetVideoList resets it.
    /// </summary>
    private bool bLoadingNextPage = false;

    /// <summary>
    /// Records whether the last navigation here carried transition info; OnRetryGetVideoList uses
    /// it to pick the retry route.
    /// </summary>
    private bool lastCacheSelectedMode;

    /// <summary>
    /// Running request number, used only to pair the request and result log lines.
    /// </summary>
    private int connentOpenCountTest = 0;

    /// <summary>
    /// The grid's inner ScrollViewer. It stays null until contentGridView_Loaded finds it, and the
    /// wheel handler does nothing while it is null.
    /// </summary>
    private ScrollViewer scrollView;

    public FilmViewModel ViewModel { get; }
    
    public FilmPage()
    {
        ViewModel = App.GetService<FilmViewModel>();
        // Subscribed before InitializeComponent, so a refresh raised by the view model reaches
        // this page as soon as it exists.
        ViewModel.RefreshPageHandler += OnRefreshPage;
        this.InitializeComponent();
        Current = this;
        
        // These resources must be boxed ints, because the casts throw on any other type.
        _itemSizeWidth = (int)Resources["ksMultipleImageSizeWidth"];
        _itemSizeHeight = (int)Resources["ksItemHeight"];
        
        viewModelWidth = 0;
        nextEffectivePage = 1;
        bIsLoading = false;
        bLoadingNextPage = false;
        
        errBitmapImage = new();
        // Fallback bitmap shown when a thumbnail fails, loaded from the app's base directory.
        errBitmapImage.UriSource = new Uri(System.IO.Path.Combine(System.AppContext.BaseDirectory, ImageLoaderException.ksGetImageFailedDefaultImage));

        _mVisibilityChangedTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();

    }
    
    
    /// <summary>
    /// Callback for changes to the vertical scrollbar's visibility. It reads the visibility at the
    /// moment of the change. After 150 ms with no newer change, it calls ListView_ViewChanged only
    /// if that value was Visible. Each new change restarts the timer, so only the latest one fires.
    /// </summary>
    private void TimerDebounceTrigger(DependencyObject target, DependencyProperty dp)
    {
        var target_clone = target;
        var visibility_var = (Visibility)target_clone.GetValue(dp);
        _mVisibilityChangedTimer.Debounce(() =>
        {
            // 确认当前应该执行，执行到这儿之前才设置可见性的就不执行
            if (Visibility.Visible == visibility_var)
            {
                // 模仿系统的滑动事件
                this.ListView_ViewChanged(target_clone, null);
            }
        }, TimeSpan.FromMilliseconds(150));
    }

    /// <summary>
    /// Retry command handed to the error pages. Setting the refresh flag makes OnNavigatedTo clear
    /// Images and reload. The method passes itself as the command again so the target page can
    /// retry more than once.
    /// </summary>
    public void OnRetryGetVideoList(object sender)
    {
        GlobalSetting.Instance._bFilmPageResourceNeedRefresh = true;
        if (lastCacheSelectedMode)
        {
            // 如果需要清理缓存则重载视图
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(FilmViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList)));
        }
        else
        {
            ShellPage.ShellNavigateToPage(sender, typeof(FilmViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));
        }
    }
    
    /// <summary>
    /// Ignored while a request is running. Otherwise it resets paging to page 1, empties the grid,
    /// shows the progress indicator and awaits page 1. It then clears the loading flag and forces a
    /// width recompute.
    /// </summary>
    public async Task OnGetVideoList(string reason = "")
    {
        if(bIsLoading == true)
        {
            return;
        }
        nextEffectivePage = 1;
        Images.Clear();
        bLoadingNextPage = false;
        ViewModel.IsShowLoadingProgress = true;

        bool bResult = await GetResourceData(nextEffectivePage, ResPageItemsNumber, reason);
        bIsLoading = false;
        // Resets the cached width so the item size is recomputed for the current layout.
        OnViewSizeChanged();
    }

    private async void OnRefreshPage()
    {
        await OnGetVideoList(reason:"RefreshPage");
    }

    private void OnViewSizeChanged()
    {
        viewModelWidth = 0;
        CheckIfNeedLoadMoreListView();
    }
    
    /// <summary>
    /// Worked example with width 1000, ksItemSpace 20, padding 10+10, image width 200 and margins
    /// 5+5. Usable width is 960 and the slot is 210, so (int)4.57 gives 4 columns. Subtracting 4×10
    /// of margins leaves 920, so each item gets 230. Math.Max keeps at least one column, which also
    /// avoids dividing by zero.
    /// </summary>
    private void CheckIfNeedLoadMoreListView()
    {
        if (viewModelWidth == ActualWidth)
        {
            return;
        }

        viewModelWidth = ActualWidth;

        double totalHorizontalPadding = ActualWidth - (int)Resources["ksItemSpace"] - contentGridView.Padding.Right -
                                        contentGridView.Padding.Left;
        double itemWidthPuls = (int)Resources["ksMultipleImageSizeWidth"] + ((Thickness)Resources["ksItemMarginStyle"]).Right +
                               ((Thickness)Resources["ksItemMarginStyle"]).Left;
        int columnsNumEstimate = (int)Math.Max(totalHorizontalPadding / itemWidthPuls, 1);
        double totalItemIncreMarginWidth = totalHorizontalPadding - columnsNumEstimate * (((Thickness)Resources["ksItemMarginStyle"]).Right + ((Thickness)Resources["ksItemMarginStyle"]).Left);
        ItemSizeWidth = totalItemIncreMarginWidth / columnsNumEstimate;
    }

    /// <summary>
    /// Sets bIsLoading but never clears it; the caller must. It returns true only when the response
    /// carries a non-empty list, whose recognised items are appended to Images. Failures on page 1
    /// navigate the shell away. Failures on later pages just return false, so the same page is
    /// requested on the next trigger.
    /// </summary>
    private async Task<bool> GetResourceData(int page, int count, string reason = "")
    {
        bIsLoading = true;
        int requestIndex = ++connentOpenCountTest;
        LogService.Log($"请求列表：[第{requestIndex}次]：页数：{page}| 最大个数：{count}|描述：{reason}", FilmViewModel.ksLogServiceTag);

        (NtHelperRecord.Albums_RES CacheRes, NtHelperRecord.Albums_RES NetRes) = await NtHelper.Query_AlbumsCached(NtHelperRecord.ksSyncResZone, NtHelperRecord.ksSyncResZone, NtHelperRecord.ksSyncNodeId, page, count);
        // Only page 1 falls back to the cached result when the network result is missing. Later
        // pages with no network result fail.
        if (NetRes == null)
        {
            if (page == 1  && CacheRes != null)
            {
                LogService.Log($"出现网络错误但读取到上一次的访问缓存结果", FilmViewModel.ksLogServiceTag);
                NetRes = CacheRes;
            }
        }
        LogService.Log($"[第{requestIndex}次]：页数：{page}| 最大个数：{count}|描述：{reason}|结果代码：{NetRes?.code} 返回资源个数 {NetRes?.data?.list.Count}", FilmViewModel.ksLogServiceTag);

        // Hidden before any branch, so the spinner is cleared whichever result follows.
        ViewModel.IsShowLoadingProgress = false;
        if (NetRes == null)
        {
            if(page == 1)
            {
                LogService.Log($"Net Connect Error: it's may not login or lossing", FilmViewModel.ksLogServiceTag);
                // 报错->退出到某个页面报错
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));

            }
            return false;
        }
        else if (NetRes?.code == 10011)
        {
            LogService.Log($"ReturnCode_IOSTR_NOT_LOGIN: login dead", FilmViewModel.ksLogServiceTag);
            GlobalSetting.Instance.ExitLoginAccount();

            // 跳转到未登陆视图
            ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName);
            
            return false;
        }
        
        // An empty library is recognised only on page 1, with code 0 and a total count of 0. That
        // case leads to the empty-resource page.
        if (page == 1 && NetRes?.code == 0 && NetRes != null && NetRes.data?.count== 0)
        {
            LogService.Log($"Server got empty resource: begin register.", FilmViewModel.ksLogServiceTag);
            Images.Clear();
            // 空资源
            // 跳转到空视图-注册按键
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));
            
            return false;
        }
        if (NetRes?.data?.list != null && NetRes?.data?.list.Count > 0)
        {
            foreach (var item in NetRes?.data?.list)
            {
                var imageType = item?.type;
                switch (imageType)
                {
                    // Type 2 becomes a film entry and type 3 a TV-series entry. Any other type is
                    // logged and skipped, but the request still counts as successful.
                    case 2:
                        Images.Add(new FilmImageFileInfo(item?.title, item?.background_image, item?.tmdb_id, item?.subtitle, item?.vote, new NtHelperRecord.Base_File_Info()));
                        break;
                    case 3:
                        Images.Add(new TVSeriesImageFileInfo(item.title, item.background_image, item.tmdb_id, item.subtitle, item.vote, new NtHelperRecord.Base_File_Info()));
                        break;
                    default:
                    {
                        LogService.Log($"Server sent the error image info which cannot be translated:{item}", FilmViewModel.ksLogServiceTag);
                    }
                        break;
                }
            }

            // The total count is the server's figure. For example, a count of 120 is reached after
            // pages of 50, 50 and 20, which stops paging. If the count is null, the comparison is
            // false and paging continues.
            if (Images.Count >= NetRes?.data?.count)
            {
                bLoadingNextPage = true;
            }
        }
        else
        {
            LogService.Log($"BNet Error or server got empty resource: {pageRoot}", FilmViewModel.ksLogServiceTag);
            if (page == 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// The event args are unused, so this can also be called by hand with null, as the debounce and
    /// Loaded handlers do.
    /// </summary>
    private async void ListView_ViewChanged(object? sender, ScrollViewerViewChangedEventArgs e)
    {
        var scrollViewer = sender as ScrollViewer;
        if (scrollViewer == null)
        {
            return;
        }

        var verticalOffset = scrollViewer.VerticalOffset;
        var viewportHeight = scrollViewer.ViewportHeight;
        var extentHeight = scrollViewer.ExtentHeight;

        // 当ScrollViewer滚动到底部时触发加载更多的操作
        if (verticalOffset >= (extentHeight - viewportHeight) )
        {
            Console.WriteLine($"[FilmPage到了底端]（下页）:页数nextEffectivePage:" + $"{nextEffectivePage}"+ $"|v垂直scroll:" + $"{verticalOffset}" + "|扩展性height" + $"{extentHeight- viewportHeight}" +
                              "|目前视窗高度height" + $"{viewportHeight}" +"目前整个页面的height" + $"{extentHeight}");

            if (!bLoadingNextPage && !bIsLoading)
            {
                ViewModel.IsLoadingNextPageProgress = true;
                // The page counter advances only on success, so a failed page is requested again
                // on the next bottom hit.
                if ( await GetResourceData(nextEffectivePage + 1, ResPageItemsNumber, "WheelChanged"))
                {
                    nextEffectivePage++;
                }
                // Clears the flag that GetResourceData set, re-enabling paging triggers.
                bIsLoading = false;
                ViewModel.IsLoadingNextPageProgress = false;
            }
        }
    }
    /// <summary>
    /// The setter caps the width at ksMultipleImageSizeWidthLimit and then derives the height. The
    /// image height scales with the width, and the fixed non-image part (ksItemHeight minus image
    /// height) is added on top. For example, with a 200×300 image, an item height of 340 and a
    /// width of 230: 230×300/200 = 345, plus 40, gives 385.
    /// </summary>
    public double ItemSizeWidth
    {
        get => _itemSizeWidth;
        set
        {
            if (_itemSizeWidth != value)
            {
                _itemSizeWidth = value >= (int)Resources["ksMultipleImageSizeWidthLimit"] ? (int)Resources["ksMultipleImageSizeWidthLimit"] : value; 
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                ItemSizeHeight = (_itemSizeWidth * (int)Resources["ksMultipleImageSizeHeight"])/(int)Resources["ksMultipleImageSizeWidth"] + ((int)Resources["ksItemHeight"]) - ((int)Resources["ksMultipleImageSizeHeight"]);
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
    /// Phase 0 of incremental item rendering. A container going to the recycle queue has its image
    /// cleared so it cannot show a stale poster. Phase 0 registers the phase-1 callback that loads
    /// the thumbnail, and marks the event handled.
    /// </summary>
    private void contentGridView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            // 被虚拟化的条目控件
            var gridItem = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
            var imageView = (Image)gridItem?.FindName("ItemImage");
            if (imageView != null)
            {
                imageView.Source = null;
            }
            var story = imageView.DataContext as Image;
            if (story != null && story != null && story.Source == null)
            {
                story.Source = errBitmapImage;
            }

        }

        if (args.Phase == 0)
        {
            // Register callback for next phase
            args.RegisterUpdateCallback(ContentListViewContainerContentChanging);
            args.Handled = true;
        }
    }

    /// <summary>
    /// On a load failure, if the image's DataContext is another Image with no source, that Image is
    /// given the error bitmap.
    /// </summary>
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        var story = ((Image)sender).DataContext as Image;
        if (story != null && story != null && story.Source == null)
        {
            story.Source = errBitmapImage;
        }
    }

    /// <summary>
    /// Once a poster opens, the DataContext image's source is cleared. Tag is also set to null, so
    /// any later thumbnail callback for this control stops at its Tag check.
    /// </summary>
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        Image imageItem = sender as Image;
        if (imageItem != null)
        {
            Image story = imageItem.DataContext as Image;
            if(story != null)
            {
                story.Source = null;
            }
            imageItem.Tag = null;
        }
    }
    
    
    /// <summary>
    /// Phase 1 loads the thumbnail. Tag holds the caption as a marker, and the item keeps a
    /// reference to this Image. The handlers are removed before being added so a reused container
    /// is not subscribed twice. The progress callback writes only while Tag still equals the item's
    /// ImageName. Any exception shows the error bitmap.
    /// </summary>
    private async void ContentListViewContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase == 1)
        {
            var item = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
            var imageView = (Image)item?.FindName("ItemImage");
            if (imageView != null)
            {
                try
                {
                    if (args.Item is ImageFileInfo imageInfo)
                    {
                        imageView.Tag = new string((item.Caption));
                        imageInfo.ImageObj = imageView;
                        Image story = imageView.DataContext as Image;
                        if (story != null && story != null && story.Source == null)
                        {
                            story.Source = errBitmapImage;
                        }
                        imageView.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                        imageView.ImageFailed += ItemImageExceptionRoutedEventHandler;
                        imageView.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                        imageView.ImageOpened += ItemImageOpenedRoutedEventHandler;
                        Image loadItem = imageView;
                        var bitmapImage = await imageInfo.GetImageThumbnailAsync(_ =>
                        {
                           if (imageInfo.ImageObj.Tag == null)
                           {
                               return;
                           }
                           else
                           {
                               if ((string)imageInfo.ImageObj.Tag != imageInfo.ImageName)
                               {
                                   return;
                               }
                           }
                           imageInfo.ImageObj.Source = _;
                        });
                        // The final bitmap goes to the control captured when this phase started,
                        // without the Tag check used by the callback.
                        loadItem.Source = bitmapImage;
                        loadItem = null;
                        
                    }
                }
                catch (Exception)
                {
                    ((Image)imageView).Source = errBitmapImage;  // 出现错误则显示加载错误图标
                }
                imageView = null;
            }
            
        }
    }

    /// <summary>
    /// Unsubscribes first so this runs once. It polls every 100 ms until the template's
    /// ScrollViewer exists, then hooks scrolling, scrollbar visibility and the mouse wheel.
    /// </summary>
    private async void contentGridView_Loaded(object sender, RoutedEventArgs e)
    {
        contentGridView.Loaded -= contentGridView_Loaded;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
        while (scrollView == null)
        {
            scrollView = contentGridView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }
        if(scrollView != null)
        {
            scrollView.ViewChanged += ListView_ViewChanged;
            scrollView.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, TimerDebounceTrigger);
            // Passing true for handledEventsToo means wheel events still arrive after the scroll
            // viewer has handled them.
            contentGridView.AddHandler(PointerWheelChangedEvent, new PointerEventHandler(contentGridView_PointerWheelChanged), true);
            if (scrollView.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                // 手动触发和系统触发的最大唯一区别：只有第一次打开才触发
                ListView_ViewChanged(scrollView, null);
            }

        }
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
    }
    
    /// <summary>
    /// Works only while the vertical scrollbar is visible. A negative wheel delta means scrolling
    /// down and loads the next page even when the view is not at the bottom. Page and flag handling
    /// match ListView_ViewChanged.
    /// </summary>
    private async void contentGridView_PointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        if (scrollView == null)
        {
            return;
        }
        if (scrollView != null && scrollView.ComputedVerticalScrollBarVisibility == Visibility.Visible)
        {

            var delta = e.GetCurrentPoint(contentGridView).Properties.MouseWheelDelta;

            if (delta < 0 && !bLoadingNextPage && !bIsLoading) // 向下滚动
            {
                ViewModel.IsLoadingNextPageProgress = true;
                if (await GetResourceData(nextEffectivePage + 1, ResPageItemsNumber, "PointerWheelChanged"))
                {
                    nextEffectivePage++;
                }
                bIsLoading = false;
                ViewModel.IsLoadingNextPageProgress = false;
            }
        }
    }

    /// <summary>
    /// Opens the detail page for the clicked item. TV series are tested first, and the item object
    /// itself is passed as the navigation parameter.
    /// </summary>
    private void OnClickedGridViewerItem(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is TVSeriesImageFileInfo vSeriesImageInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, vSeriesImageInfo, true);
        }
        else if (e.ClickedItem is FilmImageFileInfo filmImageInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName, filmImageInfo, true);
        }
    }

    /// <summary>
    /// Consumes the refresh flag by clearing Images. It then reloads only when a user is logged in
    /// and the grid is empty, so returning to a filled grid keeps its items and scroll content.
    /// </summary>
    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        if(GlobalSetting.Instance._bFilmPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bFilmPageResourceNeedRefresh = false;
            Images.Clear();
        }
        if (App.GetService<ILocalSettingsService>().IsUerAccountLogged
            && Images.Count == 0)
        {
            await OnGetVideoList(reason:"SelectedViewModel");
        }

        base.OnNavigatedTo(e);
        // Recorded after the load, for use by the next retry.
        lastCacheSelectedMode = e.NavigationTransitionInfo != null;
    }
}
