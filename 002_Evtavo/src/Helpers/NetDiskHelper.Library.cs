namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    /// <summary>
    /// The cover a film detail page shows when its own fails to load; the code does not show it.
    /// </summary>
    public const string DEFAULT_NETDISK_PATH = "";
}
