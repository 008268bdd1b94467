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
    /// Set only through UpdateQueryReachEnd on the dispatcher, and cleared when a load starts.
    /// </summary>
    public bool _bQueryDataHaveReachEnd { get; set; }

    public bool _bIsSecondaryPage = false;

    public bool _bDataQuerying { get; set; }

    public QueryEmbyRecentPlayInfo _GeneralQueryAccountInfo = new QueryEmbyRecentPlayInfo();

    /// <summary>
    /// Each entry keeps its own paging state: QueryCount, QueryPageIndex and IsQueryReachEnd.
    /// </summary>
    public IList<QueryEmbyRecentPlayInfo> _EmbyQueryAccountInfoList = new List<QueryEmbyRecentPlayInfo>();

    public IList<QueryJellyfinRecentPlayInfo> _JellyfinQueryAccountInfoList = new List<QueryJellyfinRecentPlayInfo>();

    public IList<QueryFnosRecentPlayInfo> _FnosQueryAccountInfoList = new List<QueryFnosRecentPlayInfo>();

    public IList<QueryZspaceRecentPlayInfo> _ZspaceQueryAccountInfoList = new List<QueryZspaceRecentPlayInfo>();

    /// <summary>
    /// Base height of one item. Extended items use 18 less per item in header sums, and new
    /// extended items with no neighbour height get 18 more.
    /// </summary>
    public static double NormalItemSizeHeight { get; set; }

    private int reservedCount;

    public bool _bMultipleEmbyAccount { get; set; }
    
    public bool _bMultipleJellyfinAccount { get; set; }

    public bool _bMultipleFnosAccount { get; set; }

    public bool _bMultipleZspaceAccount { get; set; }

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

    public delegate void NewRecentItemAddedEventHandler(object? sender);
    public event NewRecentItemAddedEventHandler NewRecentItemAddedEvent;

    public RecentPlayViewModel()
    {
    }

    public void OnNavigatedTo(object parameter)
    {
        // Activation registers this recipient for messages, and it happens only once items exist.
        // Progress messages received before that are not delivered here.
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
        // Updates to Images are marshalled to the UI thread at low priority, because the
        // collection is bound to the view.
        UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () =>
        {
            // Items are matched by IndexOf, so a message must carry an object that Images finds
            // equal. Otherwise it is ignored.
            var nowIndex = Images.IndexOf(message.Page as ImageFileInfo);
            if (nowIndex < 0)
            {
                return;
            }

            // The type must match exactly, so messages with subclasses of RecentPlayImageFileInfo
            // change nothing.
            if (message.Page.GetType() == typeof(RecentPlayImageFileInfo))
            {
                var recentPlayImageFileInfo = message.Page as RecentPlayImageFileInfo;
                if (recentPlayImageFileInfo == null)
                {
                    return;
                }

                ((RecentPlayImageFileInfo)Images[nowIndex]).IsPlayed = recentPlayImageFileInfo.IsPlayed;
                ((RecentPlayImageFileInfo)Images[nowIndex]).ListView_Image = recentPlayImageFileInfo.ListView_Image;
                
                // 从最近播放中更新进度条信息
                ((RecentPlayImageFileInfo)Images[nowIndex]).PlaybackPositionTicks = recentPlayImageFileInfo.PlaybackPositionTicks;
                ((RecentPlayImageFileInfo)Images[nowIndex]).ProgressPercentage = recentPlayImageFileInfo.ProgressPercentage;
                ((RecentPlayImageFileInfo)Images[nowIndex]).IsVisial_PlayProgressBar = recentPlayImageFileInfo.IsVisial_PlayProgressBar;
            }
        });
    }

    public void RefreshPageData()
    {
        // Raises the refresh request. Nothing happens if there are no subscribers.
        RefreshPageHandler?.Invoke();
    }

    /// <summary>
    /// Retries the general account only when it has no AccountId. Secondary accounts are always
    /// queried again, and each one can add its own header.
    /// </summary>
    public async void OnRetryGetRecentPlayedList(object sender)
    {
        try
        {
            // 查询首页数据
            if (String.IsNullOrEmpty(_GeneralQueryAccountInfo.AccountId))
            {
                // 没有授权成功时，查询同GetEmbyRecentPlayData
                var Whole_GetEmbyRecentPlayData_Count = await QueryEmbyRecentPlayData(_GeneralQueryAccountInfo,
                                Images, NewRecentItemAddedEvent,
                                (int queryTotalCount) =>
                                {
                                    // Only the first matching multi-account flag adds a header, so
                                    // at most one header is inserted per call. The header name
                                    // comes from the current account, not from a looked-up one.
                                    if (_bMultipleEmbyAccount)
                                    {
                                        // 毫秒时间戳
                                        var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                        // 防止MFA共存时覆盖显示不全的问题
                                        _GeneralQueryAccountInfo.QueryPageIndex = 1;
                                        _GeneralQueryAccountInfo.QueryCount = 0;

                                        // 添加MFA标题，看起来仅需要添加用户名即可
                                        RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                            StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.CurrentAccount.UserName,
                                            String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                            String.Empty, EmMediaType.Tv,
                                            UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null,null,null);
                                        _imageFileInfo.IsExtendHeight = false;
                                        // The header's height spans every item of its account.
                                        // With NormalItemSizeHeight = 120 and 5 items, it is 5 ×
                                        // 120 = 600. If extended, it would be 5 × (120 − 18) =
                                        // 510.
                                        _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                        InsertRecentItem(_imageFileInfo, Images);
                                    }
                                    else if (_bMultipleJellyfinAccount)
                                    {
                                        // 毫秒时间戳
                                        var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                        // 防止MFA共存时覆盖显示不全的问题
                                        _GeneralQueryAccountInfo.QueryPageIndex = 1;
                                        _GeneralQueryAccountInfo.QueryCount = 0;

                                        // 添加MFA标题，看起来仅需要添加用户名即可
                                        RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                            StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.CurrentAccount.UserName,
                                            String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                            String.Empty, EmMediaType.Tv,
                                            UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null,null,null);
                                        _imageFileInfo.IsExtendHeight = false;
                                        _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                        InsertRecentItem(_imageFileInfo, Images);
                                    }
                                    else if (_bMultipleFnosAccount)
                                    {
                                        // 毫秒时间戳
                                        var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                        // 防止MFA共存时覆盖显示不全的问题
                                        _GeneralQueryAccountInfo.QueryPageIndex = 1;
                                        _GeneralQueryAccountInfo.QueryCount = 0;

                                        // 添加MFA标题，看起来仅需要添加用户名即可
                                        RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                            StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.CurrentAccount.UserName,
                                            String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                            String.Empty, EmMediaType.Tv,
                                            UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null,null,null);
                                        _imageFileInfo.IsExtendHeight = false;
                                        _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                        InsertRecentItem(_imageFileInfo, Images);
                                    }
                                    else if (_bMultipleZspaceAccount)
                                    {
                                        // 毫秒时间戳
                                        var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                        // 防止MFA共存时覆盖显示不全的问题
                                        _GeneralQueryAccountInfo.QueryPageIndex = 1;
                                        _GeneralQueryAccountInfo.QueryCount = 0;

                                        // 添加MFA标题，看起来仅需要添加用户名即可
                                        RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                            StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.CurrentAccount.UserName,
                                            String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                            String.Empty, EmMediaType.Tv,
                                            UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null, null,null);
                                        _imageFileInfo.IsExtendHeight = false;
                                        _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                        InsertRecentItem(_imageFileInfo, Images);
                                    }
                                });
            }

            // 查询下级页面数据
            // 先查询Emby下级页面
            if (_EmbyQueryAccountInfoList != null)
            {
                foreach (var emby in _EmbyQueryAccountInfoList)
                {
                    // Accounts with an empty id, and the one already served by the general query,
                    // are skipped so their items are not fetched twice.
                    if ((String.IsNullOrEmpty(emby.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != emby.AccountId))
                    {
                        var QuerySecond_GetEmbyRecentPlayData_Count = await QueryEmbyRecentPlayData(emby,
                            Images, NewRecentItemAddedEvent,
                            (int queryTotalCount) =>
                            {
                                // 毫秒时间戳
                                var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                // 防止MFA共存时覆盖显示不全的问题
                                emby.QueryPageIndex = 1;
                                emby.QueryCount = 0;

                                // 添加MFA标题，看起来仅需要添加用户名即可
                                RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                    StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.Account_Emby.Where((item) => item.AccountId == emby.AccountId).FirstOrDefault()?.UserName ?? "NULL",
                                    String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                    String.Empty, EmMediaType.Tv,
                                    UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null,null,null);
                                _imageFileInfo.IsExtendHeight = false;
                                _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                InsertRecentItem(_imageFileInfo, Images);
                            });
                    }
                }
            }

            // 先查询Jellyfin下级页面
            if (_JellyfinQueryAccountInfoList != null)
            {
                foreach (var jellyfin in _JellyfinQueryAccountInfoList)
                {
                    if ((String.IsNullOrEmpty(jellyfin.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != jellyfin.AccountId))
                    {
                        var QuerySecond_GetJellyfinRecentPlayData_Count = await QueryJellyfinRecentPlayData(jellyfin,
                            Images, NewRecentItemAddedEvent,
                            (int queryTotalCount) =>
                            {
                                // 毫秒时间戳
                                var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                // 防止MFA共存时覆盖显示不全的问题
                                jellyfin.QueryPageIndex = 1;
                                jellyfin.QueryCount = 0;

                                // 添加MFA标题，看起来仅需要添加用户名即可
                                RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                    StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.Account_Jellyfin.Where((item) => item.AccountId == jellyfin.AccountId).FirstOrDefault()?.UserName ?? "NULL",
                                    String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                    String.Empty, EmMediaType.Tv,
                                    UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null, null,null);
                                _imageFileInfo.IsExtendHeight = false;
                                _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                InsertRecentItem(_imageFileInfo, Images);
                            });
                    }
                }
            }

            // 然后查询Fnos下级页面
            if (_FnosQueryAccountInfoList != null)
            {
                foreach (var fnos in _FnosQueryAccountInfoList)
                {
                    if ((String.IsNullOrEmpty(fnos.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != fnos.AccountId))
                    {
                        var QuerySecond_GetFnosRecentPlayData_Count = await QueryFnosRecentPlayData(fnos,
                            Images, NewRecentItemAddedEvent,
                            (int queryTotalCount) =>
                            {
                                // 毫秒时间戳
                                var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                // 防止MFA共存时覆盖显示不全的问题
                                fnos.QueryPageIndex = 1;
                                fnos.QueryCount = 0;

                                // 添加MFA标题，看起来仅需要添加用户名即可
                                RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                    StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.Account_Fnos.Where((item) => item.AccountId == fnos.AccountId).FirstOrDefault()?.UserName ?? "NULL",
                                    String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                    String.Empty, EmMediaType.Tv,
                                    UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null, null,null);
                                _imageFileInfo.IsExtendHeight = false;
                                _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                InsertRecentItem(_imageFileInfo, Images);
                            });
                    }
                }
            }

            // 然后查询Zspace下级页面
            if (_ZspaceQueryAccountInfoList != null)
            {
                foreach (var zspace in _ZspaceQueryAccountInfoList)
                {
                    if ((String.IsNullOrEmpty(zspace.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != zspace.AccountId))
                    {
                        var QuerySecond_GetZspaceRecentPlayData_Count = await QueryZspaceRecentPlayData(zspace,
                            Images, NewRecentItemAddedEvent,
                            (int queryTotalCount) =>
                            {
                                // 毫秒时间戳
                                var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                // 防止MFA共存时覆盖显示不全的问题
                                zspace.QueryPageIndex = 1;
                                zspace.QueryCount = 0;

                                // 添加MFA标题，看起来仅需要添加用户名即可
                                RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                    StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.Account_Zspace.Where((item) => item.AccountId == zspace.AccountId).FirstOrDefault()?.UserName ?? "NULL",
                                    String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                    String.Empty, EmMediaType.Tv,
                                    UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null,null,null);
                                _imageFileInfo.IsExtendHeight = false;
                                _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                InsertRecentItem(_imageFileInfo, Images);
                            });
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged. The method is async void, so callers cannot observe them.
            Log.Error("异常报告:\nOnRetryGetRecentPlayedList " + ex.ToString() + "\nException Data:" + ex.Data.ToString() + "\nMessage:" + ex.Message);
        }
    }

    public void ClearAllImages()
    {
        Images.Clear();
    }

    /// <summary>
    /// First load of the general account. Header insertion happens in the callback passed to
    /// QueryEmbyRecentPlayData.
    /// </summary>
    public async Task<bool> StartQueryRecentPlayData(
        IList<ImageFileInfo> images,
        bool forceRestart = false)
    {
        try
        {
            // Without forceRestart, a finished or still-running load makes this return at once.
            // forceRestart bypasses both checks.
            if (_bQueryDataHaveReachEnd && forceRestart == false)
            {
                Log.Info($"Recent play data has reached end, no need to load more.");
                return false;
            }

            if (_bDataQuerying && forceRestart == false)
            {
                Log.Info($"Recent play data is querying, no need to load more.");
                return false;
            }

            // 初始化数据
            IsShowLoadingProgress = true;
            // The end flag is cleared before querying. It is recomputed afterwards on the
            // dispatcher by UpdateQueryReachEnd.
            _bQueryDataHaveReachEnd = false;
            _bDataQuerying = true;

            Log.Info($"Loading Recent data...");

            // 查询首页数据
            // 没有授权成功时，查询同GetEmbyRecentPlayData
            var Whole_GetEmbyRecentPlayData_Count = await QueryEmbyRecentPlayData(_GeneralQueryAccountInfo, images, NewRecentItemAddedEvent,
                                (int queryTotalCount) =>
                                {
                                    if (_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount)
                                    {
                                        // 毫秒时间戳
                                        var UnixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                                        // 防止MFA共存时覆盖显示不全的问题
                                        _GeneralQueryAccountInfo.QueryPageIndex = 1;
                                        _GeneralQueryAccountInfo.QueryCount = 0;

                                        // 添加MFA标题，看起来仅需要添加用户名即可
                                        RecentPlayImageFileInfo _imageFileInfo = new RecentPlayImageFileInfo(
                                            StringResource.GetMultipleAccountNames(enumMediaType: EmMediaType.Tv, accountId: String.Empty, true) + ": " + ApiProvider.CurrentAccount.UserName,
                                            String.Empty, String.Empty, new NtHelperRecord.Base_File_Info(),
                                            String.Empty, EmMediaType.Tv,
                                            UnixTimestampMilliseconds, String.Empty, "0", "0", string.Empty, null, null, null, null,null);
                                        _imageFileInfo.IsExtendHeight = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;
                                        // The header height is the item count times the per-item
                                        // height. When any multi-account flag is set, extended
                                        // items are 18 shorter. For example, 4 items at 120 gives
                                        // 4 × 102 = 408.
                                        _imageFileInfo.ItemSizeHeight = queryTotalCount * (_imageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                                        InsertRecentItem(_imageFileInfo, images);
                                    }
                                });

            // 把查询状态变更
            _bDataQuerying = false;
            IsShowLoadingProgress = false;

            // 检测是否已全部查询完成
            UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Normal, UpdateQueryReachEnd);

            // 终止并返回
            return false;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    public async Task QueryNextPageRecentPlayData(IList<ImageFileInfo> images)
    {
        // This guard is separate from _bDataQuerying. It blocks only overlapping next-page loads.
        if (IsLoadingNextPageProgress)
        {
            Log.Info($"Loading next page is already in progress...");
            return;
        }

        IsLoadingNextPageProgress = true;

        Log.Info($"Loading next page...");

        try
        {
            // 优先查询首页数据
            int Thread_GetEmbyRecentPlayData_Count = 0;
            // Accounts already at their end are not queried again. The per-account count stays 0
            // and the header resize below is skipped.
            if (this._GeneralQueryAccountInfo.IsQueryReachEnd != true)
            {
                Thread_GetEmbyRecentPlayData_Count = 
                    await QueryEmbyRecentPlayData(this._GeneralQueryAccountInfo, images, NewRecentItemAddedEvent);
            }

            // After a non-empty page, the last item's height is recalculated from the account's
            // running QueryCount. For example, QueryCount 12 at height 120 with extended items
            // gives 12 × 102 = 1224.
            if ((_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount)
                && Thread_GetEmbyRecentPlayData_Count > 0
                && images.Any((item) => item.GetType() == typeof(RecentPlayImageFileInfo)))
            {
                // The last item is cast directly. This relies on the last item being a
                // RecentPlayImageFileInfo whenever the Any check passed.
                RecentPlayImageFileInfo _recentPlayImageFileInfo = (RecentPlayImageFileInfo)images.Last();
                _recentPlayImageFileInfo.IsExtendHeight = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;
                _recentPlayImageFileInfo.ItemSizeHeight = _GeneralQueryAccountInfo.QueryCount * (_recentPlayImageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
            }

            // 查询下级页面数据
            // 先查询Emby下级页面
            if (_EmbyQueryAccountInfoList != null)
            {
                foreach (var emby in _EmbyQueryAccountInfoList)
                {
                    if ((String.IsNullOrEmpty(emby.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != emby.AccountId))
                    {
                        // Each secondary account pages independently. The accounts are walked in a
                        // fixed order: Emby, Jellyfin, Fnos, then Zspace.
                        if (emby.IsQueryReachEnd != true)
                        {
                            var Thread_GetEmbyIndexListData_Count = await QueryEmbyRecentPlayData(emby,
                                Images, NewRecentItemAddedEvent);

                            if ((_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount)
                                && Thread_GetEmbyIndexListData_Count > 0
                                && images.Any((item) => item.GetType() == typeof(RecentPlayImageFileInfo)))
                            {
                                RecentPlayImageFileInfo _recentPlayImageFileInfo = (RecentPlayImageFileInfo)images.Last();
                                _recentPlayImageFileInfo.IsExtendHeight = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;
                                _recentPlayImageFileInfo.ItemSizeHeight = emby.QueryCount * (_recentPlayImageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                            }
                        }
                    }
                }
            }

            // 先查询Jellyfin下级页面
            if (_JellyfinQueryAccountInfoList != null)
            {
                foreach (var jellyfin in _JellyfinQueryAccountInfoList)
                {
                    if ((String.IsNullOrEmpty(jellyfin.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != jellyfin.AccountId))
                    {
                        if (jellyfin.IsQueryReachEnd != true)
                        {
                            var Thread_GetJellyfinIndexListData_Count = await QueryJellyfinRecentPlayData(jellyfin,
                                Images, NewRecentItemAddedEvent);

                            if ((_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount)
                                && Thread_GetJellyfinIndexListData_Count > 0
                                && images.Any((item) => item.GetType() == typeof(RecentPlayImageFileInfo)))
                            {
                                RecentPlayImageFileInfo _recentPlayImageFileInfo = (RecentPlayImageFileInfo)images.Last();
                                _recentPlayImageFileInfo.IsExtendHeight = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;
                                _recentPlayImageFileInfo.ItemSizeHeight = jellyfin.QueryCount * (_recentPlayImageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                            }
                        }
                    }
                }
            }

            // 然后查询Fnos下级页面
            if (_FnosQueryAccountInfoList != null)
            {
                foreach (var fnos in _FnosQueryAccountInfoList)
                {
                    if ((String.IsNullOrEmpty(fnos.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != fnos.AccountId))
                    {
                        if (fnos.IsQueryReachEnd != true)
                        {
                            var Thread_GetFnosIndexListData_Count = await QueryFnosRecentPlayData(fnos,
                                Images, NewRecentItemAddedEvent);

                            if ((_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount)
                                && Thread_GetFnosIndexListData_Count > 0
                                && images.Any((item) => item.GetType() == typeof(RecentPlayImageFileInfo)))
                            {
                                RecentPlayImageFileInfo _recentPlayImageFileInfo = (RecentPlayImageFileInfo)images.Last();
                                _recentPlayImageFileInfo.IsExtendHeight = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;
                                _recentPlayImageFileInfo.ItemSizeHeight = fnos.QueryCount * (_recentPlayImageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                            }
                        }
                    }
                }
            }

            // 然后查询Zspace下级页面
            if (_ZspaceQueryAccountInfoList != null)
            {
                foreach (var zspace in _ZspaceQueryAccountInfoList)
                {
                    if ((String.IsNullOrEmpty(zspace.AccountId) == false) && (_GeneralQueryAccountInfo.AccountId != zspace.AccountId))
                    {
                        if (zspace.IsQueryReachEnd != true)
                        {
                            var Thread_GetZspaceIndexListData_Count = await QueryZspaceRecentPlayData(zspace,
                                Images, NewRecentItemAddedEvent);

                            if ((_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount)
                                && Thread_GetZspaceIndexListData_Count > 0
                                && images.Any((item) => item.GetType() == typeof(RecentPlayImageFileInfo)))
                            {
                                RecentPlayImageFileInfo _recentPlayImageFileInfo = (RecentPlayImageFileInfo)images.Last();
                                _recentPlayImageFileInfo.IsExtendHeight = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;
                                _recentPlayImageFileInfo.ItemSizeHeight = zspace.QueryCount * (_recentPlayImageFileInfo.IsExtendHeight ? (NormalItemSizeHeight - 18) : NormalItemSizeHeight);
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            // 把查询状态变更
            _bDataQuerying = false;
            IsShowLoadingProgress = false;

            // 检测是否已全部查询完成
            UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Normal, UpdateQueryReachEnd);
        }


        // This runs after the finally block, so it is reached only on normal completion.
        IsLoadingNextPageProgress = false;

        Log.Info($"Loading next page done");
    }

    /// <summary>
    /// Runs on the dispatcher. It stores whether the general account and every listed account have
    /// reached their end.
    /// </summary>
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

        // True also when all lists are null or empty and the general account is done.
        return true;
    }

    /// <summary>
    /// 取当前单个账户最近观看数据
    /// </summary>
    /// <param name="queryEmbyRecentPlayInfo"></param>
    /// <param name="images"></param>
    private async Task<bool> QueryEmbyPageAsync(
        QueryEmbyRecentPlayInfo queryEmbyRecentPlayInfo,
        IList<ImageFileInfo> images)
    {
        // startIndex is the number of items already consumed, so each call continues where the
        // last one stopped. One more item than the page size is requested.
        var request = await ApiProvider.Api_Emby.GetRecentPlayedListAsync(
            userId: queryEmbyRecentPlayInfo.AccountId,
            recursive: true,
            startIndex: queryEmbyRecentPlayInfo.QueryCount,
            limit: queryEmbyRecentPlayInfo.QueryPageSize + 1,
            includeSearchTypes: queryEmbyRecentPlayInfo.SearchTypes,
            isPlayed: true
        );

        Debug.Assert(request != null);
        ApplyEmbyAlbumPage(request, queryEmbyRecentPlayInfo, images,
            _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount);
        // True when the page returned any item.
        return request.data.list.Count() > 0;
    }

    private void ApplyEmbyAlbumPage(
        NtHelperRecord.Albums_RES response,
        QueryEmbyRecentPlayInfo queryEmbyRecentPlayInfo,
        IList<ImageFileInfo> images,
        bool isExtendHeight)
    {
        // The total count reported by the response is stored on the general account info, whatever
        // account is passed in.
        _GeneralQueryAccountInfo.QueryTotalCount = response.data.count;

        // A null list is treated as an empty page.
        foreach (var recentPlay in response.data.list ?? Enumerable.Empty<NtHelperRecord.Albums_RES.AlbumInfo>())
        {
            // The file info comes from file, then the first of files, then a new empty record.
            NtHelperRecord.Base_File_Info? file_Info = recentPlay.file
                                            ?? recentPlay.files?.FirstOrDefault()
                                            ?? new NtHelperRecord.Base_File_Info();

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

            // QueryCount grows once per received item, including duplicates that InsertRecentItem
            // dropped. It drives the next startIndex and the header height.
            queryEmbyRecentPlayInfo.QueryCount++;
        }

        // The account is finished when the consumed count reaches the server total, or when a page
        // returns fewer items than the page size. For example, a page size of 20 with 13 items
        // returned ends paging.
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
                    _currentImageFileInfo.IsExtendHeight = (_bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount);
                }
            }
        }
    }

    /// <summary>
    /// Replaces all stored accounts. All four lists are cleared first, so a null or empty argument
    /// leaves that list empty. Always returns true.
    /// </summary>
    async static private Task<bool> SetAccountCredentialsAsync(
        IList<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials>? embyCreds = null,
        IList<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>? jellyfinCreds = null,
        IList<NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials>? fnosCreds = null,
        IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>? zspaceCreds = null)
    {
        // 重置存储的访问向量
        ApiProvider.Account_Emby.Clear();
        ApiProvider.Account_Jellyfin.Clear();
        ApiProvider.Account_Fnos.Clear();
        ApiProvider.Account_Zspace.Clear();

        if ((embyCreds != null)
            && (embyCreds.Count > 0))
        {
            foreach (var item in embyCreds)
            {
                // 添加存储的访问向量
                ApiProvider.Account_Emby.Add(
                    new Account_Emby(item.auth_method,
                                user_id: item.user_id,
                                access_token: item.access_token,
                                emby_server_url: item.emby_server_url,
                                emby_path: item.emby_path,
                                emby_user_name: item.emby_user_name,
                                emby_password: item.emby_password,
                                isTempAddedAccount: false));
            }
        }

        if ((jellyfinCreds != null)
            && (jellyfinCreds.Count > 0))
        {
            foreach (var item in jellyfinCreds)
            {
                // 添加存储的访问向量
                ApiProvider.Account_Jellyfin.Add(
                    new Account_Jellyfin(item.auth_method,
                                user_id: item.user_id,
                                access_token: item.access_token,
                                jellyfin_server_url: item.jellyfin_server_url,
                                jellyfin_path: item.jellyfin_path,
                                jellyfin_user_name: item.jellyfin_user_name,
                                jellyfin_password: item.jellyfin_password,
                                isTempAddedAccount: false));
            }
        }

        if ((fnosCreds != null)
            && (fnosCreds.Count > 0))
        {
            foreach (var item in fnosCreds)
            {
                // 添加存储的访问向量
                ApiProvider.Account_Fnos.Add(
                    new Account_Fnos(item.auth_method,
                                user_init: item.user_init,
                                fnos_access_token: item.fnos_access_token,
                                fnos_timestamp: item.fnos_timestamp,
                                fnos_check: item.fnos_check,
                                fnos_device: item.fnos_device,
                                fnos_server_url: item.fnos_server_url,
                                fnos_path: item.fnos_path,
                                fnos_user_name: item.fnos_user_name,
                                fnos_password: item.fnos_password,
                                isTempAddedAccount: false));
            }
        }

        if ((zspaceCreds != null)
            && (zspaceCreds.Count > 0))
        {
            foreach (var item in zspaceCreds)
            {
                // 添加存储的访问向量
                ApiProvider.Account_Zspace.Add(
                    new Account_Zspace(item.auth_method,
                                user_init: item.user_init,
                                zspace_access_token: item.zspace_access_token,
                                zspace_timestamp: item.zspace_timestamp,
                                zspace_check: item.zspace_check,
                                zspace_device: item.zspace_device,
                                zspace_server_url: item.zspace_server_url,
                                zspace_path: item.zspace_path,
                                zspace_user_name: item.zspace_user_name,
                                zspace_password: item.zspace_password,
                                isTempAddedAccount: false));
            }
        }

        return true;
    }

    /// <summary>
    /// Adds one item into the time-ordered list, removing duplicates by ResolveImageKey first.
    /// Non-RecentPlayImageFileInfo items skip both the duplicate check and the height fix and are
    /// only placed by time.
    /// </summary>
    private static void InsertRecentItem(ImageFileInfo queryImageFileInfo, IList<ImageFileInfo> images)
    {
        if (queryImageFileInfo is RecentPlayImageFileInfo toInsertRecentImageFileInfo)
        {
            // 先检测该记录在已形成列表中是否已存在，存在时按时间判断是否需要修正它，否则不操作
            var openingKey = ResolveImageKey(toInsertRecentImageFileInfo);
            // An empty key skips the duplicate check, so such items are always inserted, even when
            // identical ones are already present.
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

                    // A known item is replaced only when the incoming time is nonzero and either
                    // the stored one is zero or the incoming one is older. Any other duplicate,
                    // including one with an equal time, is dropped and the first copy stays.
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
                recentPlayedItem.ItemSizeHeight = NormalItemSizeHeight + ((recentPlayedItem.IsExtendHeight) ? 18 : 0);
            }
        }

        // Images are kept newest first. An item with a nonzero UpdateTime goes right after the
        // last item whose time is equal or newer. For example, with times [900, 700, 500] a new
        // item at 600 lands at index 2. An item at 700 also lands at index 2, after the existing
        // 700. Items with UpdateTime 0, such as account headers, are appended at the end.
        int _Mained = FindInsertIndex(queryImageFileInfo, images);
        images.Insert(_Mained, queryImageFileInfo);
    }

    private static int FindInsertIndex(ImageFileInfo info, IList<ImageFileInfo> images)
    {
        // 首页图片数据会带上UpdateTime，这里判断下是否为首页数据，非首页数据直接添加到最后面
        if (info.UpdateTime != 0)
        {
            // The scan runs from the tail, so the first match is the last item at least as new.
            // Ties therefore keep arrival order.
            for (int i = images.Count - 1; i >= 0; i--)
            {
                // 当新元素时间戳不大于当前元素时间戳时，插入到当前位置
                if (info.UpdateTime <= images[i].UpdateTime)
                {
                    return i + 1;
                }
            }

            // No item is as new as this one, or the list is empty, so it becomes the first item.
            return 0;
        }
        else
        {
            // A zero time carries no ordering, so the item keeps its append position and never
            // moves older items.
            return images.Count;
        }
    }
}
