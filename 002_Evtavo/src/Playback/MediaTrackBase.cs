using Windows.Globalization;
using Windows.Media.Core;

namespace Evtavo.Playback;

/// <summary>
///     Base class for media tracks, implements the Windows.Media.Core.IMediaTrack interface
///     Provides common base functionality for audio, video, and subtitle track classes
/// </summary>
public class MediaTrackBase : IMediaTrack
{
    #region Fields

    /// <summary>
    ///     Track display name - The name that users see in the player interface
    ///     This is typically the processed, user-friendly name from language or metadata
    /// </summary>
    private string trackDisplayName = string.Empty;

    /// <summary>
    ///     Whether the regular expression matches - Indicates whether the track matches user's filtering conditions
    /// </summary>
    private bool regexMatched;

    /// <summary>
    ///     Whether it's the default track - Indicates if this track should be selected by default when media loads
    /// </summary>
    private bool defaultSelect;

    /// <summary>
    ///     Track language string - The language identifier as reported by VLC or media source
    ///     This is the raw language code (e.g., "en", "zh", "ja") before being processed for display
    /// </summary>
    private string languageStr = string.Empty;

    /// <summary>
    ///     Track label - Additional descriptive text for the track, such as "Full subtitles", "Forced subtitles", etc.
    ///     This is different from displayName and provides more detailed information about the track
    /// </summary>
    private string label = string.Empty;

    /// <summary>
    ///     Media track type - The category of this track (Audio, Subtitle, Video)
    ///     This field is immutable and set during construction to identify the type of media this track represents
    /// </summary>
    private readonly MediaTrackKind trackKind;

    /// <summary>
    ///     Track ID - Unique identifier for this track within the media file
    ///     This corresponds to VLC's internal track identifier and is used for track selection
    /// </summary>
    private string id = string.Empty;

    #endregion

    #region Properties

    /// <summary>
    ///     Gets or sets the track display name
    ///     This is the primary name shown to users in the player interface
    /// </summary>
    public string displayName
    {
        // Language falls back to LanguageStr only when this value is null or empty, so setting it
        // also changes what Language returns.
        get => trackDisplayName;
        set => trackDisplayName = value;
    }

    /// <summary>
    ///     Gets or sets whether the track matches the regular expression
    ///     Used for filtering tracks based on user preferences or content rules
    /// </summary>
    public bool RegexMatched
    {
        get => regexMatched;
        set => regexMatched = value;
    }

    /// <summary>
    ///     Gets or sets whether it's the default track
    ///     Indicates if this track should be automatically selected when media loads
    /// </summary>
    public bool DefaultSelect
    {
        get => defaultSelect;
        set => defaultSelect = value;
    }

    /// <summary>
    ///     Gets the track language
    ///     Returns the display name if available, otherwise the raw language string
    /// </summary>
    public string Language => string.IsNullOrEmpty(displayName) ? LanguageStr : displayName;

    /// <summary>
    ///     Gets or sets the track language string
    ///     This is the raw language identifier from VLC (e.g., "en_US", "zh-CN")
    /// </summary>
    public string LanguageStr
    {
        get => languageStr;
        set => languageStr = value;
    }

    /// <summary>
    ///     Gets or sets the track label
    ///     Additional descriptive text such as "SDH", "Forced", "Full subtitles", etc.
    /// </summary>
    public string Label
    {
        get => label;
        set => label = value;
    }

    /// <summary>
    ///     Gets the media track type
    ///     Indicates whether this is an Audio, Subtitle, or Video track
    /// </summary>
    public MediaTrackKind TrackKind => trackKind;

    /// <summary>
    ///     Gets or sets the track ID
    ///     Unique identifier within the media file, used for VLC track selection
    /// </summary>
    public string Id
    {
        // The id is stored as a string form of the native int id. Subtitle selection uses
        // MediaSubtitleTrack.VlcSpu rather than this value.
        get => id;
        set => id = value;
    }

    #endregion

    #region Constructors

    /// <summary>
    ///     Initializes a new instance of the MediaTrackBase class
    /// </summary>
    /// <param name="trackType">Track type</param>
    /// <param name="language">Language identifier (can be language code or display name)</param>
    internal MediaTrackBase(MediaTrackKind trackType, string language)
    {
        // This constructor leaves displayName empty, so Language returns the raw string until a
        // display name is assigned.
        languageStr = language;
        trackKind = trackType;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MediaTrackBase"/> class from VLC media track data.
    /// This constructor populates all track properties using VLC's internal track information.
    /// </summary>
    /// <param name="mediaTrack">The VLC media track containing language, type, and identification information</param>
    /// <remarks>
    /// Construction process:
    /// 1. Sets display language label from VLC description
    /// 2. Stores raw language string for internal processing
    /// 3. Attempts to convert language code to human-readable display name using Windows language services
    /// 4. Preserves original track type for proper UI categorization
    /// 5. Sets track ID for VLC integration and player control
    /// 
    /// Language Processing:
    /// - Uses Windows.Globalization.Language for proper language code validation
    /// - Gracefully handles malformed language codes without throwing exceptions
    /// - Only sets displayName if the language is well-formed and can be resolved
    /// </remarks>
    protected MediaTrackBase(MediaTrack mediaTrack)
    {
        // Set track description label
        Label = mediaTrack.Description;

        // Store raw language string from VLC
        languageStr = mediaTrack.Language ?? string.Empty;

        // Attempt to convert language code to readable display name
        if (Windows.Globalization.Language.IsWellFormed(languageStr))
        {
            // Use Windows language service to get human-readable language name
            displayName = new Language(languageStr).DisplayName;
        }

        // Preserve original track type for proper categorization
        trackKind = mediaTrack.Kind;

        // Set track ID for VLC integration
        Id = mediaTrack.Id.ToString();
    }

    #endregion
}
