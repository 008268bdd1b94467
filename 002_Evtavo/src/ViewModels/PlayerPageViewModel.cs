/*
 * Keeps what the player page binds to: the buffering ring, the controls' visibility, the open
 * track picker and whether the window is active. The buffering and picker messages are applied on
 * the dispatcher thread, while the new player is only stored. Request messages about picker
 * visibility and the current PlayRelatedInfo are answered from this state. Progress updates become
 * ProgressChangedMessage with the player's position and duration. A one-shot timer, restarted by
 * ShowControls, hides the controls when nothing keeps them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Playback;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Windows.Media.Playback;

namespace Evtavo.ViewModels;

/// <summary>
/// The player page: the queue, the buffering ring, whether the controls show, the track picker
/// state, and the progress reports of the item that plays.
/// </summary>
public sealed partial class PlayerPageViewModel : ObservableRecipient,
    IRecipient<VLCMediaPlayerChangedMessage>, IRecipient<ShowPlayBufferingMessage>,
    IRecipient<ShowAudioTrackSubtitlePickerMessage>, IRecipient<IsAudioTrackSubtitlePickerVisibleMessage>,
    IRecipient<CurrentPlayRelatedInfoRequestMessage>, IRecipient<UpdateProgressChangedMessage>
{
    private static readonly TimeSpan ControlsHideDelay = TimeSpan.FromSeconds(3);

    private readonly DispatcherQueue? _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
    /// <summary>
    /// Null when there is no dispatcher queue; the controls then never hide on their own.
    /// </summary>
    private readonly DispatcherQueueTimer? _hideControlsTimer;
    private IMediaPlayer? _player;

    [ObservableProperty] private bool _isBuffering;

    [ObservableProperty] private bool _isControlsVisible = true;

    [ObservableProperty] private bool _seekBarPointerInteracting;

    [ObservableProperty] private bool _controlButtonPointerInteracting;

    [ObservableProperty] private bool _isPlayerWindowActive;

    /// <summary>Which picker shows (TYPE_NULL when none).</summary>
    [ObservableProperty] private AudioTrackSubtitlePickerType _pickerType = AudioTrackSubtitlePickerType.TYPE_NULL;

    public MediaPlayerListViewModel Playlist { get; }

    public PlayerPageViewModel(MediaPlayerListViewModel playlist)
    {
        Playlist = playlist;
        _hideControlsTimer = _dispatcherQueue?.CreateTimer();
        if (_hideControlsTimer is not null)
        {
            _hideControlsTimer.Interval = ControlsHideDelay;
            // It fires once per ShowControls call, not every interval.
            _hideControlsTimer.IsRepeating = false;
            _hideControlsTimer.Tick += (_, _) => HideControlsIfIdle();
        }
        // Activation registers all six message handlers.
        IsActive = true;
    }

    public void OnPlayerWindowActive(object sender, WindowActivatedEventArgs args)
    {
        // CodeActivated and PointerActivated both count as active.
        IsPlayerWindowActive = args.WindowActivationState != WindowActivationState.Deactivated;
    }

    /// <summary>Shows the controls; they hide again after a while of no pointer activity.</summary>
    public void ShowControls()
    {
        IsControlsVisible = true;
        // Stopping before starting restarts the countdown: calls at 0 s and 2 s give one hide
        // check at 5 s.
        _hideControlsTimer?.Stop();
        _hideControlsTimer?.Start();
    }

    /// <summary>Controls stay while paused, while the pointer is on them or while a picker shows.</summary>
    private void HideControlsIfIdle()
    {
        // With no player, PlaybackState is null and not Playing, so the controls stay.
        if (SeekBarPointerInteracting || ControlButtonPointerInteracting || PickerType != AudioTrackSubtitlePickerType.TYPE_NULL
            || _player?.PlaybackState != MediaPlaybackState.Playing)
        {
            return;
        }
        IsControlsVisible = false;
    }

    /// <summary>
    /// Either change, to true or to false, restarts the countdown, so after the pointer leaves the
    /// controls stay for another full delay.
    /// </summary>
    partial void OnSeekBarPointerInteractingChanged(bool value) => ShowControls();

    partial void OnControlButtonPointerInteractingChanged(bool value) => ShowControls();

    public void Receive(VLCMediaPlayerChangedMessage message)
    {
        _player = message.Value;
    }

    public void Receive(ShowPlayBufferingMessage message) => _dispatcherQueue?.TryEnqueue(() => IsBuffering = message.IsBuffering);

    public void Receive(ShowAudioTrackSubtitlePickerMessage message) => _dispatcherQueue?.TryEnqueue(() =>
    {
        // Any show type other than SW_SHOW closes the picker; either way the controls show and the
        // countdown restarts.
        PickerType = message._showType == AudioTrackSubtitlePickerShowType.SW_SHOW ? message._PickerType : AudioTrackSubtitlePickerType.TYPE_NULL;
        ShowControls();
    });

    public void Receive(IsAudioTrackSubtitlePickerVisibleMessage message)
    {
        // A request can be answered only once, so a response already given by another recipient is
        // kept.
        if (!message.HasReceivedResponse)
        {
            message.Reply(PickerType != AudioTrackSubtitlePickerType.TYPE_NULL);
        }
    }

    public void Receive(CurrentPlayRelatedInfoRequestMessage message)
    {
        if (!message.HasReceivedResponse)
        {
            // With no current item, the reply is null.
            message.Reply(Playlist.CurrentItem?.PlayRelatedInfo);
        }
    }

    /// <summary>Reports where the current item is, for the recent-play list and the servers.</summary>
    public void Receive(UpdateProgressChangedMessage message)
    {
        var info = Playlist.CurrentItem?.PlayRelatedInfo;
        if (info is null || _player is null)
        {
            return;
        }
        // IsForceUpdate is passed through unchanged.
        Messenger.Send(new ProgressChangedMessage(info, _player.Position, _player.NaturalDuration, message.IsForceUpdate));
    }
}
