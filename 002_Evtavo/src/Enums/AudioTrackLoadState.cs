/*
 * Two audio track load states: inited is 0, uninited is 1.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Evtavo.Enums
{
    public enum AudioTrackLoadState
    {
        AudioTrackLoadInitedState,
        AudioTrackLoadUninitedState,
    }
}
