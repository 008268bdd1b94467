/*
 * Request message with no inputs; a recipient replies with a bool.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Evtavo.Messages;

public sealed class IsAudioTrackSubtitlePickerVisibleMessage : RequestMessage<bool>
{
}
