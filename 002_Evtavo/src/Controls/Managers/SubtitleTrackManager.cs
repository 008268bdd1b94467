/*
 * Keeps the list of subtitle tracks reported by the native player, tags the tracks that match
 * registered external subtitle files, and decides which track to select when a media item loads.
 * LoadTracksFromNative rebuilds the list and sorts it through MediaTrackService, then starts an
 * asynchronous resolver without waiting for it. The resolver tries the saved choice for this
 * resource, then the saved series choice for TV episodes, then default rules, and raises its pick
 * through TrackSelectionRequested on the dispatcher queue captured at construction. A continuation
 * then marks the load state as inited. SaveSubtitleTrackSelectionAsync writes the same setting
 * keys the resolver reads back, so the two key builders serve both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using CommunityToolkit.Mvvm.Messaging;
using App.Callbacks;
using Evtavo.Playback;
using Evtavo.Enums;
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using System.Runtime.InteropServices;
using Windows.Media.Playback;

namespace Evtavo.Controls.Managers
{
    /// <summary>
    /// 字幕音轨管理器 - VLC版本
    /// </summary>
    public class SubtitleTrackManager : IDisposable
    {
        /// <summary>
        /// Supplies sorting, index lookup, identifier building and language tests for the track
        /// list.
        /// </summary>
        private readonly MediaTrackService _trackService;
        /// <summary>
        /// Taken from the constructing thread; selection events are queued on it so handlers run on
        /// that thread whichever thread the resolver resumes on. If the constructing thread has no
        /// queue this is null, and every ?.TryEnqueue call then drops its event.
        /// </summary>
        private readonly DispatcherQueue _dispatcherQueue;
        /// <summary>
        /// Tracks in their current sorted order; every index in a selection event or in the save
        /// path is a position in this list, so re-sorting changes what an earlier index points to.
        /// </summary>
        private readonly List<MediaSubtitleTrack> _tracks;
        /// <summary>
        /// Consulted only while LoadTracksFromNative builds tracks, so descriptors must be added
        /// before that call to have any effect.
        /// </summary>
        private readonly List<ExternalSubtitleDescriptor> _externalDescriptors = new();
        private SubtitleTrackLoadState _loadState;
        /// <summary>
        /// Written only by SelectTrackByVlcSpu in this class; -1 means no subtitle.
        /// </summary>
        public int _CurrentSelectIndex = -1;
        private bool _disposed;

        /// <summary>
        /// Raised with the new state by Uninitialize, and from the dispatcher once a load's
        /// resolver has finished.
        /// </summary>
        public event EventHandler<SubtitleTrackLoadState>? LoadStateChanged;
        /// <summary>
        /// Raised after the list is rebuilt and again after each sort.
        /// </summary>
        public event EventHandler? TracksUpdated;
        /// <summary>
        /// Carries an index into Tracks, or -1 for no subtitle.
        /// </summary>
        public event EventHandler<SubtitleTrackSelectionEventArgs>? TrackSelectionRequested;

        /// <summary>
        /// Wraps the live list rather than a snapshot, so holders see later clears and re-sorts.
        /// </summary>
        public IReadOnlyList<MediaSubtitleTrack> Tracks => _tracks.AsReadOnly();
        public SubtitleTrackLoadState LoadState => _loadState;

        /// <summary>
        /// Native id the player reported as current at load time, or -1; read back by
        /// SyncWithVlcCurrentTrack.
        /// </summary>
        private int _pendingVlcTrackId = -1;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="trackService">媒体轨道服务</param>
        public SubtitleTrackManager(MediaTrackService trackService)
        {
            _trackService = trackService;
            // Must run on the thread whose dispatcher should deliver selection events.
            _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
            _tracks = new List<MediaSubtitleTrack>();
            // Starts uninited; only the load-completion continuation moves it to inited.
            _loadState = SubtitleTrackLoadState.SubtitleTrackLoadUninitedState;
        }

        /// <summary>
        /// 从播放器加载subtitle轨道
        /// </summary>
        /// <param name="vlcTracks">播放器subtitle轨道列表</param>
        /// <param name="currentTrackId">当前播放的轨道ID</param>
        internal void LoadTracksFromNative(IReadOnlyList<NativeTrackInfo> vlcTracks, int currentTrackId)
        {
            // TracksUpdated fires once with tracks in native order, then SortAndMatchTracks sorts
            // them and fires it again before resolution starts. Resolution runs in the background,
            // so this method returns before any track is selected.
            _tracks.Clear();
            // Stored before resolution so SyncWithVlcCurrentTrack can later compare against the id
            // the player started with.
            _pendingVlcTrackId = currentTrackId;

            foreach (var vlcTrack in vlcTracks)
            {
                // Each native track is wrapped and matched against the external descriptors before
                // it joins the list.
                var track = new MediaSubtitleTrack(MediaTrack.FromSourceTrack(vlcTrack));
                MatchExternalInfo(track);
                _tracks.Add(track);
            }

            // 触发轨道加载完成事件
            TracksUpdated?.Invoke(this, EventArgs.Empty);

            // 排序并自动选择轨道
            SortAndMatchTracks();
        }

        /// <summary>
        /// 添加外部字幕文件
        /// </summary>
        public void AddExternalSubtitle(ExternalSubtitleDescriptor descriptor)
        {
            // Duplicates are kept. Tracks that are already loaded are not re-matched, so a
            // descriptor added now only affects the next LoadTracksFromNative.
            _externalDescriptors.Add(descriptor);
        }

        /// <summary>
        /// 获取外部字幕描述列表
        /// </summary>
        public IReadOnlyList<ExternalSubtitleDescriptor> ExternalDescriptors => _externalDescriptors;

        /// <summary>
        /// 匹配轨道与外部字幕信息
        /// </summary>
        private void MatchExternalInfo(MediaSubtitleTrack track)
        {
            // Descriptors are checked in insertion order and the first match wins.
            foreach (var descriptor in _externalDescriptors)
            {
                // Descriptors without a display name never match.
                if (!string.IsNullOrEmpty(descriptor.DisplayName))
                {
                    // A match needs a non-empty label, and either string must contain the other,
                    // ignoring case. For example, label "movie.chs" and display name
                    // "Movie.chs.srt" match because the display name contains the label. Tracks
                    // with no match keep the IsExternal value they were built with.
                    if (!string.IsNullOrEmpty(track.Label) && 
                        (track.Label.Contains(descriptor.DisplayName, StringComparison.OrdinalIgnoreCase) ||
                         descriptor.DisplayName.Contains(track.Label, StringComparison.OrdinalIgnoreCase)))
                    {
                        track.IsExternal = true;
                        track.ExternalFilePath = descriptor.LocalPath;
                        if (!string.IsNullOrEmpty(descriptor.DisplayName))
                        {
                            track.displayName = descriptor.DisplayName;
                        }
                        // Stops at the first match, so a later descriptor that also fits is never
                        // applied.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 清除轨道列表与加载状态（用于播放器切换或退出播放时重置）
        /// - 清空内部轨道集合
        /// - 清空外部字幕描述缓存
        /// - 将加载状态恢复为未初始化
        /// </summary>
        public void Uninitialize()
        {
            // Descriptors are cleared too, so external files must be registered again before the
            // next load.
            _tracks.Clear();
            _externalDescriptors.Clear();
            _pendingVlcTrackId = -1;
            _loadState = SubtitleTrackLoadState.SubtitleTrackLoadUninitedState;
            // Raised on every call, even when the state was already uninited.
            LoadStateChanged?.Invoke(this, _loadState);
        }

        /// <summary>
        /// 根据网络配置排序字幕轨道
        /// </summary>
        public void SortTracksByNetworkConfig()
        {
            // Sorts the list in place; indices raised before this point may now refer to different
            // tracks.
            _trackService.SortSubtitleTracksByNetConfig(_tracks);
            TracksUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 根据VLC轨道ID查找本地轨道索引
        /// </summary>
        public int FindTrackIndexByVlcId(int vlcId)
        {
            // The result is a position in the current sorted list, or a negative value when no
            // track has that id.
            return _trackService.FindTrackIndexByVlcId(_tracks, vlcId);
        }
        /// <summary>
        /// 查找默认轨道索引
        /// </summary>
        /// <returns>默认轨道索引，未找到返回-1</returns>
        public int FindDefaultTrackIndex()
        {
            return _trackService.FindDefaultSubtitleTrackIndex(_tracks);
        }

        public void SelectTrackByVlcSpu(int spu)
        {
            // A negative native id means the player shows no subtitle. Unlike ApplyTrackSelection,
            // the event is raised synchronously on the caller's thread.
            if (spu < 0)
            {
                TrackSelectionRequested?.Invoke(this, new(NONE_TRACK_INDEX));
                _CurrentSelectIndex = NONE_TRACK_INDEX;
                return;
            }
            // For example, id 3 whose track was sorted to position 1 raises an event with index 1.
            var index = FindTrackIndexByVlcId(spu);
            // An unknown id raises nothing and leaves _CurrentSelectIndex unchanged.
            if (index >= 0)
            {
                TrackSelectionRequested?.Invoke(this, new(index));
                _CurrentSelectIndex = index;
            }
        }
        /// <summary>
        /// 处理待应用的初始字幕轨道选择
        /// </summary>
        /// <param name="selectedIndex">UI选择的轨道索引</param>
        /// <returns>是否成功处理</returns>
        public Task<bool> ProcessPendingTrackSelection(int selectedIndex)
        {
            // VLC模式下不需要额外处理，直接返回成功
            return Task.FromResult(true);
        }

        /// <summary>
        /// 通知轨道被添加（VLC模式下不需要特殊处理，因为直接使用VLC轨道）
        /// </summary>
        public void NotifyTrackAdded(int trackId)
        {
            // VLC模式下不需要特殊处理
        }

        /// <summary>
        /// 执行轨道排序，并异步解析应选择的字幕轨道，完成后更新加载状态
        /// </summary>
        private void SortAndMatchTracks()
        {
            // Sorting must finish before resolution, because every index the resolver picks is a
            // position in the sorted list.
            SortTracksByNetworkConfig();

            // ContinueWith with no options runs whether the resolver completes or faults, so the
            // load state always reaches inited. Selections are queued by the resolver itself, so
            // this continuation only updates state.
            ResolveAndSelectTracksAsync().ContinueWith(CompleteLoadTracksAsync, TaskScheduler.Default);
        }

        /// <summary>
        /// 检查VLC的当前字幕轨道是否与播放记录匹配，如不匹配则强制重新选择
        /// </summary>
        public void SyncWithVlcCurrentTrack()
        {
            // If no current id was recorded at load, the player had no subtitle and "none" is
            // requested.
            if (_pendingVlcTrackId < 0)
            {
                _dispatcherQueue?.TryEnqueue(() => { TrackSelectionRequested?.Invoke(this, new(NONE_TRACK_INDEX)); });
                return;
            }
            // Looks the recorded id up in the sorted list; if it is absent, nothing is requested.
            var targetTrackIndex = FindTrackIndexByVlcId(_pendingVlcTrackId);
            if (targetTrackIndex >= 0)
            {
                _dispatcherQueue?.TryEnqueue(() => { TrackSelectionRequested?.Invoke(this, new(targetTrackIndex)); });
            }
        }

        /// <summary>
        /// 异步解析当前媒体应使用的字幕轨道
        /// 1) 优先恢复当前资源上次选择的字幕
        /// 2) 若为电视剧则匹配剧集记录的外挂字幕和内嵌字幕
        /// 3) 其余情况按默认规则选择
        /// </summary>
        /// <returns>异步任务</returns>
        private async Task ResolveAndSelectTracksAsync()
        {
            // Any exception falls through to the default rules, so a failed lookup still yields a
            // selection.
            try
            {
                // With no tracks, nothing is raised, but the continuation still sets the state to
                // inited.
                if (_tracks.Count == 0)
                {
                    return;
                }

                // 1) 优先加载该id最后一次播放的字幕(url)
                var playRelated = GetCurrentPlayRelatedInfo();
                // Without drive path info no setting key can be built, so saved records are
                // skipped entirely.
                if (playRelated?.Base_File_Info?.drive_path_info == null)
                {
                    // 如果没有文件路径信息，尝试使用默认逻辑
                    ResolveDefaultTrackSelection();
                    return;
                }

                var drivePathInfo = playRelated.Base_File_Info.drive_path_info;
                // Only the panel flags that are true change the key format; when none match, keys
                // fall back to drive user id and file or collection ids.
                var isTVEpisode = MediaTrackService.IsTVEpisode(playRelated);
                var isEmbyMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.Emby, StringComparison.OrdinalIgnoreCase);
                var isFnosMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.FnosTV, StringComparison.OrdinalIgnoreCase);
                var isJellyfinMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.Jellyfin, StringComparison.OrdinalIgnoreCase);
                var isZspaceMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.Zspace, StringComparison.OrdinalIgnoreCase);

                // 第1策略：尝试当前资源的字幕选择
                var lasttracklink = await GetLastPlayTrackLinkAsync(playRelated, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia);
                if (!string.IsNullOrEmpty(lasttracklink))
                {
                    // 如果是"不选择字幕"选项，直接应用
                    if (string.Equals(lasttracklink, Constants.PlayerSettings.NoneSubtitleTrackValue, StringComparison.OrdinalIgnoreCase))
                    {
                        ApplyTrackSelection(NONE_TRACK_INDEX, "当前资源字幕选择为'不选择字幕',直接应用");
                        return;
                    }

                    // 尝试匹配当前资源的已保存字幕轨道ID
                    var trackMatchResult = FindSubtitleTrackByTrackIDOrName(lasttracklink);
                    if (trackMatchResult >= 0)
                    {
                        ApplyTrackSelection(trackMatchResult, $"匹配上次选中的字幕: {lasttracklink}");
                        return;
                    }

                    // 记录未找到匹配的情况
                    LogService.Log($"当前资源字幕{lasttracklink}不存在，继续其他策略");
                }

                // 第2策略：尝试剧集字幕的字幕选择
                if (isTVEpisode && !string.IsNullOrEmpty(playRelated.CollectionId))
                {
                    // Returns the external and embedded series records, in that order; either may
                    // be null if never saved.
                    var (lasttracklinkTitle_ext, lasttracklinkTitle_embed) = await GetrLastTVEPPlayTrackLinkAsync(playRelated, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia);
                    // Saving an embedded or "none" choice blanks the external series key, so this
                    // branch is skipped and the embedded record below applies.
                    if (!string.IsNullOrEmpty(lasttracklinkTitle_ext))
                    {
                        if (string.Equals(lasttracklinkTitle_ext, Constants.PlayerSettings.NoneSubtitleTrackValue, StringComparison.OrdinalIgnoreCase))
                        {
                            ApplyTrackSelection(NONE_TRACK_INDEX, "同资源电视集字幕匹配 (ExternalSub): 不选择字幕");
                            return;
                        }

                        // Tries several external-matching rules; see GetExternalTrackIndexByName.
                        var trackIndex = GetExternalTrackIndexByName(lasttracklinkTitle_ext, playRelated);
                        if (trackIndex >= 0)
                        {
                            ApplyTrackSelection(trackIndex, "同资源匹配上之前曾选择过的外挂字幕");
                            return;
                        }
                    }
                    if (!string.IsNullOrEmpty(lasttracklinkTitle_embed))
                    {
                        // 如果是"不选择字幕"选项，直接应用
                        if (string.Equals(lasttracklinkTitle_embed, Constants.PlayerSettings.NoneSubtitleTrackValue, StringComparison.OrdinalIgnoreCase))
                        {
                            ApplyTrackSelection(NONE_TRACK_INDEX, "同资源电视集字幕选择了'不选择字幕'，跳过后续智能推荐");
                            return;
                        }

                        // 播放内嵌软字幕时使用组合标识符匹配
                        var trackIndexResult = FindEmbeddedTrackByIdentifier(lasttracklinkTitle_embed);
                        if (trackIndexResult >= 0)
                        {
                            ApplyTrackSelection(trackIndexResult, $"同资源电视集字幕匹配 (EmbedSub): {lasttracklinkTitle_embed}");
                            return;
                        }

                        LogService.Log($"id{lasttracklinkTitle_embed}全局FirstPlayKey未找到记录EmbedSub");
                    }
                }

                // 其余策略：默认规则
                ResolveDefaultTrackSelection();
            }
            catch (Exception ex)
            {
                // Logs the failure, then runs the default rules so the user still gets a track.
                LogService.Log($"同名字幕匹配失败: {ex.Message}");
                ResolveDefaultTrackSelection();
            }
        }

        /// <summary>
        /// 尝试获取当前正在播放的媒体信息
        /// 通过消息系统获取播放器当前的媒体信息，用于播放记录匹配
        /// </summary>
        /// <returns>播放相关信息，获取失败时返回null</returns>
        private PlayRelatedInfo? GetCurrentPlayRelatedInfo()
        {
            // A failure yields null, which every caller treats as "no play info".
            try
            {
                // 通过消息系统请求播放器传递当前媒体信息
                var request = new CurrentPlayRelatedInfoRequestMessage();
                // Sends a synchronous request through the toolkit messenger; reading Response
                // throws if no recipient replied, and the catch turns that into null.
                return WeakReferenceMessenger.Default.Send(request).Response;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 异步保存字幕轨道选择到本地设置
        /// </summary>
        /// <param name="trackIndex">选中的轨道索引（-1表示不选择）</param>
        /// <returns>异步任务</returns>
        public async Task SaveSubtitleTrackSelectionAsync(int trackIndex)
        {
            // Exceptions are logged and not rethrown, so callers cannot tell whether the save
            // happened.
            try
            {
                var playRelated = GetCurrentPlayRelatedInfo();
                // Without drive path info no key can be built, so nothing is saved.
                if (playRelated?.Base_File_Info?.drive_path_info == null) return;

                var isExternal = false;

                // 确定要保存的值
                string settingValue;
                // -1 stores the "none" marker, which the resolver recognises before any track
                // matching.
                if (trackIndex == NONE_TRACK_INDEX)
                {
                    // "不选择字幕"选项不需要轨道id
                    settingValue = Constants.PlayerSettings.NoneSubtitleTrackValue;
                    LogService.Log("保存'不选择字幕'设置");
                }
                else if (trackIndex >= 0 && trackIndex < _tracks.Count)
                {
                    // 保存选中的轨道的 "id:语言" 组合编码值
                    var selectedTrack = _tracks[trackIndex];
                    // Stores the id and language identifier that FindSubtitleTrackByTrackIDOrName
                    // recomputes when matching.
                    settingValue = MediaTrackService.BuildTrackIdentifier(selectedTrack.Id, selectedTrack.Language);

                    if (string.IsNullOrEmpty(settingValue))
                    {
                        return;
                    }
                    // Only a real track can be external; "none" keeps isExternal false.
                    isExternal = selectedTrack.IsExternal;
                }
                else
                {
                    // 无效的索引，不保存
                    return;
                }

                // Any other index, such as -2 or one past the end, returns earlier without saving.
                var drivePathInfo = playRelated.Base_File_Info.drive_path_info;
                bool isEmbyMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.Emby, StringComparison.OrdinalIgnoreCase);
                bool isFnosMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.FnosTV, StringComparison.OrdinalIgnoreCase);
                bool isJellyfinMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.Jellyfin, StringComparison.OrdinalIgnoreCase);
                bool isZspaceMedia = string.Equals(drivePathInfo?.drive_type, Constants.PanelTypes.Zspace, StringComparison.OrdinalIgnoreCase);

                // === 主要信息的保存 ===
                var GetLocalSettingsService = App.GetService<ILocalSettingsService>();
                var subtitleTrackKey = BuildSubtitleTrackSelectionKey(playRelated, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia);
                // The per-resource key is the same one GetLastPlayTrackLinkAsync reads.
                await GetLocalSettingsService.SaveSettingAsync(subtitleTrackKey, settingValue);

                // === 电视剧保存对应的合集标识，作为后续集播放选择的偏好设置 ===
                if (MediaTrackService.IsTVEpisode(playRelated) && !string.IsNullOrEmpty(playRelated.CollectionId))
                {
                    // Starts from the per-resource value; only embedded tracks switch to the
                    // fuller identifier below.
                    string FirstPlayKeyValue = settingValue;
                    if (trackIndex >= 0 && trackIndex < _tracks.Count)
                    {
                        var selectedTrack = _tracks[trackIndex];

                        // Embedded tracks save the id, label and language identifier so
                        // FindEmbeddedTrackByIdentifier's label-based round can still match when
                        // the id differs; external tracks and the "none" marker keep settingValue.
                        FirstPlayKeyValue = !isExternal
                            ? MediaTrackService.BuildFullEmbeddedIdentifier(selectedTrack.Id, selectedTrack.Label, selectedTrack.Language) ?? settingValue
                            : settingValue;
                    }
                    // The series key differs by kind, so external and embedded preferences are
                    // stored apart.
                    var FirstPlayKey = BuildFirstPlayKey(playRelated, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia, isExternal);
                    await GetLocalSettingsService.SaveSettingAsync(FirstPlayKey, FirstPlayKeyValue);
                    // An embedded or "none" choice clears the external series key, so the resolver
                    // does not prefer an older external choice on the next episode.
                    if (!isExternal)
                    {
                        var externalFirstPlayKey = BuildFirstPlayKey(playRelated, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia, true);
                        await GetLocalSettingsService.SaveSettingAsync(externalFirstPlayKey, string.Empty);
                    }
                    // Used only in the log message.
                    var selectionType = trackIndex == NONE_TRACK_INDEX ? "不选择字幕" :
                        (isExternal ? "外挂字幕轨道" : "内嵌字幕轨道");
                    LogService.Log($"保存软字幕选择: id={FirstPlayKeyValue}, 类型={selectionType}, 索引={trackIndex}");
                }
                else
                {
                    LogService.Log($"保存软字幕选择: id={settingValue}, 索引={trackIndex}");
                }
            }
            catch (Exception ex)
            {
                LogService.Log($"保存字幕轨道选择失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 构建 Set track selection 保存/查询的key值
        /// </summary>
        private string BuildSubtitleTrackSelectionKey(PlayRelatedInfo playRelated, bool isEmbyMedia, bool isFnosMedia, bool isJellyfinMedia, bool isZspaceMedia = false)
        {
            // Server panels key by user name and media source id; other drives key by drive user
            // id and a file id. Null parts interpolate as empty text, so a missing user name gives
            // a key beginning with "_".
            var drivePathInfo = playRelated.Base_File_Info.drive_path_info;
            if (isEmbyMedia)
            {
                return $"{playRelated?.EmbyRelatedInfo?.EmbyUserName}_{playRelated?.EmbyRelatedInfo?.MediaSourceId}_SubtitleTrackSelection";
            }
            else if (isFnosMedia)
            {
                return $"{playRelated?.FnosRelatedInfo?.FnosUserName}_{playRelated?.FnosRelatedInfo?.MediaSourceId}_SubtitleTrackSelection";
            }
            else if (isJellyfinMedia)
            {
                return $"{playRelated?.JellyfinRelatedInfo?.JellyfinUserName}_{playRelated?.JellyfinRelatedInfo?.MediaSourceId}_SubtitleTrackSelection";
            }
            else if (isZspaceMedia)
            {
                return $"{playRelated?.ZspaceRelatedInfo?.ZspaceUserName}_{playRelated?.ZspaceRelatedInfo?.MediaSourceId}_SubtitleTrackSelection";
            }
            // Prefers Base_File_Info.id, then drive file_id, then file_path, so the same file
            // keeps its key while its id is present.
            var id = playRelated?.Base_File_Info?.id ?? drivePathInfo.file_id ?? drivePathInfo.file_path;
            return $"{drivePathInfo.drive_user_id}_{id}_SubtitleTrackSelection";
        }

        /// <summary>
        /// 构建 First Play Key 保存/查询的key值
        /// </summary>
        private string BuildFirstPlayKey(PlayRelatedInfo playRelated, bool isEmbyMedia, bool isFnosMedia, bool isJellyfinMedia, bool isZspaceMedia = false, bool isIsExternal = false)
        {
            // Series keys use TmdbId for server panels and CollectionId otherwise, so every
            // episode of a series shares them. For example, drive user "u1", collection "c9" and
            // an external track give "u1_c9_ExternalSubtitleTrackSelection".
            var drivePathInfo = playRelated.Base_File_Info.drive_path_info;
            if (isEmbyMedia)
            {
                return (isIsExternal == false)
                    ? $"{playRelated?.EmbyRelatedInfo?.EmbyUserName}_{playRelated?.TmdbId}_EmbedSubtitleTrackSelection"
                    : $"{playRelated?.EmbyRelatedInfo?.EmbyUserName}_{playRelated?.TmdbId}_ExternalSubtitleTrackSelection";
            }
            else if (isFnosMedia)
            {
                return (isIsExternal == false)
                    ? $"{playRelated?.FnosRelatedInfo?.FnosUserName}_{playRelated?.TmdbId}_EmbedSubtitleTrackSelection"
                    : $"{playRelated?.FnosRelatedInfo?.FnosUserName}_{playRelated?.TmdbId}_ExternalSubtitleTrackSelection";
            }
            else if (isJellyfinMedia)
            {
                return (isIsExternal == false)
                    ? $"{playRelated?.JellyfinRelatedInfo?.JellyfinUserName}_{playRelated?.TmdbId}_EmbedSubtitleTrackSelection"
                    : $"{playRelated?.JellyfinRelatedInfo?.JellyfinUserName}_{playRelated?.TmdbId}_ExternalSubtitleTrackSelection";
            }
            else if (isZspaceMedia)
            {
                return (isIsExternal == false)
                    ? $"{playRelated?.ZspaceRelatedInfo?.ZspaceUserName}_{playRelated?.TmdbId}_EmbedSubtitleTrackSelection"
                    : $"{playRelated?.ZspaceRelatedInfo?.ZspaceUserName}_{playRelated?.TmdbId}_ExternalSubtitleTrackSelection";
            }
            return (isIsExternal == false)
                ? $"{drivePathInfo.drive_user_id}_{playRelated?.CollectionId}_EmbedSubtitleTrackSelection"
                : $"{drivePathInfo.drive_user_id}_{playRelated?.CollectionId}_ExternalSubtitleTrackSelection";
        }

        /// <summary>
        /// IDisposable实现
        /// </summary>
        public void Dispose()
        {
            // No finalizer is declared here; suppressing one only matters for subclasses.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs once; a call with disposing false does nothing.
            if (!_disposed && disposing)
            {
                // Also raises LoadStateChanged with the uninited state.
                Uninitialize();
                _disposed = true;
            }
        }

        /// <summary>
        /// The task is not inspected, so faults in resolution are never surfaced here.
        /// </summary>
        private void CompleteLoadTracksAsync(Task task)
        {
            // The state change and its event are posted through UIDispatcher so handlers run on
            // the UI thread.
            UIDispatcher.TryEnqueue(() =>
            {
                _loadState = SubtitleTrackLoadState.SubtitleTrackLoadInitedState;
                LoadStateChanged?.Invoke(this, _loadState);
            });
        }

        // === 媒体轨道智能选择相关方法 ===

        // 不选择字幕的轨道索引常量
        private const int NONE_TRACK_INDEX = -1;

        /// <summary>
        /// 根据轨道链接查找对应的轨道
        /// </summary>
        /// <param name="trackLink">轨道链接(格式: "vlcTrackId:language")</param>
        /// <returns>匹配的轨道索引，未找到时返回-1</returns>
        private int FindSubtitleTrackByTrackIDOrName(string trackLink)
        {
            // Compares only the recomputed id and language identifier, ignoring case; the first
            // match wins and -1 means none.
            for (int i = 0; i < _tracks.Count; i++)
            {
                var calculatedLink = MediaTrackService.BuildTrackIdentifier(_tracks[i].Id, _tracks[i].Language);
                if (string.Equals(calculatedLink, trackLink, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 应用轨道选择并记录日志
        /// </summary>
        /// <param name="trackIndex">轨道索引</param>
        /// <param name="reason">选择原因（用于日志记录）</param>
        private void ApplyTrackSelection(int trackIndex, string reason)
        {
            // The event and the log line are queued together, so the log records only selections
            // that were actually dispatched. With a null queue neither happens.
            _dispatcherQueue?.TryEnqueue(() =>
            {
                TrackSelectionRequested?.Invoke(this, new(trackIndex));
                LogService.Log($"应用轨道选择: {trackIndex}, 原因: {reason}");
            });
        }

        /// <summary>
        /// 从当前播放信息中提取不带扩展名的文件名
        /// 例如："溏心风暴·重生(1080p)/溏心风暴·重生第1集(1080p).mkv" ->"溏心风暴·重生第1集(1080p)" 
        /// </summary>
        /// <returns>不带扩展名的文件名，失败时返回null</returns>
        private string? GetIdentifierBasedOnLocalFile(PlayRelatedInfo? playRelated)
        {
            // Any exception from path parsing yields null, which FindExternalTrackByName treats as
            // "no name".
            try
            {
                // 从播放相关信息中获取文件路径
                var filePath = playRelated?.Base_File_Info?.drive_path_info?.file_path;
                // For example, "show/ep01.mkv" gives "ep01".
                if (!string.IsNullOrEmpty(filePath))
                {
                    // 提取简单文件名，去除扩展名
                    return Path.GetFileNameWithoutExtension(filePath);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 通过组合标识符查找内嵌软字幕轨道
        /// </summary>
        /// <param name="identifier">轨道组合标识符 (track.VlcTrackId:track.Language:track.Label)</param>
        /// <returns>匹配的轨道索引，未找到时返回-1</returns>
        private int FindEmbeddedTrackByIdentifier(string identifier)
        {
            // 第一轮：精确匹配内嵌轨道（ID + 语言 + 标题）
            for (int i = 0; i < _tracks.Count; i++)
            {
                // External tracks are skipped in both rounds, so an embedded record can never
                // select an external file.
                if (_tracks[i].IsExternal) continue; // 只匹配内嵌轨道

                // Round one needs id, label and language all equal, ignoring case.
                var trackIdentifier = MediaTrackService.BuildFullEmbeddedIdentifier(_tracks[i].Id, _tracks[i].Label, _tracks[i].Language);
                if (string.Equals(trackIdentifier, identifier, StringComparison.OrdinalIgnoreCase))
                {
                    LogService.Log($"精确匹配到内嵌轨道 -> 轨道索引: {i}");
                    return i;
                }
            }

            // 第二轮：基于标签的模糊匹配
            for (int i = 0; i < _tracks.Count; i++)
            {
                if (_tracks[i].IsExternal) continue; // 只匹配内嵌轨道

                // Round two ignores the id: it matches when the saved identifier equals this
                // track's label-based identifier, or ends with ":" followed by it.
                var labelIdentifier = MediaTrackService.BuildLabelBasedIdentifier(_tracks[i].Label, _tracks[i].Language);
                // An empty label-based identifier is skipped, because every identifier would end
                // with a bare ":".
                if (!string.IsNullOrEmpty(labelIdentifier) &&
                    (string.Equals(labelIdentifier, identifier, StringComparison.OrdinalIgnoreCase) ||
                     identifier.EndsWith(":" + labelIdentifier, StringComparison.OrdinalIgnoreCase)))
                {
                    LogService.Log($"基于标签匹配到内嵌轨道 -> 轨道索引: {i}");
                    return i;
                }
            }

            // No embedded match lets the resolver fall back to the default rules.
            return -1;
        }

        /// <summary>
        /// 获取电视剧记录的外挂字幕和内嵌字幕选择
        /// </summary>
        /// <returns>包含外挂字幕记录和内嵌字幕记录的元组</returns>
        private async Task<(string?, string?)> GetrLastTVEPPlayTrackLinkAsync(PlayRelatedInfo playRelatedInfo, bool isEmbyMedia, bool isFnosMedia, bool isJellyfinMedia, bool isZspaceMedia = false)
        {
            var LocalSettingsService = App.GetService<ILocalSettingsService>();
            // The external and embedded series keys are built from the same inputs and differ only
            // in their suffix.
            var FirstPlayExternalKeystring = BuildFirstPlayKey(playRelatedInfo, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia, true);
            var seriesIdentifier = BuildFirstPlayKey(playRelatedInfo, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia, false);

            // 获取外挂字幕
            var ExternalSubTitleTrackLink = await LocalSettingsService.ReadSettingAsync<string>(FirstPlayExternalKeystring);

            // 获取内置字幕
            var subtitleTrackValue = await LocalSettingsService.ReadSettingAsync<string>(seriesIdentifier);

            // External record first, embedded second, matching the caller's deconstruction.
            return (ExternalSubTitleTrackLink, subtitleTrackValue);
        }

        /// <summary>
        /// 获取最后一次字幕选择的跟踪链接
        /// </summary>
        /// <returns>最后一次字幕选择的跟踪链接</returns>
        private async Task<string?> GetLastPlayTrackLinkAsync(PlayRelatedInfo playRelatedInfo, bool isEmbyMedia, bool isFnosMedia, bool isJellyfinMedia, bool isZspaceMedia = false)
        {
            var LocalSettingsService = App.GetService<ILocalSettingsService>();
            // The same key that SaveSubtitleTrackSelectionAsync writes for this resource.
            var key = BuildSubtitleTrackSelectionKey(playRelatedInfo, isEmbyMedia, isFnosMedia, isJellyfinMedia, isZspaceMedia);
            return await LocalSettingsService.ReadSettingAsync<string>(key);
        }

        /// <summary>
        /// 根据记录的外挂字幕获取外部轨道索引
        /// </summary>
        /// <param name="ExpectedDisplayName">记录的外挂字幕标识</param>
        /// <param name="playRelated">播放相关信息</param>
        /// <returns>外部轨道索引，未找到匹配项时返回-1</returns>
        private int GetExternalTrackIndexByName(string ExpectedDisplayName, PlayRelatedInfo? playRelated)
        {
            // 按轨道标识匹配外挂字幕
            var trackIndex = FindSubtitleTrackByTrackIDOrName(ExpectedDisplayName);
            // An identifier match counts only for an external track; an embedded match falls
            // through to the rules below.
            if (trackIndex >= 0 && _tracks[trackIndex].IsExternal)
            {
                LogService.Log("按轨道标识匹配到外挂字幕");
                return trackIndex;
            }

            // 同名字幕匹配
            var identifierBasedOnLocalFile = GetIdentifierBasedOnLocalFile(playRelated);
            var sameNameIndex = FindExternalTrackByName(identifierBasedOnLocalFile);
            if (sameNameIndex >= 0)
            {
                LogService.Log("按同名规则匹配到外挂字幕");
                return sameNameIndex;
            }

            // 按字幕后缀匹配
            var suffix = MediaTrackService.ExtractSubtitleSuffix(ExpectedDisplayName);
            // The suffix comes from the saved value; an empty suffix skips this rule.
            if (!string.IsNullOrEmpty(suffix))
            {
                var suffixIndex = MediaTrackService.FindSubtitleBySuffix(_tracks, suffix);
                if (suffixIndex >= 0)
                {
                    LogService.Log($"按字幕后缀匹配到外挂字幕: {suffix}");
                    return suffixIndex;
                }
            }

            // 唯一外挂字幕
            var singleIndex = FindSingleExternalSubtitleTrack();
            if (singleIndex >= 0)
            {
                LogService.Log("匹配到唯一外挂字幕");
                return singleIndex;
            }

            return -1;
        }

        /// <summary>
        /// 根据文件名查找同名外部字幕轨道
        /// </summary>
        /// <param name="identifierBasedOnLocalFile">媒体文件名（不含扩展名）</param>
        /// <returns>匹配的轨道索引，未找到时返回-1</returns>
        private int FindExternalTrackByName(string? identifierBasedOnLocalFile)
        {
            // 检查是否有文件名可用于匹配
            if (string.IsNullOrEmpty(identifierBasedOnLocalFile))
            {
                // Without a file name, name matching is impossible, so -1 is returned.
                return -1;
            }

            // “同名”字幕匹配 - 适配本地播放方式
            for (int i = 0; i < _tracks.Count; i++)
            {
                var track = _tracks[i];
                // Only external tracks can be same-name subtitles.
                if (!track.IsExternal)
                {
                    continue;
                }

                // Returns the first external track in sorted order that passes the service's
                // same-name test.
                if (MediaTrackService.IsSameNameSubtitle(track, identifierBasedOnLocalFile))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 智能选择唯一外置字幕（仅当存在单个外置且非 AI 字幕时）
        /// </summary>
        /// <returns>唯一外置字幕的索引，不满足条件时返回 -1</returns>
        private int FindSingleExternalSubtitleTrack()
        {
            // Collects every non-AI external track so the single-track condition can be checked.
            var candidates = new List<int>();
            for (int i = 0; i < _tracks.Count; i++)
            {
                var t = _tracks[i];
                if (t.IsExternal && !MediaTrackService.IsAISubtitle(t))
                {
                    candidates.Add(i);
                }
            }

            // For example, two non-AI externals give -1 even though both qualify, while one
            // external plus one AI external gives the first one's index.
            if (candidates.Count != 1)
            {
                return -1;
            }

            return candidates[0];
        }

        /// <summary>
        /// 按默认规则选择字幕轨道
        /// </summary>
        private void ResolveDefaultTrackSelection()
        {
            try
            {
                // With no tracks, nothing is selected.
                if (_tracks.Count == 0)
                {
                    return;
                }

                // 策略1：同名字幕
                var playRelated = GetCurrentPlayRelatedInfo();
                // Strategies run in a fixed order and the first hit wins, so a same-name external
                // beats a Chinese embedded track.
                var identifierBasedOnLocalFile = GetIdentifierBasedOnLocalFile(playRelated);
                var sameNameExternalTrackIndex = FindExternalTrackByName(identifierBasedOnLocalFile);
                if (sameNameExternalTrackIndex >= 0)
                {
                    ApplyTrackSelection(sameNameExternalTrackIndex, "找到同名外部字幕");
                    return;
                }

                // 策略2：唯一外置字幕
                var singleExternalSubtitleIndex = FindSingleExternalSubtitleTrack();
                if (singleExternalSubtitleIndex >= 0)
                {
                    ApplyTrackSelection(singleExternalSubtitleIndex, "找到外置字幕");
                    return;
                }

                // 策略3：查找中文轨道
                var chineseIndex = FindChineseTrack();
                if (chineseIndex >= 0)
                {
                    ApplyTrackSelection(chineseIndex, "选择中文轨道");
                    return;
                }

                // 策略4：选择第一个外置轨道
                var externalIndex = FindFirstExternalTrack();
                if (externalIndex >= 0)
                {
                    ApplyTrackSelection(externalIndex, "选择外置字幕");
                    return;
                }

                // 策略5：选择默认轨道
                var defaultIndex = FindDefaultTrack();
                if (defaultIndex >= 0)
                {
                    ApplyTrackSelection(defaultIndex, "选择默认字幕");
                    return;
                }

                // 兜底：第一个字幕轨道
                if (_tracks.Count > 0)
                {
                    // Reached only when no embedded track exists and every external track is AI,
                    // because the two rules above return otherwise.
                    ApplyTrackSelection(0, "使用第一个字幕轨道作为默认");
                }
            }
            catch (Exception ex)
            {
                // Logs the failure without raising a selection, so the previous selection stays on
                // screen.
                LogService.Log($"智能推荐轨道失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 查找中文字幕轨道（使用MediaTrackService统一匹配逻辑）
        /// </summary>
        /// <returns>中文字幕轨道索引，未找到返回-1</returns>
        private int FindChineseTrack()
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                var track = _tracks[i];
                // Only embedded tracks are tested; external files are handled by the earlier
                // strategies.
                if (track.IsExternal) continue;

                // 使用MediaTrackService的统一中文字幕匹配逻辑
                if (MediaTrackService.IsChineseLanguage(track.Language))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 查找第一个非AI外置轨道
        /// </summary>
        /// <returns>外置轨道索引，未找到返回-1</returns>
        private int FindFirstExternalTrack()
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                // AI subtitle tracks are skipped here, just as in the single-external rule.
                if (_tracks[i].IsExternal && !MediaTrackService.IsAISubtitle(_tracks[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 查找默认轨道
        /// </summary>
        /// <returns>默认轨道索引，未找到返回-1</returns>
        private int FindDefaultTrack()
        {
            // 优先查找标记为默认的内置轨道
            for (int i = 0; i < _tracks.Count; i++)
            {
                var track = _tracks[i];
                // The first embedded track flagged as default wins.
                if (!track.IsExternal && track.DefaultSelect)
                {
                    return i;
                }
            }

            // 其次选择第一个内置轨道
            for (int i = 0; i < _tracks.Count; i++)
            {
                // If none is flagged, the first embedded track in sorted order is used.
                var track = _tracks[i];
                if (!track.IsExternal)
                {
                    return i;
                }
            }

            return -1;
        }

    }

    /// <summary>
    /// 字幕轨道选择事件参数
    /// </summary>
    public class SubtitleTrackSelectionEventArgs(int selectedIndex) : EventArgs
    {
        /// <summary>
        /// An index into SubtitleTrackManager.Tracks, or -1 for no subtitle.
        /// </summary>
        public int SelectedIndex { get; } = selectedIndex;
    }
}
