/*
 * Fetches a Fnos TV series' season list and each season's episodes, and returns the season info
 * together with a list of per-season episode-info objects. If the season list, or the single
 * season's episodes, cannot be fetched, it logs and returns (null, null). A series with exactly
 * one season gets all its episodes copied without filtering. With several seasons, those whose
 * episode fetch fails or whose name repeats an earlier one are removed from seriesData, so
 * episodesData stays in step with the remaining seasons.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Views;

/// <summary>
/// Fnos 视频详情页面
/// </summary>
public sealed partial class FnosVideoDetailPage : Page
{
    public static async Task<(EmbyTVSeriesSeasonInfo info, IList<EmbyTVSeriesEpisodeInfo> infoEps)> GetFnosTvSeriesRelatedInfo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials account, string seriesId)
    {
        var seriesData = await NetDiskHelper.FnosNetDisk.GetTVSeriesSeasonsInfo(account, seriesId);
        if (seriesData is null)
        {
            LogService.Log($"【对应的季集信息获取EmbyTVSeriesSeasonInfo为null】！\n\taccount\t=>\t{account}\n\tseriesId\t=>\t{seriesId}");
            return (null, null);
        }

        // 生成对应的视频集Info对象列表，位于列表里的视频集对象都有数据
        var episodesData = new List<EmbyTVSeriesEpisodeInfo>();

        // 只有一部有效季，不说季的概念的全集视频，直接返回集Info对象列表，其中只有1个完整的Info对象
        if (seriesData.Items.Count == 1)
        {
            // When SeasonId is null, the item's own Id is used as the season id; the same fallback
            // applies in the loop below.
            var seasonId = seriesData.Items[0].SeasonId ?? seriesData.Items[0].Id;
            var unit = await NetDiskHelper.FnosNetDisk.GetTVSeriesEpisodesInfo(account, seriesData.Items[0].SeriesId ?? string.Empty, seasonId);
            if (unit is null)
            {
                LogService.Log($"【获取的EmbyTVSeriesEpisodeInfo为null】！\n\taccount\t=>\t{account}\n\tseriesData\t=>\t{seriesData}");
                return (null, null);
            }

            // 直接赋值不能把剧集数确保和这部剧正确的集数保持一致
            var distinctUnit = new EmbyTVSeriesEpisodeInfo();
            distinctUnit.Items = new List<Item>();
            foreach (var unitItem in unit.Items)
            {
                distinctUnit.Items.Add(unitItem);
            }
            // The count is recomputed from the copied items instead of being taken from the
            // response.
            distinctUnit.TotalRecordCount = distinctUnit.Items.Count;
            episodesData.Add(distinctUnit);

            return (seriesData, episodesData);
        }


        // 尝试移除fnos的首页幽灵集的自动添加，幽灵集比较容易判定
        var distinctNameSet = new HashSet<string>();
        var duplicateSeasons = new List<Item>();

        // 生成对应的视频集Info对象列表，位于列表里的视频集对象都有数据，且只有一个对应这个视频集的季
        foreach (var season in seriesData.Items)
        {
            var seasonId = season.SeasonId ?? season.Id;
            var seasonData = await NetDiskHelper.FnosNetDisk.GetTVSeriesEpisodesInfo(account, season.SeriesId ?? string.Empty, seasonId);
            if (seasonData is null)
            {
                LogService.Log($"【获取的EmbyTVSeriesEpisodeInfo为null】！\n\taccount\t=>\t{account}\n\tseriesId\t=>\t{season.SeriesId}\n\tseasonId\t=>\t{season.SeasonId}");
                duplicateSeasons.Add(season);
                continue;
            }

            // The name check runs after the fetch, so a repeated name still costs one request. The
            // first season with a given name wins: two items named "Season 1" keep only the
            // earlier one.
            if (distinctNameSet.Contains(season.Name))
            {
                duplicateSeasons.Add(season);
                continue;
            }

            distinctNameSet.Add(season.Name);
            var distinctUnit = new EmbyTVSeriesEpisodeInfo();
            distinctUnit.Items = new List<Item>();
            foreach (var unitItem in seasonData.Items)
            {
                // Only episodes whose ParentIndexNumber matches this season's IndexNumber are
                // kept; two nulls also count as a match.
                if (unitItem.ParentIndexNumber == season.IndexNumber)
                {
                    distinctUnit.Items.Add(unitItem);
                }
            }
            distinctUnit.TotalRecordCount = distinctUnit.Items.Count;
            episodesData.Add(distinctUnit);
        }

        // 排除默认的幽灵集
        foreach (var item in duplicateSeasons)
        {
            // Dropping the failed and duplicate seasons leaves seriesData.Items matching
            // episodesData index for index. TotalRecordCount falls by one for each removal.
            seriesData.Items.Remove(item);
            seriesData.TotalRecordCount--;
        }

        // 返回主对象和其中有完整数据的新集Info对象列表
        return (seriesData, episodesData);
    }
}
