/*
 * Reloads the recent-played list from scratch. It first cancels pending per-account queries and
 * resets paging and loading flags. It then reads credentials for four resource library kinds,
 * loads the first general page, and loads every account kind concurrently. A counter captured at
 * entry lets a newer call supersede this one: the method compares it after the first page and
 * again before cleanup, then stops or skips cleanup if it moved. Silent mode lets a call start
 * even while another query is still running.
 */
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
    /// 查询最近播放列表
    /// </summary>
    /// <param name="imageFileInfoList">最近播放项目集合</param>
    /// <param name="bSilenceMode">静默模式</param>
    public async Task<bool> QueryRecentPlayedList(IList<ImageFileInfo> imageFileInfoList, bool bSilenceMode = false)
    {
        // Non-silent calls are refused while a query is in progress; silent calls go on and cancel
        // the running one.
        if (_bDataQuerying && !bSilenceMode) { return false; }
        // Each call takes a new generation number; comparing it with reservedCount later shows
        // whether another call started meanwhile.
        int SelfAddBdl = Interlocked.Increment(ref reservedCount);

        // 1. 取消之前的查询操作
        _bDataQuerying = true;
        // Cancelling the earlier tokens stops pending queries from adding results after the list
        // is reset, and the lists are cleared so this call rebuilds them.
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
        // True only with two or more credentials; a null result gives false.
        _bMultipleEmbyAccount = allEmbyCredentials?.Count > 1;

        var allJellyfinCredentials = await NetDiskHelper.GetJellyfinCredentialsAsync();
        _bMultipleJellyfinAccount = allJellyfinCredentials?.Count > 1;

        var allFnosCredentials = await NetDiskHelper.GetFnosCredentialsAsync();
        _bMultipleFnosAccount = allFnosCredentials?.Count > 1;

        var allZspaceCredentials = await NetDiskHelper.GetZspaceCredentialsAsync();
        _bMultipleZspaceAccount = allZspaceCredentials?.Count > 1;

        // 4. 设置查询条件并查询分页数据
        IsShowLoadingProgress = true;
        // Page size is 15 when any of the four library kinds has at least one credential,
        // otherwise 30; for example a single Jellyfin credential gives 15. Paging restarts at page
        // 1.
        _GeneralQueryAccountInfo = new QueryEmbyRecentPlayInfo
        {
            QueryPageIndex = 1,
            IsQueryReachEnd = false,
            QueryCount = 0,
            QueryTotalCount = 0,
            QueryPageSize = ((allEmbyCredentials?.Count > 0) || (allJellyfinCredentials?.Count > 0) || (allFnosCredentials?.Count > 0) || (allZspaceCredentials?.Count > 0))
                ? 15 : 30
        };
        // The page index is advanced only when the first page loads. A failed first page is
        // logged, so the flags below are still reset and the accounts still load.
        try
        {
            if (await EmbyLoadRecentPlayedAlbumAsync(_GeneralQueryAccountInfo, imageFileInfoList))
            {
                _GeneralQueryAccountInfo.QueryPageIndex++;
            }
        }
        catch (Exception ex)
        {
            LogService.Log("处理延迟图片时发生错误: " + ex.Message);
        }

        // 5. 隐藏进度条
        IsShowLoadingProgress = false;
        // Listeners are notified after the first page even when it failed.
        NewRecentItemAddedEvent?.Invoke();
        // If a newer call started during the awaits, this one returns false before loading
        // accounts and leaves the busy flag to that call.
        if (SelfAddBdl != Volatile.Read(ref reservedCount)) return false;

        // 6. 加载各资源库账号的最近播放
        try
        {
            // The four kinds load concurrently; cancellation is ignored and any other exception
            // from the group is only logged.
            await Task.WhenAll(
                LoadEmbyAccountsAsync(imageFileInfoList, allEmbyCredentials),
                LoadJellyfinAccountsAsync(imageFileInfoList, allJellyfinCredentials),
                LoadFnosAccountsAsync(imageFileInfoList, allFnosCredentials),
                LoadZspaceAccountsAsync(imageFileInfoList, allZspaceCredentials)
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
            // Only the latest call clears the busy flag, so an older call finishing late cannot
            // release a newer one.
            _bDataQuerying = false;

            // An index above 1 means the first page loaded; if the list is still empty, the
            // lack-of-resources page is shown with a retry command.
            if (imageFileInfoList.Count == 0 && _GeneralQueryAccountInfo.QueryPageIndex != 1)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName!, new RelayCommand<object>(OnRetryGetRecentPlayedList), false);
            }
        }

        // Returns true even when loading errors were logged.
        return true;
    }
}
