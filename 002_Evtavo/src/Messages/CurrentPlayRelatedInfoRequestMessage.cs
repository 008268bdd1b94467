/*
 * Request message with no inputs; a recipient replies with a PlayRelatedInfo.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Evtavo.Helpers;

namespace Evtavo.Messages;

public sealed class CurrentPlayRelatedInfoRequestMessage : RequestMessage<PlayRelatedInfo>
{
}
