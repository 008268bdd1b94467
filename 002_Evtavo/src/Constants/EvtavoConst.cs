namespace Evtavo.Constants;

internal static class EvtavoConst
{
    // The timeout the other drive downloads use.
    public const int DownloadTimeoutSeconds = 10;
}

/// <summary>The drive_type values of the personal media servers.</summary>
internal static class PanelTypes
{
    public const string Emby = "emby";
    public const string Jellyfin = "jellyfin";
    public const string FnosTV = "fnos";
    public const string Zspace = "zspace";
}

internal static class PlayerSettings
{
    public const string NoneSubtitleTrackValue = "None";
}
