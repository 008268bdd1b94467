/*
 * Fixed log texts for the system media transport controls service, one constant per step and
 * outcome; some are prefixes that callers finish, and some are templates with named holes.
 */
namespace Evtavo.Services;

/// <summary>
/// Log lines of the system media transport controls service.
/// </summary>
internal static class LogMessages
{
    public const string SystemMediaTransportControls = "System media transport controls";
    public const string SystemMediaTransportControlsInitialized = "System media transport controls initialized";
    public const string SystemMediaTransportControlsInitializationFailed = "System media transport controls initialization failed";
    public const string TransportControlsNotAvailable = "Transport controls not available";
    /// <summary>
    /// The three texts ending in a colon and a space are prefixes, and the detail is appended after
    /// them.
    /// </summary>
    public const string SystemMediaUpdatesDone = "System media updates done: ";
    public const string SystemMediaUpdateFailed = "System media update failed: ";
    public const string SystemMediaThumbnailSettingFailed = "System media thumbnail setting failed: ";
    /// <summary>
    /// The braced names are placeholders of a message-template logger, not string.Format indexes;
    /// passing this text to string.Format would throw FormatException.
    /// </summary>
    public const string UpdatingTimelineWithPosition = "Updating timeline with position {Position} of {Duration}";
    public const string UpdatingTimelineWithPositionFailed = "Updating timeline with position failed";
    /// <summary>
    /// Template placeholders bind by position, not by name, so the arguments must come in the order
    /// State, then PlaybackStatus.
    /// </summary>
    public const string UpdatingMediaPlaybackStatus = "Updating media playback status {State} to {PlaybackStatus}";
    public const string UpdatingMediaPlaybackStatusFailed = "Updating media playback status failed";
    public const string SystemMediaClosed = "System media closed";
    public const string SystemMediaCloseFailed = "System media close failed";
    public const string SystemMediaTransportControlsEnabled = "System media transport controls enabled";
    public const string SystemMediaTransportControlsEnableFailed = "System media transport controls enable failed";
    public const string SystemMediaTransportControlsDisabled = "System media transport controls disabled";
    public const string SystemMediaTransportControlsDisableFailed = "System media transport controls disable failed";
    /// <summary>
    /// Follows the service's pattern: each action has a success text and a matching Failed text.
    /// </summary>
    public const string ClearingDisplayUpdaterFailed = "Clearing display updater failed";
    public const string SystemMediaTransportControlsDisposed = "System media transport controls disposed";
    public const string SystemMediaTransportControlsDisposeFailed = "System media transport controls dispose failed";
}
