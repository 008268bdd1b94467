/*
 * Fills one home-page section with Jellyfin content, starting from a placeholder section that is
 * already in the page's section list. RunAsync looks up the credential for AlbumInfo. Missing
 * credentials remove the section. An empty item_id fills the section with the account's media
 * libraries. Otherwise it shows the latest items under that id, unless the item's Guid is in the
 * user's played set. Network work runs off the UI thread, and every change to a section or the
 * section list is queued through UIDispatcher. The two helper classes queue recent-play count
 * updates or remove a placeholder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Evtavo.Helpers;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    private sealed partial class AsyncStates
    {
        internal async Task RunAsync()
        {
            // Returns control to the caller at once, so the credential and network lookups below
            // do not run synchronously inside the call that started this method.
            await Task.Yield();

            var credentials = await NetDiskHelper.GetJellyfinCredentialAsync(AlbumInfo.credential_id);
            if (credentials == null)
            {
                // Logs the credential id that failed. The removal is queued on the UI thread, and
                // ??= stores the RemoveSection delegate in Handler so later calls reuse the same
                // delegate.
                LogService.Log(global::Resources.Resources.s100shZ + AlbumInfo.credential_id, nameof(HomePage), nameof(RunAsync));

                UIDispatcher.TryEnqueue(Handler ??= RemoveSection);
                return;
            }

            // Started without await so the user-name lookup overlaps with creating the section;
            // both branches await it before building the title.
            var userNameTask = NetDiskHelper.GetNetDiskUserName(DriveType.Jellyfin, credentials.user_id);

            var itemId = AlbumInfo.item_id;

            // A null or empty item_id selects the library-list branch; any other value selects the
            // single-item branch below.
            if (string.IsNullOrEmpty(itemId) == true)
            {
                // The completion source carries the section created on the UI thread back to this
                // method, or cancels it when the section should not be created.
                var mediaSectionSource = new TaskCompletionSource<JellyfinMediaListSectionViewModel>();

                UIDispatcher.TryEnqueue(() =>
                {
                    if (_bIsPageUnloaded == true)
                    {
                        mediaSectionSource.TrySetCanceled();
                        return;
                    }

                    // Swapping the placeholder in place keeps the section's position. If the
                    // placeholder is no longer in the list, the load is abandoned instead of
                    // adding a section.
                    var _sectionID = Owner.Owner.Owner.ViewModel.SectionPanelList.IndexOf(PlaceholderSection);
                    if (_sectionID < 0)
                    {
                        mediaSectionSource.SetCanceled();
                        return;
                    }

                    var _mediaViewModel = new JellyfinMediaListSectionViewModel(AlbumInfo.album_name, credentials, Index);

                    Owner.Owner.Owner.ViewModel.SectionPanelList[_sectionID] = _mediaViewModel;

                    mediaSectionSource.SetResult(_mediaViewModel);
                });

                JellyfinMediaListSectionViewModel? mediaSection = null;
                try
                {
                    // Awaiting a canceled completion source throws TaskCanceledException, which
                    // ends the load with nothing added.
                    mediaSection = await mediaSectionSource.Task;
                }
                catch (TaskCanceledException)
                {
                    return;
                }

                var userName = await userNameTask;

                // The user name is appended only when several Jellyfin accounts are flagged, e.g.
                // album "Movies" becomes "Movies", then the separator resource, then the account
                // name.
                var mediaTitle = Owner.Owner.Owner.ViewModel._bMultipleJellyfinAccount ? AlbumInfo.album_name + global::Resources.Resources.sTAncA + userName : AlbumInfo.album_name;
                UIDispatcher.TryEnqueue(() =>
                {
                    mediaSection.Title = mediaTitle;
                });

                // Hidden items are included only while Owner.Owner.IsLoading is true.
                var mediaLibraryInfo = await NetDiskHelper.JellyfinNetDisk.GetMediaLibraryList(credentials, bShowAllItem: Owner.Owner.IsLoading);

                // A failed or empty library request leaves the section in the list with its title
                // and no cards.
                if (mediaLibraryInfo?.Items == null)
                {
                    LogService.Log(global::Resources.Resources.smMA31 + credentials, nameof(HomePage), nameof(RunAsync));
                    return;
                }

                // Matching items are dropped before any card is created.
                mediaLibraryInfo.Items.RemoveAll(ItemFilters.Shared.IsFnosUnsupportedItemTwo);

                foreach (var item in mediaLibraryInfo.Items)
                {
                    // The card is added on the UI thread, but ImageUri is set from this thread on
                    // the same object. It may be set before or after the queued add runs, and
                    // stays unset when no picture URL is returned.
                    var mediaImage = new JellyfinMediaImageFileInfo(item.Name!, string.Empty, credentials, item);

                    UIDispatcher.TryEnqueue(() =>
                    {
                        mediaSection.Images.Add(mediaImage);
                    });

                    var picUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(credentials, item, Helpers.EmbyRecord.ImageType.Primary, NetDiskHelper.JellyfinNetDisk.ImageCategoryMaxWidth);
                    if (!string.IsNullOrEmpty(picUrl))
                    {
                        mediaImage.ImageUri = new Uri(picUrl);
                    }
                }

                // Force refresh image size
                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                {
                    // Skipped once the page's refreshCancellation is cancelled; otherwise card
                    // widths are recomputed from the page's current ActualWidth.
                    if (!Owner.Owner.Owner.refreshCancellation.Token.IsCancellationRequested)
                    {
                        mediaSection.ForceRefreshCardWidth(Owner.Owner.Owner.ActualWidth);
                    }
                });
                // Ends the library branch so it does not continue into the single-item branch.
                return;
            }

            var itemSectionSource = new TaskCompletionSource<JellyfinItemListSectionViewModel>();

            UIDispatcher.TryEnqueue(() =>
            {
                if (_bIsPageUnloaded == true)
                {
                    itemSectionSource.TrySetCanceled();
                    return;
                }

                var _sectionID = Owner.Owner.Owner.ViewModel.SectionPanelList.IndexOf(PlaceholderSection);
                if (_sectionID < 0)
                {
                    itemSectionSource.SetCanceled();
                    return;
                }

                var _testViewModel = new JellyfinItemListSectionViewModel(AlbumInfo.album_name, credentials, itemId, Index);

                Owner.Owner.Owner.ViewModel.SectionPanelList[_sectionID] = _testViewModel;

                itemSectionSource.SetResult(_testViewModel);
            });

            JellyfinItemListSectionViewModel? itemSection = null;
            try
            {
                itemSection = await itemSectionSource.Task;
            }
            catch (TaskCanceledException)
            {
                return;
            }

            // Requested only after the section is placed, so an abandoned load makes no detail
            // request.
            var detailTask = NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(credentials, itemId, Owner.Owner.IsLoading);

            // Waits for the user name, the shared JellyfinConfigTask and the detail together, so
            // the .Result reads below return completed values without blocking.
            await Task.WhenAll(userNameTask, Owner.Owner.JellyfinConfigTask, detailTask);

            var accountUserName = userNameTask.Result;
            var itemTitle = Owner.Owner.Owner.ViewModel._bMultipleJellyfinAccount ? AlbumInfo.album_name + global::Resources.Resources.sTAncA + accountUserName : AlbumInfo.album_name;
            UIDispatcher.TryEnqueue(() =>
            {
                itemSection.Title = itemTitle;
            });

            var detailInfo = detailTask.Result;
            // A missing detail is logged with the user id and item id; the section stays with its
            // title but no cards.
            if (detailInfo == null)
            {
                LogService.Log($"{(global::Resources.Resources.sjQUuR)}{credentials.user_id}{(global::Resources.Resources.svUDR5)}{itemId}",
                    nameof(HomePage), nameof(RunAsync));

                return;
            }

            var playedGuids = Owner.Owner.JellyfinConfigTask.Result;
            // The config result maps a user id to that user's played Guids. If this item's Guid is
            // in the set, the whole section is removed. An empty Guid or a user with no entry
            // keeps the section.
            if (string.IsNullOrEmpty(detailInfo.Guid) == false && playedGuids.ContainsKey(credentials.user_id!) == true &&
                playedGuids[credentials.user_id!].Contains(detailInfo.Guid) == true)
            {
                UIDispatcher.TryEnqueue(() =>
                {
                    Owner.Owner.Owner.ViewModel.SectionPanelList.Remove(itemSection);
                });
                return;
            }

            // Asks for the latest items under itemId, with 30 passed as the count argument.
            var latestItemList = await NetDiskHelper.JellyfinNetDisk.GetMediaLibraryLatestItemList(credentials, itemId, 30, bShowAllItem: Owner.Owner.IsLoading);

            // Logged the same way as a missing detail; the section is left without cards.
            if (latestItemList == null)
            {
                LogService.Log($"{(global::Resources.Resources.sBKrw3)}{credentials.user_id}{(global::Resources.Resources.svUDR5)}{itemId}",
                    nameof(HomePage), nameof(RunAsync));
                return;
            }

            foreach (var item in latestItemList)
            {
                var subTitle = NetDiskHelper.EmbyNetDisk.GetEmbySubTitle(item);
                // Watched and total durations are filled through out parameters and carried on the
                // file info, tagged with the Jellyfin drive type.
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(item, out var watchedDuration, out var totalDuration);
                var baseFileInfo = new Base_File_Info
                {
                    drive_path_info = new Drive_Path_Info
                    {
                        drive_type = DriveType.Jellyfin
                    },

                    watched_duration = watchedDuration,
                    total_duration = totalDuration,
                    id = item.Id!,
                };

                var itemName = item.Name!;
                var relatedInfo = new JellyfinRelatedInfo(credentials, item, accountUserName, global::Resources.StringPool.GetString5(), global::Resources.StringPool.GetString5());
                // SeriesId is used when present, so an episode's card refers to its series;
                // otherwise the item's own Id is used.
                var imageInfo = new JellyfinImageFileInfo(itemName, string.Empty, baseFileInfo, item.SeriesId ?? item.Id!, NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type!), subTitle, itemName, accountUserName, relatedInfo);

                UIDispatcher.TryEnqueue(() =>
                {
                    itemSection.Images.Add(imageInfo);
                });

                // Uses the cover width limit, where the library branch uses the category width
                // limit.
                var picUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(credentials, item, Helpers.EmbyRecord.ImageType.Primary, NetDiskHelper.JellyfinNetDisk.ImageCoverMaxWidth);
                if (!string.IsNullOrEmpty(picUrl))
                {
                    imageInfo.ImageUri = new Uri(picUrl);
                }
            }

            // Force refresh image size
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                if (!Owner.Owner.Owner.refreshCancellation.Token.IsCancellationRequested)
                {
                    itemSection.ForceRefreshCardWidth(Owner.Owner.Owner.ActualWidth);
                }
            });
        }
    }

    /// <summary>
    /// Holds the recent-play section, page context and callbacks. Each Queue method wraps its index
    /// in a small object and queues that object's method on the UI dispatcher at Normal priority.
    /// </summary>
    private sealed class HomeDataContext
    {
        public RecentPlayListSectionViewModel RecentPlayList;
        public AlbumNavigationContext Page;
        public Action<int> RefreshAction;
        public Action<int> RemoveAction;
        public Action<int> FnosCountAction;
        public Action<int> ZspaceCountAction;

        internal void QueueRefreshAt(int index)
        {
            // The index is passed on as Count, and AddRecentPlayCountFor runs later on the UI
            // thread.
            var update = new RecentPlayCountEmbyUpdate();
            update.Owner = this;
            update.Count = index;
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(update.AddRecentPlayCountFor));
        }

        internal void QueueRemoveAt(int index)
        {
            // Same pattern as QueueRefreshAt, but through
            // RecentPlayCountUpdate.AddRecentPlayCount.
            var update = new RecentPlayCountUpdate();
            update.Owner = this;
            update.Count = index;
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(update.AddRecentPlayCount));
        }

        internal void QueueFnosRecentPlayCount(int index)
        {
            // The index becomes PlayCount, and the counter refers back to this context through
            // Context.
            var counter = new FnosRecentPlayCount();
            counter.Context = this;
            counter.PlayCount = index;
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(counter.AddRecentPlayCount));
        }

        internal void QueueZspaceRecentPlayCount(int index)
        {
            // Like the previous method, but the counter refers back to this context through
            // Target.
            var counter = new ZspaceRecentPlayCount();
            counter.Target = this;
            counter.PlayCount = index;
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(counter.AddRecentPlayCount));
        }
    }

    private sealed partial class AlbumPlaceholderLoader
    {
        /// <summary>
        /// Describes one album's placeholder: the album record, the placeholder section, its index
        /// and the page context.
        /// </summary>
        public Query_AlbumsList_RES.AlbumInfo Album;
        public PlaceholderSectionViewModel PlaceholderSection;
        public int Index;
        public AlbumNavigationContext Page;
        public DispatcherQueueHandler RemoveHandler;

        internal void RemovePlaceholder()
        {
            // Removes only this loader's placeholder from the page's section list, reached through
            // Page.Owner.Owner.ViewModel.
            Page.Owner.Owner.ViewModel.SectionPanelList.Remove(PlaceholderSection);
        }
    }
}
