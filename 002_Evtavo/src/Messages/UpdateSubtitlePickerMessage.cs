/*
 * Data-free message whose type is the only information sent.
 */
namespace Evtavo.Messages
{
    public sealed class UpdateSubtitlePickerMessage
    {
        public UpdateSubtitlePickerMessage()
        {
        }
    }
}
