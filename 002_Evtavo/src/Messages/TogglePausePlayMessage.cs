/*
 * Payload-free message; sending it is the whole signal to receivers.
 */
namespace Evtavo.Messages
{
    public sealed class TogglePausePlayMessage
    {
        public TogglePausePlayMessage()
        {
        }
    }
}
