/*
 * Source kinds numbered from Unknown at 0 up to 5 in declaration order.
 */
using System.Web;

namespace Evtavo.Helpers;

public enum CloudSourceType
{
    Unknown = 0,
    Emby,
    Jellyfin,
    Fnos,
    Normal,
    Zspace
}
