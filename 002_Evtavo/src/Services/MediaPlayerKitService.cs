/*
 * Creates and holds the current MediaPlayerKitPlayer, running
 * PlayerKit.PlayerKitVersionGuard.Validate once per process before the first player is built;
 * Dispose releases the player and clears the property.
 */
using Evtavo.Playback;

namespace Evtavo.Services;

public sealed class MediaPlayerKitService : IDisposable
{
    private static bool _playerKitVersionValidated;

    public MediaPlayerKitPlayer? MediaPlayer { get; private set; }

    public MediaPlayerKitPlayer CreateNewMediaPlayer()
    {
        EnsurePlayerKitVersionValidated();
        MediaPlayer = new MediaPlayerKitPlayer();

        return MediaPlayer;
    }

    private static void EnsurePlayerKitVersionValidated()
    {
        if (_playerKitVersionValidated)
            return;

        PlayerKit.PlayerKitVersionGuard.Validate();
        // The flag is set only after Validate returns, so a check that throws is run again on the
        // next creation.
        _playerKitVersionValidated = true;
    }

    public void Dispose()
    {
        MediaPlayer?.Dispose();
        MediaPlayer = null;
    }
}
