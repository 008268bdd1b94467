namespace Evtavo.Configuration;

/// <summary>Naming and choice rules of the audio and subtitle tracks.</summary>
public static class MediaTrackConfiguration
{
    public const int MaxTrackNameLength = 20;
    public const int RegexMatchWeight = 100;
    public const int DefaultSelectWeight = 50;
    public const string DefaultSubtitleTrackNameFormat = "{0}";
    public const string UnknownSubtitleLanguage = "";
    public static readonly TimeSpan TrackSelectionDebounceDelay = TimeSpan.FromMilliseconds(300);
    /// <summary>Lower case, with the dot, as Path.GetExtension gives them.</summary>
    public static readonly string[] SupportedSubtitleExtensions = [".srt", ".ass", ".ssa", ".sub", ".vtt"];
}
