/*
 * Loads thumbnails into the images of recycled grid item containers as the category, media and
 * film lists bring items into view. Each handler acts only in phase 1 of ContainerContentChanging.
 * It finds a named Image in the container's template root, links the item to that Image, shows a
 * placeholder where needed, attaches failure and open handlers, and then awaits the item's
 * thumbnail. The three film handlers also pick their fallback from the item's related library data
 * and attach new lambdas on each call, so they share ReplaceFilmImageHandlers and its weak table
 * to detach the lambdas an earlier binding left on a recycled Image. Exceptions during a load are
 * caught and replaced by a fallback image.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.Web.WebView2.Core;
using System.Diagnostics.CodeAnalysis;
using WinUIEx;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Input;
using System.Runtime.CompilerServices;
using SharpCompress;
using Evtavo.Controls;
using Microsoft.Extensions.Logging;
using SharpCompress.Archives;
using SharpCompress.Readers;
using Microsoft.UI.Xaml.Input;
using Windows.Foundation.Metadata;
using Windows.Media;
using Windows.System;
using Windows.UI.ViewManagement;
using Microsoft.UI.Xaml.Media.Imaging;
using System.ComponentModel.Design.Serialization;
using Windows.Graphics;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Windowing;
using Windows.Graphics.Imaging;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Media.Media3D;
using Path = System.IO.Path;
using DateTime = System.DateTime;
using CommunityToolkit.Mvvm.ComponentModel;
using Windows.Storage.Pickers;
using Windows.Storage;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Fills a category tile's front image. When the thumbnail is null, the load throws, or the
    /// item is not an ImageFileInfo, the tile shows categoryPlaceholderImage.
    /// </summary>
    private async void OnCategoryContainerChangingAsync(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // Only phase 1 of the container update is handled; calls for any other phase return at
        // once.
        if (args.Phase != 1)
        {
            return;
        }

        // Containers are recycled, so the template root and its front image are looked
        // up again on each call. A template without that image yields null and the item is
        // skipped.
        CategoryGridViewItem? cgvi = args.ItemContainer.ContentTemplateRoot as CategoryGridViewItem;
        Image? itemContainer = (Image?)cgvi?.FindName("ForegroundImage");
        if (itemContainer == null)
        {
            return;
        }

        try
        {
            if (args.Item is ImageFileInfo image)
            {
                // cgvi is non-null here, because itemContainer came from cgvi?.FindName and was
                // checked for null, so the null-forgiving operator holds.
                itemContainer.Tag = new string(cgvi!.Caption);

                // Points the item at the Image that now displays it, replacing whatever Image it
                // held before.
                image.ImageObj = itemContainer;
                // Matches only when the Image's DataContext is itself an Image whose Source is
                // null. That Image then gets the placeholder, and any other DataContext is left
                // alone.
                if (itemContainer.DataContext is Image { Source: null } dataContextImage)
                {
                    dataContextImage.Source = this.categoryPlaceholderImage;
                }

                // Removing before adding keeps one subscription per method on a recycled
                // container. Delegates built from the same method on the same page compare equal,
                // so without the removal each rebinding would add another call.
                itemContainer.ImageFailed -= this.CategoryItemImageExceptionRoutedEventHandler;
                itemContainer.ImageFailed += this.CategoryItemImageExceptionRoutedEventHandler;
                itemContainer.ImageOpened -= this.OnImageUnloaded;
                itemContainer.ImageOpened += this.OnImageUnloaded;

                // The callback lets GetImageThumbnailAsync set the source itself before the await
                // completes. The awaited result is assigned afterwards, and a null result falls
                // back to the placeholder.
                itemContainer.Source = await image.GetImageThumbnailAsync(i => itemContainer.Source = i) ?? this.categoryPlaceholderImage;
            }
            else
            {
                itemContainer.Source = this.categoryPlaceholderImage;
            }
        }
        catch (Exception)
        {
            // The method is async void, so an exception that escaped here, including one from the
            // awaited thumbnail load, would not return to any caller; it is caught and the
            // placeholder shown instead.
            itemContainer.Source = this.categoryPlaceholderImage;
        }
    }
  
    /// <summary>
    /// Follows the category handler's steps for media tiles whose Image is named ThumbnailImage,
    /// with fnosMediaImagePlaceholder as the fallback. An item that is not an ImageFileInfo leaves
    /// the Image untouched, and the awaited thumbnail is assigned without a null fallback.
    /// </summary>
    private async void OnFnosMediaContainerChangingAsync(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase != 1)
        {
            return;
        }

        MediaGridViewItem? cgvi = args.ItemContainer.ContentTemplateRoot as MediaGridViewItem;
        Image? itemContainer = (Image?)cgvi?.FindName("ThumbnailImage");
        if (itemContainer == null)
        {
            return;
        }

        try
        {
            if (args.Item is ImageFileInfo image)
            {
                itemContainer.Tag = new string(cgvi!.Caption);

                image.ImageObj = itemContainer;
                if (itemContainer.DataContext is Image { Source: null } dataContextImage)
                {
                    dataContextImage.Source = this.fnosMediaImagePlaceholder;
                }
                itemContainer.ImageFailed -= this.FnosMediaItemImageExceptionRoutedEventHandler;
                itemContainer.ImageFailed += this.FnosMediaItemImageExceptionRoutedEventHandler;
                itemContainer.ImageOpened -= this.OnImageUnloaded;
                itemContainer.ImageOpened += this.OnImageUnloaded;

                itemContainer.Source = await image.GetImageThumbnailAsync(i => itemContainer.Source = i);
            }
        }
        catch (Exception)
        {
            // Covers exceptions raised before or after the await, since the whole binding runs
            // inside the try.
            itemContainer.Source = this.fnosMediaImagePlaceholder;
        }
    }
  
    /// <summary>
    /// Fills the ItemImage of a film tile for FnosImageFileInfo items; other item types leave the
    /// Image unchanged. The fallback depends on whether the item is a theme cover, and the failure
    /// and open handlers are new lambdas on each call.
    /// </summary>
    private async void OnFnosFilmContainerChangingAsync(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase != 1)
        {
            return;
        }

        FilmGridViewItem? cgvi = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
        Image? itemContainer = (Image?)cgvi?.FindName("ItemImage");
        if (itemContainer == null)
        {
            return;
        }

        if (args.Item is FnosImageFileInfo image)
        {
            // True only when related info exists and its IsShouldEnterDetail is false. With
            // FnosRelatedInfo null, the lifted comparison null == false yields false, so the item
            // counts as a regular film and uses fnosImagePlaceholder.
            bool isThemeCover = image.FnosRelatedInfo?.Item.IsShouldEnterDetail == false;
            // One fallback serves the empty DataContext image, a failed load and a caught
            // exception: squareImage for theme covers, fnosImagePlaceholder otherwise.
            var noImage = isThemeCover ? this.squareImage : this.fnosImagePlaceholder;

            Image? imageImage = (Image?)cgvi?.FindName("ImageImage");
            itemContainer.Tag = new string(cgvi!.Caption);

            image.ImageObj = itemContainer;
            try
            {
                if (itemContainer.DataContext is Image { Source: null } dataContextImage)
                {
                    dataContextImage.Source = noImage;
                }
                itemContainer.ImageOpened -= this.OnImageUnloaded;
                itemContainer.ImageOpened += this.OnImageUnloaded;
                bool noHandleExceptionEvent = false;
                // These are fresh lambdas on every call. Removing one before adding it only
                // matches that same new instance; ReplaceFilmImageHandlers detaches the earlier ones.
                Microsoft.UI.Xaml.ExceptionRoutedEventHandler? exceptionRoutedEventHandler = null;
                Microsoft.UI.Xaml.RoutedEventHandler? routedEventHandler = null;
                // The thumbnail is loaded unless the item is a theme cover that is not of type
                // Theme and has no primary image tag. Example: IsShouldEnterDetail false, a type
                // other than Theme and an empty Primary make this false, so the else branch shows
                // squareImage without any load.
                if (!isThemeCover || image.FnosRelatedInfo?.Item.Type == MediaType.Theme
                                  || !string.IsNullOrEmpty(image.FnosRelatedInfo?.Item.ImageTags?.Primary))
                {
                    noHandleExceptionEvent = false;
                    // Captures this call's itemContainer and noImage, so a failed load puts this
                    // call's fallback on the Image.
                    exceptionRoutedEventHandler = (_, _) =>
                    {
                        itemContainer.Source = noImage;
                    };
                    routedEventHandler = (_, _) =>
                    {
                        noHandleExceptionEvent = true;
                    };
                    // Runs before attaching: it detaches the pair stored for this Image by an
                    // earlier call and records the new pair, so a recycled Image keeps only the
                    // current lambdas.
                    this.ReplaceFilmImageHandlers(itemContainer, exceptionRoutedEventHandler, routedEventHandler);
                    itemContainer.ImageFailed -= exceptionRoutedEventHandler;
                    itemContainer.ImageFailed += exceptionRoutedEventHandler;
                    itemContainer.ImageOpened -= routedEventHandler;
                    itemContainer.ImageOpened += routedEventHandler;

                    Image? finalItemContainer = itemContainer;
                    // As in the category handler, the callback may set the source before the await
                    // ends. Here a null result is assigned as is.
                    itemContainer.Source = await image.GetImageThumbnailAsync(i => finalItemContainer.Source = i);
                }
                else
                {
                    // Reached only when isThemeCover is true, so this is the same image as
                    // noImage.
                    itemContainer.Source = this.squareImage;
                }
            }
            catch (Exception)
            {
                // Any exception from the handler setup or the awaited load ends with the fallback
                // chosen above.
                itemContainer.Source = noImage;
            }
        }
    }
  
    /// <summary>
    /// Emby counterpart of OnFnosFilmContainerChangingAsync. It takes the same steps with
    /// EmbyImageFileInfo and EmbyRelatedInfo, using thumbnailImage for theme covers and
    /// embyImagePlaceholder otherwise.
    /// </summary>
    private async void OnEmbyFilmContainerChangingAsync(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase != 1)
        {
            return;
        }

        FilmGridViewItem? cgvi = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
        Image? itemContainer = (Image?)cgvi?.FindName("ItemImage");
        if (itemContainer == null)
        {
            return;
        }

        if (args.Item is EmbyImageFileInfo image)
        {
            // A null EmbyRelatedInfo makes this false, as in the Fnos handler, so such items use
            // embyImagePlaceholder.
            bool isThemeCover = image.EmbyRelatedInfo?.Item.IsShouldEnterDetail == false;
            var noImage = isThemeCover ? this.thumbnailImage : this.embyImagePlaceholder;

            Image? imageImage = (Image?)cgvi?.FindName("ImageImage");
            itemContainer.Tag = new string(cgvi!.Caption);

            image.ImageObj = itemContainer;
            try
            {
                if (itemContainer.DataContext is Image { Source: null } dataContextImage)
                {
                    dataContextImage.Source = noImage;
                }
                itemContainer.ImageOpened -= this.OnImageUnloaded;
                itemContainer.ImageOpened += this.OnImageUnloaded;
                bool noHandleExceptionEvent = false;
                Microsoft.UI.Xaml.ExceptionRoutedEventHandler? exceptionRoutedEventHandler = null;
                Microsoft.UI.Xaml.RoutedEventHandler? routedEventHandler = null;
                // Skips the load only for a theme cover that is not of type Theme and has no
                // primary image tag.
                if (!isThemeCover || image.EmbyRelatedInfo?.Item.Type == MediaType.Theme
                                  || !string.IsNullOrEmpty(image.EmbyRelatedInfo?.Item.ImageTags?.Primary))
                {
                    noHandleExceptionEvent = false;
                    exceptionRoutedEventHandler = (_, _) =>
                    {
                        itemContainer.Source = noImage;
                    };
                    routedEventHandler = (_, _) =>
                    {
                        noHandleExceptionEvent = true;
                    };
                    this.ReplaceFilmImageHandlers(itemContainer, exceptionRoutedEventHandler, routedEventHandler);
                    // A new lambda instance is removed and then added, so only this call's
                    // instance is affected; ReplaceFilmImageHandlers detaches the earlier ones.
                    itemContainer.ImageFailed -= exceptionRoutedEventHandler;
                    itemContainer.ImageFailed += exceptionRoutedEventHandler;
                    itemContainer.ImageOpened -= routedEventHandler;
                    itemContainer.ImageOpened += routedEventHandler;

                    Image? finalItemContainer = itemContainer;
                    // The awaited result overwrites anything the callback set, including a null
                    // result.
                    itemContainer.Source = await image.GetImageThumbnailAsync(i => finalItemContainer.Source = i);
                }
                else
                {
                    // isThemeCover is true on this branch, so this equals noImage.
                    itemContainer.Source = this.thumbnailImage;
                }
            }
            catch (Exception)
            {
                itemContainer.Source = noImage;
            }
        }
    }
  
    /// <summary>
    /// Emby counterpart of the category handler for media tiles. It uses ThumbnailImage, and falls
    /// back to embyMediaImagePlaceholder for non-ImageFileInfo items, null thumbnails and
    /// exceptions.
    /// </summary>
    private async void OnEmbyMediaContainerChangingAsync(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase != 1)
        {
            return;
        }

        MediaGridViewItem? cgvi = args.ItemContainer.ContentTemplateRoot as MediaGridViewItem;
        Image? itemContainer = (Image?)cgvi?.FindName("ThumbnailImage");
        if (itemContainer == null)
        {
            return;
        }

        try
        {
            if (args.Item is ImageFileInfo image)
            {
                itemContainer.Tag = new string(cgvi!.Caption);

                image.ImageObj = itemContainer;
                if (itemContainer.DataContext is Image { Source: null } dataContextImage)
                {
                    dataContextImage.Source = this.embyMediaImagePlaceholder;
                }
                // Method-group handlers compare equal, so removing then adding leaves a single
                // subscription of each on a recycled container.
                itemContainer.ImageFailed -= this.EmbyMediaItemImageExceptionRoutedEventHandler;
                itemContainer.ImageFailed += this.EmbyMediaItemImageExceptionRoutedEventHandler;
                itemContainer.ImageOpened -= this.OnImageUnloaded;
                itemContainer.ImageOpened += this.OnImageUnloaded;

                itemContainer.Source = await image.GetImageThumbnailAsync(i => itemContainer.Source = i) ?? this.embyMediaImagePlaceholder;
            }
            else
            {
                itemContainer.Source = this.embyMediaImagePlaceholder;
            }
        }
        catch (Exception)
        {
            itemContainer.Source = this.embyMediaImagePlaceholder;
        }
    }
  
    /// <summary>
    /// Jellyfin counterpart of the film handlers. It uses JellyfinImageFileInfo, with
    /// wideCardFallbackImage for theme covers and jellyfinImagePlaceholder otherwise.
    /// </summary>
    private async void OnJellyfinFilmContainerChangingAsync(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase != 1)
        {
            return;
        }

        FilmGridViewItem? cgvi = args.ItemContainer.ContentTemplateRoot as FilmGridViewItem;
        Image? itemContainer = (Image?)cgvi?.FindName("ItemImage");
        if (itemContainer == null)
        {
            return;
        }

        if (args.Item is JellyfinImageFileInfo image)
        {
            // JellyfinRelatedInfo present with IsShouldEnterDetail true gives false, present with
            // false gives true, and absent gives false.
            bool isThemeCover = image.JellyfinRelatedInfo?.Item.IsShouldEnterDetail == false;
            var noImage = isThemeCover ? this.wideCardFallbackImage : this.jellyfinImagePlaceholder;

            Image? imageImage = (Image?)cgvi?.FindName("ImageImage");
            itemContainer.Tag = new string(cgvi!.Caption);

            image.ImageObj = itemContainer;

            try
            {
                if (itemContainer.DataContext is Image { Source: null } dataContextImage)
                {
                    dataContextImage.Source = noImage;
                }
                itemContainer.ImageOpened -= this.OnImageUnloaded;
                itemContainer.ImageOpened += this.OnImageUnloaded;
                bool noHandleExceptionEvent = false;
                Microsoft.UI.Xaml.ExceptionRoutedEventHandler? exceptionRoutedEventHandler = null;
                Microsoft.UI.Xaml.RoutedEventHandler? routedEventHandler = null;
                // A theme cover still loads when its type is Theme or it has a non-empty primary
                // image tag.
                if (!isThemeCover 
                    || image.JellyfinRelatedInfo?.Item.Type == MediaType.Theme
                    || !string.IsNullOrEmpty(image.JellyfinRelatedInfo?.Item.ImageTags?.Primary))
                {
                    noHandleExceptionEvent = false;
                    exceptionRoutedEventHandler = (_, _) =>
                    {
                        itemContainer.Source = noImage;
                    };
                    routedEventHandler = (_, _) =>
                    {
                        noHandleExceptionEvent = true;
                    };
                    this.ReplaceFilmImageHandlers(itemContainer, exceptionRoutedEventHandler, routedEventHandler);
                    // The lambdas are new on each call, so lambdas added by earlier bindings of
                    // the same container are detached by ReplaceFilmImageHandlers, not here.
                    itemContainer.ImageFailed -= exceptionRoutedEventHandler;
                    itemContainer.ImageFailed += exceptionRoutedEventHandler;
                    itemContainer.ImageOpened -= routedEventHandler;
                    itemContainer.ImageOpened += routedEventHandler;

                    Image? finalItemContainer = itemContainer;
                    itemContainer.Source = await image.GetImageThumbnailAsync(i => finalItemContainer.Source = i);
                }
                else
                {
                    // Same as noImage, because isThemeCover is true on this branch.
                    itemContainer.Source = this.wideCardFallbackImage;
                }
            }
            catch (Exception)
            {
                itemContainer.Source = noImage;
            }
        }
    }

    /// <summary>
    /// Holds, for each film Image, the last failure and open lambdas attached by a film handler;
    /// the Fnos, Emby and Jellyfin film handlers all share it. ConditionalWeakTable holds its keys
    /// weakly, so an entry does not keep a discarded Image alive.
    /// </summary>
    private readonly ConditionalWeakTable<Image, Tuple<Microsoft.UI.Xaml.ExceptionRoutedEventHandler, Microsoft.UI.Xaml.RoutedEventHandler>> filmImageHandlers = new();

    /// <summary>
    /// Swaps the tracked handler pair for an Image by detaching the previous pair, if any, and
    /// recording the new one. It does not attach the new pair; the caller does that right after.
    /// </summary>
    private void ReplaceFilmImageHandlers(Image image, Microsoft.UI.Xaml.ExceptionRoutedEventHandler failed, Microsoft.UI.Xaml.RoutedEventHandler opened)
    {
        // On the first binding of an Image there is no entry, so nothing is removed.
        if (this.filmImageHandlers.TryGetValue(image, out var previous))
        {
            image.ImageFailed -= previous.Item1;
            image.ImageOpened -= previous.Item2;
        }

        // AddOrUpdate replaces any existing entry, so the table holds at most one pair per Image.
        this.filmImageHandlers.AddOrUpdate(image, Tuple.Create(failed, opened));
    }
}
