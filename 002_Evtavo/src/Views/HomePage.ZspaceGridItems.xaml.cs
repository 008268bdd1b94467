/*
 * Handles recycling and image-failure events for the film and media grid items on the home page,
 * plus clicks on a media library link. A container entering the recycle queue has its cover
 * cleared, and if the Image held as that cover's data context has no source, that Image gets a
 * placeholder. Phase 0 then registers a per-item update callback and marks the event handled. The
 * image-failure handlers apply the same placeholder rule. A library click sets a global refresh
 * flag, builds a record from the section's title and credential, and navigates the shell.
 */
using System.ComponentModel;
using Evtavo.Controls;
using Evtavo.Core;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Views;
public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    private void HandleFilmGridItemContainerChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // A recycled container can be reused for another item, so its old cover is cleared here
        // rather than carried over.
        if (args.InRecycleQueue)
        {
            FilmGridViewItem? itemContainer = (args.ItemContainer as Microsoft.UI.Xaml.Controls.ContentControl)?.ContentTemplateRoot as FilmGridViewItem;
            Image? coverImageControl = itemContainer?.FindName("CoverImage") as Image;
            if (coverImageControl is not null)
            {
                coverImageControl.Source = null;
            }

            // The cover control's data context is itself treated as an Image, and it only gets the
            // circle placeholder when it has no source yet.
            Image? coverImageControlDataContext = coverImageControl?.DataContext as Image;
            if (coverImageControlDataContext != null
                && coverImageControlDataContext.Source is null)
            {
                coverImageControlDataContext.Source = circleImage;
            }

            // The film template also has a partner tip image, which is cleared and collapsed so a
            // reused container starts without it.
            Image? PartnerCoverImageTipControl = (itemContainer as FrameworkElement)?.FindName("PartnerCoverImageTip") as Image;
            if (PartnerCoverImageTipControl is not null)
            {
                PartnerCoverImageTipControl.Source = null;
                PartnerCoverImageTipControl.Visibility = Visibility.Collapsed;
            }
        }

        // This check runs for recycled containers too, so they also get the update callback
        // registered.
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(OnZspaceVideoStackPanelContainerContentChanging);
            args.Handled = true;
        }
    }

    public void ZspaceItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        // A failed load only sets the placeholder when the data-context Image has no source, so an
        // image already shown is kept.
        Image? ItemImage = (sender as Image)?.DataContext as Image;
        if (ItemImage != null && ItemImage?.Source == null)
        {
            ItemImage.Source = circleImage;
        }
    }

    private void HandleMediaGridItemContainerChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            // This follows the film path but uses the media template's thumbnail and the media
            // placeholder, with no partner tip.
            Image? coverImageControl = ((args.ItemContainer as Microsoft.UI.Xaml.Controls.ContentControl)?.ContentTemplateRoot as MediaGridViewItem)?.FindName("ThumbnailImage") as Image;
            if (coverImageControl is not null)
            {
                coverImageControl.Source = null;
            }

            Image? coverImageControlDataContext = coverImageControl?.DataContext as Image;
            if (coverImageControlDataContext != null
                && coverImageControlDataContext.Source is null)
            {
                coverImageControlDataContext.Source = mediaPlaceholderImage;
            }
        }
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(OnZspaceVideoMediaPanelContainerContentChanging);
            args.Handled = true;
        }
    }

    public void ZspaceMediaItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        Image? ItemImage = (sender as Image)?.DataContext as Image;
        if (ItemImage != null && ItemImage?.Source == null)
        {
            ItemImage.Source = mediaPlaceholderImage;
        }
    }


    private void OnZspaceMediaLibraryClick(object sender, RoutedEventArgs e)
    {
        if (sender is HyperlinkButton menuFlyoutItem)
        {
            if (menuFlyoutItem.DataContext is ZspaceMediaListSectionViewModel zspaceMediaListSectionViewModel)
            {
                // The flag is set before navigation, so it is already true when the target page is
                // reached.
                GlobalSetting.Instance._bZspaceMediaSimplifiedPageResourceNeedRefresh = true;
                ZspaceMediaViewModelRecord TargetPageType = new ZspaceMediaViewModelRecord(zspaceMediaListSectionViewModel.Title, zspaceMediaListSectionViewModel.ZspaceCredential, new MediaLibraryInfo());
                ShellPage.ShellNavigateToPage(this, typeof(ZspaceMediaSimplifiedViewModel).FullName, TargetPageType);
                // The pointer-exited handler is called with null event args, so it must not depend
                // on them.
                OnHyperlinkPointerExited(sender, null);
            }
        }
    }
}
