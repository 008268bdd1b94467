using App.Callbacks;
using Windows.Media.Core;

namespace Evtavo.Playback;

/// <summary>
///     Represents a basic user-modifiable information structure for video track data used in playback
/// </summary>
/// <remarks>
///     This immutable type is designed to decouple upstream callers from Core's basic data model while
///     providing a more standardized interface that aligns with system media playback and integrates seamlessly
///     with other legacy codebases.
/// </remarks>
public sealed class MediaTrack
{
    #region Properties

    /// <summary>
    ///     Gets the track identifier
    /// </summary>
    public int Id { get; init; }

    /// <summary>
    ///     Gets the kind of track
    /// </summary>
    public MediaTrackKind Kind { get; init; }

    /// <summary>
    ///     Gets the language of the track
    /// </summary>
    public string Language { get; init; } = string.Empty;

    /// <summary>
    ///     Gets the description of the track
    /// </summary>
    public string Description { get; init; } = string.Empty;

    /// <summary>
    ///     Gets the codec of the track
    /// </summary>
    public string Codec { get; init; } = string.Empty;

    /// <summary>
    ///     Gets the bitrate of the track
    /// </summary>
    public uint Bitrate { get; init; }

    /// <summary>
    ///     Gets the number of audio channels
    /// </summary>
    public uint Channels { get; init; }

    /// <summary>
    ///     Gets the sample rate in Hz
    /// </summary>
    public uint SampleRate { get; init; }

    /// <summary>
    ///     Gets the video width in pixels
    /// </summary>
    public int Width { get; init; }

    /// <summary>
    ///     Gets the video height in pixels
    /// </summary>
    public int Height { get; init; }

    /// <summary>
    ///     Gets the video frame rate
    /// </summary>
    public float FrameRate { get; init; }

    #endregion

    #region Public Methods

    /// <summary>
    ///     Creates a MediaTrack from native track information
    /// </summary>
    /// <param name="trackInfo">The track info to convert</param>
    /// <returns>A new MediaTrack instance</returns>
    internal static MediaTrack FromSourceTrack(NativeTrackInfo trackInfo)
    {
        // Bitrate is never set here, so tracks built this way always have a Bitrate of 0.
        return new MediaTrack
        {
            Id = trackInfo.GetTrackId(),
            Kind = ConvertTrackKind(trackInfo.GetTrackType()),
            Language = trackInfo.GetLanguage(),
            Description = trackInfo.GetDescription(),
            Codec = trackInfo.GetCodec(),
            Channels = (uint)(trackInfo.GetChannels() < 0 ? 0 : trackInfo.GetChannels()),
            SampleRate = (uint)(trackInfo.GetRate() < 0 ? 0 : trackInfo.GetRate()),
            Width = trackInfo.GetWidth(),
            Height = trackInfo.GetHeight(),
            FrameRate = trackInfo.GetFrameRate()
        };
    }

    /// <summary>
    ///     Converts internal track type to MediaTrackKind
    /// </summary>
    /// <param name="trackType">The internal track type</param>
    /// <returns>The corresponding MediaTrackKind</returns>
    private static MediaTrackKind ConvertTrackKind(InfoBlock trackType)
    {
        // Any track type that is not mapped is reported as Video. An unrecognised native type
        // therefore shows up as a video track.
        return trackType switch
        {
            InfoBlock.Audio => MediaTrackKind.Audio,
            InfoBlock.Video => MediaTrackKind.Video,
            InfoBlock.Text => MediaTrackKind.TimedMetadata,
            _ => MediaTrackKind.Video
        };
    }

    #endregion
}
