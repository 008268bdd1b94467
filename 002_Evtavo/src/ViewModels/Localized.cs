namespace Evtavo.ViewModels;

/// <summary>
/// Labels the detail view models show, named by their text.
/// </summary>
internal static class Localized
{
    public const string LBX_JIXU_BOFANG = "继续播放 ";
}
