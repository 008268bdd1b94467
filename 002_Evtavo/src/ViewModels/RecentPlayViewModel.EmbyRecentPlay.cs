/*
 * Loads one page of an Emby server's resume list for the recent-play page. Each returned item
 * becomes a RecentPlayImageFileInfo, which is inserted through the UI dispatcher.
 * QueryEmbyRecentPlayData keeps its paging state in the QueryEmbyRecentPlayInfo it is given: it
 * advances the page index, records the total count and marks the end when nothing comes back.
 * FetchResumePairAsync wraps the live request with a cache that is used only for the first page,
 * so a failed first request can fall back to the last stored response. OnNavigateFail navigates
 * back to this page with a retry command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.Services.Cache;
using Evtavo.Views;
using Microsoft.UI.Dispatching;
using Resources;


namespace Evtavo.ViewModels;

public partial class RecentPlayViewModel : ObservableRecipient, INavigationAware, 
    CommunityToolkit.Mvvm.Messaging.IRecipient<Evtavo.Messages.ProgressChangedMessage>, INavigationApiCall
{
    /// <summary>
    /// Returns true when any of the four lists holds more than one account. Each list passed as
    /// null is loaded through NetDiskHelper first. For example, one Emby account and two Jellyfin
    /// accounts give true. A list that is still null yields a null Count, which compares as false.
    /// The result sets IsExtendHeight on every item built below.
    /// </summary>
    internal static async Task<bool> SetAccountCredentialsAsync(
        IList<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials>? embyCredentials,
        IList<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>? jellyfinCredentials,
        IList<NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials>? fnosCredentials,
        IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>? zspaceCredentials)
    {
    	embyCredentials ??= await NetDiskHelper.GetEmbyCredentialsAsync();
    	jellyfinCredentials ??= await NetDiskHelper.GetJellyfinCredentialsAsync();
    	fnosCredentials ??= await NetDiskHelper.GetFnosCredentialsAsync();
    	zspaceCredentials ??= await NetDiskHelper.GetZspaceCredentialsAsync();
    	return embyCredentials?.Count > 1 || jellyfinCredentials?.Count > 1 || fnosCredentials?.Count > 1 || zspaceCredentials?.Count > 1;
    }
    /// <summary>
    /// Sets the refresh flag so the recent page reloads its resources, then navigates with a
    /// RelayCommand wrapping OnRetryGetRecentPlayedList so the retry can be triggered from the
    /// target page. When this page is hosted as a secondary page, the navigation goes through
    /// SecondaryViewModel with a SecondaryParam that names this view model.
    /// </summary>
    public async void OnNavigateFail(object? instance)
	{
	    GlobalSetting.Instance._bRecentPageResourceNeedRefresh = true;

        if (_bIsSecondaryPage)
        {
            ShellPage.ShellNavigateToPage(instance, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(RecentPlayViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetRecentPlayedList)));
        }
        else
        {
            ShellPage.ShellNavigateToPage(instance, typeof(RecentPlayViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetRecentPlayedList));
        }
	}
	

    public static async Task<int> QueryEmbyRecentPlayData(QueryEmbyRecentPlayInfo _queryInfo, IList<ImageFileInfo> imageFiles, NewRecentItemAddedEventHandler? addNewItemCompleted, Action<int>? onTotalCountReady)
    {
        // Once an earlier call has marked the end, no request is made.
        if (_queryInfo.IsQueryReachEnd)
            return 0;

        var userName = await NetDiskHelper.GetNetDiskUserName(StringPool.SV(), _queryInfo.EmbyCredentials.user_id);
        if (_queryInfo.CancelToken.IsCancellationRequested)
            return 0;

        // Example: page index 2 with page size 20 gives startIndex 40.
        int startIndex = _queryInfo.QueryPageIndex * _queryInfo.QueryPageSize;
        var pair = await FetchResumePairAsync(
            StringPool.SV(),
            _queryInfo.EmbyCredentials.user_id ?? string.Empty,
            startIndex,
            _queryInfo.QueryPageSize,
            () => new NetDiskHelper.EmbyNetDisk().GetResume(_queryInfo.EmbyCredentials, startIndex, _queryInfo.QueryPageSize));

        var result = pair.live;
        // The cached copy is used only when the live call failed on the first page. Later pages
        // never have a cached copy, because FetchResumePairAsync reads and writes the cache only
        // for startIndex 0.
        if (result is null && startIndex == 0 && pair.cached is not null)
        {
            LogService.Log(
                StringPool.aHG(),
                StringPool.aHg(),
                StringPool.aHB(),
                1005);

            result = pair.cached;
        }

        if (result is null)
        {
            LogService.Log($"{StringPool.aHH()}{_queryInfo.QueryPageIndex}{StringPool.aHh()}{_queryInfo.EmbyCredentials.user_id}{StringPool.aHI()}", StringPool.aHg(), StringPool.aHB(), 1010);
            // A missing result ends paging for this query, so later calls return 0 at once.
            _queryInfo.IsQueryReachEnd = true;
            return 0;
        }

        if (_queryInfo.CancelToken.IsCancellationRequested)
            return 0;

        // The index advances only after a result has arrived. A call cancelled before this point
        // therefore requests the same page again next time.
        ++_queryInfo.QueryPageIndex;
        _queryInfo.QueryTotalCount = result.TotalRecordCount;

        onTotalCountReady?.Invoke(_queryInfo.QueryTotalCount);

        bool isExtendHeight = await SetAccountCredentialsAsync(await NetDiskHelper.GetEmbyCredentialsAsync(), null, null, null);
        int count = result.Items?.Count ?? 0;
        int i = -1;
        foreach (var item in result.Items ?? Enumerable.Empty<EmbyRecord.Item>())
        {
            if (_queryInfo.CancelToken.IsCancellationRequested)
                return 0;

            ++i;

            // time_mark is the item's sort key: the Unix timestamp of its last play when known.
            ulong time_mark = 0;
            var detail = await NetDiskHelper.EmbyNetDisk.GetMediaItemDetailInfo(_queryInfo.EmbyCredentials, item.Id, false);
            if (_queryInfo.CancelToken.IsCancellationRequested)
                return 0;

            var last_played_date = detail?.UserData?.LastPlayedDate;
            if (last_played_date.HasValue)
            {
                var d = last_played_date.GetValueOrDefault();
                if (d.Ticks > 0)
                    time_mark = Humanizer.ToUnixTimestamp(d);
            }

            // Without a play date, the key falls back to count minus position. With 3 items, the
            // keys are 3, 2, 1, which keeps the server's order within the page.
            if (time_mark == 0 && count > 0)
            {
                time_mark = (ulong)(count - i);
            }

            var firstMSId = item.MediaSources?.FirstOrDefault()?.ItemId;
            var imageId = item.ImageTags?.Primary;
            string? realImageUrl;

            // An item with a series id, a media source and a primary tag uses the primary image of
            // its first media source. Otherwise the backdrop of the series is used, or the
            // backdrop of the item itself when it has no series.
            if (!string.IsNullOrEmpty(item.SeriesId) && !string.IsNullOrEmpty(firstMSId) && !string.IsNullOrEmpty(imageId))
            {
                realImageUrl = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(_queryInfo.EmbyCredentials, firstMSId, EmbyRecord.ImageType.Primary, imageId, 1280u, null);
            }
            else
            {
                var benggerId = string.IsNullOrEmpty(item.SeriesId) ? item.Id : item.SeriesId;
                realImageUrl = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(_queryInfo.EmbyCredentials, benggerId, EmbyRecord.ImageType.Backdrop, null, 1280u, null);
            }

            uint progress = 0;
            uint totalDuration = 0;
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(in item, out progress, out totalDuration);

            var Data = new NtHelperRecord.Base_File_Info
            {
                drive_path_info = new NtHelperRecord.Drive_Path_Info { drive_type = StringPool.SV() },
                watched_duration = progress,
                total_duration = totalDuration,
                id = item.Id
            };


            // Joins the series, season and item names with " · ", skipping empty parts so there is
            // no leading separator. Example: "Show · Season 1 · Pilot", or just "Movie" for a film
            // without a series.
            var _detail = string.Empty;
            if (!string.IsNullOrEmpty(item.SeriesName))
            {
                if (!string.IsNullOrEmpty(_detail))
                    _detail += " · ";
                _detail += item.SeriesName;
            }
            if (!string.IsNullOrEmpty(item.SeasonName))
            {
                if (!string.IsNullOrEmpty(_detail))
                    _detail += " · ";
                _detail += item.SeasonName;
            }
            if (!string.IsNullOrEmpty(item.Name))
            {
                if (!string.IsNullOrEmpty(_detail))
                    _detail += " · ";
                _detail += item.Name;
            }

            var mediaCredentialHashInfo = new EmbyRelatedInfo(_queryInfo.EmbyCredentials, item, userName, StringPool.GetString5(), StringPool.GetString5());

            var recentItem = new RecentPlayImageFileInfo(
                _detail,
                realImageUrl,
                item.Id,
                Data,
                item.Id,
                NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type),
                time_mark,
                StringPool.GetString5(),
                null,
                null,
                _detail,
                userName,
                mediaCredentialHashInfo);
            recentItem.IsExtendHeight = isExtendHeight;

            // Insertion and the callback run later on the dispatcher queue, in enqueue order. The
            // method can therefore return before every item has been inserted.
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                InsertRecentItem(recentItem, imageFiles);
                addNewItemCompleted?.Invoke();
            });
        }

        // Returns the server's total record count, not the number of items added in this call.
        return _queryInfo.QueryTotalCount;
    }



    /// <summary>
    /// Returns the previously cached response and the live response together. The cache is read
    /// before the live request, so the cached value is the old response even after the live result
    /// overwrites the entry. Both reading and writing happen only when startIndex is 0.
    /// </summary>
    private static async Task<(EmbyRecord.GetResume_RES? cached, EmbyRecord.GetResume_RES? live)> FetchResumePairAsync(
        string MediaDriveType,
        string userId,
        int startIndex,
        int limit,
        Func<Task<EmbyRecord.GetResume_RES?>> getLive)
    {
        var avalible_cache_store = RequestCacheStorage.Shared;
        // The key combines drive type, user, start index and limit, so a different page size uses
        // a separate entry.
        var cache_key = $"{StringPool.aHe()}{MediaDriveType}{StringPool.aHF()}{userId}{StringPool.aFB()}{startIndex}{StringPool.aFb()}{limit}";

        EmbyRecord.GetResume_RES? prev_info = null;
        if (startIndex == 0)
        {
            var cachedEntry = avalible_cache_store.Get(cache_key);
            if (cachedEntry?.DataAsString is not null)
            {
                prev_info = Json.ToObjectAsync<EmbyRecord.GetResume_RES>(cachedEntry.DataAsString);
            }
        }

        var result = await getLive();

        // Only a non-null live first page is stored, with a 20-day expiry. A null live result
        // leaves the earlier entry in place for the fallback.
        if (startIndex == 0 && result is not null)
        {
            var s = Json.StringifyAsync(result);
            if (!string.IsNullOrEmpty(s))
            {
                avalible_cache_store.Store(new CachedResponseEntry
                {
                    Data = Encoding.UTF8.GetBytes(s),
                    StatusCode = 200,
                    Url = StringPool.aHf() + MediaDriveType,
                    ContentType = "text/html"
                }, cache_key, CacheExpiry.Seconds(TimeSpan.FromDays(20).TotalSeconds));
            }
        }

        return (prev_info, result);
    }
}
