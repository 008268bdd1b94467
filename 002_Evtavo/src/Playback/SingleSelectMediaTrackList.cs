using System.Collections;
using System.Collections.Specialized;
using Windows.Foundation;
using Windows.Media.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Configuration;
using Microsoft.UI.Dispatching;

namespace Evtavo.Playback;

/// <summary>
/// Base class for single-select media track lists.
/// Provides a unified implementation for both audio and subtitle track management.
/// </summary>
public class SingleSelectMediaTrackList<T> : ObservableObject, IReadOnlyList<T>, ISingleSelectMediaTrackList, INotifyCollectionChanged where T : Windows.Media.Core.IMediaTrack
{
    /// <summary>
    /// The internal storage for tracks.
    /// </summary>
    protected List<T> TrackList { get; }

    /// <summary>
    /// Marks a list whose selection has not been initialized yet. -1 indicates "Off" (no track selected).
    /// </summary>
    public const int UNINITIALIZED_INDEX = -2;

    private int _selectedIndex;

    /// <summary>
    /// Gets or sets the index of the currently selected track.
    /// Valid values are -1 (no selection) or 0 to (count - 1).
    /// </summary>
    public int SelectedIndex
    {
        get => _selectedIndex;
        set
        {
            // Setting the current value again raises no events.
            if (value == _selectedIndex)
            {
                return;
            }

            // Resetting to the uninitialized marker is silent: no property or selection events
            // fire.
            if (value == UNINITIALIZED_INDEX)
            {
                _selectedIndex = value;
                return;
            }

            // Allow -1 (OFF) or valid track indices
            if (value < -1 || value >= TrackList.Count)
            {
                return;
            }

            // Both indices are passed on so handlers can react to the change from old to new.
            var oldIndex = _selectedIndex;
            _selectedIndex = value;
            OnPropertyChanged(nameof(SelectedIndex));
            OnSelectedIndexChanged(oldIndex, value);
        }
    }

    #region Events

    /// <summary>
    /// Occurs when the track collection changes.
    /// </summary>
    public event NotifyCollectionChangedEventHandler? CollectionChanged;

    /// <summary>
    /// Occurs when the selected track changes.
    /// The event tells the new and old index.
    /// </summary>
    public event EventHandler<TrackSelectionEventArgs>? TrackSelectionRequested;

    /// <summary>
    /// Occurs when <see cref="SelectedIndex"/> is changed.
    /// </summary>
    public event TypedEventHandler<ISingleSelectMediaTrackList, object?>? SelectedIndexChanged;

    #endregion

    public SingleSelectMediaTrackList()
    {
        // Starts uninitialized (-2), distinct from -1 "Off", so the first real selection always
        // counts as a change.
        _selectedIndex = UNINITIALIZED_INDEX;
        TrackList = new List<T>();

        // Initialize debouncing infrastructure
        _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
        if (_dispatcherQueue != null)
        {
            _debounceTimer = _dispatcherQueue.CreateTimer();
            // Restarting this timer on each request means only the last request within the delay
            // is applied.
            _debounceTimer.Interval = MediaTrackConfiguration.TrackSelectionDebounceDelay;
            _debounceTimer.Tick += OnDebounceTimerTick;
        }
    }

    #region Basic Properties

    /// <summary>
    /// Gets the number of tracks in the list.
    /// </summary>
    public int Count => TrackList.Count;

    /// <summary>
    /// Gets the currently selected track i.e [<see cref="SelectedIndex"/>], null if there is no selection.
    /// </summary>
    public T? SelectedTrack => SelectedIndex >= 0 && SelectedIndex < Count ? this[SelectedIndex] : default;

    /// <summary>
    /// Gets a value indicating whether a track is currently selected.
    /// </summary>
    public bool HasSelection => SelectedIndex >= 0 && SelectedIndex < Count;

    #endregion

    #region List Manipulation

    /// <summary>
    /// Adds a track to the list.
    /// </summary>
    public void Add(T item)
    {
        TrackList.Add(item);
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Add,
            item,
            TrackList.Count - 1));
        OnPropertyChanged(nameof(Count));
    }

    /// <summary>
    /// Inserts a track at the specified index.
    /// </summary>
    /// <param name="index">The index at which to insert.</param>
    /// <param name="item">The track to insert.</param>
    public void Insert(int index, T item)
    {
        if (index < 0 || index > TrackList.Count)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        TrackList.Insert(index, item);

        // Adjust selection if insertion is before or at the selected index
        if (index <= _selectedIndex)
        {
            SetSelectedIndexNoNotify(_selectedIndex + 1);
        }

        OnCollectionChanged(new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Add,
            item,
            index));
        OnPropertyChanged(nameof(Count));
    }

    /// <summary>
    /// Removes a track from the list.
    /// </summary>
    public bool Remove(T item)
    {
        int index = TrackList.IndexOf(item);
        if (index < 0)
        {
            return false;
        }

        RemoveAt(index);
        return true;
    }

    /// <summary>
    /// Removes the track at the specified index.
    /// </summary>
    public void RemoveAt(int index)
    {
        if (index < 0 || index >= TrackList.Count)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        var removedItem = TrackList[index];
        TrackList.RemoveAt(index);

        // Adjust selection
        if (index == _selectedIndex)
        {
            // Removing the selected track selects the one that moved into its slot, or the new
            // last one; removing the only track leaves -1 (Off).
            int newSelection = index < TrackList.Count ? index : TrackList.Count - 1;
            // Index moves here are silent, so TrackSelectionRequested is not raised for shifts
            // caused by list edits.
            SetSelectedIndexNoNotify(newSelection);
        }
        else if (index < _selectedIndex)
        {
            SetSelectedIndexNoNotify(_selectedIndex - 1);
        }

        OnCollectionChanged(new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Remove,
            removedItem,
            index));
        OnPropertyChanged(nameof(Count));
    }

    /// <summary>
    /// Clears all tracks from the list.
    /// </summary>
    public void Clear()
    {
        // Clearing an empty list raises no Reset event.
        if (TrackList.Count == 0)
        {
            return;
        }

        var removedItems = TrackList.ToList();
        // The selected index is reset to the uninitialized marker so the next real selection
        // always counts as a change.
        _selectedIndex = UNINITIALIZED_INDEX;
        TrackList.Clear();

        OnCollectionChanged(new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Reset));

        OnPropertyChanged(nameof(Count));
    }

    #endregion

    #region Indexing and Finding

    /// <summary>
    /// Gets a track at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index.</param>
    /// <returns>The track at the specified index.</returns>
    public T this[int index]
    {
        get
        {
            if (index < 0 || index >= TrackList.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return TrackList[index];
        }
    }

    /// <summary>
    /// Finds the index of the specified track.
    /// </summary>
    public int IndexOf(T item) => TrackList.IndexOf(item);

    /// <summary>
    /// Determines whether the list contains the specified track.
    /// </summary>
    public bool Contains(T item) => TrackList.Contains(item);

    /// <summary>
    /// Finds the first track that matches the predicate.
    /// </summary>
    public T? FindTrack(Predicate<T> predicate) => TrackList.Find(predicate);

    /// <summary>
    /// Finds the index of the first track that matches the predicate.
    /// </summary>
    /// <returns>Zero-based index, or -1 if not found.</returns>
    public int FindIndex(Predicate<T> predicate) => TrackList.FindIndex(predicate);

    #endregion

    #region Enumeration

    public IEnumerator<T> GetEnumerator() => TrackList.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => TrackList.GetEnumerator();

    #endregion

    #region Selection Navigation

    /// <summary>
    /// Selects the next track in the list, wrapping around at the end.
    /// </summary>
    /// <returns>True if the list has tracks, false if it is empty.</returns>
    public bool SelectNext()
    {
        if (Count == 0)
        {
            return false;
        }

        // From -1 (Off) this goes to 0; from the last index it wraps to 0. Example: count 3, index
        // 2 gives (2+1)%3 = 0.
        int newIndex = _selectedIndex < 0 ? 0 : (_selectedIndex + 1) % Count;
        SelectedIndex = newIndex;
        return true;
    }

    /// <summary>
    /// Selects the previous track in the list, wrapping around at the beginning.
    /// </summary>
    /// <returns>True if the list has tracks, false if it is empty.</returns>
    public bool SelectPrevious()
    {
        if (Count == 0)
        {
            return false;
        }

        // From 0, -1 or -2 this wraps to the last track, e.g. count 3 gives 2.
        int newIndex = _selectedIndex <= 0 ? Count - 1 : _selectedIndex - 1;
        SelectedIndex = newIndex;
        return true;
    }

    /// <summary>
    /// Checks if the specified index is valid for this list.
    /// </summary>
    public bool IsValidIndex(int index) => index >= -1 && index < Count;

    #endregion

    #region Protected Methods for Derived Classes

    /// <summary>
    /// Sets the selected index without raising selection events.
    /// </summary>
    public void SetSelectedIndexNoNotify(int value)
    {
        if (value == _selectedIndex)
        {
            return;
        }

        // Allow -1 (OFF) or valid track indices
        if (value < -1 || value >= TrackList.Count)
        {
            return;
        }

        _selectedIndex = value;
        OnPropertyChanged(nameof(SelectedIndex));
        OnPropertyChanged(nameof(SelectedTrack));
        OnPropertyChanged(nameof(HasSelection));
    }

    /// <summary>
    /// Sets the selected index with debouncing to prevent rapid successive updates.
    /// </summary>
    public void SetSelectedIndexDebounced(int value)
    {
        // Only the most recent value is kept; earlier pending values are overwritten.
        _pendingSelectedIndex = value;

        // Stop then Start restarts the full delay on every call.
        _debounceTimer?.Stop();
        _debounceTimer?.Start();
    }

    /// <summary>
    /// Replaces the track at the specified index with proper event notification.
    /// </summary>
    /// <param name="index">The zero-based index of the track to replace.</param>
    /// <param name="item">The new track data.</param>
    public void SetItemData(int index, T item)
    {
        if (index < 0 || index >= TrackList.Count)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        var oldItem = TrackList[index];
        // Replacing a track leaves the selected index unchanged, so the same slot stays selected.
        TrackList[index] = item;

        OnCollectionChanged(new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Replace,
            item,
            oldItem,
            index));
    }
    #endregion

    #region Event Raising

    /// <summary>
    /// Raises the collection changed event.
    /// </summary>
    protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        CollectionChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Raises selection-related events when SelectedIndex changes.
    /// </summary>
    protected virtual void OnSelectedIndexChanged(int oldIndex, int newIndex)
    {
        // Raise request event (for external handling)
        SelectedIndexChanged?.Invoke(this, null);
        // SelectedIndexChanged runs before TrackSelectionRequested, and both run before
        // SelectedTrack and HasSelection are raised.
        TrackSelectionRequested?.Invoke(this, new TrackSelectionEventArgs(oldIndex, newIndex));

        // Notify property changes
        OnPropertyChanged(nameof(SelectedTrack));
        OnPropertyChanged(nameof(HasSelection));
    }

    #endregion

    #region Private Methods

    private void OnDebounceTimerTick(object? sender, object? e)
    {
        // Stop the timer so the tick is handled once
        _debounceTimer?.Stop();

        // Apply the final batched selection change
        if (_pendingSelectedIndex != _selectedIndex)
        {
            SelectedIndex = _pendingSelectedIndex;
        }
    }

    #endregion

    #region Fields

    private readonly DispatcherQueue _dispatcherQueue;
    private readonly DispatcherQueueTimer _debounceTimer;
    private int _pendingSelectedIndex = -1;
    #endregion
}
