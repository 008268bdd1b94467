/*
 * Drives incremental paging and thumbnail loading for the lists on the search results page. Each
 * list's ScrollViewer raises ViewChanged. When its offset reaches the bottom, the matching handler
 * asks for the next page and advances that list's page counter only if the load reports success.
 * For the Emby, Jellyfin, Fnos and Zspace lists, the paging state sits on the info object in the
 * viewer's Tag; the media and others lists keep theirs in page fields. Scroll-bar visibility
 * callbacks debounce a recheck, ApplyItemImageAsync fills item thumbnails in the second container
 * phase, and Anim_FocusBoxClose fades out the loading grid.
 */
using CommunityToolkit.WinUI;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Evtavo.Controls;
using Evtavo.Helpers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;

namespace Evtavo.Views;

public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Fades loadingGrid from fully opaque to transparent over 40 ms with a quadratic ease-out and
    /// returns once that time has passed. isMediaScrolling guards against re-entry: a call made
    /// while a fade runs returns at once, and the finally block clears the flag even if starting
    /// the storyboard throws. It also returns early when loadingGrid or mediaOverlayTransform is
    /// null.
    /// </summary>
    public async Task Anim_FocusBoxClose()
    {
        if (isMediaScrolling)
        {
            return;
        }

        if (loadingGrid == null || mediaOverlayTransform == null)
        {
            return;
        }

        isMediaScrolling = true;
        try
        {
            // One span sets both the animation length and the delay awaited below, so the returned
            // task completes about when the fade ends.
            TimeSpan duration = TimeSpan.FromMilliseconds(40);

            QuadraticEase easing = new();
            easing.EasingMode = EasingMode.EaseOut;

            Storyboard storyboard = new Storyboard();
            DoubleAnimation animation = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = new Duration(duration),
                EasingFunction = easing
            };

            Storyboard.SetTarget(animation, loadingGrid);
            Storyboard.SetTargetProperty(animation, "Opacity");
            storyboard.Children.Add(animation);
            storyboard.Begin();

            await Task.Delay(duration);
        }
        finally
        {
            isMediaScrolling = false;
        }
    }

    /// <summary>
    /// Loads the next page of Emby results when the user scrolls to the bottom. The
    /// SearchEmbyRelatedInfo in the viewer's Tag holds this list's page counter, page size and
    /// flags, so events from viewers with another Tag, or none, are ignored.
    /// </summary>
    private async void OnEmbyScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is ScrollViewer scrollViewer)
        {
            object? objTag = scrollViewer.Tag;
            SearchEmbyRelatedInfo? searchEmbyRelatedInfo = objTag as SearchEmbyRelatedInfo;
            if (searchEmbyRelatedInfo != null)
            {
                double verticalOffset = scrollViewer.VerticalOffset;
                double viewportHeight = scrollViewer.ViewportHeight;
                double extentHeight = scrollViewer.ExtentHeight;

                // Bottom test: with an extent of 2000 and a viewport of 600 the threshold is 1400,
                // so an offset of 1400 or more triggers a load. When the content fits the viewport
                // the threshold is zero or negative, and every view change passes.
                if (verticalOffset >= extentHeight - viewportHeight)
                {
                    Console.WriteLine(
                        $"当前Emby Pivot页：{searchEmbyRelatedInfo._EmbyCurrentPage}；滚动距离：{verticalOffset}；需滚动距离：{extentHeight - viewportHeight}；{viewportHeight}/{extentHeight}");

                    // No request once the data has reached its end or while a query is already
                    // running, so the burst of ViewChanged events during one scroll does not send
                    // duplicate requests.
                    if (searchEmbyRelatedInfo._bQueryEmbyDataHaveReachEnd || searchEmbyRelatedInfo._bEmbyDataQuerying)
                    {
                        return;
                    }

                    // Raised before the request and cleared after it whether or not the load
                    // succeeded.
                    searchEmbyRelatedInfo.IsLoadingNextPage = true;

                    // Asks for current page + 1. The counter moves only if the load returns true,
                    // so after a failure the next bottom hit requests the same page again.
                    bool bLoadNextData = await LoadEmbyPageAsync(searchEmbyRelatedInfo,
                        searchEmbyRelatedInfo._EmbyCurrentPage + 1, searchEmbyRelatedInfo._EmbyPageSize);

                    if (bLoadNextData)
                    {
                        searchEmbyRelatedInfo._EmbyCurrentPage++;
                    }

                    searchEmbyRelatedInfo.IsLoadingNextPage = false;
                }
            }
        }
    }

    /// <summary>
    /// Same paging flow as the Emby handler, driven by the SearchJellyfinRelatedInfo in the
    /// viewer's Tag and its Jellyfin counter, page size and flags.
    /// </summary>
    private async void OnJellyfinScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is ScrollViewer scrollViewer)
        {
            object? objTag = scrollViewer.Tag;
            SearchJellyfinRelatedInfo? searchJellyfinRelatedInfo = objTag as SearchJellyfinRelatedInfo;
            if (searchJellyfinRelatedInfo != null)
            {
                double verticalOffset = scrollViewer.VerticalOffset;
                double viewportHeight = scrollViewer.ViewportHeight;
                double extentHeight = scrollViewer.ExtentHeight;

                if (verticalOffset >= extentHeight - viewportHeight)
                {
                    Console.WriteLine(
                        $"当前Jellyfin Pivot页：{searchJellyfinRelatedInfo._JellyfinCurrentPage}；滚动距离：{verticalOffset}；需滚动距离：{extentHeight - viewportHeight}；{viewportHeight}/{extentHeight}");

                    if (searchJellyfinRelatedInfo._bQueryJellyfinDataHaveReachEnd ||
                        searchJellyfinRelatedInfo._bJellyfinDataQuerying)
                    {
                        return;
                    }

                    searchJellyfinRelatedInfo.IsLoadingNextPage = true;

                    bool bLoadNextData = await LoadJellyfinPageAsync(searchJellyfinRelatedInfo,
                        searchJellyfinRelatedInfo._JellyfinCurrentPage + 1,
                        searchJellyfinRelatedInfo._JellyfinPageSize);

                    // Only a successful load advances _JellyfinCurrentPage; on false the next
                    // bottom hit retries the same page.
                    if (bLoadNextData)
                    {
                        searchJellyfinRelatedInfo._JellyfinCurrentPage++;
                    }

                    searchJellyfinRelatedInfo.IsLoadingNextPage = false;
                }
            }
        }
    }

    /// <summary>
    /// Same paging flow for the Fnos list, using the SearchFnosRelatedInfo in the viewer's Tag.
    /// </summary>
    private async void OnFnosScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is ScrollViewer scrollViewer)
        {
            object? objTag = scrollViewer.Tag;
            SearchFnosRelatedInfo? searchFnosRelatedInfo = objTag as SearchFnosRelatedInfo;
            if (searchFnosRelatedInfo != null)
            {
                double verticalOffset = scrollViewer.VerticalOffset;
                double viewportHeight = scrollViewer.ViewportHeight;
                double extentHeight = scrollViewer.ExtentHeight;

                if (verticalOffset >= extentHeight - viewportHeight)
                {
                    Console.WriteLine(
                        $"当前Fnos Pivot页：{searchFnosRelatedInfo._FnosCurrentPage}；滚动距离：{verticalOffset}；需滚动距离：{extentHeight - viewportHeight}；{viewportHeight}/{extentHeight}");

                    // Skips the request when the Fnos data has ended or a Fnos query is still
                    // running.
                    if (searchFnosRelatedInfo._bQueryFnosDataHaveReachEnd ||
                        searchFnosRelatedInfo._bFnosDataQuerying)
                    {
                        return;
                    }

                    searchFnosRelatedInfo.IsLoadingNextPage = true;

                    bool bLoadNextData = await LoadFnosPageAsync(searchFnosRelatedInfo,
                        searchFnosRelatedInfo._FnosCurrentPage + 1, searchFnosRelatedInfo._FnosPageSize);

                    if (bLoadNextData)
                    {
                        searchFnosRelatedInfo._FnosCurrentPage++;
                    }

                    searchFnosRelatedInfo.IsLoadingNextPage = false;
                }
            }
        }
    }

    /// <summary>
    /// Same paging flow for the Zspace list, using the SearchZspaceRelatedInfo in the viewer's Tag.
    /// </summary>
    private async void OnZspaceScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        if (sender is ScrollViewer scrollViewer)
        {
            object? objTag = scrollViewer.Tag;
            SearchZspaceRelatedInfo? searchZspaceRelatedInfo = objTag as SearchZspaceRelatedInfo;
            if (searchZspaceRelatedInfo != null)
            {
                double verticalOffset = scrollViewer.VerticalOffset;
                double viewportHeight = scrollViewer.ViewportHeight;
                double extentHeight = scrollViewer.ExtentHeight;

                if (verticalOffset >= extentHeight - viewportHeight)
                {
                    Console.WriteLine(
                        $"当前Fnos Pivot页：{searchZspaceRelatedInfo._ZspaceCurrentPage}；滚动距离：{verticalOffset}；需滚动距离：{extentHeight - viewportHeight}；{viewportHeight}/{extentHeight}");

                    if (searchZspaceRelatedInfo._bQueryZspaceDataHaveReachEnd ||
                        searchZspaceRelatedInfo._bZspaceDataQuerying)
                    {
                        return;
                    }

                    searchZspaceRelatedInfo.IsLoadingNextPage = true;

                    bool bLoadNextData = await LoadZspacePageAsync(searchZspaceRelatedInfo,
                        searchZspaceRelatedInfo._ZspaceCurrentPage + 1,
                        searchZspaceRelatedInfo._ZspacePageSize);

                    if (bLoadNextData)
                    {
                        searchZspaceRelatedInfo._ZspaceCurrentPage++;
                    }

                    searchZspaceRelatedInfo.IsLoadingNextPage = false;
                }
            }
        }
    }

    /// <summary>
    /// Paging for the media list. Its page index and load flags are page fields, the page size is
    /// fixed at 30, and any ScrollViewer sender is accepted with no Tag check.
    /// </summary>
    private async void OnMediaScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        ScrollViewer? scrollViewer = sender as ScrollViewer;
        if (scrollViewer != null)
        {
            double verticalOffset = scrollViewer.VerticalOffset;
            double viewportHeight = scrollViewer.ViewportHeight;
            double extentHeight = scrollViewer.ExtentHeight;

            if (verticalOffset >= extentHeight - viewportHeight)
            {
                Console.WriteLine(
                    $"当前视频 Pivot页：{mediaPageIndex}；滚动距离：{verticalOffset}；需滚动距离：{extentHeight - viewportHeight}；{viewportHeight}/{extentHeight}");

                // Either flag set means a media load is pending or already started, so a bottom
                // hit then does nothing.
                if (isMediaLoadPending || isMediaLoadStarted)
                {
                    return;
                }

                IsMediaLoadingNextPage = true;

                // With mediaPageIndex at 2 this asks for page 3 with 30 items; the index becomes 3
                // only if the search returns true.
                bool bLoadNextData =
                    await OnSearchMediaVideoList(mediaPageIndex + 1, 30);

                if (bLoadNextData)
                {
                    mediaPageIndex += 1;
                }

                IsMediaLoadingNextPage = false;
            }
        }
    }

    /// <summary>
    /// Same flow as the media handler for the others list, using othersPageIndex, the others load
    /// flags and a page size of 30.
    /// </summary>
    private async void OnOtherScrollViewerViewChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
    {
        ScrollViewer? scrollViewer = sender as ScrollViewer;
        if (scrollViewer != null)
        {
            double verticalOffset = scrollViewer.VerticalOffset;
            double viewportHeight = scrollViewer.ViewportHeight;
            double extentHeight = scrollViewer.ExtentHeight;

            if (verticalOffset >= extentHeight - viewportHeight)
            {
                Console.WriteLine(
                    $"当前Others视频 Pivot页：{othersPageIndex}；滚动距离：{verticalOffset}；需滚动距离：{extentHeight - viewportHeight}；{viewportHeight}/{extentHeight}");

                if (isOthersLoadPending || isOthersLoadStarted)
                {
                    return;
                }

                IsOthersLoadingNextPage = true;

                bool bLoadNextData =
                    await OnSearchOthersVideoList(othersPageIndex + 1, 30);

                if (bLoadNextData)
                {
                    othersPageIndex += 1;
                }

                IsOthersLoadingNextPage = false;
            }
        }
    }

    /// <summary>
    /// Handles ContainerContentChanging and acts only in phase 1, and only when the container's
    /// template root is a SearchCommonVideoGridViewItem with an Image named VideoImage. It links
    /// the item's ImageFileInfo to that Image, then fetches the thumbnail and applies it. Any
    /// exception in that work sets the placeholder image instead.
    /// </summary>
    private async void ApplyItemImageAsync(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase == 1)
        {
            var item = args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem;
            var imageElement = (Image?)item?.FindName("VideoImage");

            if (imageElement != null)
            {
                try
                {
                    if (args.Item is ImageFileInfo fileInfo)
                    {
                        // Tags the Image with a new string built from the item's Caption, the
                        // value the thumbnail's Tag check compares against.
                        imageElement.Tag = new string(item!.Caption);
                        // Stores the Image on the file info, so code holding only the
                        // ImageFileInfo can reach the element that shows it.
                        fileInfo.ImageObj = imageElement;
                        // The placeholder is set only when the element's DataContext is itself an
                        // Image that has no Source yet.
                        var placeholder = imageElement.DataContext as Image;
                        if (placeholder is not null && placeholder is not null &&
                            placeholder.Source == null)
                        {
                            placeholder!.Source = mediaPlaceholderImage;
                        }

                        // Containers are reused as the list scrolls, so each handler is removed
                        // before it is added. Without this, every reuse would attach it again and
                        // it would fire several times per image.
                        imageElement.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                        imageElement.ImageFailed += ItemImageExceptionRoutedEventHandler;

                        imageElement.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                        imageElement.ImageOpened += ItemImageOpenedRoutedEventHandler;

                        // The awaited thumbnail goes through the same Tag check as the callback, so
                        // a container reused for another item while loading keeps that item's image.
                        var bitmap =
                            await fileInfo.GetImageThumbnailAsync(new ImageSetter { ImageInfo = fileInfo }.ApplyImage);
                        // The returned bitmap is applied through a fresh ImageSetter for the same
                        // fileInfo, in addition to the setter handed to GetImageThumbnailAsync.
                        new ImageSetter { ImageInfo = fileInfo }.ApplyImage(bitmap);
                    }
                }
                catch (Exception)
                {
                    //我们这里直接赋值一张默认图片也好
                    imageElement.Source = mediaPlaceholderImage;
                }
            }
        }
    }
}

public sealed partial class SearchVideoPage
{
    // When a list's vertical scroll bar changes, its near-end check runs again once the bar has
    // settled for 500 ms, so a list that fits without scrolling still loads its next page.
    private void OnMediaScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
        => mediaLoadTimer.Debounce(new MediaVisibilityState { Page = this, Target = sender, Visibility = (Visibility)sender.GetValue(dp) }.Execute, TimeSpan.FromMilliseconds(500));

    /// <summary>
    /// Same debounce for the others list on othersLoadTimer, so the media and others lists restart
    /// their 500 ms waits independently.
    /// </summary>
    private void OnOtherScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
        => othersLoadTimer.Debounce(new OtherVisibilityState { Page = this, Target = sender, Visibility = (Visibility)sender.GetValue(dp) }.Execute, TimeSpan.FromMilliseconds(500));

    /// <summary>
    /// Each Emby result set has its own timer on its SearchEmbyRelatedInfo, so a change in one list
    /// does not restart another list's wait. Senders without that Tag are ignored. Unlike the other
    /// lists, the state passes the viewer as Sender and runs RefreshIfVisible.
    /// </summary>
    private void OnEmbyScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        if (sender is ScrollViewer { Tag: SearchEmbyRelatedInfo info })
            info._SearchEmbyScrollViewerVerticalScrollBarVisibilityMonitorTimer.Debounce(new EmbyVisibilityState { Page = this, Sender = sender, Visibility = (Visibility)sender.GetValue(dp) }.RefreshIfVisible, TimeSpan.FromMilliseconds(500));
    }

    /// <summary>
    /// Jellyfin variant: the timer comes from the SearchJellyfinRelatedInfo in the Tag, and the
    /// Visibility is read when the change fires.
    /// </summary>
    private void OnJellyfinScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        if (sender is ScrollViewer { Tag: SearchJellyfinRelatedInfo info })
            info._SearchJellyfinScrollViewerVerticalScrollBarVisibilityMonitorTimer.Debounce(new JellyfinVisibilityState { Page = this, Target = sender, Visibility = (Visibility)sender.GetValue(dp) }.Execute, TimeSpan.FromMilliseconds(500));
    }

    /// <summary>
    /// Fnos variant, debounced on the timer held by that list's SearchFnosRelatedInfo.
    /// </summary>
    private void OnFnosScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        if (sender is ScrollViewer { Tag: SearchFnosRelatedInfo info })
            info._SearchFnosScrollViewerVerticalScrollBarVisibilityMonitorTimer.Debounce(new FnosVisibilityState { Page = this, Target = sender, Visibility = (Visibility)sender.GetValue(dp) }.Execute, TimeSpan.FromMilliseconds(500));
    }

    /// <summary>
    /// Zspace variant, debounced on the timer held by that list's SearchZspaceRelatedInfo.
    /// </summary>
    private void OnZspaceScrollBarVisibilityChanged(DependencyObject sender, DependencyProperty dp)
    {
        if (sender is ScrollViewer { Tag: SearchZspaceRelatedInfo info })
            info._SearchZspaceScrollViewerVerticalScrollBarVisibilityMonitorTimer.Debounce(new ZspaceVisibilityState { Page = this, Target = sender, Visibility = (Visibility)sender.GetValue(dp) }.Execute, TimeSpan.FromMilliseconds(500));
    }

    /// <summary>
    /// The explicit values keep Idle at 0, the default for a field of this type, so an unset state
    /// reads as Idle.
    /// </summary>
    private enum LoadState
    {
        Idle = 0,
        Loading = 1,
        Loaded = 2
    }
}
