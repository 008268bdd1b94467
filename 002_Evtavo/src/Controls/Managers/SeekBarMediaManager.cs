/*
 * Connects a media player to a seek bar in both directions. Player events for duration, position,
 * seekability, item change, end and buffering become Length, Time and IsSeekable updates, which
 * are raised on the dispatcher queue captured at construction. Slider input flows the other way.
 * ShouldUpdateFromSlider filters a new value, and UpdateTimeFromSlider records it as pending. The
 * seek reaches the player through the timer manager's ScheduleSeek, either at once when the
 * pointer is up or on release through OnSeekBarPointerEvent. A player must be attached before any
 * seek has effect, and Dispose detaches it and unhooks the timer event.
 */
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Playback;
using Evtavo.Services;
using Microsoft.UI.Dispatching;

namespace Evtavo.Controls.Managers;

public class SeekBarMediaManager : IDisposable
{
    private readonly SeekBarService _seekBarService;
    private readonly SeekBarTimerManager _timerManager;
    /// <summary>
    /// Taken from the constructing thread. If that thread has no dispatcher queue, this is null and
    /// every enqueued update below is skipped, so Time, Length and IsSeekable never change and no
    /// events are raised.
    /// </summary>
    private readonly DispatcherQueue? _dispatcherQueue;
    private IMediaPlayer? _mediaPlayer;
    /// <summary>
    /// Set by UpdateTimeFromSlider and cleared once the pending value is sent to the player, either
    /// on pointer release or right away when the pointer is not pressed.
    /// </summary>
    private bool _isChangingFromSlider;
    private bool _isSliderPressed;
    /// <summary>
    /// Last slider value; it is applied on pointer release.
    /// </summary>
    private TimeSpan _pendingSliderValue;

    private bool _disposed;
    /// <summary>
    /// Length and Time are in milliseconds, read from NaturalDuration and Position.
    /// </summary>
    private double _length;
    private double _time;
    private bool _isSeekable;

    public double Length
    {
        get => _length;
        private set => _length = value;
    }

    public double Time
    {
        get => _time;
        private set => _time = value;
    }

    public bool IsSeekable
    {
        get => _isSeekable;
        private set => _isSeekable = value;
    }

    public event EventHandler<double>? LengthChanged;
    public event EventHandler<double>? TimeChanged;
    public event EventHandler<bool>? IsSeekableChanged;
    public event EventHandler<bool>? BufferingVisibilityChanged;

    public SeekBarMediaManager(SeekBarService seekBarService, SeekBarTimerManager timerManager)
    {
        _seekBarService = seekBarService;
        _timerManager = timerManager;
        _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
        SubscribeToTimerEvents();
    }

    private void SubscribeToTimerEvents()
    {
        _timerManager.BufferingVisibilityChanged += OnTimerBufferingVisibilityChanged;
    }

    public void AttachMediaPlayer(IMediaPlayer? mediaPlayer)
    {
        // Detaching first removes the handlers of any previous player, so attaching twice never
        // double-subscribes, and passing null leaves no player attached.
        DetachMediaPlayer();
        
        if (mediaPlayer is null)
        {
            return;
        }

        _mediaPlayer = mediaPlayer;
        _mediaPlayer.OnMediaDurationChanged += Player_OnMediaDurationChanged;
        _mediaPlayer.OnMediaPositionChanged += Player_OnMediaPositionChanged;
        _mediaPlayer.OnMediaEnded += Player_OnMediaEnded;
        _mediaPlayer.OnMediaBufferingStarted += Player_OnMediaBufferingStarted;
        _mediaPlayer.OnMediaBufferingEnded += Player_OnMediaBufferingEnded;
        _mediaPlayer.PlaybackItemChanged += Player_CurrentPlaybackItemChanged;
        _mediaPlayer.OnMediaSeekableChanged += Player_OnMediaSeekableChanged;
    }

    public void DetachMediaPlayer()
    {
        if (_mediaPlayer is null)
        {
            return;
        }

        _mediaPlayer.OnMediaDurationChanged -= Player_OnMediaDurationChanged;
        _mediaPlayer.OnMediaPositionChanged -= Player_OnMediaPositionChanged;
        _mediaPlayer.OnMediaEnded -= Player_OnMediaEnded;
        _mediaPlayer.OnMediaBufferingStarted -= Player_OnMediaBufferingStarted;
        _mediaPlayer.OnMediaBufferingEnded -= Player_OnMediaBufferingEnded;
        _mediaPlayer.PlaybackItemChanged -= Player_CurrentPlaybackItemChanged;
        _mediaPlayer.OnMediaSeekableChanged -= Player_OnMediaSeekableChanged;
        _mediaPlayer = null;
        // Clearing the slider flag and stopping any scheduled seek keep a pending seek or release
        // from acting after the player is gone.
        _isChangingFromSlider = false;
        _timerManager.StopSeek();
    }

    /// <summary>
    /// Clamps NewPosition to the range 0..Length ms, moves Time on the UI thread and schedules a
    /// player seek. For example, with Length 60000, 75 s becomes 60000 ms and -2 s becomes 0. While
    /// Length is still 0, there is no upper clamp.
    /// </summary>
    public TimeSpan UpdatePosition(TimeSpan NewPosition, bool debounce)
    {
        // Clamp position
        if (NewPosition < TimeSpan.Zero)
        {
            NewPosition = TimeSpan.Zero;
        }
        else if (Length > 0 && NewPosition.TotalMilliseconds > Length)
        {
            NewPosition = TimeSpan.FromMilliseconds(Length);
        }

        // Time is read before the enqueued update changes it, so this is the pre-seek position.
        // Values too large for TimeSpan.FromMilliseconds fall back to 0.
        var originalPosition = TimeSpan.FromMilliseconds(Time < TimeSpan.MaxValue.TotalMilliseconds ? Time : 0);

        // Update UI
        _timerManager.UpdateOriginalPosition(originalPosition);
        _dispatcherQueue?.TryEnqueue(() =>
        {
            Time = NewPosition.TotalMilliseconds;
            TimeChanged?.Invoke(this, Time);
        });

        // Update player position
        TryUpdatePlayerPosition(NewPosition, debounce);

        // Returns the value the timer manager holds after UpdateOriginalPosition, not the local
        // originalPosition.
        return _timerManager.OriginalPosition;
    }

    private void TryUpdatePlayerPosition(TimeSpan NewPosition, bool debounce)
    {
        if (!IsSeekable || _mediaPlayer is null)
        {
            return;
        }

        _timerManager.ScheduleSeek(() =>
        {
            // Rechecked inside the action in case the player is detached before the scheduled seek
            // runs.
            if (_mediaPlayer is not null)
            {
                _mediaPlayer.Position = NewPosition;
            }
        }, debounce);
    }

    /// <summary>
    /// On release after a drag, the pending value is sent without debounce so the final position
    /// lands immediately.
    /// </summary>
    public void OnSeekBarPointerEvent(bool pressed)
    {
        _isSliderPressed = pressed;
        
        // If we were changing from slider and pointer is released
        if (!pressed && _isChangingFromSlider)
        {
            _isChangingFromSlider = false;
            // Apply the final slider value with non-debounced seek
            TryUpdatePlayerPosition(_pendingSliderValue, false);
        }
    }

    /// <summary>
    /// Returns false when the media is not seekable, when there is no player, or when the service
    /// finds the change from Time too small. Otherwise the service decides from the player's
    /// current position, its playback state and whether the slider is pressed.
    /// </summary>
    public bool ShouldUpdateFromSlider(double newValue)
    {
        if (!IsSeekable || _mediaPlayer is null)
        {
            return false;
        }

        // Check if the change is significant enough to warrant an update
        if (!_seekBarService.IsSignificantTimeDifference(Time, newValue))
        {
            return false;
        }

        // Only update if it matches our slider logic
        return _seekBarService.ShouldUpdatePlayerPosition(
            _mediaPlayer.Position.TotalMilliseconds,
            newValue,
            _mediaPlayer.PlaybackState,
            _isSliderPressed);
    }

    public void UpdateTimeFromSlider(double newValue)
    {
        var newPosition = TimeSpan.FromMilliseconds(newValue < TimeSpan.MaxValue.TotalMilliseconds ? newValue : 0);
        _isChangingFromSlider = true;
        _pendingSliderValue = newPosition;
        
        // Update time
        _dispatcherQueue?.TryEnqueue(() =>
        {
            Time = newValue;
            TimeChanged?.Invoke(this, Time);
            
            // If pointer is not pressed, update the player position
            if (!_isSliderPressed)
            {
                _isChangingFromSlider = false;
                TryUpdatePlayerPosition(newPosition, true);
            }
        });
    }

    private void Player_OnMediaSeekableChanged(IMediaPlayer sender, EventArgs args)
    {
        _dispatcherQueue?.TryEnqueue(() =>
        {
            IsSeekable = sender.IsMediaSeekable;
            IsSeekableChanged?.Invoke(this, IsSeekable);
        });
    }

    private void Player_CurrentPlaybackItemChanged(IMediaPlayer sender, EventArgs args)
    {
        // Stops any scheduled seek so a position meant for the previous item is not applied to the
        // new one.
        _timerManager.StopSeek();
        _dispatcherQueue?.TryEnqueue(() =>
        {
            // With no item, seeking is disabled and Time drops to 0. Otherwise Time starts at the
            // item's StartPosition.
            if (sender.CurPlaybackItem is null)
            {
                IsSeekable = false;
                IsSeekableChanged?.Invoke(this, IsSeekable);
            }
            Time = sender.CurPlaybackItem?.StartPosition.TotalMilliseconds ?? 0;
            TimeChanged?.Invoke(this, Time);
        });
    }

    private void Player_OnMediaBufferingEnded(IMediaPlayer sender, EventArgs args)
    {
        // The message send is handed to the timer manager as a callback, so the manager decides
        // when the indicator is hidden or shown.
        _timerManager.StopBufferingTimer(() => WeakReferenceMessenger.Default.Send(new ShowPlayBufferingMessage(false)));
    }

    private void Player_OnMediaBufferingStarted(IMediaPlayer sender, EventArgs args)
    {
        // A buffering report when Position equals NaturalDuration means playback has reached the
        // end, so no indicator is scheduled.
        if (sender.Position != sender.NaturalDuration)
        {
            _timerManager.StartBufferingTimer(() => WeakReferenceMessenger.Default.Send(new ShowPlayBufferingMessage(true)));
        }
    }

    private void Player_OnMediaPositionChanged(IMediaPlayer sender, EventArgs args)
    {
        // Don't update time while seeking
        if (_timerManager.IsSeekTimerRunning || _isSliderPressed)
        {
            return;
        }
        
        _dispatcherQueue?.TryEnqueue(() =>
        {
            Time = sender.Position.TotalMilliseconds;
            TimeChanged?.Invoke(this, Time);
        });
    }

    private void Player_OnMediaDurationChanged(IMediaPlayer sender, EventArgs args)
    {
        _dispatcherQueue?.TryEnqueue(() =>
        {
            Length = sender.NaturalDuration.TotalMilliseconds;
            IsSeekable = sender.IsMediaSeekable;
            LengthChanged?.Invoke(this, Length);
            IsSeekableChanged?.Invoke(this, IsSeekable);
        });
    }

    private void Player_OnMediaEnded(IMediaPlayer sender, EventArgs args)
    {
        // While dragging, the end of media does not move Time.
        if (!_isSliderPressed)
        {
            _dispatcherQueue?.TryEnqueue(UpdateCloseToEndPosition);
        }
    }

    private void OnTimerBufferingVisibilityChanged(object? sender, bool isVisible)
    {
        _dispatcherQueue?.TryEnqueue(() => BufferingVisibilityChanged?.Invoke(this, isVisible));
    }

    private void UpdateCloseToEndPosition()
    {
        // When the service judges Time close enough to Length, Time is snapped to Length so the
        // bar shows as full at the end.
        if (_seekBarService.IsCloseToEnd(Time, Length))
        {
            Time = Length;
            TimeChanged?.Invoke(this, Time);
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            // _disposed is set only on this path, so a later Dispose call does nothing.
            if (disposing)
            {
                DetachMediaPlayer();
                _timerManager.BufferingVisibilityChanged -= OnTimerBufferingVisibilityChanged;
                _disposed = true;
            }
        }
    }
}
