/*
 * Maintains the list of recently played items shown on a page, merging results from several
 * media-server account types into the single Images collection. Each account's paging state lives
 * in a query-info object. ApplyEmbyAlbumPage turns one response page into items, advances that
 * state and hands each item to InsertRecentItem. InsertRecentItem drops or replaces duplicates,
 * fills a missing height and places the item through FindInsertIndex, so timestamped items stay in
 * descending UpdateTime order and untimestamped ones go to the end. Progress messages arrive
 * through the messenger and are applied on the UI dispatcher.
 */
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Messages;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Streams;

namespace Evtavo.ViewModels;

public partial class RecentPlayViewModel : ObservableRecipient, INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
{
    /// <summary>
    /// Cached result of IsAllQueryReachEnd, refreshed only when UpdateQueryReachEnd runs.
    /// </summary>
    public bool _bQueryDataHaveReachEnd { get; set; }

    public bool _bIsSecondaryPage = false;

    public bool _bDataQuerying { get; set; }

    /// <summary>
    /// General query state: ApplyEmbyAlbumPage writes each response total into it, and
    /// IsAllQueryReachEnd checks it before any per-account list.
    /// </summary>
    public QueryEmbyRecentPlayInfo _GeneralQueryAccountInfo = new QueryEmbyRecentPlayInfo();

    /// <summary>
    /// Per-account paging state, one entry per account; IsAllQueryReachEnd skips a null list and
    /// counts an empty list as finished.
    /// </summary>
    public IList<QueryEmbyRecentPlayInfo> _EmbyQueryAccountInfoList = new List<QueryEmbyRecentPlayInfo>();

    public IList<QueryJellyfinRecentPlayInfo> _JellyfinQueryAccountInfoList = new List<QueryJellyfinRecentPlayInfo>();

    public IList<QueryFnosRecentPlayInfo> _FnosQueryAccountInfoList = new List<QueryFnosRecentPlayInfo>();

    public IList<QueryZspaceRecentPlayInfo> _ZspaceQueryAccountInfoList = new List<QueryZspaceRecentPlayInfo>();

    /// <summary>
    /// Static, so every instance shares it; InsertRecentItem uses it as the base height when no
    /// item in the list yet has a positive height.
    /// </summary>
    public static double NormalItemSizeHeight { get; set; }

    private int reservedCount;

    public bool _bMultipleEmbyAccount { get; set; }
    
    public bool _bMultipleJellyfinAccount { get; set; }

    public bool _bMultipleFnosAccount { get; set; }

    public bool _bMultipleZspaceAccount { get; set; }

    /// <summary>
    /// When filled only through InsertRecentItem, items with a timestamp sit in descending
    /// UpdateTime order ahead of items whose UpdateTime is zero.
    /// </summary>
    public ObservableCollection<ImageFileInfo> Images { get; } = new ObservableCollection<ImageFileInfo>();

    // 请求刷新页面时触发的事件
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    [ObservableProperty]
    public bool isShowLoadingProgress;
    [ObservableProperty]
    public bool isLoadingNextPageProgress;
    [ObservableProperty]

    public bool isLoadingmEmbyResProgress;
    [ObservableProperty]

    public bool isLoadingmJellyfinResProgress;
    [ObservableProperty]
    public bool isLoadingmFnosResProgress;
    [ObservableProperty]
    public bool isLoadingmZspaceResProgress;

    public event NewRecentItemAddedEventHandler NewRecentItemAddedEvent;

    public RecentPlayViewModel()
    {
    }

    public void OnNavigatedTo(object parameter)
    {
        // Turning IsActive on registers this recipient for ProgressChangedMessage, so progress
        // updates are only listened for once there are items they could apply to.
        if (Images.Count > 0)
        {
            IsActive = true;
        }
    }

    public void OnNavigatedFrom()
    {
    }

    public void Receive(ProgressChangedMessage message)
    {
        // The message may be delivered on the sender's thread, so applying it is queued onto the
        // UI dispatcher at low priority through a closure that carries the message and this view
        // model.
        UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, new ProgressChangeClosure { Message = message, Owner = this }.ApplyProgressChange);
    }

    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }

    /// <summary>
    /// Reloads the whole list, superseding a query that is still running.
    /// </summary>
    public async void OnRetryGetRecentPlayedList(object sender)
    {
        // Async void, so callers cannot await the reload or catch its exceptions; it works on the
        // bound Images collection directly.
        await QueryRecentPlayedList(Images, true);
    }

    public void ClearAllImages()
    {
        Images.Clear();
    }


    private void UpdateQueryReachEnd()
    {
        _bQueryDataHaveReachEnd = IsAllQueryReachEnd();
    }

    // 检测账户列表是否已全部查询完成
    private bool IsAllQueryReachEnd()
    {
        // 先查询首页数据
        if (_GeneralQueryAccountInfo.IsQueryReachEnd == false)
        {
            // The general query gates completion: the account lists are not looked at until it has
            // reached its end.
            return false;
        }

        // 然后查询下级页面
        // 然后查询Emby下级页面
        if (_EmbyQueryAccountInfoList != null)
        {
            foreach (var emby in _EmbyQueryAccountInfoList)
            {
                if (emby.IsQueryReachEnd == false)
                {
                    return false;
                }
            }
        }

        // 然后查询Jellyfin下级页面
        if (_JellyfinQueryAccountInfoList != null)
        {
            foreach (var jellyfin in _JellyfinQueryAccountInfoList)
            {
                if (jellyfin.IsQueryReachEnd == false)
                {
                    return false;
                }
            }
        }

        // 然后查询Fnos下级页面
        if (_FnosQueryAccountInfoList != null)
        {
            foreach (var fnos in _FnosQueryAccountInfoList)
            {
                if (fnos.IsQueryReachEnd == false)
                {
                    return false;
                }
            }
        }

        // 然后查询Zspace下级页面
        if (_ZspaceQueryAccountInfoList != null)
        {
            foreach (var zspace in _ZspaceQueryAccountInfoList)
            {
                if (zspace.IsQueryReachEnd == false)
                {
                    return false;
                }
            }
        }

        // Reached only when no non-null list held an unfinished entry, so having no accounts at
        // all also yields true.
        return true;
    }


    private void ApplyEmbyAlbumPage(
        NtHelperRecord.Albums_RES response,
        QueryEmbyRecentPlayInfo queryEmbyRecentPlayInfo,
        IList<ImageFileInfo> images,
        bool isExtendHeight)
    {
        // The total is stored in the general query state rather than the passed account state; the
        // end test below reads response.data.count again itself.
        _GeneralQueryAccountInfo.QueryTotalCount = response.data.count;

        foreach (var recentPlay in response.data.list ?? Enumerable.Empty<NtHelperRecord.Albums_RES.AlbumInfo>())
        {
            // Prefers the single file, then the first of the files list, then an empty record, so
            // the item never gets a null file.
            NtHelperRecord.Base_File_Info? file_Info = recentPlay.file
                                            ?? recentPlay.files?.FirstOrDefault()
                                            ?? new NtHelperRecord.Base_File_Info();

            // An empty poster_image falls back to poster_image_fallback or an empty string, and an
            // empty player_title falls back to the item name.
            RecentPlayImageFileInfo RecentImageFileInfo = new RecentPlayImageFileInfo(
                recentPlay.name,
                String.IsNullOrEmpty(recentPlay.poster_image) ? (recentPlay.poster_image_fallback ?? String.Empty) : recentPlay.poster_image,
                recentPlay.tmdb_id ?? String.Empty,
                file_Info,
                recentPlay.media_id,
                (EmMediaType)recentPlay.media_type,
                recentPlay.update_time,
                recentPlay.collection_id,
                recentPlay.last_played?.season,
                recentPlay.last_played?.episode,
                string.IsNullOrEmpty(recentPlay.player_title) ? recentPlay.name : recentPlay.player_title,
                null, null, null, null, null, null, null);

            if (RecentImageFileInfo is RecentPlayImageFileInfo _recentImageFileInfo)
            {
                _recentImageFileInfo.IsExtendHeight = isExtendHeight;
            }

            InsertRecentItem(RecentImageFileInfo, images);

            // Counts items rather than pages, so the end test below compares it with the server's
            // total item count.
            queryEmbyRecentPlayInfo.QueryCount++;
        }

        // With page size 20 and a total of 45, a third page of 5 items brings QueryCount to 45 and
        // ends the query. A null list or null data makes the lifted comparisons false instead of
        // throwing.
        if ((queryEmbyRecentPlayInfo.QueryCount >= response.data?.count)
            || (response.data?.list?.Count < queryEmbyRecentPlayInfo.QueryPageSize))
        {
            queryEmbyRecentPlayInfo.IsQueryReachEnd = true;
        }

        if (_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount)
        {
            // 如果有多账户且当前是首页时，下级页面的图片是从1Pixel起始，故这里需要修改一下
            if (queryEmbyRecentPlayInfo.QueryPageIndex == 1)
            {
                if (images.Count > 0 && images[0] is RecentPlayImageFileInfo _currentImageFileInfo)
                {
                    // Always assigns true here, because the enclosing check already required one
                    // of the same flags.
                    _currentImageFileInfo.IsExtendHeight = (_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount);
                }
            }
        }
    }


    internal static void InsertRecentItem(ImageFileInfo queryImageFileInfo, IList<ImageFileInfo> images)
    {
        if (queryImageFileInfo is RecentPlayImageFileInfo toInsertRecentImageFileInfo)
        {
            // 先检测该记录在已形成列表中是否已存在，存在时按时间判断是否需要修正它，否则不操作
            var openingKey = ResolveImageKey(toInsertRecentImageFileInfo);
            // Items whose key is empty skip duplicate detection and are always inserted.
            if (!string.IsNullOrEmpty(openingKey))
            {
                for (int i = 0; i < images.Count; i++)
                {
                    var current = images[i] as RecentPlayImageFileInfo;
                    if (current == null)
                    {
                        continue;
                    }

                    if (!string.Equals(ResolveImageKey(current), openingKey, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    // Only the first item with the same key is considered. A timestamped newcomer
                    // replaces it when the existing one has no timestamp or a larger one: existing
                    // 500 and new 300 means remove and reinsert, while new 700 leaves the list
                    // unchanged.
                    if (queryImageFileInfo.UpdateTime != 0
                        && (current.UpdateTime == 0 || queryImageFileInfo.UpdateTime < current.UpdateTime))
                    {
                        // 移除已存在的旧项，随后按时间重新插入
                        images.RemoveAt(i);
                        break;
                    }

                    // 已存在的不操作
                    return;
                }
            }
        }

        // 判断item高度是否为空
        if (queryImageFileInfo is RecentPlayImageFileInfo recentPlayedItem && recentPlayedItem.ItemSizeHeight <= 0)
        {
            // 在所有集合中查找第一个符合条件的项
            var normalHeightItem = images.OfType<RecentPlayImageFileInfo>().FirstOrDefault(item => item.ItemSizeHeight > 0);

            // 检查结果
            if (normalHeightItem != null)
            {
                recentPlayedItem.ItemSizeHeight = normalHeightItem.ItemSizeHeight;
            }
            else
            {
                // With NormalItemSizeHeight at 200, an extended item gets 218 and a normal one
                // 200.
                recentPlayedItem.ItemSizeHeight = NormalItemSizeHeight + ((recentPlayedItem.IsExtendHeight) ? 18 : 0);
            }
        }

        // Runs after any duplicate was removed, so the index reflects the list without the old
        // entry.
        int _Mained = FindInsertIndex(queryImageFileInfo, images);
        images.Insert(_Mained, queryImageFileInfo);
    }

    private static int FindInsertIndex(ImageFileInfo info, IList<ImageFileInfo> images)
    {
        // 首页图片数据会带上UpdateTime，这里判断下是否为首页数据，非首页数据直接添加到最后面
        if (info.UpdateTime != 0)
        {
            // Scans from the end for the last item whose time is not older. With times [900, 600,
            // 300] and a new 500, it stops at 600 and returns 2; an equal time is placed after its
            // match.
            for (int i = images.Count - 1; i >= 0; i--)
            {
                // 当新元素时间戳不大于当前元素时间戳时，插入到当前位置
                if (info.UpdateTime <= images[i].UpdateTime)
                {
                    return i + 1;
                }
            }

            // No existing item has an UpdateTime at least as large, so the newcomer goes to the
            // front.
            return 0;
        }
        else
        {
            // Items without a timestamp keep arrival order at the end.
            return images.Count;
        }
    }
}
