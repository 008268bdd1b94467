/*
 * Represents one recently played entry in one of two ways: from a local image file, or from server
 * data. For server data, the constructor derives the progress percentage and time-span text from
 * watched and total seconds, and stores media, season and episode details. It also records which
 * related-info objects were passed as observable flags, and picks at most one credential to build
 * the image request headers.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.Helpers;

public partial class RecentPlayImageFileInfo : ImageFileInfo
{
    [ObservableProperty] int _VideoPlayProgress;

    [ObservableProperty] string? _VideoTimeSpan;

    /// <summary>
    /// Local-file path: only the source type and a progress value are set here; the title, image
    /// and other data come from the base constructor.
    /// </summary>
    public RecentPlayImageFileInfo(Windows.Storage.FileProperties.ImageProperties properties,
        Windows.Storage.StorageFile imageFile, string fileName) : base(properties, imageFile, fileName)
    {
        var t_Random = new Random();

        VideoPlayProgress = t_Random.Next(0, 100);

        imageFileType = ImageFileSrcType.EmRecentPlay;
    }

    public RecentPlayImageFileInfo(string imageTitle, string? imageUri, string tmdbId,
        NtHelperRecord.Base_File_Info baseFileInfo, string mediaId, EmMediaType mediaType, ulong updateTime,
        string? collectionId = null, int? seasonIndex = null, int? episodeIndex = null, string? playterTitle = null,
        string? embyUserName = null, EmbyRelatedInfo? embyRelatedInfo = null, JellyfinRelatedInfo? jellyfinRelatedInfo = null,
        FnosRelatedInfo? fnosRelatedInfo = null, ZspaceRelatedInfo? zspaceRelatedInfo = null,
        string? sessionTitle = null, string? sessionSubtitle = null) : base(imageTitle,
        String.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), tmdbId, ImageFileSrcType.EmRecentPlay, baseFileInfo,
        updateTime)
    {
        // Uses the same floor-of-percentage rule as the Emby class: 1800 of 3600 seconds gives 50,
        // and a zero total gives 0 rather than a division by zero.
        VideoPlayProgress = baseFileInfo.total_duration == 0
            ? 0
            : (int)Math.Floor(baseFileInfo.watched_duration * 100m / baseFileInfo.total_duration);
        VideoTimeSpan = Humanizer.GetVideoTimeSpanText(TimeSpan.FromSeconds(baseFileInfo.watched_duration),
            TimeSpan.FromSeconds(baseFileInfo.total_duration));

        MediaId = mediaId;
        MediaType = mediaType;
        CollectionId = collectionId;
        SeasonIndex = seasonIndex;
        EpisodeIndex = episodeIndex;
        PlayerTitle = playterTitle;
        SessionTitle = sessionTitle;
        SessionSubtitle = sessionSubtitle;
        imageFileType = ImageFileSrcType.EmRecentPlay;
        // Each flag depends only on whether its related info was passed, so several can be true at
        // once, regardless of which credential the chain below uses.
        IsEmbyVideo = embyRelatedInfo != null;
        IsJellyfinVideo = jellyfinRelatedInfo != null;
        IsFnosVideo = fnosRelatedInfo != null;
        IsZspaceVideo = zspaceRelatedInfo != null;
        EmbyUserName = embyUserName;
        EmbyRelatedInfo = embyRelatedInfo;
        JellyfinRelatedInfo = jellyfinRelatedInfo;
        FnosRelatedInfo = fnosRelatedInfo;
        ZspaceRelatedInfo = zspaceRelatedInfo;
        
        // Credentials are tried in the order Fnos, Zspace, Emby, Jellyfin, and only the first
        // related info with a non-null Credential fills the headers. If none has one, ExtraHeaders
        // keeps its base value. Every branch puts the token under the authorization key and the
        // quoted user id under the same second key.
        if (fnosRelatedInfo?.Credential is { } fnCredential)
        {
            ExtraHeaders = new Dictionary<string, string>
            {
                [BsConst.authorization] = fnCredential.token,
                [BsConst.embyauthorization] = BsConst.mediabrowserQuote + fnCredential.fnos_user_id + BsConst.mediabrowserQuote 
            };
        }
        else if (zspaceRelatedInfo?.Credential is { } zspaceCredential)
        {
            ExtraHeaders = new Dictionary<string, string>
            {
                [BsConst.authorization] = zspaceCredential.token,
                [BsConst.embyauthorization] = BsConst.mediabrowserQuote + zspaceCredential.zspace_user_id + BsConst.mediabrowserQuote 
            };
        }
        else if (embyRelatedInfo?.Credential is { } embyCredential)
        {
            ExtraHeaders = new Dictionary<string, string>
            {
                [BsConst.authorization] = embyCredential.token,
                [BsConst.embyauthorization] = BsConst.mediabrowserQuote + embyCredential.emby_user_id + BsConst.mediabrowserQuote 
            };
        }
        else if (jellyfinRelatedInfo?.Credential is { } jellyfinCredential)
        {
            ExtraHeaders = new Dictionary<string, string>
            {
                [BsConst.authorization] = jellyfinCredential.token,
                [BsConst.embyauthorization] = BsConst.mediabrowserQuote + jellyfinCredential.jellyfin_user_id + BsConst.mediabrowserQuote 
            };
        }
    }

    public string MediaId { get; set; }

    public EmMediaType MediaType { get; set; }

    public string? CollectionId { get; set; }

    public int? SeasonIndex { get; set; }

    public int? EpisodeIndex { get; set; }

    public string? PlayerTitle { get; set; }

    public string? SessionTitle { get; set; }

    public string? SessionSubtitle { get; set; }

    public string? EmbyUserName { get; set; }

    public EmbyRelatedInfo? EmbyRelatedInfo { get; set; }

    public JellyfinRelatedInfo? JellyfinRelatedInfo { get; set; }

    public FnosRelatedInfo? FnosRelatedInfo { get; set; }
    
    public ZspaceRelatedInfo? ZspaceRelatedInfo { get; set; }

    /// <summary>
    /// The toolkit generates bindable IsEmbyVideo-style properties from these fields, which is why
    /// the class is partial; they are set once in the constructor but still notify if changed
    /// later.
    /// </summary>
    [ObservableProperty] bool _IsEmbyVideo;

    [ObservableProperty] bool _IsJellyfinVideo;

    [ObservableProperty] bool _IsFnosVideo;

    [ObservableProperty] bool _IsZspaceVideo;

    [ObservableProperty] bool _IsExtendHeight;

    [ObservableProperty] double _ItemSizeHeight; 
}
