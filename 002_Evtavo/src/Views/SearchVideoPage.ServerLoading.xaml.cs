/*
 * Builds one search tab per stored Emby or Fnos account and connects each tab's result view to
 * scroll-driven loading. For each credential it inserts a radio button, creates a related-info
 * object that holds the button, the image collection and later the scroll viewer, adds a view
 * built by CreateItemsGridView to a page grid, and starts a background query with its own
 * cancellation source. When such a view loads, its handler polls for the inner ScrollViewer and
 * then hooks scroll and scroll-bar callbacks. Polling stops early once isRefreshRequested is set.
 */
using CommunityToolkit.WinUI;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media.Animation;
using Evtavo.Helpers;
using Microsoft.UI;
using Evtavo.Models;
using Evtavo.Services;
using CommunityToolkit.WinUI.Converters;
using Windows.Storage;
using Debug = System.Diagnostics.Debug;
using StringPool = Resources.StringPool;

namespace Evtavo.Views;



/// <summary>
/// 视频搜索页面
/// </summary>
public sealed partial class SearchVideoPage : Page, System.ComponentModel.INotifyPropertyChanged
{
    #region 异步写入搜索结果

    public async Task<bool> LoadEmbyCredentialsAsync()
    {
        // Credentials are walked in reverse order. A null result becomes an empty sequence, so the
        // loop does nothing and the method still returns true.
        var embyCredentials = (await NetDiskHelper.GetEmbyCredentialsAsync())?.Reverse() ?? [];
        
        foreach (var embyCredential in embyCredentials)
        {
            var useName = await NetDiskHelper.GetNetDiskUserName(StringPool.SV(), embyCredential.user_id);

            var embyRadioButton = new RadioButton
            {
                GroupName = StringPool.XW(),
                Style = (Style)Resources[StringPool.Xw()],
                Content = useName,
                Tag = useName
            };
            // The Checked handler is attached before the button is inserted, so the button is live
            // from its first appearance.
            embyRadioButton.Checked += OnEmbyRadioChecked;
            InsertRadioButton(embyRadioButton);
            // The integer read from page resources is passed to the info object unchanged.
            var searchEmbyRelatedInfo = new SearchEmbyRelatedInfo(embyCredential, embyRadioButton, (int)Resources[StringPool.nZ()]);
            SearchEmbyRelatedInfoList.Add(searchEmbyRelatedInfo);
            // The info object is passed as the last argument, and OnEmbyLoadedAsync later requires
            // the view's DataContext to be that same object.
            mediaOverlayGrid.Children.Add(CreateItemsGridView(searchEmbyRelatedInfo.ImagesOfEmby, StringPool.XX(),
                searchEmbyRelatedInfo.EmbyRadioButton, OnMediaItemChanging,
                OpenEmbyVideoDetail, OnEmbyLoadedAsync, searchEmbyRelatedInfo));
            // The user name first placed in Tag is replaced here with the info object. After this,
            // code that reads the button's Tag gets the account's data, while the name stays as
            // Content.
            embyRadioButton.Tag = searchEmbyRelatedInfo;


            // The cancellation source is kept on the info object so the query can be cancelled
            // later. The token passed to Task.Run only stops the task from starting if it is
            // cancelled before the task runs.
            searchEmbyRelatedInfo._SearchEmbyVideosTokenSource = new CancellationTokenSource();
            // The task is stored but not awaited. The method therefore returns once every
            // account's UI is built, not when the queries finish.
            searchEmbyRelatedInfo._SearchEmbyVideosTask = Task.Run(async () =>
            {
                try
                {
                    await new EmbyLoadContext { Info = searchEmbyRelatedInfo, Page = this }.QueryEmbyVideosAsync();
                }
                catch (TaskCanceledException)
                {
                    /* Do nothing, ignore this exception */
                }
                catch (Exception exception)
                {
                    // Faults other than TaskCanceledException are logged, so a failing query does
                    // not end without a trace.
                    LogService.Log(exception);
                }
            }, searchEmbyRelatedInfo._SearchEmbyVideosTokenSource.Token);
        }

        return true;
    }

    public async Task<bool> LoadFnosCredentialsAsync()
    {
        var fnosCredentials = (await NetDiskHelper.GetFnosCredentialsAsync())?.Reverse() ?? [];

        foreach (var fnosCredential in fnosCredentials)
        {
            var useName = await NetDiskHelper.GetNetDiskUserName(StringPool.SW(), fnosCredential.user_id);

            var fnosRadioButton = new RadioButton
            {
                GroupName = StringPool.XW(),
                Style = (Style)Resources[StringPool.Xw()],
                Content = useName,
                Tag = useName
            };
            fnosRadioButton.Checked += OnFnosRadioChecked;
            InsertRadioButton(fnosRadioButton);
            var searchFnosRelatedInfo = new SearchFnosRelatedInfo(fnosCredential, fnosRadioButton, (int)Resources[StringPool.nZ()]);
            SearchFnosRelatedInfoList.Add(searchFnosRelatedInfo);
            // Fnos views go into othersContentGrid and use OnPosterItemChanging, unlike Emby
            // views, which use mediaOverlayGrid and OnMediaItemChanging.
            othersContentGrid.Children.Add(CreateItemsGridView(searchFnosRelatedInfo.ImagesOfFnos, StringPool.Xx(),
                searchFnosRelatedInfo.FnosRadioButton, OnPosterItemChanging,
                OpenFnosVideoDetail, OnFnosLoadedAsync, searchFnosRelatedInfo));
            fnosRadioButton.Tag = searchFnosRelatedInfo;

            searchFnosRelatedInfo._SearchFnosVideosTokenSource = new CancellationTokenSource();
            searchFnosRelatedInfo._SearchFnosVideosTask = Task.Run(async () =>
            {
                try
                {
                    await new FnosLoadContext { Info = searchFnosRelatedInfo, Page = this }.QueryFnosVideosAsync();
                }
                catch (TaskCanceledException)
                {
                    /* Do nothing, ignore this exception */
                }
                catch (Exception exception)
                {
                    LogService.Log(exception);
                }
                
            }, searchFnosRelatedInfo._SearchFnosVideosTokenSource.Token);
        }

        return true;
    }

    #endregion
    
    
    #region 加载视频

    /// <summary>
    /// Finds the ScrollViewer inside a loaded Emby result view and connects the scroll handlers
    /// that drive further loading.
    /// </summary>
    private async void OnEmbyLoadedAsync(object sender, RoutedEventArgs e)
    {
        if (sender is not GridView videoGridView)
            return;
        
        // The handler unsubscribes itself first, so the setup runs at most once even if Loaded
        // fires again.
        videoGridView.Loaded -= OnEmbyLoadedAsync;

        if (videoGridView.DataContext is not SearchEmbyRelatedInfo searchEmbyRelatedInfo)
            return;

        // The ScrollViewer may not exist yet when Loaded fires, so the search retries every 100
        // ms. The delay also runs after a successful find, so setup always waits at least 100 ms.
        while (searchEmbyRelatedInfo._searchEmbyScrollViewer is null)
        {
            // A pending refresh ends the wait and leaves the scroll viewer null.
            if (isRefreshRequested)
                return;
            searchEmbyRelatedInfo._searchEmbyScrollViewer = videoGridView.FindDescendant<ScrollViewer>();
            //延迟100毫秒
            await Task.Delay(100);
        }

        // Tag carries the info object so the shared ViewChanged handler can tell which account
        // scrolled.
        searchEmbyRelatedInfo._searchEmbyScrollViewer.Tag = searchEmbyRelatedInfo;
        searchEmbyRelatedInfo._searchEmbyScrollViewer.ViewChanged += OnEmbyScrollViewerViewChanged;
        searchEmbyRelatedInfo._searchEmbyScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, OnEmbyScrollBarVisibilityChanged);
        // When the horizontal bar is collapsed, the ViewChanged handler is called once by hand
        // with null event args, so that handler must accept a null argument.
        if (searchEmbyRelatedInfo._searchEmbyScrollViewer.ComputedHorizontalScrollBarVisibility is Visibility.Collapsed)
            OnEmbyScrollViewerViewChanged(searchEmbyRelatedInfo._searchEmbyScrollViewer, null);
    }

    /// <summary>
    /// Does the same setup as OnEmbyLoadedAsync, using SearchFnosRelatedInfo and the Fnos scroll
    /// handlers.
    /// </summary>
    private async void OnFnosLoadedAsync(object sender, RoutedEventArgs e)
    {
        if (sender is not GridView videoGridView)
            return;
        
        videoGridView.Loaded -= OnFnosLoadedAsync;

        if (videoGridView.DataContext is not SearchFnosRelatedInfo searchFnosRelatedInfo)
            return;

        while (searchFnosRelatedInfo._searchFnosScrollViewer is null)
        {
            if (isRefreshRequested)
                return;
            searchFnosRelatedInfo._searchFnosScrollViewer = videoGridView.FindDescendant<ScrollViewer>();
            //延迟100毫秒
            await Task.Delay(100);
        }

        searchFnosRelatedInfo._searchFnosScrollViewer.Tag = searchFnosRelatedInfo;
        searchFnosRelatedInfo._searchFnosScrollViewer.ViewChanged += OnFnosScrollViewerViewChanged;
        searchFnosRelatedInfo._searchFnosScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, OnFnosScrollBarVisibilityChanged);
        if (searchFnosRelatedInfo._searchFnosScrollViewer.ComputedHorizontalScrollBarVisibility is Visibility.Collapsed)
            OnFnosScrollViewerViewChanged(searchFnosRelatedInfo._searchFnosScrollViewer, null);
    }

    /// <summary>
    /// Does the same setup as OnEmbyLoadedAsync, using SearchJellyfinRelatedInfo and the Jellyfin
    /// scroll handlers.
    /// </summary>
    private async void OnJellyfinLoadedAsync(object sender, RoutedEventArgs e)
    {
        if (sender is not GridView videoGridView)
            return;
        
        videoGridView.Loaded -= OnJellyfinLoadedAsync;

        if (videoGridView.DataContext is not SearchJellyfinRelatedInfo searchJellyfinRelatedInfo)
            return;

        while (searchJellyfinRelatedInfo._searchJellyfinScrollViewer is null)
        {
            if (isRefreshRequested)
                return;
            searchJellyfinRelatedInfo._searchJellyfinScrollViewer = videoGridView.FindDescendant<ScrollViewer>();
            //延迟100毫秒
            await Task.Delay(100);
        }

        searchJellyfinRelatedInfo._searchJellyfinScrollViewer.Tag = searchJellyfinRelatedInfo;
        searchJellyfinRelatedInfo._searchJellyfinScrollViewer.ViewChanged += OnJellyfinScrollViewerViewChanged;
        searchJellyfinRelatedInfo._searchJellyfinScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, OnJellyfinScrollBarVisibilityChanged);
        if (searchJellyfinRelatedInfo._searchJellyfinScrollViewer.ComputedHorizontalScrollBarVisibility is Visibility.Collapsed)
            OnJellyfinScrollViewerViewChanged(searchJellyfinRelatedInfo._searchJellyfinScrollViewer, null);
    }

    #endregion
}
