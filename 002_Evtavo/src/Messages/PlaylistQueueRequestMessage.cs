/*
 * Request message with no inputs; a recipient replies with a PlaylistQueueInfo.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Evtavo.Models;

namespace Evtavo.Messages;

public sealed class PlaylistQueueRequestMessage : RequestMessage<PlaylistQueueInfo>
{
}
