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
        // The search is rebuilt only when the global flag asks for it. The flag is cleared first,
        // so returning to the page by back navigation keeps the existing results.
        if (GlobalSetting.Instance._bSearchVideoPageResourceNeedRefresh)
        {
            GlobalSetting.Instance._bSearchVideoPageResourceNeedRefresh = false;

            // The navigation parameter must be the search keyword string, or the cast throws.
            keyword = (string)e.Parameter;
            NavigationViewHeaderBehavior.SetHeaderContext(this, StringPool.GetString2001() + keyword + StringPool.GetString2539());
            await OnSearchAllVideoList();
        }

        HandleNavigatedTo(e);
    }

    private async Task OnSearchAllVideoList()
    {
        isRefreshRequested = false;

        string? sToggleButtonContent = null;
        //清除原来的RadioButton，停止原来的数据爬取
        if (hasMediaResults)
        {
            hasMediaResults = false;
        }
        else
        {
            var toggleButtonTemp = FindRadioButton(null);
            // This runs only when there were no earlier media results. It remembers the caption of
            // the currently selected source button so the same source can be reselected after the
            // rebuild, and uses empty text when nothing is selected.
            sToggleButtonContent = toggleButtonTemp?.Content as string is null ? string.Empty : toggleButtonTemp.Content as string;
        }
        ApplyViewState(LoadState.Idle, false, true);

        // Each server's running search is cancelled before its button is removed and the list is
        // cleared. Otherwise an old search could still add images for the previous keyword.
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

        // The old token sources are cancelled and replaced before the new load tasks start. Any
        // task still holding an old token sees the cancellation, while the new tasks get fresh
        // tokens.
        mediaLoadCancellation?.Cancel();
        mediaLoadCancellation = new CancellationTokenSource();

        othersLoadCancellation?.Cancel();
        othersLoadCancellation = new CancellationTokenSource();

        await OnSearchEmbyVideoList();

        await OnSearchJellyfinVideoList();

        await OnSearchFnosVideoList();

        await OnSearchZspaceVideoList();

        // A navigation during the awaited server searches sets isRefreshRequested. In that case
        // this run stops here and leaves the reset and reload to the newer search.
        if (isRefreshRequested)
        {
            return;
        }

        //预加载数据
        mediaPageIndex = 1;
        ImagesOfMedia.Clear();
        isMediaLoadPending = false;
        isMediaLoadStarted = false;
        IsMediaLoadingNextPage = false;
        mediaLoadTask = Task.Run(LoadDataAsync, mediaLoadCancellation.Token);
        // This is checked again after each task is started, so that a newer search arriving in the
        // meantime is not overridden by this run's selection and scroll reset.
        if (isRefreshRequested)
        {
            return;
        }

        othersPageIndex = 1;
        ImagesOfOthers.Clear();
        isOthersLoadPending = false;
        isOthersLoadStarted = false;
        IsOthersLoadingNextPage = false;
        othersLoadTask = Task.Run(ReloadItemsAsync, othersLoadCancellation.Token);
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
            radioButton.IsChecked = true;
        }
        else
        {
            // If no source button matches the remembered caption, the media list is selected by
            // default.
            this.mediaRadioButton.IsChecked = true;
        }

        _ = Task.Run(ReloadRelatedAsync);
    }

    /// <summary>
    /// Fetches one page of Jellyfin results starting at nIndexForPageServer, up to RequestLimit
    /// items. It then queues the building of the poster images for this server's list.
    /// </summary>
    private async Task<bool> LoadJellyfinPageAsync(SearchJellyfinRelatedInfo SearchJellyfinRelatedInfo, int nIndexForPageServer, int RequestLimit)
    {
        SearchJellyfinRelatedInfo._bJellyfinDataQuerying = true;

        var oJellyfinCredential = SearchJellyfinRelatedInfo.JellyfinCredential;
        var SearchJellyfinResInfo = await NetDiskHelper.JellyfinNetDisk.SearchJellyfinVideo(oJellyfinCredential, keyword, nIndexForPageServer, RequestLimit);
        var userName = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString2019(), oJellyfinCredential.user_id);
        // Result handling is queued to the UI thread because Image, BitmapImage and RadioButton
        // must be created and changed there. _bJellyfinDataQuerying stays true until this queued
        // work has run, not just until the network call returns.
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
        {
            if (SearchJellyfinRelatedInfo.JellyfinRadioButton is not null)
            {
                SearchJellyfinRelatedInfo.JellyfinRadioButton.Content = oJellyfinCredential.server_name + ":" + userName;
            }
            foreach (var imageInfo in SearchJellyfinResInfo.Items)
            {
                // The URL is added to AllImageUrlCache before the image is built, so [^1] is this
                // item's URL. The cache and MediaData grow in step, one entry per item.
                SearchJellyfinRelatedInfo.AllImageUrlCache.Add(NetDiskHelper.JellyfinNetDisk.formatGetJellyfinImageAddress(oJellyfinCredential, imageInfo.Id.ToString()));
                ImageBrush bi3 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(SearchJellyfinRelatedInfo.AllImageUrlCache[^1])),
                    Stretch = Stretch.Fill
                };
                Image image = new()
                {
                    Source = bi3.ImageSource,
                    Stretch = bi3.Stretch,
                    Margin = new Thickness(K_MarginItemsInMediaRegion),
                };
                ToolTipService.SetToolTip(image, imageInfo.Name);
                // The tag is the item id, the split char, then the source name. The click handler
                // can split it to find which server the item came from.
                image.Tag = @imageInfo.Id.ToString() + GlobalSetting.Cll_sRadioButtonPlitChar + "Jellyfin";
                SearchJellyfinRelatedInfo.MediaData.Add(image);
            }
            SearchJellyfinRelatedInfo._bJellyfinDataQuerying = false;
        });
        // Returns false when the reply or its Items is null, and the end flag is left unchanged.
        // The queued UI work above reads Items without this check.
        if (SearchJellyfinResInfo != null && SearchJellyfinResInfo.Items != null)
        {
            // A page shorter than RequestLimit is taken as the last page. For example, with
            // RequestLimit 20 and 12 items, the end flag is set. A full page of 20 leaves it
            // clear, so one more request may come back empty.
            if (RequestLimit > SearchJellyfinResInfo.Items.Count)
            {
                SearchJellyfinRelatedInfo._bQueryJellyfinDataHaveReachEnd = true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Works the same way as the Jellyfin loader, for an Fnos server. Its button is assumed to be
    /// non-null here, with no null check.
    /// </summary>
    private async Task<bool> LoadFnosPageAsync(SearchFnosRelatedInfo SearchFnosRelatedInfo, int nIndexForPageServer, int RequestLimit)
    {
        SearchFnosRelatedInfo._bFnosDataQuerying = true;
        var SearchFnosResInfo = await NetDiskHelper.FnosNetDisk.SearchFnosVideo(SearchFnosRelatedInfo.FnosCredential, keyword, nIndexForPageServer, RequestLimit);
        var userName = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString2020(), SearchFnosRelatedInfo.FnosCredential.user_id);
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
        {
            SearchFnosRelatedInfo.FnosRadioButton.Content = SearchFnosRelatedInfo.FnosCredential.server_name + ":" + userName;
            foreach (var imageInfo in SearchFnosResInfo.Items)
            {
                SearchFnosRelatedInfo.AllImageUrlCache.Add( NetDiskHelper.FnosNetDisk.formatGetImageAddress(SearchFnosRelatedInfo.FnosCredential, imageInfo.SessionId, imageInfo.Id.ToString()));
                ImageBrush bi3 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(SearchFnosRelatedInfo.AllImageUrlCache[^1])),
                    Stretch = Stretch.Fill
                };
                Image image = new()
                {
                    Source = bi3.ImageSource,
                    Stretch = bi3.Stretch,
                    Margin = new Thickness(K_MarginItemsInMediaRegion),
                };
                ToolTipService.SetToolTip(image, imageInfo.Name);
                image.Tag = @imageInfo.Id.ToString() + GlobalSetting.Cll_sRadioButtonPlitChar + "Fnos";
                SearchFnosRelatedInfo.MediaData.Add(image);
            }
            SearchFnosRelatedInfo._bFnosDataQuerying = false;
        });
        if (SearchFnosResInfo != null && SearchFnosResInfo.Items != null)
        {
            if (RequestLimit > SearchFnosResInfo.Items.Count)
            {
                SearchFnosRelatedInfo._bQueryFnosDataHaveReachEnd = true;
            }
            return true;
        }
        return false;
    }

    #region zspace
    /// <summary>
    /// Works the same way as the Jellyfin loader, for a Zspace server. The field names in its
    /// results are lower case.
    /// </summary>
    private async Task<bool> LoadZspacePageAsync(SearchZspaceRelatedInfo SearchZspaceRelatedInfo, int nIndexForPageServer, int RequestLimit)
    {
        SearchZspaceRelatedInfo._bZspaceDataQuerying = true;
        var SearchZspaceResInfo = await NetDiskHelper.ZspaceNetDisk.SearchZspaceVideo(SearchZspaceRelatedInfo.ZspaceCredential, keyword, nIndexForPageServer,RequestLimit);
        var userName = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString2021(), SearchZspaceRelatedInfo.ZspaceCredential.zspace_user_id);
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
        {
            SearchZspaceRelatedInfo.ZspaceRadioButton.Content = SearchZspaceRelatedInfo.ZspaceCredential.server_name + ":" + userName;
            foreach (var imageInfo in SearchZspaceResInfo.Items)
            {
                SearchZspaceRelatedInfo.AllImageUrlCache.Add( NetDiskHelper.ZspaceNetDisk.formatGetImageAddress(SearchZspaceRelatedInfo.ZspaceCredential, imageInfo.session_id, imageInfo.id.ToString()));
                ImageBrush bi3 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(SearchZspaceRelatedInfo.AllImageUrlCache[^1])),
                    Stretch = Stretch.Fill
                };
                Image image = new()
                {
                    Source = bi3.ImageSource,
                    Stretch = bi3.Stretch,
                    Margin = new Thickness(K_MarginItemsInMediaRegion),
                };
                ToolTipService.SetToolTip(image, imageInfo.name);
                image.Tag = @imageInfo.id.ToString() + GlobalSetting.Cll_sRadioButtonPlitChar + "Zspace";
                SearchZspaceRelatedInfo.MediaData.Add(image);
            }
            SearchZspaceRelatedInfo._bZspaceDataQuerying = false;
        });

        if (SearchZspaceResInfo != null && SearchZspaceResInfo.Items != null)
        {
            if (RequestLimit > SearchZspaceResInfo.Items.Count)
            {
                SearchZspaceRelatedInfo._bQueryZspaceDataHaveReachEnd = true;
            }
            return true;
        }
        return false;
    }
    #endregion
}
