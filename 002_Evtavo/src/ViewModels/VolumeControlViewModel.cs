using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Playback;
using Microsoft.UI.Dispatching;

namespace Evtavo.ViewModels;

/// <summary>
/// Volume (0 to 100) and mute of the current player; also answers the wheel's volume requests.
/// </summary>
public sealed partial class VolumeControlViewModel : ObservableRecipient,
    IRecipient<VLCMediaPlayerChangedMessage>, IRecipient<ChangeVolumesRequestMessage>
{
    private readonly DispatcherQueue? _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
    private IMediaPlayer? _player;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(VolumeGlyph))]
    private int _volume = 100;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(VolumeGlyph))]
    private bool _isMuted;

    public string VolumeGlyph => IsMuted || Volume == 0 ? "\uE74F" : Volume < 34 ? "\uE993" : Volume < 67 ? "\uE994" : "\uE995";

    public VolumeControlViewModel()
    {
        IsActive = true;
    }

    public void Receive(VLCMediaPlayerChangedMessage message)
    {
        if (_player is not null)
        {
            _player.OnMediaVolumeChanged -= OnPlayerVolumeChanged;
            _player.OnMediaMutedChanged -= OnPlayerVolumeChanged;
        }
        _player = message.Value;
        if (_player is not null)
        {
            _player.OnMediaVolumeChanged += OnPlayerVolumeChanged;
            _player.OnMediaMutedChanged += OnPlayerVolumeChanged;
            // A new player takes the volume the user last chose.
            _player.MediaVolume = Volume / 100d;
            _player.IsMediaMuted = IsMuted;
        }
    }

    /// <summary>Sets the volume, or moves it by the value when it is an offset, and answers the result.</summary>
    public void Receive(ChangeVolumesRequestMessage message)
    {
        Volume = Math.Clamp(message.IsOffset ? Volume + message.VolumeValue : message.VolumeValue, 0, 100);
        if (Volume > 0)
        {
            IsMuted = false;
        }
        message.Reply(Volume);
    }

    [RelayCommand]
    private void ToggleMute() => IsMuted = !IsMuted;

    partial void OnVolumeChanged(int value)
    {
        if (_player is not null)
        {
            _player.MediaVolume = value / 100d;
        }
    }

    partial void OnIsMutedChanged(bool value)
    {
        if (_player is not null)
        {
            _player.IsMediaMuted = value;
        }
    }

    private void OnPlayerVolumeChanged(IMediaPlayer sender, EventArgs args)
    {
        _dispatcherQueue?.TryEnqueue(() =>
        {
            // A negative or unknown player volume leaves the chosen value as it is.
            var volume = (int)Math.Round(sender.MediaVolume * 100);
            if (volume is >= 0 and <= 100 && volume != Volume)
            {
                Volume = volume;
            }
            IsMuted = sender.IsMediaMuted;
        });
    }
}
