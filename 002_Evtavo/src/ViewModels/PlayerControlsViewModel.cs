/*
 * Follows the player handed over in VLCMediaPlayerChangedMessage and mirrors its play state, the
 * chosen speed and the window's full-screen state into bindable properties. Playback commands act
 * on that player and do nothing while it is null. The resolution menu and CurrentResolution read
 * the playlist's CurrentItem; a switch makes the item rebuild its PlaybackItem, which is then
 * given to the player. The track picker commands only send ShowAudioTrackSubtitlePickerMessage,
 * which the player page view model turns into its PickerType.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Playback;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.Media.Playback;

namespace Evtavo.ViewModels;

/// <summary>
/// The player's buttons: play/pause, speed, resolution, full screen and the track pickers.
/// </summary>
public sealed partial class PlayerControlsViewModel : ObservableRecipient,
    IRecipient<VLCMediaPlayerChangedMessage>, IRecipient<TogglePausePlayMessage>
{
    private readonly IWindowPresenterService _windowPresenterService;
    /// <summary>
    /// Null when the constructing thread has no dispatcher queue; every TryEnqueue below then does
    /// nothing.
    /// </summary>
    private readonly DispatcherQueue? _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
    private IMediaPlayer? _player;

    [ObservableProperty] private double _playbackSpeed = 1d;

    [ObservableProperty] private bool _isPlaying;

    [ObservableProperty] private bool _isFullscreen;

    [ObservableProperty] private string? _currentResolution;

    public MediaPlayerListViewModel Playlist { get; }

    public PlayerControlsViewModel(MediaPlayerListViewModel playlist, IWindowPresenterService windowPresenterService)
    {
        Playlist = playlist;
        _windowPresenterService = windowPresenterService;
        Playlist.PropertyChanged += OnPlaylistPropertyChanged;
        // Keeps IsFullscreen in step however the presenter changes, not only through
        // ToggleFullscreen.
        _windowPresenterService.WindowPresenterChanged += (_, _) => IsFullscreen = _windowPresenterService.IsFullScreen;
        IsFullscreen = _windowPresenterService.IsFullScreen;
        UpdateCurrentResolution();
        // Activation registers the IRecipient handlers with the messenger; without it, neither
        // message arrives.
        IsActive = true;
    }

    public void Receive(VLCMediaPlayerChangedMessage message)
    {
        // The old player is unsubscribed first, so a replaced player's state events can no longer
        // change IsPlaying.
        if (_player is not null)
        {
            _player.OnMediaPlaybackStateChanged -= OnPlaybackStateChanged;
        }
        _player = message.Value;
        if (_player is not null)
        {
            _player.OnMediaPlaybackStateChanged += OnPlaybackStateChanged;
            // The new player takes the speed chosen so far; for example, 1.5 set on the old player
            // stays 1.5.
            _player.MediaPlaybackRate = PlaybackSpeed;
        }
        // With no player, IsPlaying is false.
        IsPlaying = _player?.PlaybackState == MediaPlaybackState.Playing;
    }

    /// <summary>
    /// PlayPause runs on the dispatcher thread, whichever thread sent the message.
    /// </summary>
    public void Receive(TogglePausePlayMessage message) => _dispatcherQueue?.TryEnqueue(PlayPause);

    [RelayCommand]
    private void PlayPause()
    {
        if (_player is null)
        {
            return;
        }
        // Any state other than Playing, including buffering or opening, leads to Play.
        if (_player.PlaybackState == MediaPlaybackState.Playing)
        {
            _player.Pause();
        }
        else
        {
            _player.Play();
        }
    }

    /// <summary>Space, K and P; the arguments are typed loosely so that x:Bind accepts the method.</summary>
    public void PlayPauseKeyboardAccelerator_OnInvoked(object sender, object args)
    {
        if (args is KeyboardAcceleratorInvokedEventArgs invoked)
        {
            // Marking the event handled stops further processing of the key press.
            invoked.Handled = true;
        }
        PlayPause();
    }

    [RelayCommand]
    private void SetPlaybackSpeed(double speed) => PlaybackSpeed = speed;

    /// <summary>
    /// With no player, the speed is kept and applied when the next player arrives in Receive.
    /// </summary>
    partial void OnPlaybackSpeedChanged(double value)
    {
        if (_player is not null)
        {
            _player.MediaPlaybackRate = value;
        }
    }

    [RelayCommand]
    private void ToggleFullscreen()
    {
        _windowPresenterService.ToggleFullScreen();
        // The state is read back from the service rather than inverted, so IsFullscreen matches
        // the window.
        IsFullscreen = _windowPresenterService.IsFullScreen;
    }

    [RelayCommand]
    private void ShowAudioTrackPicker() =>
        Messenger.Send(new ShowAudioTrackSubtitlePickerMessage(AudioTrackSubtitlePickerShowType.SW_SHOW, AudioTrackSubtitlePickerType.TYPE_AUDIOTRACK));

    [RelayCommand]
    private void ShowSubtitleTrackPicker() =>
        Messenger.Send(new ShowAudioTrackSubtitlePickerMessage(AudioTrackSubtitlePickerShowType.SW_SHOW, AudioTrackSubtitlePickerType.TYPE_SUBTITLETRACK));

    /// <summary>Fills the resolution menu with the current item's resolutions, the current one checked.</summary>
    public void ResolutionPlayerMenuOpening(object sender, object e)
    {
        if (sender is not MenuFlyout menu)
        {
            return;
        }
        // The items are rebuilt on each opening so the list and the check mark follow the current
        // item; with no current item, the menu stays empty.
        menu.Items.Clear();
        var item = Playlist.CurrentItem;
        if (item is null)
        {
            return;
        }
        for (int i = 0; i < item.ResolutionsList.Count; i++)
        {
            // The closure needs its own copy: the for variable is shared across iterations, so
            // every item would otherwise pass the final count.
            int index = i;
            var menuItem = new ToggleMenuFlyoutItem
            {
                Text = item.ResolutionsList[i]?.ToString(),
                IsChecked = ReferenceEquals(item.ResolutionsList[i], item.CurSelectResolution)
            };
            menuItem.Click += (_, _) => ChangeResolution(index);
            menu.Items.Add(menuItem);
        }
    }

    /// <summary>Plays the current item at another resolution from the same position.</summary>
    public void ChangeResolution(int index)
    {
        var item = Playlist.CurrentItem;
        // The player's current position goes to the item as the resume point; when the item
        // refuses the switch (bad index, the current entry, no address), nothing changes.
        if (item is null || _player is null || !item.ChangeResolution(index, _player.Position))
        {
            return;
        }
        // SetSource reset the Lazy, so Value builds a new item that starts at the saved position
        // and is marked as coming from a resolution change.
        _player.CurPlaybackItem = item.PlaybackItem.Value;
        _player.Play();
        UpdateCurrentResolution();
    }

    private void OnPlaylistPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(MediaPlayerListViewModel.CurrentItem))
        {
            UpdateCurrentResolution();
        }
    }

    private void UpdateCurrentResolution()
    {
        var item = Playlist.CurrentItem;
        // Null when the item has no resolutions, even if CurSelectResolution is set.
        CurrentResolution = item is { ResolutionsList.Count: > 0 } ? item.CurSelectResolution?.ToString() : null;
    }

    /// <summary>
    /// State events may come on another thread, so IsPlaying is updated through the dispatcher.
    /// </summary>
    private void OnPlaybackStateChanged(IMediaPlayer sender, EventArgs args) =>
        _dispatcherQueue?.TryEnqueue(() => IsPlaying = sender.PlaybackState == MediaPlaybackState.Playing);
}
