namespace Evtavo.Playback;

/// <summary>
///     Represents an audio track for media playback, the sibling of MediaSubtitleTrack
/// </summary>
public class MediaAudioTrack : MediaTrackBase
{
    private readonly MediaTrack track;

    /// <summary>
    ///     The player's id for this track, used to select it
    /// </summary>
    public int AudioTrackId => track.Id;

    /// <summary>
    ///     Ranks tracks for the default choice: more channels first, then the higher sample rate
    /// </summary>
    public long QualityScore => track.Channels * 1_000_000L + track.SampleRate;

    public MediaAudioTrack(MediaTrack audioTrack) : base(audioTrack)
    {
        track = audioTrack;
        // A track without a language shows its description instead.
        if (string.IsNullOrEmpty(displayName) && string.IsNullOrEmpty(LanguageStr))
            displayName = audioTrack.Description;
    }

    /// <summary>
    ///     Gets detailed track information
    /// </summary>
    public string GetDetailedInfo()
    {
        var info = new List<string>();
        if (!string.IsNullOrEmpty(Language))
            info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_Language + Services.MediaTrackService.GetLanguageDisplayName(Language));
        if (!string.IsNullOrEmpty(track.Codec))
            info.Add(Data.EvtavoStrings.Current.MediaSubtitleTrack_Encoding + track.Codec);
        if (track.Channels > 0) info.Add($"{track.Channels}ch");
        if (track.SampleRate > 0) info.Add($"{track.SampleRate}Hz");
        return string.Join(Data.EvtavoStrings.Current.Comma, info);
    }

    public override string ToString() => $"Audio: {displayName} (Id: {AudioTrackId})";
}
