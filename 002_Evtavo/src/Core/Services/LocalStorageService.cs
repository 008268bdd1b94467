namespace Evtavo.Core.Services.LocalStorageService;

// The template's local media store, as RecentPlayViewModel.GetSmbPicStreamBoolean reads it. No job
// of the app reaches that method, so the store has no implementation and is not registered.

/// <summary>Looks up one stored record of type T whose column holds the value.</summary>
public interface ILocalStorageService
{
    Task<T?> GetAllFromDbAsync<T>(string value, string column) where T : class;
}

/// <summary>Settings of one media library.</summary>
public class LibrarySettings
{
    public string HashKey { get; set; } = string.Empty;

    public string UserHashKey { get; set; } = string.Empty;

    public bool IsStoreCloudCoverToLocal { get; set; }
}

/// <summary>A stored video and the library it came from.</summary>
public class Video
{
    public VideoSource Source { get; set; } = new();

    public string HashKey { get; set; } = string.Empty;

    public string UserHashKey { get; set; } = string.Empty;
}

public class VideoSource
{
    public bool UsingFileScheme { get; set; }
}
