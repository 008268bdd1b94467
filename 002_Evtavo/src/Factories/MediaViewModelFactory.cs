/*
 * Builds MediaViewModel objects, each one new via CreateTransient: a bare one from a URI, a
 * playable one filled from PlayRelatedInfo with a resume position, or an empty one carrying only
 * title and info. A string-keyed dictionary of weak references can be pruned past 100 entries or
 * cleared.
 */
using Evtavo.Helpers;
using Evtavo.ViewModels;

namespace Evtavo.Factories;

public sealed class MediaViewModelFactory
{
    private readonly Dictionary<string, WeakReference<MediaViewModel>> _cache = new();

    public MediaViewModel CreateTransient(Uri uri) => new(uri);

    public MediaViewModel CreateNewMediaViewModel(string _uri, PlayRelatedInfo playRelatedInfo) => CreateNewMediaViewModel(new Uri(_uri), playRelatedInfo);

    public MediaViewModel CreateNewMediaViewModel(Uri uri, PlayRelatedInfo playRelatedInfo)
    {
        MediaViewModel mediaViewModel = CreateTransient(uri);
        mediaViewModel.Name = playRelatedInfo.PlayerTitle;
        mediaViewModel.IsEmptyMediaViewModel = false;
        // A recent start time from the current HomeViewModel wins; if it is zero or there is no
        // current HomeViewModel, watched_duration is scaled by 1000 instead, so 90 becomes 90000.
        var recentTime = HomeViewModel._CurrentViewModel?.GetRecentPlayVideoStartTime(playRelatedInfo.Base_File_Info.id) ?? TimeSpan.Zero;
        mediaViewModel.SeekToPosition = recentTime == TimeSpan.Zero ? Humanizer.ToTimeSpan(playRelatedInfo.Base_File_Info.watched_duration * 1000u) : recentTime;
        mediaViewModel.PlayRelatedInfo = playRelatedInfo;
        return mediaViewModel;
    }

    public MediaViewModel CreateEmptyMediaViewModel(PlayRelatedInfo playRelatedInfo)
    {
        MediaViewModel emptyMedia = CreateTransient(new Uri(global::Resources.StringPool.Rv()));
        emptyMedia.Name = playRelatedInfo.PlayerTitle;
        emptyMedia.PlayRelatedInfo = playRelatedInfo;
        emptyMedia.IsEmptyMediaViewModel = true;
        return emptyMedia;
    }

    private void CleanupUnreferencedItems()
    {
        // Pruning only runs above 100 entries; dead weak references are gathered first because a
        // dictionary can't be modified while it is enumerated.
        if (_cache.Count <= 100)
        {
            return;
        }

        var keysToRemove = new List<string>();
        foreach (var kvp in _cache)
        {
            if (!kvp.Value.TryGetTarget(out _))
            {
                keysToRemove.Add(kvp.Key);
            }
        }

        foreach (var key in keysToRemove)
        {
            _cache.Remove(key);
        }
    }

    public void ClearCache()
    {
        _cache.Clear();
    }
}
