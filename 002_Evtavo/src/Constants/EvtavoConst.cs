namespace Evtavo.Constants;

internal static class EvtavoConst
{
    // The timeout the other drive downloads use.
    public const int DownloadTimeoutSeconds = 10;
}

/// <summary>The drive_type values of the personal media servers, under the names the subtitle manager reads.</summary>
internal static class PanelTypes
{
    public const string Emby = DriveType.Emby;
    public const string Jellyfin = DriveType.Jellyfin;
    public const string FnosTV = DriveType.Fnos;
    public const string Zspace = DriveType.Zspace;
}

internal static class PlayerSettings
{
    public const string NoneSubtitleTrackValue = "None";
}
