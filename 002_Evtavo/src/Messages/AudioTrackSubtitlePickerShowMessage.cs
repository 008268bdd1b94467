/*
 * Picker target type and show or hide action, each with a null value at 0.
 */
namespace Evtavo.Messages;

public enum AudioTrackSubtitlePickerType
{
    TYPE_NULL,
    TYPE_AUDIOTRACK,
    TYPE_SUBTITLETRACK,
}

public enum AudioTrackSubtitlePickerShowType
{
    SW_NULL,
    SW_SHOW,
    SW_HIDE,
}
