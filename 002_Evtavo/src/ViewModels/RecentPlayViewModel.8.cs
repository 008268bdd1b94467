using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using System;
using System.Text.Json;
using System.Threading;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;

using Microsoft.UI.Dispatching;

using Evtavo.Views;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;

using Evtavo.Services;
using Evtavo.Messages;


namespace Evtavo.ViewModels;

/// <summary>
/// 最近播放页面视图模型
/// </summary>
public partial class RecentPlayViewModel : ObservableRecipient, INavigationApiCall, INavigationAware,
    IRecipient<ProgressChangedMessage>
{
    /// <summary>
    /// 查询Zspace资源库最近播放列表
    /// </summary>
    /// <param name="queryInfo">查询信息</param>
    /// <param name="imageFileInfoList">最近播放项目集合</param>
    /// <param name="newRecentItemAddedHandler">新项目添加回调</param>
    /// <param name="queryTotalCountCallbackAction">总数回调</param>
    private async Task<int> QueryResources(
        QueryZspaceRecentPlayInfo? queryInfo,
        IList<ImageFileInfo>? imageFileInfoList,
        NewRecentItemAddedEventHandler? newRecentItemAddedHandler,
        Action<int>? queryTotalCountCallbackAction)
    {

        // 1. 参数验证
        if (queryInfo == null) { LogService.Log("queryInfo为null"); return 0; }
        if (imageFileInfoList == null) { LogService.Log("imageFileInfoList为null"); return 0; }
        if (queryInfo.ZspaceCredentials == null) { LogService.Log("No valid Zspace user"); return 0; }

        if(queryInfo.IsQueryReachEnd) { return 0; }

        // 2. 获取用户名
        var userName = await NetDiskHelper.GetNetDiskUserName(NtDiskType.Zspace, queryInfo.ZspaceCredentials.user_id ?? string.Empty);

        if(queryInfo.CancelToken.IsCancellationRequested) { return 0; }

        // 3. 计算起始索引
        int queryStartIndex = queryInfo.QueryPageIndex * queryInfo.QueryPageSize;

        // 4. 查询Zspace最近播放项目
        var (recentlyPlayedZspace, recentlyPlayedZspace2) 
            = await FetchResumePairAsync(NtDiskType.Zspace, queryInfo.ZspaceCredentials.user_id ?? string.Empty, queryStartIndex, queryInfo.QueryPageSize,
                ()=> queryInfo.ZspaceCredentials.QueryLatestVideoListsAsync(queryInfo.QueryLatestAPI, queryInfo.CancelToken.Token));
        // The second value of the pair is the preferred page; the first is only a fallback, used
        // on the first page alone when the second is null.
        var recentlyPlayedResult = recentlyPlayedZspace2;
        // Falling back is limited to start index 0 so a later page never mixes in data from the
        // other query result.
        if (recentlyPlayedResult == null && queryStartIndex == 0 && recentlyPlayedZspace != null) 
        {
            LogService.Log("ZSpace查询到recent-plays，但是无法转换为jellyfin结构进行后续操作，会导致网盘资源无法进行search搜索");
            recentlyPlayedResult = recentlyPlayedZspace; 
        }

        // A null page marks this account as finished, so later calls return 0 at the early
        // IsQueryReachEnd check without querying again.
        if (recentlyPlayedResult == null)
        {
            LogService.Log($"查询{queryInfo.QueryPageIndex}-{queryInfo.ZspaceCredentials.user_id} -- response 为空，可能已到达最后一页");
            queryInfo.IsQueryReachEnd = true; 
            return 0; 
        }

        if(queryInfo.CancelToken.IsCancellationRequested) return 0;

        // The page index advances only after a non-null, uncancelled response, so a cancelled or
        // empty call retries the same page next time.
        queryInfo.QueryPageIndex++;
        queryInfo.QueryTotalCount = recentlyPlayedResult.TotalRecordCount;
        queryTotalCountCallbackAction?.Invoke(queryInfo.QueryTotalCount);
        // An empty item list still reports the total count but ends paging for this account.
        if (recentlyPlayedResult.Items == null || recentlyPlayedResult.Items.Count == 0)
        {
            queryInfo.IsQueryReachEnd = true; 
            return queryInfo.QueryTotalCount;
        }

        var allTokens = await NetDiskHelper.GetZspaceCredentialsAsync();
        var bEnableVideoPreview = await SetAccountCredentialsAsync(null, null, null, allTokens);
        int queryCount = recentlyPlayedResult.Items?.Count ?? 0;
        int itemIndex = -1;
        foreach (var item in recentlyPlayedResult.Items ?? Enumerable.Empty<EmbyRecord.Item>())
        {
            itemIndex++;
            // The token is checked after every await so a superseded query stops before touching
            // the lists; it returns 0 and leaves items already queued.
            if(queryInfo.CancelToken.IsCancellationRequested) { return 0; }

            if (item == null) continue;
            if (string.IsNullOrEmpty(item.Id)) continue;

            // 计算播放进度
            ulong orderIndex = 0; var recentPlayedInfo = await NetDiskHelper.ZspaceNetDisk.GetMediaItemDetailInfo(queryInfo.ZspaceCredentials, item.Id, false);
            if(queryInfo.CancelToken.IsCancellationRequested) { return 0; }

            if(recentPlayedInfo?.UserData?.LastPlayedDate is DateTime lastPlayedDate && lastPlayedDate.Ticks > 0)
            { orderIndex = Humanizer.ToUnixTimestamp(lastPlayedDate); }
            // Fallback key when no last-played date exists: with 10 items, index 0 gets 10 and
            // index 9 gets 1, keeping the server's order in a descending sort. Such small values
            // sort below any real Unix timestamp.
            if (orderIndex == 0 && queryCount > 0)
            {
                // 降级为基于items数组顺序的递增进度
                orderIndex = (ulong)(queryCount - itemIndex);
            }

            // 获取观看时长信息
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(in item, out var watchedDuration, out var totalDuration);

            // 获取系列或视频项目的封面图
            string? seriesThumbItemId = item.MediaSources?.FirstOrDefault()?.ItemId;
            var BackdropImageTags = item.ImageTags?.Backdrop;
            var PrimaryImageTags = item.ImageTags?.Primary;

            string picUrl;
            // The series backdrop path needs all three values; if any is empty the fallback below
            // picks the id and tag.
            if (!string.IsNullOrEmpty(item.SeriesId) && !string.IsNullOrEmpty(seriesThumbItemId) && !string.IsNullOrEmpty(BackdropImageTags))
            {
                picUrl = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(queryInfo.ZspaceCredentials, seriesThumbItemId, EmbyRecord.ImageType.Backdrop, BackdropImageTags, 1280);
            }
            else
            {
                // A series episode uses the series id for art, and a plain video uses its own id;
                // backdrop tags win over primary tags when present.
                var itemId = string.IsNullOrEmpty(item.SeriesId) ? item.Id : item.SeriesId;
                var imageTags = !string.IsNullOrEmpty(BackdropImageTags) ? BackdropImageTags : PrimaryImageTags;

                picUrl = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(queryInfo.ZspaceCredentials, itemId, EmbyRecord.ImageType.Backdrop, imageTags, 1280);
            }

            // 构建文件信息对象
            var fileInfo = new NtHelperRecord.Base_File_Info
            {
                drive_path_info = new NtHelperRecord.Drive_Path_Info
                {
                    drive_type = NtDiskType.Zspace
                },
                watched_duration = watchedDuration,
                total_duration = totalDuration,
                id = item.Id
            };

            // 构建标题
            var title = string.Empty;
            // Parts are joined with " - " and empty parts are skipped, so "Show", "Season 1", "Ep"
            // gives "Show - Season 1 - Ep" and a lone name has no separator.
            if (!string.IsNullOrEmpty(item.SeriesName))
            {
                if (!string.IsNullOrEmpty(title)) title += " - ";
                title += item.SeriesName;
            }
            if (!string.IsNullOrEmpty(item.SeasonName))
            {
                if (!string.IsNullOrEmpty(title)) title += " - ";
                title += item.SeasonName;
            }
            if (!string.IsNullOrEmpty(item.Name))
            {
                if (!string.IsNullOrEmpty(title)) title += " - ";
                title += item.Name;
            }

            ZspaceRelatedInfo cur_related_info = new ZspaceRelatedInfo(queryInfo.ZspaceCredentials, item, userName, 
                NtDiskHelper.GetTitle(NtDiskType.Zspace), NtDiskHelper.GetTitle(NtDiskType.Zspace));

            // 创建最近播放项目对象
            var recentPlayed = new RecentPlayImageFileInfo(
                title, picUrl, item.Id, fileInfo, item.Id,
                NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type), orderIndex,
                NtDiskHelper.GetTitle(NtDiskType.Zspace),
                /*desWidth*/null, /*desHeight*/null, title, userName,
                null, null, null, cur_related_info, null, null
            );

            // All items share the preview flag from one credential pass made before the loop.
            recentPlayed.IsExtendHeight = bEnableVideoPreview;

            // 添加到最近播放项目集合
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {

                // 不再直接更新视图，而是添加到缓存中，统一延迟更新
                if (imageFileInfoList != null)
                {
                    // 添加到最近播放项目集合（用于管理）
                    AddImageFileInfo(ref imageFileInfoList, recentPlayed);

                    // 添加到所有图片缓存（用于后续延迟更新）
                    AddImageFileInfo(ref _allImages, recentPlayed);
                }
            });
        }

        return queryInfo.QueryTotalCount;
    }

    /// <summary>
    /// 查询最近播放列表
    /// </summary>
    /// <param name="imageFileInfoList">最近播放项目集合</param>
    /// <param name="bSilenceMode">静默模式</param>
    public async Task<bool> QueryRecentPlayedList(IList<ImageFileInfo> imageFileInfoList, bool bSilenceMode = false)
    {
        // A second non-silent call is rejected while one runs; a silent call bypasses this and
        // supersedes the running one.
        if (_bDataQuerying && !bSilenceMode) { return false; }
        // Each call takes a generation number; later checks compare it with reservedCount so only
        // the newest call finishes the shared state.
        int SelfAddBdl = Interlocked.Increment(ref reservedCount);

        // 1. 取消之前的查询操作
        _bDataQuerying = true;
        // Cancelling before the lists are cleared stops every in-flight per-account query from
        // adding stale items.
        _GeneralQueryAccountInfo.CancelToken.Cancel();
        foreach (var info in _EmbyQueryAccountInfoList ?? Enumerable.Empty<QueryEmbyRecentPlayInfo>()) { info.CancelToken.Cancel(); }
        _EmbyQueryAccountInfoList.Clear();

        foreach (var info in _JellyfinQueryAccountInfoList ?? Enumerable.Empty<QueryJellyfinRecentPlayInfo>()) { info.CancelToken.Cancel(); }
        _JellyfinQueryAccountInfoList.Clear();

        foreach (var info in _FnosQueryAccountInfoList ?? Enumerable.Empty<QueryFnosRecentPlayInfo>()) { info.CancelToken.Cancel(); }
        _FnosQueryAccountInfoList.Clear();

        foreach (var info in _ZspaceQueryAccountInfoList ?? Enumerable.Empty<QueryZspaceRecentPlayInfo>()) { info.CancelToken.Cancel(); }
        _ZspaceQueryAccountInfoList.Clear();

        // 2. 重置缓存和状态
        ClearAllImages();

        _bQueryDataHaveReachEnd = false;

        IsLoadingNextPageProgress = false;
        IsLoadingmEmbyResProgress = false;
        IsLoadingmJellyfinResProgress = false;
        IsLoadingmFnosResProgress = false;
        IsLoadingmZspaceResProgress = false;

        // 3. 获取各资源库账号
        var allEmbyCredentials = await NetDiskHelper.GetEmbyCredentialsAsync();
        _bMultipleEmbyAccount = allEmbyCredentials?.Count > 1;

        var allJellyfinCredentials = await NetDiskHelper.GetJellyfinCredentialsAsync();
        _bMultipleJellyfinAccount = allJellyfinCredentials?.Count > 1;

        var allFnosCredentials = await NetDiskHelper.GetFnosCredentialsAsync();
        _bMultipleFnosAccount = allFnosCredentials?.Count > 1;

        var allZspaceCredentials = await NetDiskHelper.GetZspaceCredentialsAsync();
        _bMultipleZspaceAccount = allZspaceCredentials?.Count > 1;

        // 4. 设置查询条件并查询分页数据
        IsShowLoadingProgress = true;
        // A new info object is built after cancelling the old one, so the old token stays
        // cancelled for any query still holding it.
        _GeneralQueryAccountInfo = new QueryEmbyRecentPlayInfo
        {
            QueryPageIndex = 1,
            IsQueryReachEnd = false,
            QueryCount = 0,
            QueryTotalCount = 0,
            QueryPageSize = ((allEmbyCredentials?.Count > 0) || (allJellyfinCredentials?.Count > 0) || (allFnosCredentials?.Count > 0) || (allZspaceCredentials?.Count > 0))
                ? 15 : 30
        };
        // The page index is advanced only when the first page loads.
        if (await QueryEmbyPageAsync(_GeneralQueryAccountInfo, imageFileInfoList))
        {
            _GeneralQueryAccountInfo.QueryPageIndex++;
        }

        // 5. 隐藏进度条
        IsShowLoadingProgress = false;
        newRecentItemAddedHandler?.Invoke();
        // If a newer call started during the awaits above, this one stops here and leaves state to
        // the newer call.
        if (SelfAddBdl != Volatile.Read(ref reservedCount)) return false;

        // 6. 加载各资源库账号的最近播放
        try
        {
            // Accounts load in parallel; a cancellation from any of them is swallowed as a normal
            // result of being superseded.
            await Task.WhenAll(
                LoadEmbyAccountsAsync(),
                LoadJellyfinAccountsAsync(),
                LoadFnosAccountsAsync(),
                LoadZspaceAccountsAsync()
            );
        }
        catch (OperationCanceledException)
        {
            // 操作被取消，不需要特殊处理
        }
        catch (Exception ex)
        {
            LogService.Log("处理延迟图片时发生错误: " + ex.Message);
        }

        // 7. 更新查询结束状态
        UpdateQueryReachEnd();

        // 8. 清理
        if (SelfAddBdl == Volatile.Read(ref reservedCount))
        {
            // Only the newest call clears the busy flag, so an older call finishing late cannot
            // reopen querying.
            _bDataQuerying = false;

            // An empty list after the first page loaded leads to the empty-resource page with a
            // retry command.
            if (imageFileInfoList.Count == 0 && _GeneralQueryAccountInfo.QueryPageIndex != 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName!, new RelayCommand<object>(OnRetryGetRecentPlayedList), false);
            }
        }

        return true;
    }
}
