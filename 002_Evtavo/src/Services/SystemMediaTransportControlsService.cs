/*
 * Publishes the current video's title, thumbnail, timeline and playback status to the Windows
 * system media transport controls. It gets those controls from a private MediaPlayer that it owns.
 * The constructor sets up the controls disabled and in Closed status. UpdateDisplayAsync fills the
 * display updater and enables the controls, UpdatePosition and UpdateSystemMediaStatus push
 * playback state, CloseSystemMedia clears and disables them, and Dispose closes them and releases
 * the player. TransportControls becomes null after a failed initialization or after disposal, and
 * the update, close, enable and disable methods then return without doing anything. Exceptions
 * inside these methods are logged, not rethrown.
 */
using Evtavo.Helpers;
using Microsoft.Extensions.Logging;
using Windows.Media;
using Windows.Media.Playback;
using Windows.Storage.Streams;
using AppContext = System.AppContext;
using Exception = System.Exception;
using TimeSpan = System.TimeSpan;

namespace Evtavo.Services;

public sealed class SystemMediaTransportControlsService : ISystemMediaTransportControlsService, IDisposable
{
    private readonly ILogger<SystemMediaTransportControlsService> _logger;
    private readonly MediaPlayer _mediaPlayer;
    /// <summary>
    /// MinValue lets the first UpdatePosition call pass the 5-second throttle at once.
    /// </summary>
    private DateTime _lastUpdateTime = DateTime.MinValue;
    private bool _disposed;

    public SystemMediaTransportControlsService(ILogger<SystemMediaTransportControlsService>? logger = null)
    {
        // Fall back to the app's service provider when no logger is injected
        _logger = logger ?? App.GetService<ILogger<SystemMediaTransportControlsService>>();
        // This player is created only to reach its SystemMediaTransportControls, and Dispose
        // releases it.
        _mediaPlayer = new();

        InitializeSystemMediaTransportControls();

        _logger.LogDebug(LogMessages.SystemMediaTransportControlsInitialized);
    }

    /// <summary>
    /// Initializes the system media transport controls with default settings.
    /// </summary>
    private void InitializeSystemMediaTransportControls()
    {
        try
        {
            TransportControls = _mediaPlayer.SystemMediaTransportControls;
            if (TransportControls is null)
            {
                _logger.LogWarning(LogMessages.SystemMediaTransportControls);
                return;
            }

            // Configure with proper default settings
            TransportControls.IsEnabled = false;
            // Play, pause and stop are advertised while next and previous stay off. None of the
            // buttons show until Enable sets IsEnabled.
            TransportControls.IsPlayEnabled = true;
            TransportControls.IsPauseEnabled = true;
            TransportControls.IsStopEnabled = true;
            TransportControls.IsNextEnabled = false;
            TransportControls.IsPreviousEnabled = false;
            TransportControls.AutoRepeatMode = MediaPlaybackAutoRepeatMode.None;
            TransportControls.PlaybackStatus = MediaPlaybackStatus.Closed;

            // Immediately clear any existing display state to prevent initialization conflicts
            ClearDisplayUpdater();
            // Resets the throttle so that the first timeline push after initialization is not
            // skipped.
            _lastUpdateTime = DateTime.MinValue;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, LogMessages.SystemMediaTransportControlsInitializationFailed);
            // Null makes every later public call a no-op instead of a repeated failure.
            TransportControls = null;
        }
    }

    public SystemMediaTransportControls? TransportControls { get; private set; }

    /// <summary>
    /// Reports false when the controls could not be obtained or have been released.
    /// </summary>
    public bool IsEnabled => TransportControls?.IsEnabled ?? false;

    public async Task UpdateDisplayAsync(Uri? thumbnailUri, string title)
    {
        if (TransportControls is null)
        {
            _logger.LogWarning(LogMessages.TransportControlsNotAvailable);
            return;
        }

        try
        {
            // Get display updater first, then immediately ensure clean state for thumbnail setup
            var displayUpdater = TransportControls.DisplayUpdater;
            // ClearAll removes the previous item's title and thumbnail so they do not carry over
            // into the new item.
            ClearDisplayUpdater();
            displayUpdater.AppMediaId = XamlResources.MediaPlayer.GetLocalized();

            // Without a thumbnail only the cleared state is published
            if (thumbnailUri is null)
            {
                // This path publishes only the cleared state with the app media id and does not
                // call Enable.
                displayUpdater.Update();
                return;
            }

            // Set media type, title and thumbnail
            await SetMediaPropertiesAsync(displayUpdater, thumbnailUri, title);

            // Single update call with fully configured state
            displayUpdater.Update();
            // The controls are switched on only after a fully set display has been published.
            Enable();

            _logger.LogDebug(LogMessages.SystemMediaUpdatesDone + title);
            displayUpdater = null; // Prevent reuse
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, LogMessages.SystemMediaUpdateFailed + title);
        }
    }

    /// <summary>
    /// Common logic for setting media properties in display updater
    /// </summary>
    private async Task SetMediaPropertiesAsync(SystemMediaTransportControlsDisplayUpdater updater, Uri thumbnailUri, string title)
    {
        try
        {
            updater.Type = MediaPlaybackType.Video;
            updater.VideoProperties.Title = title;
            await SetThumbnailAsync(updater, thumbnailUri, title);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Setting media properties failed for {Title}", title);

            // Thumbnail failures are already caught inside SetThumbnailAsync, so this catch covers
            // failures in setting the type or title. It tries those two assignments once more.
            try
            {
                updater.Type = MediaPlaybackType.Video;
                updater.VideoProperties.Title = title;
            }
            catch (Exception fallbackEx)
            {
                _logger.LogError(fallbackEx, "Setting fallback media properties failed");
            }
        }
    }

    /// <summary>
    /// Common logic for setting thumbnail with fallback
    /// </summary>
    private async Task SetThumbnailAsync(SystemMediaTransportControlsDisplayUpdater updater, Uri? thumbnailUri, string title)
    {
        try
        {
            // From UpdateDisplayAsync the uri is never null here, because a null uri returns
            // earlier, so the default icon is used only when another caller passes null.
            if (thumbnailUri is not null)
            {
                updater.Thumbnail = RandomAccessStreamReference.CreateFromUri(thumbnailUri);
            }
            else
            {
                // Fallback to default thumbnail
                var defaultThumbPath = Path.Combine(AppContext.BaseDirectory, @"Assets\Others\WIN95.ico");
                // A missing icon file leaves the thumbnail unset and does not raise an error.
                if (File.Exists(defaultThumbPath))
                {
                    updater.Thumbnail = RandomAccessStreamReference.CreateFromUri(new(defaultThumbPath));
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, LogMessages.SystemMediaThumbnailSettingFailed + title);
        }
    }

    /// <summary>
    /// Updates the timeline properties for seeking based on playback position and duration.
    /// Sets the StartTime, MinSeekTime, MaxSeekTime, and EndTime of the SystemMediaTransportControlsTimelineProperties.
    /// </summary>
    public void UpdatePosition(TimeSpan position, TimeSpan duration)
    {
        // Positions are dropped while the controls are disabled, for example before
        // UpdateDisplayAsync has enabled them or after CloseSystemMedia.
        if (TransportControls is null || !IsEnabled)
        {
            return;
        }

        // Throttle the update frequency
        if (DateTime.Now - _lastUpdateTime < TimeSpan.FromSeconds(5))
        {
            return;
        }

        try
        {
            var timelineProperties = new SystemMediaTransportControlsTimelineProperties
            {
                StartTime = TimeSpan.Zero,
                MinSeekTime = TimeSpan.Zero,
                Position = position,
                MaxSeekTime = duration,
                EndTime = duration
            };

            TransportControls.UpdateTimelineProperties(timelineProperties);
            // The timestamp moves only after a successful push, so a failed update is retried on
            // the very next call.
            _lastUpdateTime = DateTime.Now;

            _logger.LogTrace(LogMessages.UpdatingTimelineWithPosition, position, duration);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, LogMessages.UpdatingTimelineWithPositionFailed);
        }
    }

    public void UpdateSystemMediaStatus(MediaPlaybackState state)
    {
        if (TransportControls is null)
        {
            return;
        }

        try
        {
            // Opening and Buffering both map to Changing, None maps to Stopped, and any other
            // state maps to Closed.
            var playbackStatus = MapPlaybackState(state);
            TransportControls.PlaybackStatus = playbackStatus;

            _logger.LogTrace(LogMessages.UpdatingMediaPlaybackStatus, state, playbackStatus);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, LogMessages.UpdatingMediaPlaybackStatusFailed);
        }
    }

    /// <summary>
    /// Maps MediaPlaybackState to corresponding MediaPlaybackStatus
    /// </summary>
    private static MediaPlaybackStatus MapPlaybackState(MediaPlaybackState state) => state switch
    {
        MediaPlaybackState.None => MediaPlaybackStatus.Stopped,
        MediaPlaybackState.Opening => MediaPlaybackStatus.Changing,
        MediaPlaybackState.Buffering => MediaPlaybackStatus.Changing,
        MediaPlaybackState.Playing => MediaPlaybackStatus.Playing,
        MediaPlaybackState.Paused => MediaPlaybackStatus.Paused,
        _ => MediaPlaybackStatus.Closed
    };

    /// <summary>
    /// Main function for closing system media.
    /// </summary>
    public void CloseSystemMedia()
    {
        if (TransportControls is null)
        {
            return;
        }

        try
        {
            // The order matters: set Closed, clear the display, then publish the empty state with
            // Update before disabling, so the overlay does not keep the last title.
            TransportControls.PlaybackStatus = MediaPlaybackStatus.Closed;
            ClearDisplayUpdater();
            TransportControls.DisplayUpdater.Update();
            Disable();

            _logger.LogDebug(LogMessages.SystemMediaClosed);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, LogMessages.SystemMediaCloseFailed);
        }
    }

    public void Enable()
    {
        if (TransportControls is null)
        {
            return;
        }

        try
        {
            TransportControls.IsEnabled = true;
            _logger.LogTrace(LogMessages.SystemMediaTransportControlsEnabled);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, LogMessages.SystemMediaTransportControlsEnableFailed);
        }
    }

    public void Disable()
    {
        if (TransportControls is null)
        {
            return;
        }

        try
        {
            TransportControls.IsEnabled = false;
            _logger.LogTrace(LogMessages.SystemMediaTransportControlsDisabled);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, LogMessages.SystemMediaTransportControlsDisableFailed);
        }
    }

    /// <summary>
    /// Private method for clearing display updater
    /// </summary>
    private void ClearDisplayUpdater()
    {
        try
        {
            // The null-conditional covers the null state. A failed clear is only logged so that
            // the caller can still carry on with its own steps.
            TransportControls?.DisplayUpdater.ClearAll();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, LogMessages.ClearingDisplayUpdaterFailed);
        }
    }

    public void Dispose()
    {
        // Makes Dispose idempotent, so a second call does nothing.
        if (_disposed)
        {
            return;
        }

        try
        {
            CloseSystemMedia();
            _mediaPlayer?.Dispose();
            // Setting this to null turns any later public call into a no-op.
            TransportControls = null;

            _logger.LogDebug(LogMessages.SystemMediaTransportControlsDisposed);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, LogMessages.SystemMediaTransportControlsDisposeFailed);
        }
        finally
        {
            // Set in finally so that a failure while closing still marks the service as disposed
            // and is not retried.
            _disposed = true;
        }
    }
}
