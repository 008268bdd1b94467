/*
 * Window display mode: NormalViewMode is 0 and FullScreenViewMode is 1.
 */
namespace Evtavo.Enums
{
    public enum WindowViewMode
    {
        NormalViewMode,
        FullScreenViewMode,
    }


}
