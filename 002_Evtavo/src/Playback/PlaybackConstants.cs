namespace Evtavo.Playback;

/// <summary>
/// Texts of the play queue: log lines and the episode toast.
/// </summary>
internal static class PlaybackConstants
{
    public const string FilmType = "Film";
    public const string TvShowType = "TV episode";
    public const string OtherType = "Other";
    public const string UnknownType = "Unknown";

    // The episode toast reads 第{season}季第{episode}集, or 第{episode}集 for a single season.
    public const string SeasonEpisodePrefix = "第";
    public const string SeasonEpisodeSeparator = "季第";
    public const string SeasonEpisodeSuffix = "集";

    public const string LogBeginMarker = "[Play] ";
    public const string LogSeparator = " | ";
    public const string LogIdsPrefix = " | ids: ";
    public const string LogFileSizePrefix = " | file, size: ";
    public const string LogDurationPrefix = " | video: ";
    public const string LogDurationSeparator = "x";
    public const string LogWatchTimePrefix = " | total, watched: ";
    public const string LogWatchTimeSuffix = " s";
    public const string LogResolutionPrefix = " | resolution: ";
    public const string LogSeekPosition = " | seek to: ";
    public const string LogFailedMessage = "[Play] log line failed: ";
    public const string LogCreateFailedPrefix = "[Play] creating the media failed: ";

    public const string NextButtonClickedMessage = "[Play] next: ";
    public const string PreviousButtonClickedMessage = "[Play] previous: ";
    public const string WillPlayMessage = " -> ";
}

/// <summary>
/// Toasts of the player when the stream fails.
/// </summary>
internal static class ToastConstants
{
    public const string MediaPlaybackStreamError = "播放出错";
    public const string MediaPlaybackStreamFailure = "播放失败，请稍后重试";
    public const string MediaPlaybackStreamReconnecting = "播放中断，正在重新连接…";
}
