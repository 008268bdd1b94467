/*
 * Holds the audio tracks of the current video, restores a remembered track choice from local
 * settings and asks listeners, through TrackSelectionRequested, to select a track by its position
 * in the list. ReplaceTracks is the entry point. It rebuilds the list from native track info,
 * sorts it by network config, then starts an asynchronous restore that reads a per-file or
 * per-collection setting and matches it against each track's identifier, falling back to a default
 * request. Selection requests and the final load-state change are posted to dispatcher queues, so
 * handlers run there and not on the thread pool. Uninitialize and Dispose empty the list and
 * report the uninitialised state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.Windows.System;
using Windows.Storage.Streams;
using Windows.Storage;
using Windows.Media.Playback;
using Windows.UI;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Dispatching;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.Contracts.Services;
using Evtavo.Playback;
using Evtavo.Enums;
using App.Callbacks;
using Resources;

namespace Evtavo.Controls.Managers
{
    /// <summary>
    /// 音频轨道管理器，负责音频轨道的选择、加载和管理
    /// </summary>
    public class AudioTrackManager : IDisposable
    {
        /// <summary>
        /// Sorting and lookup by VLC id go through this service, so every index sent in a selection
        /// request refers to the order it leaves _tracks in.
        /// </summary>
        private readonly MediaTrackService _trackService;
        /// <summary>
        /// Captured from the constructing thread. If that thread has no dispatcher queue this is
        /// null, and every ?.TryEnqueue below does nothing, so no selection request is raised.
        /// </summary>
        private readonly DispatcherQueue _dispatcherQueue;

        /// <summary>
        /// 当前视频的音频轨道列表
        /// </summary>
        private readonly List<MediaAudioTrack> _tracks;

        /// <summary>
        /// 当前加载状态
        /// </summary>
        private AudioTrackLoadState _loadState = AudioTrackLoadState.AudioTrackLoadUninitedState;

        /// <summary>
        /// 音频轨道加载状态变化事件
        /// </summary>
        public event EventHandler<AudioTrackLoadState>? LoadStateChanged;


        /// <summary>
        /// 音频轨道列表更新事件
        /// </summary>
        public event EventHandler? TracksUpdated;


        /// <summary>
        /// 音频轨道选择请求事件（需要调用VLC播放器）
        /// </summary>
        public event EventHandler<AudioTrackSelectionEventArgs>? TrackSelectionRequested;

        /// <summary>
        /// 当前可用的音频轨道列表
        /// </summary>
        public IReadOnlyList<MediaAudioTrack> Tracks => _tracks.AsReadOnly();

        /// <summary>
        /// 当前加载状态
        /// </summary>
        public AudioTrackLoadState LoadState => _loadState;

        /// <summary>
        /// Id passed to ReplaceTracks; a negative value, including the initial -1, makes
        /// SyncWithVlcCurrentTrack return early.
        /// </summary>
        private int _vlcTrackId = -1;

        public AudioTrackManager(MediaTrackService trackService)
        {
            _trackService = trackService;
            _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
            _tracks = new List<MediaAudioTrack>();
            _loadState = AudioTrackLoadState.AudioTrackLoadUninitedState;
        }

        /// <summary>
        /// Drops the old list before building the new one. TracksUpdated fires twice per call, here
        /// and again from the sort in InitializeTrackSelection, and the restore starts only after
        /// both.
        /// </summary>
        internal void ReplaceTracks(IReadOnlyList<NativeTrackInfo> tracks, int vlcTrackId)
        {
            _tracks.Clear();
            _vlcTrackId = vlcTrackId;
            foreach (var item in tracks)
            {
                _tracks.Add(new MediaAudioTrack(MediaTrack.FromSourceTrack(item)));
            }

            TracksUpdated?.Invoke(this, EventArgs.Empty);
            InitializeTrackSelection();
        }

        /// <summary>
        /// Always raises LoadStateChanged, even when already uninitialised; subscribers are kept,
        /// and TracksUpdated is not raised for the emptied list.
        /// </summary>
        public void Uninitialize()
        {
            _tracks.Clear();
            _vlcTrackId = -1;
            _loadState = AudioTrackLoadState.AudioTrackLoadUninitedState;
            LoadStateChanged?.Invoke(this, _loadState);
        }

        /// <summary>
        /// Reorders _tracks in place, so any index a listener held before this event may now point
        /// at a different track.
        /// </summary>
        public void SortTracksByNetworkConfig()
        {
            _trackService.SortAudioTracksByNetConfig(_tracks);
            TracksUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Looks in the current, sorted list; callers treat a negative result as not found.
        /// </summary>
        public int FindTrackIndexByVlcId(int vlcId)
        {
            return _trackService.FindTrackIndexByVlcId(_tracks, vlcId);
        }

        /// <summary>
        /// 排序轨道后恢复记忆的音频轨道选择
        /// </summary>
        private void InitializeTrackSelection()
        {
            // Sorting must come first because the restore sends positions in the sorted list.
            SortTracksByNetworkConfig();

            // The restore runs synchronously until its first await. The continuation runs on a
            // thread-pool thread whatever the task's outcome, so the state is marked loaded even
            // when no track was chosen.
            _ = RestoreSelectedTrackAsync().ContinueWith(OnTrackSelectionCompleted, global::System.Threading.Tasks.TaskScheduler.Default);
        }

        private async Task SelectDefaultTrackAsync()
        {
            // Task.Run only moves the enqueue onto the thread pool; the default request itself
            // still runs on the dispatcher queue.
            await Task.Run(EnqueueDefaultTrackSelection);
        }

        /// <summary>
        /// 同步LibVLC的当前音频轨道状态
        /// </summary>
        public void SyncWithVlcCurrentTrack()
        {
            if (_vlcTrackId < 0)
                return;

            var audioTrackIndex = FindTrackIndexByVlcId(_vlcTrackId);
            if (audioTrackIndex >= 0)
            {
                // Posted to the captured queue so handlers run on that queue's thread.
                _dispatcherQueue?.TryEnqueue(() => TrackSelectionRequested?.Invoke(this, new AudioTrackSelectionEventArgs(audioTrackIndex)));
            }
        }

        private async Task RestoreSelectedTrackAsync()
        {
            try
            {
                // With no tracks it returns without any selection request, yet the continuation
                // still marks the state loaded.
                if (_tracks.Count == 0)
                    return;

                var playRelatedInfo = GetPlayRelatedInfo();
                // Without drive path info the whole lookup is skipped and the default request is
                // made below.
                if (playRelatedInfo?.Base_File_Info?.drive_path_info != null)
                {
                    bool isEmbyResource = false;
                    bool isFnosResource = false;
                    bool isJellyfinResource = false;
                    bool isZspaceResource = false;
                    var drivePathInfo = playRelatedInfo?.Base_File_Info?.drive_path_info;
                    var settingsService = App.GetService<Evtavo.Contracts.Services.ILocalSettingsService>();
                    var matchTrackId = string.Empty;
                    // Four drive types are compared case-insensitively with pooled strings. Each
                    // one keys on that server's user name and media source id, and sets a flag
                    // that later picks the matching collection key.
                    if (string.Equals(drivePathInfo?.drive_type, StringPool.SV(), StringComparison.OrdinalIgnoreCase))
                    {
                        string jfKey = $"{playRelatedInfo?.EmbyRelatedInfo?.EmbyUserName}{StringPool.tX()}{playRelatedInfo?.EmbyRelatedInfo?.MediaSourceId}{StringPool.Yx()}";
                        matchTrackId = await settingsService.ReadSettingAsync<string>(jfKey);
                        isEmbyResource = true;
                    }
                    else if (string.Equals(drivePathInfo?.drive_type, StringPool.SW(), StringComparison.OrdinalIgnoreCase))
                    {
                        string jfKey = $"{playRelatedInfo?.FnosRelatedInfo?.FnosUserName}{StringPool.tX()}{playRelatedInfo?.FnosRelatedInfo?.MediaSourceId}{StringPool.Yx()}";
                        matchTrackId = await settingsService.ReadSettingAsync<string>(jfKey);
                        isFnosResource = true;
                    }
                    else if (string.Equals(drivePathInfo?.drive_type, StringPool.Sv(), StringComparison.OrdinalIgnoreCase))
                    {
                        string jfKey = $"{playRelatedInfo?.JellyfinRelatedInfo?.JellyfinUserName}{StringPool.tX()}{playRelatedInfo?.JellyfinRelatedInfo?.MediaSourceId}{StringPool.Yx()}";
                        matchTrackId = await settingsService.ReadSettingAsync<string>(jfKey);
                        isJellyfinResource = true;
                    }
                    else if (string.Equals(drivePathInfo?.drive_type, StringPool.Sw(), StringComparison.OrdinalIgnoreCase))
                    {
                        string jfKey = $"{playRelatedInfo?.ZspaceRelatedInfo?.ZspaceUserName}{StringPool.tX()}{playRelatedInfo?.ZspaceRelatedInfo?.MediaSourceId}{StringPool.Yx()}";
                        matchTrackId = await settingsService.ReadSettingAsync<string>(jfKey);
                        isZspaceResource = true;
                    }
                    else
                    {
                        // Other drives key on the drive user id plus a file identity: the base
                        // file id, else the drive's file_id, else its file_path. For example, with
                        // both ids null and file_path "/a.mkv", the key is drive_user_id,
                        // separator, "/a.mkv", suffix.
                        var file_id = playRelatedInfo?.Base_File_Info?.id;
                        if (file_id == null)
                        {
                            file_id = drivePathInfo.file_id ?? drivePathInfo.file_path;
                        }
                        string key = $"{drivePathInfo.drive_user_id}{StringPool.tX()}{file_id}{StringPool.Yx()}";
                        matchTrackId = await settingsService.ReadSettingAsync<string>(key);
                    }
                    //强行检测合集记忆
                    if (string.IsNullOrEmpty(matchTrackId) && MediaTrackService.IsTVEpisode(playRelatedInfo) && !string.IsNullOrEmpty(playRelatedInfo?.CollectionId))
                    {
                        // Used only when no per-file choice exists for a TV episode with a
                        // collection id. The four flagged types key on user name and TmdbId; other
                        // drives key on drive user id and CollectionId. Both use a suffix
                        // different from the per-file key.
                        string collectionKey = isEmbyResource ? $"{playRelatedInfo?.EmbyRelatedInfo?.EmbyUserName}{StringPool.tX()}{playRelatedInfo?.TmdbId}{StringPool.YY()}"
                                                              : isFnosResource ? $"{playRelatedInfo?.FnosRelatedInfo?.FnosUserName}{StringPool.tX()}{playRelatedInfo?.TmdbId}{StringPool.YY()}"
                                                              : isJellyfinResource ? $"{playRelatedInfo?.JellyfinRelatedInfo?.JellyfinUserName}{StringPool.tX()}{playRelatedInfo?.TmdbId}{StringPool.YY()}"
                                                              : isZspaceResource ? $"{playRelatedInfo?.ZspaceRelatedInfo?.ZspaceUserName}{StringPool.tX()}{playRelatedInfo?.TmdbId}{StringPool.YY()}"
                                                              : $"{drivePathInfo.drive_user_id}{StringPool.tX()}{playRelatedInfo?.CollectionId}{StringPool.YY()}";
                        matchTrackId = await settingsService.ReadSettingAsync<string>(collectionKey);
                    }

                    // A missing or empty value from both lookups leads straight to the default
                    // request.
                    if (string.IsNullOrEmpty(matchTrackId))
                    {
                        await SelectDefaultTrackAsync();
                        return;
                    }

                    // Identifiers are built from id and language and compared case-insensitively;
                    // the first match wins.
                    for (int i = 0; i < _tracks.Count; i++)
                    {
                        var trackId = MediaTrackService.BuildTrackIdentifier(_tracks[i].Id, _tracks[i].Language);
                        if (string.Equals(trackId, matchTrackId, StringComparison.OrdinalIgnoreCase))
                        {
                            // The loop variable i is captured, but the method returns right after
                            // enqueueing, so the handler still sees the matching index.
                            _dispatcherQueue?.TryEnqueue(() =>
                            {
                                TrackSelectionRequested?.Invoke(this, new AudioTrackSelectionEventArgs(i));
                                LogService.Log($"{StringPool.aGH()}{matchTrackId}{StringPool.aGh()}{i}", StringPool.aGI(), StringPool.tl(), 217);
                            });
                            return;
                        }
                    }
                }
                // Reached when there is no drive path info or when a remembered id matches no
                // track.
                await SelectDefaultTrackAsync();
            }
            catch (Exception e)
            {
                // Any exception in the lookup is logged and still ends in the default request.
                LogService.Log(StringPool.aGi() + e.Message, StringPool.aGI(), StringPool.tl(), 228);
                await SelectDefaultTrackAsync();
            }
        }

        /// <summary>
        /// 默认选择第一个音频轨道
        /// </summary>
        private void EnqueueDefaultTrackSelection()
        {
            _dispatcherQueue?.TryEnqueue(new DispatcherQueueHandler(SelectDefaultTrack));
        }

        private void SelectDefaultTrack()
        {
            // Sends the fixed value -2 instead of a list position and leaves its handling to
            // subscribers.
            TrackSelectionRequested?.Invoke(this, new AudioTrackSelectionEventArgs(-2));
            LogService.Log(StringPool.tk(), StringPool.tL(), StringPool.tl(), 104);
            
        }

        private Evtavo.Helpers.PlayRelatedInfo? GetPlayRelatedInfo()
        {
            try
            {
                // Synchronous send on the default weak-reference messenger; any exception from the
                // send or from reading Response becomes null.
                var response = CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Send(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, new Evtavo.Messages.CurrentPlayRelatedInfoRequestMessage());
                return response.Response;
            }
            catch
            {
                return null;
            }
        }

        private bool _disposed = false;

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path does work, and only once; later calls, or calls with false,
            // do nothing.
            if (!_disposed && disposing)
            {
                // 调用Uninitialize方法清理资源和发送状态变更事件
                Uninitialize();

                _disposed = true;
            }
        }

        private void OnTrackSelectionCompleted(Task task)
        {
            // Runs on a thread-pool thread, ignores the task's outcome and hops to the UI
            // dispatcher so LoadStateChanged is raised there.
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(MarkLoaded));
        }

        private void MarkLoaded()
        {
            // Set only here, after the restore attempt has finished, whatever its outcome.
            _loadState = AudioTrackLoadState.AudioTrackLoadInitedState;
            LoadStateChanged?.Invoke(this, _loadState);
        }
    
    }

    /// <summary>
    /// 音频轨道选择事件参数
    /// </summary>
    public class AudioTrackSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// Position in the manager's sorted track list, or -2 from the default request.
        /// </summary>
        public int SelectedIndex => _selectedIndex;

        /// <summary>
        /// 初始化音频轨道选择事件参数
        /// </summary>
        public AudioTrackSelectionEventArgs(int selectedIndex)
        {
            _selectedIndex = selectedIndex;
        }

        private readonly int _selectedIndex;
    }
}
