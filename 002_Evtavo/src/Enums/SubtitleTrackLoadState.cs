/*
 * Two subtitle track load states: inited is 0, uninited is 1.
 */
namespace Evtavo.Enums
{
    public enum SubtitleTrackLoadState
    {
        SubtitleTrackLoadInitedState,
        SubtitleTrackLoadUninitedState,
    }


}
