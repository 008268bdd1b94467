/*
 * Empty message; its type alone tells receivers to act.
 */
namespace Evtavo.Messages
{
    public sealed class UpdateAudioTrackMessage
    {
        public UpdateAudioTrackMessage()
        {
        }
    }
}
