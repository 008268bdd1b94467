/*
 * Read-only snapshot pairing a playlist queue with its current item, both set once by the
 * constructor. The collection reference is stored as passed, so later changes to that collection
 * show through PlaylistQueue.
 */
namespace Evtavo.Models;

public sealed class PlaylistQueueInfo
{
    private readonly Evtavo.ViewModels.MediaViewModel _currentItem;
    private readonly IReadOnlyCollection<Evtavo.ViewModels.MediaViewModel> _playlistQueue;

    public Evtavo.ViewModels.MediaViewModel CurrentItem => _currentItem;

    public IReadOnlyCollection<Evtavo.ViewModels.MediaViewModel> PlaylistQueue => _playlistQueue;

    public PlaylistQueueInfo(IReadOnlyCollection<Evtavo.ViewModels.MediaViewModel> playlistQueue, Evtavo.ViewModels.MediaViewModel currentItem)
    {
        _playlistQueue = playlistQueue;
        _currentItem = currentItem;
    }
}
