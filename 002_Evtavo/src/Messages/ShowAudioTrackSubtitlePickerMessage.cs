
/*
 * Message asking a receiver to show a picker. It carries a show type and a picker type, which is
 * TYPE_NULL when omitted; both are public writable fields.
 */
namespace Evtavo.Messages
{
    public sealed class ShowAudioTrackSubtitlePickerMessage
    {
        public AudioTrackSubtitlePickerShowType _showType;

        public AudioTrackSubtitlePickerType _PickerType;

        public ShowAudioTrackSubtitlePickerMessage(AudioTrackSubtitlePickerShowType showType, AudioTrackSubtitlePickerType PickerType = AudioTrackSubtitlePickerType.TYPE_NULL)
        {
            _showType = showType;
            _PickerType = PickerType; 
        }
    }
}
