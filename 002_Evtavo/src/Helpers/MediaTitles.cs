namespace Evtavo.Helpers;

/// <summary>
/// 媒体标题三元组，统一了本地/Emby/云盘播放时三个标题字段的语义。
/// 只存标题，业务信息（集数、seasonCount 等）由调用方自行传入构造器。
/// </summary>
public readonly struct MediaTitles
{
    /// <summary>
    /// 播放器窗口标题（完整，含集名）。
    /// </summary>
    public string PlayerTitle { get; }

    /// <summary>
    /// 会话标题：只显示剧集/电影名。
    /// 电影场景下通常等于 <see cref="PlayerTitle"/>。
    /// </summary>
    public string SessionTitle { get; }

    /// <summary>
    /// 剧集副标题/集信息。
    /// 电影场景为 null。
    /// </summary>
    public string? SessionSubtitle { get; }

    /// <summary>
    /// Only PlayerTitle is forced non-null; SessionTitle may be null, as the empty-input builders
    /// pass it.
    /// </summary>
    public MediaTitles(string playerTitle, string sessionTitle, string? sessionSubtitle)
    {
        PlayerTitle = playerTitle ?? string.Empty;
        SessionTitle = sessionTitle;
        SessionSubtitle = sessionSubtitle;
    }
}
