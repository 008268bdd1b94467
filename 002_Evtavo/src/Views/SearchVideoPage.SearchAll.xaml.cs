/*
 * Rebuilds the page's search results across all connected media servers for one keyword.
 * Navigation that carries a refresh request stores the keyword, sets the header and runs the full
 * rebuild. The rebuild cancels and removes every per-server search, clears all result grids and
 * lists, and replaces both cancellation sources. It then runs the server loaders one after
 * another, starts the media and others loads in the background, and re-selects a source button.
 * isRefreshRequested is checked between steps so that a newer request can abandon this run. The
 * Jellyfin, Fnos and Zspace page loaders each fetch one page, queue tile building on the UI thread
 * and mark the end of results.
 */
using System.ComponentModel;
using CommunityToolkit.WinUI;
using Evtavo.Behaviors;
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Resources;
using System.Threading.Channels;
using Windows.UI;

namespace Evtavo.Views;

public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged
{
    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // The flag is cleared before the rebuild, so later navigations skip the rebuild until
        // something sets it again.
        if (GlobalSetting.Instance._bSearchVideoPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bSearchVideoPageResourceNeedRefresh = false;

            // A non-string parameter makes this cast throw InvalidCastException, and a null
            // parameter leaves keyword null.
            keyword = (string)e.Parameter;
            NavigationViewHeaderBehavior.SetHeaderContext(this, StringPool.GetString2001() + keyword + StringPool.GetString2539());
            await OnSearchAllVideoList();
        }

        // Because the search is awaited first, the base call runs only after the rebuild has
        // finished or thrown.
        base.OnNavigatedTo(e);
    }

    /// <summary>
    /// As an async void wrapper, it lets no caller await the search or catch its exceptions.
    /// </summary>
    private async void RunPageLoadAsync()
    {
        await OnSearchAllVideoList();
    }

    private async Task OnSearchAllVideoList()
    {
        // This is reset at the start, so only a request that arrives during the awaits below makes
        // the run return early.
        isRefreshRequested = false;

        // This holds the text of the previously found button so the same source can be selected
        // again after the rebuild. It stays null when hasMediaResults was set.
        string? sToggleButtonContent = null;
        //清除原来的RadioButton，停止原来的数据爬取
        if (hasMediaResults)
        {
            hasMediaResults = false;
        }
        else
        {
            var toggleButtonTemp = FindRadioButton(null);
            sToggleButtonContent = toggleButtonTemp?.Content as string is null ? string.Empty : toggleButtonTemp.Content as string;
        }
        ApplyViewState(LoadState.Idle, false, true);

        // Each server's token is cancelled before its button is removed, so searches still running
        // for the old keyword can stop. The lists are cleared only after the loops, because
        // changing a list inside its foreach would throw.
        foreach (var resource in SearchEmbyRelatedInfoList)
        {
            resource._SearchEmbyVideosTokenSource?.Cancel();
            this.radioButtonPanel.Children.Remove(resource.EmbyRadioButton);
        }
        foreach (var resource in SearchJellyfinRelatedInfoList)
        {
            resource._SearchJellyfinVideosTokenSource?.Cancel();
            this.radioButtonPanel.Children.Remove(resource.JellyfinRadioButton);
        }
        foreach (var resource in SearchFnosRelatedInfoList)
        {
            resource._SearchFnosVideosTokenSource?.Cancel();
            this.radioButtonPanel.Children.Remove(resource.FnosRadioButton);
        }
        foreach (var resource in SearchZspaceRelatedInfoList)
        {
            resource._SearchZspaceVideosTokenSource?.Cancel();
            this.radioButtonPanel.Children.Remove(resource.ZspaceRadioButton);
        }

        SearchEmbyRelatedInfoList.Clear();
        SearchJellyfinRelatedInfoList.Clear();
        SearchFnosRelatedInfoList.Clear();
        SearchZspaceRelatedInfoList.Clear();

        //数据源列表和Pin数据列表清空
        mediaOverlayGrid.Children.Clear();
        mediaContentGrid.Children.Clear();
        othersContentGrid.Children.Clear();
        othersOverlayGrid.Children.Clear();

        //状态变量
        mediaLoadState = LoadState.Idle;

        // The old sources are cancelled and then replaced, so tasks from the previous run see
        // cancellation while the new tasks get fresh tokens.
        mediaLoadCancellation?.Cancel();
        mediaLoadCancellation = new CancellationTokenSource();

        othersLoadCancellation?.Cancel();
        othersLoadCancellation = new CancellationTokenSource();

        // The four server loaders are awaited in turn, so each one finishes before the next starts
        // and before the media and others loads begin.
        await LoadEmbyCredentialsAsync();

        await OnSearchJellyfinVideoList();

        await LoadFnosCredentialsAsync();

        await OnSearchZspaceVideoList();

        if (isRefreshRequested)
        {
            return;
        }

        //预加载数据
        mediaPageIndex = 1;
        // Paging restarts at page 1 with empty images and cleared flags, and this happens before
        // the task starts so it never sees the old keyword's state.
        ImagesOfMedia.Clear();
        isMediaLoadPending = false;
        isMediaLoadStarted = false;
        IsMediaLoadingNextPage = false;
        // The token only stops the task from starting if it is already cancelled. After that,
        // OnSearchMediaVideoList must check cancellation itself.
        mediaLoadTask = Task.Run(OnSearchMediaVideoList, mediaLoadCancellation.Token);
        if (isRefreshRequested)
        {
            return;
        }

        othersPageIndex = 1;
        ImagesOfOthers.Clear();
        isOthersLoadPending = false;
        isOthersLoadStarted = false;
        IsOthersLoadingNextPage = false;
        othersLoadTask = Task.Run(OnSearchOthersVideoList, othersLoadCancellation.Token);
        if (isRefreshRequested)
        {
            return;
        }

        ResetMediaScroll();

        //选择第一个资源或者更改前的资源
        var radioButton = FindRadioButton(sToggleButtonContent);
        if (radioButton is not null)
        {
            if (radioButton.IsChecked == true)
            {
                //程序员注意：必须让它变为null,新知识get/ToggleButton.IsChecked关联属性 Dependency properties that are populated by a framework that don't have a local or style value will return the default value for that property
                //一个得到对象DP,并且没有本都存储的这个DP的值将返回 在元素泛型类初始化 的未改变的默认DP值；而不是“原始用户设计元素”初始化的未改变的默认DP值
                radioButton.IsChecked = null;
            }
            // Going from null to true is a real change of value, so the button's Checked handling
            // runs again even when it was already checked before the rebuild.
            radioButton.IsChecked = true;
        }
        else
        {
            // When no matching button is found, the media source is selected by default.
            this.mediaRadioButton.IsChecked = true;
        }

        // Nothing awaits this task, so the method returns while the wait for load completion runs
        // in the background.
        _ = Task.Run(WaitForLoadCompletionAsync);
    }

    private async Task<bool> LoadJellyfinPageAsync(SearchJellyfinRelatedInfo SearchJellyfinRelatedInfo, int nIndexForPageServer, int RequestLimit)
    {
        // The flag is set before any await, so other code sees the query as running from the
        // moment it starts.
        SearchJellyfinRelatedInfo._bJellyfinDataQuerying = true;
        // The context carries the page, server entry, credentials and keyword to the UI-thread
        // callback that builds the tiles.
        var context = new JellyfinSearchContext { Page = this, RelatedInfo = SearchJellyfinRelatedInfo, Credentials = SearchJellyfinRelatedInfo.JellyfinCredential, SearchKeyword = keyword };
        context.SearchInfo = await NetDiskHelper.JellyfinNetDisk.SearchJellyfinVideo(context.Credentials, keyword, nIndexForPageServer, RequestLimit);
        context.ServerAddress = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString2019(), context.Credentials.user_id);
        // The tiles are built on the UI thread; _bJellyfinDataQuerying stays true until that
        // queued work has run, not just until the network call returns.
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, context.LoadJellyfinImages);
        // Returns false when the reply or its Items is null, and the end flag is left unchanged.
        if (context.SearchInfo != null && context.SearchInfo.Items != null)
        {
            // For example, a RequestLimit of 50 with 30 items returned marks the end. Exactly 50
            // items leaves the flag unchanged, so another page may still be asked for.
            if (RequestLimit > context.SearchInfo.Items.Count)
            {
                SearchJellyfinRelatedInfo._bQueryJellyfinDataHaveReachEnd = true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Works the same way as the Jellyfin loader, for an Fnos server.
    /// </summary>
    private async Task<bool> LoadFnosPageAsync(SearchFnosRelatedInfo SearchFnosRelatedInfo, int nIndexForPageServer, int RequestLimit)
    {
        SearchFnosRelatedInfo._bFnosDataQuerying = true;
        var context = new FnosSearchContext { Page = this, FnosRelated = SearchFnosRelatedInfo, FnosCredentials = SearchFnosRelatedInfo.FnosCredential, Keyword = keyword };
        // The server's reply is stored in the context field named EmbySearchInfo, which the queued
        // callback reads.
        context.EmbySearchInfo = await NetDiskHelper.FnosNetDisk.SearchFnosVideo(context.FnosCredentials, keyword, nIndexForPageServer, RequestLimit);
        context.FnosRootPath = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString2020(), context.FnosCredentials.user_id);
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, context.RunFnosSearchAsync);
        // As with Jellyfin, a null reply or null Items returns false and leaves the end flag as it
        // was.
        if (context.EmbySearchInfo != null && context.EmbySearchInfo.Items != null)
        {
            if (RequestLimit > context.EmbySearchInfo.Items.Count)
            {
                SearchFnosRelatedInfo._bQueryFnosDataHaveReachEnd = true;
            }
            return true;
        }
        return false;
    }

    #region zspace
    /// <summary>
    /// Works the same way as the Jellyfin loader, for a Zspace server; the user name is looked up
    /// by zspace_user_id.
    /// </summary>
    private async Task<bool> LoadZspacePageAsync(SearchZspaceRelatedInfo SearchZspaceRelatedInfo, int nIndexForPageServer, int RequestLimit)
    {
        SearchZspaceRelatedInfo._bZspaceDataQuerying = true;
        var context = new ZspaceSearchContext { Page = this, ZspaceRelated = SearchZspaceRelatedInfo, ZspaceCredentials = SearchZspaceRelatedInfo.ZspaceCredential, Keyword = keyword };
        context.EmbySearchInfo = await NetDiskHelper.ZspaceNetDisk.SearchZspaceVideo(context.ZspaceCredentials, keyword, nIndexForPageServer, RequestLimit);
        // The user name lookup uses the pool string for Zspace with zspace_user_id.
        context.ZspaceRootPath = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString2021(), context.ZspaceCredentials.zspace_user_id);
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, context.RunZspaceSearchAsync);

        // For example, a RequestLimit of 20 with 7 items returned sets the end flag and still
        // returns true.
        if (context.EmbySearchInfo != null && context.EmbySearchInfo.Items != null)
        {
            if (RequestLimit > context.EmbySearchInfo.Items.Count)
            {
                SearchZspaceRelatedInfo._bQueryZspaceDataHaveReachEnd = true;
            }
            return true;
        }
        return false;
    }
    #endregion
}
