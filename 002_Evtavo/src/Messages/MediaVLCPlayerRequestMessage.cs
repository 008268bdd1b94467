/*
 * Request message with no inputs; the reply is an IMediaPlayer, possibly null.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Evtavo.Playback;

namespace Evtavo.Messages;

public sealed class MediaVLCPlayerRequestMessage : RequestMessage<IMediaPlayer?>
{
}
