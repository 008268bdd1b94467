/*
 * Message with no data; receiving its type alone is the signal.
 */
namespace Evtavo.Messages
{
    public sealed class SwitchLibVLCModeMessage
    {
        public SwitchLibVLCModeMessage()
        {
        }
    }
}
