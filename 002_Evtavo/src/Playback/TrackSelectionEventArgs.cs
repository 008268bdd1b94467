namespace Evtavo.Playback;

/// <summary>
/// Event arguments for track selection changes.
/// </summary>
public class TrackSelectionEventArgs : EventArgs
{
    private readonly int _oldIndex;
    private readonly int _newIndex;

    /// <summary>
    /// Gets the index of the previously selected track.
    /// </summary>
    public int OldIndex => _oldIndex;

    /// <summary>
    /// Gets the index of the newly selected track.
    /// </summary>
    public int NewIndex => _newIndex;

    /// <summary>
    /// Carries the index before and after a selection change; either can be -1 for Off or -2 for
    /// uninitialized.
    /// </summary>
    public TrackSelectionEventArgs(int oldIndex, int newIndex)
    {
        _oldIndex = oldIndex;
        _newIndex = newIndex;
    }
}
