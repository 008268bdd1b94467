/*
 * Keeps a selectable list of audio tracks that mirrors the track list held by an
 * AudioTrackManager. Track updates and network-based sorting go to the manager first, and then the
 * local collection is rebuilt from it. Events raised by the manager keep the list in step: they
 * trigger a rebuild, change the selection, or broadcast an UpdateAudioTrackMessage once loading
 * finishes. Sorting by quality or language reorders only the local copy, so the next rebuild from
 * the manager restores the manager's order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Callbacks;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Controls.Managers;
using Evtavo.Enums;
using Evtavo.Messages;
using Evtavo.Services;

namespace Evtavo.Playback
{
    /// <summary>
    /// 媒体音频轨道列表管理类 - 重构后使用 AudioTrackManager
    /// </summary>
    public sealed class MediaAudioTrackList : SingleSelectMediaTrackList<MediaAudioTrack>, IDisposable
    {
        /// <summary>
        /// Holds the authoritative track list. The base collection is only a copy of it, rebuilt by
        /// SyncFromManager.
        /// </summary>
        private readonly AudioTrackManager audioTrackManager;
        private readonly MediaTrackService _mediaTrackService;
        private bool disposed = false;

        /// <summary>
        /// 音轨加载状态
        /// </summary>
        public AudioTrackLoadState LoadState => audioTrackManager.LoadState;

        /// <summary>
        /// 音频轨道只读列表
        /// </summary>
        public IReadOnlyList<MediaAudioTrack> AudioTracks => audioTrackManager.Tracks;

        /// <summary>
        /// 初始化一个新的音频轨道列表类型。
        /// </summary>
        public MediaAudioTrackList()
        {
            // 使用 GetService 替代直接实例化
            _mediaTrackService = App.GetService<MediaTrackService>();
            
            // 初始化 AudioTrackManager
            audioTrackManager = new AudioTrackManager(_mediaTrackService);
            
            // 订阅管理器事件
            SubscribeToAudioTrackManager();
            
            // 初始同步数据
            SyncFromManager();
            
            disposed = false;
        }

        /// <summary>
        /// 订阅 AudioTrackManager 事件
        /// </summary>
        private void SubscribeToAudioTrackManager()
        {
            // Dispose(bool) removes each of these handlers again before it disposes the manager.
            audioTrackManager.LoadStateChanged += OnLoadStateChanged;
            audioTrackManager.TracksUpdated += OnTracksUpdated;
            audioTrackManager.TrackSelectionRequested += OnTrackSelectionRequested;
        }

        /// <summary>
        /// 加载音频轨道
        /// </summary>
        internal void ApplyTrackUpdate(IReadOnlyList<NativeTrackInfo> tracks, int selectedTrackId)
        {
            // The explicit resync copies the new tracks into this collection even if the manager
            // raises no TracksUpdated event.
            audioTrackManager.ReplaceTracks(tracks, selectedTrackId);
            SyncFromManager();
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void Refresh()
        {
            SyncFromManager();
        }

        /// <summary>
        /// 反初始化方法
        /// </summary>
        public void Uninit()
        {
            Dispose();
        }

        /// <summary>
        /// 获取音轨加载状态
        /// </summary>
        public AudioTrackLoadState GetAudioTrack_LoadState()
        {
            return LoadState;
        }

        /// <summary>
        /// 按网络情况排序音频轨道列表
        /// </summary>
        public void SortAudioTrackListByNetConfig()
        {
            audioTrackManager.SortTracksByNetworkConfig();
            SyncFromManager();
        }

        /// <summary>
        /// 查找音轨
        /// </summary>
        public int FindTrackByVlcId(int vlcId)
        {
            // The index comes from the manager's order, which can differ from this collection's
            // order after SortByQuality or SortByLanguage.
            return audioTrackManager.FindTrackIndexByVlcId(vlcId);
        }

        /// <summary>
        /// 获取当前选中音轨的 VLC ID
        /// </summary>
        public int GetSelectedVlcId()
        {
            // Returns -1 when no track is selected.
            return SelectedTrack?.AudioTrackId ?? -1;
        }

        /// <summary>
        /// 获取音轨详细信息
        /// </summary>
        public string GetTrackDetailedInfo(int index)
        {
            // An index outside the collection returns an empty string; for example, index 3 with
            // Count 3 is rejected.
            if (index >= 0 && index < Count)
            {
                return this[index].GetDetailedInfo();
            }
            return string.Empty;
        }

        /// <summary>
        /// 按质量排序
        /// </summary>
        public void SortByQuality()
        {
            // OrderByDescending is stable, so tracks with equal scores keep their order; for
            // example, scores 5, 9, 5 become 9, then the first 5, then the second 5.
            var sortedTracks = AudioTracks.OrderByDescending(t => t.QualityScore).ToList();
            SyncFromSortedList(sortedTracks);
        }

        /// <summary>
        /// 按语言排序
        /// </summary>
        public void SortByLanguage()
        {
            // Like the quality sort, this reorders only the local collection and leaves the
            // manager's list unchanged.
            var sortedTracks = AudioTracks.OrderBy(t => t.Language).ToList();
            SyncFromSortedList(sortedTracks);
        }

        /// <summary>
        /// 从管理器同步数据到集合
        /// </summary>
        private void SyncFromManager()
        {
            // Clearing before copying rebuilds the whole collection, so any local sort order is
            // discarded.
            Clear();
            foreach (var track in audioTrackManager.Tracks)
            {
                Add(track);
            }
        }

        /// <summary>
        /// 从排序后的列表同步数据
        /// </summary>
        private void SyncFromSortedList(IList<MediaAudioTrack> sortedTracks)
        {
            Clear();
            foreach (var track in sortedTracks)
            {
                Add(track);
            }
        }

        /// <summary>
        /// 加载状态变化事件处理
        /// </summary>
        private void OnLoadStateChanged(object? sender, AudioTrackLoadState e)
        {
            // Only the loaded state is broadcast. Other state changes are seen only through
            // LoadState.
            if (e == AudioTrackLoadState.AudioTrackLoadInitedState)
            {
                WeakReferenceMessenger.Default.Send(new UpdateAudioTrackMessage());
            }
        }

        /// <summary>
        /// 音轨列表更新事件处理
        /// </summary>
        private void OnTracksUpdated(object? sender, EventArgs e)
        {
            SyncFromManager();
        }

        /// <summary>
        /// 音轨选择请求事件处理
        /// </summary>
        private void OnTrackSelectionRequested(object? sender, AudioTrackSelectionEventArgs e)
        {
            // A valid index selects that track, -1 clears the selection, and -2 asks the manager
            // to sync with VLC's current track. Any other value is ignored; for example, an index
            // equal to Count changes nothing.
            if (e.SelectedIndex >= 0 && e.SelectedIndex < this.Count)
            {
                SelectedIndex = e.SelectedIndex;
            }
            else if (e.SelectedIndex == -1)
            {
                SelectedIndex = -1;
            }
            else if (e.SelectedIndex == -2)
            {
                // 特殊情况：需要同步VLC当前选择
                audioTrackManager.SyncWithVlcCurrentTrack();
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped because the cleanup has already run.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag turns repeated Dispose or Uninit calls into no-ops. When called
            // with disposing set to false, the method does nothing.
            if (!disposed && disposing)
            {
                if (audioTrackManager != null)
                {
                    audioTrackManager.LoadStateChanged -= OnLoadStateChanged;
                    audioTrackManager.TracksUpdated -= OnTracksUpdated;
                    audioTrackManager.TrackSelectionRequested -= OnTrackSelectionRequested;
                    audioTrackManager.Dispose();
                }
                disposed = true;
            }
        }

        /// <summary>
        /// This only calls Dispose(false), which performs no cleanup.
        /// </summary>
        ~MediaAudioTrackList()
        {
            Dispose(false);
        }
    }
}
