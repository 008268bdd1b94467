/*
 * Shows the items of one album, passed in as the navigation parameter, in a grid that loads them
 * from the server in pages of 50 and appends the next page when the user reaches the bottom by
 * scrolling, or by turning the wheel while no vertical scrollbar is shown. OnNavigatedTo stores
 * the album and calls OnGetVideoList, which resets paging and calls FetchPage; FetchPage fills the
 * shared Images collection and sets the _bapicalling and _breachedend flags that gate later
 * fetches, and each caller clears _bapicalling after awaiting it. When page 1 fails or is empty,
 * the shell navigates to an error page that carries OnRetryGetVideoList as its retry command. Item
 * width is recomputed from the page width and layout resources, and height is derived from it,
 * with both raised through PropertyChanged. Thumbnails load lazily in container phase 1, and the
 * bitmap from video-redv5.jpg is used when an image fails.
 */
using System.Collections.ObjectModel;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Windows.UI;
using WinUIEx;
using Evtavo.Behaviors;
using Evtavo.Contracts.ViewModels;
using Evtavo.Contracts.Services;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml.Controls.Primitives;

using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.UI;
using System.ComponentModel;
using System.Linq;

#nullable enable

namespace Evtavo.Views;

public sealed partial class FavoritePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Set in the constructor, so it holds the most recently constructed page; each new instance
    /// overwrites it.
    /// </summary>
    public static FavoritePage? Current;
    public ObservableCollection<ImageFileInfo> Images => _images;

    /// <summary>
    /// Cleared on a full reload or a refresh flag, and appended to by FetchPage; the grid binds to
    /// it through Images.
    /// </summary>
    private readonly ObservableCollection<ImageFileInfo> _images = new ObservableCollection<ImageFileInfo>();

    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    public FavoriteViewModel ViewModel { get; }

    /// <summary>
    /// Page width used at the last item-size computation; setting it to zero forces the next check
    /// to recompute.
    /// </summary>
    private double _lastpagewidth;
    private double _itemsizewidth;
    private double _itemsizeheight;

    /// <summary>
    /// Debounces the scrollbar-visibility callback so that a burst of layout changes runs the
    /// bottom check once.
    /// </summary>
    private readonly DispatcherQueueTimer ChangeRadiusCornerTimer;

    /// <summary>
    /// Fallback bitmap assigned to an image whose source is still null, or whose thumbnail load
    /// throws or fails.
    /// </summary>
    private readonly BitmapImage _nodefoimageredvalue;
    /// <summary>
    /// Last page appended to Images; it advances only after FetchPage returns true, so a failed
    /// page is requested again next time.
    /// </summary>
    private int _currentpage;
    private const int _defaultpagesize = 50;
    /// <summary>
    /// Set once Images.Count reaches the server's total count; it blocks further page requests
    /// until OnGetVideoList resets it.
    /// </summary>
    private bool _breachedend;
    /// <summary>
    /// Set by FetchPage when it starts, but cleared only by its callers after the await, so every
    /// caller must reset it itself.
    /// </summary>
    private bool _bapicalling;
    /// <summary>
    /// Incremented on each fetch and used only to tag log lines, so the log shows which request a
    /// result belongs to.
    /// </summary>
    private int _fetchgeneration;
    /// <summary>
    /// Whether the last navigation here carried transition info; OnRetryGetVideoList uses it to
    /// pick the route back.
    /// </summary>
    private bool _bNavigateToPageAnimationRun;
    /// <summary>
    /// Taken from the navigation parameter; FetchPage dereferences it with "!", so it must be set
    /// before any fetch runs.
    /// </summary>
    private Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.General_albums? _albuminfo;
    /// <summary>
    /// Found by polling in ScrollViewersLoaded; it stays null until the GridView template has
    /// produced its ScrollViewer.
    /// </summary>
    private ScrollViewer? _scrollviewer;

    public FavoritePage()
    {
        ViewModel = App.GetService<FavoriteViewModel>();

        ViewModel.RefreshPageHandler += OnRefreshPage;
        InitializeComponent();
        Current = this;

        // The resources are unboxed as int, so they must be stored as integers or the cast throws.
        _itemsizewidth = (int)Resources["FilmGridViewItemWidth"];
        _itemsizeheight = (int)Resources["FilmGridViewItemHeight"];

        _lastpagewidth = 0;
        _currentpage = 1;
        _breachedend = false;
        _bapicalling = false;

        _nodefoimageredvalue = new BitmapImage();
        _nodefoimageredvalue.UriSource = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "Assets/Images/video-redv5.jpg"));

        // GetForCurrentThread needs a dispatcher on the calling thread, so the page has to be
        // built on the UI thread.
        ChangeRadiusCornerTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    /// <summary>
    /// Callback for changes to ComputedVerticalScrollBarVisibility. It reads the visibility when
    /// the callback fires and, after a 150 ms debounce, runs the bottom check with null args if the
    /// scrollbar is collapsed. Content that does not fill the view can then load another page
    /// without any scrolling.
    /// </summary>
    private void ItemsScrollViewViewChanged(DependencyObject d, DependencyProperty dp)
    {
        Visibility oldValue = (Visibility)d.GetValue(dp);

        ChangeRadiusCornerTimer.Debounce(() =>
        {
            if (oldValue == Visibility.Collapsed)
            {
                OnScrollViewerViewChanged(d, null);
            }
        }, TimeSpan.FromMilliseconds(150));
    }

    #region 向服务器接口发出数据获取请求
    /// <summary>
    /// Retry command handed to the error pages. It sets the refresh flag so that OnNavigatedTo
    /// clears the list, then navigates back, wrapped in SecondaryViewModel when the earlier arrival
    /// had a transition. It passes itself again as the retry command for any later failure.
    /// </summary>
    public void OnRetryGetVideoList(object sender)
    {
        GlobalSetting.Instance._bFavoritePageResourceNeedRefresh = true;

        if (_bNavigateToPageAnimationRun)
        {
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName!, new SecondaryParam(typeof(FavoriteViewModel).FullName!, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList)));
        }
        else
        {
            ShellPage.ShellNavigateToPage(sender, typeof(FavoriteViewModel).FullName!, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));
        }
    }

    /// <summary>
    /// async void because it subscribes to ViewModel.RefreshPageHandler; exceptions from the reload
    /// are not observed by the caller.
    /// </summary>
    private async void OnRefreshPage()
    {
        await OnGetVideoList(nameof(OnRefreshPage));
    }

    /// <summary>
    /// Full reload: it returns at once while a fetch is in flight, which works because FetchPage
    /// sets _bapicalling before its first await. It then resets paging to page 1, empties the list,
    /// shows the loading indicator and fetches, and afterwards clears the busy flag and forces an
    /// item-size recompute.
    /// </summary>
    public async Task OnGetVideoList(string reason = "")
    {
        if (_bapicalling)
        {
            return;
        }

        _currentpage = 1;
        Images.Clear();
        _breachedend = false;
        ViewModel.IsShowLoadingProgress = true;

        await FetchPage(_currentpage, _defaultpagesize, reason);

        _bapicalling = false;
        ResetItemSize();

        return;
    }

    private void ResetItemSize()
    {
        // A positive ActualWidth never equals zero, so the call below always recomputes.
        _lastpagewidth = 0;
        ScrollViewerViewChanged();
    }

    /// <summary>
    /// Fits as many columns as the usable width allows and spreads the leftover width across them.
    /// For example, with width 1000, a scrollbar of 16, padding of 12 on each side, item width 200
    /// and margins of 4 and 4: usable width is 960, the slot is 208, so there are 4 columns, and
    /// each gets (960 - 4*8) / 4 = 232. It skips the work when the width has not changed since the
    /// last run.
    /// </summary>
    private void ScrollViewerViewChanged()
    {
        if (_lastpagewidth != this.ActualWidth)
        {
            _lastpagewidth = this.ActualWidth;
            double realwidth = this.ActualWidth - (int)Resources["FilmGridViewScrollBarWindidth"] - ((Microsoft.UI.Xaml.Controls.Control)Images_GridView).Padding.Right - ((Microsoft.UI.Xaml.Controls.Control)Images_GridView).Padding.Left;
            double itemsizewidth = (int)Resources["FilmGridViewItemWidth"] + ((Thickness)Resources["FilmGridViewItemMargin"]).Right + ((Thickness)Resources["FilmGridViewItemMargin"]).Left;
            // The cast truncates to whole columns, and Math.Max keeps at least one so the division
            // below never has a zero divisor.
            int maxitemsizecount = (int)Math.Max(realwidth / itemsizewidth, 1);

            double realitemsizewidth = realwidth - (maxitemsizecount * (((Thickness)Resources["FilmGridViewItemMargin"]).Right + ((Thickness)Resources["FilmGridViewItemMargin"]).Left));
            double realitemsizewidth_per = realitemsizewidth / maxitemsizecount;

            ItemSizeWidth = realitemsizewidth_per;
        }
    }

    /// <summary>
    /// Requests one page for the current album and appends its items to Images. It returns true
    /// only when at least one list entry was processed. On page 1 it navigates to an error, empty
    /// or login page when the data is missing, empty, or rejected with code 10011; later pages that
    /// fail only return false.
    /// </summary>
    private async Task<bool> FetchPage(int page, int pageSize, string reason = "")
    {
        _bapicalling = true;
        int generation = ++_fetchgeneration;
        LogService.Log($"[FetchPage] gen={generation} page={page} pageSize={pageSize} reason={reason}", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 113);

        var result = await NtHelper.Query_AlbumsCached(_albuminfo!.album_type, _albuminfo.album_id, _albuminfo.album_type, page, pageSize);

        var data = result.Item2;

        // fallback
        if (data == null)
        {
            // The cached result replaces a missing fresh one only for page 1; a later page with no
            // fresh data falls into the null branch below and returns false.
            if (page == 1 && result.Item1 != null)
            {
                LogService.Log("Lack network ? fallback to cached data", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 118);
                data = result.Item1;
            }
        }

        LogService.Log($"[FetchPage] gen={generation} page={page} pageSize={pageSize} reason={reason} code={data?.code} listCount={data?.data?.list?.Count}", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 121);

        // Hidden before the result checks so that the indicator is off on every return path.
        ViewModel.IsShowLoadingProgress = false;

        if (data is null)
        {
            // Only a first-page failure leaves the page; on later pages the loaded items stay and
            // _currentpage does not advance, so the next bottom hit asks for the same page again.
            if (page == 1) 
            {
                LogService.Log("[FetchPage] Result is null", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 128);
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName!, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));
            }

            return false;
        }
        // Response code 10011 logs the account out and shows the logged-out page.
        if (data?.code == 10011)
        {
            LogService.Log("[FetchPage] TokenExpired", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 135);
            GlobalSetting.Instance.ExitLoginAccount();
            ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName!);

            return false;
        }
        // A successful first page with a total count of zero empties the list and shows the
        // no-resource page.
        if (page == 1 && data?.code == 0 && data?.data?.count == 0)
        {
            LogService.Log("[FetchPage] RemoteDataCountErr", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 142);
            Images.Clear();
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName!, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));

            return false;
        }

        var list = data?.data?.list;
        if (list != null && list.Count > 0)
        {
            foreach (var i in list!)
            {
                string credentialsId = i.credentials_id;
                // Entries without a credentials id are built by type: 2 becomes a film item, 3
                // becomes a series item, and any other type is logged and not added.
                if (string.IsNullOrEmpty(credentialsId))
                {
                    switch (i.type)
                    {
                        case 2:
                            Images.Add(new FilmImageFileInfo(i.title ?? string.Empty, i.background_image ?? string.Empty, i.tmdb_id ?? string.Empty, i.subtitle ?? string.Empty, i.vote ?? string.Empty, i.files?.FirstOrDefault() ?? new Evtavo.Helpers.NtHelperRecord.Base_File_Info()));
                            break;
                        case 3:
                            Images.Add(new TVSeriesImageFileInfo(i.title ?? string.Empty, i.background_image ?? string.Empty, i.tmdb_id ?? string.Empty, i.subtitle ?? string.Empty, i.vote ?? string.Empty, i.files?.FirstOrDefault() ?? new Evtavo.Helpers.NtHelperRecord.Base_File_Info()));
                            break;
                        default:
                            LogService.Log($"未知的视频类型 {i.type}", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 184);
                            break;
                    }
                }
                else
                {
                    // An entry with a credentials id becomes a deferred item that is resolved only
                    // on click; a missing item id is logged, but the item is still added with an
                    // empty id.
                    var itemId = i.item_id ?? string.Empty;
                    if (string.IsNullOrEmpty(itemId))
                    {
                        LogService.Log($"EmbyVideo: {i.title} MissItemId {credentialsId}", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 195);
                    }
                    Images.Add(new DeferredCloudImageFileInfo(
                        i.title ?? string.Empty, i.background_image ?? string.Empty,
                        i.tmdb_id ?? string.Empty, i.vote ?? string.Empty,
                        credentialsId, itemId, (EmMediaType)i.type,
                        i.subtitle ?? string.Empty, i.title ?? string.Empty,
                        (CloudSourceType)i.source.GetValueOrDefault()));
                }
            }

            // Compares against a nullable count, so a null count never ends paging. For example,
            // with a count of 120 and pages of 50, all items added makes Images hold 120 after
            // page 3, which sets the flag.
            if (Images.Count >= data?.data?.count)
            {
                _breachedend = true;
            }
        }
        else
        {
            // A response with no list entries: page 1 shows the load-error page, and any page
            // returns false so _currentpage stays where it was.
            LogService.Log($"cnt {RootPage}", LogCategories.CodeInfo, LogLevels.Debug, lineNumber: 219);                
            if (page == 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName!, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetVideoList));                    
            }

            return false;
        }

        return true;
    }

    #endregion

    #region UI事件处理

    /// <summary>
    /// Bound width of each grid item; the setter caps it at FilmGridViewItemMaxWidth and then
    /// derives the height.
    /// </summary>
    public double ItemSizeWidth
    {
        get => _itemsizewidth;

        set
        {
            if (_itemsizewidth != value)
            {
                _itemsizewidth = value < (int)Resources["FilmGridViewItemMaxWidth"] ? value : (int)Resources["FilmGridViewItemMaxWidth"];

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ItemSizeWidth"));

                // The height grows by FilmGridViewItemHeightZoomRatio for each
                // FilmGridViewItemWidth of width. At the base width, w*Z/W - Z cancels, so the
                // height equals FilmGridViewItemHeight. The double multiply comes first, so
                // nothing is truncated.
                ItemSizeHeight = (_itemsizewidth * (int)Resources["FilmGridViewItemHeightZoomRatio"] / (int)Resources["FilmGridViewItemWidth"]) + (int)Resources["FilmGridViewItemHeight"] - (int)Resources["FilmGridViewItemHeightZoomRatio"];
            }
        }
    }
    public double ItemSizeHeight
    {
        get => _itemsizeheight;

        set
        {
            if (_itemsizeheight != value)
            {
                _itemsizeheight = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ItemSizeHeight"));

            }
        }
    }

    /// <summary>
    /// Loads the next page when the offset reaches the bottom. When the content is shorter than the
    /// viewport, extent minus viewport is at most zero, so an offset of 0 already counts as the
    /// bottom; that is why calls with null args can trigger paging. It is async void, and it clears
    /// the busy flag and the indicator itself after the fetch.
    /// </summary>
    private async void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs? e)
    {
        var scrollviewer = sender as ScrollViewer;
        if (scrollviewer == null)
            return;

        double verticaloffset = scrollviewer.VerticalOffset;
        double viewportheight = scrollviewer.ViewportHeight;
        double extentheight = scrollviewer.ExtentHeight;

        if (verticaloffset >= extentheight - viewportheight)
        {
            Console.WriteLine($"[ScrollViewerViewChanged] page={_currentpage} offset={verticaloffset} bottom={extentheight - viewportheight} viewport={viewportheight} extent={extentheight}");

            if (_breachedend || _bapicalling)
                return;

            ViewModel.IsLoadingNextPageProgress = true;
            var success = await FetchPage(_currentpage + 1, _defaultpagesize, nameof(OnScrollViewerViewChanged));
            if (success)
            {
                _currentpage++;
            }

            _bapicalling = false;
            ViewModel.IsLoadingNextPageProgress = false;
        }
    }

    /// <summary>
    /// One-time Loaded handler: it unsubscribes itself, then polls every 100 ms for the GridView's
    /// inner ScrollViewer, because the template may not exist yet. Once found, it hooks scrolling,
    /// scrollbar visibility and the wheel, then runs one initial bottom check.
    /// </summary>
    private async void ScrollViewersLoaded(object sender, RoutedEventArgs e)
    {
        Images_GridView.Loaded -= ScrollViewersLoaded;

        while (_scrollviewer == null)
        {
            _scrollviewer = Images_GridView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }

        if (_scrollviewer != null)
        {
            _scrollviewer.ViewChanged += OnScrollViewerViewChanged;
            _scrollviewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, ItemsScrollViewViewChanged);
            // handledEventsToo is true, so wheel events reach the handler even after the inner
            // ScrollViewer has marked them handled.
            Images_GridView.AddHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(OnScrollViewerPointerWheelChanged), true);


            if (_scrollviewer.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
            {
                OnScrollViewerViewChanged(_scrollviewer, null);
            }
        }
    }

    /// <summary>
    /// Clears the thumbnail of recycled containers so they do not show a previous item's image. In
    /// phase 0 it registers a phase-1 callback that loads the thumbnail, and setting Handled marks
    /// the container as processed.
    /// </summary>
    private void Images_GridView_ContainerContentChanging(ListViewBase sender, Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs e)
    {
        if (e.InRecycleQueue)
        {
            Image? im = (e.ItemContainer.ContentTemplateRoot as FilmGridViewItem)?.FindName("ItemImage") as Image;
            if (im != null)
            {
                im.Source = null;
            }

            // unloaded .net 不能够识别
            Image? datacontext = (im as FrameworkElement)?.DataContext as Image;
            if (datacontext != null && datacontext != null)
            {
                if (datacontext.Source == null)
                {
                    datacontext.Source = _nodefoimageredvalue;
                }
            }
        }

        if (e.Phase == 0)
        {
            // register an event handler for the next phase
            e.RegisterUpdateCallback(async (listViewBase, args) =>
            {
                if (args.Phase == 1)
                {
                    // retieve the ItemTemplate Root
                    var ctrl = (args.ItemContainer.ContentTemplateRoot as FilmGridViewItem);
                    // find the defined container
                    var im = ctrl?.FindName("ItemImage") as Image;
                    if (im is not null)
                    {
                        try
                        {
                            var imd = args.Item as ImageFileInfo;
                            if (imd is not null)
                            {
                                // Tags the image with a copy of the caption. The thumbnail
                                // callback below applies a late image only while the Tag still
                                // matches the item's ImageName, so results for a recycled or
                                // already opened image are dropped.
                                im.Tag = new string(ctrl!.Caption.AsSpan());
                                imd.ImageObj = im;

                                // unloaded .net 不能够识别
                                var datacontext = (im as FrameworkElement)?.DataContext as Image;
                                if (datacontext != null && datacontext != null)
                                {
                                    if (datacontext.Source == null)
                                    {
                                        datacontext.Source = _nodefoimageredvalue;
                                    }
                                }

                                // Removing before adding keeps exactly one subscription when the
                                // same container goes through this phase again.
                                im.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                                im.ImageFailed += ItemImageExceptionRoutedEventHandler;

                                im.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                                im.ImageOpened += ItemImageOpenedRoutedEventHandler;

                                // The helper may return a bitmap now and also deliver one later
                                // through the callback; the callback is guarded by the Tag check
                                // above.
                                var bmp = await imd.GetImageThumbnailAsync((img) => { if (imd.ImageObj.Tag == null) return; if ((string)imd.ImageObj.Tag != imd.ImageName) return; imd.ImageObj.Source = img; });

                                im.Source = bmp;
                            }
                        }
                        catch (Exception)
                        {
                            // Any failure while binding or loading shows the fallback bitmap
                            // instead.
                            im.Source = _nodefoimageredvalue;
                        }
                    }
                }
            });

            // mark container as processed
            e.Handled = true;
        }
    }

    #endregion

    /// <summary>
    /// Routes a click by the item's runtime type to its detail page; the first matching type wins,
    /// deferred items are resolved before navigating, and unmatched types are ignored.
    /// </summary>
    private async void ItemsGridViewItemClick(object sender, ItemClickEventArgs e)
    {
        var tvinfo = e.ClickedItem as TVSeriesImageFileInfo;
        if (tvinfo != null)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName!, tvinfo, true);
            return;
        }
        var filminfo = e.ClickedItem as FilmImageFileInfo;
        if (filminfo != null)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName!, filminfo, true);
            return;
        }
        var embyinfo = e.ClickedItem as EmbyImageFileInfo;
        if (embyinfo != null)
        {
            ShellPage.ShellNavigateToPage(this, typeof(EmbyVideoDetailViewModel).FullName!, embyinfo, true);
            return;
        }
        var jellyfininfo = e.ClickedItem as JellyfinImageFileInfo;
        if (jellyfininfo != null)
        {
            ShellPage.ShellNavigateToPage(this, typeof(JellyfinVideoDetailViewModel).FullName!, jellyfininfo, true);
            return;
        }
        var fnosinfo = e.ClickedItem as FnosImageFileInfo;
        if (fnosinfo != null)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FnosVideoDetailViewModel).FullName!, fnosinfo, true);
            return;
        }
        var zspaceinfo = e.ClickedItem as ZspaceImageFileInfo;
        if (zspaceinfo != null)
        {
            ShellPage.ShellNavigateToPage(this, typeof(ZspaceVideoDetailViewModel).FullName!, zspaceinfo, true);
            return;
        }
        var dcinfo = e.ClickedItem as DeferredCloudImageFileInfo;
        if (dcinfo != null)
        {
            await DeferredCloudCardResolver.ResolveAndNavigateAsync(this, dcinfo);
            return;
        }
    }


    /// <summary>
    /// Covers pages whose content does not overflow: with the vertical scrollbar collapsed, nothing
    /// scrolls and ViewChanged does not fire, so a downward wheel turn (negative delta) requests
    /// the next page with the same guards and flag reset as OnScrollViewerViewChanged.
    /// </summary>
    private async void OnScrollViewerPointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        if (_scrollviewer != null)
        {
            if (_scrollviewer.ComputedVerticalScrollBarVisibility != Visibility.Collapsed)
                return;

            int delta = e.GetCurrentPoint(Images_GridView).Properties.MouseWheelDelta;
            if (delta >= 0) // Only trigger at bottom when scrolling down
                return;

            if (_breachedend || _bapicalling)
                return;

            ViewModel.IsLoadingNextPageProgress = true;
            var success = await FetchPage(_currentpage + 1, _defaultpagesize, nameof(OnScrollViewerPointerWheelChanged));
            if (success)
            {
                _currentpage++;
            }


            _bapicalling = false;
            ViewModel.IsLoadingNextPageProgress = false;
        }
    }

    /// <summary>
    /// When an image fails, its DataContext Image gets the fallback bitmap if that image has no
    /// source yet.
    /// </summary>
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        Image? im = (sender as Image)?.DataContext as Image;
        if (im != null && im != null)
        {
            if (im.Source == null)
            {
                im.Source = _nodefoimageredvalue;
            }
        }
    }

    /// <summary>
    /// Once an image opens, it clears the source of its DataContext Image and nulls the Tag, so
    /// pending thumbnail callbacks stop replacing the image.
    /// </summary>
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        Image? im = (sender as Image);
        if (im != null)
        {
            Image? imd = (im as FrameworkElement)?.DataContext as Image;
            if (imd != null && imd != null)
            {
                imd.Source = null;
            }

            im.Tag = null;
        }
    }

    /// <summary>
    /// A pending refresh flag empties the list first. An album parameter is stored and shown as the
    /// header, and data is fetched only for a logged-in user with an empty list, so returning to
    /// the page keeps the items already loaded. The transition flag is recorded only after the
    /// fetch has been awaited.
    /// </summary>
    protected async override void OnNavigatedTo(NavigationEventArgs e)
    {
        if (GlobalSetting.Instance._bFavoritePageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bFavoritePageResourceNeedRefresh = false;
            Images.Clear();
        }

        if (e.Parameter is Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.General_albums g)
        {
            _albuminfo = g;
            // 进行标题处理后根据条件决定是否获取新数据
            NavigationViewHeaderBehavior.SetHeaderContext(this, g.album_name!);
            if (App.GetService<ILocalSettingsService>().IsUerAccountLogged)
            {
                if (Images.Count == 0)
                {
                    await OnGetVideoList(nameof(OnNavigatedTo));
                }
            }
        }

        base.OnNavigatedTo(e);
        _bNavigateToPageAnimationRun = e.NavigationTransitionInfo != null;
    }
}
