/*
 * When UpdateSubtitlePickerMessage arrives, it fetches the current player through
 * MediaVLCPlayerRequestMessage and shows the subtitle tracks and the selected index of that
 * player's item. A change of SubtitleTrackIndex from the view is written back to the track list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Playback;
using Microsoft.UI.Dispatching;

namespace Evtavo.ViewModels;

/// <summary>
/// The subtitle tracks of the item that plays now, and the chosen one (-1 is off).
/// </summary>
public sealed partial class SubtitleTrackViewModel : ObservableRecipient, IRecipient<UpdateSubtitlePickerMessage>
{
    private readonly DispatcherQueue? _dispatcherQueue = DispatcherQueue.GetForCurrentThread();

    [ObservableProperty] private MediaSubtitleTrackList? _subtitleTracks;

    [ObservableProperty] private int _subtitleTrackIndex = -1;

    public SubtitleTrackViewModel()
    {
        IsActive = true;
    }

    /// <summary>
    /// The update runs on the dispatcher thread, since it sets bound properties.
    /// </summary>
    public void Receive(UpdateSubtitlePickerMessage message) => _dispatcherQueue?.TryEnqueue(async () => await OnSubtitleTrackUpdate());

    /// <summary>Reads the tracks and the selection from the current player's item.</summary>
    public Task OnSubtitleTrackUpdate()
    {
        var player = Messenger.Send(new MediaVLCPlayerRequestMessage());
        // With no reply, no player or no item, the list is null.
        SubtitleTracks = player.HasReceivedResponse ? player.Response?.CurPlaybackItem?.SubtitleTracks : null;
        // Setting the field directly skips OnSubtitleTrackIndexChanged, so a value read from the
        // tracks is not written back to them.
        SetProperty(ref _subtitleTrackIndex, SubtitleTracks?.SelectedIndex ?? -1, nameof(SubtitleTrackIndex));
        return Task.CompletedTask;
    }

    partial void OnSubtitleTrackIndexChanged(int value)
    {
        // Only -1 to Count - 1 is accepted (with three tracks, -1 to 2), and an unchanged index is
        // not set again.
        if (SubtitleTracks is not null && value >= -1 && value < SubtitleTracks.Count && SubtitleTracks.SelectedIndex != value)
        {
            SubtitleTracks.SelectedIndex = value;
        }
    }
}
