namespace Evtavo.Helpers;

/// <summary>The CollectionType values of an Emby/Jellyfin library, as the REST API writes them.</summary>
public static class EmbyCollectionType
{
    public const string Movies = "movies";
    public const string TvShows = "tvshows";
    public const string BoxSets = "boxsets";
    public const string Books = "books";
    public const string HomeVideos = "homevideos";
    public const string Music = "music";
    public const string MusicVideos = "musicvideos";
    public const string Photos = "photos";
}

/// <summary>The Type values of an Emby/Jellyfin item, as the REST API writes them.</summary>
public static class EmbyItemType
{
    public const string Movie = "Movie";
    public const string Series = "Series";
    public const string Season = "Season";
    public const string Episode = "Episode";
    public const string Video = "Video";
}
