/*
 * Nested helper classes of HomePage that carry state into callbacks. Two context classes start
 * recent-play queries for two sources, and several appliers set a downloaded bitmap on an Image
 * only if the Image's Tag still names the expected item. Matchers compare an item's Id with a
 * section's ItemId. Per-source image loaders swap in a placeholder when an image fails to load and
 * show an overlay image on success. Within each loader, ApplyImage and the event handlers share
 * LoadFailed, so a failure recorded by OnImageFailed suppresses the overlay in OnImageOpened until
 * a later ApplyImage clears the flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using LogService = Evtavo.Services.LogService;
using StringPool = Resources.StringPool;
namespace Evtavo.Views;

public sealed partial class HomePage : global::Microsoft.UI.Xaml.Controls.Page, global::System.ComponentModel.INotifyPropertyChanged
{
    private sealed partial class FnosRecentPlayContext
    {
        /// <summary>
        /// Task.Yield returns control to the caller before the query starts, so the rest of the
        /// method runs as a continuation. Cancellation ends the load silently, and any other
        /// exception is logged with its message instead of propagating.
        /// </summary>
        internal async Task LoadFnosRecentPlay()
        {
            await Task.Yield();
            try
            {
                // The ??= stores the count callback on the first call only, so later loads pass
                // the same delegate instance instead of creating a new one from the method group
                // each time.
                await RecentPlayViewModel.QueryFnosRecentPlayData(FnosQuery, Owner.RecentPlayList.Images, Owner.Page.Owner.Owner.secondaryRecentItemHandler, Owner.FnosCountAction ??= Owner.QueueFnosRecentPlayCount);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogService.Log(StringPool.GetString3398() + ex.Message, StringPool.GetString2353(), StringPool.GetString1388(), 720);
            }
        }
    }

    /// <summary>
    /// Bundles a count with its HomeDataContext so the addition can be passed around as a
    /// parameterless method and run later.
    /// </summary>
    private sealed class FnosRecentPlayCount
    {
        public int PlayCount;
        public HomeDataContext Context;

        internal void AddRecentPlayCount()
        {
            Context.RecentPlayList.AddRecentPlayCount(PlayCount);
        }
    }

    /// <summary>
    /// Carries the query info and HomeDataContext that LoadZspaceRecentPlay needs, so the load can
    /// run as an instance method.
    /// </summary>
    private sealed class ZspaceRecentPlayContext
    {
        public QueryZspaceRecentPlayInfo RecentPlayInfo;
        public HomeDataContext Context;

        /// <summary>
        /// Follows the same pattern as LoadFnosRecentPlay: it yields first, swallows cancellation
        /// and logs other failures. The count callback is cached on the context through ??=.
        /// </summary>
        internal async Task LoadZspaceRecentPlay()
        {
            await Task.Yield();
            try
            {
                await RecentPlayViewModel.QueryZspaceRecentPlayData(RecentPlayInfo, Context.RecentPlayList.Images, Context.Page.Owner.Owner.secondaryRecentItemAsyncHandler, Context.ZspaceCountAction ??= Context.QueueZspaceRecentPlayCount);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogService.Log(StringPool.GetString3399() + ex.Message, StringPool.GetString2353(), StringPool.GetString1388(), 765);
            }
        }
    }

    /// <summary>
    /// An Image can be given a new item while a download is still pending. Comparing its Tag with
    /// ImageName drops a bitmap that belongs to the earlier item, and a null Tag also drops it.
    /// </summary>
    private sealed class ImageFileApplier
    {
        public ImageFileInfo ImageInfo;

        internal void ApplyImage(BitmapImage bitmapImage)
        {
            if (ImageInfo.ImageObj.Tag == null)
            {
                return;
            }

            if ((string)ImageInfo.ImageObj.Tag != ImageInfo.ImageName)
            {
                return;
            }

            ImageInfo.ImageObj.Source = bitmapImage;
        }
    }

    /// <summary>
    /// Uses the same stale-image check as ImageFileApplier. The bitmap is applied only when the Tag
    /// equals ImageName.
    /// </summary>
    private sealed class CategoryItemState
    {
        public ImageFileInfo ImageInfo;

        internal void ApplyImage(BitmapImage bitmapImage)
        {
            if (ImageInfo.ImageObj.Tag == null)
            {
                return;
            }

            if ((string)ImageInfo.ImageObj.Tag != ImageInfo.ImageName)
            {
                return;
            }

            ImageInfo.ImageObj.Source = bitmapImage;
        }
    }

    /// <summary>
    /// Predicate for finding an item in a list. It is true only when the item's Id equals the
    /// section's ItemId.
    /// </summary>
    private sealed class EmbySectionItemMatcher
    {
        public EmbyItemListSectionViewModel Section;

        internal bool MatchesItem(EmbyRecord.Item item)
        {
            return item.Id == Section.ItemId;
        }
    }

    /// <summary>
    /// One instance serves one Image load. The handler fields hold the exact delegates that were
    /// subscribed, so each handler can detach itself after its first call.
    /// </summary>
    private sealed class EmbyImageLoader
    {
        public HomePage Page;
        public BitmapImage Placeholder;
        public bool ShowPlaceholder;
        public Image PlaceholderImage;
        public EmbyImageFileInfo EmbyImageInfo;
        public ExceptionRoutedEventHandler FailedHandler;
        /// <summary>
        /// Set by OnImageFailed and cleared by ApplyImage. While it is set, OnImageOpened does not
        /// reveal the overlay image.
        /// </summary>
        public bool LoadFailed;
        public RoutedEventHandler OpenedHandler;

        /// <summary>
        /// Unsubscribing first makes this run at most once per subscription. The failed Image then
        /// shows Placeholder instead of the broken source.
        /// </summary>
        internal void OnImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            ((Image)sender).ImageFailed -= FailedHandler;
            LoadFailed = true;
            ((Image)sender).Source = Placeholder;
        }

        internal void OnImageOpened(object sender, RoutedEventArgs e)
        {
            ((Image)sender).ImageOpened -= OpenedHandler;
            // The overlay is shown only when placeholders are enabled, no failure has been
            // recorded and an overlay Image exists.
            if (ShowPlaceholder && !LoadFailed && PlaceholderImage != null)
            {
                PlaceholderImage.Source = Page.introImage;
                PlaceholderImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }

        internal void ApplyImage(BitmapImage bitmapImage)
        {
            if (EmbyImageInfo.ImageObj.Tag == null)
            {
                return;
            }

            // Unlike the plain appliers, this check compares the Tag with the related item's Name
            // rather than with an image name.
            if ((string)EmbyImageInfo.ImageObj.Tag != EmbyImageInfo.EmbyRelatedInfo.Item.Name)
            {
                return;
            }

            EmbyImageInfo.ImageObj.Source = bitmapImage;

            // A successful apply clears any earlier failure, so the overlay is shown again.
            if (ShowPlaceholder && PlaceholderImage != null)
            {
                LoadFailed = false;
                PlaceholderImage.Source = Page.introImage;
                PlaceholderImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// Applies the same Tag-equals-ImageName check before setting the Source.
    /// </summary>
    private sealed class ImageFileTagApplier
    {
        public ImageFileInfo ImageInfo;

        internal void ApplyImage(BitmapImage bitmapImage)
        {
            if (ImageInfo.ImageObj.Tag == null)
            {
                return;
            }

            if ((string)ImageInfo.ImageObj.Tag != ImageInfo.ImageName)
            {
                return;
            }

            ImageInfo.ImageObj.Source = bitmapImage;
        }
    }

    /// <summary>
    /// Matches on Id equality with the Fnos section's ItemId.
    /// </summary>
    private sealed class FnosSectionItemMatcher
    {
        public FnosItemListSectionViewModel Section;

        internal bool MatchesItem(EmbyRecord.Item item)
        {
            return item.Id == Section.ItemId;
        }
    }

    /// <summary>
    /// Mirrors EmbyImageLoader, but the overlay it shows is Page.loadingImage instead of
    /// introImage.
    /// </summary>
    private sealed class FnosImageLoader
    {
        public HomePage Page;
        public BitmapImage Placeholder;
        public bool ShowPlaceholder;
        public Image PlaceholderImage;
        public FnosImageFileInfo FnosImageInfo;
        public ExceptionRoutedEventHandler FailedHandler;
        public bool LoadFailed;
        public RoutedEventHandler OpenedHandler;

        internal void OnImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            ((Image)sender).ImageFailed -= FailedHandler;
            LoadFailed = true;
            ((Image)sender).Source = Placeholder;
        }

        internal void OnImageOpened(object sender, RoutedEventArgs e)
        {
            ((Image)sender).ImageOpened -= OpenedHandler;
            if (ShowPlaceholder && !LoadFailed && PlaceholderImage != null)
            {
                PlaceholderImage.Source = Page.loadingImage;
                PlaceholderImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }

        internal void ApplyImage(BitmapImage bitmapImage)
        {
            if (FnosImageInfo.ImageObj.Tag == null)
            {
                return;
            }

            // A stale bitmap is dropped when the Tag no longer equals the Fnos item's Name.
            if ((string)FnosImageInfo.ImageObj.Tag != FnosImageInfo.FnosRelatedInfo.Item.Name)
            {
                return;
            }

            FnosImageInfo.ImageObj.Source = bitmapImage;

            if (ShowPlaceholder && PlaceholderImage != null)
            {
                LoadFailed = false;
                PlaceholderImage.Source = Page.loadingImage;
                PlaceholderImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// Applies the same Tag-equals-ImageName check before setting the Source.
    /// </summary>
    private sealed class FnosMediaItemState
    {
        public ImageFileInfo ImageInfo;

        internal void ApplyImage(BitmapImage bitmapImage)
        {
            if (ImageInfo.ImageObj.Tag == null)
            {
                return;
            }

            if ((string)ImageInfo.ImageObj.Tag != ImageInfo.ImageName)
            {
                return;
            }

            ImageInfo.ImageObj.Source = bitmapImage;
        }
    }

    /// <summary>
    /// Matches on Id equality with the Jellyfin section's ItemId.
    /// </summary>
    private sealed class JellyfinSectionHolder
    {
        public JellyfinItemListSectionViewModel Section;

        internal bool MatchesItem(EmbyRecord.Item item)
        {
            return item.Id == Section.ItemId;
        }
    }

    /// <summary>
    /// Mirrors EmbyImageLoader, but the overlay it shows is Page.introImageAlt.
    /// </summary>
    private sealed class JellyfinImageLoader
    {
        public HomePage Page;
        public BitmapImage Placeholder;
        public bool ShowPlaceholder;
        public Image PlaceholderImage;
        public JellyfinImageFileInfo JellyfinImageInfo;
        public ExceptionRoutedEventHandler FailedHandler;
        public bool LoadFailed;
        public RoutedEventHandler OpenedHandler;

        internal void OnImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            ((Image)sender).ImageFailed -= FailedHandler;
            LoadFailed = true;
            ((Image)sender).Source = Placeholder;
        }

        internal void OnImageOpened(object sender, RoutedEventArgs e)
        {
            ((Image)sender).ImageOpened -= OpenedHandler;
            if (ShowPlaceholder && !LoadFailed && PlaceholderImage != null)
            {
                PlaceholderImage.Source = Page.introImageAlt;
                PlaceholderImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }

        internal void ApplyImage(BitmapImage bitmapImage)
        {
            if (JellyfinImageInfo.ImageObj.Tag == null)
            {
                return;
            }

            // A stale bitmap is dropped when the Tag no longer equals the Jellyfin item's Name.
            if ((string)JellyfinImageInfo.ImageObj.Tag != JellyfinImageInfo.JellyfinRelatedInfo.Item.Name)
            {
                return;
            }

            JellyfinImageInfo.ImageObj.Source = bitmapImage;

            if (ShowPlaceholder && PlaceholderImage != null)
            {
                LoadFailed = false;
                PlaceholderImage.Source = Page.introImageAlt;
                PlaceholderImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// Because the handler is async void, exceptions from the awaited credential and user-name
    /// lookups are not caught here.
    /// </summary>
    private async void OnEmbyItemClick(object sender, ItemClickEventArgs e)
    {
        // Clicked items that are not EmbyMediaImageFileInfo are logged and ignored.
        EmbyMediaImageFileInfo mediaInfo = e.ClickedItem as EmbyMediaImageFileInfo;
        if (mediaInfo == null)
        {
            LogService.Log(StringPool.GetString1335(), StringPool.GetString2181(), StringPool.GetString2351(), 36);
            return;
        }

        // The refresh flag is set before navigation, so the item list page sees it when it loads.
        GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh = true;
        IList<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials> embyTokens =
            await NetDiskHelper.GetEmbyCredentialsAsync();
        string displayName = mediaInfo.ImageName;
        // A null list or a single credential leaves the display name unchanged. With two or more,
        // a separator and the credential's user name are appended to the name so that accounts can
        // be told apart.
        if (embyTokens != null && embyTokens.Count > 1)
        {
            string userName = await NetDiskHelper.GetNetDiskUserName(StringPool.GetString1914(), mediaInfo.Credential.user_id);
            displayName = displayName + StringPool.GetString1868() + userName;
        }

        EmbyItemViewModelRecord record = new EmbyItemViewModelRecord(displayName, mediaInfo.Credential, mediaInfo.Item);
        // The record carries the display name, the credential and the item to the page registered
        // under EmbyItemListViewModel's full type name.
        ShellPage.ShellNavigateToPage(this, typeof(EmbyItemListViewModel).FullName, record, false);
        // After navigating, the handler calls the pointer-exited handler and passes null for the
        // event args.
        OnHyperlinkPointerExited(sender, null);
    }
}
