namespace Evtavo.Helpers;

/// <summary>
/// Names of the media-library requests whose replies NtHelper caches. A value the code does not
/// show is empty.
/// </summary>
internal static class EmbyConstants
{
    public const string Path_mediaLibraryApi_list = "";
}
