/*
 * Message carrying a new IMediaPlayer, exposed through the Value property inherited from the
 * toolkit's ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Evtavo.Playback;

namespace Evtavo.Messages
{
    public sealed class VLCMediaPlayerChangedMessage : ValueChangedMessage<IMediaPlayer>
    {
        public VLCMediaPlayerChangedMessage(IMediaPlayer value) :
            base(value)
        {
        }
    }
}
