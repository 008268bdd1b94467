/*
 * Keys for nine string resources, numbered 0 to 8 in declaration order, from GoToPosition to
 * FailedToInitializeNotificationTitle.
 */
namespace Evtavo.Enums
{
    public enum StringResourceType
    {
        GoToPosition,
        VolumeChangeStatusMessage,
        TrackIndex,
        SubtitleTrackIndex,
        AudioTrackIndex,
        SubtitleStatus,
        ScaleStatus,
        HideVideoSubtitle,
        FailedToInitializeNotificationTitle,
    }


}
