/*
 * Carries no data; recipients react to the message type alone.
 */
namespace Evtavo.Messages;

public sealed class ReInitializePlayerMessage
{
}
