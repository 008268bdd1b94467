using Microsoft.UI.Dispatching;
using Windows.Foundation;
using Windows.Media;
using Windows.Media.Playback;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Configuration;
using Evtavo.Enums;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.Models;
using Evtavo.Playback;
using Evtavo.Utils;
using Evtavo.Helpers;
using Evtavo.ViewModels;

namespace Evtavo.Controls.Managers;

/// <summary>
/// Manages media player lifecycle, initialization, and media-related operations
/// </summary>
public class PlayerElementMediaManager : IDisposable
{
    private readonly PlayerElementService _playerElementService;
    private readonly ISystemMediaTransportControlsService _systemMediaTransportControlsService;
    private readonly IDisplayRequestHelper _displayRequestHelper;
    private IMediaPlayer? _vlcMediaPlayer;
    private Size _viewSize;
    private Size _aspectRatio;

    private bool _disposedValue;

    public IMediaPlayer? MediaPlayer => _vlcMediaPlayer;
    public MediaPlayerKitPlayer? PlayerKitPlayer => _vlcMediaPlayer as MediaPlayerKitPlayer;
    public event EventHandler<EventArgs>? ClearViewRequested;

    public PlayerElementMediaManager(PlayerElementService playerElementService, ISystemMediaTransportControlsService transportControlsService)
    {
        _playerElementService = playerElementService;
        _systemMediaTransportControlsService = transportControlsService;
        _displayRequestHelper = new DisplayRequestHelper();
        // Hardware media-key handlers are attached once, for the life of this manager, not per
        // player instance.
        InitializeSystemTransportControls();
    }

    /// <summary>
    /// Initializes system media transport controls event handlers
    /// </summary>
    private void InitializeSystemTransportControls()
    {
        _systemMediaTransportControlsService.TransportControls.ButtonPressed += TransportControls_ButtonPressed;
        _systemMediaTransportControlsService.TransportControls.PlaybackPositionChangeRequested += TransportControls_PlaybackPositionChangeRequested;
    }

    /// <summary>
    /// Initializes the media player and subscribes to events
    /// </summary>
    public async Task<bool> InitializeAsync(string[] swapChainOptions)
    {
        LogService.Log("InitializeAsync called");
        // Any previous player is torn down first, so repeated calls leave at most one live player
        // and one set of event subscriptions.
        await DisposeMediaPlayerAsync();
        try
        {
            // Create new media player using the service: the native player check box of the
            // settings page, or a failed swap chain of this player element, plays through LibVLC.
            _vlcMediaPlayer = GlobalSetting.Instance._bIsOpenNativeVLCPlayer || GlobalSetting.Instance._IsLibVLCSharpModeSwitched
                ? App.GetService<MediaLibVlcService>().CreateNewMediaVLCPlayer(swapChainOptions)
                : App.GetService<MediaPlayerKitService>().CreateNewMediaPlayer();
            
            if (_vlcMediaPlayer == null)
            {
                return false;
            }
            
            // Subscribe to MediaPlayer events
            SubscribeToMediaPlayerEvents();
                
            // The new player is announced only after its events are wired, so listeners never see
            // a player whose state changes go unreported. The announcement is queued behind the
            // one that disposing the previous player queued, and names the player current when it
            // runs, so listeners end with the live player.
            UIDispatcher.TryEnqueue(() => WeakReferenceMessenger.Default.Send(new VLCMediaPlayerChangedMessage(_vlcMediaPlayer)));
            LogService.Log("Successfully created new MediaPlayer");
            return true;
        }
        catch (Exception ex)
        {
            LogService.Log($"Failed to create MediaPlayer: {ex.Message}");
            var message = $"{StringResourceType.FailedToInitializeNotificationTitle.GetFormateString()}{ResourceHelper.GetString("ErrorSeparator")}{ex.Message}";
            // The 100 passed with a critical style appears to set the toast's level for failures;
            // volume and seek toasts pass 0.
            WeakReferenceMessenger.Default.Send(new UpdateToastMessage(message, 100, true));
            return false;
        }
    }

    /// <summary>
    /// Subscribes to VLC media player events
    /// </summary>
    private void SubscribeToMediaPlayerEvents()
    {
        if (_vlcMediaPlayer == null)
        {
            return;
        }

        _vlcMediaPlayer.OnMediaPlaybackStateChanged += OnMediaPlaybackStateChanged;
        _vlcMediaPlayer.OnMediaPositionChanged += OnMediaPositionChanged;
        _vlcMediaPlayer.OnMediaEncounteredError += OnMediaEncounteredError;
    }

    /// <summary>
    /// Unsubscribes from VLC media player events
    /// </summary>
    private void UnsubscribeFromMediaPlayerEvents()
    {
        if (_vlcMediaPlayer == null)
        {
            return;
        }

        _vlcMediaPlayer.OnMediaPlaybackStateChanged -= OnMediaPlaybackStateChanged;
        _vlcMediaPlayer.OnMediaPositionChanged -= OnMediaPositionChanged;
        _vlcMediaPlayer.OnMediaEncounteredError -= OnMediaEncounteredError;
    }

    /// <summary>
    /// Updates the view size and recalculates crop geometry
    /// </summary>
    public void UpdateViewSize(Size newSize)
    {
        _viewSize = newSize;
        UpdateCropGeometry();
    }

    public void UpdateVLCPlayerCropGeometry()
    {
         UpdateCropGeometry();
    }

    /// <summary>
    /// Updates the aspect ratio and recalculates crop geometry
    /// </summary>
    public void UpdateAspectRatio(Size newAspectRatio)
    {
        _aspectRatio = newAspectRatio;
        UpdateCropGeometry();
    }

    /// <summary>
    /// Updates the crop geometry for the current view and video dimensions
    /// </summary>
    private void UpdateCropGeometry()
    {
        // Crop is recomputed only once a player exists and the view has a positive size; before
        // layout the size is zero and the update is skipped.
        if (_vlcMediaPlayer == null || _viewSize.Width <= 0 || _viewSize.Height <= 0)
        {
            return;
        }

        // Video dimensions are read live from the player, so a call made before the stream reports
        // its size passes whatever the player holds at that moment.
        var cropGeometry = _playerElementService.CalculateCropGeometry(
            _viewSize, 
            _aspectRatio, 
            (int)_vlcMediaPlayer.VideoSizeWidth, 
            (int)_vlcMediaPlayer.VideoSizeHeight);

        // The crop rectangle is given in normalized units, not in pixels.
        if (_vlcMediaPlayer is MediaVLCPlayer libVlcPlayer)
        {
            libVlcPlayer.NormalizedCropRect = cropGeometry;
            return;
        }
        PlayerKitPlayer!.NormalizedCropRect = (
            (float)cropGeometry.X,
            (float)cropGeometry.Y,
            (float)cropGeometry.Width,
            (float)cropGeometry.Height);
    }

    /// <summary>
    /// Sends a progress update message (used when innerViewScrollViewer changes)
    /// </summary>
    public void SendProgressUpdate()
    {
        WeakReferenceMessenger.Default.Send(new UpdateProgressChangedMessage(true));
    }

    /// <summary>
    /// Stops media playback
    /// </summary>
    public void Stop()
    {
        _vlcMediaPlayer?.Stop();
    }

    /// <summary>
    /// Handles media playback state changes from VLC
    /// </summary>
    private void OnMediaPlaybackStateChanged(IMediaPlayer sender, EventArgs args)
    {
        bool shouldActivateRequest = _playerElementService.ShouldActivateDisplayRequest(sender.PlaybackState);
        // The active flag is checked in both directions so each request is taken once and released
        // once; repeated state events do not stack requests.
        if (shouldActivateRequest && !_displayRequestHelper.IsRequestActived)
        {
            _displayRequestHelper.ActiveDisplayRequest();
        }
        else if (!shouldActivateRequest && _displayRequestHelper.IsRequestActived)
        {
            _displayRequestHelper.ReleaseDisplayRequest();
        }

        // The system media overlay is updated after the display request so it reflects the same
        // state.
        _systemMediaTransportControlsService.UpdateSystemMediaStatus(sender.PlaybackState);
    }
    
    /// <summary>
    /// Handles media position changes from VLC
    /// </summary>
    private void OnMediaPositionChanged(IMediaPlayer sender, EventArgs args)
    {
        _systemMediaTransportControlsService.UpdatePosition(sender.Position, sender.NaturalDuration);
    }
    
    /// <summary>
    /// Handles media encountered error from VLC
    /// </summary>
    private void OnMediaEncounteredError(IMediaPlayer sender, EventArgs args)
    {
        // On a playback error the system media session is closed, and media keys stop offering
        // controls for the failed item.
        _systemMediaTransportControlsService.CloseSystemMedia();
    }

    /// <summary>
    /// Handles system media transport control button presses
    /// </summary>
    private void TransportControls_ButtonPressed(SystemMediaTransportControls sender, SystemMediaTransportControlsButtonPressedEventArgs args)
    {
        // Media keys can arrive between player instances, while the field is null; such presses
        // are dropped.
        if (_vlcMediaPlayer == null)
        {
            return;
        }

        switch (args.Button)
        {
            case SystemMediaTransportControlsButton.Play:
                _vlcMediaPlayer.Play();
                break;
            case SystemMediaTransportControlsButton.Pause:
                _vlcMediaPlayer.Pause();
                break;
            case SystemMediaTransportControlsButton.Stop:
                // Stop clears the current item instead of calling Stop, so the player is left with
                // nothing loaded.
                _vlcMediaPlayer.CurPlaybackItem = null;
                break;
            case SystemMediaTransportControlsButton.FastForward:
                // Seeking by a fixed step is not clamped here; going past the ends is left to the
                // player's Position setter.
                _vlcMediaPlayer.Position += PlayerElementConfiguration.SeekStepSize;
                break;
            case SystemMediaTransportControlsButton.Rewind:
                _vlcMediaPlayer.Position -= PlayerElementConfiguration.SeekStepSize;
                break;
        }
    }

    /// <summary>
    /// Handles system media transport control position change requests
    /// </summary>
    private void TransportControls_PlaybackPositionChangeRequested(SystemMediaTransportControls sender, PlaybackPositionChangeRequestedEventArgs args)
    {
        if (_vlcMediaPlayer != null)
        {
            _vlcMediaPlayer.Position = args.RequestedPlaybackPosition;
        }
    }

    /// <summary>
    /// Disposes the media player and related resources
    /// </summary>
    public async Task DisposeMediaPlayerAsync()
    {
        if (_vlcMediaPlayer != null)
        {
            // Unsubscribing comes first so no state, position or error event from the closing
            // player reaches the system controls after they are closed.
            UnsubscribeFromMediaPlayerEvents();
            _systemMediaTransportControlsService.CloseSystemMedia();
            _vlcMediaPlayer.CurPlaybackItem?.Uninit();
            _vlcMediaPlayer.Close();
            // The announcement goes through the UI dispatcher, while the field is cleared
            // immediately, so listeners may still hold the old player briefly. It names the player
            // current when it runs: null, or the one InitializeAsync created meanwhile.
            UIDispatcher.TryEnqueue(()=> WeakReferenceMessenger.Default.Send(new VLCMediaPlayerChangedMessage(_vlcMediaPlayer)));
            _vlcMediaPlayer = null;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The display helper is released here, not per player, so the screen stays awake until the
        // manager itself is disposed.
        if (!_disposedValue & disposing)
        {
            // Release display request
            _displayRequestHelper?.ReleaseDisplayRequest();
            _displayRequestHelper?.Dispose();

            // Unsubscribe from events

            _systemMediaTransportControlsService.TransportControls.ButtonPressed -= TransportControls_ButtonPressed;
            _systemMediaTransportControlsService.TransportControls.PlaybackPositionChangeRequested -= TransportControls_PlaybackPositionChangeRequested;

            _disposedValue = true;
        }
    }
}
