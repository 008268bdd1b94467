/*
 * Request message for a playback position change, with a TimeSpan reply from RequestMessage;
 * Debounce defaults to true unless the sender passes false.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Evtavo.Messages;

public sealed class ChangePositionRequestMessage(TimeSpan newPosition, bool debounce = true) : RequestMessage<TimeSpan>
{
    private bool _debounce = debounce;
    private TimeSpan _newPosition = newPosition;

    public bool Debounce
    {
        get => _debounce;
        set => _debounce = value;
    }

    public TimeSpan NewPosition
    {
        get => _newPosition;
        set => _newPosition = value;
    }
}
