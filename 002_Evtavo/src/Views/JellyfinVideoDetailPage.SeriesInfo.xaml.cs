using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NetDiskHelper;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Views;

public sealed partial class JellyfinVideoDetailPage : Page
{
    /// <summary>
    /// Fetches all seasons for a TV series and, for each season, its list of episodes from
    /// the Jellyfin server one after another. Seasons whose name repeats are removed.
    /// </summary>
    /// <param name="credentials">Jellyfin credentials of the drive.</param>
    /// <param name="seriesId">Jellyfin SeriesId.</param>
    /// <returns>
    /// A value containing the filtered season info and a list of episode info objects
    /// for the seasons whose episodes could be fetched; both are <see langword="null"/> when the request fails.
    /// </returns>
    public static async Task<(EmbyTVSeriesSeasonInfo? info, IList<EmbyTVSeriesEpisodeInfo>? infoEps)> GetJellyfinTvSeriesRelatedInfo(GetDriveAllTokens_RES.Jellyfin_credentials credentials, string seriesId)
    {
        var seasons = await JellyfinNetDisk.GetTVSeriesSeasonsInfo(credentials, seriesId);
        if (seasons == null)
        {
            LogService.Log($"Failed to fetch TV series seasons. credentials: {credentials}, seriesId: {seriesId}");
            return (null, null);
        }

        var resultEpisodes = new List<EmbyTVSeriesEpisodeInfo>();

        // 单季度直接处理
        if (seasons.Items.Count == 1)
        {
            // With one season, all episodes are kept without a season-number filter, and a failed
            // fetch returns (null, null) instead of an empty list.
            string singleSeasonId = seasons.Items[0].SeasonId ?? seasons.Items[0].Id;
            var episodeInfo = await JellyfinNetDisk.GetTVSeriesEpisodesInfo(credentials, seasons.Items[0].SeriesId ?? string.Empty, singleSeasonId);
            if (episodeInfo == null)
            {
                LogService.Log($"Failed to fetch episodes. credentials: {credentials}, seasons: {seasons}");
                return (null, null);
            }
            var filtered = new EmbyTVSeriesEpisodeInfo
            {
                Items = new List<Item>()
            };
            foreach (var item in episodeInfo.Items)
            {
                filtered.Items.Add(item);
            }
            filtered.TotalRecordCount = filtered.Items.Count;
            resultEpisodes.Add(filtered);
            return (seasons, resultEpisodes);
        }

        // Only the first season with a given Name gets episodes; later seasons with the same name
        // are gathered and removed after the loop.
        var seenSeasonNames = new HashSet<string>();
        var seasonsToRemove = new List<Item>();

        foreach (var item in seasons.Items)
        {
            // SeasonId is preferred and Id is the fallback, so seasons without a SeasonId are
            // still queried by their own Id.
            string jellyfinId = item.SeasonId ?? item.Id;
            var episodeInfo = await JellyfinNetDisk.GetTVSeriesEpisodesInfo(
                credentials,
                item.SeriesId ?? string.Empty,
                jellyfinId);

            // A failed season is logged and removed after the loop, so the returned seasons
            // list keeps lining up with resultEpisodes by index.
            if (episodeInfo == null)
            {
                LogService.Log($"Failed to fetch episodes. credentials: {credentials}, Season {item.SeriesId} Episode list is empty, skipping. seasonId: {item.SeasonId}");
                seasonsToRemove.Add(item);
            }
            else if (seenSeasonNames.Contains(item.Name))
            {
                // 重复的季度名
                seasonsToRemove.Add(item);
            }
            else
            {
                seenSeasonNames.Add(item.Name);
                var filtered = new EmbyTVSeriesEpisodeInfo
                {
                    Items = new List<Item>()
                };
                // 只保留属于该季的集
                foreach (var it in episodeInfo.Items)
                {
                    // Only episodes whose ParentIndexNumber equals this season's IndexNumber are
                    // kept, so episodes of other seasons in the response are dropped.
                    if (it.ParentIndexNumber == item.IndexNumber)
                        filtered.Items.Add(it);
                }
                filtered.TotalRecordCount = filtered.Items.Count;
                resultEpisodes.Add(filtered);
            }
        }

        // 移除重复季
        foreach (var remove in seasonsToRemove)
        {
            // 在原本的 seasons 列表中删除这个重复季
            seasons.Items.Remove(remove);
            // TotalRecordCount is lowered once per removed season so it keeps matching
            // Items.Count.
            seasons.TotalRecordCount -= 1;
        }

        return (seasons, resultEpisodes);
    }
}
