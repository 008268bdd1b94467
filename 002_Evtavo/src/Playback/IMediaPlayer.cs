/*
 * Player abstraction in which every notification is a TypedEventHandler whose sender is the player
 * and whose args are a plain EventArgs. Handlers read the new state back from the properties:
 * playback state, position, rate, volume, mute, buffering progress, seekability, video size and
 * duration. Play, Pause, Stop and Close drive playback, and CurPlaybackItem selects what is
 * played.
 */
using System;
using Windows.Foundation;
using Windows.Media.Playback;

namespace Evtavo.Playback;

public interface IMediaPlayer
{
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaPlaybackStateChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaPositionChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaEncounteredError;
    event TypedEventHandler<IMediaPlayer, EventArgs> PlaybackItemChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaEnded;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaVolumeChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaMutedChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaBufferingStarted;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaBufferingProgressChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaBufferingEnded;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaSeekableChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaVideoSizeChanged;
    event TypedEventHandler<IMediaPlayer, EventArgs> OnMediaDurationChanged;

    PlaybackItem CurPlaybackItem { get; set; }

    MediaPlaybackState PlaybackState { get; }

    /// <summary>
    /// Position has a setter and the interface declares no seek method, so seeking is done by
    /// assigning this property.
    /// </summary>
    TimeSpan Position { get; set; }

    double MediaPlaybackRate { get; set; }

    TimeSpan NaturalDuration { get; }

    double MediaVolume { get; set; }

    bool IsMediaMuted { get; set; }

    bool IsMediaSeekable { get; }

    double MediaBufferingProgress { get; }

    uint VideoSizeWidth { get; }

    uint VideoSizeHeight { get; }

    void Pause();

    void Stop();

    void Play();

    void Close();
}
