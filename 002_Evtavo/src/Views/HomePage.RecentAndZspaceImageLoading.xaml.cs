/*
 * Loads thumbnails for several HomePage item lists as their containers are realized, and routes
 * item clicks to detail pages. Each ContainerContentChanging handler acts only in phase 1. It
 * finds the named Image inside the container's template and links it to the data item through
 * ImageObj and Tag. It then sets a placeholder, re-hooks the ImageFailed and ImageOpened handlers,
 * and awaits the item's GetImageThumbnailAsync. A callback passed to that method can also set the
 * Source later. The placeholder fields and the shared handlers come from the rest of the partial
 * class.
 */
using System.ComponentModel;
using Windows.Foundation;
using Windows.System;
using CommunityToolkit.WinUI;
using Evtavo.Controls;
using Evtavo.Core;
using Evtavo.Helpers;
using Evtavo.ViewModels;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Fills the thumbnail of a recent-play card; bannerImage is the placeholder on every path
    /// without a usable thumbnail.
    /// </summary>
    private async void OnRecentPlayStackPanelContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs e)
    {
        // Phase 0 and any later phase fall through untouched, so the thumbnail work runs at most
        // once per phase-1 notification.
        if (e.Phase == 1)
        {
            // Nothing happens, not even a placeholder, unless the template root is a
            // RecentPlayGridViewItem containing an Image named "ThumbnailImage".
            if ((e.ItemContainer.ContentTemplateRoot as RecentPlayGridViewItem) is RecentPlayGridViewItem item &&
               item.FindName("ThumbnailImage") is Microsoft.UI.Xaml.Controls.Image sourceImage)
            {
                try
                {
                    var fileItem = e.Item as ImageFileInfo;
                    // An item that is not an ImageFileInfo only gets the banner; no handlers are
                    // hooked and no download starts.
                    if (fileItem == null)
                    {
                        sourceImage.Source = bannerImage;
                        return;
                    }
                    // Tag gets a new string built from the card caption's characters, and the data
                    // item keeps a reference to this Image, so the link follows the current
                    // binding of the recycled container.
                    sourceImage.Tag = new string(item.Caption);
                    fileItem.ImageObj = sourceImage;
                    // This only touches an Image found in the DataContext of the thumbnail: it
                    // gets the placeholder if it has no Source. The thumbnail's own Source is not
                    // changed here.
                    if (sourceImage?.DataContext is Microsoft.UI.Xaml.Controls.Image image)
                    {
                        if (image?.Source == null)
                        {
                            image.Source = bannerImage;
                        }
                    }
                    // Removing before adding keeps one subscription per handler when a container
                    // is reused: after one bind the -= does nothing, and after a rebind it removes
                    // the earlier copy before re-adding. OnImageUnloaded is hooked to ImageOpened.
                    sourceImage.ImageFailed -= RecentPlayItemImageExceptionRoutedEventHandler;
                    sourceImage.ImageFailed += RecentPlayItemImageExceptionRoutedEventHandler;
                    sourceImage.ImageOpened -= OnImageUnloaded;
                    sourceImage.ImageOpened += OnImageUnloaded;
                    // The awaited call can finish after the container was recycled for another
                    // item. The callback sets the poster itself when a download finishes later.
                    var thumbnail = await fileItem.GetImageThumbnailAsync(i => sourceImage.Source = i);

                    // A null thumbnail shows the banner rather than leaving the Source empty.
                    if (thumbnail != null)
                    {
                        sourceImage.Source = thumbnail;
                    }
                    else
                    {
                        sourceImage.Source = bannerImage;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the steps above, including the awaited download, ends
                    // with the banner.
                    sourceImage.Source = bannerImage;
                }
            }
        }
    }
    /// <summary>
    /// Same flow as the recent-play handler, but it uses emptyPlaceholderImage and the video
    /// failure handler.
    /// </summary>
    private async void OnVideoContainerChangingAsync(ListViewBase sender, ContainerContentChangingEventArgs e)
    {
        if (e.Phase == 1)
        {
            // The Image name depends on the template: an OthersGridViewItem root is searched for
            // "thumbnailImage", any other FrameworkElement for "PosterImage".
            if ((e.ItemContainer.ContentTemplateRoot as FrameworkElement)?.FindName(e.ItemContainer.ContentTemplateRoot is OthersGridViewItem ? "thumbnailImage" : "PosterImage") is Microsoft.UI.Xaml.Controls.Image sourceImage)
            {
                try
                {
                    var fileItem = e.Item as ImageFileInfo;
                    if (fileItem == null)
                    {
                        sourceImage.Source = emptyPlaceholderImage;
                        return;
                    }
                    // Here Tag is built from the file item's ImageName, not from a caption.
                    sourceImage.Tag = new string(fileItem.ImageName);
                    fileItem.ImageObj = sourceImage;
                    if (sourceImage?.DataContext is Microsoft.UI.Xaml.Controls.Image image)
                    {
                        if (image?.Source == null)
                        {
                            image.Source = emptyPlaceholderImage;
                        }
                    }
                    sourceImage.ImageFailed -= VideoItemImageExceptionRoutedEventHandler;
                    sourceImage.ImageFailed += VideoItemImageExceptionRoutedEventHandler;
                    sourceImage.ImageOpened -= OnImageUnloaded;
                    sourceImage.ImageOpened += OnImageUnloaded;
                    // Like the recent-play list, the await can finish after the container has been
                    // recycled, and the callback may set the Source on its own.
                    var thumbnail = await fileItem.GetImageThumbnailAsync(i => sourceImage.Source = i);

                    if (thumbnail != null)
                    {
                        sourceImage.Source = thumbnail;
                    }
                    else
                    {
                        sourceImage.Source = emptyPlaceholderImage;
                    }
                }
                catch (Exception)
                {
                    sourceImage.Source = emptyPlaceholderImage;
                }
            }
        }
    }
    /// <summary>
    /// Thumbnail loader for the media panel, with mediaPlaceholderImage as the fallback.
    /// </summary>
    private async void OnZspaceVideoMediaPanelContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs e)
    {
        if (e.Phase == 1)
        {
            if ((e.ItemContainer.ContentTemplateRoot as MediaGridViewItem) is MediaGridViewItem item &&
               item.FindName("ThumbnailImage") is Microsoft.UI.Xaml.Controls.Image sourceImage)
            {
                try
                {

                    var fileItem = e.Item as ImageFileInfo;
                    if (fileItem == null)
                    {
                        // Unlike the two handlers above, a non-ImageFileInfo item returns without
                        // setting any placeholder.
                        return;
                    }
                    sourceImage.Tag = new string(item.Caption);
                    fileItem.ImageObj = sourceImage;
                    // 显示默认图片
                    if (sourceImage?.DataContext is Microsoft.UI.Xaml.Controls.Image image)
                    {
                        if (image?.Source == null)
                        {
                            image.Source = mediaPlaceholderImage;
                        }
                    }

                    sourceImage.ImageFailed -= ZspaceMediaItemImageExceptionRoutedEventHandler;
                    sourceImage.ImageFailed += ZspaceMediaItemImageExceptionRoutedEventHandler;
                    sourceImage.ImageOpened -= OnImageUnloaded;
                    sourceImage.ImageOpened += OnImageUnloaded;
                    var thumbnail = await fileItem.GetImageThumbnailAsync(i => sourceImage.Source = i);
                    // The result is assigned even when it is null, which clears the Source instead
                    // of showing the placeholder; only an exception restores
                    // mediaPlaceholderImage.
                    sourceImage.Source = thumbnail;
                }
                catch (Exception)
                {
                    sourceImage.Source = mediaPlaceholderImage;
                }
            }
        }
    }
    /// <summary>
    /// Poster loader for film cards. The fallback depends on whether the item is marked as not
    /// entering a detail view, and the failure handler is a per-binding lambda.
    /// </summary>
    private async void OnZspaceVideoStackPanelContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs e)
    {
        if (e.Phase == 1)
        {
            if ((e.ItemContainer.ContentTemplateRoot as FilmGridViewItem) is FilmGridViewItem item &&
               item.FindName("PosterImage") is Microsoft.UI.Xaml.Controls.Image sourceImage)
            {
                var item_ = e.Item as ZspaceImageFileInfo;
                if (item_ == null)
                {
                    return;
                }
                // needSet is true only when IsShouldEnterDetail is exactly false; a null
                // ZspaceRelatedInfo makes the left side null, and null == false is false.
                bool needSet = item_.ZspaceRelatedInfo?.Item.IsShouldEnterDetail == false;
                RoutedEventHandler imageOpenHandler = null;
                ExceptionRoutedEventHandler imageFailedHandler = null;
                // The fallback is circleFallbackImage when needSet is true, otherwise circleImage.
                var FailedImagePath = needSet ? circleFallbackImage : circleImage;
                Microsoft.UI.Xaml.Controls.Image _ProgressRingCore = item?.FindName("ProgressRingCore") as Microsoft.UI.Xaml.Controls.Image;
                sourceImage.Tag = new string(item.Caption);
                item_.ImageObj = sourceImage;
                try
                {
                    if (sourceImage?.DataContext is Microsoft.UI.Xaml.Controls.Image image)
                    {
                        if (image?.Source == null)
                        {
                            image.Source = FailedImagePath;
                        }
                    }
                    sourceImage.ImageOpened -= OnImageUnloaded;
                    sourceImage.ImageOpened += OnImageUnloaded;
                    // With needSet true, a non-Theme item and an empty Primary image tag, there is
                    // nothing to download, so the circle fallback is shown and no failure handler
                    // is hooked.
                    if (needSet && item_.ZspaceRelatedInfo?.Item.Type != MediaType.Theme && string.IsNullOrEmpty(item_.ZspaceRelatedInfo?.Item.ImageTags?.Primary))
                    {
                        sourceImage.Source = circleFallbackImage;
                        return;
                    }

                    // Both lambdas capture this sourceImage and FailedImagePath, so a failed load
                    // falls back to the image chosen for this binding.
                    imageFailedHandler = (s, e) =>
                    {
                        // 图片加载失败时显示默认图片
                        sourceImage.Source = FailedImagePath;
                    };
                    imageOpenHandler = (s, e) =>
                    {
                    };
                    // The lambdas are new delegate instances on every call, so the -= lines below
                    // only match these instances and any earlier lambda subscriptions stay on the
                    // Image; these are also passed to ReplaceFilmImageHandlers before subscribing.
                    this.ReplaceFilmImageHandlers(sourceImage, imageFailedHandler, imageOpenHandler);
                    sourceImage.ImageFailed -= imageFailedHandler;
                    sourceImage.ImageFailed += imageFailedHandler;
                    sourceImage.ImageOpened -= imageOpenHandler;
                    sourceImage.ImageOpened += imageOpenHandler;

                    var thumbnail = await item_.GetImageThumbnailAsync(i => sourceImage.Source = i);
                    // As in the media panel, a null result leaves the poster empty;
                    // FailedImagePath is used only on an exception or through the ImageFailed
                    // lambda.
                    sourceImage.Source = thumbnail;
                }
                catch (Exception)
                {
                    // 发生异常时显示默认图片
                    sourceImage.Source = FailedImagePath;
                }
            }
        }
    }
    /// <summary>
    /// Thumbnail loader for Jellyfin media cards, matching the media panel handler but using
    /// jellyfinMediaImagePlaceholder and its own failure handler.
    /// </summary>
    private async void OnJellyfinMediaStackPanelContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs e)
    {
        if (e.Phase == 1)
        {
            if ((e.ItemContainer.ContentTemplateRoot as MediaGridViewItem) is MediaGridViewItem item &&
                           item.FindName("ThumbnailImage") is Microsoft.UI.Xaml.Controls.Image sourceImage)
            {
                try
                {

                    var fileItem = e.Item as ImageFileInfo;
                    if (fileItem == null)
                    {
                        return;
                    }
                    sourceImage.Tag = new string(item.Caption);
                    fileItem.ImageObj = sourceImage;

                    if (sourceImage?.DataContext is Microsoft.UI.Xaml.Controls.Image image)
                    {
                        if (image?.Source == null)
                        {
                            image.Source = jellyfinMediaImagePlaceholder;
                        }
                    }

                    sourceImage.ImageFailed -= JellyfinMediaItemImageExceptionRoutedEventHandler;
                    sourceImage.ImageFailed += JellyfinMediaItemImageExceptionRoutedEventHandler;

                    sourceImage.ImageOpened -= OnImageUnloaded;
                    sourceImage.ImageOpened += OnImageUnloaded;

                    // The callback may set the Source after the await has returned, and the
                    // assignment below then overwrites it, with null if the result is null.
                    var thumbnail = await fileItem.GetImageThumbnailAsync(i => sourceImage.Source = i);
                    sourceImage.Source = thumbnail;
                }
                catch (Exception)
                {
                    sourceImage.Source = jellyfinMediaImagePlaceholder;
                }
            }
        }
    }
    /// <summary>
    /// Opens the detail page that matches the clicked item's runtime type; async void, because the
    /// deferred cloud case awaits resolution before navigating.
    /// </summary>
    private async void ItemClickSendNotificationAction(object sender, ItemClickEventArgs e)
    {
        // Cases are tested top to bottom, so if one listed type derives from another, the earlier
        // case takes the click.
        switch (e.ClickedItem)
        {
            case TVSeriesImageFileInfo _:
                // Each navigation passes the detail view model's full type name as the page key,
                // the clicked item, and true.
                ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, e.ClickedItem as TVSeriesImageFileInfo, true);
                break;
            case FilmImageFileInfo _:
                ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName, e.ClickedItem as FilmImageFileInfo, true);
                break;
            case EmbyImageFileInfo _:
                ShellPage.ShellNavigateToPage(this, typeof(EmbyVideoDetailViewModel).FullName, e.ClickedItem as EmbyImageFileInfo, true);
                break;
            case JellyfinImageFileInfo _:
                ShellPage.ShellNavigateToPage(this, typeof(JellyfinVideoDetailViewModel).FullName, e.ClickedItem as JellyfinImageFileInfo, true);
                break;
            case FnosImageFileInfo _:
                ShellPage.ShellNavigateToPage(this, typeof(FnosVideoDetailViewModel).FullName, e.ClickedItem as FnosImageFileInfo, true);
                break;
            case ZspaceImageFileInfo _:
                ShellPage.ShellNavigateToPage(this, typeof(ZspaceVideoDetailViewModel).FullName, e.ClickedItem as ZspaceImageFileInfo, true);
                break;
            case DeferredCloudImageFileInfo deferred:
                // Deferred cloud items are not navigated to directly; DeferredCloudCardResolver
                // receives the page and the item.
                await DeferredCloudCardResolver.ResolveAndNavigateAsync(this, deferred);
                break;
            // Items of any other type are ignored.
            default:
                break;
        }
    }
}
