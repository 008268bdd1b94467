/*
 * Message carrying whether playback is buffering, fixed at construction.
 */
namespace Evtavo.Messages
{
    public sealed class ShowPlayBufferingMessage
    {
        public bool IsBuffering { get; }

        public ShowPlayBufferingMessage(bool isBuffering)
        {
            IsBuffering = isBuffering;
        }
    }
}
