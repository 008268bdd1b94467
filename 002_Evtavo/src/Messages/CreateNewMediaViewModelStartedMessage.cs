/*
 * Carries no data; its type alone is the signal to recipients.
 */
namespace Evtavo.Messages;

public sealed class CreateNewMediaViewModelStartedMessage
{
}
