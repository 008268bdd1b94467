/*
 * Loads an Emby series' seasons and then each season's episodes through NetDiskHelper.EmbyNetDisk,
 * returning the season list together with one filtered episode list per kept season. With a single
 * season, every non-null episode returned is kept. With several seasons, each season's episodes
 * are narrowed to those whose ParentIndexNumber matches that season's IndexNumber. Seasons that
 * fail to load, or that repeat an earlier season's name, are removed from the season list after
 * the loop. Failures are logged through LogService.
 */
using XamlBindings;
using Evtavo.Helpers;
using Evtavo.Services;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static Evtavo.Helpers.NtHelperRecord;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.EmbyRecord.GetPlaybackInfoResponse;
using System.Threading.Tasks;

namespace Evtavo.Views
{
    public sealed partial class EmbyVideoDetailPage : Page
    {
        /// <summary>
        /// Returns (null, null) when no seasons are found. Otherwise the returned season list and
        /// the episode list stay parallel only in the multi-season case, where each kept season
        /// adds one entry; a season whose episode fetch fails adds no entry and is dropped from the
        /// season list.
        /// </summary>
        public static async Task<(EmbyTVSeriesSeasonInfo info, IList<EmbyTVSeriesEpisodeInfo> infoEps)> GetEmbyTvSeriesRelatedInfo(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Host_Emby, string Id)
        {
            EmbyTVSeriesSeasonInfo embyTVSeriesSeasonInfo = await NetDiskHelper.EmbyNetDisk.GetTVSeriesSeasonsInfo(Host_Emby, Id);

            // A null response, null Items or an empty Items list all end here before any episode
            // request is made.
            if (embyTVSeriesSeasonInfo?.Items == null || embyTVSeriesSeasonInfo.Items.Count == 0)
            {
                LogService.Log($"LoadSeasonsAndEpisodes时, GetTVSeriesSeasonsInfo返回为空SeriesID:{Id}");
                return (null, null);
            }
            IList<EmbyTVSeriesEpisodeInfo> seriesadapter = new List<EmbyTVSeriesEpisodeInfo>();

            // 直接获取当前季的所有剧集
            if (embyTVSeriesSeasonInfo.Items.Count == 1)
            {
                // Prefers SeasonId and falls back to the item's own Id; a null SeriesId is sent as
                // an empty string.
                string seasonId = embyTVSeriesSeasonInfo.Items[0].SeasonId ?? embyTVSeriesSeasonInfo.Items[0].Id;
                EmbyTVSeriesEpisodeInfo embyTVSeriesEpisodeInfo = await NetDiskHelper.EmbyNetDisk.GetTVSeriesEpisodesInfo(Host_Emby, embyTVSeriesSeasonInfo.Items[0].SeriesId ?? string.Empty, seasonId);

                if (embyTVSeriesEpisodeInfo == null)
                {
                    LogService.Log($"LoadSeasonsAndEpisodes时, GetTVSeriesEpisodesInfo返回为空panModel:{embyTVSeriesSeasonInfo}");
                    // Unlike the multi-season branch, a failed episode fetch here discards the
                    // whole result, not just the one season.
                    return (null, null);
                }
                EmbyTVSeriesEpisodeInfo newEpisodeInfo = new EmbyTVSeriesEpisodeInfo();

                {
                    newEpisodeInfo.Items = new List<Item>();
                    // Null Items is treated as empty, so the season still gets an entry with
                    // TotalRecordCount 0; no ParentIndexNumber filter is applied in this branch.
                    foreach (var item in embyTVSeriesEpisodeInfo.Items ?? new List<Item>())
                    {
                        if (item is null)
                            continue;

                        newEpisodeInfo.Items.Add(item);
                    }
                    newEpisodeInfo.TotalRecordCount = newEpisodeInfo.Items.Count;
                    seriesadapter.Add(newEpisodeInfo);
                }
            }
            else
            {
                // 对于多个季的情况，遍历所有季获取剧集
                HashSet<string> seen = new HashSet<string>();
                // Removal is deferred until after the loop so that Items is not changed while it
                // is being enumerated.
                List<Item> itemsToRemove = new List<Item>();

                foreach (var season in embyTVSeriesSeasonInfo.Items)
                {
                    string seasonId = season.SeasonId ?? season.Id;
                    EmbyTVSeriesEpisodeInfo embyTVSeriesEpisodeInfo = await NetDiskHelper.EmbyNetDisk.GetTVSeriesEpisodesInfo(Host_Emby, season.SeriesId ?? string.Empty, seasonId);

                    if (embyTVSeriesEpisodeInfo == null)
                    {
                        LogService.Log($"LoadSeasonsAndEpisodes时, GetTVSeriesEpisodesInfo返回为空panModel:{season.SeriesId}, SeasonId:{season.SeasonId}");
                        itemsToRemove.Add(season);
                        continue;
                    }

                    // The name check runs after the fetch, so a duplicate season still costs one
                    // request. Null names count as empty, so a second nameless season is dropped.
                    // Example: two seasons both named "Season 1", with IndexNumber 1 and 2, keep
                    // only the first.
                    if (seen.Contains(season.Name ?? string.Empty))
                    {
                        itemsToRemove.Add(season);
                        continue;
                    }

                    // Add the name of the current item to the HashSet to track seen series
                    seen.Add(season.Name ?? string.Empty);

                    EmbyTVSeriesEpisodeInfo newEpisodeInfo = new EmbyTVSeriesEpisodeInfo();
                    newEpisodeInfo.Items = new List<Item>();
                    foreach (var item in embyTVSeriesEpisodeInfo.Items ?? new List<Item>())
                    {
                        // Only episodes whose ParentIndexNumber equals this season's IndexNumber
                        // are kept; null entries are skipped.
                        if (item != null && item.ParentIndexNumber == season.IndexNumber)
                        {
                            newEpisodeInfo.Items.Add(item);
                        }
                    }

                    newEpisodeInfo.TotalRecordCount = newEpisodeInfo.Items.Count;
                    seriesadapter.Add(newEpisodeInfo);
                }

                foreach (var item in itemsToRemove)
                {
                    embyTVSeriesSeasonInfo.Items.Remove(item);
                    // Lowers TotalRecordCount by one for each removed season. If every season is
                    // removed, the method returns an empty season list and an empty episode list
                    // rather than nulls.
                    embyTVSeriesSeasonInfo.TotalRecordCount--;
                }
                seen = null;
                itemsToRemove = null;
            }

            return (embyTVSeriesSeasonInfo, seriesadapter);
        }
    }
}
