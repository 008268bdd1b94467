/*
 * Navigation either keeps the current list or clears it and starts OnGetItemList, which cancels
 * any earlier full load, resets paging and reads page 1 through GetItemsAsync. GetItemsAsync turns
 * each server item into a JellyfinImageFileInfo added on the UI dispatcher, and sends a failed or
 * empty first page to an error page whose retry forces a refresh. Scrolling to the end asks for
 * the following page; bLoadingNextPage and bLoadToTheEnd keep loads from overlapping and stop them
 * at the server total. Thumbnails are set as grid containers are prepared.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Behaviors;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using DriveType = Evtavo.DriveType;

namespace Evtavo.Views;

/// <summary>
/// The items of one Jellyfin library or folder, page by page, written after EmbyItemListPage: a
/// film or a series opens its detail page, a folder opens another list.
/// </summary>
public sealed partial class JellyfinItemListPage : Page
{
    /// <summary>
    /// Items per request; page p starts at index (p - 1) * 50, e.g. page 3 starts at 100.
    /// </summary>
    private const int PageSize = 50;

    private JellyfinItemViewModelRecord? currentLibrary;
    private object? navigationParam;
    private bool bSecondary;
    /// <summary>
    /// Last page loaded, counted from 1; the scroll handler asks for the one after it.
    /// </summary>
    private int nextPageStartIndex = 1;
    /// <summary>
    /// Set once the shown items reach the server's TotalRecordCount, which stops further page
    /// requests.
    /// </summary>
    private bool bLoadToTheEnd;
    /// <summary>
    /// True while a page is being read; GetItemsAsync sets it and its callers clear it.
    /// </summary>
    private bool bLoadingNextPage;
    /// <summary>
    /// Only the full-list load carries this token; next-page loads run without one.
    /// </summary>
    private CancellationTokenSource? getItemListCts;
    private ScrollViewer? itemsScrollViewer;

    public ObservableCollection<ImageFileInfo> Images { get; } = [];

    public JellyfinItemListViewModel ViewModel { get; }

    public JellyfinItemListPage()
    {
        ViewModel = App.GetService<JellyfinItemListViewModel>();
        // Subscribed in the constructor, so a refresh from the view model reloads from page 1
        // through OnGetItemList.
        ViewModel.RefreshPageHandler += OnRefreshPageData;
        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // As on the Emby page, the list is rebuilt only when a refresh was asked for or nothing is
        // loaded, so going back keeps the items.
        if (GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh || Images.Count <= 0)
        {
            GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh = false;
            Images.Clear();
            // Inside this branch, a parameter that is not a library leaves the list empty and
            // starts no load.
            if (e.Parameter is JellyfinItemViewModelRecord library)
            {
                currentLibrary = library;
                NavigationViewHeaderBehavior.SetHeaderContext(this, library.Name);
                _ = OnGetItemList();
            }
        }
        base.OnNavigatedTo(e);
        // Kept for OnRetryGetJellyfinItemList, which navigates back here with it.
        navigationParam = e.Parameter;
        // True whenever the navigation carries transition info; it decides whether a sub-folder
        // opens through the secondary page.
        bSecondary = e.NavigationTransitionInfo is not null;
    }

    private async void OnRefreshPageData() => await OnGetItemList();

    public void OnRetryGetJellyfinItemList(object sender)
    {
        // The flag makes the next OnNavigatedTo clear and reload the list even when items remain.
        GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh = true;
        ShellPage.ShellNavigateToPage(sender, typeof(JellyfinItemListViewModel).FullName, navigationParam, false);
    }

    private async Task OnGetItemList()
    {
        // A page load in progress blocks a full reload; the call returns without queuing it.
        if (bLoadingNextPage || currentLibrary == null)
        {
            return;
        }
        // Cancelling the earlier token makes an older full load stop adding items once its server
        // call returns.
        getItemListCts?.Cancel();
        getItemListCts = new CancellationTokenSource();
        nextPageStartIndex = 1;
        bLoadToTheEnd = false;
        Images.Clear();
        ViewModel.IsShowLoadingProgress = true;
        await GetItemsAsync(nextPageStartIndex, getItemListCts.Token);
        // Cleared whatever GetItemsAsync returned, including its early false returns.
        bLoadingNextPage = false;
    }

    /// <summary>Adds one page (counted from 1) of the library's items; false when nothing was added.</summary>
    private async Task<bool> GetItemsAsync(int page, CancellationToken? token = null)
    {
        bLoadingNextPage = true;
        var credential = currentLibrary!.JellyfinCredentials;
        // Example: page 1 gives 0, page 2 gives 50.
        int startIndex = (page - 1) * PageSize;
        // The cache key joins the user id and the library item id behind a J, so each account and
        // library keeps its own list.
        var (cached, result) = await NtHelper.GetMediaLibraryListCached(
            $"J{credential.user_id}:{currentLibrary.Item?.Id}", startIndex, PageSize,
            () => NetDiskHelper.JellyfinNetDisk.GetMediaLibraryList(credential, currentLibrary.Item, startIndex, PageSize, false));
        // As on the Emby page, the kept list stands in only for a failed first page.
        if (result == null && startIndex == 0)
        {
            result = cached;
        }
        // Checked after the server call: a load overtaken by a newer full reload returns without
        // touching the progress flag or the list.
        if (token?.IsCancellationRequested == true)
        {
            return false;
        }
        ViewModel.IsShowLoadingProgress = false;
        if (result == null)
        {
            // Only a failed first page changes the page; a failed later page leaves the list as it
            // is.
            if (page == 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetJellyfinItemList), false);
            }
            return false;
        }
        // A total of 0 on page 1 shows the lack-of-resource page; no items while the total is
        // non-zero shows the data error page below.
        if (page == 1 && result.TotalRecordCount == 0)
        {
            ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetJellyfinItemList), false);
            return false;
        }
        if ((result.Items?.Count ?? 0) == 0)
        {
            if (page == 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(OnRetryGetJellyfinItemList), false);
            }
            return false;
        }

        // Read once per page and shared by every item of that page.
        string userName = await NetDiskHelper.GetNetDiskUserName(DriveType.Jellyfin, credential.user_id);
        foreach (var item in result.Items!)
        {
            if (token?.IsCancellationRequested == true)
            {
                return false;
            }
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(item, out uint watched, out uint total);
            var baseFile = new NtHelperRecord.Base_File_Info
            {
                drive_path_info = new NtHelperRecord.Drive_Path_Info { drive_type = DriveType.Jellyfin },
                watched_duration = watched,
                total_duration = total,
                id = item.Id,
            };
            var relatedInfo = new JellyfinRelatedInfo(credential, item, userName, string.Empty, string.Empty);
            var imageUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(credential, item, EmbyRecord.ImageType.Primary, NetDiskHelper.JellyfinNetDisk.ImageCoverMaxWidth);
            var info = new JellyfinImageFileInfo(item.Name, imageUrl, baseFile, item.SeriesId ?? item.Id, NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type),
                NetDiskHelper.JellyfinNetDisk.GetJellyfinSubTitle(item), item.Name, userName, relatedInfo);
            // Each add is awaited on the UI thread, so items appear one by one and the
            // cancellation check above runs between them.
            await UIDispatcher.EnqueueAsync(() => Images.Add(info));
        }
        // Example: total 120 with 50 per page: after pages 1 and 2 the list holds 100 and loading
        // goes on; after page 3 it holds 120 and stops.
        bLoadToTheEnd = Images.Count >= result.TotalRecordCount;
        return true;
    }

    private async void GridViewContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // Recycled containers and items of another type get no picture.
        if (args.InRecycleQueue || args.Item is not ImageFileInfo info)
        {
            return;
        }
        if ((args.ItemContainer.ContentTemplateRoot as FrameworkElement)?.FindName("ItemImage") is Image image)
        {
            // The returned thumbnail is set when the await ends, and the callback puts its
            // argument on the same Image whenever GetImageThumbnailAsync invokes it.
            image.Source = await info.GetImageThumbnailAsync(original => image.Source = original);
        }
    }

    private async void ItemGridViewItemClickHandler(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not JellyfinImageFileInfo imageFileInfo || imageFileInfo.JellyfinRelatedInfo == null)
        {
            return;
        }
        var item = imageFileInfo.JellyfinRelatedInfo.Item;
        // Anything that is not a folder, and any folder flagged IsShouldEnterDetail, opens the
        // detail page; other folders open a new list below.
        if (item.IsFolder == false || item.IsShouldEnterDetail)
        {
            ShellPage.ShellNavigateToPage(this, typeof(JellyfinVideoDetailViewModel).FullName, imageFileInfo, true);
            return;
        }

        // Makes the target list page rebuild instead of showing items it still holds.
        GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh = true;
        string title = imageFileInfo.ImageName;
        // With more than one server account the user name tells same-named folders apart.
        if ((await NetDiskHelper.GetJellyfinCredentialsAsync())?.Count > 1)
        {
            // Example: a folder "Movies" of account "user1" gets the title "Movies@user1".
            title += "@" + imageFileInfo.JellyfinUserName;
        }
        var folder = new JellyfinItemViewModelRecord(title, imageFileInfo.JellyfinRelatedInfo.Credential, item);
        // A list opened through the secondary page opens its sub-folders there too, wrapped in a
        // SecondaryParam naming the list view model.
        if (bSecondary)
        {
            ShellPage.ShellNavigateToPage(this, typeof(SecondaryViewModel).FullName,
                new SecondaryParam(typeof(JellyfinItemListViewModel).FullName, folder), false);
        }
        else
        {
            ShellPage.ShellNavigateToPage(this, typeof(JellyfinItemListViewModel).FullName, folder, false);
        }
    }

    private async void ItemsListViewLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribed at once so the scroll viewer is searched for only on the first Loaded.
        ItemsListView.Loaded -= ItemsListViewLoaded;
        // The template's ScrollViewer may not exist yet, so the search repeats every 100 ms until
        // one is found.
        while (itemsScrollViewer == null)
        {
            itemsScrollViewer = ItemsListView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }
        itemsScrollViewer.ViewChanged += ItemsListViewScrollViewerViewChanged;
    }

    /// <summary>At the bottom of the list the next page is asked for, until the server total is reached.</summary>
    private async void ItemsListViewScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        // Loads only at the bottom: VerticalOffset must reach ExtentHeight minus ViewportHeight,
        // e.g. extent 3000 and viewport 800 need offset 2200.
        if (sender is not ScrollViewer sv || sv.VerticalOffset < sv.ExtentHeight - sv.ViewportHeight || bLoadToTheEnd || bLoadingNextPage)
        {
            return;
        }
        ViewModel.IsLoadingNextPageProgress = true;
        // nextPageStartIndex moves on only after a page that added items, so a failed page is
        // asked for again on the next scroll.
        if (await GetItemsAsync(nextPageStartIndex + 1))
        {
            nextPageStartIndex++;
        }
        // Cleared here because GetItemsAsync leaves bLoadingNextPage set when it returns.
        bLoadingNextPage = false;
        ViewModel.IsLoadingNextPageProgress = false;
    }
}
