using App.Callbacks;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Controls.Managers;
using Evtavo.Enums;
using Evtavo.Messages;
using Evtavo.Services;
using Windows.Foundation;
using Windows.Media.Core;

namespace Evtavo.Playback;

/// <summary>
///     Media subtitle track list
/// </summary>
public sealed class MediaSubtitleTrackList : SingleSelectMediaTrackList<MediaSubtitleTrack>, IDisposable
{
    #region Constructors

    /// <summary>
    ///     Initializes a new instance of the MediaSubtitleTrackList class
    /// </summary>
    public MediaSubtitleTrackList()
    {
        // Get service instances
        trackService = App.GetService<MediaTrackService>();
        // Each list owns its own manager. Dispose unsubscribes from it and disposes it.
        trackManager = new SubtitleTrackManager(trackService);

        // Subscribe to events
        trackManager.LoadStateChanged += OnLoadStateChanged;
        trackManager.TracksUpdated += OnTrackManagerUpdated;
        trackManager.TrackSelectionRequested += OnTrackSelectionRequested;

        // This handler is attached before the first sync. That way the Clear and Add calls inside
        // SyncTrackList already go through it.
        SelectedIndexChanged += OnSelectedIndexChanged;

        // Initialize track list
        SyncTrackList();
        _isDisposed = false;
    }

    #endregion

    #region Fields

    /// <summary>
    ///     Subtitle track manager
    /// </summary>
    private readonly SubtitleTrackManager trackManager;

    /// <summary>
    ///     Media track service
    /// </summary>
    private readonly MediaTrackService trackService;

    /// <summary>
    ///     Indicates whether resources have been cleaned up
    /// </summary>
    private bool _isDisposed; // Initial value: false

    /// <summary>
    ///     Indicates whether we are in the process of setting external selection (to avoid circular events)
    /// </summary>
    private bool _isSettingExternalSelection; // Initial value: false

    #endregion

    #region Properties

    /// <inheritdoc cref="SubtitleTrackManager.LoadState" />
    public SubtitleTrackLoadState LoadState => trackManager.LoadState;

    /// <inheritdoc cref="SubtitleTrackManager.Tracks" />
    public IReadOnlyList<MediaSubtitleTrack> SubtitleTracks => trackManager.Tracks;

    #endregion

    #region Public Methods

    /// <inheritdoc cref="SubtitleTrackManager.LoadTracksFromNative" />
    internal void ReplaceTracks(IReadOnlyList<NativeTrackInfo> tracks, int selectedTrackId)
    {
        // The manager is updated first and then mirrored here. The base list always shows a copy
        // of trackManager.Tracks and never keeps its own changes.
        trackManager.LoadTracksFromNative(tracks, selectedTrackId);
        SyncTrackList();
    }

    /// <inheritdoc cref="SubtitleTrackManager.AddExternalSubtitle" />
    /// <summary>
    ///     Adds external subtitle track to the list
    /// </summary>
    /// <param name="descriptor">External subtitle descriptor</param>
    public void AddExternalSubtitle(ExternalSubtitleDescriptor descriptor)
    {
        trackManager.AddExternalSubtitle(descriptor);
        SyncTrackList();
    }

    /// <inheritdoc cref="Dispose" />
    public void Uninit()
    {
        Dispose();
    }

    /// <inheritdoc cref="SubtitleTrackManager.LoadState" />
    public SubtitleTrackLoadState GetSubtitleTrack_LoadState()
    {
        return LoadState;
    }

    /// <summary>
    ///     Select subtitle track based on VLC SPU ID (internal method)
    /// </summary>
    /// <param name="vlcSpu">VLC SPU ID</param>
    internal void SelectByVlcSpu(int vlcSpu)
    {
        trackManager.SelectTrackByVlcSpu(vlcSpu);
    }

    /// <summary>
    ///     Notify that VLC has dynamically added a new subtitle track (internal method)
    /// </summary>
    /// <param name="trackId">VLC subtitle track ID</param>
    internal void NotifyTrackAdded(int trackId)
    {
        trackManager.NotifyTrackAdded(trackId);
    }

    /// <inheritdoc cref="SubtitleTrackManager.SortTracksByNetworkConfig" />
    public void SortSubtitleTrackListByNetConfig()
    {
        trackManager.SortTracksByNetworkConfig();
        SyncTrackList();
    }

    /// <summary>
    ///     Find subtitle track index by VLC SPU ID
    /// </summary>
    /// <param name="vlcSpu">VLC SPU ID</param>
    /// <returns>Track index, returns -1 if not found</returns>
    public int FindTrackByVlcSpu(int vlcSpu)
    {
        return trackManager.FindTrackIndexByVlcId(vlcSpu);
    }

    /// <summary>
    ///     Get currently selected subtitle track's VLC SPU ID
    /// </summary>
    /// <returns>VLC SPU ID, returns -1 if no selection</returns>
    public int GetSelectedVlcSpu()
    {
        // If nothing is selected this returns -1, which is the same value external tracks use when
        // they have no SPU number.
        return SelectedTrack?.VlcSpu ?? -1;
    }

    /// <summary>
    ///     Get detailed information of subtitle track at specified index
    /// </summary>
    /// <param name="index">Track index</param>
    /// <returns>Detailed information string</returns>
    public string GetTrackDetailedInfo(int index)
    {
        if (index >= 0 && index < Count) return this[index].GetDetailedInfo();

        return string.Empty;
    }

    /// <summary>
    ///     Sort subtitle track list by priority
    /// </summary>
    public void SortByPriority()
    {
        // This reorders only the visible list and leaves the manager's order unchanged. The next
        // SyncTrackList puts the manager's order back.
        var sortedTracks = SubtitleTracks.OrderByDescending(t => t.Priority)
            .ToList();

        // Rebuild track list
        ApplyTrackOrder(sortedTracks);
    }

    /// <summary>
    ///     Sort subtitle track list by language
    /// </summary>
    public void SortByLanguage()
    {
        // The sort uses Language, which prefers the display name over the raw code. It is an
        // ordinal-default string sort of what the user sees.
        var sortedTracks = SubtitleTracks.OrderBy(t => t.Language)
            .ToList();

        // Rebuild track list
        ApplyTrackOrder(sortedTracks);
    }

    /// <summary>
    ///     Get all available subtitle tracks (having files or not embedded tracks)
    /// </summary>
    /// <returns>Collection of available subtitle tracks</returns>
    public IEnumerable<MediaSubtitleTrack> GetAvailableTracks()
    {
        return SubtitleTracks.Where(t => t.IsAvailable());
    }

    /// <summary>
    ///     Get external subtitle tracks
    /// </summary>
    /// <returns>Collection of external subtitle tracks</returns>
    public IEnumerable<MediaSubtitleTrack> GetExternalTracks()
    {
        return SubtitleTracks.Where(t => t.IsExternal);
    }

    /// <summary>
    ///     Get embedded subtitle tracks
    /// </summary>
    /// <returns>Collection of embedded subtitle tracks</returns>
    public IEnumerable<MediaSubtitleTrack> GetEmbeddedTracks()
    {
        return SubtitleTracks.Where(t => !t.IsExternal);
    }

    #endregion

    #region Private Methods

    /// <summary>
    ///     Synchronizes manager state to base class list
    /// </summary>
    private void SyncTrackList()
    {
        var wasSettingExternalSelection = _isSettingExternalSelection;
        _isSettingExternalSelection = true;
        try
        {
            // Clear and re-add to synchronize
            Clear();
            // Rebuilding the list with Clear and Add can raise selection-change events in the base
            // list.
            foreach (var track in trackManager.Tracks) Add(track);
        }
        finally
        {
            _isSettingExternalSelection = wasSettingExternalSelection;
        }
    }

    /// <summary>
    ///     Apply track sort order
    /// </summary>
    private void ApplyTrackOrder(IList<MediaSubtitleTrack> orderedTracks)
    {
        // Rebuild track list
        Clear();
        foreach (var track in orderedTracks) Add(track);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    ///     Handle track selection changes
    /// </summary>
    private async void OnSelectedIndexChanged(ISingleSelectMediaTrackList sender, object args)
    {
        // The value -1 is allowed here so that clearing the selection can still be saved.
        // Pending-download handling only runs for a real index.
        if (SelectedIndex >= -1 && SelectedIndex < Count)
        {
            //处理外挂字幕下载完毕后的选中逻辑
            if (SelectedIndex >= 0) await trackManager.ProcessPendingTrackSelection(SelectedIndex);
            // Selections that come from the manager are not saved again. The
            // _isSettingExternalSelection flag stops them from being written back as user choices.
            if (!_isSettingExternalSelection) trackManager.SaveSubtitleTrackSelectionAsync(SelectedIndex);
        }
    }

    /// <summary>
    ///     Handle track manager load state changes
    /// </summary>
    private void OnLoadStateChanged(object sender, SubtitleTrackLoadState e)
    {
        // The picker is refreshed only when loading finishes, not on every intermediate state.
        if (e == SubtitleTrackLoadState.SubtitleTrackLoadInitedState)
            WeakReferenceMessenger.Default.Send(new UpdateSubtitlePickerMessage());
    }

    /// <summary>
    ///     Handle track manager update events
    /// </summary>
    private void OnTrackManagerUpdated(object sender, EventArgs e)
    {
        // Re-sync list
        SyncTrackList();
    }

    /// <summary>
    ///     Handle subtitle track selection request events
    /// </summary>
    private void OnTrackSelectionRequested(object sender, SubtitleTrackSelectionEventArgs e)
    {
        // While this flag is set, the change handler that fires from the SelectedIndex assignments
        // below skips saving. Resetting it in the finally block makes sure a throw cannot leave
        // saving turned off.
        _isSettingExternalSelection = true; // Start External Selection
        try
        {
            LogService.Log(
                $"OnTrackSelectionRequested: Received selection request for index {e.SelectedIndex}, current list count: {Count}");

            // Indexes outside the list range are ignored, except for the values -1 and -2.
            if (e.SelectedIndex >= 0 && e.SelectedIndex < Count)
            {
                SelectedIndex = e.SelectedIndex;
                LogService.Log($"OnTrackSelectionRequested: SelectedIndex set to: {e.SelectedIndex}");
            }
            else if (e.SelectedIndex == -1)
            {
                SelectedIndex = -1;
                LogService.Log("OnTrackSelectionRequested: Setting SelectedIndex to -1 (clearing selection)");
            }
            else if (e.SelectedIndex == -2)
            {
                // The value -2 does not select anything here. It asks the manager to align its
                // selection with the player's current track.
                trackManager.SyncWithVlcCurrentTrack();
            }
        }
        finally
        {
            _isSettingExternalSelection = false; // End Coordination
        }
    }

    #endregion

    #region IDisposable Implementation

    /// <summary>
    ///     Releases all resources used by the MediaSubtitleTrackList.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    ///     Releases the resources used by the MediaSubtitleTrackList.
    /// </summary>
    /// <param name="disposing">
    ///     <see langword="true" /> to release both managed and unmanaged resources;
    ///     <see langword="false" /> to release only unmanaged resources.
    /// </param>
    private void Dispose(bool disposing)
    {
        // Dispose(false) from the finalizer does nothing, because the manager and its events are
        // managed objects. The flag makes repeated Dispose calls harmless.
        if (!_isDisposed && disposing)
        {
            // Track Manager Event Cancellation
            trackManager.LoadStateChanged -= OnLoadStateChanged;
            trackManager.TracksUpdated -= OnTrackManagerUpdated;
            trackManager.TrackSelectionRequested -= OnTrackSelectionRequested;
            SelectedIndexChanged -= OnSelectedIndexChanged;
            // Release track manager
            trackManager.Dispose();
            _isDisposed = true;
        }
    }

    /// <summary>
    ///     Finalizes an instance of the <see cref="MediaSubtitleTrackList" /> class.
    /// </summary>
    /// <remarks>
    ///     This destructor is called by the garbage collector when the instance is eligible for collection.
    ///     It ensures that unmanaged resources are released if <see cref="Dispose()" /> was not explicitly called.
    /// </remarks>
    ~MediaSubtitleTrackList()
    {
        Dispose(false);
    }

    #endregion
}
