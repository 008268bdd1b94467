/*
 * Refreshes on UpdateAudioTrackMessage by asking the player, through MediaVLCPlayerRequestMessage,
 * for the current item's track list, on the dispatcher queue of the thread that built it; a new
 * AudioTrackIndex is pushed back to the list's SelectedIndex.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Playback;
using Microsoft.UI.Dispatching;

namespace Evtavo.ViewModels;

/// <summary>
/// The audio tracks of the item that plays now, and the chosen one.
/// </summary>
public sealed partial class AudioTrackViewModel : ObservableRecipient, IRecipient<UpdateAudioTrackMessage>
{
    /// <summary>
    /// Null when built off a UI thread, and then Receive drops every message.
    /// </summary>
    private readonly DispatcherQueue? _dispatcherQueue = DispatcherQueue.GetForCurrentThread();

    [ObservableProperty] private MediaAudioTrackList? _audioTracks;

    [ObservableProperty] private int _audioTrackIndex = -1;

    public AudioTrackViewModel()
    {
        IsActive = true;
    }

    public void Receive(UpdateAudioTrackMessage message) => _dispatcherQueue?.TryEnqueue(async () => await OnAudioTrackUpdate());

    /// <summary>Reads the tracks and the selection from the current player's item.</summary>
    public Task OnAudioTrackUpdate()
    {
        var player = Messenger.Send(new MediaVLCPlayerRequestMessage());
        AudioTracks = player.HasReceivedResponse ? player.Response?.CurPlaybackItem?.AudioTracks : null;
        // SetProperty on the field bypasses the generated setter, so OnAudioTrackIndexChanged does
        // not run and the index just read is not written back.
        SetProperty(ref _audioTrackIndex, AudioTracks?.SelectedIndex ?? -1, nameof(AudioTrackIndex));
        return Task.CompletedTask;
    }

    partial void OnAudioTrackIndexChanged(int value)
    {
        if (AudioTracks is not null && value >= 0 && value < AudioTracks.Count && AudioTracks.SelectedIndex != value)
        {
            AudioTracks.SelectedIndex = value;
        }
    }
}
