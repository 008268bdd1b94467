/*
 * Carries no data; only its type signals the event to recipients.
 */
namespace Evtavo.Messages;

public sealed class PlayerSizeResizedMessage
{
}
