using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Helpers;

/// <summary>
/// What the player needs to know about one item besides its stream: the drive file, the titles and
/// ids reported back to the server, the media-server context and the external subtitles that the
/// drive provider finds next to the video.
/// </summary>
public class PlayRelatedInfo
{
    public PlayRelatedInfo(EmMediaType mediaType, NtHelperRecord.Base_File_Info baseFileInfo, Uri? coverImageUri,
        string playerTitle, string tmdbId, string collectionId, string mediaId, int seasonIndex, int episodeIndex,
        bool isOnlyOneSeason, EmbyRelatedInfo? embyRelatedInfo = null, JellyfinRelatedInfo? jellyfinRelatedInfo = null,
        FnosRelatedInfo? fnosRelatedInfo = null, ZspaceRelatedInfo? zspaceRelatedInfo = null,
        string? sessionTitle = null, string? sessionSubtitle = null)
    {
        MediaType = mediaType;
        Base_File_Info = baseFileInfo;
        CoverImageUri = coverImageUri;
        PlayerTitle = playerTitle;
        TmdbId = tmdbId;
        CollectionId = collectionId;
        MediaId = mediaId;
        SeasonIndex = seasonIndex;
        EpisodeIndex = episodeIndex;
        IsOnlyOneSeason = isOnlyOneSeason;
        EmbyRelatedInfo = embyRelatedInfo;
        JellyfinRelatedInfo = jellyfinRelatedInfo;
        FnosRelatedInfo = fnosRelatedInfo;
        ZspaceRelatedInfo = zspaceRelatedInfo;
        SessionTitle = sessionTitle;
        SessionSubtitle = sessionSubtitle;
    }

    public EmMediaType MediaType { get; set; }
    public NtHelperRecord.Base_File_Info Base_File_Info { get; set; }
    public Uri? CoverImageUri { get; set; }
    public string PlayerTitle { get; set; }
    public string TmdbId { get; set; }
    public string CollectionId { get; set; }
    public string MediaId { get; set; }
    public int SeasonIndex { get; set; }
    public int EpisodeIndex { get; set; }
    public bool IsOnlyOneSeason { get; set; }
    public EmbyRelatedInfo? EmbyRelatedInfo { get; set; }
    public JellyfinRelatedInfo? JellyfinRelatedInfo { get; set; }
    public FnosRelatedInfo? FnosRelatedInfo { get; set; }
    public ZspaceRelatedInfo? ZspaceRelatedInfo { get; set; }
    public string? SessionTitle { get; set; }
    public string? SessionSubtitle { get; set; }
    /// <summary>The page address of the item and the page's state as JSON (JellyfinNetDisk.CreateNewMediaViewModel).</summary>
    public string CurrentUrl { get; set; } = string.Empty;
    public string? PageParameter { get; set; }

    /// <summary>Subtitle files found beside the video on the drive, best match first.</summary>
    public List<ExternalSubtitle> ExternalSubtitles { get; } = new();

    /// <summary>Subtitles that the drive generated for the original stream.</summary>
    public List<ResolutionsInfo.ResolutionSubtitle>? OriginResoluAISubtitles { get; set; }

    public class ExternalSubtitle
    {
        /// <summary>How well a subtitle file fits the video; a lower value is a better match.</summary>
        public enum MatchLevel
        {
            ExactName,
            PrefixName,
            ServerBest,
            ServerList,
            Other
        }

        public ExternalSubtitle(string name, Uri? url, string? localPath, MatchLevel level = MatchLevel.Other)
        {
            Name = name;
            Url = url;
            LocalPath = localPath;
            Level = level;
        }

        public string Name { get; }
        public Uri? Url { get; }
        /// <summary>The downloaded, UTF-8 copy; empty when the download failed.</summary>
        public string? LocalPath { get; }
        public MatchLevel Level { get; }
    }
}

/// <summary>
/// A media-server item being played, with the account it comes from; the Emby, Jellyfin, fnOS and
/// Zspace classes below add the server's user name.
/// </summary>
public abstract class ServerRelatedInfo<TCredential>
{
    protected ServerRelatedInfo(TCredential credential, EmbyRecord.Item item, string playSessionId, string mediaSourceId)
    {
        Credential = credential;
        Item = item;
        PlaySessionId = playSessionId;
        MediaSourceId = mediaSourceId;
    }

    public TCredential Credential { get; set; }
    public EmbyRecord.Item Item { get; set; }
    public string PlaySessionId { get; set; }
    public string MediaSourceId { get; set; }
}

/// <summary>An Emby item being played, with the account it comes from.</summary>
public class EmbyRelatedInfo : ServerRelatedInfo<Emby_credentials>
{
    public EmbyRelatedInfo(Emby_credentials credential, EmbyRecord.Item item, string embyUserName,
        string playSessionId = "", string mediaSourceId = "")
        : base(credential, item, playSessionId, mediaSourceId)
    {
        EmbyUserName = embyUserName;
    }

    public string EmbyUserName { get; set; }
}

/// <summary>A Jellyfin item being played, with the account it comes from.</summary>
public class JellyfinRelatedInfo : ServerRelatedInfo<Jellyfin_credentials>
{
    public JellyfinRelatedInfo(Jellyfin_credentials credential, EmbyRecord.Item item, string jellyfinUserName,
        string playSessionId = "", string mediaSourceId = "")
        : base(credential, item, playSessionId, mediaSourceId)
    {
        JellyfinUserName = jellyfinUserName;
    }

    public string JellyfinUserName { get; set; }
}

/// <summary>An fnOS item being played, with the account it comes from.</summary>
public class FnosRelatedInfo : ServerRelatedInfo<Fnos_credentials>
{
    public FnosRelatedInfo(Fnos_credentials credential, EmbyRecord.Item item, string fnosUserName,
        string playSessionId = "", string mediaSourceId = "")
        : base(credential, item, playSessionId, mediaSourceId)
    {
        FnosUserName = fnosUserName;
    }

    public string FnosUserName { get; set; }
}

/// <summary>A Zspace item being played, with the account it comes from.</summary>
public class ZspaceRelatedInfo : ServerRelatedInfo<Zspace_credentials>
{
    public ZspaceRelatedInfo(Zspace_credentials credential, EmbyRecord.Item item, string zspaceUserName,
        string playSessionId = "", string mediaSourceId = "")
        : base(credential, item, playSessionId, mediaSourceId)
    {
        ZspaceUserName = zspaceUserName;
    }

    public string ZspaceUserName { get; set; }
}
