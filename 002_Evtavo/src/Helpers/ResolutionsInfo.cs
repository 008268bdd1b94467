namespace Evtavo.Helpers;

/// <summary>
/// One quality level of a drive video: its name as the drive gives it, the stream, and the
/// subtitles that go with it. Lists of them sort from the lowest quality to the highest.
/// </summary>
public class ResolutionsInfo : IComparable<ResolutionsInfo>
{
    public ResolutionsInfo(string resolution, Uri? mediaUri, Uri? subtitleUri)
    {
        this.resolution = resolution ?? string.Empty;
        this.mediaUri = mediaUri;
        this.subtitleUri = subtitleUri;
        resolutionID = ParseResolutionID(this.resolution);
        // 0 is kept for "no remembered quality", so the original stream ranks highest (8) and an
        // unknown name lowest (0).
        priority = resolutionID switch
        {
            EmResolutionID.Em_ORIGIN_RES => 8,
            EmResolutionID.Em_OTHER_RES => 0,
            _ => (int)resolutionID
        };
    }

    /// <summary>A local path or an address, as a string.</summary>
    public ResolutionsInfo(string resolution, string mediaPath, string? subtitlePath)
        : this(resolution, ToUri(mediaPath), ToUri(subtitlePath))
    {
    }

    public string resolution;
    public Uri? mediaUri;
    public Uri? subtitleUri;
    public EmResolutionID resolutionID;
    /// <summary>0 to 8, higher is better; the remembered quality of a file is stored as this value.</summary>
    public int priority;
    public IList<ResolutionSubtitle>? subtitlesList;

    public int CompareTo(ResolutionsInfo? other) => other == null ? 1 : priority.CompareTo(other.priority);

    public override string ToString() => resolution;

    private static Uri? ToUri(string? path)
    {
        if (string.IsNullOrEmpty(path))
            return null;
        return Uri.TryCreate(path, UriKind.Absolute, out var uri) ? uri : new Uri(Path.GetFullPath(path));
    }

    /// <summary>
    /// Reads the level from the name: a pixel height ("1080p", "720P"), "4K", or the usual labels
    /// 原画 (original), 蓝光, 超清, 高清, 标清.
    /// </summary>
    internal static EmResolutionID ParseResolutionID(string name)
    {
        var text = name.ToUpperInvariant();
        if (text.Contains("原画") || text.Contains("ORIGIN")) return EmResolutionID.Em_ORIGIN_RES;
        if (text.Contains("4K")) return EmResolutionID.Em_4K_RES;
        if (text.Contains("2160")) return EmResolutionID.Em_2160P_RES;
        if (text.Contains("1440") || text.Contains("蓝光")) return EmResolutionID.Em_1440P_RES;
        if (text.Contains("1080") || text.Contains("超清")) return EmResolutionID.Em_1080P_RES;
        if (text.Contains("720") || text.Contains("高清")) return EmResolutionID.Em_720P_RES;
        if (text.Contains("480") || text.Contains("标清")) return EmResolutionID.Em_480P_RES;
        if (text.Contains("360")) return EmResolutionID.Em_360P_RES;
        return EmResolutionID.Em_OTHER_RES;
    }

    public class ResolutionSubtitle
    {
        public ResolutionSubtitle(string displayName, Uri uri)
        {
            this.displayName = displayName;
            this.uri = uri;
        }

        public string displayName;
        public Uri uri;
    }
}
