namespace Evtavo.Services;

/// <summary>
/// Resource keys (.resw) that the services look up with GetLocalized.
/// </summary>
internal static class XamlResources
{
    public const string MediaPlayer = "MediaPlayer";
}
