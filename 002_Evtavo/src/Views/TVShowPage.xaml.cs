/*
 * Shows a paged grid of film and TV-series entries and loads more of them as the user scrolls or
 * wheels down. Items come from NtHelper.Query_AlbumsCached, 50 per page, and are appended to
 * Images, the collection the grid is bound to. GetVideoListCore sets _pageLoadedDone to mark a
 * request in flight, and every caller clears it afterwards, so only one page loads at a time. Item
 * width is recomputed from the page width so that columns fill the row. Thumbnails load in the
 * second phase of container rendering, with a placeholder image shown on failure.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.WinUI;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using CommunityToolkit.Mvvm.Input;
using SecondaryParam = Evtavo.SecondaryParam;

namespace Evtavo.Views;

public sealed partial class TVShowPage: Page, INotifyPropertyChanged
{
    /// <summary>
    /// Set by the constructor, so it refers to the most recently created instance.
    /// </summary>
    public static TVShowPage? Current;
    public event PropertyChangedEventHandler? PropertyChanged;
    public TVShowViewModel ViewModel => _viewModel;
    public ObservableCollection<ImageFileInfo> Images => _images;
    /// <summary>
    /// The resource casts here and below are to int, so the ItemWidth, ItemHeight, ImageHeight and
    /// ItemMaxWidth resources must hold integers.
    /// </summary>
    private double _itemSizeWidth;
    private double _itemSizeHeight;
    /// <summary>
    /// Width last used for the item-size calculation; zero forces UpdateItemSize to recalculate.
    /// </summary>
    private double _lastPageWidth;
    private readonly DispatcherQueueTimer _viewSizeUpdateTimer;
    private readonly BitmapImage _placeHolderUriBitmapImage;

    private readonly ObservableCollection<ImageFileInfo> _images = [];

    private int _curPageIndex;
    private const int ImageCountPerPage = 50;
    /// <summary>
    /// Set once Images holds as many entries as the server's total count; after that, scrolling
    /// requests no further pages.
    /// </summary>
    private bool _listReachBottom;
    /// <summary>
    /// Despite its name, this is true while a GetVideoListCore request is in flight, and it blocks
    /// overlapping loads.
    /// </summary>
    private bool _pageLoadedDone;
    /// <summary>
    /// Incremented for each request and used only to match the start and end entries in the log.
    /// </summary>
    private int _requestRemoteDataNumber;
    private readonly TVShowViewModel _viewModel;

    private ScrollViewer? _scrollViewer;
    private bool _isNavigatingFromReturningPage;

    public TVShowPage()
    {
        _viewModel = App.GetService<TVShowViewModel>();
        // Subscribed before InitializeComponent, so a refresh raised by the view model reloads the
        // list from page 1.
        ViewModel.RefreshPageHandler += OnRefreshPage;
        InitializeComponent();
        Current = this;
        // These start from the designed size until UpdateItemSize scales them to the page width.
        _itemSizeWidth = (int)Resources["ItemWidth"];
        _itemSizeHeight = (int)Resources["ItemHeight"];
        _lastPageWidth = 0;
        // Page numbers are 1-based; the value is the last page loaded successfully.
        _curPageIndex = 1;
        _listReachBottom = false;
        _pageLoadedDone = false;
        _placeHolderUriBitmapImage = new BitmapImage()
            { UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, "Assets\\PlaceHolderImage.png")) };
        // Used with Debounce so a burst of scroll-bar visibility changes runs the check once.
        _viewSizeUpdateTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    public double ItemSizeWidth
    {
        get => _itemSizeWidth;
        set
        {
            if (_itemSizeWidth != value)
            {
                // Clamps to ItemMaxWidth. The equality test above compares the unclamped value, so
                // repeated wide values still take this path.
                _itemSizeWidth = value < (int)Resources["ItemMaxWidth"]
                    ? value
                    : (int)Resources["ItemMaxWidth"];
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                // The image part scales with the width and the caption band stays fixed. For
                // example, with ItemWidth 200, ImageHeight 300 and ItemHeight 340, a width of 240
                // gives 240*300/200 + 40 = 400.
                ItemSizeHeight = _itemSizeWidth * (int)Resources["ImageHeight"] / (int)Resources["ItemWidth"] +
                                 (int)Resources["ItemHeight"] - (int)Resources["ImageHeight"];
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

    private void UpdateItemSize()
    {
        // Skips the work while the width is unchanged; RefreshItemSize resets the cached width to
        // force a recalculation.
        if (_lastPageWidth != ActualWidth)
        {
            _lastPageWidth = ActualWidth;
            var gridWidth = ActualWidth - (int)Resources["SplitViewOpenPanePlaceLength"] -
                            DatesImagesEvtavoList!.Padding.Right - DatesImagesEvtavoList.Padding.Left;
            var itemWidth = (int)Resources["ItemWidth"] + ((Thickness)Resources["ItemMargin"]).Right +
                            ((Thickness)Resources["ItemMargin"]).Left;
            // Column count is how many margin-padded designed items fit, with at least one. For
            // example, a grid width of 1000 with items 200 wide and margins of 5 per side gives 4
            // columns, 1000 - 4*10 = 960, so each item is 240 wide before the max-width clamp.
            var imageUnitRowCount = (int)Math.Max(gridWidth / itemWidth, 1);
            var availableWidth = gridWidth - imageUnitRowCount *
                (((Thickness)Resources["ItemMargin"]).Right + ((Thickness)Resources["ItemMargin"]).Left);
            ItemSizeWidth = availableWidth / imageUnitRowCount;
        }
    }

    private void RefreshItemSize()
    {
        _lastPageWidth = 0;
        UpdateItemSize();
    }
    
    private void OnScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        var visible = (Visibility)sender.GetValue(dp);
        // Debounce restarts the 150 ms timer, so only the last change in a burst runs; the bottom
        // check is repeated only when the bar ended up visible.
        _viewSizeUpdateTimer.Debounce(() =>
        {
            if (visible == Visibility.Visible)
            {
                OnScrollViewerViewChanged(sender, null);
            }
        }, TimeSpan.FromMilliseconds(150));
    }

    public void OnRetryGetVideoList(object sender)
    {
        // The flag makes OnNavigatedTo clear Images, so returning here reloads from page 1.
        GlobalSetting.Instance._bTVShowPageResourceNeedRefresh = true;
        // When this page was reached through a navigation with transition info, the retry goes
        // back through the secondary page wrapping this view model; otherwise it goes to this page
        // directly.
        if (_isNavigatingFromReturningPage)
        {
            ShellPage.ShellNavigateToPage(sender, typeof(SecondaryViewModel).FullName,
                new SecondaryParam(typeof(TVShowViewModel).FullName,new RelayCommand<object>(OnRetryGetVideoList)), false);
        }
        else
        {
            ShellPage.ShellNavigateToPage(sender, typeof(TVShowViewModel).FullName,
                new RelayCommand<object>(OnRetryGetVideoList), false);
        }
    }

#pragma warning disable VSTHRD100
    private async void OnRefreshPage()
#pragma warning restore VSTHRD100
    {
        await OnGetVideoList(nameof(OnRefreshPage));
    }

    public async Task OnGetVideoList(string reason = "")
    {
        // Ignored while a request is running. Otherwise the list resets to page 1, and the flag is
        // cleared again once the load ends, whatever its outcome.
        if (!_pageLoadedDone)
        {
            _curPageIndex = 1;
            Images.Clear();
            _listReachBottom = false;
            ViewModel.IsShowLoadingProgress = true;
            await GetVideoListCore(_curPageIndex, ImageCountPerPage, reason);
            _pageLoadedDone = false;
            // Forces a size recalculation even if the width has not changed since the last load.
            RefreshItemSize();
        }
    }
    
#pragma warning disable VSTHRD100
    private async void Page_Loaded(object sender, RoutedEventArgs e)
#pragma warning restore VSTHRD100
    {
        // Detaches itself so the setup runs once, even if the list is loaded again.
        DatesImagesEvtavoList.Loaded -= Page_Loaded;
        // The ScrollViewer may not be in the visual tree yet, so this polls every 100 ms until the
        // template has produced it.
        while(_scrollViewer == null)
        {
            _scrollViewer = DatesImagesEvtavoList!.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }
        _scrollViewer.ViewChanged += OnScrollViewerViewChanged;
        _scrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, OnScrollBarVisibilityChanged);
        // Passing true receives wheel events even after the ScrollViewer has marked them handled.
        DatesImagesEvtavoList.AddHandler(PointerWheelChangedEvent, new PointerEventHandler(DatesImagesEvtavoList_PointerWheelChanged), true);
        if (_scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
        {
            OnScrollViewerViewChanged(_scrollViewer, null);
        }
    }

#pragma warning disable VSTHRD100
    protected override async void OnNavigatedTo(NavigationEventArgs e)
#pragma warning restore VSTHRD100
    {
        // Clearing here makes the Count check below trigger a fresh load.
        if (GlobalSetting.Instance._bTVShowPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bTVShowPageResourceNeedRefresh = false;
            Images.Clear();
        }
        var localSettingsService = App.GetService<ILocalSettingsService>();
        if (localSettingsService.IsUerAccountLogged && Images.Count == 0)
        {
            // Awaited before base.OnNavigatedTo, so the first page is requested before navigation
            // completes.
            await OnGetVideoList(nameof(TVShowViewModel));
        }

        base.OnNavigatedTo(e);
        // Read by OnRetryGetVideoList to choose the route back to this page.
        _isNavigatingFromReturningPage = e.NavigationTransitionInfo is not null;
    }

    private void OnItemClick(object sender, ItemClickEventArgs e)
    {
        // Series are tested first, and the return keeps a series click from also reaching the film
        // check.
        if (e.ClickedItem is TVSeriesImageFileInfo tvSeriesInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, tvSeriesInfo, true);
            return;
        }
        if (e.ClickedItem is FilmImageFileInfo filmInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName, filmInfo, true);
        }
    }
    
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        if (sender is Image imageObj)
        {
            if (imageObj.DataContext is Image image)
                if (image.Source == null)
                    image.Source = _placeHolderUriBitmapImage;
        }
    }
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image imageObj)
        {
            if ( imageObj.DataContext is Image { } image)
                image.Source = null;
            imageObj.Tag = null;
        }

    }
    /// <summary>
    /// Recycled containers drop their old image so a stale thumbnail is not shown for a new item.
    /// Phase 0 only schedules the image work for phase 1, which lets the item text render first.
    /// </summary>
    private void ItemImageOnLoaded(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            if ((args.ItemContainer.ContentTemplateRoot as FilmGridViewItem)
                ?.FindName("ItemImage") is Image imageObj)
            {
                imageObj.Source = null;
                if (imageObj.DataContext is Image { } image)
                    if (image.Source == null)
                        image.Source = _placeHolderUriBitmapImage;
            }
        }
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ItemImageOnPhaseLoaded);
            // Handled must be set for the registered phase callback to run.
            args.Handled = true;
        }
    }

#pragma warning disable VSTHRD100
    private async void ItemImageOnPhaseLoaded(ListViewBase sender, ContainerContentChangingEventArgs args)
#pragma warning restore VSTHRD100
    {
        if (args.Phase != 1)
            return;
        var filmItem = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
        if (filmItem?.FindName("ItemImage") is not Image imageObj)
            return;
        try
        {
            if (args.Item is not ImageFileInfo {} db)
                return;
            // The Tag records which item this container was last bound to. The thumbnail callback
            // compares it with ImageName, and ItemImageOpenedRoutedEventHandler clears it once an
            // image has opened.
            imageObj.Tag = new string(filmItem.Caption);
            db.ImageObj = imageObj;
            if (imageObj.DataContext is Image { } image)
                if (image.Source == null)
                    image.Source = _placeHolderUriBitmapImage;
            // Removing each handler before adding it prevents duplicate subscriptions when the
            // same container is recycled.
            imageObj.ImageFailed -= ItemImageExceptionRoutedEventHandler;
            imageObj.ImageFailed += ItemImageExceptionRoutedEventHandler;
            imageObj.ImageOpened -= ItemImageOpenedRoutedEventHandler;
            imageObj.ImageOpened += ItemImageOpenedRoutedEventHandler;
            var retImageTemp = imageObj;
            // The callback may fire after this container has been reused. It assigns the source
            // only while the Tag still matches this item's ImageName, and it stops once an opened
            // image has cleared the Tag.
            retImageTemp.Source = await db.GetImageThumbnailAsync(imageSource =>
            {
                if (db.ImageObj.Tag == null)
                    return;
                if ((string)db.ImageObj.Tag != db.ImageName)
                    return;
                db.ImageObj.Source = imageSource;
            });
        }
        catch (Exception)
        {
            imageObj.Source = _placeHolderUriBitmapImage;
        }
    }
 
    private async Task<bool> GetVideoListCore(int pageIndex, int imageCountPerPage, string reason = "")
    {
        // Marks a request in flight; callers are responsible for clearing the flag.
        _pageLoadedDone = true;
        var requestNumber = ++_requestRemoteDataNumber;
        LogService.Log(
            $"Request get Video List, [Page: {requestNumber}=>pidx: {pageIndex}, perPage: {imageCountPerPage} {reason}",
            nameof(GetVideoListCore), nameof(TVShowPage), 110);
        var albumResGroup = await NtHelper.Query_AlbumsCached("2", "2", "albums_time",
            pageIndex, imageCountPerPage);

        var albumResRes = albumResGroup.Item2;
        // The first tuple item is used as a fallback only on page 1; on later pages a missing
        // second item counts as failure.
        if (albumResRes == null && pageIndex == 1 && albumResGroup.Item1 != null)
        {
            LogService.Log("Failed to Load Album Res, only main album res",
                nameof(GetVideoListCore), nameof(TVShowPage), 115);
            albumResRes = albumResGroup.Item1;
        }
        LogService.Log(
            $"Done Get Video List, [Page: {requestNumber}=>pidx: {pageIndex}, perPage: {imageCountPerPage} {reason}], data code {albumResRes?.code}, count:{albumResRes?.data?.list.Count}",
            nameof(GetVideoListCore), nameof(TVShowPage), 118);
        // Hidden before the result is checked, so every exit path below leaves the spinner off.
        ViewModel.IsShowLoadingProgress = false;

        // A failed first page navigates to the network-error page, while a failed later page
        // returns false so that a later scroll retries the same index.
        if (albumResRes is null)
        {
            if (pageIndex == 1)
            {
                LogService.Log("Album Res Get failed, Linear Failed.",
                    nameof(GetVideoListCore), nameof(TVShowPage), 125);
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList), false);
            }
            return false;
        }

        // This response code logs the account out and shows the logged-out page.
        if (albumResRes.code == 10011)
        {
            LogService.Log("Logged user, But is expired or a new device",
                nameof(GetVideoListCore), nameof(TVShowPage), 132);
            GlobalSetting.Instance.ExitLoginAccount();
            ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName, (RelayCommand<object>?)null, false);
            return false;
        }

        if (pageIndex == 1 && albumResRes.code == 0 && albumResRes.data?.count == 0)
        {
            LogService.Log("Logged user, But Video Record is 0",
                nameof(GetVideoListCore), nameof(TVShowPage), 139);
            Images.Clear();
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList), false);
            return false;
        }

        if (albumResRes.data?.list is { Count: > 0 })
        {
            // Type 2 entries become films and type 3 entries become TV series; any other type is
            // logged and skipped.
            foreach (var resF in albumResRes.data.list)
            {
                switch (resF.type)
                {
                    case 2:
                        Images.Add(new FilmImageFileInfo(resF.title,
                            resF.background_image,
                            resF.tmdb_id, resF.subtitle, resF.vote,
                            new NtHelperRecord.Base_File_Info()));
                        break;
                    case 3:
                        Images.Add(new TVSeriesImageFileInfo(resF.title,
                            resF.background_image,
                            resF.tmdb_id, resF.subtitle,resF.vote,
                            new NtHelperRecord.Base_File_Info()));
                        break;
                    default:
                        LogService.Log($"Unknown Album Type: {resF}",
                            nameof(GetVideoListCore), nameof(TVShowPage), 178);
                        break;
                }
            }
            // Compares the entries held with the server's total count; for example, a total of 120
            // stops paging after the third page of 50.
            if (Images.Count >= albumResRes.data.count)
            {
                _listReachBottom = true;
            }
        }
        else
        {
            LogService.Log(
                $"No More Video Record data, current Page: {PageRoot}",
                nameof(GetVideoListCore), nameof(TVShowPage), 188);
            // An empty list ends paging only by returning false; on page 1 it also navigates to
            // the load-error page.
            if (pageIndex == 1)
                ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoList), false);
            return false;
        }
        // True only when the response carried at least one entry, which is what lets callers
        // advance _curPageIndex.
        return true;
    }

#pragma warning disable VSTHRD100
    private async void OnScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
#pragma warning restore VSTHRD100
    {
        if (sender is ScrollViewer sc)
        {
            var verticalOffset = sc.VerticalOffset;
            var viewport = sc.ViewportHeight;
            var extent = sc.ExtentHeight;
            // Treated as the bottom when the offset reaches the largest scrollable offset. For
            // example, with an extent of 2000 and a viewport of 600, an offset of 1400 counts.
            // When the content is shorter than the viewport, any offset counts.
            if (verticalOffset >= extent - viewport)
            {
                Console.WriteLine($"Page: {_curPageIndex} -=> offset: {verticalOffset} = (extent - viewport) = {extent - viewport} > (viewport) = {viewport} (extent) = {extent}");
                if (!_listReachBottom && !_pageLoadedDone)
                {
                    ViewModel.IsLoadingNextPageProgress = true;
                    // The page index advances only on success, so a failed page is requested again
                    // on the next trigger.
                    if (await GetVideoListCore(_curPageIndex + 1, ImageCountPerPage, nameof(OnScrollViewerViewChanged)))
                    {
                        _curPageIndex++;
                    }

                    _pageLoadedDone = false;
                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }
    }
#pragma warning disable VSTHRD100
    private async void DatesImagesEvtavoList_PointerWheelChanged(object sender, PointerRoutedEventArgs e)
#pragma warning restore VSTHRD100
    {
        if (_scrollViewer is not null)
        {
            // Any downward wheel tick (negative delta) while the vertical bar is shown requests
            // the next page, whatever the current scroll position.
            if ((_scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible) &&
                (e.GetCurrentPoint(DatesImagesEvtavoList).Properties.MouseWheelDelta < 0))
            {
                if (!_listReachBottom && !_pageLoadedDone)
                {
                    ViewModel.IsLoadingNextPageProgress = true;
                    if (await GetVideoListCore(_curPageIndex + 1, ImageCountPerPage, nameof(DatesImagesEvtavoList_PointerWheelChanged)))
                    {
                        _curPageIndex++;
                    }

                    _pageLoadedDone = false;
                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }
    }
}
