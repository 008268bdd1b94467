/*
 * Loads paged recently played media for the Jellyfin and Zspace account types into a shared image
 * list, and runs one loading round across every account type. The two static query methods take
 * the same path. Each computes an offset from the page index and fetches a resume page pair
 * through FetchResumePairAsync. It then picks the video page, or the audio page on the first page
 * only. For each item it fetches details to get a last-played time, builds an image URL and a
 * display name, and queues the item to the UI dispatcher for insertion. Paging state lives in the
 * QueryInfo object passed in: QueryPageIndex, QueryTotalCount and IsQueryReachEnd. LoadPrevPage
 * uses _bDataQuerying to stop overlapping runs and runs the per-account loaders at the same time.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.Collections;
using static Evtavo.Helpers.EmbyRecord;
using StringPool = Resources.StringPool;

namespace Evtavo.ViewModels;

public partial class RecentPlayViewModel : ObservableRecipient, INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
{

    /// <summary>
    /// 从指定虚拟驱动器加载下一页最近播放数据
    /// </summary>
    /// <param name="QueryInfo">GetRecentPlayInfos方法返回的查询信息</param>
    /// <returns>该页中的有效数量</returns>
    public static async Task<int> QueryJellyfinRecentPlayData(QueryJellyfinRecentPlayInfo QueryInfo, IList<ImageFileInfo> ImageFiles, NewRecentItemAddedEventHandler? ItemAddedHandler, Action<int>? TotalCountChanged)
    {
        // Once a source is marked ended by a failed fetch below, every later call returns 0
        // without making a request.
        if (QueryInfo.IsQueryReachEnd) return 0;
        // The user name is fetched before the page so that every item built below can carry it;
        // cancellation during this await is checked right after it.
        string UserName = await NetDiskHelper.GetNetDiskUserName(StringPool.Sv(), QueryInfo.JellyfinCredentials.user_id);
        if (QueryInfo.CancelToken.IsCancellationRequested) return 0;

        // Offset of the first record of the requested page: with QueryPageIndex 2 and
        // QueryPageSize 20 it is 40.
        int _StartIndex = QueryInfo.QueryPageIndex * QueryInfo.QueryPageSize;

        (GetResume_RES? RecentPlayAudio, GetResume_RES? RecentPlayVideo) = await FetchResumePairAsync(StringPool.Sv(), QueryInfo.JellyfinCredentials.user_id ?? string.Empty, _StartIndex, QueryInfo.QueryPageSize, async () =>
        {
            // This lambda supplies the audio request to FetchResumePairAsync; it runs through
            // Task.Run, and its result is passed out through the captured local and read as the
            // audio half of the returned pair.
            GetResume_RES? _recentPlayAudio = null;
            await Task.Run(async () =>
            {
                _recentPlayAudio = await NetDiskHelper.JellyfinNetDisk.GetResumeItems(QueryInfo.JellyfinCredentials, QueryInfo.JellyfinCredentials.user_id ?? string.Empty, _StartIndex, QueryInfo.QueryPageSize, null, false, false, true);
            });
            return _recentPlayAudio;
        });


        // The video page is preferred. The audio page is used only when no video page came back
        // and the start offset is 0, so later pages never switch to audio.
        GetResume_RES? result = RecentPlayVideo;
        if (result == null && _StartIndex == 0 && RecentPlayAudio != null)
        {
            LogService.Log(Caa.留白076, Caa.生成68);
            result = RecentPlayAudio;
        }

        // With no usable page, the source is marked ended, so paging stops at the last page that
        // loaded instead of retrying this one.
        if (result == null)
        {
            LogService.Log($"{Caa.获取Jellyfin媒体库页面数据失败_索引}{QueryInfo.QueryPageIndex}{Caa.用户ID}{QueryInfo.JellyfinCredentials.user_id}{Caa.去掉最后一页}", Caa.生成68);
            QueryInfo.IsQueryReachEnd = true;
            return 0;
        }

        if (QueryInfo.CancelToken.IsCancellationRequested) return 0;

        // The page index advances before the items are processed, so a cancellation inside the
        // loop does not cause the same page to be fetched again on the next call.
        QueryInfo.QueryPageIndex++;
        QueryInfo.QueryTotalCount = result.TotalRecordCount; // 获取本虚拟驱动器中的总文件数量
        TotalCountChanged?.Invoke(QueryInfo.QueryTotalCount); // 调用回调函数通知总数量

        // Credentials are reloaded for every page and passed to SetAccountCredentialsAsync in its
        // second slot; the bool it returns becomes IsExtendHeight for every item of this page.
        IList<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials> jellyfinCredentials = await NetDiskHelper.GetJellyfinCredentialsAsync();
        bool ExtendHeight = await SetAccountCredentialsAsync(null, jellyfinCredentials, null, null);
        List<Item>? RecentPlayItems = result.Items;
        // ItemCount and ItemIndex feed the fallback key below; ItemIndex starts at -1 because it
        // is incremented at the top of each pass.
        int ItemCount = RecentPlayItems?.Count ?? 0;
        int ItemIndex = -1;

        foreach (Item CurrentItem in result.Items ?? Enumerable.Empty<Item>())
        {
            ItemIndex++;
            // Cancellation returns 0 at once; items already queued to the dispatcher stay queued.
            if (QueryInfo.CancelToken.IsCancellationRequested)
            {
                return 0;
            }

            ulong LastPlayedUnix = 0;
            try
            {
                // One detail request per item supplies the last-played date; any failure here is
                // swallowed, so the item still appears, only with the fallback key.
                EmbyVideoDetailInfo? detailInfo = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(QueryInfo.JellyfinCredentials, CurrentItem.Id); 
                if (QueryInfo.CancelToken.IsCancellationRequested)
                {
                    return 0;
                }


                if ( detailInfo != null && 
                    detailInfo.UserData != null && 
                    detailInfo.UserData.LastPlayedDate != null)
                {
                    var lastWatched = detailInfo.UserData.LastPlayedDate;

                    // A date with zero ticks is treated as missing, which leaves LastPlayedUnix at
                    // 0.
                    if (lastWatched.HasValue && lastWatched.Value.Ticks > 0)
                    {
                        // 转换为 Unix 时间戳（按秒）
                        LastPlayedUnix = lastWatched.Value.ToUnixTimestamp();
                    }
                }
            }
            catch(Exception) { }

            // Without a real timestamp, the item gets a small value that falls with its position,
            // which keeps the server's order: with 5 items, index 0 gets 5 and index 4 gets 1.
            // These values are far below any real Unix time in seconds.
            if (LastPlayedUnix == 0 && ItemCount > 0)
            {
                LastPlayedUnix = (ulong)(ItemCount - ItemIndex);
            }


            
            // Watched and total durations are read from the list Item through the Emby helper.
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(CurrentItem, out uint watchedDuration, out uint totalDuration);

            // Only the first media source's ItemId is considered for the primary image.
            string? mediaItemId = CurrentItem.MediaSources?.FirstOrDefault()?.ItemId;
            string? primaryTag = CurrentItem.ImageTags?.Primary;

            string? backdropUrl;

            // 优先处理 PrimaryImage（仅当有 SeriesId + ItemId + Primary）
            if (!string.IsNullOrEmpty(CurrentItem.SeriesId) 
                && !string.IsNullOrEmpty(mediaItemId) 
                && !string.IsNullOrEmpty(primaryTag))
            {
                backdropUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(QueryInfo.JellyfinCredentials, mediaItemId, ImageType.Primary, primaryTag);
            }
            else
            {
                // Backdrop：优先 SeriesId，否则用自己的 Id
                string targetId = string.IsNullOrEmpty(CurrentItem.SeriesId)
                    ? CurrentItem.Id
                    : CurrentItem.SeriesId;


                backdropUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(QueryInfo.JellyfinCredentials, targetId, ImageType.Backdrop);
            }

            // Tags the entry with this source's drive type and the durations, keyed by the item
            // Id.
            NtHelperRecord.Base_File_Info baseFileInfo = new()
            {
                drive_path_info = new NtHelperRecord.Drive_Path_Info
                {
                    drive_type = StringPool.Sv()
                },
                watched_duration = watchedDuration,
                total_duration = totalDuration,
                id = CurrentItem.Id
            };

            // Series, season and name are joined, with the separator added only between non-empty
            // parts. For example, "Show", "" and "Ep 3" give "Show&nbsp;&nbsp;·&nbsp;&nbsp;Ep 3",
            // with no leading or doubled separator.
            string displayName = string.Empty;

            if (!string.IsNullOrEmpty(CurrentItem.SeriesName))
            {
                if (!string.IsNullOrEmpty(displayName))
                    displayName += "&nbsp;&nbsp;·&nbsp;&nbsp;";
                displayName += CurrentItem.SeriesName;
            }

            if (!string.IsNullOrEmpty(CurrentItem.SeasonName))
            {
                if (!string.IsNullOrEmpty(displayName))
                    displayName += "&nbsp;&nbsp;·&nbsp;&nbsp;";
                displayName += CurrentItem.SeasonName;
            }

            if (!string.IsNullOrEmpty(CurrentItem.Name))
            {
                if (!string.IsNullOrEmpty(displayName))
                    displayName += "&nbsp;&nbsp;·&nbsp;&nbsp;";
                displayName += CurrentItem.Name;
            }

            // The Jellyfin related info goes in the fourteenth constructor argument; the Zspace
            // version below passes null there and uses the sixteenth.
            JellyfinRelatedInfo relatedInfo = new(QueryInfo.JellyfinCredentials, CurrentItem, UserName, String.Empty, String.Empty);
            RecentPlayImageFileInfo recentItem = new(displayName, backdropUrl, CurrentItem.Id, baseFileInfo, CurrentItem.Id, NetDiskHelper.EmbyNetDisk.ToEmMediaType(CurrentItem.Type), LastPlayedUnix, String.Empty, null, null, displayName, UserName, null, relatedInfo, null, null, null, null);



            recentItem.IsExtendHeight = ExtendHeight;
            // The item is built off the UI thread and inserted into ImageFiles only on the UI
            // dispatcher; ItemAddedHandler fires after each insertion, and the TryEnqueue result
            // is not checked.
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                InsertRecentItem(recentItem, ImageFiles);
                ItemAddedHandler?.Invoke(); // 将文件信息传递给回调函数，通知调用者
            });

        }

        // Returns the server's TotalRecordCount for the whole list, not the number of items in
        // this page; the early exits return 0.
        return QueryInfo.QueryTotalCount;
    }

    /// <summary>
    /// 获取数据库最近更新的数据并添加到ObservableCollection中
    /// </summary>
    public async Task LoadPrevPage(IList<ImageFileInfo> ImageFiles)
    {
        // While _bDataQuerying is set, a second call returns at once without loading anything.
        if (_bDataQuerying)
            return;

        _bDataQuerying = true;
        // reservedCount is read before loading and compared after it, so the end check and the
        // flag reset run only when it is unchanged.
        int oldCancelTokenId = Volatile.Read(in reservedCount);
        IsLoadingNextPageProgress = true;


        try
        {
            // The general query page loads first; its page index advances and
            // NewRecentItemAddedEvent is raised only when that load reports success.
            if (await EmbyLoadRecentPlayedAlbumAsync(_GeneralQueryAccountInfo, ImageFiles))
            {
                _GeneralQueryAccountInfo.QueryPageIndex++;
                NewRecentItemAddedEvent?.Invoke();
            }

            // All account types load at the same time. Cancellation is silently ignored, and other
            // errors, the general page's too, are logged, so the flags below are always reset.
            await Task.WhenAll(LoadEmbyAccountsAsync(ImageFiles), LoadJellyfinAccountsAsync(ImageFiles), LoadFnosAccountsAsync(ImageFiles), LoadZspaceAccountsAsync(ImageFiles));
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            LogService.Log(Caa.留白725 + ex.Message, Caa.生成725);
        }

        // The progress flag is cleared whatever the outcome; _bDataQuerying is handled separately
        // below.
        IsLoadingNextPageProgress = false;


        // If reservedCount changed during the loads, UpdateQueryReachEnd is skipped and
        // _bDataQuerying is left as it is.
        if (oldCancelTokenId == Volatile.Read(in reservedCount))
        {
            UpdateQueryReachEnd();
            _bDataQuerying = false;
        }
    }

    /// <summary>
    /// 从指定虚拟驱动器加载下一页文件信息数据
    /// </summary>
    /// <param name="QueryInfo">GetRecentPlayInfos方法返回的查询信息</param>
    /// <returns>该页中的有效数量</returns>
    public static async Task<int> QueryZspaceRecentPlayData(QueryZspaceRecentPlayInfo QueryInfo, IList<ImageFileInfo> ImageFiles, NewRecentItemAddedEventHandler? ItemAddedHandler, Action<int>? ProgressCallback)
    {
        // Same flow as the Jellyfin query above, with the Zspace drive type, client and picture
        // URL builder; the failure log here leaves out the user ID.
        if (QueryInfo.IsQueryReachEnd) return 0;
        string UserName = await NetDiskHelper.GetNetDiskUserName(StringPool.Sw(), QueryInfo.ZspaceCredentials.user_id);
        if (QueryInfo.CancelToken.IsCancellationRequested) return 0;

        // Page 0 with size 20 starts at 0, which is the only offset where the audio fallback below
        // applies.
        int _StartIndex = QueryInfo.QueryPageIndex * QueryInfo.QueryPageSize;

        (GetResume_RES? RecentPlayAudio, GetResume_RES? RecentPlayVideo) = await FetchResumePairAsync(StringPool.Sw(), QueryInfo.ZspaceCredentials.user_id ?? string.Empty, _StartIndex, QueryInfo.QueryPageSize, async () =>
        {
            // The Zspace client's resume call serves as the audio request passed to
            // FetchResumePairAsync.
            GetResume_RES? _recentPlayAudio = null;
            await Task.Run(async () =>
            {
                _recentPlayAudio = await NetDiskHelper.ZspaceNetDisk.GetResumeItems(QueryInfo.ZspaceCredentials, QueryInfo.ZspaceCredentials.user_id ?? string.Empty, _StartIndex, QueryInfo.QueryPageSize, null, false, false, true);
            });
            return _recentPlayAudio;
        });


        // Video first; the audio page is used only when video is null on the first page.
        GetResume_RES? result = RecentPlayVideo;
        if (result == null && _StartIndex == 0 && RecentPlayAudio != null)
        {
            LogService.Log(Caa.留白1082, Caa.生成68);
            result = RecentPlayAudio;
        }

        // Marking the end here stops later calls from retrying a page that failed.
        if (result == null)
        {
            LogService.Log($"{Caa.获取zspace媒体库页面数据失败_索引}{QueryInfo.QueryPageIndex}{Caa.去掉最后一页}", Caa.生成68);
            QueryInfo.IsQueryReachEnd = true;
            return 0;
        }

        if (QueryInfo.CancelToken.IsCancellationRequested) return 0;

        // Advanced before the loop, so a page cancelled partway is not fetched again.
        QueryInfo.QueryPageIndex++;
        QueryInfo.QueryTotalCount = result.TotalRecordCount; // 获取本虚拟驱动器中的总文件数量
        ProgressCallback?.Invoke(QueryInfo.QueryTotalCount); // 调用回调函数通知总数量

        IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials> zspaceCredentials = await NetDiskHelper.GetZspaceCredentialsAsync();
        // Zspace credentials go in the fourth slot of SetAccountCredentialsAsync; its result
        // becomes IsExtendHeight for every item here.
        bool ExtendHeight = await SetAccountCredentialsAsync(null, null, null, zspaceCredentials);

        List<Item>? RecentPlayItems = result.Items;
        int ItemCount = RecentPlayItems?.Count ?? 0;
        int ItemIndex = -1;

        foreach (Item CurrentItem in result.Items ?? Enumerable.Empty<Item>())
        {
            ItemIndex++;
            if (QueryInfo.CancelToken.IsCancellationRequested)
            {
                return 0;
            }

            ulong LastPlayedUnix = 0;
            try
            {
                // Errors in the detail fetch are swallowed, which leaves LastPlayedUnix at 0 for
                // the fallback.
                EmbyVideoDetailInfo? detailInfo = await NetDiskHelper.ZspaceNetDisk.GetMediaItemDetailInfo(QueryInfo.ZspaceCredentials, CurrentItem.Id); 
                if (QueryInfo.CancelToken.IsCancellationRequested)
                {
                    return 0;
                }


                if ( detailInfo != null && 
                    detailInfo.UserData != null && 
                    detailInfo.UserData.LastPlayedDate != null)
                {
                    var lastWatched = detailInfo.UserData.LastPlayedDate;

                    if (lastWatched.HasValue && lastWatched.Value.Ticks > 0)
                    {
                        // 转换为 Unix 时间戳（按秒）
                        LastPlayedUnix = lastWatched.Value.ToUnixTimestamp();
                    }
                }
            }
            catch(Exception) { }

            // Fallback key in server order: with 3 items, they get 3, 2 and 1.
            if (LastPlayedUnix == 0 && ItemCount > 0)
            {
                LastPlayedUnix = (ulong)(ItemCount - ItemIndex);
            }


            
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(CurrentItem, out uint watchedDuration, out uint totalDuration);

            string? mediaItemId = CurrentItem.MediaSources?.FirstOrDefault()?.ItemId;
            string? primaryTag = CurrentItem.ImageTags?.Primary;

            string? backdropUrl;

            // 优先处理 PrimaryImage（仅当有 SeriesId + ItemId + Primary）
            if (!string.IsNullOrEmpty(CurrentItem.SeriesId) 
                && !string.IsNullOrEmpty(mediaItemId) 
                && !string.IsNullOrEmpty(primaryTag))
            {
                backdropUrl = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(QueryInfo.ZspaceCredentials, mediaItemId, ImageType.Primary, primaryTag);
            }
            else
            {
                // Backdrop：优先 SeriesId，否则用自己的 Id
                string targetId = string.IsNullOrEmpty(CurrentItem.SeriesId)
                    ? CurrentItem.Id
                    : CurrentItem.SeriesId;


                backdropUrl = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(QueryInfo.ZspaceCredentials, targetId, ImageType.Backdrop);
            }

            NtHelperRecord.Base_File_Info baseFileInfo = new()
            {
                drive_path_info = new NtHelperRecord.Drive_Path_Info
                {
                    drive_type = StringPool.Sw()
                },
                watched_duration = watchedDuration,
                total_duration = totalDuration,
                id = CurrentItem.Id
            };

            // Same joining as above: the separator goes only between non-empty parts, so an item
            // with only a Name shows just that Name.
            string displayName = string.Empty;

            if (!string.IsNullOrEmpty(CurrentItem.SeriesName))
            {
                if (!string.IsNullOrEmpty(displayName))
                    displayName += "&nbsp;&nbsp;·&nbsp;&nbsp;";
                displayName += CurrentItem.SeriesName;
            }

            if (!string.IsNullOrEmpty(CurrentItem.SeasonName))
            {
                if (!string.IsNullOrEmpty(displayName))
                    displayName += "&nbsp;&nbsp;·&nbsp;&nbsp;";
                displayName += CurrentItem.SeasonName;
            }

            if (!string.IsNullOrEmpty(CurrentItem.Name))
            {
                if (!string.IsNullOrEmpty(displayName))
                    displayName += "&nbsp;&nbsp;·&nbsp;&nbsp;";
                displayName += CurrentItem.Name;
            }

            // The Zspace related info goes in the sixteenth constructor argument, where the
            // Jellyfin version passes null.
            ZspaceRelatedInfo relatedInfo = new(QueryInfo.ZspaceCredentials, CurrentItem, UserName, String.Empty, String.Empty);
            RecentPlayImageFileInfo recentItem = new(displayName, backdropUrl, CurrentItem.Id, baseFileInfo, CurrentItem.Id, NetDiskHelper.EmbyNetDisk.ToEmMediaType(CurrentItem.Type), LastPlayedUnix, String.Empty, null, null, displayName, UserName, null, null, null, relatedInfo, null, null);

            recentItem.IsExtendHeight = ExtendHeight;
            // Queued to the UI thread in the same way as the Jellyfin items, with the handler
            // invoked after each insertion.
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                InsertRecentItem(recentItem, ImageFiles);
                ItemAddedHandler?.Invoke(); // 将文件信息传递给回调函数，通知调用者
            });

        }

        // Total record count for the whole list, or 0 on the early exits.
        return QueryInfo.QueryTotalCount;
    }

}
