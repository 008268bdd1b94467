/*
 * Wraps a LibVLCSharp MediaPlayer behind IMediaPlayer. The constructor subscribes to the native
 * player's events, and the handlers turn them into cached state (position, duration, playback
 * state, buffering, seekability, video size) and the interface's events. Setting CurPlaybackItem
 * only marks the item as pending. The next Play builds a LibVLC Media from the item's locator,
 * header options, user agent and start position, plays it, and adds the item's external subtitles.
 * The item's audio and subtitle lists are filled on the UI thread, and selection changes flow both
 * ways: list changes go to the player, and VLC's subtitle choice goes back to the list.
 */
using Windows.Foundation;
using Windows.Media.Core;
using Windows.Media.Playback;
using LibVLCSharp.Shared;
using App.Callbacks;
using Evtavo.Helpers;
using Evtavo.Services;
using MediaPlayer = LibVLCSharp.Shared.MediaPlayer;

namespace Evtavo.Playback;

public sealed class MediaVLCPlayer : IMediaPlayer
{
    #region IMediaPlayer

    /// <summary>
    /// These events are invoked synchronously from the LibVLCSharp handlers below, so subscribers
    /// run on whichever thread raises the native event.
    /// </summary>
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaPlaybackStateChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaPositionChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaEnded;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaEncounteredError;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaDurationChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaVideoSizeChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaBufferingStarted;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaBufferingEnded;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaBufferingProgressChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaSeekableChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaMutedChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaVolumeChanged;
    public event TypedEventHandler<IMediaPlayer, EventArgs> PlaybackItemChanged;

    private bool _isMediaSeekable;
    public bool IsMediaSeekable { get => _isMediaSeekable; private set => _isMediaSeekable = value; }

    private double _mediaBufferingProgress;
    /// <summary>
    /// Fraction from 0 to 1 of the current buffering run; OnMediaPlayer_Buffering puts it back to 0
    /// when a run reaches 1.
    /// </summary>
    public double MediaBufferingProgress { get => _mediaBufferingProgress; private set => _mediaBufferingProgress = value; }

    private uint _videoSizeWidth;
    public uint VideoSizeWidth { get => _videoSizeWidth; private set => _videoSizeWidth = value; }

    private uint _videoSizeHeight;
    public uint VideoSizeHeight { get => _videoSizeHeight; private set => _videoSizeHeight = value; }


    /// <summary>
    /// The instance passed in by the creator; Close leaves it alone, and only DispoiseLibVLC
    /// disposes it.
    /// </summary>
    private LibVLCSharp.Shared.LibVLC LibVLC { get; }

    private readonly MediaPlayer _mediaPlayer;
    internal MediaPlayer MediaPlayer { get => _mediaPlayer; }

    private Guid _classUniqueId;
    public Guid ClassUniqueId { get => _classUniqueId; private set => _classUniqueId = value; }

    #endregion

    internal MediaVLCPlayer(LibVLCSharp.Shared.LibVLC libVLC)
    {
        LibVLC = libVLC;
        // The unit rect (0,0,1,1) means the whole frame; NormalizedCropRect compares against it to
        // decide whether any crop applies.
        _stretchToFill = new Rect(0, 0, 1, 1);
        _stretchToFillRect = _stretchToFill;
        _mediaPlayer = new MediaPlayer(libVLC);

        // Seeded from the player so the first IsEnableHardwareDecoding write is compared against
        // the player's real setting.
        _enableHardwardDecoder = MediaPlayer.EnableHardwareDecoding;

        ClassUniqueId = Guid.NewGuid();

        MediaPlayer.Paused += OnMediaPlayer_Paused;
        MediaPlayer.Stopped += OnMediaPlayer_Stopped;
        MediaPlayer.LengthChanged += OnMediaPlayer_LengthChanged;
        MediaPlayer.VolumeChanged += OnMediaPlayer_VolumeChanged;
        MediaPlayer.Unmuted += OnMediaPlayer_Unmuted;
        MediaPlayer.Muted += OnMediaPlayer_Muted;
        MediaPlayer.EncounteredError += OnMediaPlayer_EncounteredError;
        MediaPlayer.Buffering += OnMediaPlayer_Buffering;
        MediaPlayer.Opening += OnMediaPlayer_Opening;
        MediaPlayer.ESAdded += OnMediaPlayer_ESAdded;
        MediaPlayer.Playing += OnMediaPlayer_Playing;
        MediaPlayer.SeekableChanged += OnMediaPlayer_SeekableChanged;
        MediaPlayer.EndReached += OnMediaPlayer_EndReached;
        MediaPlayer.ESSelected += OnMediaPlayer_ESSelected;
        MediaPlayer.TimeChanged += OnMediaPlayer_TimeChanged;
    }

    public bool IsMediaMuted
    {
        get => MediaPlayer.Mute;
        set
        {
            if (value != MediaPlayer.Mute)
            {
                MediaPlayer.Mute = value;
            }
        }
    }

    public double MediaVolume
    {
        // The player's volume runs from 0 to 100 and this property from 0 to 1. Writes truncate:
        // 0.35 gives 35, and 0.999 gives 99.
        get => MediaPlayer.Volume / 100d;
        set
        {
            int newvalue = (int)(value * 100d);
            // The write is skipped while the player reports a volume below zero.
            if (MediaPlayer?.Volume >= 0)
            {
                if (MediaPlayer?.Volume != newvalue)
                {
                    MediaPlayer.Volume = newvalue;
                }
            }
        }
    }
    public TimeSpan Position
    {
        get => _position;
        set
        {
            // The value is clamped into [0, NaturalDuration]. With a 1:00:00 duration, 1:05:00
            // becomes 1:00:00 and -5 s becomes 0; with an unknown zero duration, every value
            // becomes 0.
            if (value >= NaturalDuration)
            {
                value = NaturalDuration;
            }   
            if (value <= TimeSpan.Zero)
            {
                value = TimeSpan.Zero;
            }
            // A negative Length means the player has no length, so the request is dropped and the
            // cached position is kept.
            if(MediaPlayer.Length < 0)
            {
                return;
            }
            // Seeking an ended player to the very end only updates the cache and does not touch
            // the native time.
            if (MediaPlayer.State == VLCState.Ended && value == NaturalDuration)
            {
                _position = value;
                return;
            }
            _position = value;
            long newvalue = (long)value.TotalMilliseconds;
            MediaPlayer.Time = newvalue;
            // Only a paused player gets the event raised here; otherwise position events come from
            // OnMediaPlayer_TimeChanged.
            if (PlaybackState == MediaPlaybackState.Paused)
            {
                OnMediaPositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
    public TimeSpan NaturalDuration
    {
        get => _naturalDuration;
        private set
        {
            // Changes under 100 ms raise nothing: 60000 ms to 60050 ms is ignored, and 60000 ms to
            // 60150 ms is stored and reported.
            if (Math.Abs(_naturalDuration.TotalMilliseconds - value.TotalMilliseconds) < 100)
            {
                return;
            }
            _naturalDuration = value;
            OnMediaDurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    public double MediaPlaybackRate
    {
        get => MediaPlayer.Rate;
        set
        {
            // Rate changes of 0.01 or less are ignored, so setting 1.005 while at 1.0 leaves the
            // rate as it is.
            if (Math.Abs(value - MediaPlayer.Rate) > 0.01)
            {
                MediaPlayer.SetRate((float)value);
            }
        }
    }

    private MediaPlaybackState _playbackState;
    public MediaPlaybackState PlaybackState
    {
        get => _playbackState;
        private set
        {
            // The state-changed event fires only on a real transition, so repeated native events
            // such as two Playing events raise it once.
            if (_playbackState == value)
            {
                return;
            }
            _playbackState = value;
            OnMediaPlaybackStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }


    private TimeSpan _naturalDuration;
    private TimeSpan _position;
    private readonly Rect _stretchToFill;
    public Rect NormalizedCropRect
    {
        get => _stretchToFillRect;
        set
        {
            // The whole-frame rect clears any crop by setting CropGeometry to null rather than
            // sending a full-size geometry.
            if (_stretchToFill == value)
            {
                _stretchToFillRect = _stretchToFill;
                MediaPlayer.CropGeometry = null;
                return;
            }
            _stretchToFillRect = value;
            // Crop size and offset are fractions of the known video size. For example, 1920×1080
            // with a width of 0.5, a height of 1 and no offset gives "960x1080+0+0"; before the
            // size is known all values are 0.
            double w = VideoSizeWidth * value.Width;
            double h = VideoSizeHeight * value.Height;
            double x = VideoSizeWidth * value.X;
            double y = VideoSizeHeight * value.Y;
            MediaPlayer.CropGeometry = FormattableString.Invariant($"{w:0}x{h:0}+{x:0}+{y:0}");
        }
    }

    private Rect _stretchToFillRect;

    private bool _enableHardwardDecoder;
    public bool IsEnableHardwareDecoding
    {
        get => _enableHardwardDecoder;
        set
        {
            if (value == _enableHardwardDecoder)
            {
                return;
            }
            _enableHardwardDecoder = value;
            MediaPlayer.EnableHardwareDecoding = _enableHardwardDecoder;
        }
    }

    /// <summary>
    /// The CurPlaybackItem setter raises both flags. OnMediaPlayer_Playing clears the first, and
    /// Play clears the second.
    /// </summary>
    bool _needUpdateVideoSizeWhenPlaying;
    bool _needPlayAfterOpening;
    private void OnMediaPlayer_SeekableChanged(object sender, MediaPlayerSeekableChangedEventArgs e)
    {
        // A Seekable value greater than zero counts as seekable; the event fires only when the
        // value flips.
        bool newIsSeekable = e.Seekable > 0;
        if (IsMediaSeekable == newIsSeekable)
        {
            return;
        }
        IsMediaSeekable = newIsSeekable;
        OnMediaSeekableChanged?.Invoke(this, EventArgs.Empty);
    }
    private void OnMediaPlayer_TimeChanged(object sender, MediaPlayerTimeChangedEventArgs e)
    {
        // Times too large for TimeSpan.FromMilliseconds become 0 instead of overflowing.
        TimeSpan newPosition = TimeSpan.FromMilliseconds(e.Time < TimeSpan.MaxValue.TotalMilliseconds ? e.Time : 0);
        if (newPosition != _position)
        {
            _position = newPosition;
            OnMediaPositionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private PlaybackItem _playbackItem;
    // The media of the item being played; built when the item is opened, so it carries the item's
    // start position of that moment.
    private LibVLCSharp.Shared.Media? _media;
    public PlaybackItem CurPlaybackItem
    {
        get => _playbackItem;
        set
        {
            // Setting the same item again does nothing. Null stops the player and unhooks the old
            // item's lists, while _media stays alive until the next Play or Close.
            if (value == _playbackItem)
            {
                return;
            }
            if (value != null)
            {
                _playbackItem = value;
                // A new item must be started with Play(Media) once, so Play knows to build the
                // media and hand it over instead of resuming.
                _needPlayAfterOpening = true;
                _needUpdateVideoSizeWhenPlaying = true;
                // Hooks the new item's list selection events so user choices reach the player; the
                // old item's handlers are not removed in this branch.
                SetTrackSelectedIndexChangedEvent(_playbackItem);
            }
            else
            {
                MediaPlayer.Stop();
                if (_playbackItem != null)
                {
                    RemoveTrackSelectedIndexChangedEvent(_playbackItem);
                }
                _playbackItem = null;
            }
            // Raised both when an item is set and when it is cleared.
            PlaybackItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The ':option=value' lines that MediaViewModel passes in HttpHeaders, the user agent and the
    /// start position become media options.
    /// </summary>
    private LibVLCSharp.Shared.Media CreateMedia(PlaybackItem item)
    {
        // Only lines beginning with ':' are kept. For "Referer: x\r\n:network-caching=1000", only
        // ":network-caching=1000" becomes an option.
        var options = (item.HttpHeaders ?? string.Empty).Split("\r\n", StringSplitOptions.RemoveEmptyEntries).Where(o => o.StartsWith(':')).ToList();
        if (!string.IsNullOrEmpty(item.HttpUserAgent))
        {
            options.Add(":http-user-agent=" + item.HttpUserAgent);
        }
        if (item.StartPosition > TimeSpan.Zero)
        {
            // The option is written in seconds with up to three decimals in invariant culture:
            // 90.5 s gives ":start-time=90.5", and 1.23456 s gives "1.235".
            options.Add(FormattableString.Invariant($":start-time={item.StartPosition.TotalSeconds:0.###}"));
        }
        // An absolute non-file URI such as an https address is opened as a location.
        // "C:\video.mkv" parses as a file URI, and a relative text fails to parse, so both are
        // opened as paths.
        var fromType = Uri.TryCreate(item.Mrl, UriKind.Absolute, out var uri) && !uri.IsFile ? FromType.FromLocation : FromType.FromPath;
        return new LibVLCSharp.Shared.Media(LibVLC, item.Mrl, fromType, options.ToArray());
    }

    private void OnMediaPlayer_Paused(object sender, EventArgs e)
    {
        PlaybackState = MediaPlaybackState.Paused;
    }
    private void OnMediaPlayer_Stopped(object sender, EventArgs e)
    {
        PlaybackState = MediaPlaybackState.None;
    }
    private void OnMediaPlayer_VolumeChanged(object sender, MediaPlayerVolumeChangedEventArgs e)
    {
        OnMediaVolumeChanged?.Invoke(this, EventArgs.Empty);
    }
    private void OnMediaPlayer_Muted(object sender, EventArgs e)
    {
        OnMediaMutedChanged?.Invoke(this, EventArgs.Empty);
    }
    private void OnMediaPlayer_Unmuted(object sender, EventArgs e)
    {
        OnMediaMutedChanged?.Invoke(this, EventArgs.Empty);
    }
    private void OnMediaPlayer_EncounteredError(object sender, EventArgs e)
    {
        // The error event is raised before the state drops to None, so subscribers still see the
        // previous state while handling it.
        OnMediaEncounteredError?.Invoke(this, EventArgs.Empty);
        PlaybackState = MediaPlaybackState.None;
    }
    private void OnMediaPlayer_LengthChanged(object sender, MediaPlayerLengthChangedEventArgs e)
    {
        // A negative length or one beyond TimeSpan's range is logged, and the duration is left
        // unchanged.
        if (e.Length >= 0 && e.Length < TimeSpan.MaxValue.TotalMilliseconds)
        {
            NaturalDuration = TimeSpan.FromMilliseconds(e.Length);
        }
        else
        {
            LogService.Log($"{nameof(e.Length)}:{e.Length}");
        }
    }

    private void OnMediaPlayer_ESAdded(object sender, MediaPlayerESAddedEventArgs e)
    {
        // Video streams play no part in the audio and subtitle lists.
        if (e.Type == TrackType.Video)
        {
            return;
        }
        // Tracks found while the media is still opening are left to the first Playing; tracks
        // added later, such as the audio of some streams or added subtitle slaves, fill the lists
        // again.
        if (PlaybackState == MediaPlaybackState.Opening)
        {
            return;
        }
        UpdateTrackLists();
    }

    /// <summary>
    /// The item's audio and subtitle lists are filled from this player's media, on the UI thread,
    /// through the same members the kit engine fills them with.
    /// </summary>
    private void UpdateTrackLists()
    {
        // The item is captured before queuing, so the lists updated are those of the item current
        // at the time of the native event.
        var item = CurPlaybackItem;
        UIDispatcher.TryEnqueue(() =>
        {
            // The media is read here, once LibVLC has recorded the added track in it; a closed
            // player has no media.
            if (_media?.Tracks is not { } tracks)
            {
                return;
            }
            // Audio entries are merged through ApplyTrackUpdate, while subtitle entries are
            // replaced wholesale; each is given the player's current audio track or Spu as its
            // selection.
            item?.AudioTracks.ApplyTrackUpdate(tracks.Where(t => t.TrackType == TrackType.Audio).Select(t => new NativeTrackInfo(t)).ToList(), MediaPlayer.AudioTrack);
            item?.SubtitleTracks.ReplaceTracks(tracks.Where(t => t.TrackType == TrackType.Text).Select(t => new NativeTrackInfo(t)).ToList(), MediaPlayer.Spu);
        });
    }

    private void OnMediaPlayer_ESSelected(object sender, MediaPlayerESSelectedEventArgs e)
    {
        // Only subtitle selections are mirrored into the list, and a negative Id, meaning none
        // selected, is ignored, which leaves the list's selection as it is.
        if (e.Type != TrackType.Text)
        {
            return;
        }
        if (e.Id < 0)
        {
            return;
        }
        CurPlaybackItem?.SubtitleTracks.SelectByVlcSpu(e.Id);
    }

    private void OnMediaPlayer_EndReached(object sender, EventArgs e)
    {
        // The ended event fires before the state becomes None.
        OnMediaEnded?.Invoke(this, EventArgs.Empty);
        PlaybackState = MediaPlaybackState.None;
    }

    private void OnMediaPlayer_Buffering(object sender, MediaPlayerBufferingEventArgs e)
    {
        // Progress 0 marks the start of a new run. Cache 30 gives 0.3, and Cache 100 gives 1,
        // which raises the ended event and resets the value so the next Buffering event starts a
        // new run.
        if (MediaBufferingProgress == 0)
        {
            OnMediaBufferingStarted?.Invoke(this, EventArgs.Empty);
        }
        MediaBufferingProgress = e.Cache / 100d;
        OnMediaBufferingProgressChanged?.Invoke(this, EventArgs.Empty);
        if (MediaBufferingProgress == 1)
        {
            OnMediaBufferingEnded?.Invoke(this, EventArgs.Empty);
            MediaBufferingProgress = 0;
        }
    }

    private void OnMediaPlayer_Playing(object sender, EventArgs e)
    {
        PlaybackState = MediaPlaybackState.Playing;
        // The video size is read only on the first Playing after a new item is set, because the
        // size is not known before playback starts; the track lists are filled then too.
        if (!_needUpdateVideoSizeWhenPlaying)
        {
            return;
        }
        _needUpdateVideoSizeWhenPlaying = false;
        UpdateTrackLists();
        uint width = 0;
        uint height = 0;
        // Asks for the size of video 0; both values start at 0.
        MediaPlayer.Size(0, ref width, ref height);

        // The size event fires only when the dimensions differ from the cached ones.
        if (width != VideoSizeWidth || height != VideoSizeHeight)
        {
            VideoSizeWidth = width;
            VideoSizeHeight = height;
            OnMediaVideoSizeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    private void OnMediaPlayer_Opening(object sender, EventArgs e)
    {
        PlaybackState = MediaPlaybackState.Opening;
        // The duration goes back to zero for the new media; through the 100 ms guard, the event
        // fires only if the old duration was not already near zero.
        NaturalDuration = TimeSpan.Zero;

    }

    private void OnMediaView_SelectedSubtitleChanged(ISingleSelectMediaTrackList sender, object args)
    {
        MediaSubtitleTrackList mediaSubtitleTrackList = (MediaSubtitleTrackList)sender;
        // A negative index turns subtitles off. An entry whose VlcSpu is negative changes nothing,
        // so the player keeps its current subtitle.
        if (sender.SelectedIndex < 0)
        {
            MediaPlayer.SetSpu(-1);
            return;
        }
        if (mediaSubtitleTrackList[sender.SelectedIndex].VlcSpu >= 0)
        {
            MediaPlayer.SetSpu(mediaSubtitleTrackList[sender.SelectedIndex].VlcSpu);
        }
    }
    private void OnMediaView_SelectedAudioTrackChanged(ISingleSelectMediaTrackList sender, object args)
    {
        MediaAudioTrackList mediaAudioTrackList = (MediaAudioTrackList)sender;
        // With no selection, -1 is passed to SetAudioTrack; otherwise the entry's AudioTrackId is
        // passed.
        int currentAudioTrackId = sender.SelectedIndex < 0 ? -1 : mediaAudioTrackList[sender.SelectedIndex].AudioTrackId;
        MediaPlayer.SetAudioTrack(currentAudioTrackId);
    }


    private void SetTrackSelectedIndexChangedEvent(PlaybackItem playbackItem)
    {
        // Removing first makes repeated calls for the same item leave exactly one subscription per
        // list.
        RemoveTrackSelectedIndexChangedEvent(playbackItem);
        playbackItem.SubtitleTracks.SelectedIndexChanged += OnMediaView_SelectedSubtitleChanged;
        playbackItem.AudioTracks.SelectedIndexChanged += OnMediaView_SelectedAudioTrackChanged;
    }
    private void RemoveTrackSelectedIndexChangedEvent(PlaybackItem playbackItem)
    {
        playbackItem.SubtitleTracks.SelectedIndexChanged -= OnMediaView_SelectedSubtitleChanged;
        playbackItem.AudioTracks.SelectedIndexChanged -= OnMediaView_SelectedAudioTrackChanged;
    }

    /// <summary>
    /// Points the list's selection at the player's current audio track without raising
    /// SelectedIndexChanged, so OnMediaView_SelectedAudioTrackChanged does not push the value back.
    /// If no entry matches, the selection stays unchanged.
    /// </summary>
    public void UpdateAudioTracksCurSelectedIndex(ISingleSelectMediaTrackList sender)
    {
        MediaAudioTrackList mediaAudioTrackList = (MediaAudioTrackList)sender;
        if (mediaAudioTrackList is null)
        {
            return;
        }
        int i = 0;
        foreach (var track in mediaAudioTrackList)
        {
            if(track.AudioTrackId == MediaPlayer.AudioTrack)
            {
                mediaAudioTrackList.SetSelectedIndexNoNotify(i);
                return;
            }
            i++;
        }
    }


    public void AddSubtitle(Uri uri,bool select = true)
    {
        MediaPlayer?.AddSlave(MediaSlaveType.Subtitle, uri.ToString(),select);
    }
    /// <summary>
    /// The path is joined to AppContext.BaseDirectory by plain concatenation, so it must be
    /// relative to the app directory with no leading separator.
    /// </summary>
    public void AddSubtitle(string subtitlepath, bool select = true)
    {
        MediaPlayer?.AddSlave(MediaSlaveType.Subtitle, AppContext.BaseDirectory + subtitlepath,select);
    }

    public void DispoiseLibVLC()
    {
        LibVLC?.Dispose();
    }

    public void Pause()
    {
        // Native Pause toggles, so it is only sent while playing; otherwise a call made while
        // paused would resume playback.
        if (PlaybackState != MediaPlaybackState.Playing)
        {
            return;
        }
        MediaPlayer.Pause();
    }

    public void Stop()
    {
       MediaPlayer.Stop();
    }
    /// <summary>
    /// The player is disposed before its media. Afterwards this object cannot play again, and a new
    /// instance is needed.
    /// </summary>
    public void Close()
    {
        MediaPlayer.Dispose();
        _media?.Dispose();
        _media = null;
    }
    public void Play()
    {
        // Nothing happens without an item or with an empty Mrl.
        if (string.IsNullOrEmpty(CurPlaybackItem?.Mrl))
        {
            return;
        }
        if (_needPlayAfterOpening)
        {
            _needPlayAfterOpening = false;
            // The item's locator, options and current start position become a media of this
            // player's LibVLC; the previous item's media is released once the player holds the
            // new one.
            var previousMedia = _media;
            _media = CreateMedia(CurPlaybackItem);
            MediaPlayer.Play(_media);
            // The item's external subtitles are added as the kit engine adds them: the local path
            // before the address, and an entry with neither is skipped.
            foreach (var subtitle in CurPlaybackItem.ExternalSubtitles)
            {
                // The local path wins when it is set. An entry whose chosen text is not an
                // absolute URI, or that has neither a local path nor an address, is skipped.
                if (Uri.TryCreate(!string.IsNullOrEmpty(subtitle.LocalPath) ? subtitle.LocalPath : subtitle.Url, UriKind.Absolute, out var uri))
                {
                    AddSubtitle(uri, subtitle.Select);
                }
            }
            previousMedia?.Dispose();
            return;
        }
        // An ended player is stopped first so that Play starts the current media again instead of
        // staying at its end.
        if (MediaPlayer.State == VLCState.Ended)
        {
            MediaPlayer.Stop();
        }
        MediaPlayer.Play();                        
    }
}
