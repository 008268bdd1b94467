/*
 * Shows a paged grid of albums fetched 50 at a time through NtHelper.Query_AlbumsCached and turned
 * into film or TV series items in Images. OnNavigatedTo starts the first load when the user is
 * logged in and the list is empty. Later pages load when the ScrollViewer reaches the bottom, when
 * the vertical scroll bar collapses, or when the wheel turns down with nothing to scroll.
 * GetImagesByPage sets _isRequestBusying and its callers clear it, so overlapping requests are
 * skipped, and failed first pages send the shell to network, login, empty or error pages with a
 * retry command. Item sizes follow the page width and values kept in the page resources, and
 * thumbnails load per container during phase 1.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Contracts.Services;
using Evtavo.ViewModels;
using Evtavo.Services;

using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Evtavo.Contracts.ViewModels;
using SharpCompress;
using static Evtavo.Helpers.NtHelperRecord;
using StringPool = Resources.StringPool;

namespace Evtavo.Views;

public sealed partial class TVSeriesPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Assigned in the constructor, so it refers to the most recently constructed page.
    /// </summary>
    public static TVSeriesPage Current;

    private readonly ObservableCollection<ImageFileInfo> _Images = new ObservableCollection<ImageFileInfo>();
    public ObservableCollection<ImageFileInfo> Images => _Images;

    /// <summary>
    /// Clamps the width to the maximum held in the resources, then derives the height. Call the
    /// multiplied resource A, the column-width resource B and the default-height resource C: height
    /// = width * A / B + C - A. With A = 150, B = 200 and C = 230, a width of 242 gives 181.5 + 80
    /// = 261.5. A width equal to B gives exactly C.
    /// </summary>
    public double ItemSizeWidth
    {
        get { return _ItemSizeWidth; }
        set 
        { 
            if (_ItemSizeWidth != value)
            {
                _ItemSizeWidth = value < (int)(Resources[MagicKey._75a0b2fe94f3e67d91c688d7f6b81b38]) 
                ? value : (int)(Resources[MagicKey._75a0b2fe94f3e67d91c688d7f6b81b38]);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(MagicKey.E6DAC166131C799053336BC41B111A9A));
                ItemSizeHeight = ((_ItemSizeWidth * (int)Resources[MagicKey._4e08acd9a9229eb8920b7c4d5295f789]) 
                    / (int)Resources[MagicKey._12681db395120b7028df35daae931654])
                    + (int)Resources[MagicKey._7c77a21c8aac261c0360a388054bcb57] 
                    - (int)Resources[MagicKey._4e08acd9a9229eb8920b7c4d5295f789];
            } 
        }
    }
    public double ItemSizeHeight{
        get { return _ItemSizeHeight; }
        // Raises PropertyChanged only when the value really changes.
        set { if (_ItemSizeHeight != value) { _ItemSizeHeight = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(MagicKey.A79E1F8520B9D8B802D2C3EFED4A8006)); } }
    }

    /// <summary>
    /// The constructor seeds both fields straight from the resources, bypassing the clamp and the
    /// change notification.
    /// </summary>
    private double _ItemSizeWidth;
    private double _ItemSizeHeight;
    /// <summary>
    /// Width used by the last UpdateItemSize run; zero forces the next call to recompute.
    /// </summary>
    private double _oldPageActualWidth;
    /// <summary>
    /// Debounces bursts of scroll bar visibility changes into one check.
    /// </summary>
    private readonly DispatcherQueueTimer _scrollBarVisibilityTimer;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// When content no longer fills the viewport the vertical bar collapses and no scrolling can
    /// happen, so the bottom check is run directly to fetch more items.
    /// </summary>
    private void OnVerticalScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        var visibility = (Visibility)sender.GetValue(dp);
        // Only the last change within 150 ms runs, and it runs after the delay rather than
        // immediately.
        _scrollBarVisibilityTimer.Debounce(() =>
        {
            if (visibility == Visibility.Collapsed)
            {
                // Null event args are acceptable here because the handler reads only the
                // ScrollViewer's offsets.
                OnVerticalScrollViewChanged(sender, null);
            }
        }, TimeSpan.FromMilliseconds(150), false);
    }

    /// <summary>
    /// Packs as many fixed-width columns as fit, then widens each so the row fills the usable
    /// width.
    /// </summary>
    private void UpdateItemSize()
    {
        // Skips the work when the width is unchanged since the last run.
        if (_oldPageActualWidth == ActualWidth) { return; }
        _oldPageActualWidth = ActualWidth;
        var usableWidth = ActualWidth 
            - (int)(Resources[MagicKey._29fb501debfaec8eb405252857698c80]) 
            - ItemsView.Padding.Right - ItemsView.Padding.Left;
        var componentSize =
            // Width are considered when after layout calculations 
            (int)(Resources[MagicKey._12681db395120b7028df35daae931654]) 
            // Margin are considered when doing width calculations
            + ((Thickness)Resources[MagicKey.bce520e3a3b37a17729d1c356e963de3]).Right + ((Thickness)Resources[MagicKey.bce520e3a3b37a17729d1c356e963de3]).Left;
        // At least one column, so a page narrower than one item still divides safely.
        var realColumns = (int)Math.Max(usableWidth / componentSize, 1);
        var spacingSize = (realColumns * (((Thickness)Resources[MagicKey.bce520e3a3b37a17729d1c356e963de3]).Right + ((Thickness)Resources[MagicKey.bce520e3a3b37a17729d1c356e963de3]).Left));
        // Example: usable width 1000, column width 200 and margins 4 + 4 give componentSize 208, 4
        // columns, spacing 32 and a new width of (1000 - 32) / 4 = 242.
        var newWidth = (usableWidth - spacingSize) / realColumns;

        ItemSizeWidth = newWidth;
    }

    /// <summary>
    /// Sets the refresh flag so OnNavigatedTo clears the list and reloads. It routes through
    /// SecondaryViewModel when the last navigation carried transition info, and it passes a command
    /// that calls this method again.
    /// </summary>
    public void OnRetryGetVideoList(object sender)
    {
        GlobalSetting.Instance._bTVSeriesPageResourceNeedRefresh = true;
        if (_isTransitionNavigation)
        {
            ShellPage.ShellNavigateToPage(
                sender, typeof(SecondaryViewModel).FullName, 
                new SecondaryParam(typeof(TVSeriesViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList)));
        }
        else
        {
            ShellPage.ShellNavigateToPage(
                sender, typeof(TVSeriesViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList));
        }
    }

    /// <summary>
    /// Restarts paging from page 1 with an empty list. It is ignored while a request is in flight.
    /// </summary>
    public async Task OnGetVideoList(string reason = "")
    {
        if (_isRequestBusying) return;

        _currentPage = 1;
        Images.Clear();
        _bAllFilmsAreLoaded = false;
        ViewModel.IsShowLoadingProgress = true;
        var JsonRet = await GetImagesByPage(_currentPage, _PageSize, reason);
        // GetImagesByPage sets the busy flag but never clears it, so each caller does.
        _isRequestBusying = false;
        // Forces the item size to be recomputed for the fresh list.
        LoadMore();
    }

    public Evtavo.ViewModels.TVSeriesViewModel ViewModel { get; } = 
        App.GetService<Evtavo.ViewModels.TVSeriesViewModel>();

    /// <summary>
    /// Adapter so the view model's RefreshPageHandler can trigger a full reload.
    /// </summary>
    private async void RefreshPage() => await OnGetVideoList("");

    private void LoadMore()
    {
        // Zeroing defeats UpdateItemSize's unchanged-width shortcut.
        _oldPageActualWidth = 0;
        UpdateItemSize();
    }

    /// <summary>
    /// Fetches one page and appends its items. It returns true only when items were added. On page
    /// 1, each failure kind also navigates the shell to a matching view.
    /// </summary>
    async Task<bool> GetImagesByPage(int page, int pageSize, string reason = "")
    {
        _isRequestBusying = true;
        // Numbers each request so start and finish log lines can be paired.
        var RequestTime = ++_RequestVideoTimes;
        LogService.Log($"try download page {RequestTime} with {page} {pageSize} {reason}", MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 110);
        (Albums_RES list, Albums_RES searchList) = await NtHelper.Query_AlbumsCached(
            MagicKey.Query, MagicKey.Query, MagicKey.B1B05EB8A5F2EFB88BC574C111E63844, page, pageSize);
        
        // If search succeeded but returned null/empty, fall back to the cached data (Fix: Home page empty on search fail)
        if (searchList == null && page == 1 && list != null) {
            LogService.Log(MagicKey.FallbackToCache, MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 115);
            searchList = list;
        }

        LogService.Log($"finish download page {RequestTime} with [{page}] [{pageSize}] [{reason}] res_code [{searchList?.code}] has [{searchList?.data?.list.Count}]", MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 118);

        // Cleared before any branch, so every exit leaves the loading indicator off.
        ViewModel.IsShowLoadingProgress = false;

        // Only a first-page failure leaves the page. For later pages the false result keeps
        // _currentPage unchanged, so the next trigger retries the same page.
        if (searchList is null)
        {
            if (page == 1)
            {
                LogService.Log(MagicKey.FilmsPageNetworkIssueCanTRetry, MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 125);
                ShellPage.ShellNavigateToPage(
                    this, typeof(Evtavo.ViewModels.NetWorkUnConnectedViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetVideoList));
            }

            return false;
        }

        // This response code logs the account out and shows the logged-out view without a retry
        // command.
        if (searchList?.code == 10011)
        {
            LogService.Log(MagicKey.NtHelperRetMsgLoginFailedPleaseReLogggin, MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 132);
            GlobalSetting.Instance.ExitLoginAccount();
            ShellPage.ShellNavigateToPage(this,
                typeof(Evtavo.ViewModels.UnLoggedViewModel).FullName,
                null);
            return false;
        }

        // A successful but empty first page is treated as having no content rather than as an
        // error.
        if (page == 1 && searchList?.code == 0 && searchList != null && searchList.data?.count == 0)
        {
            LogService.Log(MagicKey.LackResFinished, MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 139);
            Images.Clear();
            ShellPage.ShellNavigateToPage(
                this, typeof(Evtavo.ViewModels.LackResViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetVideoList));
            return false;
        }

        IList<Albums_RES.AlbumInfo> albums = searchList?.data?.list;
        if (albums?.Count > 0)
        {
            foreach (var album in albums)
            {
                // Type 2 becomes a film item and type 3 a TV series item. Other types are logged
                // and dropped.
                if (album.type == 2)
                {
                    Images.Add(new FilmImageFileInfo(album.title, album.background_image, album.tmdb_id, album.subtitle, album.vote, new Base_File_Info()));
                }
                else if (album.type == 3)
                {
                    Images.Add(new TVSeriesImageFileInfo(album.title, album.background_image, album.tmdb_id, album.subtitle, album.vote, new Base_File_Info()));
                }
                else
                {
                    LogService.Log(MagicKey.AlbumsForFilmsTypeErrors + $":[{album}]", MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 
                        178);
                }
            }

            // Example: a total count of 120 with 50 per page sets the flag after the third page
            // (120 >= 120), which stops all further paging.
            if (Images.Count >= searchList?.data?.count)
            {
                _bAllFilmsAreLoaded = true;
            }
        }
        else
        {
            // An empty list that was not caught above counts as a load error, but only page 1
            // navigates away.
            LogService.Log(MagicKey.TVSeriesPageMightBeDeleted + $":[{PageRoot}]", MagicKey.E823F01ADDCFBCECB9832C7ADC3A66A6, MagicKey.XT, 
                        188);
            if (page == 1)
            {
                ShellPage.ShellNavigateToPage(
                    this, typeof(Evtavo.ViewModels.LoadDataErrorViewModel).FullName, 
                    new RelayCommand<object>(OnRetryGetVideoList));
            }

            return false;

        }
        return true;
    }

    /// <summary>
    /// Placeholder image loaded from a file under the app's base directory in the constructor.
    /// </summary>
    BitmapImage imgblank;
    /// <summary>
    /// On a load failure, gives an Image DataContext the placeholder when it has no source yet.
    /// </summary>
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        if (sender is Image img && img.DataContext is Image contextImage)
        {
            if (contextImage != null && contextImage.Source == null)
            {
                contextImage.Source = imgblank;
            }
        }
    }

    /// <summary>
    /// On a successful load, clears the source of an Image DataContext and the sender's Tag.
    /// </summary>
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image img)
        {
            if (img.DataContext is Image contextImage)
            {
                if (contextImage != null)
                {
                    contextImage.Source = null;
                }
            }
            img.Tag = null;
        }
    }

    /// <summary>
    /// Found in OnLoaded by searching the visual tree under ItemsView.
    /// </summary>
    ScrollViewer? MainScrollViewer = null;
    /// <summary>
    /// Recorded in OnNavigatedTo and read by OnRetryGetVideoList to choose the navigation route.
    /// </summary>
    bool _isTransitionNavigation = false;
    /// <summary>
    /// Last page loaded successfully; it advances only when GetImagesByPage returns true.
    /// </summary>
    int _currentPage = 1;
    private const int _PageSize = 50;
    bool _bAllFilmsAreLoaded = false;
    /// <summary>
    /// Set by GetImagesByPage and cleared by its callers; it blocks overlapping loads.
    /// </summary>
    bool _isRequestBusying = false;
    int _RequestVideoTimes = 0;

    /// <summary>
    /// Loads the next page once the viewport reaches the bottom of the content.
    /// </summary>
    private async void OnVerticalScrollViewChanged(object s, ScrollViewerViewChangedEventArgs e)
    {
        // Debug output to help troubleshoot scroll issues
        if (s is ScrollViewer sv)
        {
            // If the content is shorter than the viewport, extent minus viewport is zero or less,
            // so any offset counts as the bottom.
            var verticalOffset = sv.VerticalOffset;
            var viewportHeight = sv.ViewportHeight;
            var extentHeight = sv.ExtentHeight;

            // Check if we're at the bottom
            if (verticalOffset >= extentHeight - viewportHeight)
            {
                Console.WriteLine($"{MagicKey.Paganating}{_currentPage}{MagicKey.VeditCalLoadMore}{verticalOffset}{MagicKey.CalLoadExtentHeight}{extentHeight - viewportHeight}{MagicKey.CalLoadViewportHeight}{viewportHeight}{MagicKey.CalLoadExtentHeightHadLoaded}{extentHeight}{StringPool.GetString3()}");

                if (!_bAllFilmsAreLoaded && !_isRequestBusying)
                {
                    // load more data
                    ViewModel.IsLoadingNextPageProgress = true;
                    // The page counter moves only on success, so a failed page is requested again
                    // next time.
                    if (await GetImagesByPage(_currentPage + 1, _PageSize, MagicKey.CalLoadCloseAtDetection))
                    {
                        _currentPage += 1;
                    }
                    _isRequestBusying = false;
                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }
    }

    /// <summary>
    /// Clears images in recycled containers and defers thumbnail loading to phase 1 so the first
    /// layout pass stays light.
    /// </summary>
    private void ItemsView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var itemContainer = args.ItemContainer as GridViewItem;
            // The image element is looked up by name inside the FilmGridViewItem template root.
            Image img = (itemContainer?.ContentTemplateRoot as FilmGridViewItem)?.FindName(MagicKey._5e37644e1ff7b779e071cc0da7a824f5) as Image;
            if (img != null) img.Source = null;
            if (img?.DataContext is Microsoft.UI.Xaml.Controls.Image contextImage)
            {
                if (contextImage != null && contextImage.Source == null)
                {
                    contextImage.Source = imgblank;
                }
            }
        }
        if (args.Phase == 0)
        {
            // The callback runs for later phases, and only phase 1 does any work.
            args.RegisterUpdateCallback(async (s, e) =>
            {
                if (e.Phase != 1)
                {
                    return;
                }

                var itemContainer = e.ItemContainer as Microsoft.UI.Xaml.Controls.GridViewItem;
                var img = itemContainer?.ContentTemplateRoot as FilmGridViewItem;
                Image imgtemp = img?.FindName(MagicKey._5e37644e1ff7b779e071cc0da7a824f5) as Image;
                if (imgtemp == null)
                {
                    return;
                }

                try
                {
                    if (e.Item is ImageFileInfo imgInfo)
                    {
                        // Tags the element with the caption. The thumbnail callback later compares
                        // the tag with the item's name to spot a container reused for another
                        // item.
                        imgtemp.Tag = new string(img.Caption);

                        // Links the data item to its current element so the callback can reach it.
                        imgInfo.ImageObj = imgtemp;

                        if (imgtemp.DataContext is Microsoft.UI.Xaml.Controls.Image contextImage)
                        {
                            if (contextImage != null && contextImage.Source == null)
                            {
                                contextImage.Source = imgblank;
                            }
                        }
                        // Removing before adding keeps one subscription per handler even when a
                        // container is prepared many times.
                        imgtemp.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                        imgtemp.ImageFailed += ItemImageExceptionRoutedEventHandler;
                        imgtemp.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                        imgtemp.ImageOpened += ItemImageOpenedRoutedEventHandler;
                        // The callback may deliver the thumbnail on its own, and it applies it
                        // only while the tag still matches this item.
                        BitmapImage thumbnail = await imgInfo.GetImageThumbnailAsync(
                            (thumbnail) =>
                            {
                                if (imgInfo.ImageObj.Tag == null
                                    || (string)imgInfo.ImageObj.Tag != imgInfo.ImageName)
                                {
                                    return;
                                }

                                imgInfo.ImageObj.Source = thumbnail;
                            });
                        // After the await, the container may hold a different item, so the result
                        // is applied only if it still shows this one.
                        if (ReferenceEquals(itemContainer?.Content, imgInfo))
                        {
                            imgtemp.Source = thumbnail;
                        }
                    }
                }
                catch (Exception ez)
                {
                    // Any failure during loading shows the placeholder instead.
                    imgtemp.Source = imgblank;
                }
            });

            // Mark the event as handled for this phase.
            args.Handled = true;
        }
    }

    /// <summary>
    /// Opens the detail view matching the clicked item's type.
    /// </summary>
    private void ItemsView_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is TVSeriesImageFileInfo tvSeries)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, tvSeries, true);
        }
        else if (e.ClickedItem is FilmImageFileInfo film)
        {
            ShellPage.ShellNavigateToPage(
                this, typeof(FilmVideoDetailViewModel).FullName, film, true);
        }
    }

    /// <summary>
    /// Lets the mouse wheel request more items when the list has no vertical scroll bar and cannot
    /// scroll.
    /// </summary>
    private async void OnItemsView_PointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        if (MainScrollViewer != null)
        {
            if (MainScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
            {
                // Positive or zero delta means wheeling up, which is ignored; only downward
                // wheeling loads.
                var pp = e.GetCurrentPoint(ItemsView).Properties;
                var mousedelta = pp.MouseWheelDelta;

                // check wheel forward or not
                if (mousedelta >= 0)
                { }
                else
                {
                    // Skipped when everything is loaded or a request is already running.
                    if (_bAllFilmsAreLoaded || _isRequestBusying)
                    { }
                    else
                    {
                        // load more data
                        ViewModel.IsLoadingNextPageProgress = true;
                        if (await GetImagesByPage(_currentPage + 1, _PageSize, MagicKey.BdSrcollToEnd))
                        {
                            _currentPage += 1;
                        }
                        _isRequestBusying = false;
                        ViewModel.IsLoadingNextPageProgress = false;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Runs once: it unsubscribes itself, then hooks the scroll events that drive paging.
    /// </summary>
    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        this.ItemsView.Loaded -= this.OnLoaded;

        // below visual tree not ready yet, must await next frame,so we wait 100ms
        while(MainScrollViewer is null) {
            // The ScrollViewer may not exist yet, so this polls every 100 ms until it appears.
            this.MainScrollViewer = ItemsView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }

        MainScrollViewer.ViewChanged += OnVerticalScrollViewChanged;
        MainScrollViewer.RegisterPropertyChangedCallback(
            ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, OnVerticalScrollBarVisibilityChanged);

        // The flag makes this fire even after the ScrollViewer marks wheel events handled.
        ItemsView.AddHandler(UIElement.PointerWheelChangedEvent,
            new PointerEventHandler(this.OnItemsView_PointerWheelChanged), handledEventsToo: true);

        // Runs the bottom check once at startup, so content that already fits can trigger the next
        // page.
        if (MainScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
        { OnVerticalScrollViewChanged(MainScrollViewer, null); }
    }

    /// <summary>
    /// Hooks the view model's refresh request and seeds sizes, paging state, the placeholder and
    /// the timer.
    /// </summary>
    public TVSeriesPage()
    {
        // Subscribed before InitializeComponent, so a refresh raised during setup already reaches
        // this page.
        ViewModel.RefreshPageHandler += RefreshPage;
        InitializeComponent();
        Current = this;
        _ItemSizeWidth = (int)(Resources[MagicKey._12681db395120b7028df35daae931654]);
        _ItemSizeHeight = (int)(Resources[MagicKey._7c77a21c8aac261c0360a388054bcb57]);
        _oldPageActualWidth = 0;
        _currentPage = 1;
        _bAllFilmsAreLoaded = false;
        _isRequestBusying = false;

        imgblank = new BitmapImage();
        imgblank.UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, MagicKey._744bee5b2483ab3ec55d47e0f6592876));
        // The timer runs on the creating thread's dispatcher queue, so debounced actions run on
        // the UI thread.
        _scrollBarVisibilityTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    /// <summary>
    /// Honours a pending refresh request, then loads data when the user is logged in and the list
    /// is empty.
    /// </summary>
    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        if (GlobalSetting.Instance._bTVSeriesPageResourceNeedRefresh == true)
        {
            GlobalSetting.Instance._bTVSeriesPageResourceNeedRefresh = false;
            // The flag is reset before clearing, so one request causes exactly one reload.
            Images.Clear();
        }
        
        if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && Images.Count == 0)
        {
            await OnGetVideoList(MagicKey.TVSeriesPageOnNavigatedToWithoutDataReLoad);
        }
        base.OnNavigatedTo(e);
        // Recorded after the load, so OnRetryGetVideoList reuses the route of this navigation.
        _isTransitionNavigation = e.NavigationTransitionInfo != null;
    }
}
