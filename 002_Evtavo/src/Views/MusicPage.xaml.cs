/*
 * Shows a paged grid of film and TV-series cards fetched through NtHelper.Query_AlbumsCached, with
 * each page appended to the Images collection the grid is bound to. The first page is loaded on
 * navigation, on refresh requests from the view model, or on retry. Later pages load when the
 * grid's ScrollViewer reaches its bottom, when the mouse wheel turns downward, or when the
 * vertical scrollbar becomes visible. The fields _currentPageIndex, _isLoadingNextPage and
 * _isLoadCompleted are shared by all these paths and keep one fetch in flight at a time. Card
 * sizes are recomputed from the page width, and card images load in container phase 1 behind a Tag
 * check so recycled containers keep the right picture.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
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

public sealed partial class MusicPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Holds the most recently constructed instance, since the constructor overwrites it each time.
    /// </summary>
    public static MusicPage Current;
    private readonly ObservableCollection<ImageFileInfo> _images = new ObservableCollection<ImageFileInfo>();

    public ObservableCollection<ImageFileInfo> Images
    {
        get { return _images; }
    }
    
    private double _width = 0;
    private double _widthItemSize;
    private double _heightItemSize;
    private readonly DispatcherQueueTimer _debounceTimer;
    
    public event PropertyChangedEventHandler PropertyChanged;
    
    private readonly BitmapImage _loadingImageDefault;
    
    /// <summary>
    /// Page 1 means a fresh load. It only advances after a later page has been appended.
    /// </summary>
    private int _currentPageIndex = 1;
    private const int PageSize = 50;
    /// <summary>
    /// Set once the item count reaches the total reported by the server. After that, scroll and
    /// wheel triggers stop fetching.
    /// </summary>
    private bool _isLoadCompleted = false;
    /// <summary>
    /// Set true at the start of every fetch and cleared by the caller after the await. It is the
    /// guard that stops a second fetch from overlapping a first.
    /// </summary>
    private bool _isLoadingNextPage = false;
    /// <summary>
    /// Only ever incremented and written into log lines, so interleaved requests can be told apart.
    /// </summary>
    private int _currentRequestPageIndex = 0;
    /// <summary>
    /// Records whether the last navigation to this page carried transition info, which decides the
    /// retry route.
    /// </summary>
    private bool _isNavigationTransitioning = false;


    public MusicViewModel ViewModel
    {
        get;
    }

    private ScrollViewer? _scrollViewer = null;

    public MusicPage()
    {
        ViewModel = App.GetService<MusicViewModel>();
        ViewModel.RefreshPageHandler += RefreshPage;
        InitializeComponent();

        MusicPage.Current = this;
        
        // These resources are unboxed as int, so they must be declared as integers or the cast
        // throws.
        _widthItemSize = (int)Resources["GridHorizontalSize"];
        _heightItemSize = (int)Resources["GridVerticalExpand"];

        _width = 0;

        _currentPageIndex = 1;
        _isLoadCompleted = false;
        _isLoadingNextPage = false;

        _loadingImageDefault = new BitmapImage();
        _loadingImageDefault.UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, "Assets/LoadingMini.png"));
        
        DispatcherQueue _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
        // The timer belongs to the dispatcher of the constructing thread, so the debounced action
        // runs on the UI thread.
        _debounceTimer = _dispatcherQueue.CreateTimer();

    }

    /// <summary>
    /// Runs whenever the ScrollViewer's computed vertical scrollbar visibility changes. The
    /// visibility is read right away, and Debounce restarts the 150 ms timer on each change, so
    /// only the last change in a burst acts.
    /// </summary>
    private void DebounceProperyChangedCallback(DependencyObject sender, DependencyProperty dp)
    {
        Visibility visibility = (Visibility)sender.GetValue(dp);
        this._debounceTimer.Debounce(()=>
        {
            if (visibility == Visibility.Visible)
            {
                // A scrollbar that has just appeared may already sit at the bottom, so the bottom
                // check runs as if a scroll had happened. The null args are harmless because that
                // handler only reads the sender.
                MusicPage_ScrollViewer_ViewChanged(sender, null);
            }
        }, TimeSpan.FromMilliseconds(150));
    }

    public void OnRetryGetVideoList(object sender)
    {
        // Setting the flag makes the next OnNavigatedTo clear Images and reload from page 1.
        GlobalSetting.Instance._bMusicPageResourceNeedRefresh = true;
        // After a transitioned arrival, the retry goes through the SecondaryViewModel route,
        // wrapping this page's key with the same retry command.
        if (_isNavigationTransitioning)
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(MusicViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList) ));
        else
            ShellPage.ShellNavigateToPage(sender, typeof(MusicViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList));
    }

    /// <summary>
    /// A full reload is silently skipped while any page fetch is in flight. It does not queue
    /// behind that fetch.
    /// </summary>
    public async Task OnGetVideoList(string reason = "")
    {
        if (!_isLoadingNextPage)
        {
            _currentPageIndex = 1;
            Images.Clear();

            _isLoadCompleted = false;

            ViewModel.IsShowLoadingProgress = true;

            await GetVideoListPrivate(_currentPageIndex, MusicPage.PageSize, reason);
            _isLoadingNextPage = false;
            // The cached width is reset first so that the width recalculation cannot return early,
            // and card sizes are recomputed after the new items arrive.
            this.RecalculateItemSize();
        }
    }

    private void RecalculateItemSize()
    {
        _width = 0;
        RecalculateItemSizeByWindowWidth();
    }
    
    /// <summary>
    /// Returns true only when a non-empty list was appended to Images. Every false path leaves the
    /// page index unchanged, so the next trigger retries the same page.
    /// </summary>
    private async Task<bool> GetVideoListPrivate(int pageIndex, int pageSize, string reason = "")
    {
        _isLoadingNextPage = true;

        LogService.Log($"GetVideoListPrivate: [{++_currentRequestPageIndex}] @({pageIndex}, {pageSize}) with {reason}",
            this.GetType().Name);

        var videoListResponseTuple
            = await NtHelper.Query_AlbumsCached(Code_Identifier.Mobile_App_Code, Code_Identifier.Mobile_App_Code,
                albumType: "",
                pageIndex, pageSize, null);

        // Item2 is used first. Item1 is used only for page 1, when Item2 is null, as the log text
        // calls it a cached response.
        var videoListResponse = videoListResponseTuple.Item2;
        if (videoListResponse == null && pageIndex == 1 && videoListResponseTuple.Item1 != null)
        {
            LogService.Log($"GetVideoListPrivate: fallback to cached response ...",
                this.GetType().Name);
            videoListResponse = videoListResponseTuple.Item1;
        }

        LogService.Log($"GetVideoListPrivate: [{_currentRequestPageIndex}] @({pageIndex}, {pageSize}) with {reason} " 
                       + $"code=[{videoListResponse?.code}] countOfList=[{videoListResponse?.data?.list?.Count}].", 
            this.GetType().Name);

        // The progress indicator is hidden before branching, so every outcome below leaves it off.
        ViewModel.IsShowLoadingProgress = false;
        if (videoListResponse is null)
        {
            // Only a failed first page leaves for the network error page. A failed later page just
            // returns false and keeps the items already shown.
            if (pageIndex == 1)
            {
                LogService.Log($"GetVideoListPrivate: load data error.",
                    this.GetType().Name);
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetVideoList));
            }

            return false;
        }
        else if (videoListResponse?.code == 10011)
        {
            // Cookie失效, 跳转到登录页面
            LogService.Log($"GetVideoListPrivate: login invalid.",
                this.GetType().Name);

            // The account is logged out before navigating, so the unlogged page sees the cleared
            // state.
            GlobalSetting.Instance.ExitLoginAccount();
            ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName, null);
            return false;
        }
        else if (pageIndex == 1 && videoListResponse?.code == 0 && videoListResponse?.data?.count == 0)
        {
            // Only a successful first page with a total count of zero counts as having no
            // resources. An empty later page falls to the error branch instead.
            LogService.Log($"GetVideoListPrivate: lack video res.",
                this.GetType().Name);
            this.Images.Clear();
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName,
                new RelayCommand<object>(OnRetryGetVideoList));
            return false;
        }
        else if (videoListResponse?.data?.list?.Count > 0)
        {
            foreach (var item in videoListResponse.data.list)
            {
                // Type 2 becomes a film card and type 3 a TV-series card. Any other type is logged
                // and skipped, so fewer cards than list entries may be added.
                if (item.type == 2)
                {
                    this.Images.Add(new FilmImageFileInfo(item.title, item.background_image, item.tmdb_id, item.subtitle, item.vote, new NtHelperRecord.Base_File_Info()));
                }
                else if (item.type == 3)
                {
                    this.Images.Add(new TVSeriesImageFileInfo(item.title, item.background_image, item.tmdb_id, item.subtitle, item.vote, new NtHelperRecord.Base_File_Info()));
                }
                else
                {
                    LogService.Log($"GetVideoListPrivate: unknown video res. {item}",
                        this.GetType().Name);
                }
            }

            // Example: with a total of 120 and pages of 50, Images reaches 50, then 100, then 120,
            // and completion is set after page 3. If the count is null, the lifted comparison is
            // false and completion is never set.
            if (this.Images.Count >= videoListResponse?.data?.count)
            {
                _isLoadCompleted = true;
            }
        }
        else
        {
            // This branch covers non-null responses with some other code, or with an empty or
            // missing list.
            LogService.Log($"GetVideoListPrivate: load data error. {this.EverythingPage}",
                this.GetType().Name);
            if (pageIndex == 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName,
                    new RelayCommand<object>(OnRetryGetVideoList));

            }
            return false;
        }

        return true;

    }

    /// <summary>
    /// Wired to ViewModel.RefreshPageHandler in the constructor. It is async void, so exceptions
    /// from the reload are not observed by the invoker.
    /// </summary>
    private async void RefreshPage()
    {
        await OnGetVideoList("refresh page.");
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        if (GlobalSetting.Instance._bMusicPageResourceNeedRefresh)
        {
            // The flag is consumed once, then the collection is emptied so the check below
            // triggers a full reload.
            GlobalSetting.Instance._bMusicPageResourceNeedRefresh = false;
            Images.Clear();
        }

        var tIsUerAccountLogged = App.GetService<ILocalSettingsService>().IsUerAccountLogged;
        // Logged-out users get no fetch. An already filled list is kept across navigations.
        if (tIsUerAccountLogged && Images.Count == 0)
        {
            await OnGetVideoList(Stage.OnNavigateTo);
        }

        base.OnNavigatedTo(e);

        // This is set after the load and is read later by OnRetryGetVideoList.
        _isNavigationTransitioning = e.NavigationTransitionInfo is not null;
    }

    private async void MusicPage_Loaded(object sender, RoutedEventArgs e)
    {
        // The handler detaches itself from VideoGridView.Loaded, so the setup below runs once.
        this.VideoGridView.Loaded -= MusicPage_Loaded;

        // The ScrollViewer comes from the grid's template and may not exist yet, so it is polled
        // every 100 ms until found.
        while (_scrollViewer == null)
        {
            _scrollViewer = this.VideoGridView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }

        _scrollViewer.ViewChanged += MusicPage_ScrollViewer_ViewChanged;
        _scrollViewer.RegisterPropertyChangedCallback(
            ScrollViewer.ComputedVerticalScrollBarVisibilityProperty,
            DebounceProperyChangedCallback);
        // handledEventsToo makes wheel events reach this handler even when the grid's scroller has
        // already marked them handled.
        this.VideoGridView.AddHandler(UIElement.PointerWheelChangedEvent,
            new PointerEventHandler(MusicPage_OnPointerWheelChanged),
            handledEventsToo: true);

        // In case list not fill the whole display area
        if (_scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
        {
            MusicPage_ScrollViewer_ViewChanged(_scrollViewer, null);
        }
    }

    private async void MusicPage_OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        // The handler can run before MusicPage_Loaded has found the ScrollViewer.
        if (_scrollViewer == null)
            return;
        
        // With no vertical scrollbar the bottom check covers loading, so the wheel path is
        // ignored.
        if (_scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible)
            return;

        // A negative delta means the wheel turned toward the user, which scrolls down.
        if (e.GetCurrentPoint(VideoGridView).Properties.MouseWheelDelta < 0)
        {
            if (!_isLoadCompleted && !_isLoadingNextPage)
            {
                ViewModel.IsLoadingNextPageProgress = true;

                // The index is advanced only on success, and the flag and progress are cleared
                // either way.
                if (await GetVideoListPrivate(_currentPageIndex + 1, MusicPage.PageSize, "mouse wheel bottom."))
                    _currentPageIndex += 1;
                _isLoadingNextPage = false;
                ViewModel.IsLoadingNextPageProgress = false;
            }
        }
    }

    /// <summary>
    /// video item click event handler.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void VideoGridView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // The TV-series type is tested first, then film. Any other item type does nothing.
        var seriesItem = e.ClickedItem as TVSeriesImageFileInfo;
        if (seriesItem != null)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, seriesItem, true);
        }
        else
        {
            var filmItem = e.ClickedItem as FilmImageFileInfo;
            if (filmItem != null)
            {
                ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName, filmItem, true);
            }
        }
    }

    private async void MusicPage_ScrollViewer_ViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        ScrollViewer? sViewer = sender as ScrollViewer;
        if (sViewer != null)
        {
            double VerticalOffset = sViewer.VerticalOffset;
            double ViewportHeight = sViewer.ViewportHeight;
            double ExtentHeight = sViewer.ExtentHeight;

            // Example: with extent 2000, viewport 800 and offset 1200, the check 1200 >= 1200
            // holds, so the bottom is reached.
            if (VerticalOffset >= ExtentHeight - ViewportHeight)
            {
                Console.WriteLine($"MusicPage_ScrollViewer_ViewChanged: [{_currentPageIndex}]" +
                        $" {VerticalOffset} bottom {ExtentHeight - ViewportHeight}" +
                        $" {ViewportHeight} {ExtentHeight}.");

                // The same guard and sequence as the wheel path, so the two triggers cannot fetch
                // in parallel.
                if (!_isLoadCompleted && !_isLoadingNextPage)
                {
                    ViewModel.IsLoadingNextPageProgress = true;

                    if (await GetVideoListPrivate(_currentPageIndex + 1, MusicPage.PageSize, "bottom arrived."))
                        _currentPageIndex += 1;
                    _isLoadingNextPage = false;
                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }
    }

    public double ItemSizeWidth
    {
        get { return _widthItemSize; }
        set
        {
            if (_widthItemSize != value)
            {
                // The stored width is clamped to GridHorizontalSizeLimit. The change test above
                // compares the unclamped value, so the event can fire with an unchanged stored
                // width.
                _widthItemSize = value < (int)Resources["GridHorizontalSizeLimit"]? value : (int)Resources["GridHorizontalSizeLimit"];
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                // Height keeps the image's GridVerticalSize to GridHorizontalSize ratio and adds
                // the fixed extra of GridVerticalExpand minus GridVerticalSize. Example: with 200,
                // 300 and 360, a width of 180 gives 180*300/200 + 60 = 330.
                ItemSizeHeight =
                    _widthItemSize * (int)Resources["GridVerticalSize"] / (int)Resources["GridHorizontalSize"]
                                   + (int)Resources["GridVerticalExpand"] -
                                   (int)Resources["GridVerticalSize"];
            }
        }
    }

    public double ItemSizeHeight
    {
        get { return _heightItemSize; }
        set
        {
            if (_heightItemSize != value)
            {
                _heightItemSize = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
            }
        }
    }
    private void RecalculateItemSizeByWindowWidth()
    {
        // Skips the work when the width is unchanged since the last run. RecalculateItemSize
        // resets _width to force a run.
        if (this._width == this.ActualWidth)
        {
            return;
        }

        _width = this.ActualWidth;

        // Usable width is the page width minus the item spacing resource and the grid's left and
        // right padding.
        double width_combine = this.ActualWidth - (int)this.Resources["GridHorizontalItemSpace"] - this.VideoGridView.Padding.Right - this.VideoGridView.Padding.Left;
        double width_default_and_space = (int)Resources["GridHorizontalSize"]
                                         + ((Thickness)Resources["GridHorizontalMargin"]).Right
                                         + ((Thickness)Resources["GridHorizontalMargin"]).Left;

        // Example: ActualWidth 1000, spacing 20 and padding 10+10 give 960. An item width of 200
        // plus margins 10+10 gives 220, and 960/220 = 4.36 truncates to 4 columns. There is always
        // at least one column.
        int columns = (int)Math.Max(width_combine / width_default_and_space, 1);

        // Continuing the example, 960 - 4*20 = 880, and 880/4 gives 220 per card before the limit
        // clamp in ItemSizeWidth.
        double width_space = width_combine - columns * (((Thickness)Resources["GridHorizontalMargin"]).Right
                                                          + ((Thickness)Resources["GridHorizontalMargin"]).Left);

        ItemSizeWidth = width_space / columns;
    }

    private void VideoGridView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // A container entering the recycle queue drops its bitmap so memory is not held by
        // offscreen cards.
        if (args.InRecycleQueue)
        {
            Microsoft.UI.Xaml.Controls.Image imgImage 
                = (Microsoft.UI.Xaml.Controls.Image)(((ContentControl)args.ItemContainer).ContentTemplateRoot as FilmGridViewItem)?.FindName("ItemImage");
            if (imgImage is not null) imgImage.Source = null;
            if (((FrameworkElement)imgImage).DataContext is Microsoft.UI.Xaml.Controls.Image ImgItem
                && ImgItem != null
                && ImgItem.Source == null)
            {
                // A DataContext Image with no Source gets the placeholder.
                ImgItem.Source = _loadingImageDefault;
            }
        }

        if(args.Phase == 0)
        {
            // Phase 0 only schedules the image work for phase 1. Marking it handled keeps the
            // default phase-0 rendering from running.
            args.RegisterUpdateCallback(VideoGridView_ItemImageLoad);
            args.Handled = true;
        }
    }

    private async void VideoGridView_ItemImageLoad(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase == 1)
        {
            // It's phase 1, so show this item's image.
            var filmGridViewItem = ((ContentControl)args.ItemContainer).ContentTemplateRoot as FilmGridViewItem;
            Microsoft.UI.Xaml.Controls.Image imgImage
                = (Microsoft.UI.Xaml.Controls.Image)filmGridViewItem?.FindName("ItemImage");
            if (imgImage is null)
            {
                return;
            }

            try
            {
                var imageInfoIns = (args.Item as ImageFileInfo);
                // Item is ImageFileInfo, not Image
                if (imageInfoIns is null)
                {
                    return;
                }

                // The Tag is an identity token for the image. Later assignments apply only while
                // it equals the item's ImageName, and a recycled container gets a new Tag.
                imgImage.Tag = new string(filmGridViewItem.Caption);
                // The item keeps a reference to its current Image control, which the thumbnail
                // callback writes through.
                imageInfoIns.ImageObj = imgImage;
                if (imgImage.DataContext is Microsoft.UI.Xaml.Controls.Image ImgItem && ImgItem != null && ImgItem.Source == null)
                {
                    ImgItem.Source = _loadingImageDefault;
                }

                // Removing before adding keeps a reused container from accumulating duplicate
                // handlers across phase callbacks.
                imgImage.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                imgImage.ImageFailed += ItemImageExceptionRoutedEventHandler;
                imgImage.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                imgImage.ImageOpened += ItemImageOpenedRoutedEventHandler;

                var imageCopy = imgImage;
                var result = await imageInfoIns.GetImageThumbnailAsync((BitmapImage bitmap) =>
                {
                    // A null Tag means ItemImageOpenedRoutedEventHandler has already run for this
                    // control, so late bitmaps are dropped.
                    if (imageInfoIns.ImageObj.Tag is null)
                    {
                        return;
                    }

                    if ((string)imageInfoIns.ImageObj.Tag != imageInfoIns.ImageName)
                    {
                        return;
                    }

                    imageInfoIns.ImageObj.Source = bitmap;
                });
                // The awaited result is assigned to the image captured before the await only while
                // its Tag still names this item, so a recycled card keeps its own picture.
                if (imageCopy.Tag is string tag && tag == imageInfoIns.ImageName)
                    imageCopy.Source = result;
            }
            catch (Exception)
            {
                // Any failure while loading shows the placeholder instead of a blank card.
                imgImage.Source = _loadingImageDefault;
            }
        }
    }

    
    public void ItemImageExceptionRoutedEventHandler(object sender,
        ExceptionRoutedEventArgs e)
    {
        // Only acts when the failing control's DataContext is itself an Image.
        if (((FrameworkElement)sender).DataContext is not Microsoft.UI.Xaml.Controls.Image ImgItem || ImgItem == null)
        {
            return;
        }

        if (ImgItem.Source == null)
        {
            // The placeholder is set only when no source exists, so a source that is already
            // present is not replaced.
            ImgItem.Source = _loadingImageDefault;
        }
    }

    public void ItemImageOpenedRoutedEventHandler(object sender,
        RoutedEventArgs e)
    {
        if (sender is not Microsoft.UI.Xaml.Controls.Image img)
        {
            return;
        }

        // unused item ,release to minimize memory footprint
        if (((FrameworkElement)img).DataContext is Microsoft.UI.Xaml.Controls.Image imgItem && imgItem != null)
        {
            imgItem.Source = null;
        }
        // Clearing the Tag makes any pending thumbnail callback or awaited result for this control
        // skip its assignment until phase 1 sets a new Tag.
        img.Tag = null;

    }
}
