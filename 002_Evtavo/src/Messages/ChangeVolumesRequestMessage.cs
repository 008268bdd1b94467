/*
 * Request message with an int reply; VolumeValue and IsOffset are fixed at construction, and
 * IsOffset defaults to false.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Evtavo.Messages;

public sealed class ChangeVolumesRequestMessage : RequestMessage<int>
{
    private readonly int _volumevalue;
    private readonly bool _isOffset;

    public int VolumeValue => _volumevalue;

    public bool IsOffset => _isOffset;

    public ChangeVolumesRequestMessage(int volumevalue, bool isOffset = false)
    {
        _volumevalue = volumevalue;
        _isOffset = isOffset;
    }
}
