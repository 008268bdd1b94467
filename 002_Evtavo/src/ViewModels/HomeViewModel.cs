/*
 * Keeps the home page's recent-play strip in step with the player and reports watch progress to a
 * server. Receive takes each ProgressChangedMessage on the UI dispatcher. It throttles server
 * reports per file id through two dictionaries and starts UpdateProgressToServer on the thread
 * pool. It then updates or creates a RecentPlayImageFileInfo and moves it to the front of both
 * Images and ImagesDisplay of RecentPlayListSectionViewModel. UpdateProgressToServer sends to the
 * first provider info that is set, else saves a watched record through NtHelper. Messages only
 * arrive after OnNavigatedTo sets IsActive.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Numerics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using static Evtavo.Helpers.NetDiskHelper;
using Evtavo.Messages;
using Evtavo.Services;
using WinUIEx;
using static Evtavo.Helpers.NtHelperRecord;

namespace Evtavo.ViewModels;

public partial class HomeViewModel : ObservableRecipient, INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
{
    /// <summary>
    /// Raised after the recent-play list changes order or content, so a subscriber can recompute
    /// item sizes.
    /// </summary>
    public delegate void DetermineRecentPlayItemSizeHandler();

    [ObservableProperty]
    public bool isShowLoadingProgress = false;
    [ObservableProperty]
    public bool isRecentPlayLackRes = false;
    [ObservableProperty]
    public bool isNetWorkUnConnected = false;
    [ObservableProperty]
    public bool isDataLoadError = false;

    /// <summary>
    /// Throttle window in seconds. Receive uses it both as a wall-clock gap and as a
    /// playback-position gap.
    /// </summary>
    private readonly double UpdateProgressDurationSeconds = 60.0;
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;
    public event DetermineRecentPlayItemSizeHandler _DetermineRecentPlayItemSizeHandler;
    public bool _bHomePageNoResource = false;
    public readonly IThemeSelectorService _themeSelectorService;
    /// <summary>
    /// Static and overwritten by every constructor call, so it refers to the most recently built
    /// instance.
    /// </summary>
    public static HomeViewModel _CurrentViewModel { get; set; }
    /// <summary>
    /// When any of these four flags is true, new recent-play items get IsExtendHeight set.
    /// </summary>
    public bool _bMultipleEmbyAccount { get; set; }
    public bool _bMultipleJellyfinAccount { get; set; }
    public bool _bMultipleFnosAccount { get; set; }
    public bool _bMultipleZspaceAccount { get; set; } = false;
    /// <summary>
    /// Per file id, the playback offset in seconds last sent to the server.
    /// </summary>
    private Dictionary<string, uint> _DictlastProgressUpdatedSeconds { get; set; } = new();
    /// <summary>
    /// Per file id, the wall-clock time of the last send; read together with the offsets above to
    /// throttle reports.
    /// </summary>
    public Dictionary<string, System.DateTimeOffset> _DictlastProgressUpdatedTime { get; set; } = new();
    public RecentPlayListSectionViewModel RecentPlayListSectionViewModel { get; set; }
    public ObservableCollection<HomeSectionViewModel> SectionPanelList { get => sectionPanelList; set => SetProperty(ref sectionPanelList, value); }
    private ObservableCollection<HomeSectionViewModel> sectionPanelList = new ObservableCollection<HomeSectionViewModel>();

    public HomeViewModel(IThemeSelectorService themeSelectorService)
    {
        this._themeSelectorService = themeSelectorService;
        _CurrentViewModel = this;
    }
    public void OnNavigatedTo(object parameter)
    {
        // Setting IsActive on an ObservableRecipient registers this instance for its messages.
        // OnNavigatedFrom does not reset it, so progress keeps arriving after leaving the page.
        IsActive = true;
    }

    public void OnNavigatedFrom()
    {
    }

    public void Receive(ProgressChangedMessage message)
    {
        // Queued at low priority on the UI dispatcher because the work below changes observable
        // collections bound to the view.
        UIDispatcher.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () =>
        {
            string? fileId = message.PlayRelatedInfo?.Base_File_Info?.id;
            // Without a file id nothing can be throttled or matched, so the message is only
            // logged.
            if (string.IsNullOrEmpty(fileId))
            {
                LogService.Log($"{message.ToString()}");
                return;
            }

            // For an unseen id, TryGetValue leaves 0 and default(DateTimeOffset). The elapsed-time
            // test is then true and the first message is always considered for sending.
            uint lastProgressUpdatedTime = 0;
            _DictlastProgressUpdatedSeconds.TryGetValue(fileId, out lastProgressUpdatedTime);
            DateTimeOffset lastProgressUpdateStartTime;
            _DictlastProgressUpdatedTime.TryGetValue(fileId, out lastProgressUpdateStartTime);

            // Example: last sent at offset 100 s and 30 s ago, new offset 170 s gives 70 > 60, so
            // it sends. A backward seek, e.g. 50 - 100, wraps the unsigned difference to a huge
            // value and also sends.
            if (message.IsForceUpdate == true
                || (System.DateTimeOffset.Now - lastProgressUpdateStartTime > System.TimeSpan.FromSeconds(UpdateProgressDurationSeconds))
                || ((uint)message.OffsetDuration.TotalSeconds - lastProgressUpdatedTime) > UpdateProgressDurationSeconds)
            {
                // Offsets of one second or less are neither sent nor stored, so an opening message
                // does not overwrite the last real position.
                if ((uint)message.OffsetDuration.TotalSeconds > 1)
                {
                    LogService.Log($"{DateTimeOffset.Now} {nameof(message.IsForceUpdate)} {nameof(message.OffsetDuration)}:{(uint)message.OffsetDuration.TotalSeconds}");

                    // Both dictionaries are written before the request starts, so messages
                    // arriving while it runs are throttled against the new values.
                    _DictlastProgressUpdatedTime[fileId] = System.DateTimeOffset.Now;
                    _DictlastProgressUpdatedSeconds[fileId] = (uint)message.OffsetDuration.TotalSeconds;

                    // Not awaited. When NaturalDuration truncates to 0 seconds, the file info's
                    // total_duration is reported instead.
                    var task = System.Threading.Tasks.Task.Run(() => UpdateProgressToServer(message.PlayRelatedInfo, (uint)message.OffsetDuration.TotalSeconds, (uint)message.NaturalDuration.TotalSeconds != 0 ? (uint)message.NaturalDuration.TotalSeconds : message.PlayRelatedInfo.Base_File_Info.total_duration));
                }
            }

            // While the page is loading, only the list update is skipped; the server report above
            // has already been made.
            if (this.IsShowLoadingProgress == true)
            {
                return;
            }

            if (this.RecentPlayListSectionViewModel == null)
            {
                return;
            }

            // Looks for an existing entry for the same file id.
            var existImage = this.RecentPlayListSectionViewModel.Images.FirstOrDefault(d => (d as RecentPlayImageFileInfo)?.Base_File_Info?.id == fileId);
            // 如果存在该id的ImageFileInfo 并为RecentPlayImageFileInfo
            if (existImage != null && existImage is RecentPlayImageFileInfo)
            {
                RecentPlayImageFileInfo? targetImage = existImage as RecentPlayImageFileInfo;
                // Percentage from player durations: offset 1800 s over natural 3600 s gives 50.
                if ((int)message.NaturalDuration.TotalSeconds != 0)
                {
                    targetImage.VideoPlayProgress = (int)(((double)100) * (message.OffsetDuration.TotalSeconds / message.NaturalDuration.TotalSeconds));
                }
                else
                {
                    // Falls back to the file's total_duration. A missing file info makes the
                    // quotient null, which ?? turns into 0.
                    targetImage.VideoPlayProgress = (int)(((double)100) * (message.OffsetDuration.TotalSeconds / message.PlayRelatedInfo?.Base_File_Info?.total_duration) ?? 0);
                }
                // A formatting failure is only logged, so the watched position and reordering
                // below still happen.
                try
                {
                    ((RecentPlayImageFileInfo)existImage).VideoTimeSpan = Humanizer.GetVideoTimeSpanText(message.OffsetDuration, message.NaturalDuration);
                }
                catch
                {
                    LogService.Log($"{nameof(HomeViewModel)}.{nameof(Receive)} {existImage}");
                }
                // Stored in whole seconds; GetRecentPlayVideoStartTime reads it back as the resume
                // point.
                if (message.OffsetDuration.TotalSeconds > 1)
                {
                    existImage.Base_File_Info.watched_duration = (uint)message.OffsetDuration.TotalSeconds;
                }
                existImage.UpdateTime = DateTime.Now.ToUnixTimestamp();

                // 如果该条位置处于第一位则不调整位置 否则移动到数据位置第一位
                if (this.RecentPlayListSectionViewModel.Images.Count > 0 && this.RecentPlayListSectionViewModel.Images[0] != existImage)
                {
                    this.RecentPlayListSectionViewModel.Images.Remove(existImage);
                    this.RecentPlayListSectionViewModel.ImagesDisplay.Remove(existImage);
                    this.RecentPlayListSectionViewModel.Images.Insert(0, existImage);
                    this.RecentPlayListSectionViewModel.ImagesDisplay.Insert(0, existImage);

                    _DetermineRecentPlayItemSizeHandler?.Invoke();
                }
            }
            else
            {
                // No entry for this file yet, so a new one is built from the playing info. The
                // user name is the first non-null one among the four providers.
                var time = DateTime.Now.ToUnixTimestamp();
                var title = message.PlayRelatedInfo.PlayerTitle;
                var overviewImageUrl = message.PlayRelatedInfo.CoverImageUri?.AbsoluteUri ?? string.Empty;
                var tmdbId = message.PlayRelatedInfo.TmdbId;
                var model = message.PlayRelatedInfo.Base_File_Info;
                var mediaId = message.PlayRelatedInfo.MediaId;
                var mediaType = message.PlayRelatedInfo.MediaType;
                var lastPlayedTimeStamp = time;
                var collectionId = message.PlayRelatedInfo.CollectionId;
                var seasonIndex = message.PlayRelatedInfo.SeasonIndex;
                var episodeIndex = message.PlayRelatedInfo.EpisodeIndex;
                var playerTitle = message.PlayRelatedInfo.PlayerTitle;
                var userName = message.PlayRelatedInfo.EmbyRelatedInfo?.EmbyUserName ?? message.PlayRelatedInfo.JellyfinRelatedInfo?.JellyfinUserName ?? message.PlayRelatedInfo.FnosRelatedInfo?.FnosUserName ?? message.PlayRelatedInfo.ZspaceRelatedInfo?.ZspaceUserName;
                var embyRelatedInfo = message.PlayRelatedInfo.EmbyRelatedInfo;
                var jellyfinRelatedInfo = message.PlayRelatedInfo.JellyfinRelatedInfo;
                var fnosRelatedInfo = message.PlayRelatedInfo.FnosRelatedInfo;
                var zspaceRelatedInfo = message.PlayRelatedInfo.ZspaceRelatedInfo;
                var playSessionTitle = message.PlayRelatedInfo.SessionTitle;
                var playSessionSubtitle = message.PlayRelatedInfo.SessionSubtitle;

                RecentPlayImageFileInfo targetImage = new RecentPlayImageFileInfo(title, overviewImageUrl, tmdbId, model, mediaId, mediaType, lastPlayedTimeStamp, collectionId, seasonIndex, episodeIndex, playerTitle, userName, embyRelatedInfo, jellyfinRelatedInfo, fnosRelatedInfo, zspaceRelatedInfo, playSessionTitle, playSessionSubtitle);
                // Extra height is needed when any provider has multiple accounts.
                targetImage.IsExtendHeight = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;
                if ((int)message.NaturalDuration.TotalSeconds != 0)
                {
                    targetImage.VideoPlayProgress = (int)(((double)100) * (message.OffsetDuration.TotalSeconds / message.NaturalDuration.TotalSeconds));
                }
                else
                {
                    targetImage.VideoPlayProgress = (int)(((double)100) * (message.OffsetDuration.TotalSeconds / message.PlayRelatedInfo.Base_File_Info.total_duration));
                }
                targetImage.VideoTimeSpan = Humanizer.GetVideoTimeSpanText(message.OffsetDuration, message.NaturalDuration);
                if (message.OffsetDuration.TotalSeconds > 1)
                {
                    targetImage.Base_File_Info.watched_duration = (uint)message.OffsetDuration.TotalSeconds;
                }

                // Tracks whether the list grows. A replacement leaves the recent-play count
                // unchanged.
                bool bInsert = true;
                // 如果为电影或TV则删除重复的
                if (message.PlayRelatedInfo.MediaType == EmMediaType.EmMediaType_TVEPISODE || message.PlayRelatedInfo.MediaType == EmMediaType.EmMediaType_FILM)
                {
                    // For episodes and films, an entry with the same non-empty TMDB id is removed,
                    // so it is replaced rather than duplicated.
                    var existImageFileInfo = string.IsNullOrEmpty(message.PlayRelatedInfo?.TmdbId) ? null : this.RecentPlayListSectionViewModel.Images.FirstOrDefault(d => (d as RecentPlayImageFileInfo).ImageTmdbId == message.PlayRelatedInfo?.TmdbId);
                    if (existImageFileInfo != null)
                    {
                        this.RecentPlayListSectionViewModel.Images.Remove(existImageFileInfo);
                        this.RecentPlayListSectionViewModel.ImagesDisplay.Remove(existImageFileInfo);
                        bInsert = false;
                    }
                }
                if (bInsert == true)
                {
                    this.RecentPlayListSectionViewModel.AddRecentPlayCount(1);
                }
                // Images always receives the new entry at the front, even if it was just replaced.
                this.RecentPlayListSectionViewModel.Images.Insert(0, targetImage);
                if (!this.RecentPlayListSectionViewModel.ImagesDisplay.Contains(targetImage))
                {
                    if (this.RecentPlayListSectionViewModel.ImagesDisplay.Count > 0)
                    {
                        // 在插入数据时做适配处理 防止双行和单行混合 确保单行 取之前插入的数据 判断 1.是否高度相同 2.是否需要额外高度
                        RecentPlayImageFileInfo? beforeInfo = this.RecentPlayListSectionViewModel.ImagesDisplay[0] as RecentPlayImageFileInfo;
                        if (beforeInfo != null)
                        {
                            // Copies the height of the current first displayed item. The height is
                            // shifted by 18 when only one of the two is extended. Example: a
                            // previous height of 200, not extended, and a new extended item give
                            // 218.
                            targetImage.ItemSizeHeight = beforeInfo.ItemSizeHeight;
                            // 按顺序插入 前一条数据存在延伸则 现有延伸索引+现有高度 当前不延伸 则 现有高度-延伸
                            if (targetImage.IsExtendHeight && !beforeInfo.IsExtendHeight)
                            {
                                targetImage.ItemSizeHeight = beforeInfo.ItemSizeHeight + 18;
                            }
                            else if (!targetImage.IsExtendHeight && beforeInfo.IsExtendHeight)
                            {
                                targetImage.ItemSizeHeight = beforeInfo.ItemSizeHeight - 18;
                            }
                        }
                    }

                    this.RecentPlayListSectionViewModel.ImagesDisplay.Insert(0, targetImage);

                    // Keeps ImagesDisplay within MaxImagesDisplayCount by dropping the last item.
                    // A cap of 0 or less means no limit.
                    if (RecentPlayListSectionViewModel.MaxImagesDisplayCount > 0 && this.RecentPlayListSectionViewModel.ImagesDisplay.Count > RecentPlayListSectionViewModel.MaxImagesDisplayCount)
                    {
                        this.RecentPlayListSectionViewModel.ImagesDisplay.RemoveAt(RecentPlayListSectionViewModel.ImagesDisplay.Count - 1);
                    }
                }
                // Raised for both new and replaced entries so layout is recomputed.
                _DetermineRecentPlayItemSizeHandler?.Invoke();
            }
        });
    }

    /// <summary>
    /// Resume point for a file: watched_duration in seconds is multiplied by 1000 before
    /// conversion, e.g. 95 s becomes 95000 ms. Returns zero when there is no section or no matching
    /// entry.
    /// </summary>
    public System.TimeSpan GetRecentPlayVideoStartTime(string fileId)
    {
        var existImage = this.RecentPlayListSectionViewModel?.Images.FirstOrDefault(d => (d as RecentPlayImageFileInfo).Base_File_Info?.id == fileId);
        if (existImage != null)
        {
            return Humanizer.ToTimeSpan(existImage.Base_File_Info.watched_duration * 1000);
        }
        return System.TimeSpan.Zero;
    }

    /// <summary>
    /// Only one destination is used, checked in the order Emby, Jellyfin, Fnos, Zspace, then the
    /// NtHelper record.
    /// </summary>
    public async Task UpdateProgressToServer(PlayRelatedInfo PlayRelatedInfo, uint watchedDuration, uint totalDuration)
    {
        if (PlayRelatedInfo == null)
        {
            LogService.Log($"{nameof(PlayRelatedInfo)} is null");
            return;
        }

        var EmbyRelatedInfo = PlayRelatedInfo.EmbyRelatedInfo;
        var JellyfinRelatedInfo = PlayRelatedInfo.JellyfinRelatedInfo;
        var FnosRelatedInfo = PlayRelatedInfo.FnosRelatedInfo;
        var ZspaceRelatedInfo = PlayRelatedInfo.ZspaceRelatedInfo;

        if (EmbyRelatedInfo != null)
        {
            // Without an item id there is nothing to report against, so the update is dropped
            // silently.
            var id = EmbyRelatedInfo.Item.Id;
            if (id == null)
            {
                return;
            }
            // Seconds become 100-nanosecond ticks, e.g. 90 s becomes 900,000,000. BigInteger keeps
            // the product from overflowing uint.
            var position = ((BigInteger)watchedDuration) * 10000000;
            var duration = ((BigInteger)totalDuration) * 10000000;
            await EmbyNetDisk.UpdatePlayingProgress(EmbyRelatedInfo.Credential, position, duration, EmbyRelatedInfo.PlaySessionId, EmbyRelatedInfo.MediaSourceId, id);
        }
        else if (JellyfinRelatedInfo != null)
        {
            var id = JellyfinRelatedInfo.Item.Id;
            if (id == null)
            {
                return;
            }
            var position = ((BigInteger)watchedDuration) * 10000000;
            var duration = ((BigInteger)totalDuration) * 10000000;
            // Same seconds-to-ticks conversion as the Emby branch.
            await JellyfinNetDisk.UpdatePlayingProgress(JellyfinRelatedInfo.Credential, position, duration, JellyfinRelatedInfo.PlaySessionId, JellyfinRelatedInfo.MediaSourceId, id);
        }
        else if (FnosRelatedInfo != null)
        {
            var id = FnosRelatedInfo.Item.Id;
            if (id == null)
            {
                return;
            }
            var position = ((BigInteger)watchedDuration) * 10000000;
            var duration = ((BigInteger)totalDuration) * 10000000;
            // Same seconds-to-ticks conversion as the Emby branch.
            await FnosNetDisk.UpdatePlayingProgress(FnosRelatedInfo.Credential, position, duration, FnosRelatedInfo.PlaySessionId, FnosRelatedInfo.MediaSourceId, id);
        }
        else if (ZspaceRelatedInfo != null)
        {
            var id = ZspaceRelatedInfo.Item.Id;
            if (id == null)
            {
                return;
            }
            var position = ((BigInteger)watchedDuration) * 10000000;
            var duration = ((BigInteger)totalDuration) * 10000000;
            // Same seconds-to-ticks conversion as the Emby branch.
            await ZspaceNetDisk.UpdatePlayingProgress(ZspaceRelatedInfo.Credential, position, duration, ZspaceRelatedInfo.PlaySessionId, ZspaceRelatedInfo.MediaSourceId, id);
        }
        else
        {
            // No provider info is set, so progress is saved as a watched record with the same
            // seconds values, without tick conversion.
            var resTask = NtHelper.Save_RecordWatched(new Helpers.NtHelperRecord.RecordWatched_REQ
            {
                file_id = PlayRelatedInfo.Base_File_Info?.id ?? string.Empty,
                media_type = (int)PlayRelatedInfo.MediaType,
                tmdb_id = PlayRelatedInfo.TmdbId,
                collection_id = PlayRelatedInfo.CollectionId,
                media_id = PlayRelatedInfo.MediaId,
                season_index = PlayRelatedInfo.SeasonIndex,
                episode_index = PlayRelatedInfo.EpisodeIndex,
                watched_duration = watchedDuration,
                total_duration = totalDuration,
                player_title = PlayRelatedInfo.PlayerTitle,
                session_title = PlayRelatedInfo.SessionTitle,
                session_subtitle = PlayRelatedInfo.SessionSubtitle,
            });
            if (resTask == null)
            {
                LogService.Log($"UpdateProgressToServer {nameof(resTask)} is null");
                return;
            }
            // Reading Result blocks this thread-pool task until the save completes. A non-success
            // code is only logged.
            if (resTask.Result != null)
            {
                if (RecordWatched_RES.EmRecordWatched_RES_CODE.SUCCESS != resTask?.Result.code)
                {
                    LogService.Log($"UpdateProgressToServer resTask?.Result.code {resTask?.Result.code}");
                }
            }
        }
    }

    /// <summary>
    /// Asks the subscribed page to reload its data; does nothing when there is no subscriber.
    /// </summary>
    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
}
