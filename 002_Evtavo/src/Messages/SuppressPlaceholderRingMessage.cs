/*
 * Message carrying one flag, fixed at construction, for suppressing the placeholder ring.
 */
namespace Evtavo.Messages
{
    public sealed class SuppressPlaceholderRingMessage
    {
        public bool Suppress { get; }

        public SuppressPlaceholderRingMessage(bool suppress)
        {
            Suppress = suppress;
        }
    }
}
