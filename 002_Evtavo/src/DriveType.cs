namespace Evtavo;

/// <summary>
/// The drive_type of the media-server accounts, also the kind passed to GetNetDiskUserName. It
/// stands in the namespace Evtavo so that it is not ambiguous with System.IO.DriveType.
/// </summary>
public static class DriveType
{
    public const string Emby = "emby";
    public const string Jellyfin = "jellyfin";
    public const string Fnos = "fnos";
    public const string Zspace = "zspace";
}
