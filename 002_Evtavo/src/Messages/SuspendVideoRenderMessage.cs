/*
 * Message carrying one flag, fixed at construction, that asks to suspend video rendering when
 * true.
 */
namespace Evtavo.Messages
{
    public sealed class SuspendVideoRenderMessage
    {
        public bool Suspend { get; }

        public SuspendVideoRenderMessage(bool suspend)
        {
            Suspend = suspend;
        }
    }
}
