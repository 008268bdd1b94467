/*
 * Passes a sequence of MediaViewModel items as its value to recipients.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Evtavo.ViewModels;

namespace Evtavo.Messages;

public sealed class SetPlaylistQueueMessage(IEnumerable<MediaViewModel> playlist) : ValueChangedMessage<IEnumerable<MediaViewModel>>(playlist)
{
}
