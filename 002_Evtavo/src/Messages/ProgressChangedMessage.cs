/*
 * Immutable message carrying a PlayRelatedInfo with two durations and a force flag. The
 * constructor's OffsetValue and NaturalValue parameters surface as OffsetDuration and
 * NaturalDuration, and IsForceUpdate defaults to false unless the sender passes true.
 */
using Evtavo.Helpers;

namespace Evtavo.Messages;

public sealed class ProgressChangedMessage
{
    private readonly PlayRelatedInfo _playRelatedInfo;
    private readonly TimeSpan _offsetvalue;
    private readonly TimeSpan _naturalvalue;
    private readonly bool _isForceUpdate;

    public PlayRelatedInfo PlayRelatedInfo => _playRelatedInfo;

    public TimeSpan OffsetDuration => _offsetvalue;

    public TimeSpan NaturalDuration => _naturalvalue;

    public bool IsForceUpdate => _isForceUpdate;

    public ProgressChangedMessage(PlayRelatedInfo playRelatedInfo, TimeSpan OffsetValue, TimeSpan NaturalValue, bool isForceUpdate = false)
    {
        _offsetvalue = OffsetValue;
        _naturalvalue = NaturalValue;
        _playRelatedInfo = playRelatedInfo;
        _isForceUpdate = isForceUpdate;
    }
}
