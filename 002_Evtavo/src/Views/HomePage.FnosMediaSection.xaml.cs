/*
 * Builds one home-page section for an Fnos album entry, replacing a placeholder section in the
 * page's section list with a filled view model. It first resolves the album's credential, and
 * removes the placeholder if that fails. With no item_id it lists the account's media libraries;
 * otherwise it lists the latest items of one library, unless the config marks that library as
 * excluded for the user. Every change to section lists and view models is posted through
 * UIDispatcher.TryEnqueue, while the network calls run in this method's own flow.
 */
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using QRCoder;
using System.ComponentModel;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Text.Json;
using WinUIEx;
using static Evtavo.Helpers.NetDiskHelper;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    private async Task UpdateFnosMediaListSectionAsync(Query_AlbumsList_RES.AlbumInfo p_fnosRecentItemInfo, int albumIndex, PlaceholderSectionViewModel placeholderSection, bool isLoading, Task<Dictionary<string, List<string>>> fnosConfigTask)
    {
        // Hands control back to the caller before any lookup work, so a caller starting several
        // sections does not wait on this one's synchronous part.
        await Task.Yield();

        Fnos_credentials? credential = await NetDiskHelper.GetFnosCredentialAsync(p_fnosRecentItemInfo.credential_id);
        // Without a credential nothing can be fetched, so the placeholder is removed rather than
        // left empty on the page.
        if (credential == null)
        {
            LogService.Log($"Can't get Fnos_credentials by {p_fnosRecentItemInfo.credential_id}", StaticLogs.UpdateFnosMediaListSection, StaticLogs.LogSystemName, lineNumber: 1168);
            UIDispatcher.TryEnqueue(() =>
            {
                ViewModel.SectionPanelList.Remove(placeholderSection);
            });
            return;
        }

        // Started without awaiting so the user-name lookup overlaps the placeholder swap; both
        // paths await it later for the title.
        var t_userName = NetDiskHelper.GetNetDiskUserName(DriveType.Fnos, credential.user_id);

        var item_id = p_fnosRecentItemInfo.item_id;
        // An empty or null item_id selects the media-library listing instead of one library's
        // latest items.
        if (String.IsNullOrEmpty(item_id))
        {
            // Lets this method wait for the view model that the UI thread creates and swaps into
            // the list.
            TaskCompletionSource<FnosMediaListSectionViewModel> tcs = new();
            UIDispatcher.TryEnqueue(() =>
            {
                if (_bIsPageUnloaded)
                {
                    // 获取任务不成功，则设置为取消，避免默认error间接导致后面await tasks失败
                    tcs.TrySetCanceled();
                    return;
                }
                int index = ViewModel.SectionPanelList.IndexOf(placeholderSection);
                // The placeholder may already have left the list, and then there is no slot to
                // fill, so the work is cancelled.
                if (index < 0)
                {
                    tcs.SetCanceled();
                    return;
                }
                FnosMediaListSectionViewModel vm = new FnosMediaListSectionViewModel(p_fnosRecentItemInfo.album_name, credential, albumIndex);
                // Assigning at the same index keeps the section in the placeholder's position.
                ViewModel.SectionPanelList[index] = vm;
                tcs.SetResult(vm);
            });

            FnosMediaListSectionViewModel sectionViewModel;
            try
            {
                sectionViewModel = await tcs.Task;
            }
            catch (TaskCanceledException)
            {
                // Awaiting a cancelled completion source throws TaskCanceledException, which here
                // just ends the work quietly.
                return;
            }

            string mediaUserName = await t_userName;

            // With several Fnos accounts the title gets the user name appended, e.g. album
            // "Movies" and user "user1" give "Movies@user1".
            string t_title = ViewModel._bMultipleFnosAccount ? $"{p_fnosRecentItemInfo.album_name}@{mediaUserName}" : p_fnosRecentItemInfo.album_name;
            UIDispatcher.TryEnqueue(() =>
            {
                sectionViewModel.Title = t_title;
            });

            var mediaInfo = await FnosNetDisk.GetMediaLibraryList(
                credential: credential
            );
            // On failure the section keeps its title but gets no cards.
            if (mediaInfo?.Items == null)
            {
                LogService.Log($"Can't get mediaInfo or null Items by {credential.user_id}, check credential and network connect.", StaticLogs.UpdateFnosMediaListSection, StaticLogs.LogSystemName, lineNumber: 1198);
                return;
            }
            // Items rejected by the shared filter are dropped before any card is built.
            mediaInfo.Items.RemoveAll(ItemFilters.Shared.IsFnosUnsupportedItemThree);

            foreach (var mediaItem in mediaInfo.Items)
            {
                // Each library becomes one card; the URI is set after the add is queued, and an
                // empty URL leaves the card without an image.
                FnosMediaImageFileInfo fnosimage = new FnosMediaImageFileInfo(mediaItem.Name, string.Empty, credential, mediaItem);

                UIDispatcher.TryEnqueue(() =>
                {
                    sectionViewModel.Images.Add(fnosimage);

                });

                // Library cards request images at the category width, while the item path uses the
                // cover width.
                var url = FnosNetDisk.GetFnosPicUrl(credential, mediaItem, ImageType.Primary, FnosNetDisk.ImageCategoryMaxWidth);
                if (!String.IsNullOrEmpty(url))
                {
                    fnosimage.ImageUri = new Uri(url);
                }
            }
            // Queued after all card adds at Normal priority so the width recompute sees the full
            // list, and skipped once the refresh token is cancelled.
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                if (!refreshCancellation.Token.IsCancellationRequested)
                {
                    sectionViewModel.ForceRefreshCardWidth(this.ActualWidth);
                }
            });
            return;

        }

        // Same placeholder swap as above, but with an item-list view model that also carries the
        // library's item_id.
        TaskCompletionSource<FnosItemListSectionViewModel> taskCompletionSource = new();
        UIDispatcher.TryEnqueue(() =>
        {
            if (_bIsPageUnloaded)
            {
                // 获取任务不成功，则设置为取消，避免默认error间接导致后面await tasks失败
                taskCompletionSource.TrySetCanceled();
                return;
            }
            int index = ViewModel.SectionPanelList.IndexOf(placeholderSection);
            if (index < 0)
            {
                taskCompletionSource.SetCanceled();
                return;
            }
            FnosItemListSectionViewModel vm = new FnosItemListSectionViewModel(p_fnosRecentItemInfo.album_name, credential, item_id, albumIndex);
            ViewModel.SectionPanelList[index] = vm;
            taskCompletionSource.SetResult(vm);
        });

        FnosItemListSectionViewModel t_sectionViewModel;
        try
        {
            t_sectionViewModel = await taskCompletionSource.Task;
        }
        catch (TaskCanceledException)
        {
            return;
        }

        // Started before the join so the detail request runs alongside the user-name and config
        // lookups.
        var t_itemDetailInfo = FnosNetDisk.GetMediaItemDetailInfo(credential, item_id);

        // A fault in any of the three tasks propagates out of this method here.
        await Task.WhenAll(t_userName, fnosConfigTask, t_itemDetailInfo);
        string userName = t_userName.Result;
        string title = ViewModel._bMultipleFnosAccount ? $"{p_fnosRecentItemInfo.album_name}@{userName}" : p_fnosRecentItemInfo.album_name;
        UIDispatcher.TryEnqueue(() =>
        {
            t_sectionViewModel.Title = title;
        });

        var t_videoDetailInfo = t_itemDetailInfo.Result;
        // Without detail info the section stays titled but empty.
        if (t_videoDetailInfo == null)
        {
            LogService.Log($"Can't get Jellyfin User {credential.user_id} Video Detail Info by item_id {item_id}", StaticLogs.UpdateFnosMediaListSection, StaticLogs.LogSystemName, lineNumber: 1244);
            return;
        }
        var excludes = fnosConfigTask.Result;
        // The config maps a user_id to excluded library Guids; a match removes the whole section,
        // and a library with an empty Guid is never excluded.
        if (!String.IsNullOrEmpty(t_videoDetailInfo.Guid) && excludes.ContainsKey(credential.user_id) && excludes[credential.user_id].Contains(t_videoDetailInfo.Guid))
        {
            UIDispatcher.TryEnqueue(() =>
            {
                ViewModel.SectionPanelList.Remove(t_sectionViewModel);
            });
            return;
        }

        // Asks for at most 30 of the library's latest items.
        var latestList = await new FnosNetDisk().GetLatestItemsAsync(credential, item_id, 30, null, false);
        if (latestList == null)
        {
            LogService.Log($"Can't get Jellyfin User {credential.user_id} latest item list by item_id {item_id}", StaticLogs.UpdateFnosMediaListSection, StaticLogs.LogSystemName, lineNumber: 1259);
            return;
        }

        foreach (Item item in latestList)
        {
            // Music albums get no card in this section.
            if (item.Type == EmbyVideoType.MusicAlbum) continue;

            string subTitle = EmbyNetDisk.GetEmbySubTitle(item);
            // Watched and total durations travel with the card in its base file info.
            EmbyNetDisk.GetEmbyVideoDuration(in item, out uint watchedDuration, out uint totalDuration);
            Base_File_Info baseFileInfo = new Base_File_Info()
            {
                drive_path_info = new Drive_Path_Info { drive_type = DriveType.Fnos },
                watched_duration = watchedDuration,
                total_duration = totalDuration,
                id = item.Id
            };
            string displayTitle = item.Name;
            FnosRelatedInfo relatedInfo = new FnosRelatedInfo(credential, item, userName);

            // SeriesId is passed when present, otherwise the item's own Id.
            var image = new FnosImageFileInfo(displayTitle, string.Empty, baseFileInfo, item.SeriesId ?? item.Id, EmbyNetDisk.ToEmMediaType(item.Type), subTitle, displayTitle, fnosUserName: userName, fnosRelatedInfo: relatedInfo);

            UIDispatcher.TryEnqueue(() =>
            {
                t_sectionViewModel.Images.Add(image);
            });

            // The image URL is resolved after the add is queued; an empty URL leaves ImageUri
            // unset.
            var url = FnosNetDisk.GetFnosPicUrl(credential, item, ImageType.Primary, FnosNetDisk.ImageCoverMaxWidth);
            if (!String.IsNullOrEmpty(url))
            {
                image.ImageUri = new Uri(url);
            }

        }
        // Same width recompute as the library path, queued after all item cards.
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
        {
            if (!refreshCancellation.Token.IsCancellationRequested)
            {
                t_sectionViewModel.ForceRefreshCardWidth(this.ActualWidth);
            }
        });
    }
}
