namespace Evtavo.Playback;

/// <summary>
///     Represents a subtitle track for media playback
/// </summary>
public class MediaSubtitleTrack : MediaTrackBase
{
    #region Fields

    /// <summary>
    ///     Indicates whether this is the default subtitle track
    /// </summary>
    private bool defaultSelect;

    /// <summary>
    ///     The subtitle encoding format
    /// </summary>
    private readonly string encoding;

    /// <summary>
    ///     VLC subtitle track identifier
    /// </summary>
    private int vlcSpu;

    /// <summary>
    ///     Indicates whether this is an external subtitle file
    /// </summary>
    private bool isExternal;

    /// <summary>
    ///     External subtitle file path
    /// </summary>
    private string externalFilePath;

    /// <summary>
    ///     Subtitle type (SRT, ASS, VTT, etc.)
    /// </summary>
    private string subtitleType;

    /// <summary>
    ///     Subtitle priority (higher value indicates higher priority)
    /// </summary>
    private int priority;

    #endregion

    #region Properties

    /// <summary>
    ///     Gets or sets whether this is the default subtitle track
    /// </summary>
    public bool DefaultSelect
    {
        // This property hides MediaTrackBase.DefaultSelect with its own field, so code that reads
        // a subtitle through a MediaTrackBase reference sees the base value instead of this one.
        get => defaultSelect;
        set => defaultSelect = value;
    }

    /// <summary>
    ///     Gets the subtitle encoding format
    /// </summary>
    public string Encoding => encoding;

    /// <summary>
    ///     Gets or sets the VLC subtitle track identifier
    /// </summary>
    public int VlcSpu
    {
        get => vlcSpu;
        set => vlcSpu = value;
    }

    /// <summary>
    ///     Gets or sets whether this is an external subtitle file
    /// </summary>
    public bool IsExternal
    {
        get => isExternal;
        set => isExternal = value;
    }

    /// <summary>
    ///     Gets or sets the external subtitle file path
    /// </summary>
    public string ExternalFilePath
    {
        get => externalFilePath;
        set => externalFilePath = value;
    }

    /// <summary>
    ///     Gets or sets the subtitle type (SRT, ASS, VTT, etc.)
    /// </summary>
    public string SubtitleType
    {
        get => subtitleType;
        set => subtitleType = value;
    }

    /// <summary>
    ///     Gets or sets the subtitle priority (higher value indicates higher priority)
    /// </summary>
    public int Priority
    {
        get => priority;
        set => priority = value;
    }

    #endregion

    #region Constructors

    /// <summary>
    ///     Initializes a new instance of the MediaSubtitleTrack class with the specified parameters
    /// </summary>
    public MediaSubtitleTrack(MediaTrack textTrack) : base(textTrack)
    {
        // A null codec falls back to the localized unknown text, so DetermineSubtitleType gets a
        // non-empty string and returns that text in upper case instead of the auto type.
        encoding = textTrack.Codec ?? Data.EvtavoStrings.Current.Init_UNKNOWN;
        // This must run after the encoding field is set, because the Encoding property reads that
        // field.
        SubtitleType = DetermineSubtitleType(Encoding);
        IsExternal = false;
        // Embedded tracks use the native track id as their SPU number, and the list later matches
        // on this value to select tracks.
        VlcSpu = textTrack.Id;
    }

    /// <summary>
    ///     Initializes a new instance of the MediaSubtitleTrack class with the specified name
    /// </summary>
    /// <param name="language">Track name or description</param>
    public MediaSubtitleTrack(string language = "") : base(Windows.Media.Core.MediaTrackKind.TimedMetadata, language)
    {
        // The value -1 means the track has no SPU number, and it is also the value
        // GetSelectedVlcSpu returns when nothing is selected.
        VlcSpu = -1; // External subtitles don't have a VLC track ID by default
        encoding = Data.EvtavoStrings.Current.Init_UNKNOWN;
        IsExternal = true;
        SubtitleType = Data.EvtavoStrings.Current.Init_AUTO;
        Priority = 0; // Initial low priority
        // The name given here is stored both as the raw language and as the display name. Because
        // of this, Language returns it unless the display name is later replaced.
        displayName = language;
    }

    #endregion

    #region Methods

    /// <summary>
    ///     Generates a display name for this subtitle track
    /// </summary>
    /// <param name="track">Media track information</param>
    /// <returns>Generated display name</returns>
    private string GenerateDisplayName(
        MediaTrack track)
    {
        // If VLC provides a description, use it directly
        if (!string.IsNullOrEmpty(track.Description)) return TruncateFileName(track.Description);

        // If there is a language description, combine language with encoding information
        if (!string.IsNullOrEmpty(track.Language))
        {
            // The language branch is used only when there is no description, so this name can
            // carry a type suffix. For example, a language with an SRT type becomes "<language>
            // (SRT)".
            var languageDisplayName =
                Services.MediaTrackService.GetLanguageDisplayName(track.Language);
            if (!string.IsNullOrEmpty(SubtitleType) && SubtitleType != Data.EvtavoStrings.Current.Init_AUTO)
                return $"{languageDisplayName} ({SubtitleType})";
            return languageDisplayName;
        }

        // Otherwise use the default numbered name
        return string.Format(Configuration.MediaTrackConfiguration.DefaultSubtitleTrackNameFormat, track.Id);
    }

    /// <summary>
    ///     Determines the subtitle type based on encoding format
    /// </summary>
    /// <param name="codec">Encoding format</param>
    /// <returns>Subtitle type</returns>
    private string DetermineSubtitleType(string codec)
    {
        if (string.IsNullOrEmpty(codec)) return Data.EvtavoStrings.Current.Init_AUTO;

        // Codec matching ignores case, so "srt" and "SRT" map to the same type. Codecs that are
        // not listed come back upper-cased, and CalculatePriority ranks those at the lowest format
        // weight of 5.
        var upperCodec = codec.ToUpperInvariant();
        return upperCodec switch
        {
            "SRT" => Data.EvtavoStrings.Current.SUB_SRT,
            "SUB" => Data.EvtavoStrings.Current.SUB_SUB,
            "ASS" => Data.EvtavoStrings.Current.SUB_ASS,
            "VTT" => Data.EvtavoStrings.Current.SUB_VTT,
            "TTML" => Data.EvtavoStrings.Current.SUB_TTML,
            "DVB" => Data.EvtavoStrings.Current.SUB_DVB,
            "PGS" => Data.EvtavoStrings.Current.SUB_PGS,
            _ => codec.ToUpperInvariant()
        };
    }

    /// <summary>
    ///     Calculates subtitle priority based on multiple factors
    /// </summary>
    /// <returns>Calculated priority value (higher value indicates higher priority)</returns>
    private int CalculatePriority()
    {
        // The total is the sum of a regex weight, a default weight, a format weight of 5 to 30,
        // and 50 for external tracks. For example, an external ASS track with no other flags
        // scores 30 + 50 = 80.
        var basePriority = 0;

        // Regex matching success gets high priority
        if (RegexMatched) basePriority += Configuration.MediaTrackConfiguration.RegexMatchWeight;

        // Default subtitle gets medium priority
        if (DefaultSelect) basePriority += Configuration.MediaTrackConfiguration.DefaultSelectWeight;

        // Determine encoding format priority based on subtitle type
        var formatPriority = SubtitleType switch
        {
            var type when type == Data.EvtavoStrings.Current.SUB_ASS => 30,
            var type when type == Data.EvtavoStrings.Current.SUB_SUB => 25,
            var type when type == Data.EvtavoStrings.Current.SUB_SRT => 20,
            var type when type == Data.EvtavoStrings.Current.SUB_VTT => 15,
            var type when type == Data.EvtavoStrings.Current.SUB_PGS => 10,
            _ => 5
        };
        basePriority += formatPriority;

        // External subtitle gets extra bonus priority
        if (IsExternal) basePriority += 50;

        return basePriority;
    }
    /// <summary>
    ///     Sets this track as an external subtitle file
    /// </summary>
    /// <param name="filePath">Subtitle file path</param>
    /// <param name="displayName">Display name</param>
    public void SetAsExternalFile(string filePath, string displayName = null)
    {
        // The order matters. IsExternal and SubtitleType must be set before CalculatePriority
        // runs, or the score would miss the external bonus and use the old format weight.
        IsExternal = true;
        ExternalFilePath = filePath;

        // If no display name is specified, generate one from the file name
        if (!string.IsNullOrEmpty(displayName))
        {
            this.displayName = displayName;
        }
        else
        {
            // A display name is generated only when none is given. It uses the file name without
            // its extension, cut to 32 characters.
            var fileName = Path.GetFileNameWithoutExtension(filePath);
            this.displayName = TruncateFileName(fileName); // Smart truncation of external filenames
        }

        // Path.GetExtension returns an empty string when there is no extension, so such files get
        // the auto type and the lowest format weight.
        var extension = Path.GetExtension(filePath).ToLowerInvariant();
        SubtitleType = extension switch
        {
            ".srt" => Data.EvtavoStrings.Current.SUB_SRT,
            ".sub" => Data.EvtavoStrings.Current.SUB_SUB,
            ".ass" => Data.EvtavoStrings.Current.SUB_ASS,
            ".vtt" => Data.EvtavoStrings.Current.SUB_VTT,
            ".ttml" => Data.EvtavoStrings.Current.SUB_TTML,
            ".dvb" => Data.EvtavoStrings.Current.SUB_DVB,
            _ => Data.EvtavoStrings.Current.Init_AUTO
        };

        // Recalculate priority for the external subtitle
        Priority = CalculatePriority();
    }

    /// <summary>
    ///     Gets detailed track information
    /// </summary>
    /// <returns>Track detailed information string</returns>
    public string GetDetailedInfo()
    {
        var info = new List<string>();

        if (!string.IsNullOrEmpty(Language))
            info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_Language +
                     Services.MediaTrackService.GetLanguageDisplayName(Language));

        info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_Type + SubtitleType);
        info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_Encoding + Encoding);

        if (IsExternal && !string.IsNullOrEmpty(ExternalFilePath))
            info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_File + Path.GetFileName(ExternalFilePath));
        else
            info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_EmbeddedTrack);

        if (DefaultSelect) info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_DefaultTrack);

        return string.Join(Data.EvtavoStrings.Current.Comma, info);
    }

    /// <summary>
    ///     Compares subtitle track priority
    /// </summary>
    /// <param name="other">Other subtitle track to compare</param>
    /// <returns>Comparison result</returns>
    public int ComparePriority(MediaSubtitleTrack other)
    {
        // A null comparand ranks below any track, so this track compares as greater.
        if (other == null) return 1;
        return Priority.CompareTo(other.Priority);
    }

    /// <summary>
    ///     Checks if the subtitle file is available
    /// </summary>
    /// <returns>Returns true if the subtitle file is available, false otherwise</returns>
    public bool IsAvailable()
    {
        // Only external tracks are checked on disk. The file is checked every time this is called,
        // so the result can change while playback is running.
        if (!IsExternal) return true; // Embedded tracks are always available

        return !string.IsNullOrEmpty(ExternalFilePath) && File.Exists(ExternalFilePath);
    }

    /// <summary>
    ///     Returns a string representation of this track
    /// </summary>
    /// <returns>String description of the track</returns>
    public override string ToString()
    {
        var priorityText = IsExternal ? Data.EvtavoStrings.Current.Init_EXTERNAL : Data.EvtavoStrings.Current.Init_EMBEDDED;
        return $"Subtitle: {displayName} ({priorityText}, Priority: {Priority}, VLC SPU: {VlcSpu})";
    }

    /// <summary>
    ///     Intelligently truncates filename to fit specified character length
    /// </summary>
    /// <param name="fileName">Original filename</param>
    /// <param name="maxLength">Maximum character length</param>
    /// <returns>Truncated filename, appends "..." if truncated</returns>
    private static string TruncateFileName(string fileName, int maxLength = 32)
    {
        if (string.IsNullOrEmpty(fileName)) return fileName;

        if (fileName.Length <= maxLength) return fileName;

        // The text is cut to maxLength characters and the truncation marker is appended, so the
        // result is longer than maxLength.
        return fileName.Substring(0, maxLength) + Data.EvtavoStrings.Current.Truncat;
    }
    #endregion
}
