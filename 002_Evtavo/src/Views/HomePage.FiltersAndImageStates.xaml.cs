/*
 * Nested helpers for HomePage that load per-user exclusion settings, filter media items and apply
 * images once they have loaded. ItemFilters has a single Shared instance with stateless methods.
 * Each of its static delegate fields has the same signature as one of those methods. The image
 * state classes copy a loaded bitmap onto an Image control only when the control's Tag still names
 * the expected item, so a control reused for another item keeps its newer picture. FilmImageState
 * wires one-shot ImageFailed and ImageOpened handlers, ActionInvoker runs a callback only while
 * the page is loaded, and CredentialsLoaders holds per-server credential lists and config tasks
 * for one loading pass.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Holds no instance fields, so the Shared instance serves every caller. The static delegate
    /// fields stay null until something outside this class assigns them.
    /// </summary>
    [global::System.Serializable]
    private sealed class ItemFilters
    {
        public static readonly ItemFilters Shared = new ItemFilters();

        /// <summary>
        /// Delegate slot with the same signature as LoadEmbyConfigExcludes. Each Emby, Jellyfin,
        /// Fnos and Zspace group of four fields mirrors that server's Load, Has, UserId and
        /// Excludes methods.
        /// </summary>
        public static global::System.Func<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials, Task<(string, List<string>)>> EmbyConfigFetcher;

        public static global::System.Func<(string, List<string>), bool> EmbyHasExcludesPredicate;

        public static global::System.Func<(string, List<string>), string> EmbyUserIdSelector;

        public static global::System.Func<(string, List<string>), List<string>> EmbyExcludesSelector;

        public static global::System.Func<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials, Task<(string, List<string>)>> JellyfinConfigFetcher;

        public static global::System.Func<(string, List<string>), bool> JellyfinHasExcludesPredicate;

        public static global::System.Func<(string, List<string>), string> JellyfinUserIdSelector;

        public static global::System.Func<(string, List<string>), List<string>> JellyfinExcludesSelector;

        public static global::System.Func<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials, Task<(string, List<string>)>> FnosConfigFetcher;

        public static global::System.Func<(string, List<string>), bool> FnosHasExcludesPredicate;

        public static global::System.Func<(string, List<string>), string> FnosUserIdSelector;

        public static global::System.Func<(string, List<string>), List<string>> FnosExcludesSelector;

        public static global::System.Func<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials, Task<(string, List<string>)>> ZspaceConfigFetcher;

        public static global::System.Func<(string, List<string>), bool> ZspaceHasExcludesPredicate;

        public static global::System.Func<(string, List<string>), string> ZspaceUserIdSelector;

        public static global::System.Func<(string, List<string>), List<string>> ZspaceExcludesSelector;

        /// <summary>
        /// Predicate slots with the signature of the Is*UnsupportedItem methods. The numbered Fnos
        /// and Zspace variants have identical bodies and differ only in which field holds them.
        /// </summary>
        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> FnosItemFilter;

        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> FnosItemFilterTwo;

        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> ZspaceItemFilter;

        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> FnosItemFilterThree;

        /// <summary>
        /// Signature matches ClearUserGuideWindow, so it can be attached to a window's Closed
        /// event.
        /// </summary>
        public static global::Windows.Foundation.TypedEventHandler<object, global::Microsoft.UI.Xaml.WindowEventArgs> UserGuideWindowClosed;

        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> FnosItemFilterFour;

        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> FnosItemFilterFive;

        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> FnosItemFilterSix;

        public static global::System.Predicate<global::Evtavo.Helpers.EmbyRecord.Item> ZspaceItemFilterTwo;

        /// <summary>
        /// Fetches the user's server-side config and pairs it with the credential's user id. The
        /// null-conditional chain turns a missing config or Configuration into (user_id, null)
        /// rather than throwing, and HasExcludes then reports false.
        /// </summary>
        internal async Task<(string, List<string>)> LoadEmbyConfigExcludes(global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials credentials)
        {
            global::Evtavo.Helpers.EmbyRecord.EmbyUserConfigInfo configInfo = await global::Evtavo.Helpers.NetDiskHelper.EmbyNetDisk.GetUserConfigInfoById(credentials);
            return (credentials.user_id, configInfo?.Configuration?.LatestItemsExcludes);
        }

        /// <summary>
        /// Only a null list counts as absent, so an empty list is still "has excludes". For
        /// example, ("u1", []) gives true and ("u1", null) gives false.
        /// </summary>
        internal bool HasExcludes((string, List<string>) r)
        {
            return r.Item2 != null;
        }

        /// <summary>
        /// Splits the tuple from the Load method so callers can take the key and the value
        /// separately.
        /// </summary>
        internal string GetUserId((string, List<string>) r)
        {
            return r.Item1;
        }

        internal List<string> GetExcludes((string, List<string>) r)
        {
            return r.Item2;
        }

        /// <summary>
        /// Same flow as the Emby loader but goes through the Jellyfin helper. The result is still
        /// read as an EmbyRecord.EmbyUserConfigInfo.
        /// </summary>
        internal async Task<(string, List<string>)> LoadJellyfinConfigExcludes(global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credentials)
        {
            global::Evtavo.Helpers.EmbyRecord.EmbyUserConfigInfo configInfo = await global::Evtavo.Helpers.NetDiskHelper.JellyfinNetDisk.GetUserConfigInfoById(credentials);
            return (credentials.user_id, configInfo?.Configuration?.LatestItemsExcludes);
        }

        /// <summary>
        /// Same null-only test as HasExcludes: an empty list returns true.
        /// </summary>
        internal bool HasJellyfinExcludes((string, List<string>) r)
        {
            return r.Item2 != null;
        }

        internal string GetJellyfinUserId((string, List<string>) r)
        {
            return r.Item1;
        }

        internal List<string> GetJellyfinExcludes((string, List<string>) r)
        {
            return r.Item2;
        }

        /// <summary>
        /// Fnos variant of the same load: a missing config or Configuration yields a null exclude
        /// list.
        /// </summary>
        internal async Task<(string, List<string>)> LoadFnosConfigExcludes(global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials)
        {
            global::Evtavo.Helpers.EmbyRecord.EmbyUserConfigInfo configInfo = await global::Evtavo.Helpers.NetDiskHelper.FnosNetDisk.GetUserConfigInfoById(credentials);
            return (credentials.user_id, configInfo?.Configuration?.LatestItemsExcludes);
        }

        /// <summary>
        /// Same null-only test: an empty list still returns true.
        /// </summary>
        internal bool HasFnosExcludes((string, List<string>) r)
        {
            return r.Item2 != null;
        }

        internal string GetFnosUserId((string, List<string>) r)
        {
            return r.Item1;
        }

        internal List<string> GetFnosExcludes((string, List<string>) r)
        {
            return r.Item2;
        }

        /// <summary>
        /// Zspace variant of the same load, through the Zspace helper.
        /// </summary>
        internal async Task<(string, List<string>)> LoadZspaceConfigExcludes(global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials)
        {
            global::Evtavo.Helpers.EmbyRecord.EmbyUserConfigInfo configInfo = await global::Evtavo.Helpers.NetDiskHelper.ZspaceNetDisk.GetUserConfigInfoById(credentials);
            return (credentials.user_id, configInfo?.Configuration?.LatestItemsExcludes);
        }

        /// <summary>
        /// Same null-only test: an empty list still returns true.
        /// </summary>
        internal bool HasZspaceExcludes((string, List<string>) r)
        {
            return r.Item2 != null;
        }

        internal string GetZspaceUserId((string, List<string>) r)
        {
            return r.Item1;
        }

        internal List<string> GetZspaceExcludes((string, List<string>) r)
        {
            return r.Item2;
        }

        /// <summary>
        /// Forwards to the Fnos helper's unsupported-type check. The result is whatever that helper
        /// decides for the item.
        /// </summary>
        internal bool IsFnosUnsupportedItem(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList(item);
        }

        internal bool IsFnosUnsupportedItemTwo(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList(item);
        }

        internal bool IsFnosUnsupportedItemThree(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList(item);
        }

        /// <summary>
        /// Same forwarding as the Fnos checks, but through the Zspace helper.
        /// </summary>
        internal bool IsZspaceUnsupportedItem(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.ZspaceNetDisk.IsUnsupportTypeInMediaItemList(item);
        }

        /// <summary>
        /// Runs when the guide window closes and drops the page's static reference to it, so later
        /// code does not reuse a closed window.
        /// </summary>
        internal void ClearUserGuideWindow(object sender, global::Microsoft.UI.Xaml.WindowEventArgs args)
        {
            HomePage.UserGuideWindow = null;
        }

        internal bool IsFnosUnsupportedItemFour(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList(item);
        }

        internal bool IsFnosUnsupportedItemFive(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList(item);
        }

        internal bool IsFnosUnsupportedItemSix(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList(item);
        }

        internal bool IsZspaceUnsupportedItemTwo(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            return global::Evtavo.Helpers.NetDiskHelper.ZspaceNetDisk.IsUnsupportTypeInMediaItemList(item);
        }
    }

    /// <summary>
    /// Delivers an asynchronously loaded bitmap to the Image recorded in ImageInfo.
    /// </summary>
    private sealed class CoverImageState
    {
        public global::Evtavo.Helpers.ImageFileInfo ImageInfo;

        internal void ApplyBitmap(global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage bitmap)
        {
            // A null Tag means no name was recorded on the control, so the bitmap is discarded.
            if (ImageInfo.ImageObj.Tag == null)
            {
                return;
            }
            // If the control was rebound to another item while loading, its Tag no longer equals
            // ImageName and the stale bitmap is dropped. A non-string Tag would make this cast
            // throw.
            if ((string)ImageInfo.ImageObj.Tag != ImageInfo.ImageName)
            {
                return;
            }
            ImageInfo.ImageObj.Source = bitmap;
        }
    }

    /// <summary>
    /// Compares items by the id on their Base_File_Info.
    /// </summary>
    private sealed class EmbySeriesHolder
    {
        public global::Evtavo.Helpers.RecentPlayImageFileInfo RecentPlayInfo;

        internal bool MatchesRecentPlay(global::Evtavo.Helpers.ImageFileInfo imageInfo)
        {
            // A plain ImageFileInfo casts to null, so its side compares as null. That gives false
            // against a real id, but true when RecentPlayInfo.Base_File_Info or its id is also
            // null.
            return (imageInfo as global::Evtavo.Helpers.RecentPlayImageFileInfo)?.Base_File_Info?.id == RecentPlayInfo.Base_File_Info?.id;
        }
    }

    /// <summary>
    /// Same Tag guard as CoverImageState, applied to SourceImageInfo.
    /// </summary>
    private sealed class RecentPlayImageState
    {
        public global::Evtavo.Helpers.ImageFileInfo SourceImageInfo;

        internal void ApplySourceBitmap(global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage bitmap)
        {
            if (SourceImageInfo.ImageObj.Tag == null)
            {
                return;
            }
            if ((string)SourceImageInfo.ImageObj.Tag != SourceImageInfo.ImageName)
            {
                return;
            }
            SourceImageInfo.ImageObj.Source = bitmap;
        }
    }

    /// <summary>
    /// Captures one section view model so a predicate can find the item that section refers to.
    /// </summary>
    private sealed class ZspaceItemMatcher
    {
        public global::Evtavo.ViewModels.ZspaceItemListSectionViewModel ZspaceItemListSection;

        internal bool MatchesItemId(global::Evtavo.Helpers.EmbyRecord.Item item)
        {
            // Compares Id with the section's current ItemId at call time, not a copy taken when
            // the matcher was created.
            return item.Id == ZspaceItemListSection.ItemId;
        }
    }

    /// <summary>
    /// Shared state for one film image load. Bitmap is the fallback source used on failure, and the
    /// handler fields keep the delegate instances so each handler can unsubscribe itself.
    /// </summary>
    private sealed class FilmImageState
    {
        public HomePage Owner;

        public global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage Bitmap;

        public bool ShowFallback;

        public global::Microsoft.UI.Xaml.Controls.Image TargetImage;

        public global::Evtavo.Helpers.ZspaceImageFileInfo ZspaceImageInfo;

        public global::Microsoft.UI.Xaml.ExceptionRoutedEventHandler ImageFailedHandler;

        public bool LoadFailed;

        public global::Microsoft.UI.Xaml.RoutedEventHandler ImageOpenedHandler;

        /// <summary>
        /// One-shot: unsubscribes itself, marks the failure, then switches the control to the
        /// fallback Bitmap.
        /// </summary>
        internal void OnImageFailed(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs args)
        {
            ((global::Microsoft.UI.Xaml.Controls.Image)sender).ImageFailed -= ImageFailedHandler;
            // Set before the source swap so a later ImageOpened sees the failure and leaves
            // TargetImage untouched.
            LoadFailed = true;
            ((global::Microsoft.UI.Xaml.Controls.Image)sender).Source = Bitmap;
        }

        /// <summary>
        /// One-shot as well. Whether TargetImage changes depends on LoadFailed at the time this
        /// fires.
        /// </summary>
        internal void OnImageOpened(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs args)
        {
            ((global::Microsoft.UI.Xaml.Controls.Image)sender).ImageOpened -= ImageOpenedHandler;
            // For example, with ShowFallback true and the load succeeding, TargetImage gets
            // loadingImageAlt and becomes visible. After a failure LoadFailed is true and nothing
            // changes.
            if (ShowFallback && !LoadFailed && TargetImage != null)
            {
                TargetImage.Source = Owner.loadingImageAlt;
                TargetImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }

        /// <summary>
        /// Called with the fetched bitmap and applies it only if the control still belongs to the
        /// same Zspace item.
        /// </summary>
        internal void OnBitmapLoaded(global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage bitmap)
        {
            if (ZspaceImageInfo.ImageObj.Tag == null)
            {
                return;
            }
            // Here the guard compares against ZspaceRelatedInfo.Item.Name instead of ImageName.
            if ((string)ZspaceImageInfo.ImageObj.Tag != ZspaceImageInfo.ZspaceRelatedInfo.Item.Name)
            {
                return;
            }
            ZspaceImageInfo.ImageObj.Source = bitmap;
            if (ShowFallback && TargetImage != null)
            {
                // A successful bitmap clears any earlier failure flag before the alternate image
                // is shown.
                LoadFailed = false;
                TargetImage.Source = Owner.loadingImageAlt;
                TargetImage.Visibility = global::Microsoft.UI.Xaml.Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// Same Tag guard as CoverImageState, applied to TargetImageInfo.
    /// </summary>
    private sealed class ImageSourceUpdater
    {
        public global::Evtavo.Helpers.ImageFileInfo TargetImageInfo;

        internal void ApplyLoadedBitmap(global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage bitmap)
        {
            if (TargetImageInfo.ImageObj.Tag == null)
            {
                return;
            }
            if ((string)TargetImageInfo.ImageObj.Tag != TargetImageInfo.ImageName)
            {
                return;
            }
            TargetImageInfo.ImageObj.Source = bitmap;
        }
    }

    /// <summary>
    /// Wraps a callback so it does nothing once the page has been unloaded.
    /// </summary>
    private sealed class ActionInvoker
    {
        public global::System.Action Callback;

        internal void InvokeCallback()
        {
            // The flag is static, so it applies to every HomePage instance, not just the one that
            // queued this callback.
            if (HomePage._bIsPageUnloaded)
            {
                return;
            }
            try
            {
                // A null Callback also throws NullReferenceException and so ends up in the log
                // below.
                Callback();
            }
            catch (global::System.NullReferenceException exception)
            {
                // Only NullReferenceException is caught and logged. Any other exception propagates
                // to the caller.
                global::Evtavo.Services.LogService.Log(global::Resources.StringPool.GetErrorPrefix() + exception.Message, global::Resources.StringPool.GetSourceFile(), global::Resources.StringPool.GetMemberName(), 275);
            }
        }
    }

    private sealed partial class CredentialsLoaders
    {
        /// <summary>
        /// Credential lists for one loading pass, one per server kind. They pair with the Load
        /// methods on ItemFilters.
        /// </summary>
        public IList<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials> EmbyCredentialList;

        public IList<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials> JellyfinCredentialList;

        public IList<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials> FnosCredentialList;

        public IList<global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials> ZspaceCredentialList;

        public HomePage Owner;

        /// <summary>
        /// Loading flag for this pass of credential loading.
        /// </summary>
        public bool IsLoading;

        /// <summary>
        /// Pending config results, one task per server kind. A caller must await each task before
        /// reading it.
        /// </summary>
        public Task<Dictionary<string, List<string>>> EmbyConfigTask;

        public Task<Dictionary<string, List<string>>> JellyfinConfigTask;

        public Task<Dictionary<string, List<string>>> FnosConfigTask;

        public Task<Dictionary<string, List<string>>> ZspaceConfigTask;

        /// <summary>
        /// Signature matches SetRecentItemShowNum.
        /// </summary>
        public global::System.Action<int> ItemCountChanged;

        /// <summary>
        /// Writes the count directly onto the owning page with no range check. Zero or negative
        /// values are stored as given.
        /// </summary>
        internal void SetRecentItemShowNum(int count)
        {
            Owner._RecentItemOnlyShowNum = count;
        }
    }
}
