/*
 * Fills home-page sections in the background and hands every UI change to UIDispatcher. For a
 * Zspace section, a queued UI action swaps the placeholder in SectionPanelList for a real section
 * view model and passes it back through a TaskCompletionSource; if the placeholder is already
 * gone, the fill stops. With no item id the section shows the account's media libraries; with an
 * item id it loads item details, drops itself if the item's Guid is excluded, and then shows up to
 * 30 latest items. The Emby and Jellyfin methods pass the shared recent-play section's image
 * collection and count updates to RecentPlayViewModel.
 */
using System.ComponentModel;


using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using static Evtavo.Helpers.NtHelperRecord;
using static Evtavo.Services.PageService;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// The placeholder must already be in ViewModel.SectionPanelList, and zspaceConfigTask must
    /// yield a map from user_id to the Guids to exclude for that user.
    /// </summary>
    public async Task FillZspaceLatestSectionAsync(Query_AlbumsList_RES.AlbumInfo homeSectionInfo, int sectionIndex, HomeSectionViewModel placeholder, bool isLoading, Task<Dictionary<string, List<string>>> zspaceConfigTask)
    {
        // Hands control back to the caller at once, so several sections can be started without
        // each waiting on the others' credential lookups.
        await Task.Yield();

        var userToken = await NetDiskHelper.GetZspaceCredentialAsync(homeSectionInfo.credential_id);
        // With an unknown credential the placeholder is removed, so no empty slot stays on the
        // page.
        if (userToken == null)
        {
            LogService.Log(Lang.HomePage_UnknownCredentialIdException + homeSectionInfo.credential_id);
            _ = UIDispatcher.TryEnqueue(() => ViewModel.SectionPanelList.Remove(placeholder));
            return;
        }

        // The user name lookup starts here and is awaited only later, so it runs alongside the
        // placeholder swap.
        var userNameTask = NetDiskHelper.GetNetDiskUserName(DriveType.Zspace, userToken.user_id);
        var itemId = homeSectionInfo.item_id;

        // 如果为Home自动获取最新影片则构建ViewModel后直接退出
        if (string.IsNullOrEmpty(itemId))
        {
            TaskCompletionSource<ZspaceMediaListSectionViewModel> mediaSectionSource = new();
            // The swap runs on the UI thread, and the awaiting code below gets the new section
            // only after it is in the list.
            _ = UIDispatcher.TryEnqueue(() =>
            {
                var index = ViewModel.SectionPanelList.IndexOf(placeholder);

                // A negative index means the placeholder is no longer listed; SetCanceled makes
                // the await below throw TaskCanceledException, which ends the fill quietly.
                if (index < 0)
                {
                    mediaSectionSource.SetCanceled();
                    return;
                }

                // 空的槽位 占位
                ZspaceMediaListSectionViewModel zspaceMediaListSectionViewModel = new(homeSectionInfo.album_name, userToken, sectionIndex);
                // Replacing by index keeps the section at the placeholder's position.
                ViewModel.SectionPanelList[index] = zspaceMediaListSectionViewModel;
                mediaSectionSource.SetResult(zspaceMediaListSectionViewModel);
            });

            ZspaceMediaListSectionViewModel? mediaSection;
            try
            {
                mediaSection = await mediaSectionSource.Task;
            }
            catch (TaskCanceledException) //The operation was canceled.
            {
                return;
            }

            var mediaUserName = await userNameTask;
            // With several Zspace accounts the title is album_name, then Lang.Common_From, then
            // the user name; with one account it is album_name alone.
            var mediaTitle = ViewModel._bMultipleZspaceAccount ? homeSectionInfo.album_name + Lang.Common_From + mediaUserName : homeSectionInfo.album_name;
            _ = UIDispatcher.TryEnqueue(() =>
            {
                mediaSection.Title = mediaTitle;
            });

            var libraryList = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryList(userToken, null, null, null, isLoading);

            // When the list or its Items is null, the error is logged and the section keeps its
            // title but has no cards.
            if (libraryList?.Items == null)
            {
                LogService.Log($"{Lang.HomeSection_MediaLibraryListIsNull}{userToken}");
                return;
            }

            //临时处理，跳过Trakt
            _ = libraryList.Items.RemoveAll(x => x.Name == "Trakt");

            foreach (var item in libraryList.Items)
            {
                // The card's Add is queued before its ImageUri is set here, off the UI thread.
                var imageFileInfo = new ZspaceMediaImageFileInfo(item.Name, string.Empty, userToken, item);
                _ = UIDispatcher.TryEnqueue(() =>
                {
                    mediaSection.Images.Add(imageFileInfo);
                });

                var uri = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(userToken, item, ImageType.Primary, NetDiskHelper.ZspaceNetDisk.ImageCategoryMaxWidth, null);
                if (!string.IsNullOrEmpty(uri)) imageFileInfo.ImageUri = new Uri(uri);
            }

            // Both this refresh and the earlier Add calls go through TryEnqueue at normal
            // priority, so it is queued after every card; it is skipped once refreshCancellation
            // has been requested.
            _ = UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                if (!refreshCancellation.Token.IsCancellationRequested)
                {
                    mediaSection.ForceRefreshCardWidth(this.ActualWidth);
                }
            });

            return;
        }


        // Same placeholder swap as above, this time for a section that lists the latest items
        // under itemId.
        TaskCompletionSource<ZspaceItemListSectionViewModel> itemSectionSource = new();
        _ = UIDispatcher.TryEnqueue(() =>
        {
            var index = ViewModel.SectionPanelList.IndexOf(placeholder);

            if (index < 0)
            {
                itemSectionSource.SetCanceled();
                return;
            }

            // 空的槽位 占位
            ZspaceItemListSectionViewModel zspaceFolderListSectionViewModel = new(homeSectionInfo.album_name, userToken, itemId, sectionIndex);
            ViewModel.SectionPanelList[index] = zspaceFolderListSectionViewModel;
            itemSectionSource.SetResult(zspaceFolderListSectionViewModel);
        });

        ZspaceItemListSectionViewModel itemSection;
        try
        {
            itemSection = await itemSectionSource.Task;
        }
        catch (TaskCanceledException) //The operation was canceled.
        {
            return;
        }


        var itemDetailTask = NetDiskHelper.ZspaceNetDisk.GetMediaItemDetailInfo(userToken, itemId, isLoading);

        // Waits for all three tasks, so the Result reads below do not block.
        await Task.WhenAll(userNameTask, zspaceConfigTask, itemDetailTask);

        var userName = userNameTask.Result;
        var title = ViewModel._bMultipleZspaceAccount ? homeSectionInfo.album_name + Lang.Common_From + userName : homeSectionInfo.album_name;
        _ = UIDispatcher.TryEnqueue(() =>
        {
            itemSection.Title = title;
        });

        var model = itemDetailTask.Result;
        if (model == null)
        {
            LogService.Log(Lang.Common_UserId + userToken.user_id + ", " + Lang.Zspace_ItemId + itemId + " returns null");
            return;
        }

        var excludes = zspaceConfigTask.Result;
        // All three checks must pass: a non-empty Guid, an entry for this user, and that entry
        // listing the Guid. The section itself is then removed, because the placeholder has
        // already been replaced.
        if (!string.IsNullOrEmpty(model.Guid) && excludes.ContainsKey(userToken.user_id) && excludes[userToken.user_id].Contains(model.Guid))
        {
            // Multiple Lists shouldn't contain the same Media Guid
            _ = UIDispatcher.TryEnqueue(() =>
            {
                ViewModel.SectionPanelList.Remove(itemSection);
            });
            return;
        }

        // Caps the latest-items request at 30 entries.
        const int QueryLimit = 30;
        var latestItems = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryLatestItemList(userToken, itemId, QueryLimit, null, isLoading);
        if (latestItems == null)
        {
            LogService.Log(Lang.Common_UserId + userToken.user_id + ", " + Lang.Zspace_MediaLibraryId + itemId + " latest data is null");
            return;
        }

        foreach (var item in latestItems)
        {
            // Directory entries get no card; only the other item types are shown.
            if (item.Type == ZspaceResources.DirectoryType) continue;
            string? subTitle = NetDiskHelper.EmbyNetDisk.GetEmbySubTitle(item);

            // The played and total durations are stored in the file info for the card's watched
            // progress.
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(item, out var playedDuration, out var totalDuration);

            var fileInfo = new Base_File_Info()
            {
                drive_path_info = new Drive_Path_Info()
                {
                    drive_type = DriveType.Zspace,
                },

                watched_duration = playedDuration,
                total_duration = totalDuration,

                id = item.Id,
            };

            // A non-null SeriesId is used for the image in place of the item's own Id; for
            // example, SeriesId "s1" with Id "e5" gives "s1".
            string imageId = item.SeriesId ?? item.Id;

            var imageFileInfo = new ZspaceImageFileInfo(item.Name, string.Empty, fileInfo, imageId, NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type), subTitle, item.Name, userName,
                                                        new ZspaceRelatedInfo(userToken, item, userName, global::Resources.StringPool.GetString5(), global::Resources.StringPool.GetString5()));
            _ = UIDispatcher.TryEnqueue(() =>
            {
                itemSection.Images.Add(imageFileInfo);
            });

            // Item cards ask for an image at ImageCoverMaxWidth, while the library cards above use
            // ImageCategoryMaxWidth.
            var uri = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(userToken, item, ImageType.Primary, NetDiskHelper.ZspaceNetDisk.ImageCoverMaxWidth, null);
            if (!string.IsNullOrEmpty(uri)) imageFileInfo.ImageUri = new Uri(uri);
        }

        // Card widths are recomputed after all cards are queued, unless a refresh cancellation is
        // pending.
        _ = UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
        {
            if (!refreshCancellation.Token.IsCancellationRequested)
            {
                itemSection.ForceRefreshCardWidth(this.ActualWidth);
            }
        });
    }


    /// <summary>
    /// QueryEmbyRecentPlayData fills the shared recent-play Images collection, and each reported
    /// record count is passed to AddRecentPlayCount on the UI thread.
    /// </summary>
    public async Task FillEmbyRecentPlayAsync(QueryEmbyRecentPlayInfo queryEmbyRecentPlayInfo)
    {
        await Task.Yield();

        _ = await ViewModels.RecentPlayViewModel.QueryEmbyRecentPlayData(queryEmbyRecentPlayInfo, homeViewModel.RecentPlayListSectionViewModel.Images, othersRecentItemAddedHandler,
                                                                         (recordCount) => _ = UIDispatcher.TryEnqueue(() => homeViewModel.RecentPlayListSectionViewModel.AddRecentPlayCount(recordCount)));
    }

    /// <summary>
    /// Same flow as the Emby method, but it uses the Jellyfin query and the async added-item
    /// handler.
    /// </summary>
    public async Task FillJellyfinRecentPlayAsync(QueryJellyfinRecentPlayInfo queryJellyfinRecentPlayInfo)
    {
        await Task.Yield();

        _ = await ViewModels.RecentPlayViewModel.QueryJellyfinRecentPlayData(queryJellyfinRecentPlayInfo, homeViewModel.RecentPlayListSectionViewModel.Images, othersRecentItemAddedAsyncHandler,
                                                                         (recordCount) => _ = UIDispatcher.TryEnqueue(() => homeViewModel.RecentPlayListSectionViewModel.AddRecentPlayCount(recordCount)));
    }
}
