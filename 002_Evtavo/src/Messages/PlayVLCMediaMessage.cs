/*
 * Wraps any object as its value for recipients, with no type check.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Evtavo.Messages;


public sealed class PlayVLCMediaMessage(object value) : ValueChangedMessage<object>(value)
{
}
