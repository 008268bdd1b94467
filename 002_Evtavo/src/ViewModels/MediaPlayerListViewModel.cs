/*
 * Keeps an ordered playlist of media view models and drives one external player through it,
 * reacting to messenger messages, player events and system media transport buttons. Messages fill
 * or clear the queue, hand over a player instance, or ask for playback; a play request that
 * arrives while no player is held is parked and replayed when a player message arrives. PlaySingle
 * is the central path: it logs details, rebuilds empty or failed items, then sets CurrentItem,
 * whose changing hook saves the old position and hands the new playback item to the player, and
 * finally starts playback on a pool thread. Collection and current-item changes recompute
 * CurrentIndex and the next/previous command state, which is mirrored onto the transport buttons.
 * Player errors lead to rate-limited reconnect attempts that tear down and re-request the player
 * through messages.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Factories;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Models;
using Evtavo.Playback;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Windows.Media;
using Windows.Media.Playback;

namespace Evtavo.ViewModels;

public sealed partial class MediaPlayerListViewModel : ObservableRecipient, IDisposable,
    IRecipient<PlayVLCMediaMessage>,
    IRecipient<VLCMediaPlayerChangedMessage>,
    IRecipient<ClearPlaylistQueueMessage>,
    IRecipient<SetPlaylistQueueMessage>,
    IRecipient<PlaylistQueueRequestMessage>
{
    /// <summary>
    /// New random id per instance, written to the log at construction so instances can be told
    /// apart.
    /// </summary>
    public Guid ClassUniqueId { get; private set; }
    /// <summary>
    /// Order of this collection is what Next and Previous walk; every change runs
    /// ItemsOnCollectionChanged.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<MediaViewModel> Items { get; }

    /// <summary>
    /// Written only by the collection-changed handler, as Items.Count == 0.
    /// </summary>
    [ObservableProperty] private bool _isPlayListEmpty = true;
    /// <summary>
    /// Index of CurrentItem in Items, or -1 when there is none or it is no longer in the list;
    /// CanNext and CanPrevious depend on it.
    /// </summary>
    [ObservableProperty] private int _currentIndex = -1;
    /// <summary>
    /// Changing the current item re-raises CanExecuteChanged on both commands, whose handlers then
    /// refresh the transport buttons.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(NextCommand))] [NotifyCanExecuteChangedFor(nameof(PreviousCommand))]
    private MediaViewModel? _currentItem;

    private readonly ISystemMediaTransportControlsService _mTransportControlsService;
    private readonly MediaViewModelFactory _mMediaViewModelFactory;
    /// <summary>
    /// Queue of the constructing thread; the event and message handlers post their work to it, and
    /// if it is null that work is silently dropped.
    /// </summary>
    private readonly DispatcherQueue? _dispatcherQueue;
    /// <summary>
    /// Player currently bound; replaced or set to null by VLCMediaPlayerChangedMessage.
    /// </summary>
    private IMediaPlayer? _mMediaPlayer;
    /// <summary>
    /// Value of the last play request received while no player was set, either a MediaViewModel or
    /// a Uri as PlaySingleMedia accepts; a later request overwrites it.
    /// </summary>
    private object? _nextPendingMediaViewModelInfo;
    /// <summary>
    /// Reconnect attempts made within the current error window.
    /// </summary>
    private int _consecutiveErrors;
    private DateTime _lastErrorTime = DateTime.MinValue;
    private bool _mIsDisposed;

    /// <summary>
    /// With 3 and 30: errors at 0 s, 10 s and 20 s each retry; a fourth at 25 s finds the count at
    /// 3 and marks the item failed; an error at 60 s (40 s after the last) resets the count and
    /// retries again.
    /// </summary>
    private const int MaxConsecutiveErrors = 3;
    private const int ErrorResetTimeSeconds = 30;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="transportControlsService">传输控制服务</param>
    /// <param name="mediaFactory">媒体工厂</param>
    public MediaPlayerListViewModel(ISystemMediaTransportControlsService transportControlsService,
        MediaViewModelFactory mediaFactory)
    {
        _mTransportControlsService = transportControlsService ?? throw new ArgumentNullException(nameof(transportControlsService));
        _mMediaViewModelFactory = mediaFactory ?? throw new ArgumentNullException(nameof(mediaFactory));
        // Captured here, so construction must run on the thread that owns Items and the bound UI.
        _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
        Items = [];
        // Subscribed before anything is added so IsPlayListEmpty and CurrentIndex follow every
        // change.
        Items.CollectionChanged += ItemsOnCollectionChanged;
        // NextCommand and PreviousCommand are generated from the RelayCommand attributes, so they
        // exist before this call.
        RegisterTransportControlEvents();
        // Registers every IRecipient interface with the messenger; messages sent before this point
        // are not received.
        IsActive = true;
        ClassUniqueId = Guid.NewGuid();
        LogService.Log($"[{this}] [{ClassUniqueId}]");
    }

    /// <summary>
    /// 注册系统媒体传输控制按钮及命令可用状态事件
    /// </summary>
    private void RegisterTransportControlEvents()
    {
        _mTransportControlsService.TransportControls.ButtonPressed += SystemMediaTransportControls_ButtonPressed;
        NextCommand.CanExecuteChanged += NextCommand_CanExecuteChanged;
        PreviousCommand.CanExecuteChanged += PreviousCommand_CanExecuteChanged;
    }

    private void SystemMediaTransportControls_ButtonPressed(SystemMediaTransportControls sender,
        SystemMediaTransportControlsButtonPressedEventArgs args)
    {
        // Next and Previous run on the dispatcher because they read and change Items and
        // CurrentItem; other buttons are ignored.
        _dispatcherQueue?.TryEnqueue(async () =>
        {
            switch (args.Button)
            {
                case SystemMediaTransportControlsButton.Next:
                    await Next();
                    break;
                case SystemMediaTransportControlsButton.Previous:
                    await Previous();
                    break;
                default:
                    break;
            }
        });
    }
    /// <summary>
    /// Raised whenever NotifyCanExecuteChanged runs, keeping the system Next button in step with
    /// CanNext.
    /// </summary>
    private void NextCommand_CanExecuteChanged(object? sender, EventArgs e)
    {
        SetNextTransportControlButtonStatus();
    }
    private void PreviousCommand_CanExecuteChanged(object? sender, EventArgs e)
    {
        SetPreviousTransportControlButtonStatus();
    }

    /// <summary>
    /// Handlers are moved from the old player to the new one so a replaced player no longer drives
    /// this list; a parked request is replayed once and cleared only after its playback call
    /// returns.
    /// </summary>
    public async void Receive(VLCMediaPlayerChangedMessage message)
    {
        if (_mMediaPlayer != null)
        {
            _mMediaPlayer.OnMediaEncounteredError -= OnPlayerVlcEncounteredError;
            _mMediaPlayer.OnMediaEnded -= Player_OnMediaEnded;
            _mMediaPlayer.OnMediaPlaybackStateChanged -= Player_OnMediaPlaybackStateChanged;
        }

        _mMediaPlayer = message.Value;
        if (_mMediaPlayer != null)
        {
            _mMediaPlayer.OnMediaEncounteredError += OnPlayerVlcEncounteredError;
            _mMediaPlayer.OnMediaEnded += Player_OnMediaEnded;
            _mMediaPlayer.OnMediaPlaybackStateChanged += Player_OnMediaPlaybackStateChanged;
            if (_nextPendingMediaViewModelInfo != null)
            {
                await PlaySingleMedia(_nextPendingMediaViewModelInfo);
                _nextPendingMediaViewModelInfo = null;
            }
        }
    }

    /// <summary>
    /// Appends on the dispatcher without removing existing items, so a set without a prior clear
    /// extends the queue.
    /// </summary>
    public void Receive(SetPlaylistQueueMessage message)
    {
        _dispatcherQueue?.TryEnqueue(() =>
        {
            // 获取到全部的队列后创建新的菜单项
            foreach (var entries in message.Value)
            {
                Items.Add(entries);
            }
        });
    }

    public void Receive(ClearPlaylistQueueMessage message)
    {
        // Runs ClearList on the dispatcher, which cleans each item before emptying the list.
        _dispatcherQueue?.TryEnqueue(ClearList);
    }

    /// <summary>
    /// Three routes: with no player the value is parked; a MediaViewModel is played within the
    /// current list; any other value clears the list and goes through PlaySingleMedia, so an
    /// unrecognized type ends with an empty list and nothing playing.
    /// </summary>
    public async void Receive(PlayVLCMediaMessage message)
    {
        if (_mMediaPlayer == null)
        {
            _nextPendingMediaViewModelInfo = message.Value;
            return;
        }
        if (message.Value is MediaViewModel mediaViewModel)
        {
            await PlaySingle(mediaViewModel);
            return;
        }

        // 清空当前菜单集合
        ClearList();

        await PlaySingleMedia(message.Value);
    }

    public void Receive(PlaylistQueueRequestMessage message)
    {
        message.Reply(new PlaylistQueueInfo(Items, CurrentItem));
    }


    /// <summary>
    /// 处理 VLC 播放器遇到错误时的情况
    /// </summary>
    private void OnPlayerVlcEncounteredError(IMediaPlayer sender, EventArgs e)
    {
        // With no current item only a stream-error toast is shown; otherwise the item is stopped
        // and either retried or, past the limit, left marked as failed.
        _dispatcherQueue?.TryEnqueue(async void () =>
        {
            if (CurrentItem == null)
            {
                Messenger.Send(new UpdateToastMessage(ToastConstants.MediaPlaybackStreamError, 100, true));
                return;
            }

            CurrentItem.IsPlaying = false;

            // 速率限制检查
            var now = DateTime.UtcNow;
            var timeSinceLastError = now - _lastErrorTime;
            
            // A quiet gap longer than 30 s since the last counted error starts a fresh window.
            if (timeSinceLastError.TotalSeconds > ErrorResetTimeSeconds)
            {
                _consecutiveErrors = 0; // 重置计数
            }

            // The limit is checked before counting, so three retries happen per window and the
            // fourth error stops retrying.
            if (_consecutiveErrors >= MaxConsecutiveErrors)
            {
                CurrentItem.IsEncounterFatalError = true;

                Messenger.Send(new UpdateToastMessage(ToastConstants.MediaPlaybackStreamFailure, 100, true));
                return;
            }

            // 保存当前播放位置
            if (sender != null && sender.Position > TimeSpan.Zero)
            {
                CurrentItem.SeekToPosition = sender.Position;
            }

            _consecutiveErrors++;
            _lastErrorTime = now;

            // 通知用户正在尝试重新连接
            Messenger.Send(new UpdateToastMessage(ToastConstants.MediaPlaybackStreamReconnecting, 100, true));

            // 恢复会话
            CurrentItem.IsEncounterFatalError = true; // 标记为致命错误
            // The flag sends PlaySingle through its rebuild and reinitialize branches instead of
            // replaying the same playback item.
            await PlaySingle(CurrentItem);
        });
    }

    /// <summary>
    /// 处理播放结束时触发播放下一个视频
    /// </summary>
    private void Player_OnMediaEnded(IMediaPlayer sender, object args)
    {
        _dispatcherQueue?.TryEnqueue(async () =>
        {
            // Without a known duration the end cannot be judged, so nothing happens.
            if (sender == null || sender.NaturalDuration.TotalSeconds <= 0)
            {
                return;
            }

            var currentPosition = sender.Position;
            var duration = sender.NaturalDuration;

            // 如果剩余时长超过 30 秒，且进度小于 90%，视为意外中断
            var timeRemaining = duration - currentPosition;
            // Example: a 60-minute item ending at 20:00 leaves 40 minutes, more than 30 s, and 20
            // is under 54 minutes, so it is handled as an error and retried; ending at 59:45
            // leaves 15 s and counts as a normal end.
            if (timeRemaining > TimeSpan.FromSeconds(30) && 
                currentPosition.TotalSeconds < duration.TotalSeconds * 0.9 &&
                CurrentItem != null) // 确保不是用户主动关闭
            {
                OnPlayerVlcEncounteredError(sender, EventArgs.Empty);
                return;
            }

            // 正常结束
            if (Items.Count > 1 && CanNext())
            {
                await Next();
            }
        });
    }

    /// <summary>
    /// 处理 VLC 播放器状态切换
    /// </summary>
    private void Player_OnMediaPlaybackStateChanged(IMediaPlayer sender, object args)
    {
        _dispatcherQueue?.TryEnqueue(() =>
        {
            if (CurrentItem != null)
            {
                // Any state other than Playing clears the item's playing flag.
                var isPlaying = sender.PlaybackState == MediaPlaybackState.Playing;
                CurrentItem.IsPlaying = isPlaying;
            }
        });
    }

    /// <summary>
    /// 播放列表中的下一项
    /// </summary>
    /// <returns>异步任务</returns>
    [RelayCommand(CanExecute = nameof(CanNext))]
    private async Task Next()
    {
        // Checked again because the transport button handler calls this method directly, not
        // through the command.
        if (CanNext())
        {
            // 保存当前播放进度
            if (CurrentItem != null && _mMediaPlayer != null)
            {
                // Saved so that coming back to this item resumes where it stopped.
                CurrentItem.SeekToPosition = _mMediaPlayer.Position;
            }

            var item = Items[CurrentIndex + 1];
            NtHelper.LogFromPlay(PlaybackConstants.NextButtonClickedMessage + CurrentItem?.Name + PlaybackConstants.WillPlayMessage + item?.Name);
            // Toast is sent before playback of the next item begins.
            ShowEpisodeToast(item);
            await PlaySingle(item);
        }
    }

    /// <summary>
    /// 判断东西还在往后播吗
    /// </summary>
    /// <returns>bool</returns>
    private bool CanNext()
    {
        // Example with 3 items: index 0 or 1 can advance, 2 cannot, and -1 (nothing current)
        // cannot.
        return Items.Count > 0 && CurrentIndex >= 0 && CurrentIndex < Items.Count - 1;
    }

    /// <summary>
    /// 播放列表中的上一项
    /// </summary>
    /// <returns>异步任务</returns>
    [RelayCommand(CanExecute = nameof(CanPrevious))]
    private async Task Previous()
    {
        if (CanPrevious())
        {
            // 保存当前播放进度
            if (CurrentItem != null && _mMediaPlayer != null)
            {
                CurrentItem.SeekToPosition = _mMediaPlayer.Position;
            }

            var item = Items[CurrentIndex - 1];
            NtHelper.LogFromPlay(PlaybackConstants.PreviousButtonClickedMessage + CurrentItem?.Name + PlaybackConstants.WillPlayMessage + item?.Name);
            ShowEpisodeToast(item);
            await PlaySingle(item);
        }
        else
        {
            // 没有上一项时回到当前项开头
            if (_mMediaPlayer != null)
            {
                // With no earlier item the current media is rewound to the start instead.
                _mMediaPlayer.Position = TimeSpan.Zero;
            }
        }
    }
    private void SetNextTransportControlButtonStatus()
    {
        _mTransportControlsService.TransportControls.IsNextEnabled = CanNext();
    }

    /// <summary>
    /// 判断东西还在往回播吗
    /// </summary>
    /// <returns>bool</returns>
    private bool CanPrevious()
    {
        // Example with 3 items: index 1 or 2 can go back, 0 and -1 cannot.
        return CurrentIndex > 0 && CurrentIndex < Items.Count;
    }

    private void SetPreviousTransportControlButtonStatus()
    {
        _mTransportControlsService.TransportControls.IsPreviousEnabled = CanPrevious();
    }

    /// <summary>
    /// 在 ListView 集合发生变化事件内处理 每当列表内容发生变化时 设置下一个上一个按钮的可用/不可用状态
    /// </summary>
    private void ItemsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs? e)
    {
        // Relocates the current item after inserts, removes or replacements; if it was removed,
        // the index becomes -1 while CurrentItem stays set.
        CurrentIndex = CurrentItem != null ? Items.IndexOf(CurrentItem) : -1;
        IsPlayListEmpty = (Items.Count == 0);
        // Ui CanExecute binding
        NextCommand.NotifyCanExecuteChanged();
        PreviousCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// 切换当前播放项前更新播放器、旧播放项和系统媒体显示信息
    /// </summary>
    /// <param name="value">新的播放项</param>
    async partial void OnCurrentItemChanging(MediaViewModel? value)
    {
        // Toggle playing display symbol for current item
        if (CurrentItem != null)
        {
            CurrentItem.IsPlaying = false;
        
            // 保存当前播放进度
            // Read before the player takes the new item, since the kit engine's setter resets it.
            if (_mMediaPlayer != null)
            {
                CurrentItem.SeekToPosition = _mMediaPlayer.Position;
            }
        }

        // PlaybackItem is created lazily, so reading Value builds it on first use before the
        // player takes it.
        if (_mMediaPlayer != null && value != null)
        {
            if (value.PlaybackItem.IsValueCreated == false)
            {
                _mMediaPlayer.CurPlaybackItem = value.PlaybackItem.Value;
            }
            else
            {
                _mMediaPlayer.CurPlaybackItem = value.PlaybackItem.Value;
            }

            // 设置开始位置
            if (value.PlaybackItem.Value is { } playbackItem)
            {
                // Start position is set from the saved resume point so playback begins there.
                playbackItem.StartPosition = value.SeekToPosition;
            }
        }

        // set current index
        if (value != null)
        {
            // Set here as well because the collection handler only runs when the list itself
            // changes.
            CurrentIndex = Items.IndexOf(value);
            await _mTransportControlsService.UpdateDisplayAsync(value.PlayRelatedInfo?.CoverImageUri, value.Name);
        }
        else
        {
            CurrentIndex = -1;
        }
    }

    /// <summary>
    /// 播放指定对象（媒体项或媒体地址）
    /// </summary>
    private async Task PlaySingleMedia(object? context)
    {
        // A MediaViewModel is used as is, a Uri becomes a transient item from the factory, and
        // anything else, including null, plays nothing.
        MediaViewModel? mediaInfo = (context is MediaViewModel mediaViewModel) ? mediaViewModel : (context is Uri mediaUrl) ? _mMediaViewModelFactory.CreateTransient(mediaUrl) : null;

        if (mediaInfo != null)
        {
            await PlaySingle(mediaInfo);
        }
    }

    /// <summary>
    /// 播放指定的媒体项
    /// </summary>
    /// <param name="mediaInfo">媒体项</param>
    /// <returns>异步任务</returns>
    [RelayCommand]
    private async Task PlaySingle(MediaViewModel? mediaInfo)
    {
        if (mediaInfo == null)
        {
            return;
        }

        // Composing the log line is guarded so a failure there is only logged and never stops
        // playback.
        try
        {
            var mediaDetail = mediaInfo.PlayRelatedInfo;
            var Base_File_Info = mediaDetail?.Base_File_Info;
            // 先获取核心的 MediaViewModel 属性
            var mediaType = mediaDetail switch
            {
                {
                    MediaType: EmMediaType.EmMediaType_FILM
                } => PlaybackConstants.FilmType,
                { MediaType: EmMediaType.EmMediaType_TVEPISODE } => PlaybackConstants.TvShowType,
                { MediaType: EmMediaType.EmMediaType_OTHERS } => PlaybackConstants.OtherType,
                { MediaType: EmMediaType.EmMediaType_NULL } => PlaybackConstants.UnknownType,
                _ => PlaybackConstants.UnknownType
            };

            // 构建季集信息
            string seasonEpisode = string.Empty;
            if (mediaDetail?.MediaType == EmMediaType.EmMediaType_TVEPISODE)
            {
                seasonEpisode = $"{PlaybackConstants.SeasonEpisodePrefix}{mediaDetail.SeasonIndex}{PlaybackConstants.SeasonEpisodeSeparator}{mediaDetail.EpisodeIndex}";
            }

            // 构建详细信息
            string[] Messages = [
                PlaybackConstants.LogBeginMarker,
                mediaDetail?.PlayerTitle ?? mediaInfo.Name,
                PlaybackConstants.LogSeparator,
                mediaType,
                seasonEpisode,
                $"{PlaybackConstants.LogIdsPrefix}{mediaDetail?.TmdbId},{mediaDetail?.CollectionId},{mediaDetail?.MediaId}",
                $"{PlaybackConstants.LogFileSizePrefix}{Base_File_Info?.id},{Base_File_Info?.size}",
                $"{PlaybackConstants.LogDurationPrefix}{Base_File_Info?.resolution_width}{PlaybackConstants.LogDurationSeparator}{Base_File_Info?.resolution_height}",
                $"{PlaybackConstants.LogWatchTimePrefix}{Base_File_Info?.total_duration},{Base_File_Info?.watched_duration}{PlaybackConstants.LogWatchTimeSuffix}",
                $"{PlaybackConstants.LogResolutionPrefix}{mediaInfo.CurrentResolutionIndex}",
                $"{PlaybackConstants.LogSeekPosition}{mediaInfo.SeekToPosition}"
            ];

            // 拼接为一行写入日志
            string details = string.Concat(Messages);
            NtHelper.LogFromPlay(details);
        }
        catch (Exception ex)
        {
            NtHelper.LogFromPlay(PlaybackConstants.LogFailedMessage + ex.Message);
        }

        
        // 遇到致命错误时重新创建媒体信息
        if (mediaInfo.IsEncounterFatalError)
        {
            // A failed item is forced through the rebuild branch below.
            mediaInfo.IsEmptyMediaViewModel = true;
        }

        // Rebuild: buffering is shown while new details are fetched, the new instance replaces the
        // old one at the same index, and on failure the player is stopped and nothing else
        // changes.
        if (mediaInfo.IsEmptyMediaViewModel)
        {
            WeakReferenceMessenger.Default.Send(new ShowPlayBufferingMessage(true));
            
            var playMediaInfo = await CreateMediaViewModel(mediaInfo.PlayRelatedInfo);
            
            WeakReferenceMessenger.Default.Send(new ShowPlayBufferingMessage(false));
            
            if (playMediaInfo != null)
            {
                // The resume point carries over only if one was recorded.
                if (mediaInfo.SeekToPosition > TimeSpan.Zero)
                {
                    playMediaInfo.SeekToPosition = mediaInfo.SeekToPosition;
                }
                
                // 替换原视图信息为最新实例
                int index = Items.IndexOf(mediaInfo);
                if (index >= 0)
                {
                    Items[index] = playMediaInfo;
                }
                mediaInfo = playMediaInfo;
            }
            else
            {
                _mMediaPlayer?.Stop();
                return;
            }
        }

        // Checked on the instance in hand, which may be the rebuilt one rather than the item
        // passed in.
        if (mediaInfo.IsEncounterFatalError)
        {
            // 获取真实信息（重试）
            mediaInfo.IsEncounterFatalError = false;
            
            // Flag is cleared first so the replayed request does not come back through this
            // branch.
            mediaInfo.RefreshPlaybackItem();

            // 强制 UI 重新释放并重新绑定
            CurrentItem = null;
            // Sent synchronously through the same messenger, this clears _mMediaPlayer, so the
            // following play request is parked and replayed once a new player is announced.
            WeakReferenceMessenger.Default.Send(new VLCMediaPlayerChangedMessage(null));
            
            // 重新请求播放该媒体
            WeakReferenceMessenger.Default.Send(new PlayVLCMediaMessage(mediaInfo));
            
            // 通知外部重新初始化播放器
            WeakReferenceMessenger.Default.Send(new ReInitializePlayerMessage());

            // error 容错处理完不执行 play/set current item，由异步机制下一回合接管
            return;
        }

        // Setting this runs OnCurrentItemChanging, which binds the playback item to the player
        // before Play is called.
        CurrentItem = mediaInfo;

        WeakReferenceMessenger.Default.Send(new ShowPlayBufferingMessage(true));
        
        // Play reads _mMediaPlayer on a pool thread, so it uses whichever player is set at that
        // moment.
        await Task.Run(Play);
    }

    /// <summary>
    /// 异步创建 MediaViewModel
    /// </summary>
    /// <param name="playRelatedInfo">播放相关信息</param>
    /// <returns>Task<MediaViewModel?></returns>
    private static async Task<MediaViewModel?> CreateMediaViewModel(PlayRelatedInfo? playRelatedInfo)
    {
        try
        {
            // Any exception becomes null, which makes PlaySingle stop the player.
            var playMediaInfo = await NetDiskHelper.CreateNewMediaViewModel(playRelatedInfo);
            return playMediaInfo;
        }
        catch (Exception ex)
        {
            LogService.Log($"{PlaybackConstants.LogCreateFailedPrefix}{ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// 显示即将播放的季集提示
    /// </summary>
    /// <param name="nextViewModel">即将播放的媒体项</param>
    private void ShowEpisodeToast(MediaViewModel? nextViewModel)
    {
        if (nextViewModel?.PlayRelatedInfo != null)
        {
            var info = nextViewModel.PlayRelatedInfo;
            // Single-season shows get an episode-only message; others include the season index.
            string message = !info.IsOnlyOneSeason
                ? $"{PlaybackConstants.SeasonEpisodePrefix}{info.SeasonIndex}{PlaybackConstants.SeasonEpisodeSeparator}{info.EpisodeIndex}{PlaybackConstants.SeasonEpisodeSuffix}"
                : $"{PlaybackConstants.SeasonEpisodePrefix}{info.EpisodeIndex}{PlaybackConstants.SeasonEpisodeSuffix}";
            Messenger.Send(new UpdateToastMessage(message, 100, true));
        }
    }

    /// <summary>
    /// 执行播放流程
    /// </summary>
    private void Play()
    {
        _mMediaPlayer?.Play();
    }

    /// <summary>
    /// 清除列表
    /// </summary>
    private void ClearList()
    {
        // Each item is cleaned before the whole list is cleared in one step.
        foreach (var media in Items)
        {
            media.Clean();
        }
        Items.Clear();
    }

    public void Dispose()
    {
        // Repeated calls do nothing after the first.
        if (_mIsDisposed) return;
        Items.CollectionChanged -= ItemsOnCollectionChanged;
        _mTransportControlsService.TransportControls.ButtonPressed -= SystemMediaTransportControls_ButtonPressed;

        if (_mMediaPlayer != null)
        {
            _mMediaPlayer.OnMediaEncounteredError -= OnPlayerVlcEncounteredError;
            _mMediaPlayer.OnMediaEnded -= Player_OnMediaEnded;
            _mMediaPlayer.OnMediaPlaybackStateChanged -= Player_OnMediaPlaybackStateChanged;
        }

        // The collection handler is already detached, so this clear no longer updates
        // IsPlayListEmpty or CurrentIndex.
        ClearList();
        if (CurrentItem != null)
        {
            CurrentItem.IsPlaying = false;
            // Setting null still runs OnCurrentItemChanging, which saves the position if a player
            // is bound and sets the index to -1.
            CurrentItem = null;
        }

        // Deactivating unregisters all messenger handlers, so queue and player messages stop
        // arriving.
        IsActive = false; // 关闭 ReceiveAll 消息
        _mIsDisposed = true;
    }
}
