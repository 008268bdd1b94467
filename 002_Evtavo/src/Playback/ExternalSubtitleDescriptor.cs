namespace Evtavo.Playback;

/// <summary>
///     External subtitle descriptor, used to standardize the addition of external subtitles.
///     This immutable type encapsulates the necessary information for adding external subtitle files to media playback.
/// </summary>
public sealed class ExternalSubtitleDescriptor
{
    #region Properties

    /// <summary>
    ///     Gets the URL or identifier of the external subtitle file
    /// </summary>
    public string Url { get; init; } = string.Empty;

    /// <summary>
    ///     Gets the display name for the external subtitle
    /// </summary>
    public string DisplayName { get; init; } = string.Empty;

    /// <summary>
    ///     Gets the local file path of the downloaded subtitle
    /// </summary>
    public string LocalPath { get; init; } = string.Empty;

    /// <summary>
    ///     Gets a value indicating whether to select this subtitle by default
    /// </summary>
    public bool Select { get; init; }

    #endregion
}
